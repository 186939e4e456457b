// What the BuildTool scene holds, the level designer's house-template editor: the tool services (ToolServices: the
// persistent ManagerScript with inGame off, which signs in to nothing, loads the asset bundles from the server and keeps
// templates as files under ManagerScript.SAVE_TEMPLATE_FOLDER_PATH; the game text and bundle address it needs when the
// scene is opened on its own; camera, event system, mouse input), the grid (GridSystemScript: a ground collider the
// mouse ray hits, masks skipping the Ignore Raycast layer that a held object is put on) and the tool's canvas
// (MainUIScript and its panels, at the child indices and names their Awake/Start read; panels are built before
// MainUIScript so their Start runs before it hides them). Register_BuildTool registers the prefabs the tool loads.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using URLConfig;

public static partial class Scenes
{
    static void Build_BuildTool()
    {
        ToolServices(UserInterfaceScript.DevTool.house);

        GameObject gridRoot = SceneKit.Path((Transform)null, "GridSystem");
        GridSystemScript grid = gridRoot.AddComponent<GridSystemScript>();
        grid.gridPlane = SceneKit.Path(gridRoot, "GridPlane");
        grid.gridPlane.AddComponent<MeshRenderer>();
        grid.grid = SceneKit.Path(gridRoot, "Grid");
        grid.grid.transform.position = new Vector3(0f, 1f, 0f);
        BoxCollider ground = grid.grid.AddComponent<BoxCollider>();
        ground.center = new Vector3(50f, 0f, 50f);
        ground.size = new Vector3(100f, 0.1f, 100f);
        LayerMask rayable = ~(1 << 2);
        grid.mask = grid.placingMask = grid.wallingMask = grid.previewWaypointingMask = grid.waypointingMask = rayable;
        grid.markingMask = grid.deleteMask = grid.detectWalls = grid.detectMarkers = rayable;

        GameObject canvas = SceneKit.Path((Transform)null, "Canvas");
        canvas.AddComponent<Canvas>();
        GameObject tools = SceneKit.Path(canvas, "ToolsPlacement");                                       // 0
        GameObject placement = SceneKit.Path(tools, "Placement");
        SceneKit.At<Text>(placement, "Text");
        SceneKit.At<Dropdown>(placement, "BreakableWallSet");
        SceneKit.At<BreakableWallSetDropdownScript>(placement, "BreakableWallSet");
        SceneKit.At<InputField>(placement, "InputField");
        SceneKit.At<LotPriceUIScript>(placement, "InputField");
        SceneKit.Path(tools, "Selection/List");
        SceneKit.At<SelectionUIScript>(tools, "Selection");
        GameObject collections = SceneKit.Path(tools, "Collections");
        SceneKit.Path(collections, "Label");
        SceneKit.At<Text>(collections, "Room/Text");
        foreach (string button in new[] { "Set", "EditSet", "Collection", "EditCollection", "NewCollection", "DelCollection" })
        {
            SceneKit.At<Button>(collections, button);
            SceneKit.At<Text>(collections, button + "/Text");
        }
        SceneKit.Path(tools, "SelectionBox/List");
        SceneKit.At<SelectionBoxUIScript>(tools, "SelectionBox");

        Type T = typeof(Text), IF = typeof(InputField), DD = typeof(Dropdown);
        Panel(canvas, "SaveLoad", T, null, null, IF, IF, null, IF, IF, null, null, IF).AddComponent<SaveLoadUIScript>();   // 1
        SceneKit.Path(canvas, "SaveLoad/1/List");
        RoomToolUIScript roomTool = Panel(canvas, "RoomTool", DD, IF, IF).AddComponent<RoomToolUIScript>();      // 2
        SceneKit.At<Button>(roomTool.gameObject, "Accept").onClick.AddListener(roomTool.Accept);
        SceneKit.At<Button>(roomTool.gameObject, "Delete").onClick.AddListener(roomTool.Delete);
        Panel(canvas, "CollectionTool", null, null, null, null, IF, null, IF, null, IF, null, DD, null, IF, null, IF, IF)
            .AddComponent<CollectionToolUIScript>();                                                           // 3
        SceneKit.Path(canvas, "CollectionTool/1/List");
        Panel(canvas, "EditCollectionTool", null, null, IF, null, IF, null, IF, null, DD, null, IF, null, IF, IF, typeof(Button))
            .AddComponent<EditCollectionToolUIScript>();                                                       // 4
        Panel(canvas, "SetTool", null, null, null, IF).AddComponent<SetToolUIScript>();                        // 5
        SceneKit.Path(canvas, "SetTool/1/List");
        Panel(SceneKit.Path(canvas, "Confirm"), "Box", T, T);                                                  // 6
        SceneKit.At<ConfirmUIScript>(canvas, "Confirm");
        Panel(SceneKit.Path(canvas, "SetSize"), "Box", T, T, DD).transform.GetChild(2).GetComponent<Dropdown>()  // 7
            .AddOptions(new System.Collections.Generic.List<string> { "2x2", "2x3", "2x4", "2x5" });
        SceneKit.At<SetSizeUIScript>(canvas, "SetSize");
        RoomSetsUIScript roomSets = SceneKit.At<RoomSetsUIScript>(canvas, "RoomSets");                         // 8
        roomSets.content = SceneKit.Path(canvas, "RoomSets/Content");
        roomSets.accept = SceneKit.At<Button>(canvas, "RoomSets/Accept");
        Selector<TourCameraSelectorUIScript>(canvas, "TourCameraSelector", "Waypoint", "View", "Fly through", "Move", "Reorder", "Delete");   // 9
        Selector<PreviewCameraSelectorUIScript>(canvas, "PreviewCameraSelector", "Preview", "View", "Move", "Reset");                          // 10
        Selector<PropSelectorUIScript>(canvas, "PropSelector", "Prop");                                                                        // 11
        Selector<WallRoomSelectorUIScript>(canvas, "WallRoomSelector", "Wall", "Move", "Side 0", "Side 1", "Side 2", "Side 3", "Breakable ID"); // 12
        Panel(SceneKit.Path(canvas, "SelectRoom"), "Box", T, T, DD, IF);                                       // 13
        SceneKit.At<WallRoomSelectionUIScript>(canvas, "SelectRoom");
        Panel(canvas, "CameraSetup", typeof(Button), IF).AddComponent<CameraSetupScript>();                    // 14
        Panel(SceneKit.Path(canvas, "ReorderCamera"), "Box", T, T, DD);                                        // 15
        SceneKit.At<WaypointReorderUIScript>(canvas, "ReorderCamera");
        RebuildCollectionsUIScript rebuild = SceneKit.At<RebuildCollectionsUIScript>(canvas, "RebuildCollections");  // 16
        rebuild.content = SceneKit.Path(canvas, "RebuildCollections/Content");
        rebuild.accept = SceneKit.At<Button>(canvas, "RebuildCollections/Accept");
        ErrorText(canvas);                                                                                     // 17
        canvas.AddComponent<MainUIScript>();
    }

