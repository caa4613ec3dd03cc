/*
 * Exercises the planet selection screen through its UI. Each test clicks named buttons, then
 * checks the planet data sheet against the full info panel and the side sliders, the show, hide
 * and scale switches on two panels, and how the player engine moves between scenes. Slider values
 * are read by object name through Bar. Every test starts from a fresh load made in the
 * constructor.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class PlanetTests : PlayTest
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test begins from its own Load.
    /// </summary>
    public PlanetTests() { Load(); }

    /// <summary>
    /// Finds the object by name and reads its Slider value. Every side-bar check uses this, so a
    /// missing object or a missing Slider fails the assertion instead of returning a default.
    /// </summary>
    private static float Bar(string name) { return Game.Find(name).GetComponent<Slider>().value; }

    [Fact]
    public void PlanetInfoFillsTheFullPanelAndStepsTheSideBars()
    {
        Click("DataToFullAndSide");
        PlanetDataSheet planet = Find<PlanetDataSheet>();
        PSFullInfoPanel full = Find<PSFullInfoPanel>();
        Assert.Equal(planet.planetName, full.planetNametxt.text);
        Assert.Equal(planet.govNRegionDescription, full.governmentinfo.text);
        Assert.Equal(planet.generalInformation, full.maininfo.text);
        Assert.Equal(planet.materialInfo, full.resourceInfo.text);
        Assert.Equal(planet.warningsAndNotes, full.warningInfo.text);

        // One step of 0.01 a frame: up towards tax, down towards the negative security rating.
        Engine.Frame();
        // These are ranges rather than exact values, so the check only fixes the direction and
        // size of one frame's step, not its exact float result.
        Assert.InRange(Bar("TaxValue"), 0.015f, 0.045f);
        Assert.InRange(Bar("SecurityValue"), -0.045f, -0.015f);

        GovernmentAndRagionDataSheet region = Find<GovernmentAndRagionDataSheet>();
        // The side bars move a step at a time, so the test waits for these three to reach their
        // sheet values. After that, every other bar must already match exactly.
        Until(() => Bar("WaterValue") == planet.waterVolume && Bar("SecurityValue") == region.securityRating && Bar("EnergyValue") == planet.solarEnergyRecieved);
        Assert.Equal(region.taxRate, Bar("TaxValue"));
        Assert.Equal(planet.planetSurfaceGravity, Bar("GravityValue"));
        Assert.Equal(planet.climateExtremes, Bar("ClimateExtremesValue"));
        Assert.Equal(planet.groundMetalsVolume, Bar("MetalsValue"));
        Assert.Equal(planet.atmosphericDensity, Bar("GasesValue"));
        Assert.Equal(planet.rareElementVolume, Bar("RareElementsValue"));
        Assert.Equal(planet.heavyElementVolume, Bar("HeavyElementValue"));
    }

    [Fact]
    public void PanelSwitchesShowHideAndScale()
    {
        GameObject self = Game.Find("SelectionPanel");
        Click("AddativeEnable");
        GameObject other = Game.Find("DetailPanel");
        Assert.True(self.activeSelf && other.activeSelf);
        Click("AddativeMaximize");
        // Maximize scales only the other panel, by 1.5 on x and y, and leaves z at 1.
        Assert.Equal(new Vector3(1.5f, 1.5f, 1f), other.transform.localScale);
        Click("SelfMinimize");
        Assert.Equal(Vector3.zero, self.transform.localScale);
        // Both scales are reset to one so that the combined toggle below is judged from a known
        // start and not from the previous clicks.
        self.transform.localScale = Vector3.one;
        other.transform.localScale = Vector3.one;
        Click("ToggleBothMaxAndMin");
        Assert.Equal(new Vector3(1.5f, 1.5f, 1f), other.transform.localScale);
        Assert.Equal(Vector3.zero, self.transform.localScale);
        Click("SelfDisable");
        Assert.False(self.activeSelf);
        // Opposite states are set first so that a single ToggleEnables click visibly flips each
        // panel.
        self.SetActive(true);
        other.SetActive(false);
        Click("ToggleEnables");
        Assert.False(self.activeSelf);
        Assert.True(other.activeSelf);
    }

    [Fact]
    public void GoToBaseMovesThePlayerEngineIntoPlayerBase()
    {
        GoToBase();
        Assert.Equal("PlayerBase", SceneManager.GetActiveScene().name);
        Assert.Equal("PlayerBase", Game.Find("PlayerEngine").scene.name);
        Assert.True(Hierarchy("PlayerBase").activeSelf);
        Assert.False(Hierarchy("PlanetarySelection").activeSelf);
    }

    [Fact]
    public void ToMyBaseMovesThePlayersEngineAndWithoutAPlayerDoesNothing()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // Unity destroys objects at the end of the frame, so the Frame call is needed before the
        // click can see that the player is gone.
        Object.Destroy(player);
        Engine.Frame();
        Click("GoToMyBase");
        // With no Player-tagged object, the click leaves the engine where it was.
        Assert.Equal("PlanetarySelection", Game.Find("PlayerEngine").scene.name);

        // Once a host is running, the same click moves the engine into the load screen scene.
        MLAPI.NetworkManager.Singleton.StartHost();
        Click("GoToMyBase");
        Assert.Equal("SCOLoadScreen", Game.Find("PlayerEngine").scene.name);
    }
}
