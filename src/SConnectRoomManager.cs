/*
 * At Start, checks whether a Player_Credentials object exists. If it does, StartSelfHost starts
 * MLAPI hosting and gives the player's load ticket the current scene and PlanetarySelection to
 * load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class SConnectRoomManager : MonoBehaviour
{
    [SerializeField]
    private bool isTest = false;

    private Player_Credentials PlayerCheck;
    // Start is called before the first frame update
    void Start()
    {
        PlayerCheck = GameObject.FindObjectOfType<Player_Credentials>();
        // Without credentials the scene runs as a test, and StartSelfHost does nothing.
        if (PlayerCheck != null)
        {
            isTest = false ;
        }
        else 
        {
            isTest = true;
        }
    }

    public void StartSelfHost() 
    {
        if (isTest == false) 
        {
            
            SCOLoadTicket nLoadTKT = PlayerCheck.gameObject.GetComponent<SCOLoadTicket>();
            // Requires InitialNetConnect on this same GameObject.
            InitialNetConnect myNetConnect = this.gameObject.GetComponent<InitialNetConnect>();
            myNetConnect.SelfHost();

            nLoadTKT.SetNewLoadTicket(PlayerCheck.gameObject.transform.parent, SceneManager.GetActiveScene(), SceneManager.GetSceneByName("PlanetarySelection"));
            nLoadTKT.InitializeFullload();

        }


        
    }
}
