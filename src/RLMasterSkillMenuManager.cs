/*
 * Drives the research-library skill menu. iInitilize stores the ResearchLibraryManager and calls
 * CreateIndexes, which groups the preloaded skills into one SkillCollection per SkillType.
 * createSkillTypeMenu then adds a filter button per collection, and InstantiateSkillsOfType
 * rebuilds the skill panels for a chosen type, sorted into class columns. Upgrade and level-up
 * requests pass through here to the ResearchLibraryManager. NetSkillUpdater reads skillCollections
 * when this manager is the request source.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

using System.Linq;
using System;
using JetBrains.Annotations;


using PlayFab.MultiplayerModels;

public class RLMasterSkillMenuManager : MonoBehaviour
{
    [SerializeField]
    public Transform SkillTypeParentTrans;
    [SerializeField]
    public GameObject SkillTypePrefab;

    //Training panel view.
    [SerializeField]
    private Text TypeOverViewText;
    //error manager
    [SerializeField]
    private PBErrorGenManager MyErrorGen;
    [SerializeField]
    public List<GameObject> ClassTransParents = new List<GameObject>();

    [SerializeField]
    public ResearchLibraryManager RLmanagement;

    //Whoever calls on a skill type is always selected provided its a prefab in the rl world. The main manager is always running
    // in this method so it never initializes on no input panels.


    [SerializeField]
    private GameObject MenuSkillPrefab;
    [SerializeField]
    private RLSelectedSkillPanel SelectedSkillPanel;
    [SerializeField]
    private PBSkillTrainingPanel TrainingPanel;

    //Passes the skill to its View panel that all object sets are set to.
    public void SubstantiateNewSelectedSkill(PlayerSkill newSkill)
    {
        SelectedSkillPanel.ChangeActiveViewedSkill(newSkill);
    }

    /// <summary>
    /// The manager must be set before CreateIndexes runs, because CreateIndexes reads its
    /// preloadPlaySkillList.
    /// </summary>
    public void iInitilize(ResearchLibraryManager newmanager)
    {
        RLmanagement = newmanager;
        CreateIndexes();
    }

    //Create the player skill type collection that 
    //dictates what skills player has unlocked and should have access to seeing, as well as order them into classes
    public void CreateIndexes()
    {
       // Each enum name becomes one candidate collection. The name is parsed back to its value and
       // compared against each skill's type string.
       foreach (string typeName in Enum.GetNames(typeof(SkillType)))
       {
           Debug.Log("ST is = to," + typeName);
           SkillCollection newType = new SkillCollection();
           newType.skillType = (SkillType)Enum.Parse(typeof(SkillType), typeName);
           newType.SkillsOfType = new List<PlayerSkill>();
           for (int i = 0; i < RLmanagement.preloadPlaySkillList.Count;i++)
           {
               // A skill counts as in training when its start and finish times differ and it is
               // not paused; an idle skill has both set to default values. This test runs once per
               // enum name, so SetFocus is called repeatedly, and the last in-training skill in
               // the list ends up as the focus.
               if (RLmanagement.preloadPlaySkillList[i].upgradeStartTime 
                   != RLmanagement.preloadPlaySkillList[i].upgradeFinishTime 
                   && !RLmanagement.preloadPlaySkillList[i].isPaused) 
               {
                   TrainingPanel.gameObject.SetActive(true);
                   TrainingPanel.SetMaster(this);
                   TrainingPanel.SetFocus(RLmanagement.preloadPlaySkillList[i]);
                   Debug.Log("Adding skill to training panel, " + RLmanagement.preloadPlaySkillList[i].skillName);
               }
               if (RLmanagement.preloadPlaySkillList[i].skillType.ToString()
                    == typeName)
               {
                   newType.SkillsOfType.Add(RLmanagement.preloadPlaySkillList[i]);
                   Debug.Log("Added skill, " + RLmanagement.preloadPlaySkillList[i].skillName);
               }
           }
           // Types with no skills get no collection, so no button is created for them.
           // skillCollections is appended to and never cleared here.
           if (newType.SkillsOfType.Count > 0) 
           {
               skillCollections.Add(newType);
               Debug.Log("Added a collection");
           }
       }
    }

    /// <summary>
    /// Filled by CreateIndexes and read by the menu builders here and by NetSkillUpdater.
    /// </summary>
    public List<SkillCollection> skillCollections = new List<SkillCollection>();

    // List of skills that will be displayed on the top left side, 
    // allowing for player to click on a choice to filter.
    public void createSkillTypeMenu()
    {
        foreach (SkillCollection type in skillCollections) 
        {
            // The button learns this manager and its type before being placed, so a click can
            // filter by that type.
            GameObject newTypeMenuButton = GameObject.Instantiate(SkillTypePrefab);
            RLTypeButton RLT = newTypeMenuButton.GetComponent<RLTypeButton>();
            RLT.myManager = this;
            RLT.SetMyType(type.skillType);

            // SetParent keeps the world transform. The local scale, rotation and z are reset
            // afterwards, so each button sits at unit scale and z = 1 under the parent.
            newTypeMenuButton.transform.SetParent(SkillTypeParentTrans);
            newTypeMenuButton.transform.localPosition = new Vector3(newTypeMenuButton.transform.localPosition.x, 
                newTypeMenuButton.transform.localPosition.y, 1);
            newTypeMenuButton.transform.localScale = new Vector3(1,1,1);
            newTypeMenuButton.transform.localRotation = Quaternion.Euler(0,0,0);
        }
    }

    // INstantiate the prefabs with appropriate skills to the ones in each  
    // list grouping. Used when RL Human gui is reset to reflect choice user has applied.
    public void InstantiateSkillsOfType(SkillType STcheck) 
    {
        //Destroy all classes from each transform
        for (int x = 0; x < ClassTransParents.Count;x++)
        {
            // All class columns are cleared before any panels are rebuilt. Destroy takes effect at
            // the end of the frame, so the old panels still exist until then.
            foreach (Transform ClassedTrans in ClassTransParents[x].transform) 
            {
                Destroy(ClassedTrans.gameObject);
            }
        }
        // The heading shows the chosen type's enum name.
        TypeOverViewText.text = STcheck.ToString();
        foreach (SkillCollection SK in skillCollections) 
        {
            if (SK.skillType == STcheck)
            {
                for (int i = 0; i < SK.SkillsOfType.Count;i++) 
                {
                    // Each skill is routed to the columns tagged with its skillClass. A class
                    // outside these four cases gets no panel.
                    switch (SK.SkillsOfType[i].skillClass) 
                    {
                        case SkillClass.Basic:
                            for (int b = 0; b < ClassTransParents.Count;b++) 
                            {
                                if (ClassTransParents[b].tag == "Basic")
                                {
                                    GameObject menuPanel = GameObject.Instantiate(MenuSkillPrefab);
                                    menuPanel.transform.SetParent(ClassTransParents[b].transform);
                                    PBSelectedSkillManager PskillManager = menuPanel.GetComponent<PBSelectedSkillManager>();
                                    // The panel receives both this manager and the skill, so its
                                    // own actions can call back into this manager.
                                    PskillManager.SetSkill(this,SK.SkillsOfType[i]);

                                    menuPanel.transform.localScale = new Vector3(1, 1, 1);
                                    // As with the type buttons, position z is forced to 1 and
                                    // scale and rotation are reset after parenting.
                                    menuPanel.transform.localPosition = new Vector3(menuPanel.transform.localPosition.x, 
                                        menuPanel.transform.localPosition.y, 1);
                                    menuPanel.transform.localRotation = Quaternion.Euler(0,0,0);
                                }
                            }
                        break;
                        case SkillClass.Advanced:
                            for (int a = 0; a < ClassTransParents.Count; a++)
                            {
                                if (ClassTransParents[a].tag == "Advanced")
                                {
                                    GameObject menuPanel = GameObject.Instantiate(MenuSkillPrefab);
                                    menuPanel.transform.SetParent(ClassTransParents[a].transform);
                                    PBSelectedSkillManager PskillManager = menuPanel.GetComponent<PBSelectedSkillManager>();
                                    PskillManager.SetSkill(this,SK.SkillsOfType[i]);

                                    menuPanel.transform.localScale = new Vector3(1, 1, 1);
                                    menuPanel.transform.localPosition = new Vector3(menuPanel.transform.localPosition.x,
                                        menuPanel.transform.localPosition.y, 1);
                                    menuPanel.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                }
                            }
                            break;
                        case SkillClass.Elite:
                            for (int e = 0; e < ClassTransParents.Count; e++)
                            {
                                if (ClassTransParents[e].tag == "Elite")
                                {
                                    GameObject menuPanel = GameObject.Instantiate(MenuSkillPrefab);
                                    menuPanel.transform.SetParent(ClassTransParents[e].transform);
                                    PBSelectedSkillManager PskillManager = menuPanel.GetComponent<PBSelectedSkillManager>();
                                    PskillManager.SetSkill(this,SK.SkillsOfType[i]);

                                    menuPanel.transform.localScale = new Vector3(1, 1, 1);
                                    menuPanel.transform.localPosition = new Vector3(menuPanel.transform.localPosition.x,
                                        menuPanel.transform.localPosition.y, 1);
                                    menuPanel.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                }
                            }
                            break;
                        case SkillClass.Special:
                            for (int s = 0; s < ClassTransParents.Count; s++)
                            {
                                if (ClassTransParents[s].tag == "Special")
                                {
                                    GameObject menuPanel = GameObject.Instantiate(MenuSkillPrefab);
                                    menuPanel.transform.SetParent(ClassTransParents[s].transform);
                                    PBSelectedSkillManager PskillManager = menuPanel.GetComponent<PBSelectedSkillManager>();
                                    PskillManager.SetSkill(this, SK.SkillsOfType[i]);

                                    menuPanel.transform.localScale = new Vector3(1, 1, 1);
                                    menuPanel.transform.localPosition = new Vector3(menuPanel.transform.localPosition.x,
                                        menuPanel.transform.localPosition.y, 1);
                                    menuPanel.transform.localRotation = Quaternion.Euler(0, 0, 0);
                                }
                            }
                            break;
                    }
                }
            }
        }
    }

    //This method sends a skill upgrade request to our server through the RL manager, provided no skill is being trained
    //and the skill is below its level lock.
    public void SendOutUpradeRequest(PlayerSkill outSkill) 
    {
        // Only one skill can train at a time. Any current focus on the training panel blocks the
        // request.
        if (!TrainingPanel.myFocus) 
        {
            // The next level must stay below levelLock. With levelLock 10, level 8 may upgrade to
            // 9, but level 9 is refused, so 9 is the highest level reached.
            if ((outSkill.currentLevel + 1) < outSkill.levelLock)
            {
                // After the request is sent, the training panel is shown with this skill as its
                // focus, which blocks further upgrades until the focus is cleared.
                RLmanagement.ClientSkillUpgradeRequest(this, outSkill);
                TrainingPanel.gameObject.SetActive(true);
                TrainingPanel.SetFocus(outSkill);
                TrainingPanel.ClentSetNewTrainingSkill();
            }
            else 
            {
                string Summary = "Skill has reached its maximum level! \n (Upgrade to premium for unlocking locked skills.)";
                MyErrorGen.playError(1, Summary);
                Debug.Log("Skill cant be trained further!");
            }
        }
        else 
        {
            string Summary = "Skill is already being trained! \n (Skill Queues will be introduced in a future update.)";
            MyErrorGen.playError(1, Summary);
            Debug.Log("Skill already being trained!");
        }
    }

    /// <summary>
    /// Forwards the finish request, then immediately rebuilds the panels for the leveled skill's
    /// type.
    /// </summary>
    public void SendOutLevelUpRequest(PlayerSkill UppedSkill) 
    {
        //call the levelUpEvent for the skill caller
        RLmanagement.ClientSkillUpgradeFinishRequest(this, UppedSkill);
        //Update Visuals for skills, call skill type that matches upper skill

        //refresh each skillTpye with newupdated skill, then refresh visuals for that type
        foreach (SkillCollection SLC in skillCollections)  
        {
            if (SLC.skillType == UppedSkill.skillType)
            {
                for (int a = 0; a < SLC.SkillsOfType.Count; a++) 
                {
                    // Skills are matched by name. The first match triggers one rebuild for its
                    // type, and the return skips the remaining collections.
                    if (SLC.SkillsOfType[a].skillName == UppedSkill.skillName) 
                    {
                        InstantiateSkillsOfType(SLC.skillType);
                        return;
                    }
                }
            }
        }
    }
}
