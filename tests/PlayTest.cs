// Each test plays the game from a fresh start through the example's own scene wiring, against the
// database and time replacements on free loopback ports. The engine stand-in holds global state,
// so tests run one at a time.
using System;
using System.Collections.Generic;
using System.Linq;
using MongoDB.Bson;
using MongoDB.Driver;
using MongoServer;
using TimeService;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class PlayTest : IDisposable
{
    protected readonly MongoReplacementServer Db = new MongoReplacementServer(0, Game.DataFolder);
    protected readonly TimeReplacementService Clock = new TimeReplacementService();

    protected PlayTest(string timeUrl = null)
    {
        Environment.SetEnvironmentVariable("MONGODB_URL", Db.ConnectionString + "SCOmainDB");
        Environment.SetEnvironmentVariable("TIMEDATA_URL", timeUrl ?? Clock.Url);
        Game.Start();
    }

    public void Dispose()
    {
        Db.Dispose();
        Clock.Dispose();
    }

    protected IMongoCollection<BsonDocument> Collection(string name)
    {
        return new MongoClient(Db.ConnectionString).GetDatabase("SCOmainDB").GetCollection<BsonDocument>(name);
    }

    protected List<BsonDocument> Stored(string collection)
    {
        return Collection(collection).Find(new BsonDocument()).ToList();
    }

    protected static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }
    protected static PlayerSkillSheet Sheet { get { return Find<PlayerSkillSheet>(); } }
    protected static PlayerSkill Skill(string name) { return Sheet.mySkills.Single(s => s.skillName == name); }
    protected static GameObject Hierarchy(string scene) { return SceneManager.GetSceneByName(scene).GetRootGameObjects().Single(r => r.CompareTag("MasterHierarchy")); }

    protected static void Until(Func<bool> condition, float seconds = 10f)
    {
        Assert.True(Engine.RunUntil(condition, seconds), "timed out");
    }

    protected static void Click(string name, string value = null) { Assert.True(Game.Click(name, value), "no " + name + " to click"); }

    /// <summary>Signs in, self-hosts and waits for the full load to reach PlanetarySelection.</summary>
    protected static void Load(string id = "P1", string name = "Alice")
    {
        Game.Login(id, name);
        Click("StartSelfHost");
        Until(() => Game.Find("PlayerEngine").scene.name == "PlanetarySelection" && Sheet.mySkills.Count == 6);
    }

    protected static RLMasterSkillMenuManager GoToBase()
    {
        Click("SetPlanetAndGotToBase");
        Until(() => Find<RLMasterSkillMenuManager>() != null && Find<RLMasterSkillMenuManager>().skillCollections.Count > 0);
        return Find<RLMasterSkillMenuManager>();
    }

    /// <summary>Holds the Vertical axis until the observer passes x (forward for a positive value).</summary>
    protected static void WalkTo(float x)
    {
        Transform observer = Find<OfflineBasePlayerMovement>().transform;
        bool forward = observer.position.x < x;
        Engine.SetAxis("Vertical", forward ? 1 : -1);
        Until(() => forward ? observer.position.x >= x : observer.position.x <= x);
        Engine.SetAxis("Vertical", 0);
        Engine.Frame();
    }

    protected static bool Logged(string text) { return Engine.Logs.Any(l => l.Contains(text)); }
}
