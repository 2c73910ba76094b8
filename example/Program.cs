// The player's part: each line of standard input is an action, then a frame runs and the screen is written.
using System;
using System.Linq;
using UnityEngine;
using Unity.Netcode;
using TMPro;

public static class Program
{
    public static void Main()
    {
        Scene.Load();
        // Runs the first frame with no action, so each script's Start has been called before the
        // first input line is read; that frame's screen is not printed.
        Play("");
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine("> " + line);
            Console.Write(Play(line));
        }
    }

    public static string Play(string line)
    {
        // Looked up on each call because Scene.Load can build a fresh scene between calls, and
        // Find returns only an active object.
        var game = GameObject.Find("GameManager").GetComponent<GameManager>();
        var words = line.Split(' ');
        // For "spawn 2 0 0 Basic Plant Pot", Rest(4) rejoins words 4 onward into "Basic Plant
        // Pot", and At(1) reads words 1 to 3 as (2, 0, 0).
        string Rest(int from) => string.Join(" ", words.Skip(from));
        Vector3 At(int from) => new Vector3(float.Parse(words[from]), float.Parse(words[from + 1]), float.Parse(words[from + 2]));
        // An empty or unknown first word matches no case, so such a line only runs a frame.
        switch (words[0])
        {
            case "host": game.HostButton(); break;
            case "client": game.ClientButton(); break;
            case "address": case "port":
                (words[0] == "address" ? game.AddressInputField : game.PortInputField).GetComponent<TMP_InputField>().text = Rest(1);
                game.OnValueChanged();
                break;
            case "spawn": game.InvokeSpawnItem(Rest(4), At(1)); break;
            // For "drop 5 1 0 1 Seed", the 5 comes from words[1], the position (1, 0, 1) from
            // words 2 to 4, and the name from word 5 onward.
            case "drop": game.SpawnWorldDropItemRpc("WorldDropItem", int.Parse(words[1]), Rest(5), At(2)); break;
            case "delete": game.DeleteNetworkObjectRpc(ulong.Parse(words[1])); break;
        }
        // F is held down during this frame only when the whole line is "f".
        PlayerLoop.RunFrame(line == "f" ? new[] { KeyCode.F } : new KeyCode[0]);

        var screen = GameObject.Find("GameInfo").GetComponent<TMP_Text>().text;
        foreach (var text in GameObject.FindObjectsOfType<TMP_Text>().Where(t => t.gameObject.name == "InteractText")) screen += text.text + "\n";
        screen += "Inventory: " + string.Join(", ", GameObject.Find("MainCanvas").GetComponent<InventoryManager>().Items.Select(i => i.GetName() + " x" + i.GetQuantity())) + "\n";
        foreach (var (id, spawned) in NetworkManager.Singleton.SpawnManager.SpawnedObjects) screen += "Spawned " + id + ": " + spawned.gameObject.name + " at " + spawned.transform.position + "\n";
        return screen;
    }
}
