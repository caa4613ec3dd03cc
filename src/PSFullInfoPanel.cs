/*
 * Holds the text labels of the full planet info panel, which PSDataDisplayManager fills. It also
 * starts a move to the PlayerBase scene through an SCOLoadTicket found in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using MLAPI.Messaging;
using MLAPI.NetworkVariable;
using MLAPI.NetworkVariable.Collections;

public class PSFullInfoPanel : MonoBehaviour
{
    public bool isFocused;
    public Text planetNametxt;
    public Text governmentinfo;
    public Text maininfo;
    public Text resourceInfo;
    public Text warningInfo;
    
   
    void Start()
    {
        
    }

    public void SetPlanetAndGotToBase()
    {
        // FindObjectOfType returns null if no active SCOLoadTicket exists. The ticket is given the
        // ticket object's parent, the active scene and the scene named PlayerBase before
        // StartChangeScene is called.
        SCOLoadTicket tempSCLT = FindObjectOfType<SCOLoadTicket>();
        tempSCLT.SetNewLoadTicket(tempSCLT.gameObject.transform.parent, SceneManager.GetActiveScene(), SceneManager.GetSceneByName("PlayerBase"));
        tempSCLT.StartChangeScene();
    }
}
