/*
 * Animates ten side-panel sliders toward target values. ReAssignValues only stores new targets.
 * Each Update compares every slider with its target, and while any differ, AdjustValues steps each
 * mismatched slider by 0.01. Because the targets are plain fields, a new ReAssignValues call in
 * the middle of an animation just redirects the sliders from wherever they stand. Rising sliders
 * can overshoot by up to one step and are then brought back onto the exact target by the falling
 * branch.
 */
using UnityEngine;
using UnityEngine.UI;


public class PSPlanetInfoGenSIDE : MonoBehaviour
{
    [Header(" Script for generating the side info value bars and names")]
    //These are base layouts for side value information
    [SerializeField] protected Image MyInfoSpecificBG;
    #region Gov And Region Data
    
    [Space] [Header("Government and region related stats.")] [SerializeField] protected Slider TaxValue;
    /// <summary>
    /// Target for TaxValue. Because it is serialized, it starts from the inspector value until
    /// ReAssignValues replaces it.
    /// </summary>
    [SerializeField] float TaxfloatVal;
    [SerializeField] protected Slider SecurityValue;
    [SerializeField] float SecurityfloatVal;

    #endregion
    #region Planet Data
    [SerializeField] protected Slider EnergyValue;
    [SerializeField] float EnergyfloatVal;
    [SerializeField] protected Slider GravityValue;
    [SerializeField] float GravityfloatVal;
    [SerializeField] protected Slider ClimateExtremesValue;
    /// <summary>
    /// This target is not serialized, so it starts at 0 until ReAssignValues sets it; the same
    /// holds for the metals, gases, rare, heavy and water targets.
    /// </summary>
    float ClimateExtremefloatVal;
    
    [Space][Header("Resource related stats.")]
    [SerializeField] protected Slider MetalsValue;
    float MetalfloatVal;
    [SerializeField] protected Slider GasesValue;
    float GasesfloatVal;
    [SerializeField] protected Slider RareElementsValue;
    float RareElefloatVal;
    [SerializeField] protected Slider HeavyElementValue;
    float HeavyElefloatVal;
    #endregion

    [SerializeField] protected Slider WaterValue;
    float WaterfloatVal;

    


    public void Start()
    {
        
    }

