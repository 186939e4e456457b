// What the SplashScreen scene holds.
using UnityEngine;

public static partial class Scenes
{
    static void Build_SplashScreen()
    {
        SceneKit.Path((Transform)null, "Main Camera").tag = "MainCamera";
        SceneKit.At<Camera>("Main Camera");
    }
}
