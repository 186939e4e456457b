// The scenes the host builds. Each scene is a method Build_<SceneName> (in host/Scenes/), which creates the
// objects the scene holds; each method Register_<Area> registers the prefabs and bundle assets an area
// loads (Resources.Register, AssetBundle.RegisterAsset). RegisterAll finds and registers them all.
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    public static void RegisterAll()
    {
        foreach (MethodInfo m in typeof(Scenes).GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public))
        {
            if (m.Name.StartsWith("Build_"))
                EngineHost.RegisterScene(m.Name.Substring(6), () => m.Invoke(null, null));
            else if (m.Name.StartsWith("Register_"))
                m.Invoke(null, null);
        }
    }
}
