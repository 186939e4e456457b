// Shared by the tests: a fresh game per test (its own data folder, server stand-in and engine state).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
    // The exceptions the game's scripts throw (the engine logs them, as Unity does): a test clears it before the steps it checks.
    public static readonly List<string> Thrown = new List<string>();
    static TestGame() { Application.logMessageReceived += (text, stack, type) => { if (type == LogType.Exception) Thrown.Add(text); }; }

    // Ends the previous game and gives the next one an empty data folder (PlayerPrefs, saved files) and an empty
    // keychain: a fresh device.
    public static string Fresh()
    {
        Game.Shutdown();
        SystemInfo.deviceUniqueIdentifier = ThisDevice;
        return NewDevice();
    }

    static readonly string ThisDevice = SystemInfo.deviceUniqueIdentifier;
    static string NewDevice()
    {
        KeyChainBinding.DeleteKeyChainData();
        string dir = Path.Combine(Path.GetTempPath(), "houseflip-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Application.persistentDataPath = dir;
        return dir;
    }

    // The game launched on another device (udid) of a returning player, with the same server: it signs in as the
    // device's player and goes to the world map.
    public static void OnDevice(string udid)
    {
        NewDevice();
        SystemInfo.deviceUniqueIdentifier = udid;
        PlayerPrefs.SetInt("TutorialDone", 1);
        Game.Restart();
        Assert.True(EngineHost.RunUntil(() => Game.InOverworld && !ManagerScript.S.ServerOutOfDate));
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

    // An owned house of Oak Ridge (neighborhood 1), as the HUD's button enters it (ManagerUIScript.QuickGoto): the house's generated
    // state is the player's.
    public static void EnterOwnedHouse(int house)
    {
        ManagerScript m = ManagerScript.S;
        if (m.SaveState.HouseOwned.x < 0) m.SaveState = m.HouseManagerSetupStartingHouseRenovations(1, house);
        m.Owned = true;
        ManagerUIScript.S.QuickGoto(1, house, false);
        Assert.True(EngineHost.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "House" && GameManagerScript.S.doneLoading));
        EngineHost.Run(5);
    }

    // Into a room as the checklist's cards go (GameManagerScript.DirectToRoom).
    public static void GotoRoom(int room)
    {
        GameUIScript.S.CurrentRoom = room;
        GameManagerScript.S.DirectToRoom();
        Assert.True(EngineHost.RunUntil(() => !CameraManagerScript.S.IsAutoMove));
        EngineHost.Run(2);
    }

    // In the kitchen the player taps what is at a point (a wall, the floor, the cabinets) and picks its style down to the colour.
    public static GameSelectionUIScript PickInKitchen(Vector3 at)
    {
        EnterOwnedHouse(3);
        GotoRoom(1);
        GameManagerScript.S.Click(Camera.main.WorldToScreenPoint(at));
        EngineHost.Run(10);
        return PickToColour();
    }

    // In the renovation selection the player picks each level's first card (collection, material): the colour card and the
    // confirm button come up.
    public static GameSelectionUIScript PickToColour()
    {
        GameSelectionUIScript selection = GameUIScript.S.gameSelectionUIScript;
        Assert.True(GameUIScript.S.GameSelectionUIActive());
        while (selection.Level != GameSelectionUIScript.RenovationUILevel.Color)
        {
            GameSelectionUIScript.RenovationUILevel level = selection.Level;
            selection.renoSelectionList.GetComponentInChildren<SelectionButtonScript>().ClickButton();
            Assert.True(EngineHost.RunUntil(() => selection.Level != level && !GameUIScript.S.GameSelectionAnimating()));
        }
        Assert.True(EngineHost.RunUntil(() => selection.confirmRenoButton.interactable));
        return selection;
    }

    // Points of the kitchen: a wall, the floor, the cabinets.
    public static readonly Vector3 KitchenWall = new Vector3(3f, 1f, 2f), KitchenFloor = new Vector3(0.5f, 0.05f, 0.5f), KitchenCabinets = new Vector3(1f, 0.5f, 3f);
}
