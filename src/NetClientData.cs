/*
 * Loads one player's account, their skill documents and the shared skill catalogue from a MongoDB
 * database into in-memory lists. It turns those lists into PlayerSkill objects and a
 * NetPlayerProfile, and on a timer writes queued skill-upgrade changes back. LoadAllFromDB runs
 * three reads at once: the catalogue, the player's skill documents, and the account, which is
 * created if it is missing. ConstructGameSkills then builds skill objects from those lists, and
 * CreatePlayerOnlineProfile gathers them into a profile. Any work that creates Unity objects or
 * touches the scene is queued as a job on MainThreadWorker.Uworker. Update starts SaveDataQueues
 * each ServerSavePauseDelay seconds, and SaveDataQueues handles the head entry of each upgrade
 * queue on a pool thread.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using MongoDB.Driver;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using System.Linq;
using System.Threading.Tasks;



/// <summary>
/// Unity component meant to exist once in the scene. Awake publishes it as ClientDB, and other
/// scripts call its load, build and queue methods through that reference.
/// </summary>
public class NetClientData : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so any load or save called before Awake has run finds it null.
    /// </summary>
    private IMongoDatabase DatabaseFrom;
    /// <summary>
    /// Static handle set in Awake; if several instances exist, the last one to wake replaces the
    /// others.
    /// </summary>
    public static NetClientData ClientDB;
    /// <summary>
    /// The connection string is read from the MONGODB_URL environment variable when the component
    /// is constructed; the literal after ?? is used only when that variable is unset.
    /// </summary>
    MongoClient ClientTo = new MongoClient(Environment.GetEnvironmentVariable("MONGODB_URL") ?? "mongodb+srv://<username>:<password>@cluster0.example/SCOmainDB?retryWrites=true&w=majority");

    /// <summary>
    /// PlayerSkillBulkData collects raw "userskills" documents. LoadUserSkillsFromDB only appends,
    /// so it can hold documents of every player loaded so far, which is why ConstructGameSkills
    /// checks ownerid again.
    /// </summary>
    [Header("Preload Lists and constructors")]
    //preload lists and constructors
    [SerializeField] private List<BsonDocument> PlayerSkillBulkData = new List<BsonDocument>();
    /// <summary>
    /// Raw "gameskills" catalogue documents, filled once per component lifetime. SaveDataQueues
    /// also reads them to check that a new skill name exists in the catalogue.
    /// </summary>
    [SerializeField] private List<BsonDocument> GameSkillsBulkData = new List<BsonDocument>();
    [SerializeField] private List<BsonDocument> PlayerBasesBulkData = new List<BsonDocument>();
    [SerializeField] private List<BsonDocument> PlayerRoomsBulkData = new List<BsonDocument>();

    /// <summary>
    /// Profiles added by CreatePlayerOnlineProfile; the save jobs search it by playerID to mirror
    /// database changes on players already online.
    /// </summary>
    [SerializeField] protected List<NetPlayerProfile> OnlineUsers = new List<NetPlayerProfile>();
    /// <summary>
    /// Catalogue skills as PlayerSkill objects with an empty owner ID; only the new-player branch
    /// of ConstructGameSkills adds to it.
    /// </summary>
    [SerializeField] private List<PlayerSkill> LoadedGameSkills = new List<PlayerSkill>();
    /// <summary>
    /// Staging list for the player being loaded. ConstructGameSkills fills it, and
    /// CreatePlayerOnlineProfile reads it and then replaces it with an empty list.
    /// </summary>
    [SerializeField] private List<PlayerSkill> LoadedUserSkills = new List<PlayerSkill>();
    [SerializeField] private List<PlayerBase> LoadedUserBases = new List<PlayerBase>();

    /// <summary>
    /// Account stats keyed by player ID, written by FetchAccountData and read by
    /// CreatePlayerOnlineProfile; a later load of the same ID replaces the entry.
    /// </summary>
    [HeaderAttribute("Lists of assets loaded from database")]
    private readonly Dictionary<string, PlayerAccountAndPremiumStats> TempStatContainer = new Dictionary<string, PlayerAccountAndPremiumStats>();

    //Client based Skill lists
    public readonly List<LockedSkill> LockedPSlist = new List<LockedSkill>();
    //needed to run in conjunction with SkillUpgradeFinish
    public readonly List<SkillTrainingUpdate> SkillTrainingHistorys = new List<SkillTrainingUpdate>();
    [SerializeField] private SkillTrainingUpdate CurrentBasicTrainingSlot;

    //all server save settings
    public float ServerSavePauseDelay;
    /// <summary>
    /// Seconds left before Update may start the next save. Awake sets it, and it is reset each time
    /// a save starts.
    /// </summary>
    public float CountDownTime;
    public int TaskLimit;
    private int TasksLeft;
    /// <summary>
    /// The most recent save task. Update will not start another save until this one has completed,
    /// so saves never overlap.
    /// </summary>
    private Task SaveInProgress;

    #region
    /// <summary>
    /// These setters replace the backing list, so code that kept a reference to the old list no
    /// longer sees what this class adds afterwards.
    /// </summary>
    public List<NetPlayerProfile> onlineUsers { get => OnlineUsers; set => OnlineUsers = value; }
    public List<PlayerSkill> loadedGameSkills { get => LoadedGameSkills; set => LoadedGameSkills = value; }
    public List<PlayerSkill> loadedUserSkills { get => LoadedUserSkills; set => LoadedUserSkills = value; }
    public List<PlayerBase> loadedUserBases { get => LoadedUserBases; set => LoadedUserBases = value; }
    public SkillTrainingUpdate currentBasicTrainingSlot { get => CurrentBasicTrainingSlot; set => CurrentBasicTrainingSlot = value; }

    #endregion

    public float LoadProgress { get; private set; } 

    [SerializeField]
    [HeaderAttribute("Lists of assets that are changed/queued to be loaded TO database")]
    //lists changed that will be loaded to the database
    private List<PlayerSkill> QueuedSkills = new List<PlayerSkill>();
    public List<PlayerSkill> queuedSkills { get => QueuedSkills; set => QueuedSkills = value; }

    /// <summary>
    /// Skill-upgrade starts waiting to be written. Callers append under a lock, and each save run
    /// handles only the entry at index 0.
    /// </summary>
    [SerializeField]
    private List<SkillUpgradeStart> StartSkillUpgradeQueue = new List<SkillUpgradeStart>();
    public List<SkillUpgradeStart> startSkillUpgradeQueue { get => StartSkillUpgradeQueue; set => StartSkillUpgradeQueue = value; }
    /// <summary>
    /// Finished upgrades waiting to be written, handled one per save run from index 0 like the
    /// start queue.
    /// </summary>
    [SerializeField]
    private List<SkillUpgradeFinish> FinishSkillUpgradeQueue = new List<SkillUpgradeFinish>();
    public List<SkillUpgradeFinish> finishSkillUpgradeQueue { get => FinishSkillUpgradeQueue; set => FinishSkillUpgradeQueue = value; }

    /// <summary>
    /// TestBaseAsset must be assigned in the inspector, because BuildTestBases calls it directly.
    /// </summary>
    [HeaderAttribute("loading for the the test builds")]
    [SerializeField] private PlayerBase TestBaseAsset;

    /// <summary>
    /// Resolves the database, publishes the singleton and arms the first countdown, so the first
    /// save starts ServerSavePauseDelay seconds after startup.
    /// </summary>
    private void Awake()
    {
        DatabaseFrom = ClientTo.GetDatabase("SCOmainDB");
        ClientDB = this;
        CountDownTime = ServerSavePauseDelay;
        TasksLeft = TaskLimit;
    }

    private void Update()
    {
        // When the delay runs out, a save is started and the countdown restarts at once. The next
        // save is timed from when this one started, not from when it finished. For example, with a
        // 30 s delay and a 5 s save, the next save starts 25 s after this one ends. A save that
        // outlasts the delay holds the next one back until it has finished.
        CountDownTime -= Time.deltaTime;
        if (CountDownTime <= 0 && (SaveInProgress == null || SaveInProgress.IsCompleted))
        {
            StartCoroutine(WaitForDataSave());
            CountDownTime = ServerSavePauseDelay;
        }

    }

    /// <summary>
    /// Polls the save task once per frame so the main thread never blocks on database I/O. It only
    /// logs; a failed save logs its exception instead of "SaveFinished".
    /// </summary>
    IEnumerator WaitForDataSave() 
    {
        // StartCoroutine runs this coroutine up to its first yield before returning, so
        // SaveInProgress is set before Update checks it again on the next frame.
        var task = SaveInProgress = SaveDataQueues();
        Debug.Log("Starting save.");
        // WaitUntil checks the predicate once per frame, so completion is noticed at the earliest
        // one frame after the task ends.
        yield return new WaitUntil(() => task.IsCompleted);

        if (task.IsFaulted)
            Debug.LogException(task.Exception);
        else
            Debug.Log("SaveFinished, Next server save in, " + CountDownTime);
    }

    /// <summary>
    /// Starts all three reads before awaiting any of them. The returned task finishes when all
    /// three finish, and it faults if any one faults. source must be a GameObject carrying
    /// Player_Credentials when the account does not exist yet.
    /// </summary>
    public Task LoadAllFromDB(object source, string playersID) 
    {
        Debug.Log("load all from DB initialized!"); 
        var DBLoad1 = LoadGameSkillsFromDB();
        var DBLoad2 = LoadUserSkillsFromDB(playersID);
        var DBLoad3 = FetchAccountData(source, playersID);
        
        // The private loaders return Task<Task>, and WhenAll waits only on the outer tasks. That
        // is enough here because each inner task is Task.CompletedTask.
        return Task.WhenAll(DBLoad1, DBLoad2,DBLoad3);
    }

    //account literal stuff
    private async Task<Task> FetchAccountData(object source, string IDcheck) 
    {
        // The whole "users" collection is read and scanned to fill the stats. A separate filtered
        // query only decides whether to load the account or create it.
        var CollectionOf = DatabaseFrom.GetCollection<BsonDocument>("users");
        // An empty BsonDocument filter matches every document in the collection.
        var userProfilesSearch = CollectionOf.FindAsync(new BsonDocument());
        var userProfiles = await userProfilesSearch;

        //determine if account needs to be created or not
        //filter for ID check
        var Builder = Builders<BsonDocument>.Filter;
        var FilterDef = Builder.Eq("playerid", IDcheck);
        var DBElementSearch = CollectionOf.FindAsync(FilterDef);
        // A count of zero matching documents sends control to the account-creation branch.
        var exists = await CollectionOf.Find(FilterDef).AnyAsync();
        var DBElementFound = await DBElementSearch;

        if (exists) 
        {
            // Every document whose playerid matches overwrites this player's TempStatContainer
            // entry, so if there are duplicates the last one in the scan wins.
            foreach (BsonDocument doc in userProfiles.ToList()) 
            {
                // Every user document must have a string playerid, because GetValue throws on a
                // missing field and AsString throws on a non-string value. Either failure faults
                // the whole load.
                if (doc.GetValue("playerid").AsString == IDcheck)
                {
                    Debug.Log("UserFound");
                    //build user premium stats
                    PlayerAccountAndPremiumStats NetPremiumStats = new PlayerAccountAndPremiumStats();
                    NetPremiumStats.playerID = IDcheck;
                    NetPremiumStats.playerusername = doc.GetValue("username").AsString;
                    NetPremiumStats.premium = doc.GetValue("premiumuser").AsBoolean;
                    NetPremiumStats.donor = doc.GetValue("donor").AsBoolean;
                    // donoramount and Rhodium are stored as strings and parsed here. A value that
                    // float.Parse cannot read throws FormatException and faults the load.
                    NetPremiumStats.donationTotalUSD = float.Parse(doc.GetValue("donoramount").AsString);
                    if (doc.GetValue("premiumexpiredate").AsString != "") 
                    {
                        NetPremiumStats.premiumExpirationDate = "02-28-2022";
                    }
                    else 
                    {
                        NetPremiumStats.premiumExpirationDate = doc.GetValue("premiumexpiredate").AsString;
                    }
                    
                    NetPremiumStats.rhodiumVaultAmmount = float.Parse(doc.GetValue("Rhodium").AsString);

                    // The indexer adds a new entry or replaces an existing one, so repeated loads
                    // do not throw on a duplicate key.
                    TempStatContainer[IDcheck] = NetPremiumStats;
                }
            } 
        }
        else if(!exists)
        {
            Debug.Log("Running null check");
            // If source is not a GameObject, the as-cast gives null and the next line throws.
            GameObject sourceObject = source as GameObject;
            Player_Credentials SourcePC = sourceObject.GetComponent<Player_Credentials>();
            //user document constructed
            var NewPlayerProfile = new BsonDocument{
                    {"playerid", IDcheck },
                    {"username", SourcePC.Pusername },
                    {"premiumuser", false },
                    {"donor", false },
                    {"vip", "0" },
                    {"donoramount", "0" },                    
                    {"Rhodium", "0" },
                    {"premiumexpiredate", "" }
                };
            // The in-memory stats repeat the defaults written into the new document, so the
            // profile built later matches what is stored.
            PlayerAccountAndPremiumStats NetPremiumStats = new PlayerAccountAndPremiumStats();
            NetPremiumStats.playerID = IDcheck;
            NetPremiumStats.playerusername = SourcePC.Pusername;
            NetPremiumStats.premium = false;
            NetPremiumStats.donor = false;
            NetPremiumStats.donationTotalUSD = 0;
            NetPremiumStats.premiumExpirationDate = "";

            // This entry is stored before the insert is awaited. If the insert fails, the task
            // faults, but TempStatContainer already holds the defaults for this ID.
            TempStatContainer[IDcheck] = NetPremiumStats;
            //add user to database
            await CollectionOf.InsertOneAsync(NewPlayerProfile);
        }
        
        // The inner task is already complete; callers only wait on the outer task.
        return Task.CompletedTask;
    }

    public void BuildAllGameObj() 
    {
        
    }

    /// <summary>
    /// Delegates straight to BuildTestBases, so every player currently gets the single test base
    /// asset.
    /// </summary>
    public void BuildBases(object user, string userID) 
    {
        BuildTestBases(user, userID);
    }
   
    public void BuildTestBases(object User, string userID) 
    {
        TestBaseAsset.AssignAll(userID, User);
    }

    // from LoadAccount() as a result of profile creation
    public void CreatePlayerOnlineProfile(object target, string newID) 
    {
        // A profile is made only when at least as many user skills are staged as catalogue skills
        // exist; otherwise the call does nothing and is not retried. For example, with 10
        // catalogue skills and 7 staged, nothing happens. With both lists empty, it proceeds.
        if (LoadedUserSkills.Count >= LoadedGameSkills.Count) 
        {
            // The job runs later on the main thread, so it reads LoadedUserSkills and
            // TempStatContainer as they are at that time, not at the time of this call.
            MainThreadWorker.Uworker.AddJob(() =>
            {
                //create new player profile
                NetPlayerProfile NewProfile = ScriptableObject.CreateInstance<NetPlayerProfile>();
                NewProfile.playerID = newID;
                NewProfile.instanceToken = target;
                // Only skills owned by this ID go into the profile.
                foreach (PlayerSkill skill in LoadedUserSkills)
                {
                    if (skill.ownerID == newID)
                    {
                        NewProfile.currentSkills.Add(skill);
                    }
                }
                // The profile takes the stats that FetchAccountData stored for this player's ID.
                NewProfile.premimDetails = TempStatContainer[newID];
                OnlineUsers.Add(NewProfile);

                // After this job the list starts empty again for the next player's load.
                LoadedUserSkills = new List<PlayerSkill>();

                // For a target that is not a GameObject, the profile is still added to
                // OnlineUsers, but no skill sheet is filled.
                if (target is GameObject)
                {
                    GameObject NetPlayer = target as GameObject;
                    // A missing PlayerSkillSheet gives null here, and the next line then throws
                    // inside the job.
                    PlayerSkillSheet skillSheet = NetPlayer.GetComponent<PlayerSkillSheet>();
                    skillSheet.PopulateSkillList(NewProfile.currentSkills);
                }


            });
            
        }

    }

    /// <summary>
    /// Reads every "userskills" document and appends the ones whose ownerid equals forID to
    /// PlayerSkillBulkData. The list is never cleared here, so loading the same player twice adds
    /// their documents twice; ConstructGameSkills uses only the first match for each skill name.
    /// </summary>
    private async Task<Task> LoadUserSkillsFromDB(string forID) 
    {
        Debug.Log("starting LUSFDB");
        var CollectionOf = DatabaseFrom.GetCollection<BsonDocument>("userskills");

        var AllSkillsTask = CollectionOf.FindAsync(new BsonDocument());
        var AllSkillsFound = await AllSkillsTask;

        

        if (AllSkillsFound != null) 
        {
            foreach (BsonDocument DBskill in AllSkillsFound.ToList()) 
            {
                // The ownerid field must be a string, or AsString throws and faults the load.
                if (DBskill.GetValue("ownerid").AsString == forID) { PlayerSkillBulkData.Add(DBskill); }           
                
            }
        }
        else { Debug.Log("database is empty! Or, failed to connect[future]"); }
        return Task.CompletedTask;
    }

    /// <summary>
    /// Loads the catalogue only while GameSkillsBulkData is empty. Later calls return at once and
    /// reuse the documents already held.
    /// </summary>
    private async Task<Task> LoadGameSkillsFromDB()
    {
        if (GameSkillsBulkData.Count <= 0) 
        {
            var CollectionOf = DatabaseFrom.GetCollection<BsonDocument>("gameskills");
            var AllGameSkillslook = CollectionOf.FindAsync(new BsonDocument());
            var AllGameSkilsFound = await AllGameSkillslook;

            // ToList drains every batch of the cursor into memory before the loop adds them.
            foreach (BsonDocument GameSkill in AllGameSkilsFound.ToList())
            {
                GameSkillsBulkData.Add(GameSkill);
            }
        }
       
        return Task.CompletedTask;
    }
   
    
    public void AssignPlayersSkills(string ToID) 
    {
        
    }

    /// <summary>
    /// Chooses a build from the two bulk lists. If both are non-empty, it builds from saved
    /// documents. If only the catalogue is loaded, it takes the new-player path. If the catalogue
    /// is empty, it does nothing.
    /// </summary>
    public void ConstructGameSkills(string newID) 
    {
        Debug.Log("Starting CPS");
        // Returning-player path. It produces exactly one PlayerSkill per catalogue entry, in
        // catalogue order, into LoadedUserSkills.
        if (PlayerSkillBulkData.Count > 0 && GameSkillsBulkData.Count > 0)
        {
            // The whole build runs as a single main-thread job, because
            // ScriptableObject.CreateInstance must run on Unity's main thread.
            MainThreadWorker.Uworker.AddJob(() =>
            {
                // For example, with 5 catalogue skills and saved documents for 2 of them, 2 skills
                // take saved values and 3 get defaults. Saved documents for names that are not in
                // the catalogue are ignored.
                for (int gs = 0; gs < GameSkillsBulkData.Count; gs++)
                {
                    var match = false;
                    //user start
                    for (int ps = 0; ps < PlayerSkillBulkData.Count; ps++)
                    {
                        //only create user skills from database.
                        if (PlayerSkillBulkData[ps].GetValue("skillname") == GameSkillsBulkData[gs].GetValue("skillname") && PlayerSkillBulkData[ps].GetValue("ownerid").AsString == newID)
                        {
                            // The ownerid test is needed because PlayerSkillBulkData can also hold
                            // documents for other players loaded earlier.
                            PlayerSkill NewSkill = ScriptableObject.CreateInstance<PlayerSkill>();
                            // Lock flags are ordered quest, donor, premium, the same order the
                            // SkillLock switch further down uses. The (bool) cast throws if a
                            // field is not a boolean.
                            bool[] skillLocks = new bool[3] { (bool)GameSkillsBulkData[gs].GetValue("questlocked"), (bool)GameSkillsBulkData[gs].GetValue("donorlocked"), (bool)GameSkillsBulkData[gs].GetValue("premiumlocked") };

                            // The catalogue stores its numbers as strings, so they are parsed
                            // here, and a malformed value throws inside the job.
                            float baseMultiplier = float.Parse(GameSkillsBulkData[gs].GetValue("skillmultiplier").AsString);
                            float baseUptime = float.Parse(GameSkillsBulkData[gs].GetValue("skillupgradebasetime").AsString);
                            
                            // currentlevel is a string because the finish save writes
                            // NewLevel.ToString(); it is parsed back here.
                            int currentLevel = int.Parse(PlayerSkillBulkData[ps].GetValue("currentlevel").AsString);
                            bool locked = PlayerSkillBulkData[ps].GetValue("locked").AsBoolean;

                            string type = GameSkillsBulkData[gs].GetValue("skilltype").AsString;

                            // The saved document supplies the owner, level, locked flag and
                            // training start and finish times. Every other value comes from the
                            // catalogue entry.
                            NewSkill.ServerPassInConstructionValues
                                (
                                    PlayerSkillBulkData[ps].GetValue("ownerid").AsString,
                                    skillLocks,
                                    type,
                                    GameSkillsBulkData[gs].GetValue("skillclass").AsString,
                                    null,
                                    GameSkillsBulkData[gs].GetValue("skillname").AsString,
                                    GameSkillsBulkData[gs].GetValue("discoveryrequired").AsBoolean,
                                    locked,
                                    GameSkillsBulkData[gs].GetValue("levellock").AsString,
                                    baseMultiplier,
                                    baseUptime,
                                    currentLevel,
                                    PlayerSkillBulkData[ps].GetValue("upgradestarttime").AsString,
                                    PlayerSkillBulkData[ps].GetValue("upgradefinishtime").AsString,
                                    GameSkillsBulkData[gs].GetValue("description").AsString
                                );

                            LoadedUserSkills.Add(NewSkill);
                            match = true;
                            // Only the first of this player's documents with this skill name is
                            // used, so duplicate documents for one skill are ignored.
                            break;
                        }

                    }
                    //new user
                    if (!match)
                    {
                        // Default skill for a catalogue entry that this player has no document
                        // for.
                        PlayerSkill NewSkill = ScriptableObject.CreateInstance<PlayerSkill>();

                        bool[] skillLocks = new bool[3] { (bool)GameSkillsBulkData[gs].GetValue("questlocked"), (bool)GameSkillsBulkData[gs].GetValue("donorlocked"), (bool)GameSkillsBulkData[gs].GetValue("premiumlocked") };
                        
                        bool NewAbility = GameSkillsBulkData[gs].GetValue("discoveryrequired").AsBoolean;

                        float baseMultiplier = float.Parse(GameSkillsBulkData[gs].GetValue("skillmultiplier").AsString);
                        float baseUptime = float.Parse(GameSkillsBulkData[gs].GetValue("skillupgradebasetime").AsString);

                       

                        //discoveryRequired
                        bool newAbilityUnlocked = false;

                        // The value passed where a saved skill gets its locked flag is the
                        // catalogue's discoveryrequired flag. For example, discoveryrequired true
                        // gives true.
                        if (GameSkillsBulkData[gs].GetValue("discoveryrequired").AsBoolean) 
                        {
                            newAbilityUnlocked = true;
                        }


                        // Level 0 and empty training times, which matches a skill that has never
                        // been trained.
                        NewSkill.ServerPassInConstructionValues
                                (
                                    newID,
                                    skillLocks,
                                    GameSkillsBulkData[gs].GetValue("skilltype").AsString,
                                    GameSkillsBulkData[gs].GetValue("skillclass").AsString,
                                    null,
                                    GameSkillsBulkData[gs].GetValue("skillname").AsString,
                                    NewAbility,
                                    newAbilityUnlocked,
                                    GameSkillsBulkData[gs].GetValue("levellock").AsString,
                                    baseMultiplier,
                                    baseUptime,
                                    0,
                                    "",
                                    "",
                                    GameSkillsBulkData[gs].GetValue("description").AsString
                                );
                        LoadedUserSkills.Add(NewSkill);
                    }
                }
            }
            );

        }
        //occours when Getting a NEW user profile
        else if (PlayerSkillBulkData.Count <= 0 && GameSkillsBulkData.Count > 0) 
        {
            // New-player path. The player has no skill documents, so user skills are copied from
            // the catalogue, and the catalogue objects themselves are built first if they do not
            // exist yet.
            Debug.Log("Game bulk data is, " + GameSkillsBulkData.Count);
            //make custom game/user skills
            //pull from game bulk data 

            List<PlayerSkill> builtGameSkills = new List<PlayerSkill>(LoadedGameSkills);
            // Catalogue objects are built only while fewer exist than catalogue documents. For
            // example, with 0 built and 12 documents, 12 jobs are queued, each making one
            // catalogue skill and one user skill.
            if (LoadedGameSkills.Count < GameSkillsBulkData.Count)
            {
                //loop to build game skills
                foreach (BsonDocument GameSkill in GameSkillsBulkData)
                {
      
                    // Each foreach iteration has its own GameSkill variable, so each queued job
                    // builds from its own document and not from the last one.
                    MainThreadWorker.Uworker.AddJob(() =>
                    {

                       
                        // Catalogue documents carry no prerequisites, so both copies built here
                        // get null.
                        List<PrerequisiteSkills> reqs = null;

                        bool[] skillLocks = new bool[3] { GameSkill.GetValue("questlocked").AsBoolean, GameSkill.GetValue("donorlocked").AsBoolean, GameSkill.GetValue("premiumlocked").AsBoolean };

                        float baseMultiplier = float.Parse(GameSkill.GetValue("skillmultiplier").AsString);
                        float baseUptime = float.Parse(GameSkill.GetValue("skillupgradebasetime").AsString);

                        //discoveryRequired
                        bool newAbilityUnlocked = false;

                        var discReq = GameSkill.GetValue("discoveryrequired").AsBoolean;
                        if (discReq)
                        {
                            newAbilityUnlocked = true;
                        }


                        Debug.Log("base multiplier is, " + baseMultiplier + " and the base upgrade time is, " + baseUptime + ".");

                        // The catalogue copy has an empty owner ID; the user copy below is
                        // identical except that its owner is newID.
                        PlayerSkill NewGameSkill = ScriptableObject.CreateInstance<PlayerSkill>();
                        NewGameSkill.ServerPassInConstructionValues
                                (
                                    "",
                                    skillLocks,
                                    GameSkill.GetValue("skilltype").AsString,
                                    GameSkill.GetValue("skillclass").AsString,
                                    reqs,
                                    GameSkill.GetValue("skillname").AsString,
                                    discReq,
                                    newAbilityUnlocked,
                                    GameSkill.GetValue("levellock").AsString,
                                    baseMultiplier,
                                    baseUptime,
                                    0,
                                    "",
                                    "",
                                    GameSkill.GetValue("description").AsString
                                );
                        //build user skill too!
                        PlayerSkill NewUserSkill = ScriptableObject.CreateInstance<PlayerSkill>();
                        NewUserSkill.ServerPassInConstructionValues
                                (
                                    newID,
                                    skillLocks,
                                    GameSkill.GetValue("skilltype").AsString,
                                    GameSkill.GetValue("skillclass").AsString,
                                    reqs,
                                    GameSkill.GetValue("skillname").AsString,
                                    discReq,
                                    newAbilityUnlocked,
                                    GameSkill.GetValue("levellock").AsString,
                                    baseMultiplier,
                                    baseUptime,
                                    0,
                                    "",
                                    "",
                                    GameSkill.GetValue("description").AsString
                                );

                        // Sets the Unity object name to the skill name, so the assets are told
                        // apart by that name.
                        NewUserSkill.name = GameSkill.GetValue("skillname").AsString;
                        NewGameSkill.name = GameSkill.GetValue("skillname").AsString;

                        LoadedUserSkills.Add(NewUserSkill);
                        LoadedGameSkills.Add(NewGameSkill);
                        Debug.Log("Added a skill, " + GameSkill.GetValue("skillname").AsString);
                    });
                }
            }

            // This loop reads the copy of LoadedGameSkills taken when the method was called, so
            // entries added by the queued jobs above are not in it, and on the very first build
            // this loop covers only skills that were loaded earlier.
            foreach (PlayerSkill GS in builtGameSkills) 
            {
                Debug.Log("this is getting run.");
                // Each job captures its own GS and rebuilds a user skill from the catalogue
                // object's fields, not from its BSON document.
                MainThreadWorker.Uworker.AddJob(() =>
                {
                    Debug.Log("starting user build job.");
                    PlayerSkill NewUserSkill = ScriptableObject.CreateInstance<PlayerSkill>();

                    // These flags stay all false if skillLock holds a value that none of the cases
                    // below matches.
                    bool[] skillLocks = new bool[3];

                    //basic algorithm to determine skill lock type from index.

                    switch (GS.skillLock)
                    {
                        // Turns the SkillLock value back into [quest, donor, premium] flags. For
                        // example, QP gives {true, false, true}.
                        case SkillLock.None:
                            skillLocks = new bool[3] { false, false, false };
                            break;
                        case SkillLock.Quest:
                            skillLocks = new bool[3] { true, false, false };
                            break;
                        case SkillLock.Donor:
                            skillLocks = new bool[3] { false, true, false };
                            break;
                        case SkillLock.Premium:
                            skillLocks = new bool[3] { false, false, true };
                            break;
                        case SkillLock.QD:
                            skillLocks = new bool[3] { true, true, false };
                            break;
                        case SkillLock.QP:
                            skillLocks = new bool[3] { true, false, true };
                            break;
                        case SkillLock.DP:
                            skillLocks = new bool[3] { false, true, true };
                            break;
                        case SkillLock.All:
                            skillLocks = new bool[3] { true, true, true };
                            break;
                    }

                    List<PrerequisiteSkills> reqs = GS.reqUnlockSkills;



                    // Every value is copied from the catalogue skill.
                    NewUserSkill.ServerPassInConstructionValues
                                (
                                    newID,
                                    skillLocks,
                                    GS.skillType.ToString(),
                                    GS.skillClass.ToString(),
                                    reqs,
                                    GS.skillName,
                                    GS.isDiscovered,
                                    GS.isUnlocked,
                                    GS.levelLock.ToString(),
                                    GS.skillMultiplier,
                                    GS.basicUpgradeTime,
                                    GS.currentLevel,
                                    "",
                                    "",
                                    GS.description
                                );
                    
                    // LoadedUserSkills is only touched from main-thread jobs here, so these
                    // additions never race with CreatePlayerOnlineProfile's read.
                    LoadedUserSkills.Add(NewUserSkill);
                });
            }
            
        
        }
        
    }

    //season save functions
    //used to add a skill to the queue
    public void AddSkillUpgradeToQueue(SkillUpgradeStart newskillUpgradeStart) 
    {
        // The lock is needed because SaveDataQueues removes and rotates entries of this list on a
        // pool thread.
        lock (StartSkillUpgradeQueue) StartSkillUpgradeQueue.Add(newskillUpgradeStart);
        Debug.Log("New skill upgrade request added to server.");
    }
    public void AddSkillPauseToQueue(SkillUpgradeStart newSkillUpgradePause) 
    {
        
    }
    public void AddSkillQueueToQueue(SkillQueueChange neSkillQueueChange) 
    {
        
    }
    public void AddSkillUpgradeFinishedToQueue(SkillUpgradeFinish newFinishedSkill) 
    {
        // Locked for the same reason as the start queue: the save thread removes and rotates
        // entries.
        lock (FinishSkillUpgradeQueue) FinishSkillUpgradeQueue.Add(newFinishedSkill);
        Debug.Log("Added a SF");
    }

    //save functions
    public async Task SaveDataQueues() 
    {
        
        //function starting point
        await Task.Run(async () =>
        {
            
            // Each run handles at most the head of the start queue, then at most the head of the
            // finish queue. For example, with 3 starts queued and a 30 s delay, the third is
            // written about 60 s after the first.
            if (StartSkillUpgradeQueue.Count > 0)
            {
                
                Debug.Log("Searching Through DB.");
                var CollectionOf = DatabaseFrom.GetCollection<BsonDocument>("userskills");
                var Builder = Builders<BsonDocument>.Filter;
                // A skill document is identified by owner and skill name together.
                var FilterDef = Builder.Eq("ownerid", StartSkillUpgradeQueue[0].PlayerID) & Builder.Eq("skillname", StartSkillUpgradeQueue[0].SkillName);
                var DBElementSearch = CollectionOf.FindAsync(FilterDef);
                // Whether a document exists decides between updating it and inserting a new one.
                var exists = await CollectionOf.Find(FilterDef).AnyAsync();
                var DBElementFound = await DBElementSearch;

                // The head entry is captured now because the job runs later, after RemoveAt may
                // already have moved a different entry to index 0.
                var start = StartSkillUpgradeQueue[0];
                // The local copies are updated whether or not the database write that follows
                // succeeds. Both the profile's currentSkills and the player's
                // PlayerSkillSheet.mySkills get the new times.
                MainThreadWorker.Uworker.AddJob(() =>
                {
                    //update local document for current players
                    foreach (NetPlayerProfile player in OnlineUsers) 
                    {
                        if (player.playerID == start.PlayerID) 
                        {
                            for (int skill = 0; skill < player.currentSkills.Count; skill++) 
                            {
                                if (player.currentSkills[skill].skillName == start.SkillName)
                                {
                                    player.currentSkills[skill].ServerUpdateTrainingTimes(start.NewUpgradeStart, start.NewUpgradeFinish);
                                    // instanceToken must be a GameObject carrying
                                    // PlayerSkillSheet, or the lines after this throw inside the
                                    // job.
                                    GameObject targetedObj = player.instanceToken as GameObject;
                                    PlayerSkillSheet playerSkills = targetedObj.GetComponent<PlayerSkillSheet>();
                                    foreach (PlayerSkill skillI in playerSkills.mySkills) 
                                    {
                                        if (skillI.skillName == player.currentSkills[skill].skillName) 
                                        {
                                            skillI.ServerUpdateTrainingTimes(start.NewUpgradeStart, start.NewUpgradeFinish);
                                        }
                                    }
                                    
                                }
                            }
                        }
                    }
                });
                if (exists)
                {
                    Debug.Log("Found Match!");
                    //update database
                    var UpdateBuilder = Builders<BsonDocument>.Update;
                    // Times are stored as strings, and ConstructGameSkills reads them back with
                    // AsString.
                    var UpdateChanges = UpdateBuilder.Set("upgradestarttime", StartSkillUpgradeQueue[0].NewUpgradeStart.ToString())
                                                     .Set("upgradefinishtime", StartSkillUpgradeQueue[0].NewUpgradeFinish.ToString());

                    // This runs synchronously on the pool thread and updates every matching
                    // document. The head is removed only after it returns.
                    CollectionOf.UpdateMany(FilterDef, UpdateChanges);

                    lock (StartSkillUpgradeQueue) StartSkillUpgradeQueue.RemoveAt(0);
                }
                else if (!exists) 
                {
                    Debug.Log("Query Empty!");
                    // A start for a skill with no document creates one, but only if the name
                    // exists in the game catalogue. If no name matches, the entry is moved to the
                    // tail, so the starts behind it proceed and it is retried later.
                    bool saved = false;
                    for (int i = 0; i < GameSkillsBulkData.Count; i++)
                    {
                        Debug.Log("Indexing through game skills for 2nd validation call");
                        if (GameSkillsBulkData[i].GetValue("skillname").ToString() == StartSkillUpgradeQueue[0].SkillName) 
                        {
                            // The new document holds every field ConstructGameSkills reads for a
                            // saved skill: currentlevel, locked and the two training times.
                            var NewPlayerSkill = new BsonDocument {
                            { "ownerid", StartSkillUpgradeQueue[0].PlayerID },
                            { "skillname", StartSkillUpgradeQueue[0].SkillName },
                            {"currentlevel", "0" },
                            {"paused", false },
                            {"upgradestarttime", StartSkillUpgradeQueue[0].NewUpgradeStart.ToString() },
                            {"upgradefinishtime", StartSkillUpgradeQueue[0].NewUpgradeFinish.ToString() },
                            {"queuelist", "0" },
                            {"locked", false}
                            };

                            await CollectionOf.InsertOneAsync(NewPlayerSkill);
                            Debug.Log("Skill is added to database!!");
                            lock (StartSkillUpgradeQueue) StartSkillUpgradeQueue.RemoveAt(0);
                            saved = true;
                            break;
                        }
                    }
                    if (!saved)
                    {
                        lock (StartSkillUpgradeQueue)
                        {
                            // Moves the head to the tail. For example, [A, B, C] with A unknown
                            // becomes [B, C, A].
                            StartSkillUpgradeQueue.Add(StartSkillUpgradeQueue[0]);
                            StartSkillUpgradeQueue.RemoveAt(0);
                        }
                    }
                    Debug.Log("Adding skill to players database!");
                }
            }

            if (FinishSkillUpgradeQueue.Count > 0) 
            {
                Debug.Log("Searching Through DB.");
                var CollectionOf = DatabaseFrom.GetCollection<BsonDocument>("userskills");
                var Builder = Builders<BsonDocument>.Filter;
                // Same owner-and-name key as the start queue.
                var FilterDef = Builder.Eq("ownerid", FinishSkillUpgradeQueue[0].PlayerID) & Builder.Eq("skillname", FinishSkillUpgradeQueue[0].SkillName);
                var DBElementSearch = CollectionOf.FindAsync(FilterDef);
                var exists = await CollectionOf.Find(FilterDef).AnyAsync();
                var DBElementFound = await DBElementSearch;

                // Captured before the job runs, for the same reason as the start entry.
                var finish = FinishSkillUpgradeQueue[0];
                MainThreadWorker.Uworker.AddJob(() =>
                {
                    //update local document for current players
                    foreach (NetPlayerProfile player in OnlineUsers)
                    {
                        if (player.playerID == finish.PlayerID)
                        {
                            for (int skill = 0; skill < player.currentSkills.Count; skill++)
                            {
                                if (player.currentSkills[skill].skillName == finish.SkillName)
                                {
                                    GameObject targetedObj = player.instanceToken as GameObject;
                                    PlayerSkillSheet playerSkills = targetedObj.GetComponent<PlayerSkillSheet>();
                                    foreach (PlayerSkill skillI in playerSkills.mySkills)
                                    {
                                        if (skillI.skillName == finish.SkillName)
                                        {
                                            break;
                                        }
                                    }

                                }
                            }
                        }
                    }
                });

                if (exists)
                {
                    //update database
                    var UpdateBuilder = Builders<BsonDocument>.Update;
                    // Clearing both times marks training as over. The level is stored as a string
                    // and is parsed back by ConstructGameSkills.
                    var UpdateChanges = UpdateBuilder.Set("upgradestarttime", "")
                                                     .Set("upgradefinishtime", "")
                                                     .Set("currentlevel", FinishSkillUpgradeQueue[0].NewLevel.ToString());

                    CollectionOf.UpdateMany(FilterDef, UpdateChanges);

                    lock (FinishSkillUpgradeQueue) FinishSkillUpgradeQueue.RemoveAt(0);
                }
                else 
                {
                    Debug.Log("Skill is null! moving to end of Queue!");
                    lock (FinishSkillUpgradeQueue)
                    {
                        // Unlike the start queue, a finish for a skill with no document is never
                        // inserted. It keeps moving to the tail on each run where it reaches the
                        // head.
                        FinishSkillUpgradeQueue.Add(FinishSkillUpgradeQueue[0]);
                        FinishSkillUpgradeQueue.RemoveAt(0);
                    }
                }
            }
            
        }); 

    }

    /// <summary>
    /// Appends without a lock. SaveDataQueues does not read QueuedSkills.
    /// </summary>
    public void AddToSkillQeued(PlayerSkill newAsyncSkill) 
    { 
        
        QueuedSkills.Add(newAsyncSkill);
    }
}
