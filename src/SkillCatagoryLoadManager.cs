/*
 * Component holding serialized references to a selected Player_Credentials and four PlayerSkill
 * lists, one each for basic, advanced, elite and special skills. Its Start and Update bodies
 * contain no statements.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillCatagoryLoadManager : MonoBehaviour
{
    [SerializeField]
    private Player_Credentials SelectedPlayer;
    [SerializeField]
    private List<PlayerSkill> BasicSkills = new List<PlayerSkill>();
    [SerializeField]
    private List<PlayerSkill> AdvancedSkills  = new List<PlayerSkill>();
    [SerializeField]
    private List<PlayerSkill> EliteSkills = new List<PlayerSkill>();
    [SerializeField]
    private List<PlayerSkill> SpecialSkills = new List<PlayerSkill>();

    void Start()
    {
        
    }

    void Update()
    {
        
    }

}
