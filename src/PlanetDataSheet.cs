/*
 * Holds one planet's data as set in the inspector: a name, eight float stats and four text blocks,
 * each read and written through a property. PSDataDisplayManager reads the floats into side panel
 * slider targets and the strings into the full info panel labels. A float outside a slider's
 * min–max range is shown clamped, since Slider keeps its value inside that range.
 */
using UnityEngine;
using MLAPI.Messaging;
using MLAPI.NetworkVariable;
using MLAPI.NetworkVariable.Collections;


//PLANET READERS
public class PlanetDataSheet : MonoBehaviour
{
    [Header("Planets name")]
    [Space][SerializeField] string PlanetName;

    [Header("Planet Stat sheet floats for Client logic and Calculations")]
    [Space] [SerializeField] float SolarEnergyRecieved; 
    [SerializeField] float PlanetSurfaceGravity;
    /// <summary>
    /// Ground metals feed the metals bar, and atmospheric density on the next line feeds the gases
    /// bar.
    /// </summary>
    [SerializeField] float GroundMetalsVolume;
    [SerializeField] float AtmosphericDensity;
    [SerializeField] float WaterVolume;
    /// <summary>
    /// Climate extremes, rare elements and heavy elements each drive the side panel bar of the same
    /// name.
    /// </summary>
    [SerializeField] float ClimateExtremes;
    [SerializeField] float RareElementVolume; 
    [SerializeField] float HeavyElementVolume;




    [Header("Planet Descripton and warnings")]
    [TextArea] [SerializeField] string GovNRegionDescription;
    [TextArea] [SerializeField] string GeneralInformation;
    [TextArea] [SerializeField] string MaterialInfo;
    [TextArea] [SerializeField] string WarningsAndNotes;

    [Header("Area for expandanded Stats for future updates maybe")]
    float RadiationLevels;
    #region accesstors
    /// <summary>
    /// Setters write the serialized fields directly, so changes made at runtime appear on the
    /// panels only after DataToFullAndSide runs again.
    /// </summary>
    public string planetName { get { return PlanetName; } set { PlanetName = value; } }
    public float solarEnergyRecieved { get { return SolarEnergyRecieved; } set { SolarEnergyRecieved = value; } } 
    public float planetSurfaceGravity { get { return PlanetSurfaceGravity; } set { PlanetSurfaceGravity = value; } }
    public float groundMetalsVolume { get { return GroundMetalsVolume; } set { GroundMetalsVolume = value; } }
    public float atmosphericDensity { get { return AtmosphericDensity; } set { AtmosphericDensity = value; } }
    public float waterVolume { get { return WaterVolume; } set { WaterVolume = value; } }
    public float climateExtremes { get { return ClimateExtremes; } set { ClimateExtremes = value; } }
    public float rareElementVolume { get { return RareElementVolume; } set { RareElementVolume = value; } }
    public float heavyElementVolume { get { return HeavyElementVolume; } set { HeavyElementVolume = value; } }
    public string govNRegionDescription { get { return GovNRegionDescription; } set { GovNRegionDescription = value; } }
    public string generalInformation { get { return GeneralInformation; } set { GeneralInformation = value; } }
    public string materialInfo { get { return MaterialInfo; } set { MaterialInfo = value; } }
    public string warningsAndNotes { get { return WarningsAndNotes; } set { WarningsAndNotes = value; } }
    #endregion

}
