// The editor's part: lays out in code the objects that the scripts look up or are given, as the inspector would set them.
using UnityEngine;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using TMPro;
using static System.Reflection.BindingFlags;

public static class Scene
{
    /// <summary>
    /// Each call starts from an empty world. The NetworkManager created here becomes
    /// NetworkManager.Singleton as soon as it is constructed, replacing the one from any earlier
    /// load.
    /// </summary>
    public static GameManager Load()
    {
        // Without this, objects from an earlier Load would stay in the scene, and Find could
        // return the old GameManager first.
        PlayerLoop.Clear();
        var player = Prefab("Player");
        // This reference points at the prefab's own child. Instantiate later maps it onto the
        // copy's child.
        player.AddComponent<PlayerScript>().Camera = Child(player, "Camera");
        var manager = new GameObject("NetworkManager");
        manager.AddComponent<NetworkManager>().PlayerPrefab = player;
        manager.AddComponent<UnityTransport>();
        var canvas = new GameObject("MainCanvas");
        canvas.AddComponent<InventoryManager>();

        var pot = Prefab("Basic Plant Pot").AddComponent<Item_GrowingPot>();
        (pot.itemName, pot.itemType) = ("Basic Plant Pot", Item.ItemType.GrowingPot);
        var drop = Prefab("WorldDropItem");
        // A prefab's child is inactive in the hierarchy along with its parent. Because of this,
        // Program's screen lists only the labels of spawned copies.
        Set(drop.AddComponent<InteractBlock>(), "InteractText", Child(drop, "InteractText", typeof(TMP_Text)));

        var game = new GameObject("GameManager");
        game.AddComponent<NetworkObject>();
        var gameManager = game.AddComponent<GameManager>();
        gameManager.NetworkManagerGameObject = manager;
        gameManager.AddressInputField = Child(canvas, "Address", typeof(TMP_InputField));
        gameManager.PortInputField = Child(canvas, "Port", typeof(TMP_InputField));
        Set(gameManager, "GameInfoText", Child(canvas, "GameInfo", typeof(TMP_Text)).GetComponent<TMP_Text>());
        Set(gameManager, "GrowPotPrefab", pot.GetComponent<NetworkObject>());
        Set(gameManager, "WallBlockPrefab", Prefab("WallBlock").GetComponent<NetworkObject>());
        Set(gameManager, "WorldDropItem", drop.GetComponent<NetworkObject>());
        return gameManager;
    }

    static GameObject Prefab(string name)
    {   // inactive outside play
        var prefab = new GameObject(name);
        prefab.SetActive(false);
        // Every prefab carries a NetworkObject, and GameManager's prefab fields hold that
        // component.
        prefab.AddComponent<NetworkObject>();
        return prefab;
    }

    /// <summary>
    /// The extra components are added after the Transform that the GameObject constructor puts at
    /// index 0, and GetComponent on the child finds them.
    /// </summary>
    static GameObject Child(GameObject parent, string name, params System.Type[] components)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform);
        foreach (var type in components) child.AddComponent(type);
        return child;
    }

    // a private [SerializeField] field, as the engine's loader sets it
    static void Set(object script, string field, object value) => script.GetType().GetField(field, Instance | NonPublic).SetValue(script, value);
}
