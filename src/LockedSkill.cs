/*
 * A serializable value type that pairs a skill name with a level and a SkillLock kind, each
 * exposed through a property.
 */
using UnityEngine;

[System.Serializable]
public struct LockedSkill
{
    private string SkillsName;
    private int LockedLevel;
    private SkillLock Locktype;

    public string skillsName { get { return SkillsName; } set { SkillsName = value; } }
    public int lockedLevel { get { return LockedLevel; } set { LockedLevel = value; } }
    public SkillLock locktype { get { return Locktype; } set { Locktype = value; } }
}
