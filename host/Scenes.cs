// The scenes the host builds: each registers what the scene holds.
using UnityEngine;

public static partial class Scenes
{
    public static void RegisterAll()
    {
        EngineHost.RegisterScene("SplashScreen", SplashScreen);
    }

    static void SplashScreen()
    {
        SceneKit.Path((Transform)null, "Main Camera").tag = "MainCamera";
        SceneKit.At<Camera>("Main Camera");
    }
}
