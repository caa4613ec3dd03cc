using System;
using System.Linq;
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
        Game.Login(id, name);
        Assert.Null(Player_Credentials.myCredentials.PlayerID_);
        Assert.False(Find<Player_LoginToken>().TokenSuccess);
    }

    [Fact]
    public void SelfHostLoadsANewPlayerIntoPlanetarySelection()
    {
        Load("P1", "Alice");
        GameObject engine = Game.Find("PlayerEngine");
        Assert.Same(engine, GameObject.FindGameObjectWithTag("Player").transform.parent.gameObject);
        Until(() => !Hierarchy("SCOLoadScreen").activeSelf);
        Assert.True(Hierarchy("PlanetarySelection").activeSelf);
        Assert.False(Hierarchy("MasterSceneContainer").activeSelf);
        Assert.Equal("PlanetarySelection", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        BsonDocument user = Stored("users").Single();
        Assert.Equal("P1", user["playerid"].AsString);
        Assert.Equal("Alice", user["username"].AsString);
        Assert.Equal("0", user["Rhodium"].AsString);

        NetPlayerProfile profile = NetClientData.ClientDB.onlineUsers.Single();
        Assert.Equal("Alice", profile.premimDetails.playerusername);
        Assert.Same(Sheet.mySkills, profile.currentSkills);
        Assert.All(Sheet.mySkills, s => Assert.Equal("P1", s.ownerID));
        foreach (BsonDocument game in Stored("gameskills"))
        {
            PlayerSkill skill = Skill(game["skillname"].AsString);
            Assert.Equal(game["skilltype"].AsString, skill.skillType.ToString());
            Assert.Equal(game["skillclass"].AsString, skill.skillClass.ToString());
            Assert.Equal(int.Parse(game["levellock"].AsString), skill.levelLock);
            Assert.Equal(0, skill.currentLevel);
        }
    }

    [Fact]
    public void AReturningPlayerGetsSavedStatsLevelsAndTraining()
    {
        DateTime start = DateTime.UtcNow, finish = start.AddMinutes(10);
        Collection("users").InsertOne(new BsonDocument { { "playerid", "P2" }, { "username", "Bob" }, { "premiumuser", true }, { "donor", true },
            { "vip", "0" }, { "donoramount", "12.5" }, { "Rhodium", "40" }, { "premiumexpiredate", "" } });
        Collection("userskills").InsertMany(new[] {
            SkillDocument("P2", "Haggling", "2", "", ""),
            SkillDocument("P2", "Basic Piloting", "1", start.ToString(), finish.ToString()) });

        Load("P2", "Bob");
        Assert.Single(Stored("users"));
        PlayerAccountAndPremiumStats stats = NetClientData.ClientDB.onlineUsers.Single().premimDetails;
        Assert.True(stats.premium);
        Assert.True(stats.donor);
        Assert.Equal(12.5f, stats.donationTotalUSD);
        Assert.Equal(40f, stats.rhodiumVaultAmmount);
        Assert.Equal(2, Skill("Haggling").currentLevel);
        Assert.True(Skill("Haggling").isPaused);
        Assert.Equal(1, Skill("Basic Piloting").currentLevel);
        Assert.Equal(finish.ToString(), Skill("Basic Piloting").upgradeFinishTime.ToString());
        Assert.Equal(0, Skill("Astrometrics").currentLevel);

        GoToBase();
        PBSkillTrainingPanel training = Find<PBSkillTrainingPanel>();
        Assert.NotNull(training);
        Assert.Same(Skill("Basic Piloting"), training.myFocus);
    }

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
        Assert.InRange((clock.ServerUTCCurrent() - DateTime.UtcNow).TotalSeconds, -2, 2);
        DateTime before = clock.ServerUTCCurrent();
        Engine.RunFor(1f);
        Assert.InRange((clock.ServerUTCCurrent() - before).TotalSeconds, 0.9, 2);

        int fetches = Engine.Logs.Count(l => l.Contains("Got time successfully"));
        System.Threading.Tasks.Task refresh = clock.RefreshClockTime();
        Until(() => refresh.IsCompleted);
        clock.SetNewEventTime(30f);
        Until(() => Engine.Logs.Count(l => l.Contains("Got time successfully")) == fetches + 2);
        Assert.InRange((clock.newEventDateTime - DateTime.UtcNow).TotalSeconds, 28, 32);
    }

    [Fact]
    public void PlayerDataServiceStoresAndReadsTheLoginTime()
    {
        Until(() => NetTimeInstance.GameClock.isTimeLoaded);
        Click("SendDatatoPlayfab");
        Assert.True(Logged("Updated users current loginTime"));
        Click("RequestDatafromPlayfab");
        Assert.True(Logged("PlayerLoginDate: " + NetTimeInstance.GameClock.currentDateAndTime));
    }

    [Fact]
    public void SingletonsKeepTheFirstPlayerEngineAndASessionId()
    {
        Assert.Matches(new Regex("^[A-Z]{4}[0-9]{1,4}$"), Find<NetworkSingleton>().myID);
        Assert.Equal("MasterSceneContainer", Game.Find("NetworkManager").scene.name);
        PlayerEnginePersistent first = PlayerEnginePersistent.iInstance;
        Assert.Equal("DontDestroyOnLoad", first.gameObject.scene.name);

        Click("Reset");
        Engine.Frame();
        Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.sceneCount);
        Assert.Same(first, Object.FindObjectsOfType<PlayerEnginePersistent>().Single());
        Assert.Same(first, PlayerEnginePersistent.iInstance);
    }
}

public class UnreachableTimeServiceTests : PlayTest
{
    public UnreachableTimeServiceTests() : base("http://127.0.0.1:1/api/timezone/Etc/GMT") { }

    [Fact]
    public void AnUnreachableTimeServiceLeavesTheClockUnloaded()
    {
        Until(() => Logged("Failed to connect to the https server!"));
        Assert.False(NetTimeInstance.GameClock.isTimeLoaded);
    }
}
