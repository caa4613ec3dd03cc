/*
 * Defines a skill asset that carries owner, classification, level, lock and upgrade timing data.
 * Server data arrives mostly as strings through ServerPassInConstructionValues, which parses the
 * enums, the level lock and the two timestamps. ClientSideLevelUp and ServerUpdateTrainingTimes
 * change the level and the training window afterwards. After Unity deserializes the asset,
 * OnAfterDeserialize calls ClientPassContructionValues.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
[CreateAssetMenu(fileName ="PlayerSkill", menuName ="Player/Skill")]
public class PlayerSkill : ScriptableObject, ISerializationCallbackReceiver
{

    [SerializeField] protected string OwnerID;
    [SerializeField] SkillLock skillLock_;
    [SerializeField] SkillType skillType_;
    [SerializeField] SkillClass skillClass_;
    
    [SerializeField] string SkillName;
    [SerializeField] Image StatIcon;
    /// <summary>
    /// An instance readonly field fixed at 5, which Unity does not serialize.
    /// </summary>
    public readonly int MaxLevel = 5;
    //locked means false
    //isunlocked means that the skill tree is allowed to be visible 
    [SerializeField] bool IsDiscovered;
    [SerializeField] bool IsUnlocked;
    
    [SerializeField] int LevelLock;

    [SerializeField] List<PrerequisiteSkills> ReqUnlockSkills = new List<PrerequisiteSkills>();

    [SerializeField] float SkillMultiplier;

    [SerializeField] float BasicUpgradeTime;

    [SerializeField] int CurrentLevel;

    [SerializeField] DateTime UpgradeStartTime;
    [SerializeField] bool IsPaused;
    [SerializeField] DateTime UpgradeFinishTime;

    [SerializeField] string Description;

    /// <summary>
    /// Get and set statmends using accsessor Method for PlayerSkill
    /// </summary>
    #region Accessors
    public string ownerID { get { return OwnerID; } set { OwnerID = value; } }
    public SkillLock skillLock { get { return skillLock_; } set { skillLock_ = value; } }
    public SkillType skillType { get { return skillType_; } set { skillType_ = value; } }
    public SkillClass skillClass { get { return skillClass_; } set { skillClass_ = value; } }
    public string skillName { get { return SkillName; } set { SkillName = value; } }
    public Image statIcon { get { return StatIcon; } set { StatIcon = value; } }
    public bool isDiscovered { get { return IsDiscovered; } set { IsDiscovered = value; } }
    public bool isUnlocked { get { return IsUnlocked; } set { IsUnlocked = value; } }
    public int levelLock { get { return LevelLock; } set { LevelLock = value; } }
    public float skillMultiplier { get { return SkillMultiplier; } set { SkillMultiplier = value; } }
    public float basicUpgradeTime { get { return BasicUpgradeTime; } set { BasicUpgradeTime = value; } }
    public int currentLevel { get { return CurrentLevel; } set { CurrentLevel = value; } }
    public DateTime upgradeStartTime { get { return UpgradeStartTime; } set { UpgradeStartTime = value; } }
    public bool isPaused { get { return IsPaused; } set { IsPaused = value; } }
    public DateTime upgradeFinishTime { get { return UpgradeFinishTime; } set { UpgradeFinishTime = value; } }
    public List<PrerequisiteSkills> reqUnlockSkills { get { return ReqUnlockSkills; } set { ReqUnlockSkills = value; } }
    public string description { get { return Description; } set { Description = value; } }


    #endregion

    public void OnBeforeSerialize() { }

    /// <summary>
    /// Runs after Unity has loaded the asset's serialized data.
    /// </summary>
    public void OnAfterDeserialize(){
        ClientPassContructionValues();
    }

    public void ClientPassContructionValues()
    {
    }

    public void ClientSideLevelUp()
    {
        // Increments the level without checking MaxLevel or LevelLock.
        currentLevel++;
    }

    /// <summary>
    /// Overwrites both times and leaves IsPaused as it is.
    /// </summary>
    public void ServerUpdateTrainingTimes(System.DateTime newStart, System.DateTime newFinish)
    {
        upgradeStartTime = newStart;
        upgradeFinishTime = newFinish;
    }

    
    /// <summary>
    /// unlockTypes must not be null and is only counted in the log. NSkillType and NSkillClass must
    /// name a SkillType and a SkillClass member, case-sensitive, or Enum.Parse throws; a numeric
    /// string is also accepted.
    /// </summary>
    public void ServerPassInConstructionValues(string newID, bool[] unlockTypes, string NSkillType, string NSkillClass, List<PrerequisiteSkills> NpreCSkills, string NSkillName, bool Ndisc, bool Nlock, string Nlocklvl, float Nmulti, float NupgradeBase, int Ncurrlvl, string NupgradeStart, string Nupgradefinish, string NDescription)
    {
        OwnerID = newID;
        if (unlockTypes.Length != 0)
        {
            for (int i = 0; i < unlockTypes.Length; i++)
            {
                Debug.Log("entries in lock types are, " + i);
            }
        }
        
        // The caller's list is stored by reference, so later changes to it show up in this skill.
        ReqUnlockSkills = NpreCSkills;
        SkillName = NSkillName;
        IsDiscovered = Ndisc;
        IsUnlocked = Nlock;
        // Enum.Parse throws here after OwnerID, the prerequisites, the name and the two flags have
        // already been overwritten, so a failure leaves the skill partly updated.
        skillType = (SkillType)Enum.Parse(typeof(SkillType), NSkillType);
        skillClass = (SkillClass)Enum.Parse(typeof(SkillClass), NSkillClass);
        // An empty Nlocklvl stores 6 (MaxLevel + 1). Any other text must be an integer, or
        // int.Parse throws; a null string also reaches int.Parse and throws.
        if (Nlocklvl != "")
            LevelLock = int.Parse(Nlocklvl);
        else
            LevelLock = MaxLevel + 1;

        SkillMultiplier = Nmulti;
        BasicUpgradeTime = NupgradeBase;

        CurrentLevel = Ncurrlvl;
        Description = NDescription;
        
       
        // An empty start string keeps the previous start time. Convert.ToDateTime uses the current
        // culture and throws a FormatException on text it cannot read.
        if (NupgradeStart != "")
        {
            UpgradeStartTime = Convert.ToDateTime(NupgradeStart);
        }
           
        // An empty finish string marks the skill as paused. A non-empty one sets the finish time
        // but leaves IsPaused unchanged.
        if (Nupgradefinish != "")
        {
            UpgradeFinishTime = Convert.ToDateTime(Nupgradefinish);
        }
           
        else
            IsPaused = true;

       
    }

}
