/*
 * Holds one player's networked profile as a ScriptableObject. It stores a player ID, an instance
 * token, premium account details, and lists of skills, bases, items and base items.
 * NetSkillUpdater finds these profiles by playerID and reads their currentSkills.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NetProfile", menuName = "Player/Profiles", order = 0)]
public class NetPlayerProfile : ScriptableObject
{
    [SerializeField]
    protected string PlayerID;
    public string playerID { get { return PlayerID; } set { PlayerID = value; } }

    [SerializeField]
    protected object InstanceToken ;

    public object instanceToken { get { return InstanceToken; } set { InstanceToken = value; } }

    [SerializeField]
    protected PlayerAccountAndPremiumStats PremiumDetails;

    public PlayerAccountAndPremiumStats premimDetails { get { return PremiumDetails; } set { PremiumDetails = value; } }

    [SerializeField]
    protected List<PlayerSkill> CurrentSkills = new List<PlayerSkill>();

    public List<PlayerSkill> currentSkills { get { return CurrentSkills; } set { CurrentSkills = value; } }

    [SerializeField]
    protected List<PlayerBase> CurrentBases = new List<PlayerBase>();
    public List<PlayerBase> currentBases { get { return CurrentBases; } set { CurrentBases = value; } }

    [SerializeField]
    protected List<Item> CurrentItems = new List<Item>();
    public List<Item> currentItems { get { return CurrentItems; } set { CurrentItems = value; } }
    [SerializeField]
    protected List<BaseItem> CurrentBaseItems = new List<BaseItem>();
}
