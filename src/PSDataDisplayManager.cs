/*
 * Copies a region sheet and a planet sheet into the two planet info panels. The ten numbers become
 * new targets on the side panel, and its sliders then step toward them over later frames. The
 * planet's name and four text blocks are written straight into the full panel's labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class PSDataDisplayManager : MonoBehaviour
{
    [SerializeField] GovernmentAndRagionDataSheet myRegionSheet;
    [SerializeField] PlanetDataSheet myPlanetSheet;
    [SerializeField] PSFullInfoPanel myFullPanel;
    [SerializeField] PSPlanetInfoGenSIDE mySidePanel;
    public void DataToFullAndSide()
    {
        // Argument order must match ReAssignValues: tax, security, energy, gravity, climate,
        // metals, gases, rare, heavy, water. Atmospheric density feeds the gases bar.
        mySidePanel.ReAssignValues(myRegionSheet.taxRate, myRegionSheet.securityRating, myPlanetSheet.solarEnergyRecieved,
            myPlanetSheet.planetSurfaceGravity,
            myPlanetSheet.climateExtremes,
            myPlanetSheet.groundMetalsVolume,
            myPlanetSheet.atmosphericDensity,
            myPlanetSheet.rareElementVolume,
            myPlanetSheet.heavyElementVolume,
            myPlanetSheet.waterVolume);

        myFullPanel.planetNametxt.text = myPlanetSheet.planetName;
        myFullPanel.governmentinfo.text = myPlanetSheet.govNRegionDescription;
        myFullPanel.maininfo.text = myPlanetSheet.generalInformation;
        myFullPanel.resourceInfo.text = myPlanetSheet.materialInfo;
        myFullPanel.warningInfo.text = myPlanetSheet.warningsAndNotes;
    }
}
