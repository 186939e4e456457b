// The example that does the engine's part: it starts the game's server stand-in, builds the objects each scene holds,
// loads the first scene and runs frames, as Unity's player would, until the world map is set up (or the first-run
// tutorial is reached), printing each step the game takes; then the player's currencies and level, from the game's state.
// A returning player by default: the host marks the tutorial done in PlayerPrefs (TutorialDone=1, what the device of a
// player who finished it holds). --first-run leaves PlayerPrefs as they are: on a fresh data folder the game then goes
// to the first-run tutorial (DedicatedTutorial). --verbose also prints the game's own log. The server stand-in keeps its
// accounts in server-state.json beside PlayerPrefs, so a second run signs in to the same account and loads its saved data.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const int MaxFrames = 3000;     // 100 s of game clock; a run takes about a hundred frames

    public static int Main(string[] args)
    {
        bool firstRun = args.Contains("--first-run");
        Debug.Verbose = args.Contains("--verbose");
        if (!firstRun) PlayerPrefs.SetInt("TutorialDone", 1);
        Game.Boot(serverStateFile: System.IO.Path.Combine(Application.persistentDataPath, "server-state.json"));

        var steps = new (string text, Func<bool> done)[]
        {
            ("scene SplashScreen", () => true),
            ("game text loaded from the server", () => GameTextManager._instance != null && GameTextManager._instance.TextLoaded),
            ("scene DedicatedTutorial (first run)", () => Scene("DedicatedTutorial")),
            ("scene MainMenu", () => Scene("MainMenu")),
            ("asset bundles downloaded", () => AssetBundleLoader.S != null && AssetBundleLoader.S.downloadsComplete),
            ("signed in on this device", () => ManagerScript.S != null && ManagerScript.S.PlayerPlayfabID != string.Empty),
            ("user data loaded", () => ManagerScript.S != null && ManagerScript.S.setupComplete),
            ("start gate open", () => ManagerScript.S != null && ManagerScript.S.Starting),
            ("scene Overworld: world map set up", () => Game.InOverworld),
        };
        int next = 0;
        bool reached = EngineHost.RunUntil(() =>
        {
            for (int i = next; i < steps.Length; i++)
                if (steps[i].done())
                {
                    Console.WriteLine("[host] frame " + Time.frameCount + ": " + steps[i].text + (i == 5 ? " as player " + ManagerScript.S.PlayerPlayfabID : ""));
                    next = i + 1;
                }
            return Game.InOverworld || Scene("DedicatedTutorial");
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
