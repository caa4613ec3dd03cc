/*
 * Drives the research menu at the player base: browsing skills by type and class, the
 * selected-skill stars and locks, and the training flow from the upgrade click to the finished
 * level and its save. The constructor loads a player, keeps the menu that GoToBase returns, and
 * waits for the game clock. Column locates a skill's class container by the text on its buttons.
 * The last test feeds NetClientData's start and finish queues directly to check how saves are
 * ordered when a document or a catalogue entry is missing.
 */
using System;
using System.Linq;
using MongoDB.Bson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class SkillTests : PlayTest
{
    private readonly RLMasterSkillMenuManager m_Research;

    /// <summary>
    /// Every test starts at the base with the game clock loaded.
    /// </summary>
    public SkillTests()
    {
        Load();
        m_Research = GoToBase();
        Until(() => NetTimeInstance.GameClock.isTimeLoaded);
    }

    private string Column(string skill)
    {
        // Returns the tag of the one class container that has a child button with this skill's
        // text. Single fails if the skill appears in no class or in more than one.
        return m_Research.ClassTransParents.Single(c => c.transform.Cast<Transform>().Any(b => b.GetComponentInChildren<Text>().text == skill)).tag;
    }

    private static string ErrorText { get { return Game.Find("ErrorText").GetComponent<Text>().text; } }

    [Fact]
    public void BrowsingATypeShowsItsSkillsByClassAndTheSelectedSkill()
    {
        Click("Pilot");
        Assert.Equal("Basic", Column("Basic Piloting"));
        Assert.Equal("Advanced", Column("Evasive Maneuvers"));
        Assert.Equal("Pilot", m_Research.GetComponentsInChildren<Text>().Single(t => t.name == "TypeOverview").text);
        Click("Trade");
        Assert.Equal("Elite", Column("Market Insight"));
        // Switching to another type removes the selected-skill buttons of the previous type.
        Assert.DoesNotContain(Object.FindObjectsOfType<PBSelectedSkillManager>(), b => b.mySkill.skillName == "Basic Piloting");
        Click("Science");
        Assert.Equal("Special", Column("Xenobiology"));

        // The level is raised before the click so that the selected-skill display and stars show
        // level 1.
        Skill("Xenobiology").currentLevel = 1;
        Click("Xenobiology");
        Assert.Equal("Xenobiology", Game.Find("SelectedSkillName").GetComponent<Text>().text);
        Assert.Equal("2", Game.Find("SelectedSkillMultiplier").GetComponent<Text>().text);
        Image[] stars = Enumerable.Range(1, 5).Select(i => Game.Find("Star" + i).GetComponent<Image>()).ToArray();
        Assert.Equal(new Color(1, 1, 1, 1), stars[0].color);
        Assert.Equal(new Color(0, 0, 0, 1), stars[1].color);
        // levellock 1: every star from index 1 on is shrunk and shows its lock.
        Assert.Equal(Vector3.one, stars[0].transform.localScale);
        Assert.Null(Game.Find("Lock1"));
        Assert.All(stars.Skip(1), s => Assert.Equal(new Vector3(0.75f, 0.75f, 1f), s.transform.localScale));
        Assert.All(Enumerable.Range(2, 4), i => Assert.NotNull(Game.Find("Lock" + i)));
    }

    [Fact]
    public void TrainingASkillStampsItQueuesItAndFinishesWithALevel()
    {
        Click("Pilot");
        Click("Basic Piloting");
        Click("UpgradeSkill");
        PlayerSkill skill = Skill("Basic Piloting");
        PBSkillTrainingPanel training = Find<PBSkillTrainingPanel>();
        Assert.Same(skill, training.myFocus);
        Until(() => skill.upgradeStartTime != default(DateTime));
        // The start and finish stamps are exactly three seconds apart.
        Assert.Equal(3, (skill.upgradeFinishTime - skill.upgradeStartTime).TotalSeconds);
        Assert.StartsWith("Upgrade finishes at: ", Game.Find("TrainingEnd").GetComponent<Text>().text);
        Engine.RunFor(1f);
        // One second into three gives about 0.33, and the range allows for frame timing.
        Assert.InRange(Game.Find("TrainingProgress").GetComponent<Slider>().value, 0.2f, 0.8f);

        // A second upgrade while one trains is refused and sends nothing.
        Click("Evasive Maneuvers");
        Click("UpgradeSkill");
        Assert.StartsWith("Skill is already being trained!", ErrorText);
        // The refused skill never gets a start stamp.
        Assert.Equal(default(DateTime), Skill("Evasive Maneuvers").upgradeStartTime);

        // A request whose own copy of the skill shows no training starts nothing: the stored skill trains.
        PlayerSkill copy = ScriptableObject.CreateInstance<PlayerSkill>();
        copy.ownerID = "P1";
        copy.skillName = "Basic Piloting";
        NetSkillUpdater.SkillUpdateInstance.AuthenticeSkillUpdate(m_Research, copy);
        Engine.RunFor(0.5f);
        Assert.Single(Engine.Logs, l => l == "Made a new upgrade struct!");

        // On finishing, the level rises to 1, both stamps return to default, and the training
        // panel closes.
        Until(() => skill.currentLevel == 1);
        Assert.Equal(default(DateTime), skill.upgradeStartTime);
        Assert.Equal(default(DateTime), skill.upgradeFinishTime);
        Assert.Null(Find<PBSkillTrainingPanel>());
        Assert.Single(m_Research.ClassTransParents[0].transform.Cast<Transform>());

        // Saved: the start inserts the player's document, the finish stores the level and clears the times.
        Until(() => NetClientData.ClientDB.finishSkillUpgradeQueue.Count == 0 && NetClientData.ClientDB.startSkillUpgradeQueue.Count == 0);
        BsonDocument saved = Stored("userskills").Single();
        Assert.Equal("P1", saved["ownerid"].AsString);
        Assert.Equal("Basic Piloting", saved["skillname"].AsString);
        Assert.Equal("1", saved["currentlevel"].AsString);
        Assert.Equal("", saved["upgradefinishtime"].AsString);
        // No step of the save may log an exception.
        Assert.DoesNotContain(Engine.Logs, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void AnUpgradeAtTheLevelLockIsRefused()
    {
        Click("Science");
        Click("Xenobiology");
        Click("UpgradeSkill");
        // The refusal shows the error text, puts the ErrorGen animator into state "1", opens no
        // panel, and half a second later has queued no save.
        Assert.StartsWith("Skill has reached its maximum level!", ErrorText);
        Assert.Equal("1", Game.Find("ErrorGen").GetComponent<Animator>().CurrentState);
        Assert.Null(Find<PBSkillTrainingPanel>());
        Engine.RunFor(0.5f);
        Assert.Empty(NetClientData.ClientDB.startSkillUpgradeQueue);
    }

    [Fact]
    public void SavingUpdatesAnExistingDocumentAndRequeuesAFinishWithNone()
    {
        // The existing document starts at level 0, so the update below must change it in place and
        // not insert a new one.
        Collection("userskills").InsertOne(SignInAndLoadTests.SkillDocument("P1", "Haggling", "0", "", ""));
        var start = new SkillUpgradeStart { PlayerID = "P1", SkillName = "Haggling", NewUpgradeStart = DateTime.Now, NewUpgradeFinish = DateTime.Now.AddSeconds(3) };
        NetClientData.ClientDB.AddSkillUpgradeToQueue(start);
        NetClientData.ClientDB.AddSkillUpgradeToQueue(new SkillUpgradeStart { PlayerID = "P1", SkillName = "Unknown Skill", NewUpgradeStart = DateTime.Now, NewUpgradeFinish = DateTime.Now.AddSeconds(3) });
        NetClientData.ClientDB.AddSkillUpgradeToQueue(new SkillUpgradeStart { PlayerID = "P1", SkillName = "Astrometrics", NewUpgradeStart = DateTime.Now, NewUpgradeFinish = DateTime.Now.AddSeconds(3) });
        NetClientData.ClientDB.AddSkillUpgradeFinishedToQueue(new SkillUpgradeFinish { PlayerID = "P1", SkillName = "Astrometrics", NewLevel = 1 });
        NetClientData.ClientDB.AddSkillUpgradeFinishedToQueue(new SkillUpgradeFinish { PlayerID = "P1", SkillName = "Haggling", NewLevel = 1 });

        // First save: the start updates the document; the finish with no document goes to the tail.
        Until(() => NetClientData.ClientDB.finishSkillUpgradeQueue.First().SkillName == "Haggling");
        BsonDocument haggling = Stored("userskills").Single();
        Assert.Equal(start.NewUpgradeFinish.ToString(), haggling["upgradefinishtime"].AsString);
        Assert.Equal(new[] { "Haggling", "Astrometrics" }, NetClientData.ClientDB.finishSkillUpgradeQueue.Select(f => f.SkillName).ToArray());

        // When the Haggling finish is saved, only the Astrometrics finish remains, and the
        // document holds level 1.
        Until(() => NetClientData.ClientDB.finishSkillUpgradeQueue.Count == 1);
        Assert.Equal("Astrometrics", NetClientData.ClientDB.finishSkillUpgradeQueue.Single().SkillName);
        Assert.Equal("1", Stored("userskills").Single()["currentlevel"].AsString);
        // The queued start also stamps the in-memory skill with the same start time.
        Assert.Equal(start.NewUpgradeStart, Skill("Haggling").upgradeStartTime);

        // The start for a skill outside the catalogue went to the tail, so the one behind it was saved.
        Until(() => Stored("userskills").Count == 2);
        Assert.Equal("Unknown Skill", NetClientData.ClientDB.startSkillUpgradeQueue.Single().SkillName);
        Assert.DoesNotContain(Engine.Logs, l => l.StartsWith("Exception"));
    }
}
