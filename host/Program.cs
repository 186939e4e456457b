// The example that does the engine's part: it starts the game's server stand-in, builds the objects each scene holds,
// loads the first scene and runs frames, as Unity's player would, until the world map is set up, printing each step the
// game takes; then the player's currencies and level, from the game's state. On a first run (PlayerPrefs TutorialDone
// unset) the game goes to the first-run tutorial: the host plays it through (TutorialPlayer, a tap a frame), and the
// tutorial hands on to the main menu. --verbose also prints the game's own log. The server stand-in keeps its accounts
// in server-state.json beside PlayerPrefs, so a second run signs in to the same account and loads its saved data.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const int MaxFrames = 20000;    // 11 min of game clock; a returning player takes about a hundred frames, a first run a few thousand

    public static int Main(string[] args)
    {
        Debug.Verbose = args.Contains("--verbose");
        Game.Boot(serverStateFile: System.IO.Path.Combine(Application.persistentDataPath, "server-state.json"));

        bool tutorial = false;
        var steps = new (string text, Func<bool> done)[]
        {
            ("scene SplashScreen", () => true),
            ("game text loaded from the server", () => GameTextManager._instance != null && GameTextManager._instance.TextLoaded),
            ("scene DedicatedTutorial (first run): the host plays the tutorial", () => Scene("DedicatedTutorial")),
            ("tutorial done", () => tutorial && PlayerPrefs.GetInt("TutorialDone") == 1),
            ("scene MainMenu", () => Scene("MainMenu")),
            ("asset bundles downloaded", () => AssetBundleLoader.S != null && AssetBundleLoader.S.downloadsComplete),
            ("signed in on this device", () => ManagerScript.S != null && ManagerScript.S.PlayerPlayfabID != string.Empty),
            ("user data loaded", () => ManagerScript.S != null && ManagerScript.S.setupComplete),
            ("start gate open", () => ManagerScript.S != null && ManagerScript.S.Starting),
            ("scene Overworld: world map set up", () => Game.InOverworld),
        };
        var shown = new bool[steps.Length];
        bool reached = EngineHost.RunUntil(() =>
        {
            for (int i = 0; i < steps.Length; i++)
                if (!shown[i] && steps[i].done())
                {
                    Console.WriteLine("[host] frame " + Time.frameCount + ": " + steps[i].text + (steps[i].text.StartsWith("signed in") ? " as player " + ManagerScript.S.PlayerPlayfabID : ""));
                    shown[i] = true;
                }
            if (Scene("DedicatedTutorial")) { tutorial = true; TutorialPlayer.Move(); }
            return Game.InOverworld;
        }, MaxFrames);

        if (Game.InOverworld)
        {
            ManagerScript m = ManagerScript.S;
            Console.WriteLine("[host] capital " + m.CapitalCurrency + ", hearts " + m.Blood + ", elbow grease " + m.Sweat + "/" + m.MaxSweat +
                ", city level " + m.NeighborhoodLvl + ", house level " + m.HouseLvl);
        }
        else if (!reached)
        {
            Console.WriteLine("[host] stopped in scene " + SceneManager.GetActiveScene().name + " after " + MaxFrames + " frames");
        }
        Game.Shutdown();
        return reached ? 0 : 1;
    }

    static bool Scene(string name) { return SceneManager.GetActiveScene().name == name; }
}
