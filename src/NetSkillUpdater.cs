/*
 * Checks skill upgrade start and finish requests against the server-side copy of online player
 * profiles, then queues a start or finish record. Both methods loop over NetClientData.onlineUsers
 * inside Task.Run and pass the per-skill work to MainThreadWorker.Uworker.AddJob. Each finds the
 * profile skill by owner ID and skill name. When the caller is an RLMasterSkillMenuManager, it
 * also writes the new training times into the matching skill in that manager's skillCollections.
 * Times come from NetTimeInstance.GameClock, so that instance must already exist.
 */
using UnityEngine;
using UnityEngine.UI;

using System;
using PlayFab;
using System.Threading.Tasks;


using MongoDB.Bson;
using MongoDB.Driver;
using PlayFab.MultiplayerModels;
using PlayFab.GroupsModels;
using UnityEngine.AI;

public class NetSkillUpdater : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points at whichever NetSkillUpdater woke most recently.
    /// </summary>
    public static NetSkillUpdater SkillUpdateInstance;
    private void Awake()
    {
        SkillUpdateInstance = this;
    }

    private void Start()
    {

    }

    private void Update()
    {

    }

    // This function authenticates skill state change requests, used for ONLY checking IF a new skill is capable of allowing for upgrade.
    public async void AuthenticeSkillUpdate(object Source, PlayerSkill requestSkill)
    {
        // NetClientData must be on the same GameObject; without it the lookup returns null and the
        // loop below throws.
        NetClientData profileData = GetComponent<NetClientData>();


        // A default DateTime is the marker for "no upgrade started", so only a skill whose stored
        // start time on the profile still equals it can begin training.
        DateTime NewDefault = new DateTime();
        await Task.Run(() =>
        {
            // This loop runs on a thread-pool thread. It only compares IDs; all skill work and
            // Unity calls are handed to AddJob.
            foreach (NetPlayerProfile NP in profileData.onlineUsers)
            {
                if (NP.playerID == requestSkill.ownerID)
                {
                    // The player-ID check happens before queueing, so a job is queued only for the
                    // profile that owns the skill.
                    MainThreadWorker.Uworker.AddJob(async () =>
                    {
                        for (int s = 0; s < NP.currentSkills.Count; s++)
                        {
                            if (NP.currentSkills[s].skillName == requestSkill.skillName)
                            {
                                Debug.Log("Matching skills found!");
                                if (NP.currentSkills[s].upgradeStartTime == NewDefault)
                                {
                                    // The clock is refreshed before currentDateAndTime is read for
                                    // the new start time below.
                                    await NetTimeInstance.GameClock.RefreshClockTime();
                                    //This is the main core upgrade update script.
                                    Debug.Log("Updating dateTime check");
                                    // The stored level is the number of times the multiplier
                                    // compounds. Example: basicUpgradeTime 60, skillMultiplier
                                    // 0.5, level 2 gives 60 → 90 → 135 seconds; level 0 leaves 60.
                                    float levelsLeft = NP.currentSkills[s].currentLevel;
                                    Debug.Log("Current level on netprofile is, " + NP.currentSkills[s].currentLevel);
                                    float levelMultiplier = NP.currentSkills[s].skillMultiplier;
                                    float upgradeSeconds = NP.currentSkills[s].basicUpgradeTime;
                                    while (levelsLeft > 0)
                                    {
                                        Debug.Log("Multiplier is being added!");
                                        upgradeSeconds = upgradeSeconds + (upgradeSeconds * levelMultiplier);
                                        levelsLeft -= 1;
                                    }
                                    Debug.Log("Calculated value is," + upgradeSeconds);
                                    // The record runs from the clock's current time to that time
                                    // plus the computed upgrade seconds.
                                    SkillUpgradeStart newUpgradeStart = new SkillUpgradeStart();
                                    newUpgradeStart.PlayerID = NP.currentSkills[s].ownerID;
                                    newUpgradeStart.SkillName = NP.currentSkills[s].skillName;

                                    newUpgradeStart.NewUpgradeStart = NetTimeInstance.GameClock.currentDateAndTime;
                                    newUpgradeStart.NewUpgradeFinish = newUpgradeStart.NewUpgradeStart.AddSeconds(upgradeSeconds);

                                    //Call the client database to add the appropriate queing to 
                                    //skill requests for specific skills, as well as update the 
                                    //connected skills in the menu with the new training times.
                                    
                                    NetClientData.ClientDB.AddSkillUpgradeToQueue(newUpgradeStart);
                                    
                                    //then call skilltype and re write current skills listing
                                    if (Source is RLMasterSkillMenuManager RLM)
                                    {
                                        // Only a menu-manager caller gets its displayed skills
                                        // updated; any other Source only queues the record.
                                        for (int a = 0; a < RLM.skillCollections.Count; a++)
                                        {
                                            if (RLM.skillCollections[a].skillType == NP.currentSkills[s].skillType)
                                            {
                                                foreach (PlayerSkill PS in RLM.skillCollections[a].SkillsOfType)
                                                {
                                                    // Matching uses ==. The break ends the search within
                                                    // this collection, but the outer loop still checks
                                                    // the remaining collections.
                                                    if (PS == NP.currentSkills[s])
                                                    {
                                                        //Sets train times for inactive active panel popup
                                                        PS.ServerUpdateTrainingTimes(newUpgradeStart.NewUpgradeStart, newUpgradeStart.NewUpgradeFinish);
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    Debug.Log("Made a new upgrade struct!");
                                    Debug.Log("Time logged was, " + NetTimeInstance.GameClock.currentDateAndTime);
                                    Debug.Log("Upgrade sould finish at, " + newUpgradeStart.NewUpgradeFinish);
                                }
                            }
                        }
                    });
                }
            }
        });
    }
    
    /// <summary>
    /// Confirms that a skill's training has finished and queues a level-up record. On success it
    /// also clears the menu skill's training times and levels it up on the client side.
    /// </summary>
    public async void AuthenticateSkillUpgradeFinish(object Source, PlayerSkill requestSkill)
    {
        NetClientData profileData = GetComponent<NetClientData>();
        await Task.Run(() =>
        {
            foreach (NetPlayerProfile NP in profileData.onlineUsers)
            {
                // Unlike the start check, a job is queued for every online profile, and the
                // player-ID test runs inside each job.
                MainThreadWorker.Uworker.AddJob(() =>
                {
                    if (NP.playerID == requestSkill.ownerID)
                    {
                        for (int s = 0; s < NP.currentSkills.Count; s++)
                        {
                            if (NP.currentSkills[s].skillName == requestSkill.skillName)
                            {
                                Debug.Log("1");
                                Debug.Log("Game time is, " + NetTimeInstance.GameClock.currentDateAndTime);
                                Debug.Log("Finish time on net profile is, " + NP.currentSkills[s].upgradeFinishTime);
                                Debug.Log("Finish Time On the out skill is," + requestSkill.upgradeFinishTime);
                                // Both conditions must hold. First, the extrapolated server UTC
                                // must have reached the stored finish time; for example, a stored
                                // finish of 12:10:00 is rejected at 12:09:59. Second, the caller's
                                // finish time must equal the stored one exactly.
                                if (NetTimeInstance.GameClock.ServerUTCCurrent() >= NP.currentSkills[s].upgradeFinishTime
                                    && NP.currentSkills[s].upgradeFinishTime == requestSkill.upgradeFinishTime) 
                                {
                                    Debug.Log("2");
                                    SkillUpgradeFinish NewSkillFinish = new SkillUpgradeFinish();
                                    NewSkillFinish.PlayerID = NP.currentSkills[s].ownerID;
                                    NewSkillFinish.SkillName = NP.currentSkills[s].skillName;
                                    // The new level is one above the profile's current level. The
                                    // profile's level is not changed here; it is only recorded in
                                    // the queued finish entry.
                                    NewSkillFinish.NewLevel = NP.currentSkills[s].currentLevel + 1;
                                    // This queue call goes through the component instance found
                                    // above, while the start path uses the static
                                    // NetClientData.ClientDB.
                                    profileData.AddSkillUpgradeFinishedToQueue(NewSkillFinish);
                                    if (Source is RLMasterSkillMenuManager RLMS)
                                    {
                                        Debug.Log("3");
                                        for (int t = 0; t < RLMS.skillCollections.Count; t++)
                                        {
                                            if (RLMS.skillCollections[t].skillType == NP.currentSkills[s].skillType)
                                            {
                                                SkillCollection SK = RLMS.skillCollections[t];
                                                foreach (PlayerSkill PS in SK.SkillsOfType)
                                                {
                                                    if (PS == NP.currentSkills[s])
                                                    {                                                      
                                                        // Resetting both times to default DateTime values
                                                        // restores the "no upgrade started" marker that the
                                                        // start check looks for.
                                                        PS.ServerUpdateTrainingTimes(new DateTime(), new DateTime());
                                                        PS.ClientSideLevelUp();
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                });
            }
        });
    }

}
