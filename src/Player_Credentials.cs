/*
 * Keeps the logged-in player's ID and username, and makes the component reachable through a static
 * reference set in Awake. SetPlayerCredentials stores both values, raises the static Client flag
 * and mirrors it into an inspector field.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;

public class Player_Credentials : MonoBehaviour
{
    [SerializeField] bool _isClient_;
    public static bool Client;
    public static Player_Credentials myCredentials;
    public string PlayerID_ { get; private set; }
    public string Pusername { get; private set; }
    private void Awake()
    {
        // Each Awake overwrites the static reference, so with several instances the last one to
        // wake is the one reachable.
        myCredentials = this;
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }



    #region Override For Login in PlayFab
    public void SetPlayerCredentials(string playerID, string playerUsername)
    {
        PlayerID_ = playerID;
        Pusername = playerUsername;
        Client = true;
        _isClient_ = Client;
    }
    #endregion

}
