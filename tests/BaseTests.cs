/*
 * Plays through the base scene: xUnit builds a new instance for each test, so every test starts
 * after Load and GoToBase, with the RLMasterSkillMenuManager that GoToBase returns kept in
 * m_Research. The tests then drive frames, keys, mouse axes and walks through Engine and the
 * PlayTest helpers, and check the room hierarchy, the observer's turning, cursor and menu, and the
 * trigger that opens a room's window.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class BaseTests : PlayTest
{
    private readonly RLMasterSkillMenuManager m_Research;

    public BaseTests()
    {
        Load();
        m_Research = GoToBase();
    }

    [Fact]
    public void TheBaseIsBuiltFromThePlayersRooms()
    {
        Transform rooms = Game.Find("Rooms").transform;
        Assert.Equal(new[] { "HangerManager", "WorkLabManager", "TradeRoomManager", "ResearchLibraryManager" },
            rooms.Cast<Transform>().Select(r => r.GetComponent<RoomManager>().GetType().Name).ToArray());
        Assert.True(Logged("I am a Hnger"));
        // Same rather than Equal: the one research library room must hold the very list object in
        // Sheet.mySkills, and Single fails if no room, or more than one, has that component.
        Assert.Same(Sheet.mySkills, rooms.Cast<Transform>().Select(r => r.GetComponent<ResearchLibraryManager>()).Single(r => r != null).preloadPlaySkillList);

        // A panel only for the room types that have a prefab (WorkLab and TradeRoom have none), each with its trigger.
        Transform ui = Game.Find("ObserverUI").transform;
        Assert.Equal(new[] { "ResearchPanel(Clone)", "HangerPanel(Clone)" }, ui.Cast<Transform>().Select(p => p.name).ToArray());
        PBaseTriggerBox[] triggers = Object.FindObjectsOfType<PBaseTriggerBox>();
        // Compared in order, so the trigger at x 5 comes first, matching the research panel listed
        // first; the third test takes its door from that trigger.
        Assert.Equal(new[] { 5f, -5f }, triggers.Select(t => t.transform.position.x).ToArray());
        Assert.All(triggers, t => Assert.Same(Game.Find("Triggers").transform, t.transform.parent));

        Assert.Same(m_Research.gameObject, ui.GetChild(0).gameObject);
        Assert.Equal(new[] { "Pilot", "Trade", "Science" }, m_Research.SkillTypeParentTrans.Cast<Transform>().Select(b => b.GetComponent<RLTypeButton>().TypeInfoText.text).ToArray());
    }

    [Fact]
    public void TheObserverWalksTurnsAndOpensItsMenu()
    {
        OfflineBasePlayerMovement observer = Find<OfflineBasePlayerMovement>();
        WalkTo(2f);
        Assert.InRange(observer.transform.position.x, 2f, 3f);

        float yaw = observer.transform.eulerAngles.y;
        Engine.SetAxis("Mouse X", 1f);
        Engine.RunFor(0.3f);
        Engine.SetAxis("Mouse X", 0f);
        // Holding Mouse X at 1 for 0.3 seconds must turn the yaw by 20 to 90 degrees; the axis
        // goes back to 0 so that later frames stop turning.
        Assert.InRange(observer.transform.eulerAngles.y - yaw, 20f, 90f);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.True(observer.isGUIWindowOpened);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        // Escape opens the observer's window, frees the cursor and hides MenuBody; the second
        // Escape below reverses all three and leaves no OfflineMenu.
        Assert.Null(Game.Find("MenuBody"));
        Engine.Frame();
        Click("MouseSensitivity", "0.5");
        Assert.Equal(150f, observer.mouseSensativity);

        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.False(observer.isGUIWindowOpened);
        Assert.NotNull(Game.Find("MenuBody"));
        Assert.Null(Game.Find("OfflineMenu"));
    }

    [Fact]
    public void EnteringARoomTriggerLetsEOpenAndCloseItsWindow()
    {
        PBRoomManager room = m_Research.GetComponent<PBRoomManager>();
        Animator door = Object.FindObjectsOfType<PBaseTriggerBox>().Single(t => t.transform.position.x == 5f).GetComponent<Animator>();
        OfflineBasePlayerMovement observer = Find<OfflineBasePlayerMovement>();
        Assert.False(room.isInteractable);

        WalkTo(4f);
        // x 4 is inside the trigger at x 5, so entering it makes the room interactable, puts the
        // door in state 1 and shows the prompt.
        Assert.True(room.isInteractable);
        Assert.Equal("1", door.CurrentState);
        Assert.Equal(Vector3.one, room.transform.localScale);
        Assert.NotNull(Game.Find("Prompt"));

        Engine.PressKey(KeyCode.E);
        Engine.Frame();
        Assert.True(observer.isGUIWindowOpened);
        Assert.Equal("1", room.GetComponent<Animator>().CurrentState);
        Assert.Null(Game.Find("Prompt"));

        // Escape over the open window shows the menu and keeps movement stopped.
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.NotNull(Game.Find("OfflineMenu"));
        Assert.True(observer.isGUIWindowOpened);
        // This Escape closes the menu, so the E after it reaches the room and closes the window,
        // putting the room's animator in state 2.
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Engine.PressKey(KeyCode.E);
        Engine.Frame();
        Assert.False(observer.isGUIWindowOpened);
        Assert.Equal("2", room.GetComponent<Animator>().CurrentState);

        WalkTo(0f);
        // Leaving the trigger at x 0 ends interaction and moves the door to state 2.
        Assert.False(room.isInteractable);
        Assert.Equal("2", door.CurrentState);
    }
}
