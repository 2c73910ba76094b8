// A stand-in for the part of Netcode for GameObjects, its UTP transport and TextMeshPro that the scripts call: not their code.
// This process is the host, so an RPC runs where it is called.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI { }

namespace Unity.Netcode
{
    public enum NetworkVariableReadPermission { Everyone }
    public enum NetworkVariableWritePermission { Server }

    public class NetworkVariable<T>
    {
        public T Value { get; set; }
        /// <summary>
        /// This stub ignores the permissions. Netcode refuses a write to Value from a client that
        /// lacks write permission.
        /// </summary>
        public NetworkVariable(T value, NetworkVariableReadPermission readPerm, NetworkVariableWritePermission writePerm) => Value = value;
    }

    public enum SendTo { Server, ClientsAndHost }
    public class RpcAttribute : Attribute { public RpcAttribute(SendTo target) { } }

    public class NetworkObject : MonoBehaviour
    {
        public ulong NetworkObjectId { get; private set; }
        public void Spawn() => NetworkManager.Singleton.SpawnManager.SpawnedObjects[NetworkObjectId = ++NetworkManager.Singleton.LastId] = this;
        internal override void OnDestroyed() => NetworkManager.Singleton.SpawnManager.SpawnedObjects.Remove(NetworkObjectId);
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public NetworkManager NetworkManager => NetworkManager.Singleton;
        public bool IsHost => NetworkManager.IsHost;
        public ulong NetworkObjectId => GetComponent<NetworkObject>().NetworkObjectId;
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager Singleton { get; private set; }
        public NetworkManager() => Singleton = this;
        public GameObject PlayerPrefab { get; set; }
        public bool IsHost { get; private set; }
        public bool IsClient { get; private set; }
        public NetworkSpawnManager SpawnManager { get; } = new NetworkSpawnManager();
        public NetworkClient LocalClient { get; } = new NetworkClient();
        internal ulong LastId { get; set; }
        public event Action<ulong> OnClientConnectedCallback;

        /// <summary>
        /// Returns nothing in this stub, while Netcode's StartHost returns whether the host
        /// started.
        /// </summary>
        public void StartHost()
        {
            IsHost = IsClient = true;
            LocalClient.PlayerObject = Instantiate(PlayerPrefab).GetComponent<NetworkObject>();
            LocalClient.PlayerObject.Spawn();
            OnClientConnectedCallback?.Invoke(0);
        }

        // There is no other process for a client to reach here
        public void StartClient()
        {
            IsClient = true;
            var transport = GetComponent<Transports.UTP.UnityTransport>();
            print("Client started for " + transport.Address + ":" + transport.Port);
        }
    }

    public class NetworkSpawnManager { public Dictionary<ulong, NetworkObject> SpawnedObjects { get; } = new Dictionary<ulong, NetworkObject>(); }
    public class NetworkClient { public NetworkObject PlayerObject { get; internal set; } }
}

namespace Unity.Netcode.Transports.UTP
{
    public class UnityTransport : MonoBehaviour
    {
        public string Address { get; private set; } = "127.0.0.1";
        public ushort Port { get; private set; } = 7777;
        public void SetConnectionData(string address, ushort port) => (Address, Port) = (address, port);
    }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour { public string text { get; set; } = ""; }
    public class TMP_InputField : MonoBehaviour { public string text { get; set; } = ""; }
}
