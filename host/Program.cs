// The example that does the engine's part: it starts the game's server stand-in, builds the objects each
// scene holds, loads the first scene and runs frames, as Unity's player would.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        Game.Boot();
        EngineHost.Run(30);
        Debug.Log("[host] " + SceneManager.GetActiveScene().name + " ran " + Time.frameCount + " frames");
        Game.Shutdown();
        return 0;
    }
}
