// The example that does the engine's part: it builds the objects each scene holds, loads the first scene
// and runs frames, as Unity's player would.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        EngineHost.RegisterScene("SplashScreen", () => new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>());
        SceneManager.LoadScene("SplashScreen");
        EngineHost.Run(30);
        Debug.Log("[host] " + SceneManager.GetActiveScene().name + " ran " + Time.frameCount + " frames");
        return 0;
    }
}