    public void Update()
    {
        // The ten-way comparison runs every frame, and AdjustValues only runs while at least one
        // slider is off its target.
        if(!ValuesNormalize())
        AdjustValues();
    }
    private bool ValuesNormalize()
    {
        // The comparison uses exact float equality, so a slider counts as settled only once it
        // holds the identical value. The snap in AdjustValues is what makes that happen.
        if(TaxValue.value == TaxfloatVal && SecurityValue.value == SecurityfloatVal && EnergyValue.value == EnergyfloatVal 
            && GravityValue.value == GravityfloatVal && ClimateExtremesValue.value == ClimateExtremefloatVal && MetalsValue.value == MetalfloatVal 
            && GasesValue.value == GasesfloatVal && RareElementsValue.value == RareElefloatVal 
            && HeavyElementValue.value == HeavyElefloatVal && WaterValue.value == WaterfloatVal)
        {
            return true;
        }
        else return false;
    }
    /// <summary>
    /// Each call moves a slider by a fixed 0.01 with no deltaTime, so speed depends on frame rate:
    /// a change of 0.3 takes about 30 calls, half a second at 60 fps. Sliders already equal to
    /// their target are left alone because neither branch matches.
    /// </summary>
    public void AdjustValues()
    {
        
        #region Tax Value
        //for certain values titled below, if a value changes, it will adjust accordingly to reach eventual end point
       if (TaxValue.value < TaxfloatVal)
        {
            // Rising steps are not snapped. Going from 0.50 toward 0.505, the slider reaches 0.51;
            // on the next call the falling branch takes it to 0.50 and snaps it to 0.505.
            TaxValue.value += 0.01f;
        }
        else if(TaxValue.value > TaxfloatVal)
        {
            TaxValue.value -= 0.01f;
            // The 0.01 here is a double, so this check runs in double precision. The slider snaps
            // once it is within one step above the target: going from 0.50 toward 0.47, the steps
            // give 0.49 and then 0.48, and since 0.48 - 0.01 <= 0.47 the slider is set to exactly
            // 0.47.
            if (TaxValue.value - 0.01 <= TaxfloatVal)
            {
                TaxValue.value = TaxfloatVal;
            }
        }
        #endregion
        #region SecurityRating
        // Security and every block below repeat the tax rule, each with its own slider and target.
        if (SecurityValue.value < SecurityfloatVal)
        {
            SecurityValue.value += 0.01f;
        }
        else if (SecurityValue.value > SecurityfloatVal)
        {
            SecurityValue.value -= 0.01f;
            if (SecurityValue.value - 0.01 <= SecurityfloatVal)
            {
                SecurityValue.value = SecurityfloatVal;
            }
        }
        #endregion
        #region Energy Sun value
        if (EnergyValue.value < EnergyfloatVal)
        {
            EnergyValue.value += 0.01f;
        }
        else if (EnergyValue.value > EnergyfloatVal)
        {
            EnergyValue.value -= 0.01f;
            if (EnergyValue.value - 0.01 <= EnergyfloatVal)
            {
                EnergyValue.value = EnergyfloatVal;
            }
        }
        #endregion
        #region Gravity
        if (GravityValue.value < GravityfloatVal)
        {
            GravityValue.value += 0.01f;
        }
        else if (GravityValue.value > GravityfloatVal)
        {
            GravityValue.value -= 0.01f;
            if (GravityValue.value - 0.01 <= GravityfloatVal)
            {
                GravityValue.value = GravityfloatVal;
            }
        }
        #endregion
        #region Climate Extremes
        if (ClimateExtremesValue.value < ClimateExtremefloatVal)
        {
            ClimateExtremesValue.value += 0.01f;
        }
        else if (ClimateExtremesValue.value > ClimateExtremefloatVal)
        {
            ClimateExtremesValue.value -= 0.01f;
            if (ClimateExtremesValue.value - 0.01 <= ClimateExtremefloatVal)
            {
                ClimateExtremesValue.value = ClimateExtremefloatVal;
            }
        }
        #endregion
        #region Metals
        if (MetalsValue.value < MetalfloatVal)
        {
            MetalsValue.value += 0.01f;
        }
        else if (MetalsValue.value > MetalfloatVal)
        {
            MetalsValue.value -= 0.01f;
            if (MetalsValue.value - 0.01 <= MetalfloatVal)
            {
                MetalsValue.value = MetalfloatVal;
            }
        }
        #endregion
        #region Atmospheric Density
        // GasesValue tracks the value passed in as newGasesVal, which PSDataDisplayManager fills
        // from atmospheric density.
        if (GasesValue.value < GasesfloatVal)
        {
            GasesValue.value += 0.01f;
        }
        else if (GasesValue.value > GasesfloatVal)
        {
            GasesValue.value -= 0.01f;
            if (GasesValue.value - 0.01 <= GasesfloatVal)
            {
                GasesValue.value = GasesfloatVal;
            }
        }
        #endregion
        #region Radoactive Release
        if (RareElementsValue.value < RareElefloatVal)
        {
            RareElementsValue.value += 0.01f;
        }
        else if (RareElementsValue.value > RareElefloatVal)
        {
            RareElementsValue.value -= 0.01f;
            if (RareElementsValue.value - 0.01 <= RareElefloatVal)
            {
                RareElementsValue.value = RareElefloatVal;
            }
        }
        #endregion
        #region Heavy Elements
        if (HeavyElementValue.value < HeavyElefloatVal)
        {
            HeavyElementValue.value += 0.01f;
        }
        else if (HeavyElementValue.value > HeavyElefloatVal)
        {
            HeavyElementValue.value -= 0.01f;
            if (HeavyElementValue.value - 0.01 <= HeavyElefloatVal)
            {
                HeavyElementValue.value = HeavyElefloatVal;
            }
        }
        #endregion
        #region Water Volume
        if (WaterValue.value < WaterfloatVal)
        {
            WaterValue.value += 0.01f;
        }
        else if (WaterValue.value > WaterfloatVal)
        {
            WaterValue.value -= 0.01f;
            if (WaterValue.value - 0.01 <= WaterfloatVal)
            {
                WaterValue.value = WaterfloatVal;
            }
        }
        #endregion
    }

    #region accesstor UI update Functions
    /// <summary>
    /// Only stores targets; the sliders move toward them over later frames through Update.
    /// Parameters map in order onto the ten target fields.
    /// </summary>
    public void ReAssignValues(float newTaxVal, float newSecurityVal, float newEnergyVal, float newGravityVal,
        float newClimateExremeVal, float newMetalVal, float newGasesVal, float newRareEleVal, float newHeavyEleVal, float newWaterVal)
    {
        TaxfloatVal = newTaxVal;
        SecurityfloatVal = newSecurityVal;
        EnergyfloatVal = newEnergyVal;
        GravityfloatVal = newGravityVal;
        ClimateExtremefloatVal = newClimateExremeVal;
        MetalfloatVal = newMetalVal;
        GasesfloatVal = newGasesVal;
        RareElefloatVal = newRareEleVal;
        HeavyElefloatVal = newHeavyEleVal;
        WaterfloatVal = newWaterVal;
    }
    #endregion
}
