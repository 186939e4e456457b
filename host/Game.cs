// Starts the game as Unity's player would: the game's server stand-in on this machine, the scenes the
// host builds, and the first scene.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Game
{
    public static GameServer Server;

    // Starts the server stand-in and points the game at it, registers the scenes and loads SplashScreen.
    // serverStateFile: where the server keeps its accounts between runs (null: in memory only).
    public static void Boot(string dataPath = null, string serverStateFile = null)
    {
        if (dataPath != null) Application.persistentDataPath = dataPath;
        Server = GameServer.Start(stateFile: serverStateFile);
        Environment.SetEnvironmentVariable("HOUSEFLIP_SERVER", Server.Url);
        Scenes.RegisterAll();
        SceneManager.LoadScene("SplashScreen");
    }

    // Launches the game again on this device: the engine's objects go, the server (its accounts) and the data folder stay.
    public static void Restart()
    {
        EngineHost.Reset();
        SceneManager.LoadScene("SplashScreen");
    }

    // The world map is up: the Overworld scene is loaded and OverworldManagerScript has set it up (its Start ran).
    public static bool InOverworld
    {
        get
        {
            OverworldManagerScript overworld = OverworldManagerScript.S;
            return SceneManager.GetActiveScene().name == "Overworld" && overworld != null && overworld.CollectionIconManager != null;
        }
    }

    public static void Shutdown()
    {
        EngineHost.Reset();
        Server?.Stop();
        Server = null;
    }
}
