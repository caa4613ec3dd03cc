/*
 * Detail view for one skill. It shows the skill's name and multiplier, draws its level as a row of
 * stars, and passes upgrade requests to the menu manager. The body stays hidden from Start until a
 * skill is chosen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
//Handles the instantiation of the new selected skill menu. 

public class RLSelectedSkillPanel : MonoBehaviour
{
    private PlayerSkill CurrentSkill;

    [SerializeField]
    private GameObject MainBody;

    [SerializeField]
    private List<GameObject> SkillLevelStars = new List<GameObject>();

    [SerializeField]
    private Text SkillNameTxt ;

    [SerializeField]
    private Text BaseMultiplierText;

    public RLMasterSkillMenuManager MyManager;

    public void ChangeActiveViewedSkill(PlayerSkill NSkill) 
    {
        CurrentSkill = NSkill;
        MainBody.SetActive(true);
        SkillNameTxt.text = NSkill.skillName;
        BaseMultiplierText.text = NSkill.skillMultiplier.ToString() ;

        int skillLevelActual = NSkill.currentLevel;

        // Every star is first reset to dark, full size, with its children hidden, so nothing from
        // the previously viewed skill remains.
        foreach (GameObject star in SkillLevelStars)
        {
            Image imgStar =  star.GetComponent<Image>();

            imgStar.color = new Color32(0,0,0,255);
            star.transform.localScale = new Vector3(1f,1f,1f);

            foreach( Transform child in star.transform) 
            {
                child.gameObject.SetActive(false);
            }
        }

        
        // Lights the first currentLevel stars. A level higher than the star count throws
        // IndexOutOfRange.
        for (int i = 0; i < skillLevelActual; i++) 
        {
            Image imgStar = SkillLevelStars[i].GetComponent<Image>();
            imgStar.color = new Color32(255, 255, 255, 255);
        }

        int skillLock = NSkill.levelLock;

        // Stars at or beyond levelLock are shrunk to 0.75 and show their child overlay. For
        // example, with 5 stars and lock 3, stars 3 and 4 (zero-based) are marked.
        for (int i = 0; i < SkillLevelStars.Count; i++) 
        {
            if (i >= skillLock)
            {
                SkillLevelStars[i].transform.localScale = new Vector3(0.75f, 0.75f, 1f);
                foreach (Transform child in SkillLevelStars[i].transform)
                {
                    child.gameObject.SetActive(true);
                }

            }
        }

    }
    // Start is called before the first frame update
    void Start()
    {
        
        MainBody.SetActive(false);
        
    }

    public void UpgradeSkill() 
    {
        MyManager.SendOutUpradeRequest(CurrentSkill);
    }

    public void QueueSkill() 
    {

    }
}
