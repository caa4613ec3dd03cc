using UnityEngine;
using UnityEngine.UI;

//Used to pass data to the master portion of the script in offline and online settings. 

public class PBSelectedSkillManager : MonoBehaviour
{

    [SerializeField] protected Text NameIdentification;


    private RLMasterSkillMenuManager myBoss;

    [SerializeField]
    private PlayerSkill MySkill;

    public PlayerSkill mySkill 
    {
        get { return MySkill; }
        set { MySkill = value;  }
    }

    /// <summary>
    /// The owner must be set before the skill is selected, because SkillSelected forwards to it.
    /// </summary>
    public void SetSkill(RLMasterSkillMenuManager newBoss, PlayerSkill newSkill)
    {
        myBoss = newBoss;
        MySkill = newSkill;

        UpdateProjectedValues();
    }

    private void UpdateProjectedValues() 
    {
        NameIdentification.text = MySkill.skillName;
    }

    public void SkillSelected() 
    {
        myBoss.SubstantiateNewSelectedSkill(MySkill);
    }
}
