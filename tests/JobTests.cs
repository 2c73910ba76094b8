using Unity.Netcode;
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
}
