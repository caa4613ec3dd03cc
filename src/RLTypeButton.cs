/*
 * One button per skill type. It shows the type's name and, when clicked, asks the manager to list
 * skills of that type.
 */
using UnityEngine;
using UnityEngine.UI;


public class RLTypeButton : MonoBehaviour
{

    public SkillType ProjectedType ;

    public Text TypeInfoText ;

    public RLMasterSkillMenuManager myManager; 
    

    public void SetMyType(SkillType mySetType) 
    {
        ProjectedType = mySetType;
        TypeInfoText.text = ProjectedType.ToString();
    }


    public void SelectAllOfType() 
    {
        myManager.InstantiateSkillsOfType(ProjectedType);
    }
}
