// Shared by the tests: a fresh game per test (its own data folder, server stand-in and engine state).
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
    // Ends the previous game and gives the next one an empty data folder (PlayerPrefs, saved files) and an empty
    // keychain: a fresh device.
    public static string Fresh()
    {
        Game.Shutdown();
        KeyChainBinding.DeleteKeyChainData();
        string dir = Path.Combine(Path.GetTempPath(), "houseflip-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Application.persistentDataPath = dir;
        return dir;
    }

    // A returning player (PlayerPrefs TutorialDone=1) on a fresh device starts the game: splash screen, game text and
    // bundles from the server, main menu, sign-in and the user's data, then the world map; returns once the Overworld
    // is set up and the start-up calls to the server are answered. Returns the player's account on the server.
    public static GameServer.Account StartToOverworld()
    {
        Fresh();
        PlayerPrefs.SetInt("TutorialDone", 1);
        Game.Boot();
        Assert.True(EngineHost.RunUntil(() => Game.InOverworld && !ManagerScript.S.ServerOutOfDate), "the game did not reach the world map; it is in " +
            UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        GameServer.Account account = Game.Server.Player(ManagerScript.S.PlayerPlayfabID);
        Assert.NotNull(account);
        return account;
    }
}
