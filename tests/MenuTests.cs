/*
 * Tests the menu scripts through clicks on named buttons and through mouse input sent with Engine:
 * the accordion's open and close spacing, the camera switch cycle, the menu loaders' URL opening
 * and scene loading, and placing a target with a left click.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : PlayTest
{
    [Fact]
    public void OpeningAnAccordionHeaderClosesTheOthersAndRespacesTheStack()
    {
        Transform h1 = Game.Find("Header1").transform, h2 = Game.Find("Header2").transform, h3 = Game.Find("Header3").transform;
        Assert.Equal(new[] { 0f, -35f, -70f }, new[] { h1, h2, h3 }.Select(h => h.localPosition.y).ToArray());

        Click("Open2");
        Assert.True(h2.GetComponent<myAccordianExpandElement>().isOpened);
        Assert.NotNull(Game.Find("Content2"));
        // Headers start 35 apart; opening header 2 pushes header 3 a further 100 down for
        // Content2, from -70 to -170.
        Assert.Equal(new[] { 0f, -35f, -170f }, new[] { h1, h2, h3 }.Select(h => h.localPosition.y).ToArray());

        Click("Open1");
        Assert.False(h2.GetComponent<myAccordianExpandElement>().isOpened);
        Assert.Null(Game.Find("Content2"));
        Assert.NotNull(Game.Find("Content1"));
        // Opening header 1 closes header 2, so header 2 drops to -35 - 100 = -135 and header 3
        // stays at -170, 35 below it.
        Assert.Equal(new[] { 0f, -135f, -170f }, new[] { h1, h2, h3 }.Select(h => h.localPosition.y).ToArray());
    }

    [Fact]
    public void CameraSwitchCyclesTheActiveObjectAndLabel()
    {
        Text label = Game.Find("CameraName").GetComponent<Text>();
        Assert.Equal("FrontCamera", label.text);
        // Three clicks go round the three cameras and back to FrontCamera, with exactly the named
        // object active after each.
        foreach (string next in new[] { "TopCamera", "SideCamera", "FrontCamera" })
        {
            Click("NextCamera");
            Assert.Equal(next, label.text);
            Assert.Equal(new[] { next }, Find<CameraSwitch>().objects.Where(o => o.activeSelf).Select(o => o.name).ToArray());
        }
    }

    [Fact]
    public void MenuLoadersCreateTheMenuOpenUrlsAndLoadScenes()
    {
        Assert.Equal("MenuTitle", Game.Find("Menu(Clone)").transform.GetChild(0).name);
        Click("LoadURL");
        Assert.Equal(new[] { "https://example.com/community" }, Engine.OpenedUrls.ToArray());

        GameObject pauseMenu = Game.Find("PauseMenu");
        Click("SceneLoad");
        Assert.False(pauseMenu.activeSelf);
        Assert.Equal(1, SceneManager.sceneCount);
        // LoadScene only records the name until the frame ends, so finding one scene loaded, the
        // new one, depends on a frame having finished within Click.
        Assert.Equal("PlanetarySelection", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ALeftClickOnAColliderPlacesTheTargetAboveIt()
    {
        Transform target = Game.Find("Target").transform;
        Engine.ClickMouse(Screen.width / 2f, Screen.height / 2f);
        Engine.Frame();
        Assert.Equal(1.6f, target.position.y, 3);
        Assert.Equal(0f, target.position.x, 3);

        Engine.ClickMouse(Screen.width, Screen.height / 2f);
        Engine.Frame();
        Assert.Equal(0f, target.position.x, 3);
    }
}
