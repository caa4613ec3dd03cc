/*
 * Links a settings slider to the offline observer's mouse sensitivity, treating the slider as a
 * fraction of the observer's maximum. Start caches that maximum, and ChangeMouseSensativity
 * depends on it.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfflinePBMenuActionManager : MonoBehaviour
{

    [SerializeField]
    private OfflineBasePlayerMovement myOfflineObserver;

    [SerializeField]
    private Slider MouseSenseSlider;

    private float BaseFPMaxMouseSensativity;
    private float CurrentFPmouseSensativity;

    
    // Start is called before the first frame update
    void Start()
    {
        
        SetSliderValue();
        
    }

    private void SetSliderValue() 
    {
        BaseFPMaxMouseSensativity = myOfflineObserver.MaxMouseSensativity;
        MouseSenseSlider.value = myOfflineObserver.mouseSensativity / BaseFPMaxMouseSensativity;
    }

    public void ChangeMouseSensativity(Slider MouseValueSlider)
    {
        // Scales the fraction back up: slider 0.5 with a maximum of 10 gives a sensitivity of 5.
        CurrentFPmouseSensativity = MouseValueSlider.value * BaseFPMaxMouseSensativity;
        myOfflineObserver.AdjustMouseSensativity(CurrentFPmouseSensativity);

        
        
    }
}
