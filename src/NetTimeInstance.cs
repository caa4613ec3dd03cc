/*
 * Keeps a game clock based on UTC fetched over HTTPS. Awake publishes the instance as GameClock,
 * and Start performs the first fetch. Every successful fetch overwrites currentDateAndTime. The
 * first one also fixes ServerCurrentUTC, the UTC at the moment the game started, from which
 * ServerUTCCurrent extrapolates with Time.time without further requests. RefreshClockTime and
 * SetNewEventTime fetch the time again.
 */
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Networking;
using Random = System.Random;
using System.Text.RegularExpressions;
using System;
using System.Runtime.ConstrainedExecution;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;

public class NetTimeInstance : MonoBehaviour
{
    public static NetTimeInstance GameClock;
    /// <summary>
    /// The TIMEDATA_URL environment variable, read once per instance, overrides the built-in
    /// fallback endpoint.
    /// </summary>
    private readonly string TIMEDATA_URL = Environment.GetEnvironmentVariable("TIMEDATA_URL") ?? "https://worldtimeapi.org/api/timezone/Etc/GMT";
    private bool IsTimeLoaded = false;
    public bool isTimeLoaded { get { return IsTimeLoaded; } set { IsTimeLoaded = value; } }
    [SerializeField]
    private DateTime CurrentDateAndTime;
    public DateTime currentDateAndTime { get { return CurrentDateAndTime; } set { CurrentDateAndTime = value; } }
    public DateTime ServerCurrentUTC { get; private set; }
    private DateTime NewEventDateTime;
    public DateTime newEventDateTime { get { return NewEventDateTime;} set { NewEventDateTime = value; } }
    public string NoparsedTime { get; private set; } 

    private void Awake()
    {
        GameClock = this;
    }

    async private void Start()
    {
        await GetUTCFromHTTPS();
        if (IsTimeLoaded)
        {
            Debug.Log("Time is, " + CurrentDateAndTime);
        }
    }

    // Fetch Server Time through Http
    private async Task GetUTCFromHTTPS()
    {
        using UnityWebRequest TimeRequest = UnityWebRequest.Get(TIMEDATA_URL);
        Debug.Log("Fetching HTTPS driven time TYP OF: UTC.");
        UnityWebRequestAsyncOperation Operation = TimeRequest.SendWebRequest();
        // The loop polls isDone and yields between checks, so the caller is not blocked while the
        // request runs.
        while (!Operation.isDone)
        {
            await Task.Yield();
        }
        // Only connection errors are logged. Protocol or data-processing failures fall through
        // silently and leave the clock and isTimeLoaded unchanged.
        if (TimeRequest.result == UnityWebRequest.Result.ConnectionError)
        {
            Debug.Log("Failed to connect to the https server!");
        }
        else if (TimeRequest.result == UnityWebRequest.Result.Success)
        {
            // JsonUtility maps JSON keys to fields by name, so TimeData.utc_datetime must match
            // the response's key exactly.
            TimeData timeData = JsonUtility.FromJson<TimeData>(TimeRequest.downloadHandler.text);
            CurrentDateAndTime = ParseDateTime(timeData.utc_datetime);
            if (!StartTimeSet) 
            {
               // Subtracting Time.time gives the UTC at game start. Example: a fetch returning
               // 12:00:30 when Time.time is 30 stores 12:00:00. Later fetches do not move this
               // value.
               ServerCurrentUTC = CurrentDateAndTime.AddSeconds(-Time.time);
               StartTimeSet = true;
               Debug.Log("Time of server grab is, " + ServerCurrentUTC);
            }
            Debug.Log(" Got time successfully, Time is, " + CurrentDateAndTime);
            IsTimeLoaded = true;
        }
    }

    bool StartTimeSet = false;

    // Detail the unity timestamp for UTC time and add it. Used for server-side time comparison at skill finish.
    public DateTime ServerUTCCurrent() 
    {
        // Continuing the example above, at Time.time 90 this returns 12:01:30.
        return ServerCurrentUTC.AddSeconds(Time.time);
    }
    public async Task RefreshClockTime()
    {
        // The fetch is queued through MainThreadWorker because UnityWebRequest must be created on
        // Unity's main thread.
        await Task.Run(() => { MainThreadWorker.Uworker.AddJob(async () => { await GetUTCFromHTTPS(); }); });
    }

    //time trigger event change function here.
    public async void SetNewEventTime(float newSecondsAdd)
    {
        await GetUTCFromHTTPS();
        // If the fetch fails, the new event time is based on the previously stored time.
        NewEventDateTime = CurrentDateAndTime.AddSeconds(newSecondsAdd);
    }

    /// <summary>
    /// Keeps only the leading yyyy-MM-dd date and the first HH:mm:ss time, dropping fractional
    /// seconds and the offset, so the result's Kind is Unspecified. If either pattern fails to
    /// match, DateTime.Parse throws a FormatException.
    /// </summary>
    private DateTime ParseDateTime(string utc_datetime)
    {
        // parse the utc_datetime string to a DateTime object
        Match Date_Parse_Match = Regex.Match(utc_datetime, @"^\d{4}-\d{2}-\d{2}"); //extract date match
        string Date_No_Parse = Date_Parse_Match.Value;
        Match Time_Parse_Match = Regex.Match(utc_datetime, @"\d{2}:\d{2}:\d{2}"); //extract time match
        string Time_No_Parse = Time_Parse_Match.Value;
        return DateTime.Parse(string.Format("{0} {1}", Date_No_Parse, Time_No_Parse));
    }

    public struct TimeData
    {
        public string utc_datetime;
    }
}