    // The services both tools and the offer simulator hold: camera, event system, the tool's mouse input, and the manager with
    // inGame off (with the game text and bundle address it reads the bundles' URL from; when the game was started from
    // SplashScreen these are already there, and the duplicates remove themselves).
    static void ToolServices(UserInterfaceScript.DevTool? tool)
    {
        GameObject camera = SceneKit.MainCamera();
        camera.transform.position = new Vector3(10f, 30f, 10f);
        camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        camera.AddComponent<CameraManagerScript>();
        SceneKit.At<EventSystem>("EventSystem");
        SceneKit.At<GameTextManager>("GameTextManager");
        SceneKit.At<AssetBundleInfo>("AssetBundleInfo");
        SceneKit.At<ManagerScript>("Manager").inGame = false;
        if (tool != null) SceneKit.At<UserInterfaceScript>("UserInterface").devTool = tool.Value;
    }

    // A panel whose children, by index, carry the components a script reads (null: a plain child); children are named by index.
    static GameObject Panel(GameObject parent, string name, params Type[] children)
    {
        GameObject panel = SceneKit.Path(parent, name);
        for (int i = 0; i < children.Length; i++)
        {
            GameObject child = SceneKit.Path(panel, i.ToString());
            if (children[i] != null) child.AddComponent(children[i]);
        }
        return panel;
    }

    // A pop-up menu over a clicked object: an Image, and its dropdown (child 0) whose options are the choices by index.
    static void Selector<T>(GameObject canvas, string name, params string[] options) where T : Component
    {
        GameObject selector = SceneKit.Path(canvas, name);
        selector.AddComponent<Image>();
        SceneKit.At<Dropdown>(selector, "Menu").AddOptions(new System.Collections.Generic.List<string>(options));
        selector.AddComponent<T>();
    }

    static void ErrorText(GameObject canvas)
    {
        SceneKit.At<HFTextUIHelper>(canvas, "ErrorText");
        SceneKit.At<ErrorTextUIScript>(canvas, "ErrorText");
    }

    static void Register_BuildTool()
    {
        Resources.Register("Prefabs/Bounds", () => { GameObject go = new GameObject("Bounds"); go.AddComponent<BoxCollider>(); return go; });
        Resources.Register("Prefabs/Pointer", () => new GameObject("Pointer"));
        Resources.Register("Prefabs/TourWaypoint", () => { GameObject go = new GameObject("TourWaypoint"); go.tag = "Tour Waypoint"; go.AddComponent<BoxCollider>(); return go; });
        Resources.Register("Prefabs/PreviewWaypoint", () => { GameObject go = new GameObject("PreviewWaypoint"); go.tag = "Preview Waypoint"; go.AddComponent<BoxCollider>(); return go; });
        Resources.Register("UI/SelectionButton", () =>
        {
            GameObject go = ButtonPrefab("SelectionButton");
            go.AddComponent<LayoutElement>();
            go.AddComponent<SelectionButtonScript>().text = go.transform.GetChild(0).GetComponent<Text>();
            SelectionCard(go.GetComponent<SelectionButtonScript>());
            return go;
        });
        Resources.Register("UI/RoomButton", () => ButtonPrefab<RoomButtonScript>("RoomButton"));
        Resources.Register("UI/FileButton", () => ButtonPrefab<FileButtonScript>("FileButton"));
        Resources.Register("UI/SelectionBoxRoomButton", () => ButtonPrefab<SelectionBoxRoomButtonScript>("SelectionBoxRoomButton"));
        Resources.Register("UI/SelectionBoxCollectionButton", () => ButtonPrefab<SelectionBoxCollectionButtonScript>("SelectionBoxCollectionButton"));
        Resources.Register("UI/CollectionToolButton", () => ButtonPrefab<CollectionToolButtonScript>("CollectionToolButton"));
        Resources.Register("UI/SetButton", () => ButtonPrefab("SetButton"));
    }

    // A list button: Button, and its label "Text" at child 0.
    static GameObject ButtonPrefab(string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<Image>();
        go.AddComponent<Button>();
        SceneKit.At<Text>(go, "Text");
        return go;
    }
    static GameObject ButtonPrefab<T>(string name) where T : Component
    {
        GameObject go = ButtonPrefab(name);
        go.AddComponent<T>();
        return go;
    }
}
