using UnityEngine.SceneManagement;
using UnityEngine;

public class SceneAndURLLoader : MonoBehaviour
{
    PauseMenu m_PauseMenu;

    /// <summary>
    /// GetComponentInChildren also checks this object itself. A PauseMenu must be found, since
    /// SceneLoad calls it unchecked.
    /// </summary>
    void Awake()
    {
        // Fetch the PauseMenu attached to the Parent
        m_PauseMenu = GetComponentInChildren<PauseMenu>();
    }

    /// <summary>
    /// sceneName must be in the build settings for LoadScene to find it.
    /// </summary>
    public void SceneLoad(string sceneName)
    {
        //Play the button click audio and turn the menu off
        m_PauseMenu.MenuOff();

        //Load the Scene
        SceneManager.LoadScene(sceneName);
    }

    public void LoadURL(string url)
    {
        //Open the URL website
        Application.OpenURL(url);
    }
}
