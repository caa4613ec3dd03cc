/*
 * Receives a player's ID and account name, keeps them in static fields and forwards them to the
 * Player_Credentials reference set in the inspector. TokenSuccess becomes true once forwarding has
 * run and is never reset in this code.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;

public class Player_LoginToken : MonoBehaviour
{
    [SerializeField] protected Player_Credentials PpanelCredSet;
    public static string PlayerID;
    public static string PUsername;
    public static string PEmail;
    public bool TokenSuccess { get; private set; }
    public bool SendCredentials()
    {
        PpanelCredSet.SetPlayerCredentials(PlayerID, PUsername);
        Debug.Log("Player ID: " + PlayerID + "\n Username: " + PUsername);        
        return true;
    }

    public void ReceivePlayerInfo(string IDinput, string PlayerAccountName)
    {
        Debug.Log("player data cache initiated!");
        PlayerID = IDinput;
        PUsername = PlayerAccountName;
       
        // Both values must differ from the empty string; null passes this check because null != ""
        // is true.
        if(PlayerID != "" && PUsername != "")
        {
            Debug.Log("Data is not null!");
            SendCredentials();
            // SendCredentials always returns true, so TokenSuccess is set whenever both values are
            // non-empty.
            if (SendCredentials() == true)
            {
                Debug.Log("Credential sent over sucessfully!");
                TokenSuccess = true;
            }
        }

 
    }

}
