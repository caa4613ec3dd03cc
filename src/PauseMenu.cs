using UnityEngine;

/// <summary>
/// The pause menu found by SceneAndURLLoader in its own object or children.
/// </summary>
public class PauseMenu : MonoBehaviour
{
    /// <summary>
    /// Hides the menu, as a scene load starts.
    /// </summary>
    public void MenuOff()
    {
        gameObject.SetActive(false);
    }
}
