/*
 * Shows the skill in training and fills its progress bar from an estimated server clock. SetFocus
 * copies the skill's start and finish times. The first SetFocus call anchors the clock by
 * subtracting Time.time from the server's UTC time, so PanelCurrent gets the current server time
 * by adding Time.time back. Update fills the slider; once the finish time passes, it asks the
 * master to level the skill up and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

//Handles Updating of skills in the Community queue. 

public class PBSkillTrainingPanel : MonoBehaviour
{
    [SerializeField]
    private RLMasterSkillMenuManager myMaster;

    public PlayerSkill myFocus { get; private set; }

    [SerializeField]
    private Text SkillNameProjection;

    [SerializeField]
    private Text StartOfUpgrade;

    [SerializeField]
    private Text EndOfUpgrade;

    /// <summary>
    /// Server UTC time at the moment Time.time was zero, set by getTimeForUpdate.
    /// </summary>
    private DateTime currentDT;

    private DateTime refereceTime;

    private DateTime FocusStart;
    private DateTime FocusFinish;
    private TimeSpan SpanOf;

    [SerializeField]
    private Slider UpgradeTimeVal;

    private bool gettingTime = false;

    /// <summary>
    /// Makes SetFocus take the clock anchor only on its first call.
    /// </summary>
    private bool firstOn = true;

    private void OnEnable()
    {
        
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        //Handles automatic tick of skill upgrade length
        if (myFocus != null) 
        {
            // Progress is elapsed time over total time. For a 100 s upgrade with 40 s left, the
            // slider gets (100 - 40) / 100 = 0.4.
            double fullMaxTime =  (FocusFinish - FocusStart).TotalSeconds ;
            double currentTime = (FocusFinish - PanelCurrent()).TotalSeconds ;
            UpgradeTimeVal.value =  (float)((fullMaxTime - currentTime) / fullMaxTime);
            if (PanelCurrent() >= FocusFinish ) 
            {
                
                myMaster.SendOutLevelUpRequest(myFocus);
                // Clearing the focus stops the Update branch before the panel is disabled, so the
                // level-up request is sent once.
                myFocus = null;
                this.gameObject.SetActive(false);

            }

        }
        
    }

    public void SetFocus(PlayerSkill newFocus) 
    {
        myFocus = newFocus;
        SkillNameProjection.text = myFocus.skillName;
        StartOfUpgrade.text = "Upgrade start time: " + myFocus.upgradeStartTime.ToString();
        EndOfUpgrade.text = "Upgrade finishes at: " + myFocus.upgradeFinishTime.ToString();

        FocusStart = myFocus.upgradeStartTime;
        FocusFinish = myFocus.upgradeFinishTime;

        Debug.Log("Span of is," + SpanOf);

        if (firstOn) 
        {
            getTimeForUpdate();
        }
    }

    public void SetMaster(RLMasterSkillMenuManager newRLM) 
    {
        myMaster = newRLM;
    }

    public void getTimeForUpdate() 
    {
        Debug.Log("Getting game Time for enable.");
        currentDT = NetTimeInstance.GameClock.ServerUTCCurrent();
        Debug.Log("Time before substraction," + currentDT);
        double upDif = Time.time;
        Debug.Log("Time diff on start up is, " + upDif);
        // Subtracting the seconds since startup turns currentDT into the server time at Time.time
        // zero.
        currentDT = currentDT.AddSeconds( -upDif );
        Debug.Log("Time after subtraction," + currentDT);
        firstOn = false;
    }


    public DateTime PanelCurrent() 
    {
        return currentDT.AddSeconds(Time.time);
    }

    public void ClentSetNewTrainingSkill() 
    {
        FocusStart = PanelCurrent();
        float secondsToAdd = myFocus.basicUpgradeTime;

        float SkillLv = myFocus.currentLevel;

        // The duration grows geometrically: basicUpgradeTime is multiplied by skillMultiplier once
        // per current level. For example, 60 s with multiplier 2 at level 3 gives 480 s.
        while (SkillLv > 0) 
        {
            secondsToAdd *= myFocus.skillMultiplier;
            SkillLv--;
        }
        Debug.Log("Client: Seconds Added are, " + secondsToAdd);
        FocusFinish = FocusStart.AddSeconds(secondsToAdd);

        StartOfUpgrade.text = "Upgrade start time: " + FocusStart.ToString();
        EndOfUpgrade.text = "Upgrade finishes at: " + FocusFinish.ToString();
    }

    public void SendOutLevelUpRequest() 
    {
        myMaster.SendOutLevelUpRequest(myFocus);
        this.gameObject.SetActive(false);
    }
}
