using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// Lays out its child headers as a vertical stack, each placed under the one before it by that
/// one's height plus padding.
/// </summary>
public class MyAccordianUI : MonoBehaviour
{

    public List<myAccordianExpandElement> myUIHeaders = new List<myAccordianExpandElement>();

    [SerializeField]
    private int YPadding;

    // Start is called before the first frame update
    void Start()
    {
        // GetComponentsInChildren includes this object itself and walks in hierarchy order, so
        // that order becomes the top-to-bottom stacking order.
        Transform[] SearchArry = this.gameObject.GetComponentsInChildren<Transform>();
        for(int i = 0; i < SearchArry.Length; i++)
        {
            if(SearchArry[i].GetComponent<myAccordianExpandElement>() != null)
            {
                myAccordianExpandElement MyNewUIElement = SearchArry[i].GetComponent<myAccordianExpandElement>();
                myUIHeaders.Add(MyNewUIElement);
                // Each element gets this accordion as its parent so it can call back when opened.
                MyNewUIElement.myPapa = this;
            }
        }
        FitAccordianElements();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    
    /// <summary>
    /// Closes every opened element other than the given one, then re-spaces the elements
    /// </summary>
    /// <param name="Source">The element that is being opened</param>
    public void ToggleOpenAccordian(myAccordianExpandElement Source)
    {
        for(int i = 0; i < myUIHeaders.Count; i++)
        {
            if(myUIHeaders[i] != Source)
            {
                if(myUIHeaders[i].isOpened == true)
                {
                    myUIHeaders[i].CloseContent();
                }
            }
        }

        //Call a script to space the accordian elements in thier propper place.
        FitAccordianElements();
        
    }


    public void FitAccordianElements()
    {
        // Starts at 1 because the first header keeps its own position and anchors the rest; with
        // zero or one header nothing moves.
        for(int i = 1; i < myUIHeaders.Count; i++)
        {

            int FindPos = i - 1;
            float TempSizeHolder = myUIHeaders[FindPos].gameObject.GetComponent<RectTransform>().sizeDelta.y;

            if(myUIHeaders[FindPos].isOpened == true)
            {
                // An open predecessor also pushes this header down by its content height, e.g.
                // y=0, height 30, content 100, padding 5 gives y=-135.
                myUIHeaders[i].gameObject.transform.localPosition = new Vector3(myUIHeaders[i].gameObject.transform.localPosition.x, myUIHeaders[FindPos].transform.localPosition.y - TempSizeHolder - myUIHeaders[FindPos].ContentBoxYSize - YPadding, 1f);
            }
            else
            {
                myUIHeaders[i].gameObject.transform.localPosition = new Vector3(myUIHeaders[i].gameObject.transform.localPosition.x, myUIHeaders[FindPos].transform.localPosition.y -  TempSizeHolder - YPadding, 1f);
            }

            
            
        }
        
        

    }
}
