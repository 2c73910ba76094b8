/*
 * Runs the networked session with Unity Netcode: UI buttons start a client or host, the input
 * fields set the transport address and port, and server-written network variables hold the shared
 * money and day count, which Update rebuilds into the info text each frame. Clients call server
 * RPCs to spawn prefabs by name or destroy spawned objects by ID. A clients-and-host RPC writes an
 * item name and quantity into an InteractBlock. The host re-sends every block's contents whenever
 * a client connects. Start must run first, because it fetches NManager and subscribes the connect
 * callback.
 */
using UnityEngine;
using Unity.Netcode;
using UnityEngine.UI;
using TMPro;

public class GameManager : NetworkBehaviour
{
    public NetworkObject LocalPlayerObject;

    public GameObject NetworkManagerGameObject;
    NetworkManager NManager;
    NetworkObject NetObject;

    /// <summary>
    /// Everyone can read these but only the server can write them, so clients only ever display the
    /// values the host sets.
    /// </summary>
    public NetworkVariable<int> SharedLegalMoney = new NetworkVariable<int>(value: 0, readPerm: NetworkVariableReadPermission.Everyone, writePerm: NetworkVariableWritePermission.Server);
    public NetworkVariable<int> SharedIllegalMoney = new NetworkVariable<int>(value: 0, readPerm: NetworkVariableReadPermission.Everyone, writePerm: NetworkVariableWritePermission.Server);
    public NetworkVariable<int> DayNumber = new NetworkVariable<int>(value: 0, readPerm: NetworkVariableReadPermission.Everyone, writePerm: NetworkVariableWritePermission.Server);

    public void ClientButton()
    {
        // NManager is assigned in Start, so a press before Start runs does nothing.
        if(NManager != null)
        {
            NManager.StartClient();
        }
    }

    public void HostButton()
    {
        if (NManager != null)
        {
            NManager.StartHost();
        }
    }

    //Set up Server Data
    void Start()
    {
        // The writes are limited to the host because write permission is server-only.
        if(IsHost)
        {
            SharedLegalMoney.Value = 0;
            SharedIllegalMoney.Value = 0;
            DayNumber.Value = 0;
        }
        NManager = NetworkManagerGameObject.GetComponent<NetworkManager>();
        NetObject = GetComponent<NetworkObject>();
        // Every later client connection invokes SendInteractBlocks with that client's ID.
        NManager.OnClientConnectedCallback += SendInteractBlocks;
    }

    //Resend each world item to a client that joins after its one-shot update
    void SendInteractBlocks(ulong ClientID)
    {
        // Only the host broadcasts. The RPC goes to all clients and the host, so every peer, not
        // just the newcomer, receives every block's current values again.
        if (!IsHost) { return; }
        foreach (InteractBlock Block in FindObjectsOfType<InteractBlock>())
        {
            // For example, a block holding 4 of an item sends its network ID, that item's name and
            // 4.
            UpdateInteractBlockRpc(Block.NetworkObjectId, Block.TheStoredItem.GetName(), Block.TheStoredItem.GetQuantity());
        }
    }

    //Reference Inputs
    public GameObject AddressInputField;
    public GameObject PortInputField;
    string AddressInput = "";
    string PortInput = "";
    //Set up Client Call Location on Input 
    public void OnValueChanged()
    {
        AddressInput = AddressInputField.GetComponent<TMP_InputField>().text;
        PortInput = PortInputField.GetComponent<TMP_InputField>().text;
        // TryParse rejects text that is not a number from 0 to 65535, such as "70000". The
        // transport then keeps its previous data, and the address is applied only together with a
        // valid port.
        if (ushort.TryParse(PortInput, out ushort port))
        {
            NetworkManagerGameObject.GetComponent<Unity.Netcode.Transports.UTP.UnityTransport>().SetConnectionData(AddressInput, port);
        }
    }

    [Header("Prefabs")]
    [SerializeField] NetworkObject GrowPotPrefab;
    [SerializeField] NetworkObject WallBlockPrefab;
    [Space]
    [SerializeField] NetworkObject WorldDropItem;

