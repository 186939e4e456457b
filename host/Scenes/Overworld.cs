// What the Overworld scene holds: the camera looking down on the world map (the map itself is the bundle's
// WorldMap, registered in BundleAssets.cs), OverworldManagerScript with its debug zoom label, and the object the
// collection icons go under.
using UnityEngine;

public static partial class Scenes
{
    static void Build_Overworld()
    {
        GameObject camera = SceneKit.Path((Transform)null, "Main Camera");
        camera.tag = "MainCamera";
        SceneKit.Add<Camera>(camera);
        camera.transform.position = new Vector3(0f, 400f, 0f);
        camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);

        GameObject overworld = SceneKit.Path((Transform)null, "OverworldManager");
        SceneKit.At<HFTextUIHelper>(overworld, "Debug/Text");
        overworld.AddComponent<OverworldManagerScript>();
        SceneKit.Path((Transform)null, "CollectionIconManager");
    }
}
