/*
 * Enumerations for a skill's type, class and lock; values count from zero in declared order, so
 * Social is 0 and Propulsion is 18.
 */
using UnityEngine;

public enum SkillType
{
    Social,
    Pilot,
    Trade,
    Science,
    Ship,
    Navigation,
    Rigging,
    Modules,
    Energy,
    Targeting,
    Gunnery,
    Missiles,
    Probing,
    Drones,
    Interfacing,
    Training,
    Shield,
    Armor,
    Propulsion
}

public enum SkillClass
{
    Basic,
    Advanced,
    Elite,
    Special,
    Lootable
}

public enum SkillLock
{
    None,
    Quest,
    Donor,
    Premium,
    QD,
    QP,
    DP,
    All
}