    /// <summary>
    /// Any peer can call this, but it executes on the server, which spawns the object and
    /// replicates it to every client.
    /// </summary>
    [Rpc(SendTo.Server)]
    public void SpawnItemRpc(string Item, Vector3 Position)
    {   //Spawn and Despawn Objects
        print("Creating " + Item + " At " + Position);
        // Names must match exactly; any other string only prints the log line.
        if(Item == "Basic Plant Pot")
        {
            if(GrowPotPrefab != null)   //Checks to see if GrowPotPrefab has been assigned
            {
                NetworkObject newNetworkObject = Instantiate(GrowPotPrefab);
                newNetworkObject.transform.position = Position;
                // The position is set before Spawn so the spawn data sent to clients already
                // carries it.
                newNetworkObject.Spawn();
            }
        }
        if (Item == "WallBlock")
        {
            if (WallBlockPrefab != null)   //Checks to see if WallBlockPrefab has been assigned
            {
                NetworkObject newNetworkObject = Instantiate(WallBlockPrefab);
                newNetworkObject.transform.position = Position;
                newNetworkObject.Spawn();
            }
        }
    }
    [Rpc(SendTo.Server)]
    public void DeleteNetworkObjectRpc(ulong NetObjectID)
    {
        print("Destroying NetObject: " + NetObjectID);
        // An ID that is not in SpawnedObjects throws KeyNotFoundException, for example when two
        // requests target the same object. The exception is printed rather than propagated.
        try
        {
            Destroy(NetworkManager.SpawnManager.SpawnedObjects[NetObjectID].gameObject);
            Destroy(NetworkManager.SpawnManager.SpawnedObjects[NetObjectID]);
        } catch (System.Exception e)
        {
            print(e);
        }
    }
    /// <summary>
    /// Runs on every client and on the host. Indexing SpawnedObjects throws on any peer that has
    /// not spawned that ID.
    /// </summary>
    [Rpc(SendTo.ClientsAndHost)]
    public void UpdateInteractBlockRpc(ulong NetObjectID, string Type, int Quantity)
    {
        NetworkManager.SpawnManager.SpawnedObjects[NetObjectID].GetComponent<InteractBlock>().TheStoredItem.SetName(Type);
        NetworkManager.SpawnManager.SpawnedObjects[NetObjectID].GetComponent<InteractBlock>().TheStoredItem.SetQuantity(Quantity);
    }

    [Rpc(SendTo.Server)]
    public void SpawnWorldDropItemRpc(string Item, int Quantity, string Type, Vector3 Position)
    { //Spawn and Despawn Objects
        print("Creating " + Item + " At " + Position);
        if (Item == "WorldDropItem")
        {
            if(WorldDropItem != null)
            {
                NetworkObject newNetworkObject = Instantiate(WorldDropItem);
                newNetworkObject.transform.position = Position;
                newNetworkObject.Spawn();
                // Sent right after Spawn so every peer overwrites the prefab's inspector values
                // with this name and quantity. Nothing spawns unless Item is exactly
                // "WorldDropItem".
                UpdateInteractBlockRpc(newNetworkObject.NetworkObjectId, Type, Quantity);
            }
        }
    }

    /// <summary>
    /// A plain method, callable where an RPC cannot be hooked directly, that forwards to the server
    /// RPC.
    /// </summary>
    public void InvokeSpawnItem(string Item, Vector3 Position)
    {
        SpawnItemRpc(Item, Position);
    }

    [SerializeField] GameObject TheFloorItems;
    [SerializeField] TMP_Text GameInfoText;

    // Update is called once per frame
    void Update()
    {
        // Rebuilt from scratch each frame, for example "Shared Legal Money(5)\nShared Illegal
        // Money(0)\nDay 2\n".
        string GameInfoString = "";
        if (SharedLegalMoney != null)   //Display shared legal money
        {
            GameInfoString = "Shared Legal Money(" + SharedLegalMoney.Value + ")\n";
        }
        if (SharedIllegalMoney != null)   //Display shared illegal money
        {
            GameInfoString = GameInfoString + "Shared Illegal Money(" + SharedIllegalMoney.Value + ")\n";
        }
        if (DayNumber != null)   //Display server days
        {
            GameInfoString = GameInfoString + "Day " + DayNumber.Value + "\n";
        }
        GameInfoText.text = GameInfoString;

        // Polled every frame until the local client has a player object, then cached.
        // InteractBlock reads this field to find the player.
        if(LocalPlayerObject == null && NManager != null)
        {
            LocalPlayerObject = NManager.LocalClient.PlayerObject;
        }
    }
}
