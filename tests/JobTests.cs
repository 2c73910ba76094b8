/*
 * Drives the example scene through Program.Play as a player would and checks the returned screen
 * along with the stub network state. Each test that plays calls Scene.Load first, which clears the
 * shared static scene and makes a new NetworkManager. Spawn ids therefore restart at 1, and id 1
 * goes to the host's player. The last test checks InventoryItem on its own.
 */
using System;
using System.IO;
using Unity.Netcode;
using Unity.Netcode.Transports.UTP;
using Xunit;

public class JobTests
{
    // the loaded scene's first frame, then the player's lines; the last screen
    static string Play(params string[] lines)
    {
        var screen = Program.Play("");
        foreach (var line in lines) screen = Program.Play(line);
        return screen;
    }

    [Fact]
    public void HostingSpawnsTheLocalPlayer()
    {
        var game = Scene.Load();
        Assert.Equal("Shared Legal Money(0)\nShared Illegal Money(0)\nDay 0\nInventory: \nSpawned 1: Player at (0, 0, 0)\n", Play("host"));
        Assert.Equal(NetworkManager.Singleton.LocalClient.PlayerObject, game.LocalPlayerObject);
    }

    [Fact]
    public void JoiningGivesTheTransportTheTypedAddressAndPort()
    {
        Scene.Load();
        var transport = NetworkManager.Singleton.GetComponent<UnityTransport>();
        // The test expects a non-numeric port to leave the transport at its 7777 default.
        Play("address localhost", "port x");
        Assert.Equal(7777, transport.Port);
        Play("port 7778", "client");
        Assert.Equal("localhost:7778", transport.Address + ":" + transport.Port);
        Assert.True(NetworkManager.Singleton.IsClient);
    }

    [Fact]
    public void PlacingSpawnsTheKnownItemsWhereAsked()
    {
        Scene.Load();
        // Scene builds no Table prefab, so the test expects that line to spawn nothing. Ids 2 and
        // 3 go to the two known items.
        var screen = Play("host", "spawn 2 0 0 Basic Plant Pot", "spawn 0 1 4 WallBlock", "spawn 1 1 1 Table");
        Assert.EndsWith("Player at (0, 0, 0)\nSpawned 2: Basic Plant Pot at (2, 0, 0)\nSpawned 3: WallBlock at (0, 1, 4)\n", screen);
    }

    [Fact]
    public void PickingUpStacksTheDropsInReach()
    {
        Scene.Load();
        // The drop at (30, 0, 0) is expected to be out of reach: it shows no label, and it is the
        // only drop left after F.
        Assert.Contains("Day 0\nSeed[5X]\nSeed[2X]\nInventory: \n", Play("host", "drop 5 1 0 1 Seed", "drop 2 0 0 2 Seed", "drop 3 30 0 0 Seed", ""));
        Assert.EndsWith("Inventory: Seed x7\nSpawned 1: Player at (0, 0, 0)\nSpawned 4: WorldDropItem at (30, 0, 0)\n", Program.Play("f"));
    }

    [Fact]
    public void RemovingDespawnsAfterTheFrameAndReportsAnUnknownId()
    {
        Scene.Load();
        Assert.DoesNotContain("Spawned 2", Play("host", "spawn 0 0 4 WallBlock", "delete 2"));
        var output = new StringWriter();
        Console.SetOut(output);
        // The test expects a KeyNotFoundException to be written to standard output, not thrown out
        // of Play.
        Program.Play("delete 9");
        Assert.Contains("KeyNotFoundException", output.ToString());
    }

    [Fact]
    public void ConsumingTakesOnlyWhatIsHeldAndEmptiesTheSlot()
    {
        var item = new InventoryItem("Seed", 3);
        // The || evaluates Consume(4) only because CheckIfCanConsume(4) is false, and the quantity
        // must still be 3 afterward.
        Assert.False(item.CheckIfCanConsume(4) || item.Consume(4));
        Assert.Equal(3, item.GetQuantity());
        Assert.True(item.CheckIfCanConsume(3) && item.Consume(3));
        Assert.Equal("", item.GetName());
    }
}
