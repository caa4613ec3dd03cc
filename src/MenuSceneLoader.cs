using UnityEngine;

public class MenuSceneLoader : MonoBehaviour
{
    public GameObject menuUI;
    private GameObject m_Go;
    /// <summary>
    /// m_Go starts null on every new loader, so each loader instantiates its own copy of menuUI.
    /// </summary>
    void Awake()
    {
        // If the Menu has not already been instantiated
        if (m_Go == null)
        {
            // Create the Menu
            m_Go = Instantiate(menuUI);
        }
        
    }
}
