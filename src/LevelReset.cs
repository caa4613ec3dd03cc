using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

//Make sure you attached this script to the UI text or button you want to click on
public class LevelReset : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Loads the scene at build index 0, whichever scenes are loaded now.
    /// </summary>
    public void OnPointerClick(PointerEventData data)
    {
        //Send you to the first Scene in the list attached to the Scene (your Menu screen)
        SceneManager.LoadScene(0);
    }
}
