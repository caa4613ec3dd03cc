/*
 * Checks sign-in, the account load and a returning player's restore against a document database.
 * The tests seed the "users" and "userskills" collections, run a load or call NetClientData
 * directly, then compare the stored documents, the online profiles and the skill sheet. They also
 * cover the game clock and its time service, the login-time round trip, the network singleton's
 * keep-first rule, the main-thread job queue, and a clock whose time service cannot be reached.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using MongoDB.Bson;
using MongoDB.Driver;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class SignInAndLoadTests : PlayTest
{
    [Fact]
    public void SignInHandsTheResultToTheCredentials()
    {
        // A complete sign-in copies both values into the shared credentials and marks the login
        // token as successful.
        Game.Login("P1", "Alice");
        Assert.Equal("P1", Player_Credentials.myCredentials.PlayerID_);
        Assert.Equal("Alice", Player_Credentials.myCredentials.Pusername);
        Assert.True(Find<Player_LoginToken>().TokenSuccess);
    }

    [Theory]
    [InlineData("", "Alice")]
    [InlineData("P1", "")]
    public void SignInWithAnEmptyFieldForwardsNothing(string id, string name)
    {
        // If either field is empty, no ID reaches the credentials and the token stays
        // unsuccessful.
        Game.Login(id, name);
        Assert.Null(Player_Credentials.myCredentials.PlayerID_);
        Assert.False(Find<Player_LoginToken>().TokenSuccess);
    }

    [Fact]
    public void SelfHostLoadsANewPlayerIntoPlanetarySelection()
    {
        Load("P1", "Alice");
        GameObject engine = Game.Find("PlayerEngine");
        // The Player-tagged object must be a child of the engine that the test finds by name.
        Assert.Same(engine, GameObject.FindGameObjectWithTag("Player").transform.parent.gameObject);
        Until(() => !Hierarchy("SCOLoadScreen").activeSelf);
        Assert.True(Hierarchy("PlanetarySelection").activeSelf);
        Assert.False(Hierarchy("MasterSceneContainer").activeSelf);
        Assert.Equal("PlanetarySelection", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        // A new player gets exactly one user document, with its Rhodium stored as the text "0".
        BsonDocument user = Stored("users").Single();
        Assert.Equal("P1", user["playerid"].AsString);
        Assert.Equal("Alice", user["username"].AsString);
        Assert.Equal("0", user["Rhodium"].AsString);

        // The profile's currentSkills is the same list object as Sheet.mySkills, not a copy, and
        // every skill in it belongs to P1.
        NetPlayerProfile profile = NetClientData.ClientDB.onlineUsers.Single();
        Assert.Equal("Alice", profile.premimDetails.playerusername);
        Assert.Same(Sheet.mySkills, profile.currentSkills);
        Assert.All(Sheet.mySkills, s => Assert.Equal("P1", s.ownerID));
        // Each catalogue document must map to a skill whose type, class and level lock, compared
        // as text or parsed numbers, match the catalogue, and whose level starts at 0.
        foreach (BsonDocument game in Stored("gameskills"))
        {
            PlayerSkill skill = Skill(game["skillname"].AsString);
            Assert.Equal(game["skilltype"].AsString, skill.skillType.ToString());
            Assert.Equal(game["skillclass"].AsString, skill.skillClass.ToString());
            Assert.Equal(int.Parse(game["levellock"].AsString), skill.levelLock);
            Assert.Equal(0, skill.currentLevel);
        }

        // A second new player, built from the catalogue that the first load made.
        NetClientData.ClientDB.ConstructGameSkills("P4");
        // The second build is expected to give six skills. All of them must be owned by P4 and
        // come in the same type and class order as the first player's skills.
        Until(() => NetClientData.ClientDB.loadedUserSkills.Count == 6);
        Assert.All(NetClientData.ClientDB.loadedUserSkills, s => Assert.Equal("P4", s.ownerID));
        Assert.Equal(Sheet.mySkills.Select(s => s.skillType + " " + s.skillClass),
            NetClientData.ClientDB.loadedUserSkills.Select(s => s.skillType + " " + s.skillClass));
    }

    [Fact]
    public void AReturningPlayerGetsSavedStatsLevelsAndTraining()
    {
        DateTime start = DateTime.UtcNow, finish = start.AddMinutes(10);
        // Numbers in the seeded documents are stored as text, such as "12.5" and "40". The load
        // must parse them into the float fields checked below.
        Collection("users").InsertOne(new BsonDocument { { "playerid", "P2" }, { "username", "Bob" }, { "premiumuser", true }, { "donor", true },
            { "vip", "0" }, { "donoramount", "12.5" }, { "Rhodium", "40" }, { "premiumexpiredate", "" } });
        Collection("userskills").InsertMany(new[] {
            SkillDocument("P2", "Haggling", "2", "", ""),
            SkillDocument("P2", "Basic Piloting", "1", start.ToString(), finish.ToString()) });

        Load("P2", "Bob");
        // Loading a player who is already stored must not add a second user document.
        Assert.Single(Stored("users"));
        PlayerAccountAndPremiumStats stats = NetClientData.ClientDB.onlineUsers.Single().premimDetails;
        Assert.True(stats.premium);
        Assert.True(stats.donor);
        Assert.Equal(12.5f, stats.donationTotalUSD);
        Assert.Equal(40f, stats.rhodiumVaultAmmount);
        Assert.Equal(2, Skill("Haggling").currentLevel);
        Assert.True(Skill("Haggling").isPaused);
        Assert.Equal(1, Skill("Basic Piloting").currentLevel);
        // Times are stored in the document as ToString text, so the restored finish time is
        // compared at that text's precision.
        Assert.Equal(finish.ToString(), Skill("Basic Piloting").upgradeFinishTime.ToString());
        // No document exists for this skill, so it keeps the catalogue's starting level of 0.
        Assert.Equal(0, Skill("Astrometrics").currentLevel);

        GoToBase();
        PBSkillTrainingPanel training = Find<PBSkillTrainingPanel>();
        Assert.NotNull(training);
        // Going to the base opens the training panel on the skill that has a stored finish time.
        Assert.Same(Skill("Basic Piloting"), training.myFocus);
    }

    [Fact]
    public void EachOfTwoReturningPlayersGetsTheirOwnSkillsAndStats()
    {
        Collection("users").InsertMany(new[] { UserDocument("P2", "Bob", "40"), UserDocument("P3", "Carol", "7") });
        Collection("userskills").InsertMany(new[] { SkillDocument("P2", "Haggling", "2", "", ""), SkillDocument("P3", "Haggling", "4", "", "") });
        NetClientData server = NetClientData.ClientDB;
        GameObject panel = Game.Find("PlayerPanel");

        // Both account loads finish before either profile is built, as with two players signing in together.
        Task bob = server.LoadAllFromDB(panel, "P2");
        Until(() => bob.IsCompleted);
        Task carol = server.LoadAllFromDB(panel, "P3");
        Until(() => carol.IsCompleted);
        foreach (string id in new[] { "P2", "P3" })
        {
            server.ConstructGameSkills(id);
            server.CreatePlayerOnlineProfile(panel, id);
            Until(() => server.onlineUsers.Any(p => p.playerID == id));
        }

        NetPlayerProfile[] profiles = server.onlineUsers.ToArray();
        // Profiles are listed in build order, so P2's 40 and level 2 come before P3's 7 and level
        // 4.
        Assert.Equal(new[] { 40f, 7f }, profiles.Select(p => p.premimDetails.rhodiumVaultAmmount));
        Assert.Equal(new[] { 2, 4 }, profiles.Select(p => p.currentSkills.Single(s => s.skillName == "Haggling").currentLevel));
        Assert.All(profiles[1].currentSkills, s => Assert.Equal("P3", s.ownerID));
    }

    /// <summary>
    /// A non-premium user document. Every value except the booleans is a string, matching what the
    /// load parses.
    /// </summary>
    private static BsonDocument UserDocument(string id, string name, string rhodium)
    {
        return new BsonDocument { { "playerid", id }, { "username", name }, { "premiumuser", false }, { "donor", false },
            { "vip", "0" }, { "donoramount", "0" }, { "Rhodium", rhodium }, { "premiumexpiredate", "" } };
    }

    /// <summary>
    /// One saved skill row. Empty start and finish strings mean the skill is not training, and the
    /// level is text.
    /// </summary>
    internal static BsonDocument SkillDocument(string owner, string name, string level, string start, string finish)
    {
        return new BsonDocument { { "ownerid", owner }, { "skillname", name }, { "currentlevel", level }, { "paused", false },
            { "upgradestarttime", start }, { "upgradefinishtime", finish }, { "queuelist", "0" }, { "locked", false } };
    }

    [Fact]
    public void TheGameClockReadsTheTimeServiceAndAdvances()
    {
        NetTimeInstance clock = NetTimeInstance.GameClock;
        Until(() => clock.isTimeLoaded);
        // Once loaded, the clock must agree with the local UTC clock to within two seconds in
        // either direction.
        Assert.InRange((clock.ServerUTCCurrent() - DateTime.UtcNow).TotalSeconds, -2, 2);
        DateTime before = clock.ServerUTCCurrent();
        Engine.RunFor(1f);
        // One simulated second must move the clock forward by at least 0.9 s, allowing for frame
        // timing.
        Assert.InRange((clock.ServerUTCCurrent() - before).TotalSeconds, 0.9, 2);

        // Success messages are counted as a baseline. The refresh and the event-time call are then
        // expected to add exactly one fetch each, giving baseline + 2.
        int fetches = Engine.Logs.Count(l => l.Contains("Got time successfully"));
        System.Threading.Tasks.Task refresh = clock.RefreshClockTime();
        Until(() => refresh.IsCompleted);
        clock.SetNewEventTime(30f);
        Until(() => Engine.Logs.Count(l => l.Contains("Got time successfully")) == fetches + 2);
        // The event time must land about 30 s ahead, within ±2 s.
        Assert.InRange((clock.newEventDateTime - DateTime.UtcNow).TotalSeconds, 28, 32);
    }

    [Fact]
    public void PlayerDataServiceStoresAndReadsTheLoginTime()
    {
        Until(() => NetTimeInstance.GameClock.isTimeLoaded);
        Click("SendDatatoPlayfab");
        Assert.True(Logged("Updated users current loginTime"));
        Click("RequestDatafromPlayfab");
        // The read-back log line must contain exactly the login time the clock holds after the
        // send.
        Assert.True(Logged("PlayerLoginDate: " + NetTimeInstance.GameClock.currentDateAndTime));
    }

    [Fact]
    public void SingletonsKeepTheFirstPlayerEngineAndASessionId()
    {
        // The session ID is four capital letters followed by one to four digits.
        Assert.Matches(new Regex("^[A-Z]{4}[0-9]{1,4}$"), Find<NetworkSingleton>().myID);
        Assert.Equal("MasterSceneContainer", Game.Find("NetworkManager").scene.name);
        PlayerEnginePersistent first = PlayerEnginePersistent.iInstance;
        Assert.Equal("DontDestroyOnLoad", first.gameObject.scene.name);

        // A later copy is destroyed while the first lives, and kept once the first is gone.
        NetworkSingleton copy = new GameObject("Copy").AddComponent<NetworkSingleton>();
        Engine.Frame();
        // Unity's == on a destroyed object returns true, so this checks destruction. Assert.Null
        // would only check the reference.
        Assert.True(copy == null);
        Assert.Empty(NetworkSingleton.PersistentNetObjects);
        Object.Destroy(Game.Find("NetworkManager"));
        Engine.Frame();
        NetworkSingleton second = new GameObject("Second").AddComponent<NetworkSingleton>();
        Engine.Frame();
        Assert.Same(second, NetworkSingleton.PersistentNetObjects.Single());
        Assert.Equal("DontDestroyOnLoad", second.gameObject.scene.name);

        // Jobs queued from other threads while the frame loop runs them all run, once each.
        object worker = typeof(NetClientData).Assembly.GetType("MainThreadWorker").GetField("Uworker", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        MethodInfo addJob = worker.GetType().GetMethod("AddJob", BindingFlags.Instance | BindingFlags.NonPublic);
        int ran = 0;
        Task adders = Task.WhenAll(Enumerable.Range(0, 4).Select(_ => Task.Run(() =>
        {
            for (int i = 0; i < 25000; i++) addJob.Invoke(worker, new object[] { (Action)(() => ran++) });
        })));
        MethodInfo update = worker.GetType().GetMethod("Update", BindingFlags.Instance | BindingFlags.NonPublic);
        while (!adders.IsCompleted) update.Invoke(worker, null);
        update.Invoke(worker, null);
        Assert.Equal(100000, ran);

        // After Reset, only one scene is loaded and the first engine is still the single surviving
        // instance.
        Click("Reset");
        Engine.Frame();
        Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.sceneCount);
        Assert.Same(first, Object.FindObjectsOfType<PlayerEnginePersistent>().Single());
        Assert.Same(first, PlayerEnginePersistent.iInstance);
    }
}

public class UnreachableTimeServiceTests : PlayTest
{
    /// <summary>
    /// Passes a time-service address that nothing answers on, and never calls Load.
    /// </summary>
    public UnreachableTimeServiceTests() : base("http://127.0.0.1:1/api/timezone/Etc/GMT") { }

    [Fact]
    public void AnUnreachableTimeServiceLeavesTheClockUnloaded()
    {
        // The clock must log the connection failure and stay unloaded.
        Until(() => Logged("Failed to connect to the https server!"));
        Assert.False(NetTimeInstance.GameClock.isTimeLoaded);
    }
}
