/*
 * Entry points for a network session; SelfHost starts this instance as host (server plus client)
 * through MLAPI's NetworkManager singleton.
 */
using UnityEngine;

using MLAPI;
using MLAPI.Transports;
using MLAPI.Transports.UNET;


public class InitialNetConnect : MonoBehaviour
{
    public void ConnectToCommunityDedicated(string NetAddressIP , int NetPortID) 
    {

    }

    public void SelfHost() 
    {
        MLAPI.NetworkManager.Singleton.StartHost();
    }

    public void SSHOfficialConnect() 
    {

    }

}
