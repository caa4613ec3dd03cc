using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

//Make sure you attached this script to the UI text or button you want to click on
public class LevelReset : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// GetSceneAt counts currently loaded scenes, not build order, so this reloads the first loaded
    /// scene.
    /// </summary>
    public void OnPointerClick(PointerEventData data)
    {
        //Send you to the first Scene in the list attached to the Scene (your Menu screen)
        SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
    }
}
