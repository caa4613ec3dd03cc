/*
 * Holds a player's skill list and exchanges user data with PlayFab. RequestDatafromPlayfab asks
 * for the player's stored user data and logs every key and value when the reply arrives.
 * SendDatatoPlayfab writes the current game clock time under the PlayerLoginDate key. Both calls
 * return at once, and their outcomes reach the log only through the success and error callbacks.
 */
using System.Collections.Generic;
using MongoDB.Bson;
using MongoDB.Driver;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.Serialization;


public class PlayerSkillSheet : MonoBehaviour
{
    [SerializeField]
    private List<PlayerSkill> MySkills = new List<PlayerSkill>();

    public List<PlayerSkill> mySkills
    {
        get => MySkills;
        set => MySkills = value;
    }





    private string GetAName;
    private string GetAValue;

    public static PlayerSkillSheet PlayerSkillData;


    void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        
        

    }

    public void RequestDatafromPlayfab()
    {
        GetPlayFabPlayerData();
    }

    public void SendDatatoPlayfab()
    {
        SetUserLognTimeData();
    }


    /// <summary>
    /// Logs only the statistic whose name equals GetAName, so when no name matches nothing is
    /// logged.
    /// </summary>
    void onGetAPlayerSkillValue(PlayFab.ClientModels.GetPlayerStatisticsResult result)
    {
        foreach (var eachStat in result.Statistics)
        {
            if (eachStat.StatisticName == GetAName)
            {
                Debug.Log("Value of , " + GetAName + " is," + eachStat.Value.ToString());
            }
        }
    }
    
    
    public void SetUserLognTimeData()
    {
        // Only the PlayerLoginDate key is sent, so the other keys in the player's data are left as
        // they are.
        UpdateUserDataRequest request = new UpdateUserDataRequest
        {
           Data = new Dictionary<string, string>
           {
               {"PlayerLoginDate", NetTimeInstance.GameClock.currentDateAndTime.ToString()},
           }
        };
        PlayFabClientAPI.UpdateUserData(request, 
            result => Debug.Log("Updated users current loginTime"), 
            error => 
            {
                Debug.Log(error.GenerateErrorReport());
            });
    }



    void GetPlayFabPlayerData()
    {
        var request = new GetUserDataRequest();
        // An empty request reads the data of the signed-in player.
        PlayFabClientAPI.GetUserData(request, OnGetPlayFabData, OnGetPlayerDataError);
    }

    void OnGetPlayerDataError(PlayFabError error)
    {
        Debug.Log(error.GenerateErrorReport());
    }

    void OnGetPlayFabData(GetUserDataResult result)
    {
        // Count is the number of stored keys, so when it is zero this is the only line logged.
        Debug.Log("Data found with a value of, " + result.Data.Count.ToString());

        foreach (var eachData in result.Data)
        {
            Debug.Log(eachData.Key + ": " + eachData.Value.Value);
        }
    }

    public virtual void CheckMyStatsIndex(string StatName, int StatValue)
    {

    }

    

    public void PopulateSkillList(List<PlayerSkill> newSkilllist)
    {
        // Stores the caller's list reference, so later changes the caller makes to that list show
        // up here.
        MySkills = newSkilllist;
    }



    

}
