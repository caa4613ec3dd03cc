// Stand-in for the networking library (MLAPI): a host that spawns the player prefab as its own
// player. No network is opened.
using System;
using UnityEngine;

namespace MLAPI
{
    public class NetworkBehaviour : MonoBehaviour
    {
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager Singleton { get; private set; }

        public GameObject PlayerPrefab;
        public bool IsHost { get; private set; }

        private void OnEnable()
        {
            Singleton = this;
        }

        /// <summary>Starts as server and client at once and spawns the host's player.</summary>
        public void StartHost()
        {
            IsHost = true;
            Instantiate(PlayerPrefab);
        }
    }
}

namespace MLAPI.Messaging
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ClientRpcAttribute : Attribute
    {
    }
}

namespace MLAPI.NetworkVariable
{
    public class NetworkVariable<T>
    {
    }
}

namespace MLAPI.NetworkVariable.Collections
{
    public class NetworkList<T>
    {
    }
}

namespace MLAPI.Transports
{
    public abstract class NetworkTransport : MonoBehaviour
    {
    }
}

namespace MLAPI.Transports.UNET
{
    public class UNetTransport : NetworkTransport
    {
    }
}
