// What the Overworld scene holds: the camera looking down on the world map (the map itself is the bundle's
// WorldMap, registered in BundleAssets.cs), with the camera manager and the rigidbody its touch-stop reads;
// OverworldManagerScript with its debug zoom label; OverworldInterfaceScript, fed the EasyTouch gestures as the scene's
// gesture triggers do (a tap picks a city or a magnolia tree); and the object the collection icons go under.
using System;
using HedgehogTeam.EasyTouch;
using UnityEngine;

public static partial class Scenes
{
    static void Build_Overworld()
    {
        GameObject camera = SceneKit.MainCamera();
        SceneKit.Add<Rigidbody>(camera).useGravity = false;
        SceneKit.Add<CameraManagerScript>(camera);
        camera.transform.position = new Vector3(0f, 400f, 0f);
        camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);

        GameObject overworld = SceneKit.Path((Transform)null, "OverworldManager");
        SceneKit.At<HFTextUIHelper>(overworld, "Debug/Text");
        overworld.AddComponent<OverworldManagerScript>();
        OverworldInterfaceScript input = overworld.AddComponent<OverworldInterfaceScript>();
        void On(Action<EasyTouch.GestureHandler> add, Action<Gesture> handler) { add(g => { if (input) handler(g); }); }
        On(h => EasyTouch.On_TouchStart += h, input.FingerTouchStart);
        On(h => EasyTouch.On_SimpleTap += h, input.SimpleTap);
        On(h => EasyTouch.On_Drag += h, input.Drag);
        On(h => EasyTouch.On_Swipe += h, input.Swipe);
        On(h => EasyTouch.On_Pinch += h, input.Pinch);
        SceneKit.Path((Transform)null, "CollectionIconManager");
    }

    // The magnolia tree of a world-map city (its child "Collectible_Tree", as OverworldManagerScript reads it): the tap
    // target (tag SpecialStructure, above the city's own collider) with MagnoliaTreeOverworldCollectScript, and the tree
    // model under it with the leaf and beam effects the script switches.
    static GameObject WorldMapTree(GameObject city)
    {
        GameObject tree = SceneKit.Path(city, "Collectible_Tree");
        tree.transform.localPosition = new Vector3(10f, 10f, -1f);
        tree.tag = "SpecialStructure";
        BoxCollider box = tree.AddComponent<BoxCollider>();
        box.size = new Vector3(6f, 6f, 1f);
        box.center = new Vector3(0f, 0f, -1f);
        tree.AddComponent<MagnoliaTreeOverworldCollectScript>();
        SceneKit.Path(tree, "Collectible_Tree/FX_Leaf_1");
        SceneKit.Path(tree, "Collectible_Tree/FX_Tree_BeamGlow_1");
        return tree;
    }
}
