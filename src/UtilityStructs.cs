/*
 * Plain data structs for skill prerequisites, skills grouped by SkillType, skill upgrade start and
 * finish records, training updates and resource amounts.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct PrerequisiteSkills
{
    public string PrereqSkillName;

    public int PreReqSkillLevelReq;
}

public struct SkillCollection
{
    public SkillType skillType;
    /// <summary>
    /// A List is a reference, so copies of a SkillCollection share one list.
    /// </summary>
    public List<PlayerSkill> SkillsOfType;
}

public struct SkillUpgradeStart
{
    public string PlayerID;
    public string SkillName;
    /// <summary>
    /// Both times use System.DateTime, unlike the int times in SkillTrainingUpdate.
    /// </summary>
    public System.DateTime NewUpgradeStart;
    public System.DateTime NewUpgradeFinish;
}

public struct SkillUpgradeFinish
{
    public string PlayerID;
    public string SkillName;
    public int NewLevel;
}

[System.Serializable]
public readonly struct SkillTrainingUpdate
{
    public readonly string TSkillName;
    public readonly int TSkillUPStartTime;
    public readonly int TSkillFinishTime;
    public readonly bool TSkillisActive;
    public readonly int QueueIndex;
}

public struct ResourceTable
{
    public int Ore;
    public int Atmosphere;
    public int Water;
}

/// <summary>
/// A change to a player's skill queue, taken by NetClientData.AddSkillQueueToQueue.
/// </summary>
public struct SkillQueueChange
{
}
