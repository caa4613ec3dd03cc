/*
 * Button actions that switch between two UI objects. They either toggle active state or scale one
 * object to zero and the other up. Self and Other variants can be called alone or together.
 */
using UnityEngine;

public class PSToAndBackBtn : MonoBehaviour
{

    
    [Space]
    [Header("Offline button. Not A net behaviour")]
    [Header("Attributes For Object One.")]
    [SerializeField] protected GameObject SelfMainObj;

    [SerializeField]
    [Header("Attributes for other Object.")]
    [Space]
    protected GameObject OtherMainObj;

    [SerializeField]
    protected float[] OtherXYZscale = new float[3];

    public void ToggleEnables() 
    {
        SelfMainObj.SetActive(false);
        OtherMainObj.SetActive(true);
    }

    public void AddativeEnable() 
    {
        OtherMainObj.SetActive(true);
    }

    public void SelfDisable() 
    {
        SelfMainObj.SetActive(false);
    }

    public void ToggleBothMaxAndMin()  
    {
        // A zero first entry means no custom scale was set, so full size (1, 1, 1) is used. Only
        // the first entry is checked: (0, 2, 2) still falls back to 1.
        if(OtherXYZscale[0] != 0 )
        {
            OtherMainObj.transform.localScale = new Vector3(OtherXYZscale[0], OtherXYZscale[1], OtherXYZscale[2]);
        }
        else 
        {
            OtherMainObj.transform.localScale = new Vector3(1f,1f, 1f);
        }
        // Zero scale hides the object visually but leaves it active, so its scripts keep running.
        SelfMainObj.transform.localScale = new Vector3(0, 0f, 0f);
    }

    public void AddativeMaximize()
    {
        if(OtherXYZscale[0] != 0 )
        {
            OtherMainObj.transform.localScale = new Vector3(OtherXYZscale[0], OtherXYZscale[1], OtherXYZscale[2]);
        }
        else 
        {
            OtherMainObj.transform.localScale = new Vector3(1f,1f, 1f);
        }
    }

    public void SelfMinimize()
    {
        SelfMainObj.transform.localScale = new Vector3(0, 0f, 0f);
    }
}
