/*
 * Runs a grid-based house template editor: it turns mouse and button input into furniture, walls,
 * room floor tiles and camera waypoints on a lot grid, and saves or loads the layout as a Template
 * through ManagerScript. MouseMove raycasts with the current EditMode's mask and drags the held
 * object. Click commits the object and sets heldDown, further MouseMove calls rotate it, and
 * UnClick returns to EditMode.none. furnitureGrid and wallGrid map cells to list indexes. The
 * per-room lists share one index, 0 for the exterior and k + 1 for the room manager named k, and
 * they grow and shrink together.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

/// <summary>
/// Other scripts reach the live instance through S, which Awake assigns, so calls through S must
/// come after this component has awoken. The objects it instantiates for the layout are destroyed
/// again by its reset, load and delete methods.
/// </summary>
public class GridSystemScript : MonoBehaviour
{
    /// <summary>
    /// The edit mode steers both MouseMove, which picks a raycast mask and a way to move
    /// currentPlacingObj, and Click, which commits in a mode-specific way. none is the idle state,
    /// where clicks select existing objects. disabled is set while a selector popup is open, so
    /// clicks fall through until another method sets the mode again.
    /// </summary>
    public enum EditMode
    {
        none = 0,
        placing = 1,
        walling = 2,
        waypointing = 3,
        previewWaypointing = 4,
        marking = 5,
        deleting = 6,
        disabled = 7,
    }

    /// <summary>
    /// Singleton handle set in Awake; a second instance would overwrite it with itself.
    /// </summary>
    public static GridSystemScript S; //for singleton

    //raycasting
    private RaycastHit hit;
    /// <summary>
    /// MouseMove raycasts with mask in none and disabled, and with the matching mode mask
    /// otherwise, over 100 units. detectMarkers is used for a second raycast in Click, RightClick
    /// and Delete.
    /// </summary>
    public LayerMask mask;
    public LayerMask placingMask;
    public LayerMask wallingMask;
    public LayerMask previewWaypointingMask;
    public LayerMask waypointingMask;
    public LayerMask markingMask;
    public LayerMask deleteMask;
    public LayerMask detectWalls;
    public LayerMask detectMarkers;
    /// <summary>
    /// ViewHideGrid toggles gridPlane's renderer, while MoveToFloor lifts grid to one unit above
    /// the shown floor.
    /// </summary>
    public GameObject gridPlane;
    public GameObject grid;

    //Controls
    private bool autoPlace = false;
    private bool leftControl = false;
    /// <summary>
    /// ChangeHeight sets increaseHeight and changeHeight. While changeHeight is on, each MouseMove
    /// in placing mode nudges the object 0.01 units up or down.
    /// </summary>
    private bool increaseHeight = false;
    private bool changeHeight = false;
    /// <summary>
    /// Set once the height is nudged, so an unsnapped object keeps that height instead of taking
    /// the hit point's; Click in placing mode clears it.
    /// </summary>
    private bool manuallyChangedHeight = false;
    /// <summary>
    /// Toggled by SnapToGrid. When on, placing snaps to cell corners; when off, the object follows
    /// the exact hit point.
    /// </summary>
    private bool snapToGrid = true;
    /// <summary>
    /// canRotate, lastAngle and startRotationPos drive drag rotation. Click records the press
    /// position and clears canRotate, then MouseMove turns rotation on once the mouse has moved far
    /// enough and tracks lastAngle in 45-degree steps.
    /// </summary>
    private bool canRotate = false;
    /// <summary>
    /// When set, MoveToFloor shows only objects on the current floor instead of that floor and
    /// every floor beneath it.
    /// </summary>
    private bool hideLowerFloors = false;
    private bool isPaused = false;
    private float lastAngle = 0;
    private Vector3 startRotationPos = Vector3.zero;
    /// <summary>
    /// Reads false while LoadTemplate runs and true once it finishes; ResetTemplate does not touch
    /// it.
    /// </summary>
    private bool templateLoaded = false;

    //house
    private static readonly int TEMPLATE_X_2x2 = 100;  //grid width and depth
    /// <summary>
    /// Lot sizes per lot type. All four pairs are 100, so every lot type builds a 100 by 100 cell
    /// grid. The X value is the grid's first index (world x), the Y value the second index (world
    /// z), and both also size the bounds boxes.
    /// </summary>
    private static readonly int TEMPLATE_Y_2x2 = 100;   //don't care
    private static readonly int TEMPLATE_X_2x3 = 100;  //grid width and depth
    private static readonly int TEMPLATE_Y_2x3 = 100;   //don't care
    private static readonly int TEMPLATE_X_2x4 = 100;  //grid width and depth
    private static readonly int TEMPLATE_Y_2x4 = 100;   //don't car
    private static readonly int TEMPLATE_X_2x5 = 100;  //grid width and depth
    private static readonly int TEMPLATE_Y_2x5 = 100;   //don't car
    /// <summary>
    /// Slots per cell form furnitureGrid's third dimension, so up to 32 objects can share one x/z
    /// cell. MouseMove also uses this length minus one, 31, as the highest y a nudged object may
    /// reach.
    /// </summary>
    public static readonly int TEMPLATE_MAX_FURNITURE_SLOTS_PER_FLOOR = 32;
    /// <summary>
    /// Floor count forms wallGrid's third dimension, and MoveToFloor clamps currentFloor to 0..2.
    /// </summary>
    public static readonly int TEMPLATE_MAX_FLOORS = 3;
    /// <summary>
    /// lotType picks the grid dimensions in LoadTemplate; both values are written by SaveTemplate.
    /// </summary>
    private int lotType = 0;
    private int lotPrice = 0;
    private EditMode editMode = EditMode.none;
    /// <summary>
    /// currentPlacingObj is the object following the mouse. While it does, it sits on layer 2,
    /// Unity's built-in Ignore Raycast layer, so the placement raycast passes through it.
    /// </summary>
    private GameObject currentPlacingObj = null;
    //prop prefabs and set prefabs and room and size set prefabs
    private List<string> propPrefabPaths = new List<string>();
    /// <summary>
    /// Prefabs keyed by id. LoadFurnitureCollection falls back to setPrefabs when ManagerScript has
    /// no furniture with a collection's id.
    /// </summary>
    private Dictionary<string, GameObject> propPrefabs = new Dictionary<string, GameObject>();
    private Dictionary<string, GameObject> setPrefabs = new Dictionary<string, GameObject>();
    private Dictionary<string, List<string>> roomAndSizeSetPrefabs = new Dictionary<string, List<string>>();
    private Dictionary<string, GameObject> generatedPrefabs = new Dictionary<string, GameObject>();
    /// <summary>
    /// Click sets heldDown once an object is committed, and UnClick clears it. While it is set,
    /// MouseMove rotates the object instead of moving it.
    /// </summary>
    private bool heldDown = false;
    /// <summary>
    /// Cell under the mouse, refreshed by MouseMove only while the hit point lies inside the grid;
    /// -1 means not yet set. currentGridLevel is the floor number: world y divided by 3 and
    /// floored, so a hit at y = 4.2 gives level 1.
    /// </summary>
    private int currentGridX = -1;
    private int currentGridY = -1;
    private int currentGridLevel = -1;
    /// <summary>
    /// Two scaled Bounds boxes, one along the far z edge and one along the far x edge of the lot.
    /// </summary>
    private GameObject[] bounds = new GameObject[2];
    /// <summary>
    /// currentObject means something different per mode. -1 marks a new object. For walls and
    /// waypoints it is the index in their lists. For a lifted prop it is the set index. A committed
    /// prop placement writes 0, which also becomes the third component of the prop's grid entry.
    /// </summary>
    private int currentObject = -1;
    /// <summary>
    /// Id string stored with a wall or prop when it is committed.
    /// </summary>
    private string currentObjectType = "-1"; //stores current workspace object's index for saving
    //current room collection sets
    private List<List<int>> currentFurnitureCollectionSets = new List<List<int>>(); //starts 0
    /// <summary>
    /// Index of the collection each room currently shows, one entry per room, and for furniture one
    /// per room and set. SaveFurnitureCollection treats a negative furniture entry as a collection
    /// not to write back.
    /// </summary>
    private List<int> currentWindowsCollectionSets = new List<int>();
    private List<int> currentDoorCollectionSets = new List<int>();
    private List<int> currentWallCollectionSets = new List<int>();
    private List<int> currentFloorCollectionSets = new List<int>();
    //room managers and types
    private int currentRoomAssignment = -1; //stores the room id... identifies a tile across save/load
    /// <summary>
    /// Last collection type chosen in the collection tool, set by ChooseCollectionType and
    /// ChooseCollection.
    /// </summary>
    private CollectionToolUIScript.CollectionType currentCollectionType = CollectionToolUIScript.CollectionType.furniture;
    /// <summary>
    /// Each room manager is an empty parent GameObject named by its room number. Its children are
    /// that room's floor tiles, and SaveTemplate reads the tiles back from these children.
    /// </summary>
    private List<GameObject> roomManagers = new List<GameObject>(); //add when new room type is created. delete when deleted.
    private List<Room> rooms = new List<Room>(); //added with roomManagers, needed for save/load
    /// <summary>
    /// Layer an object had before it was moved to layer 2 for dragging; commit and Cancel put the
    /// object and its direct children back on it. Only one value is held, so it belongs to
    /// whichever object is being dragged now.
    /// </summary>
    private int lastLayer = 0;
    //filters
    private string nameFilter = string.Empty;
    /// <summary>
    /// Setting either filter through its property refreshes the selection UI.
    /// </summary>
    private string idFilter = string.Empty;
    //objects
    private string currentCollectionPrefabName = string.Empty; //name and materials are lost after the transform changes, so save the materials so they can be used again
    private List<Matrix4x4> currentCollectionPrefabTransforms = new List<Matrix4x4>();
    /// <summary>
    /// Last placed or loaded object. UnClick, Spawn and LoadFurnitureCollection set it, and other
    /// scripts read it through CurrentCollectionPrefab.
    /// </summary>
    private GameObject currentCollectionPrefab = null;
    /// <summary>
    /// (-1, -1, -1) means the dragged object is new. Otherwise it records where the object came
    /// from: the (room, set, object) grid entry for a prop, (room, tile index, 0) for a floor tile,
    /// or the world position for a waypoint. Cancel uses it to put the object back.
    /// </summary>
    private Vector3 movingObj = new Vector3(-1,-1,-1);
    /// <summary>
    /// Cell x, cell z and slot a lifted prop was taken from, so Cancel can restore its grid entry.
    /// </summary>
    private Vector3 movingObjLastGrid = new Vector3(-1,-1,-1);
    //grids
    private Vector3[,,] furnitureGrid = new Vector3[TEMPLATE_X_2x2, TEMPLATE_Y_2x2, TEMPLATE_MAX_FURNITURE_SLOTS_PER_FLOOR];
    /// <summary>
    /// furnitureGrid[x, z, slot] holds (room, set, object) for the prop in that slot; wallGrid[x,
    /// z, level] holds the wall's index in the wall lists. Both use -1 for empty because 0 is a
    /// valid room, set and wall index, so Awake, ResetTemplate and LoadTemplate fill them with -1
    /// after sizing.
    /// </summary>
    private int[,,] wallGrid = new int[TEMPLATE_X_2x2, TEMPLATE_Y_2x2, TEMPLATE_MAX_FLOORS];
    //Walls
    private int currentFloor = 0; //0, 1, 2
    /// <summary>
    /// Four parallel lists share one wall index. Locations are stored as (cell x, cell z, world
    /// height), with height equal to level times 3, and are swapped back to (x, y, z) for
    /// positioning. Deleting a wall keeps its slot, holding null, an empty id and a (-1, -1, -1)
    /// location, so later walls keep their indexes and SaveTemplate skips the slot.
    /// </summary>
    private List<Vector3> wallLocations = new List<Vector3>();
    private List<Quaternion> wallRotations = new List<Quaternion>();
    private List<string> wallIndex = new List<string>(); //ids are saved as strings
    private List<GameObject> wallObjects = new List<GameObject>(); //the wall objects
    //rooms
    private List<List<FurnitureTypeSet>> props = new List<List<FurnitureTypeSet>>(); //starter room collections [0][set]
    /// <summary>
    /// Per-room lists sharing the room index: 0 for the exterior, k + 1 for room manager k. props,
    /// objectLocations, objectID and objects are further indexed by set. Each set shows at most one
    /// object, stored in objects with its id and with its location as (x, z, y).
    /// </summary>
    private List<List<StructureCollection>> windowCollections = new List<List<StructureCollection>>();
    private List<List<StructureCollection>> doorCollections = new List<List<StructureCollection>>();
    private List<List<StructureCollection>> wallCollections = new List<List<StructureCollection>>();
    private List<List<StructureCollection>> floorCollections = new List<List<StructureCollection>>();
    /// <summary>
    /// Exterior props whose RenovationType reports Roofing; ViewHideRoof toggles them together.
    /// </summary>
    private List<GameObject> roofs = new List<GameObject>();
    private List<List<GameObject>> windows = new List<List<GameObject>>();
    private List<List<GameObject>> doors = new List<List<GameObject>>();
    private List<List<GameObject>> floors = new List<List<GameObject>>();
    /// <summary>
    /// Breakable wall object spawned per room by SwapStructure, null when there is none.
    /// </summary>
    private List<GameObject> breakables = new List<GameObject>();
    /// <summary>
    /// Tile positions, kept parallel to floors.
    /// </summary>
    private List<List<Vector3>> floorLocations = new List<List<Vector3>>();
    private List<List<Vector3>> objectLocations = new List<List<Vector3>>();
    private List<List<string>> objectID = new List<List<string>>();
    private List<List<GameObject>> objects = new List<List<GameObject>>();
    //break-walls
    private List<int> breakableWalls = new List<int>();
    /// <summary>
    /// breakableWalls holds, per room, the wallObjects index picked as breakable, or -1 for none.
    /// The two id lists hold, per room, the id of the breakable prefab and the required id shown in
    /// the wall selector.
    /// </summary>
    private List<string> breakableWallToID = new List<string>();
    private List<string> breakableWallRequiredID = new List<string>();
    //cameras
    private int currentCameraWaypoint = -1;
    /// <summary>
    /// cameraWaypoints is the tour in visiting order, and previewCameras holds one preview camera
    /// per room index. currentCameraWaypoint is the waypoint the main camera was moved to, -1 when
    /// none. lastCameraPosition and lastCameraRotation store the view to return to.
    /// </summary>
    private List<GameObject> cameraWaypoints = new List<GameObject>();
    private List<GameObject> previewCameras = new List<GameObject>();
    private Vector3 lastCameraPosition = new Vector3(0, 0, 0);
    private Quaternion lastCameraRotation = new Quaternion();
    //materials
    private List<string> wallMatsID = new List<string>();
    /// <summary>
    /// Per-room id of the material last applied to walls and floors; it is written into the current
    /// structure collection when collections are saved.
    /// </summary>
    private List<string> floorMatsID = new List<string>();
    //pointers
    private List<GameObject> pointers = new List<GameObject>();
    //selecting
    private int currentCollectionRoom = -1;
    /// <summary>
    /// currentCollectionRoom is the selected room index and currentSetType the selected set in that
    /// room; both are -1 when nothing is selected.
    /// </summary>
    private int currentSetType = -1; //fur stuff
    private Vector3 currentCollection = new Vector3(-1, -1, -1); //collection of any kind, x = set/structureindex, y = collection, z = type
    /// <summary>
    /// lastWallSideViewed is the (wall index, side) of the highlighted side, and lastWallMaterial
    /// is the material the highlight replaced. A non-null lastWallMaterial means a highlight is
    /// showing.
    /// </summary>
    private Vector2 lastWallSideViewed = new Vector2(0, 0);
    private Material lastWallMaterial = null;
    //house file info
    private string currentHouseName = string.Empty;
    /// <summary>
    /// Name, style, file name and renovation range are written into and read from the Template;
    /// ResetTemplate and LoadTemplate clear them.
    /// </summary>
    private string currentHouseStyle = string.Empty;
    private string currentFileName = string.Empty;
    private Vector2 currentMinMaxStartingLevel = new Vector2(0, 0);
    //metadata
    private Dictionary<string, MetaDataBuilderRow> tableMetaDataBuilder = new Dictionary<string, MetaDataBuilderRow>();
    /// <summary>
    /// Metadata tables keyed by id; only the builder table is exposed through a property.
    /// </summary>
    private Dictionary<string, MetaDataStarterRow> tableMetaDataStarter = new Dictionary<string, MetaDataStarterRow>();
    private Dictionary<string, MetaDataPropRow> tableMetaDataProp = new Dictionary<string, MetaDataPropRow>();

    public Dictionary<string, GameObject> PropPrefabs { get { return propPrefabs; } set { propPrefabs = value; } }
    public Dictionary<string, GameObject> SetPrefabs { get { return setPrefabs; } set { setPrefabs = value; } }
    public Dictionary<string, List<string>> RoomAndSizeSetPrefabs { get { return roomAndSizeSetPrefabs; } set { roomAndSizeSetPrefabs = value; } }
    public Dictionary<string, GameObject> GeneratedPrefabs { get { return generatedPrefabs; } set { generatedPrefabs = value; } }
    /// <summary>
    /// Setting the mode through this property runs no cleanup, unlike Cancel or Deleting.
    /// </summary>
    public EditMode CurrentEditMode { get { return editMode; } set { editMode = value; } }
    public string CurrentHouseName { get { return currentHouseName; } set { currentHouseName = value; } }
    public string CurrentHouseStyle { get { return currentHouseStyle; } set { currentHouseStyle = value; } }
    public string CurrentHouseFileName { get { return currentFileName; } }
    public Vector2 CurrentMinMaxStartingLevel { get { return currentMinMaxStartingLevel; } set { currentMinMaxStartingLevel = value; } }
    public int LotPrice { get { return lotPrice; } set { lotPrice = value; } }

    /// <summary>
    /// Cancel runs first, so any object still being dragged is put back or destroyed before the
    /// mode switches. HideUI(true) is then called for the deleting session, and Cancel later calls
    /// HideUI(false).
    /// </summary>
    public void Deleting()
    {
        Cancel();
        editMode = EditMode.deleting;
        MainUIScript.S.HideUI(true);
    }

    public int CurrentObject { get { return currentObject; } set { currentObject = value; } }
    public List<GameObject> CameraWaypoints { get { return cameraWaypoints; } set { cameraWaypoints = value; } }
    public List<GameObject> PreviewCameras { get { return previewCameras; } set { previewCameras = value; } }
    public List<GameObject> RoomManagers { get { return roomManagers; } }
    /// <summary>
    /// Setting Rooms also runs UpdateRoomMarkerMaterials, which grows every per-room list to
    /// rooms.Count + 1 entries. LoadTemplate relies on this to rebuild its room containers.
    /// </summary>
    public List<Room> Rooms { get { return rooms; } set { rooms = value; UpdateRoomMarkerMaterials(); } }
    public List<List<FurnitureTypeSet>> Props { get { return props; } set { props = value; } }
    public List<List<StructureCollection>> WindowCollections { get { return windowCollections; } set { windowCollections = value; } }
    public List<List<StructureCollection>> DoorCollections { get { return doorCollections; } set { doorCollections = value; } }
    public List<List<StructureCollection>> WallCollections { get { return wallCollections; } set { wallCollections = value; } }
    public List<List<StructureCollection>> FloorCollections { get { return floorCollections; } set { floorCollections = value; } }
    public List<int> BreakableWalls { get { return breakableWalls; } set { breakableWalls = value; } }
    public List<string> BreakableWallToID { get { return breakableWallToID; } set { breakableWallToID = value; } }
    public List<string> BreakableWallRequiredID { get { return breakableWallRequiredID; } set { breakableWallRequiredID = value; } }

    public List<List<int>> CurrentFurnitureCollectionSets { get { return currentFurnitureCollectionSets; } }

    /// <summary>
    /// Reads and writes the furniture collection at currentCollection (x is the set, y the
    /// collection index) in the selected room. A room and collection must have been chosen first,
    /// or the -1 indexes throw.
    /// </summary>
    public FurnitureCollection CurrentFurnitureCollection { get { return props[currentCollectionRoom][(int)currentCollection.x].Collections[(int)currentCollection.y]; } set { props[currentCollectionRoom][(int)currentCollection.x].Collections[(int)currentCollection.y] = value; } }
    /// <summary>
    /// Reads wall collections when currentCollection.z is 2 and floor collections when it is 3. For
    /// any other z the getter returns null and the setter does nothing.
    /// </summary>
    public StructureCollection CurrentStructureCollection { get
        {
            if ((int)currentCollection.z == 2)
            {
                return wallCollections[currentCollectionRoom][(int)currentCollection.y];
            }
            else if ((int)currentCollection.z == 3)
            {
                return floorCollections[currentCollectionRoom][(int)currentCollection.y];
            }
            return null;
        }
        set
        {
            if ((int)currentCollection.z == 2)
            {
                wallCollections[currentCollectionRoom][(int)currentCollection.y] = value;
            }
            else if ((int)currentCollection.z == 3)
            {
                floorCollections[currentCollectionRoom][(int)currentCollection.y] = value;
            }
        }
    }

    public string NameFilter { get { return nameFilter; } set { nameFilter = value; MainUIScript.S.ResetSelectionUI(); } }
    public string IDFilter { get { return idFilter; } set { idFilter = value; MainUIScript.S.ResetSelectionUI(); } }
    public GameObject CurrentCollectionPrefab { get { return currentCollectionPrefab; } }
    public Dictionary<string, MetaDataBuilderRow> TableMetaDataBuilder { get { return tableMetaDataBuilder; }  }
    public bool TemplateLoaded { get { return templateLoaded; } }

    /// <summary>
    /// The grids come from field initializers at the 2x2 size. Awake fills them with -1, creates
    /// the bounds and seeds index 0, the exterior, in every per-room list. ResetTemplate and
    /// UpdateRoomMarkerMaterials seed the same way, and all three must stay in step so every list
    /// keeps one entry per room.
    /// </summary>
    private void Awake()
    {
        S = this;

        //init grids
        for (int i = 0; i < furnitureGrid.GetLength(0); ++i)
        {
            for (int j = 0; j < furnitureGrid.GetLength(1); ++j)
            {
                for (int k = 0; k < furnitureGrid.GetLength(2); ++k)
                {
                    furnitureGrid[i, j, k] = new Vector3(-1, -1, -1);
                }
            }
        }
        for (int i = 0; i < wallGrid.GetLength(0); ++i)
        {
            for (int j = 0; j < wallGrid.GetLength(1); ++j)
            {
                for (int k = 0; k < wallGrid.GetLength(2); ++k)
                {
                    wallGrid[i, j, k] = -1;
                }
            }
        }

        // Both bounds come from one prefab. The first is stretched 100 along x at z = 100, the
        // second 100 along z at x = 100, marking the lot's far edges.
        bounds[0] = Instantiate(Resources.Load<GameObject>("Prefabs/Bounds"), Vector3.zero, Quaternion.identity);
        bounds[1] = Instantiate(Resources.Load<GameObject>("Prefabs/Bounds"), Vector3.zero, Quaternion.identity);

        bounds[0].transform.localScale = new Vector3(TEMPLATE_X_2x2, 3, 1);
        bounds[0].transform.localPosition = new Vector3(0, 0, TEMPLATE_Y_2x2);
        bounds[1].transform.localScale = new Vector3(1, 3, TEMPLATE_Y_2x2);
        bounds[1].transform.localPosition = new Vector3(TEMPLATE_X_2x2, 0, 0);

        // Exterior entries: no breakable wall, empty ids, one starter set with one empty
        // collection, current index 0 everywhere, and one empty prop slot for that set.
        breakableWalls.Add(-1);
        breakableWallToID.Add(string.Empty);
        breakableWallRequiredID.Add(string.Empty);

        props.Add(new List<FurnitureTypeSet>());
        FurnitureTypeSet ts = new FurnitureTypeSet();
        ts.SetType = "Initial Set";
        FurnitureCollection c = new FurnitureCollection();
        c.CollectionName = "Initial Collection";
        ts.Collections.Add(c);
        props[0].Add(ts);
        windowCollections.Add(new List<StructureCollection>());
        StructureCollection sc = new StructureCollection();
        sc.CollectionName = "Initial Collection";
        windowCollections[0].Add(sc);
        doorCollections.Add(new List<StructureCollection>());
        StructureCollection sc2 = new StructureCollection();
        sc2.CollectionName = "Initial Collection";
        doorCollections[0].Add(sc2);
        wallCollections.Add(new List<StructureCollection>());
        StructureCollection sc3 = new StructureCollection();
        sc3.CollectionName = "Initial Collection";
        wallCollections[0].Add(sc3);
        floorCollections.Add(new List<StructureCollection>());
        StructureCollection sc4 = new StructureCollection();
        sc4.CollectionName = "Initial Collection";
        floorCollections[0].Add(sc4);
        List<int> set = new List<int>();
        set.Add(0);
        currentFurnitureCollectionSets.Add(set);
        currentWindowsCollectionSets.Add(0);
        currentDoorCollectionSets.Add(0);
        currentWallCollectionSets.Add(0);
        currentFloorCollectionSets.Add(0);
        windows.Add(new List<GameObject>());
        doors.Add(new List<GameObject>());
        floors.Add(new List<GameObject>());
        floorLocations.Add(new List<Vector3>());
        breakables.Add(null);
        wallMatsID.Add(string.Empty);
        floorMatsID.Add(string.Empty);
        List<Vector3> objLoc = new List<Vector3>();
        // The starter set's location is (0, 0, 0) rather than -1, so a first ClearFurnitureSlot
        // for it scans cell (0, 0) and clears only entries matching this room and set.
        objLoc.Add(new Vector3(0, 0, 0));
        objectLocations.Add(objLoc);
        List<string> objIDs = new List<string>();
        objIDs.Add(string.Empty);
        objectID.Add(objIDs);
        List<GameObject> objs = new List<GameObject>();
        objs.Add(null);
        objects.Add(objs);
        // The exterior's preview camera, at index 0 of previewCameras.
        previewCameras.Add((GameObject)Instantiate(Resources.Load("Prefabs/PreviewWaypoint"), Vector3.zero, Quaternion.identity));
    }

    //Mouse input, Awake triggers in InputManager class
    public void MouseMove(Vector3 pos)
    {
        //are you currently placing/moving something? if so, which behavior are you currently in? find correct hit point, check for marking, walling, waypointing...
        Ray ray = Camera.main.ScreenPointToRay(pos);
        // The raycast result goes into the field hit, which Click, RightClick and Delete read
        // later, so they act on whatever the last MouseMove found under the mouse. Each mode has
        // its own mask, so one mode's target layers are not confused with another's.
        if (editMode == EditMode.waypointing)
        {
            Physics.Raycast(ray, out hit, 100.0f, waypointingMask);
        }
        else if (editMode == EditMode.previewWaypointing)
        {
            Physics.Raycast(ray, out hit, 100.0f, previewWaypointingMask);
        }
        else if (editMode == EditMode.marking)
        {
            Physics.Raycast(ray, out hit, 100.0f, markingMask);
        }
        else if (editMode == EditMode.deleting)
        {
            Physics.Raycast(ray, out hit, 100.0f, deleteMask);
        }
        else if (editMode == EditMode.walling)
        {
            Physics.Raycast(ray, out hit, 100.0f, wallingMask);
        }
        else if (editMode == EditMode.placing)
        {
            Physics.Raycast(ray, out hit, 100.0f, placingMask);
        }
        else
        {
            Physics.Raycast(ray, out hit, 100.0f, mask);
        }

        //if mouse button up already clicked, held down is true?
        if (heldDown)
        {
            //placing and marking have unique rotation
            if (editMode == EditMode.placing || editMode == EditMode.walling || editMode == EditMode.marking)
            {
                //allow rotation around the Y axis for furniture and markers, walls have their own system until a wall button is pressed in the button manager
                if (canRotate)
                {
                    // Rotation while the button is held. Past 150 screen units from the press
                    // point, the object turns freely around y to face the ray's hit point. Between
                    // 10 and 150 it snaps in 45-degree steps, and below 10 nothing changes.
                    if (Vector3.Distance(startRotationPos, pos) > 150)
                    {
                        currentPlacingObj.transform.LookAt(new Vector3(hit.point.x, currentPlacingObj.transform.position.y, hit.point.z));
                    }
                    else if (Vector3.Distance(startRotationPos, pos) > 10)
                    {
                        // The direction from the current mouse position back to the press point
                        // becomes a 0-360 angle. Vector3.Angle gives 0..180 from screen right, the
                        // sign of the cross product's z picks the half, and adding 180 mod 360
                        // sets the range. Dragging right gives 0, up 90, left 180 and down 270;
                        // Mathf.Sign returns 1 for 0, so the horizontal cases take the plus sign.
                        Vector3 direction = startRotationPos - pos;
                        direction.Normalize(); //mouse direction for angle
                        float angle = Vector3.Angle(Vector3.right, direction); //get angle between X axis and mouse direction
                        float sign = Mathf.Sign(Vector3.Dot(Vector3.forward, Vector3.Cross(Vector3.right, direction))); //get sign for angle
                        angle = (angle * sign + 180) % 360; //use sign to make 0-360
                        // lastAngle moves at most one 45-degree step per MouseMove toward the
                        // mouse angle. Two cases cross the 0/360 seam: stepping up to 90 while the
                        // angle is above 315 jumps to 360, and stepping down to 270 while it is
                        // under 45 jumps to 0. With lastAngle 315 and angle 10, 10 < 270, so
                        // lastAngle drops to 270 and then becomes 0.
                        if (angle > lastAngle + 45)
                        {
                            lastAngle += 45;
                            if (lastAngle == 90 && angle > 315)
                            {
                                lastAngle = 360;
                            }
                            currentPlacingObj.transform.rotation = Quaternion.Euler(0, -lastAngle, 0);
                        }
                        else if (angle < lastAngle - 45)
                        {
                            lastAngle -= 45;
                            if (lastAngle == 270 && angle < 45)
                            {
                                lastAngle = 0;
                            }
                            currentPlacingObj.transform.rotation = Quaternion.Euler(0, -lastAngle, 0);
                        }
                    }
                }
                else if (Vector3.Distance(startRotationPos, pos) > 50)
                {
                    //rotate for 0
                    lastAngle = 0;
                    // Rotation starts only after the mouse has moved more than 50 units from the
                    // press point, and it starts from angle 0. A short click therefore commits the
                    // object with the rotation it already had.
                    canRotate = true;
                }
            }
        }
        //otherwise do normal ray
        else
        {
            // Only hit points inside the grid update the cell and move the object. Outside it, the
            // last valid cell stays and the object does not move.
            if (hit.point.x >= 0)
            {
                if (hit.point.z >= 0)
                {
                    if (hit.point.x < furnitureGrid.GetLength(0))
                    {
                        if (hit.point.z < furnitureGrid.GetLength(1))
                        {
                            currentGridX = Mathf.FloorToInt(hit.point.x);
                            currentGridY = Mathf.FloorToInt(hit.point.z);
                            // Levels are 3 units tall: y from 0 up to 3 is level 0, and from 3 up
                            // to 6 is level 1.
                            currentGridLevel = Mathf.FloorToInt(hit.point.y / 3f);
                            
                            if (editMode == EditMode.placing)
                            {
                                if (snapToGrid)
                                {
                                    // Snapping puts the object at the cell's integer corner, on
                                    // the floor of its level. A hit at (12.7, 3.4, 5.3) gives cell
                                    // (12, 5), level 1 and position (12, 3, 5).
                                    currentPlacingObj.transform.position = new Vector3(currentGridX + 0.00f, currentGridLevel * 3, currentGridY + 0.00f);
                                }
                                else
                                {
                                    Vector3 pointHit = hit.point;
                                    // Unsnapped, the object follows the exact hit point, but once
                                    // its height has been nudged it keeps that height.
                                    if (manuallyChangedHeight)
                                    {
                                        pointHit = new Vector3(hit.point.x, currentPlacingObj.transform.position.y, hit.point.z);
                                    }
                                    currentPlacingObj.transform.position = pointHit;
                                }

                                //check for height change
                                if (changeHeight)
                                {
                                    // Each MouseMove call with the height key held moves the
                                    // object 0.01 units. The result is clamped between 0 and 31,
                                    // the slots per cell minus one.
                                    manuallyChangedHeight = true;
                                    if (increaseHeight)
                                    {
                                        currentPlacingObj.transform.position = new Vector3(currentPlacingObj.transform.position.x, currentPlacingObj.transform.position.y + 0.01f, currentPlacingObj.transform.position.z);
                                        if (currentPlacingObj.transform.position.y > furnitureGrid.GetLength(2) - 1)
                                        {
                                            currentPlacingObj.transform.position = new Vector3(currentPlacingObj.transform.position.x, furnitureGrid.GetLength(2) - 1, currentPlacingObj.transform.position.z);
                                        }
                                    }
                                    else
                                    {
                                        currentPlacingObj.transform.position = new Vector3(currentPlacingObj.transform.position.x, currentPlacingObj.transform.position.y - 0.01f, currentPlacingObj.transform.position.z);
                                        if (currentPlacingObj.transform.position.y < 0)
                                        {
                                            currentPlacingObj.transform.position = new Vector3(currentPlacingObj.transform.position.x, 0, currentPlacingObj.transform.position.z);
                                        }
                                    }
                                }
                            }
                            //waypointing places in stateful locations, no grid snap
                            else if (editMode == EditMode.waypointing || editMode == EditMode.previewWaypointing)
                            {
                                // Waypoints move freely in x and z; their height is
                                // currentGridLevel + 1.5, which gives 1.5 on level 0.
                                currentPlacingObj.transform.position = new Vector3(hit.point.x, currentGridLevel + 1.5f, hit.point.z);
                            }
                            else if (editMode == EditMode.walling)
                            {
                                // Walls and floor markers snap to the cell corner in the same way
                                // as snapped props.
                                currentPlacingObj.transform.position = new Vector3(currentGridX + 0.00f, currentGridLevel * 3, currentGridY + 0.00f);
                            }
                            else if (editMode == EditMode.marking)
                            {
                                currentPlacingObj.transform.position = new Vector3(currentGridX + 0.00f, currentGridLevel * 3, currentGridY + 0.00f);
                            }
                        }
                    }
                }
            }
        }
    }

    //We should switch to actually using a mouse button event but hey!
    public void Click(Vector3 pos)
    {
        // Clicks over a UI element are ignored, so pressing an editor button does not also place
        // or select something in the world.
        if(UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }

        switch (editMode)
        {
            case EditMode.none:
                // In none mode a click selects what the last MouseMove ray hit. The second raycast
                // against detectMarkers overwrites hit, so the hit object is captured first.
                // Colliders sit on child objects, so one step up to the parent reaches the object
                // that carries the tag.
                if (hit.collider != null)
                {
                    GameObject hitObj = hit.collider.gameObject;
                    //parents are the reason!!
                    Ray detectionRay = Camera.main.ScreenPointToRay(pos);
                    Physics.Raycast(detectionRay, out hit, 100.0f, detectMarkers);
                    if (hitObj.transform.parent != null)
                    {
                        hitObj = hitObj.transform.parent.gameObject;
                    }
                    //furniture
                    if (hitObj.tag == "Furniture")
                    {
                        // Lists the name of whatever occupies each of the 32 slots of the prop's
                        // cell, with the cell taken from its truncated x and z, and "empty" for
                        // free slots. The prop selector then calls SelectProp with (cell x, cell
                        // z, slot); the last argument false marks selection rather than deletion.
                        List<string> furNames = new List<string>();
                        for (int i = 0; i < TEMPLATE_MAX_FURNITURE_SLOTS_PER_FLOOR; ++i)
                        {
                            Vector3 curObj = furnitureGrid[(int)hitObj.transform.position.x, (int)hitObj.transform.position.z, i];
                            if (curObj.x != -1)
                            {
                                furNames.Add(objects[(int)curObj.x][(int)curObj.y].name);
                            }
                            else
                            {
                                furNames.Add("empty");
                            }
                        }
                        // The mode goes to disabled, so further world clicks are ignored while the
                        // selector is open.
                        MainUIScript.S.ShowPropSelector(furNames, pos, new Vector3(hitObj.transform.position.x, hitObj.transform.position.z, 0), false);
                        editMode = EditMode.disabled;
                    }
                    //walls
                    else if (hitObj.tag == "Wall")
                    {
                        // FindIndex gives -1 when the wall is not in wallObjects. The index goes
                        // to the wall selector, which calls back into SelectWall.
                        int theIndex = wallObjects.FindIndex(x => x == hitObj.transform.gameObject);
                        MainUIScript.S.ShowWallSelector(theIndex, pos);
                        editMode = EditMode.disabled;
                    }
                    //waypoint - after ray hits, so we just need the parent
                    else if (hitObj.tag == "Tour Waypoint")
                    {
                        // The waypoint's list index goes to the selector, which calls back into
                        // SelectWaypoint.
                        int theIndex = cameraWaypoints.FindIndex(x => x == hitObj.transform.gameObject);
                        MainUIScript.S.ShowTourCameraSelector(theIndex, pos);
                        editMode = EditMode.disabled;
                    }
                    else if (hitObj.tag == "Preview Waypoint")
                    {
                        // The preview camera's index in previewCameras goes to the selector, which
                        // calls back into SelectPreviewWaypoint.
                        int theIndex = previewCameras.FindIndex(x => x == hitObj.transform.gameObject);
                        MainUIScript.S.ShowPreviewCameraSelector(theIndex, pos);
                        editMode = EditMode.disabled;
                    }
                    //the marking can just be moved directly, no mass props removing - select one collider to select all floor tiles
                    else if (hitObj.tag == "Marker")
                    {
                        //hitObj will be the First parent tile?
                        int theRoomMgrIndex = roomManagers.FindIndex(x => x == hitObj.transform.parent.gameObject);
                        //select the room
                        ChooseCollectionRoom(theRoomMgrIndex + 1);
                        // The tile's parent is a room manager. Its position k in roomManagers maps
                        // to per-room index k + 1, which becomes the selected room both here and
                        // in the UI.
                        MainUIScript.S.SelectCollectionsRoom(rooms[theRoomMgrIndex].RoomName);
                        MainUIScript.S.CurrentRoom = theRoomMgrIndex + 1;
                        //then move the floor tile
                        currentPlacingObj = hitObj;
                        currentRoomAssignment = theRoomMgrIndex + 1;
                        // The tile is found in its room's floors list by matching x and z.
                        // movingObj records (room, tile index, 0) so that commit and Cancel update
                        // the right floorLocations entry.
                        int theFloorIndex = floors[theRoomMgrIndex + 1].FindIndex(x => x.transform.position.x == hitObj.transform.position.x && x.transform.position.z == hitObj.transform.position.z);
                        movingObj = new Vector3(theRoomMgrIndex + 1, theFloorIndex);
                        // Marking mode then drags the existing tile until the next Click commits
                        // it.
                        editMode = EditMode.marking;
                    }
                }
                break;
            case EditMode.disabled:
                break;
            case EditMode.marking:
                // A new tile from AssignRoom has movingObj.x of -1. It is added to floors and
                // floorLocations at index currentRoomAssignment + 1, parented to the room manager
                // named currentRoomAssignment, and given the room's current floor material.
                if (movingObj.x == -1)
                {
                    currentObject = 0;
                    GameObject rmMgr = roomManagers.Find(x => x.name == currentRoomAssignment.ToString());
                    floors[currentRoomAssignment + 1].Add(currentPlacingObj);
                    floorLocations[currentRoomAssignment+1].Add(currentPlacingObj.transform.position);
                    // SetParent with false keeps the tile's position values as its local position
                    // under the manager.
                    currentPlacingObj.transform.SetParent(rmMgr.transform, false);
                    LoadFloorCollection(currentRoomAssignment + 1, floorCollections[currentRoomAssignment + 1][currentFloorCollectionSets[currentRoomAssignment + 1]]); //add structure material to floor
                    currentRoomAssignment = -1;
                    currentPlacingObj.layer = lastLayer; //put back on the ground layer so this becomes raycastable to move furniture once placed
                    for (int i = 0; i < currentPlacingObj.transform.childCount; ++i)
                    {
                        currentPlacingObj.transform.GetChild(i).gameObject.layer = lastLayer;
                    }
                }
                else
                {
                    // A moved tile only updates its stored location; its index in floors stays the
                    // same.
                    floorLocations[(int)movingObj.x][(int)movingObj.y] = currentPlacingObj.transform.position; //the collection of floors is stored in the position vector, which is never placed one grid off from where it was removed.
                    currentPlacingObj.layer = lastLayer; //put back on the ground layer so this becomes raycastable to move furniture once placed
                    for (int i = 0; i < currentPlacingObj.transform.childCount; ++i)
                    {
                        currentPlacingObj.transform.GetChild(i).gameObject.layer = lastLayer;
                    }
                }
                // Every marking click starts a hold, so the tile can be rotated by dragging until
                // UnClick.
                startRotationPos = pos;
                canRotate = false;
                heldDown = true;
                break;
            case EditMode.placing:
                // foundSpot starts true and is cleared when a free slot is used, so a true value
                // after the loop means all 32 slots of the cell were taken, and the error is shown
                // instead.
                bool foundSpot = true;
                // Cleared so that the next placement starts without a kept height.
                manuallyChangedHeight = false;
                for (int i = 0; i < TEMPLATE_MAX_FURNITURE_SLOTS_PER_FLOOR; ++i)
                {
                    //find first avail gridspace, x,y is for room assignment, z is so we don't have to loop through and count all of the assigned grid spaces
                    if (furnitureGrid[currentGridX, currentGridY, i].x == -1)
                    {
                        foundSpot = false;
                        // New prop: each set shows one object, so if the set already has one, its
                        // grid entry is cleared and its object destroyed before the new one takes
                        // its place. currentCollectionRoom and currentSetType must point at an
                        // existing set.
                        if (movingObj.x == -1)
                        {
                            currentObject = 0;
                            if (objects[currentCollectionRoom][currentSetType] != null)
                            {
                                ClearFurnitureSlot(currentCollectionRoom, currentSetType);
                                Destroy(objects[currentCollectionRoom][currentSetType]); //cleanup
                            }
                            // The id, object and location are written at the same (room, set)
                            // index, with the location stored as (x, z, y).
                            objectID[currentCollectionRoom][currentSetType] = currentObjectType;
                            objects[currentCollectionRoom][currentSetType] = currentPlacingObj;
                            objectLocations[currentCollectionRoom][currentSetType] = new Vector3(currentPlacingObj.transform.position.x, currentPlacingObj.transform.position.z, currentPlacingObj.transform.position.y);
                            currentPlacingObj.layer = lastLayer;
                            for(int j = 0; j < currentPlacingObj.transform.childCount; ++j)
                            {
                                currentPlacingObj.transform.GetChild(j).gameObject.layer = lastLayer;
                            }
                            // The grid entry is (room, set, 0), since currentObject was just set
                            // to 0.
                            furnitureGrid[currentGridX, currentGridY, i] = new Vector3(currentCollectionRoom, currentSetType, currentObject);
                            // Only exterior props with the Roofing capability join roofs. Every
                            // placed prop must carry a RenovationType component for this check.
                            if (currentCollectionRoom == 0 && currentPlacingObj.GetComponent<RenovationType>().RenoCapabilityString == "Roofing")
                            {
                                roofs.Add(currentPlacingObj);
                            }
                        }
                        else
                        {
                            // A lifted prop only gets its new location and goes back into the grid
                            // with its original (room, set, object) entry.
                            objectLocations[(int)movingObj.x][(int)movingObj.y] = new Vector3(currentPlacingObj.transform.position.x, currentPlacingObj.transform.position.z, currentPlacingObj.transform.position.y);
                            currentPlacingObj.layer = lastLayer;
                            for (int j = 0; j < currentPlacingObj.transform.childCount; ++j)
                            {
                                currentPlacingObj.transform.GetChild(j).gameObject.layer = lastLayer;
                            }
                            furnitureGrid[currentGridX, currentGridY, i] = movingObj;
                        }

                        // The press position starts the rotation drag, and the break stops the
                        // slot search after the first free slot.
                        startRotationPos = pos;
                        canRotate = false;
                        heldDown = true;
                        break;
                    }
                }
                if (foundSpot)
                {
                    MainUIScript.S.ErrorText = "Grid Space has no more slots";
                }
                break;
            case EditMode.waypointing:
                // The waypoint is appended to cameraWaypoints. List order is the order in which
                // SelectWaypoint's fly-through visits them.
                cameraWaypoints.Add(currentPlacingObj);
                currentPlacingObj.layer = lastLayer; //put back on the ground layer so this becomes raycastable to move furniture once placed
                for (int i = 0; i < currentPlacingObj.transform.childCount; ++i)
                {
                    currentPlacingObj.transform.GetChild(i).gameObject.layer = lastLayer;
                }
                heldDown = true;
                break;
            case EditMode.previewWaypointing:
                // Preview cameras already have a slot per room, so committing one only restores
                // its layer.
                currentPlacingObj.layer = lastLayer; //put back on the ground layer so this becomes raycastable to move furniture once placed
                for (int i = 0; i < currentPlacingObj.transform.childCount; ++i)
                {
                    currentPlacingObj.transform.GetChild(i).gameObject.layer = lastLayer;
                }
                heldDown = true;
                break;
            case EditMode.walling:
                // A wall can only be dropped into a free cell and level. SelectWall frees the cell
                // of a wall being moved, so it can be dropped back where it was.
                if (wallGrid[currentGridX, currentGridY, currentGridLevel] == -1)
                {
                    if (editMode == EditMode.walling)
                    {
                        currentPlacingObj.layer = lastLayer; //put back on the ground layer so this becomes raycastable to move furniture once placed
                        for (int i = 0; i < currentPlacingObj.transform.childCount; ++i)
                        {
                            currentPlacingObj.transform.GetChild(i).gameObject.layer = lastLayer;
                        }
                        // A new wall (currentObject -1) takes the next index: its object, id,
                        // location (x, z, level × 3) and rotation are appended to the four wall
                        // lists. A moved wall keeps its index, and only its location and rotation
                        // are overwritten.
                        if (currentObject == -1)
                        {
                            currentObject = wallObjects.Count;
                            wallObjects.Add(currentPlacingObj);
                            wallIndex.Add(currentObjectType);
                            wallLocations.Add(new Vector3(currentGridX, currentGridY, currentGridLevel * 3));
                            wallRotations.Add(currentPlacingObj.transform.rotation);
                            wallGrid[currentGridX, currentGridY, currentGridLevel] = objects[0].Count;
                        }
                        else
                        {
                            wallLocations[currentObject] = new Vector3(currentGridX, currentGridY, currentGridLevel * 3);
                            wallRotations[currentObject] = currentPlacingObj.transform.rotation;
                        }

                        // After either branch, wallGrid holds currentObject for this cell. UnClick
                        // stores the rotation again once any drag rotation has ended.
                        wallGrid[currentGridX, currentGridY, currentGridLevel] = currentObject;
                        startRotationPos = pos;
                        canRotate = false;
                        heldDown = true;
                    }
                }
                else
                {
                    MainUIScript.S.ErrorText = "Space already occupied";
                }
                break;
            case EditMode.deleting:
                // Deleting mode hands the click to Delete, which reads the last hit.
                Delete(pos);
                break;
            default:
                break;
        }
    }

    //right clicking used for wall selections
    public void RightClick(Vector3 pos)
    {
        //default is the same as left clicking for now - several of the "waypoint" specific stuff like preview cam and touring cam could get conflated but whatever
        if (editMode == EditMode.none)
        {
            // In none mode, a right click toggles the hit wall as the selected room's breakable
            // wall. Picking a wall other than the stored one stores it and adds a pointer at it.
            // Picking the stored one again sets -1 and removes the pointer found at the same x and
            // z.
            if (hit.collider != null)
            {
                GameObject hitObj = hit.collider.gameObject;
                //parents are the reason!!
                Ray detectionRay = Camera.main.ScreenPointToRay(pos);
                Physics.Raycast(detectionRay, out hit, 100.0f, detectMarkers);
                //walls
                if (hitObj.tag == "Wall")
                {
                    GameObject wallObj = hitObj;
                    if (hitObj.transform.parent != null)
                    {
                        wallObj = hitObj.transform.parent.gameObject;
                    }
                    //set for current room
                    if (currentCollectionRoom == -1)
                    {
                        // Breakable walls are stored per room, so a room must be selected first.
                        MainUIScript.S.ErrorText = "No room selected";
                        return;
                    }
                    int theIndex = wallObjects.FindIndex(x => x == wallObj);
                    if (breakableWalls[currentCollectionRoom] != theIndex)
                    {
                        breakableWalls[currentCollectionRoom] = theIndex;
                        GameObject pointer = Instantiate(Resources.Load<GameObject>("Prefabs/Pointer"), wallObj.transform.position, wallObj.transform.rotation);
                        pointers.Add(pointer);
                    }
                    else
                    {
                        breakableWalls[currentCollectionRoom] = -1;
                        int theIndex2 = pointers.FindIndex(x => x.transform.position.x == wallObj.transform.position.x && x.transform.position.z == wallObj.transform.position.z);
                        Destroy(pointers[theIndex2]);
                        pointers.RemoveAt(theIndex2);
                    }
                }
            }
        }
    }

    public void UnClick()
    {
        // Ends a drag in any of the five dragging modes once the button is released after a
        // commit. Without heldDown a release does nothing, so the release after a selecting click
        // in none mode is ignored.
        if (heldDown)
        {
            switch (editMode)
            {
                case EditMode.placing:
                case EditMode.walling:
                case EditMode.waypointing:
                case EditMode.previewWaypointing:
                case EditMode.marking:
                    if (editMode == EditMode.walling)
                    {
                        // Walls can turn during the hold, so their final rotation is written back
                        // to wallRotations before currentObject is reset.
                        wallRotations[currentObject] = currentPlacingObj.transform.rotation;
                    }
                    //We need a better way of managing "current thing" because this is getting gross
                    editMode = EditMode.none;
                    //placed currenntPlacingObj, save to array? dequeue?
                    currentCollectionPrefab = currentPlacingObj;
                    // The committed object is kept as currentCollectionPrefab. All drag state
                    // returns to its -1 and null values, including movingObj, so the next Spawn or
                    // selection starts from scratch.
                    currentPlacingObj = null;
                    currentObjectType = string.Empty;
                    currentObject = -1;
                    MainUIScript.S.HideUI(false);
                    heldDown = false;
                    movingObj = new Vector3(-1, -1, -1);
                    break;
                default:
                    break;
            }
        }
    }

    //Control Buttons; button behaviors are called here, this does all the work in the build screen. Control buttons also call MainUIScript functions to show the relevant ui/hide away all ui
    public void AutoPlace(bool pressed)
    {
        autoPlace = pressed;
    }

    public void LeftControl(bool pressed)
    {
        leftControl = pressed;
    }

    public void ChangeHeight(bool increase, bool pressed)
    {
        // increase picks the direction and pressed turns the nudge on or off; MouseMove applies it
        // on every call while it is on.
        increaseHeight = increase;
        changeHeight = pressed;
    }

    public void SnapToGrid()
    {
        snapToGrid = !snapToGrid;
    }

    public void ToggleLowerFloors()
    {
        // MoveToFloor(0) keeps the current floor and only reapplies visibility with the new
        // setting.
        hideLowerFloors = !hideLowerFloors;
        MoveToFloor(0);
    }

    public void MoveToFloor(int move)
    {
        // move is relative and the result is clamped to 0..2. The grid plane sits one unit above
        // the floor, so floor 2 puts it at y = 7.
        currentFloor += move;
        if (currentFloor < 0)
        {
            currentFloor = 0;
        }
        if (currentFloor > TEMPLATE_MAX_FLOORS - 1)
        {
            currentFloor = TEMPLATE_MAX_FLOORS - 1;
        }
        grid.transform.position = new Vector3(0, (currentFloor * 3) + 1, 0);
        //manage wall visibility
        for (int i = 0; i < wallObjects.Count; ++i)
        {
            if (wallObjects[i] == null)
            {
                continue;
            }
            // Walls, floor tiles and props follow one rule. The current floor is always shown,
            // lower floors are shown unless hideLowerFloors is set, and higher floors are hidden.
            // A wall's floor is its y divided by 3, floored.
            int floorLevel = Mathf.FloorToInt(wallObjects[i].transform.position.y / 3);
            if ((floorLevel <= currentFloor && !hideLowerFloors) || floorLevel == currentFloor)
            {
                wallObjects[i].SetActive(true);
            }
            else
            {
                wallObjects[i].SetActive(false);
            }
        }
        //manage floor markers visibility
        for (int i = 0; i < floors.Count; ++i)
        {
            if(floors[i].Count == 0)
            {
                continue;
            }
            // A room's tiles are switched as a group, using the first tile's height for the whole
            // room.
            int floorLevel = Mathf.FloorToInt(floors[i][0].transform.position.y / 3);
            if ((floorLevel <= currentFloor && !hideLowerFloors) || floorLevel == currentFloor)
            {
                for (int j = 0; j < floors[i].Count; ++j)
                {
                    floors[i][j].SetActive(true);
                }
            }
            else
            {
                for (int j = 0; j < floors[i].Count; ++j)
                {
                    floors[i][j].SetActive(false);
                }
            }
        }
        //manage props visibility
        for (int i = 0; i < objects.Count; ++i)
        {
            // Room 0, the exterior, is left alone. Other rooms take their level from the first
            // non-null object, rounded rather than floored: an object at y = 4.6 counts as floor
            // 2, since 4.6 / 3 ≈ 1.53. Rooms with no placed object are skipped.
            if(objects[i].Count == 0 || i == 0)
            {
                continue;
            }
            int floorLevel = -1;
            for (int j = 0; j < objects[i].Count; ++j)
            {
                if (objects[i][j] != null)
                {
                    floorLevel = Mathf.RoundToInt(objects[i][j].transform.position.y / 3.0f);
                    break;
                }
            }
            if (floorLevel == -1)
            {
                continue;
            }
            if ((floorLevel <= currentFloor && !hideLowerFloors) || floorLevel == currentFloor)
            {
                for (int j = 0; j < objects[i].Count; ++j)
                {
                    if (objects[i][j] != null)
                    {
                        objects[i][j].SetActive(true);
                    }
                }
            }
            else
            {
                for (int j = 0; j < objects[i].Count; ++j)
                {
                    if (objects[i][j] != null)
                    {
                        objects[i][j].SetActive(false);
                    }
                }
            }
        }
    }

    public void Cancel()
    {
        // For the five dragging modes, an object that is both new (currentObject -1) and not
        // lifted (movingObj.x -1) is destroyed; anything else goes back to its stored location.
        if (editMode == EditMode.placing || editMode == EditMode.walling || editMode == EditMode.marking || editMode == EditMode.waypointing || editMode == EditMode.previewWaypointing)
        {
            //Add new was where we were in the furniture array... in all layers? just removed that.
            if (currentObject == -1 && movingObj.x == -1) //new to workspace, destroy gameobject
            {
                Destroy(currentPlacingObj);
            }
            else //otherwise we need to put it back where it was
            {
                // Stored locations for props, walls and tiles are (x, z, y) and are swapped back
                // to (x, y, z) for positioning. Waypoints stored their world position in movingObj
                // and are put back as is.
                Vector3 theLoc = new Vector3(0,0,0);
                if (editMode == EditMode.placing)
                {
                    theLoc = objectLocations[(int)movingObj.x][(int)movingObj.y];
                }
                else if (editMode == EditMode.walling)
                {
                    theLoc = wallLocations[currentObject];
                }
                else if (editMode == EditMode.marking)
                {
                    theLoc = floorLocations[(int)movingObj.x][(int)movingObj.y];
                }
                else if (editMode == EditMode.waypointing || editMode == EditMode.previewWaypointing)
                {
                    theLoc = movingObj;
                }

                // Cell and level are recomputed from the stored location so the wall's grid entry
                // can be restored. A wall stored at (10, 4, 3) gives cell (10, 4), level 1.
                currentGridX = Mathf.FloorToInt(theLoc.x);
                currentGridY = Mathf.FloorToInt(theLoc.y);
                currentGridLevel = Mathf.FloorToInt(theLoc.z / 3.0f);

                if (currentPlacingObj.tag == "Furniture")
                {
                    currentPlacingObj.transform.position = new Vector3(theLoc.x, theLoc.z, theLoc.y);
                    // The prop's grid entry goes back into the exact slot it was lifted from.
                    furnitureGrid[(int)movingObjLastGrid.x, (int)movingObjLastGrid.y, (int)movingObjLastGrid.z] = new Vector3(movingObj.x, movingObj.y, movingObj.z);
                }
                else if (currentPlacingObj.tag == "Wall")
                {
                    // The wall's index goes back into the wallGrid cell that SelectWall had
                    // cleared.
                    wallObjects[currentObject].transform.position = new Vector3(theLoc.x, theLoc.z, theLoc.y);
                    wallGrid[currentGridX, currentGridY, currentGridLevel] = currentObject;
                }
                else if (currentPlacingObj.tag == "Marker")
                {
                    currentPlacingObj.transform.position = new Vector3(theLoc.x, theLoc.z, theLoc.y);
                }
                else if (currentPlacingObj.tag == "Tour Waypoint")
                {
                    cameraWaypoints[currentObject].transform.position = new Vector3(theLoc.x, theLoc.y, theLoc.z);
                }
                else if (currentPlacingObj.tag == "Preview Waypoint")
                {
                    previewCameras[currentObject].transform.position = new Vector3(theLoc.x, theLoc.y, theLoc.z);
                }
                currentPlacingObj.layer = lastLayer; //put back on the ground layer so this becomes raycastable to move furniture once placed
                for (int i = 0; i < currentPlacingObj.transform.childCount; ++i)
                {
                    currentPlacingObj.transform.GetChild(i).gameObject.layer = lastLayer;
                }
                // Resetting movingObj and movingObjLastGrid keeps a later Cancel or commit from
                // treating a new object as a lifted one.
                movingObj = new Vector3(-1, -1, -1);
                movingObjLastGrid = new Vector3(-1, -1, -1);
            }
            //clean up
            if (editMode == EditMode.marking)
            {
                // A cancelled marking also drops the pending room assignment.
                currentRoomAssignment = -1;
            }
            currentObject = -1;
        }
        //clean up ui selection of moving objects
        else if (editMode == EditMode.disabled)
        {
            // Cancelling from disabled while viewing through a waypoint puts the main camera back
            // where it was before SelectWaypoint or SelectPreviewWaypoint moved it.
            if (currentCameraWaypoint > -1)
            {
                Camera.main.transform.position = lastCameraPosition;
                Camera.main.transform.rotation = lastCameraRotation;
                currentCameraWaypoint = -1;
            }
        }
        // Every path ends in none with the UI shown again.
        MainUIScript.S.HideUI(false);
        editMode = EditMode.none;
    }

    public void SelectProp(Vector3 pos)
    {
        // Called by the prop selector with (cell x, cell z, slot); an empty slot returns to none.
        // Otherwise the prop is lifted: its grid entry is cleared, it moves to layer 2 with its
        // direct children, and movingObj and movingObjLastGrid remember its entry and slot for
        // commit or Cancel.
        MainUIScript.S.HidePropSelector(true);
        Vector3 theIndex = furnitureGrid[(int)pos.x, (int)pos.y, (int)pos.z];
        if (theIndex.x == -1)
        {
            editMode = EditMode.none;
            MainUIScript.S.ErrorText = "Nothing is in that slot";
            return;
        }
        currentPlacingObj = objects[(int)theIndex.x][(int)theIndex.y];
        currentObjectType = objectID[(int)theIndex.x][(int)theIndex.y];
        // currentObject becomes the set index stored in the entry.
        currentObject = (int)furnitureGrid[(int)pos.x, (int)pos.y, (int)pos.z].y;
        furnitureGrid[(int)pos.x, (int)pos.y, (int)pos.z] = new Vector3(-1, -1, -1);
        lastLayer = currentPlacingObj.layer;
        currentPlacingObj.layer = 2;
        movingObj = new Vector3((int)theIndex.x, (int)theIndex.y, (int)theIndex.z);
        movingObjLastGrid = new Vector3((int)pos.x, (int)pos.y, (int)pos.z);
        for(int i = 0; i < currentPlacingObj.transform.childCount; ++i)
        {
            currentPlacingObj.transform.GetChild(i).gameObject.layer = 2;
        }
        // Placing mode then drags the prop. Click's lifted-prop branch puts it into the first free
        // slot of the new cell.
        editMode = EditMode.placing;
    }

    public void SelectWall(int index, int selection)
    {
        // Any previous side highlight is undone first. Selection codes: 1 lifts the wall for
        // moving, 2 to 5 highlight sides 0 to 3, and 6 opens the breakable id editor. Other values
        // only close the selector.
        ResetWallSideHighlights();
        //0 == edit
        if (selection == 1)
        {
            currentPlacingObj = wallObjects[index];
            lastLayer = currentPlacingObj.layer;
            currentGridX = Mathf.FloorToInt(currentPlacingObj.transform.position.x);
            currentGridY = Mathf.FloorToInt(currentPlacingObj.transform.position.z);
            currentGridLevel = Mathf.FloorToInt(currentPlacingObj.transform.position.y/3.0f);

            // The wall's id and index come from wallGrid at its cell and level. The cell is then
            // freed so the wall can be dropped anywhere, including back in place; Cancel refills
            // it.
            currentObjectType = wallIndex[wallGrid[currentGridX, currentGridY, currentGridLevel]];
            currentObject = wallGrid[currentGridX, currentGridY, currentGridLevel];
            wallGrid[currentGridX, currentGridY, currentGridLevel] = -1;
            currentPlacingObj.layer = 2;
            for(int i = 0; i < currentPlacingObj.transform.childCount; ++i)
            {
                currentPlacingObj.transform.GetChild(i).gameObject.layer = 2;
            }
            // Walling mode with currentObject set makes Click update this wall's entries instead
            // of appending a new wall.
            editMode = EditMode.walling; //stores into wallObjects array
        }
        else if (selection > 1 && selection < 6)
        {
            //select interior side
            MeshRenderer[] mat = wallObjects[index].GetComponent<Wall>().Wallpaper;
            // A prefab may have fewer wallpaper renderers than four sides. Selecting a missing
            // side reports an error and returns before the selector is hidden.
            if (selection-2 >= mat.Length)
            {
                MainUIScript.S.ErrorText = "Side does not exist on prefab/mesh!";
                return;
            }
            // The side's current material is kept in lastWallMaterial so that
            // ResetWallSideHighlights can put it back. Selection 4, for example, highlights side 2
            // and records (index, 2).
            lastWallMaterial = mat[selection - 2].material;
            mat[selection - 2].material = Resources.Load<Material>("Materials/WallHighlight");
            wallObjects[index].GetComponent<Wall>().Wallpaper = mat;
            lastWallSideViewed = new Vector2(index, selection - 2);
            MainUIScript.S.ShowWallSelection(index, selection - 2, wallObjects[index].GetComponent<Wall>().ConnectedRooms[selection - 2]);
        }
        else if (selection == 6)
        {
            string id = string.Empty;
            // The required id shown comes from the first side connected to a room, meaning a value
            // above -1. If no side is connected, it stays empty.
            foreach (int room in wallObjects[index].GetComponent<Wall>().ConnectedRooms)
            {
                if (room > -1)
                {
                    id = breakableWallRequiredID[room];
                    break;
                }
            }
            MainUIScript.S.ShowWallBreakableID(index, id);
        }
        MainUIScript.S.HideWallSelector(true);
    }

    public void SelectWaypoint(int index, int selection)
    {
        //0 == tour touring camera
        if (selection == 1)
        {
            //save current position
            lastCameraPosition = Camera.main.transform.position;
            // Selection 1 views through the waypoint: the current camera pose is saved, the camera
            // jumps to the waypoint, and the mode stays disabled until SetupCamera stores the view
            // or Cancel restores the old one.
            lastCameraRotation = Camera.main.transform.rotation;
            //move camera
            Camera.main.transform.position = cameraWaypoints[index].transform.position;
            Camera.main.transform.rotation = cameraWaypoints[index].transform.rotation;
            currentCameraWaypoint = index;
            //show camera save option
            MainUIScript.S.SetupCamera(cameraWaypoints[index].name, true);
            //disable editmode, while control is set to landscape
            editMode = EditMode.disabled;
        }
        else if (selection == 2) //touring waypoint fly through
        {
            // Selection 2 flies through this waypoint and every later one in list order. The saved
            // pose and currentCameraWaypoint let Cancel return the camera afterwards.
            List<Vector3> locs = new List<Vector3>();
            List<Quaternion> rots = new List<Quaternion>();
            //If not selected first, check camera starting point for all following waypoints
            for (int i = index; i < cameraWaypoints.Count; ++i)
            {
                locs.Add(cameraWaypoints[i].transform.position);
                rots.Add(cameraWaypoints[i].transform.rotation);
            }
            //save current position
            lastCameraPosition = Camera.main.transform.position;
            lastCameraRotation = Camera.main.transform.rotation;
            currentCameraWaypoint = index;
            CameraManagerScript.S.FlyThrough(locs, rots);
        }
        else if (selection == 3) //only use affects editmode
        {
            // Selection 3 lifts the waypoint for moving, and movingObj keeps its world position so
            // Cancel can put it back.
            currentPlacingObj = cameraWaypoints[index];
            currentObject = index;
            lastLayer = currentPlacingObj.layer;
            currentPlacingObj.layer = 2;
            movingObj = currentPlacingObj.transform.position;
            for (int i = 0; i < currentPlacingObj.transform.childCount; ++i)
            {
                currentPlacingObj.transform.GetChild(i).gameObject.layer = 2;
            }
            editMode = EditMode.waypointing;
        }
        else if (selection == 4)
        {
            //edit waypoint
            MainUIScript.S.ShowWaypointReorder(index);
            // Selection 4 opens the reorder UI, which calls ReorderWaypoint.
            editMode = EditMode.none;
        }
        else if (selection == 5)
        {
            currentPlacingObj = cameraWaypoints[index];
            // Selection 5 deletes the waypoint, and later waypoints shift down one index.
            cameraWaypoints.RemoveAt(index);
            Destroy(currentPlacingObj);
            editMode = EditMode.none;
        }
        MainUIScript.S.HideTourCameraSelector(true);
    }

    public void SelectPreviewWaypoint(int index, int selection)
    {
        //0 == tour preview camera
        if (selection == 1)
        {
            //save current position
            lastCameraPosition = Camera.main.transform.position;
            // Selection 1 works as in SelectWaypoint, but for the room's preview camera. Camera
            // controls are enabled so the view can be adjusted before SetupCamera stores it.
            lastCameraRotation = Camera.main.transform.rotation;
            //move camera
            Camera.main.transform.position = previewCameras[index].transform.position;
            Camera.main.transform.rotation = previewCameras[index].transform.rotation;
            currentCameraWaypoint = index;
            //show camera save option
            MainUIScript.S.SetupCamera(previewCameras[index].name, false);
            //disable editmode, while control is set to landscape
            editMode = EditMode.disabled;
            UserInterfaceScript.S.ControlsEnabled = true;
        }
        else if (selection == 2) //only use affects editmode
        {
            // Selection 2 lifts the preview camera for moving in previewWaypointing mode.
            currentPlacingObj = previewCameras[index];
            currentObject = index;
            lastLayer = currentPlacingObj.layer;
            currentPlacingObj.layer = 2;
            movingObj = currentPlacingObj.transform.position;
            for (int i = 0; i < currentPlacingObj.transform.childCount; ++i)
            {
                currentPlacingObj.transform.GetChild(i).gameObject.layer = 2;
            }
            editMode = EditMode.previewWaypointing;
        }
        else if (selection == 3)
        {
            // Selection 3 puts the preview camera back at the origin with no rotation.
            previewCameras[index].transform.position = new Vector3(0, 0, 0);
            previewCameras[index].transform.rotation = Quaternion.identity;
            editMode = EditMode.none;
        }
        MainUIScript.S.HidePreviewCameraSelector(true);
    }

    public void SetupCamera(string name, bool touringCamera)
    {
        // Copies the given name and the main camera's pose into the waypoint or preview camera at
        // currentCameraWaypoint, so a view must first have been opened by selection 1. The camera
        // then returns to the saved pose and the index is cleared.
        if (touringCamera)
        {
            cameraWaypoints[currentCameraWaypoint].name = name;
            cameraWaypoints[currentCameraWaypoint].transform.position = Camera.main.transform.position;
            cameraWaypoints[currentCameraWaypoint].transform.rotation = Camera.main.transform.rotation;
        }
        else
        {
            previewCameras[currentCameraWaypoint].name = name;
            previewCameras[currentCameraWaypoint].transform.position = Camera.main.transform.position;
            previewCameras[currentCameraWaypoint].transform.rotation = Camera.main.transform.rotation;
        }
        Camera.main.transform.position = lastCameraPosition;
        Camera.main.transform.rotation = lastCameraRotation;
        currentCameraWaypoint = -1;


        editMode = EditMode.none;
    }

    public void ReorderWaypoint(int index, int insertIndex)
    {
        // The insert index applies to the list after removal: for [A, B, C, D], moving index 0 to
        // 2 gives [B, C, A, D].
        GameObject way = cameraWaypoints[index];
        cameraWaypoints.RemoveAt(index);
        cameraWaypoints.Insert(insertIndex, way);
    }

    public void AssignWallSide(int index, int side, int room)
    {
        // side is 0..3 and room is a per-room index. The room's first wall collection, not its
        // current one, is applied, which recolors every wall side connected to that room when that
        // collection has an id.
        wallObjects[index].GetComponent<Wall>().ConnectedRooms[side] = room;
        LoadWallCollection(room, wallCollections[room][0]);
        editMode = EditMode.none;
    }

    /// <summary>
    /// only visually the same, room id is not selected when this is called, it's just the breakable type id, which is stored in breakableWallRequiredID
    /// </summary>
    /// <param name="index"></param>
    /// <param name="id"></param>
    public void AssignWallRequiredID(int index, string id)
    {
        // Writes the id into breakableWallRequiredID for every room connected to any side of the
        // wall; sides holding -1 are skipped.
        foreach (int room in wallObjects[index].GetComponent<Wall>().ConnectedRooms)
        {
            if (room > -1)
            {
                breakableWallRequiredID[room] = id;
            }
        }
    }

    public void ResetWallSideHighlights()
    {
        // Restores the material that the last side highlight replaced and clears lastWallMaterial;
        // with no active highlight it does nothing.
        if (lastWallMaterial != null)
        {
            MeshRenderer[] mat = wallObjects[(int)lastWallSideViewed.x].GetComponent<Wall>().Wallpaper;
            mat[(int)lastWallSideViewed.y].material = lastWallMaterial;
            wallObjects[(int)lastWallSideViewed.x].GetComponent<Wall>().Wallpaper = mat;
            lastWallMaterial = null;
        }
    }

    public void Spawn(GameObject obj, bool isFurniture, string id, int roomID)
    {
        // Spawning is refused unless the editor is idle. A new copy of obj becomes
        // currentPlacingObj on layer 2 with its direct children, and id is kept as
        // currentObjectType for the commit.
        if (editMode == EditMode.none)
        {
            currentObjectType = id;
            currentObject = -1;
            GameObject curPlObj = Instantiate(obj);
            currentPlacingObj = curPlObj;
            lastLayer = currentPlacingObj.layer;
            currentPlacingObj.layer = 2;
            for(int i = 0; i < currentPlacingObj.transform.childCount; ++i)
            {
                currentPlacingObj.transform.GetChild(i).gameObject.layer = 2;
            }
            // isFurniture false means a wall, which is then dragged in walling mode.
            if (isFurniture)
            {
                // With autoPlace, furniture is committed at once instead of dragged. It goes to
                // the first tile of room roomID, or to the origin for the exterior, and into the
                // first free slot of that cell, with the same bookkeeping as Click's new-prop
                // branch.
                if (autoPlace)
                {
                    Vector3 spawnLoc = new Vector3(0,0,0);
                    // A room above 0 needs at least one floor tile, since the first tile's
                    // position becomes the spawn point.
                    if (roomID > 0) //spawn furniture in center of room if it's not the exterior
                    {
                        spawnLoc = floors[roomID][0].transform.position;
                    }

                    curPlObj.transform.position = spawnLoc;
                    curPlObj.transform.rotation = Quaternion.identity;
                    currentGridX = Mathf.FloorToInt(spawnLoc.x);
                    currentGridY = Mathf.FloorToInt(spawnLoc.z);
                    currentGridLevel = Mathf.FloorToInt(spawnLoc.y/3.0f);
                    for (int i = 0; i < TEMPLATE_MAX_FURNITURE_SLOTS_PER_FLOOR; ++i)
                    {
                        //find first avail gridspace, x,y is for room assignment, z is so we don't have to loop through and count all of the assigned grid spaces
                        if (furnitureGrid[currentGridX, currentGridY, i].x == -1)
                        {
                            currentObject = 0;
                            // This bookkeeping indexes with currentCollectionRoom and
                            // currentSetType rather than roomID, so a room and set must be
                            // selected.
                            if (objects[currentCollectionRoom][currentSetType] != null)
                            {
                                ClearFurnitureSlot(currentCollectionRoom, currentSetType);
                                Destroy(objects[currentCollectionRoom][currentSetType]); //cleanup
                            }
                            objectID[currentCollectionRoom][currentSetType] = currentObjectType;
                            objects[currentCollectionRoom][currentSetType] = currentPlacingObj;
                            objectLocations[currentCollectionRoom][currentSetType] = new Vector3(currentPlacingObj.transform.position.x, currentPlacingObj.transform.position.z, currentPlacingObj.transform.position.y);
                            currentPlacingObj.layer = lastLayer;
                            for (int j = 0; j < currentPlacingObj.transform.childCount; ++j)
                            {
                                currentPlacingObj.transform.GetChild(j).gameObject.layer = lastLayer;
                            }
                            furnitureGrid[currentGridX, currentGridY, i] = new Vector3(currentCollectionRoom, currentSetType, currentObject);
                            if (currentCollectionRoom == 0 && currentPlacingObj.GetComponent<RenovationType>().RenoCapabilityString == "Roofing")
                            {
                                roofs.Add(currentPlacingObj);
                            }
                            break;
                        }
                    }
                    
                    // Drag state is reset as UnClick would reset it, since no hold follows an
                    // auto-placed prop.
                    editMode = EditMode.none;
                    //placed currenntPlacingObj, save to array? dequeue?
                    currentCollectionPrefab = currentPlacingObj;
                    currentPlacingObj = null;
                    currentObjectType = string.Empty;
                    currentObject = -1;
                    heldDown = false;
                    movingObj = new Vector3(-1, -1, -1);
                }
                else
                {
                    editMode = EditMode.placing;
                }
            }
            else
            {
                editMode = EditMode.walling;
                //walls autorotate from editor prefabs, ok for now, user can rotate from there too
            }
        }
        else
        {
            MainUIScript.S.ErrorText = "Currently placing an object/marking an area!";
        }
    }

    public void SpawnWaypoint(bool touring)
    {
        currentObject = -1;
        GameObject curPlObj = null;
        // A tour waypoint is spawned at the origin and follows the mouse in waypointing mode.
        // Preview cameras are not spawned here, because one exists per room. Instead the camera
        // moves 20 units above the selected room's preview camera, looks down at it and opens its
        // selector at its screen position.
        if (touring)
        {
            curPlObj = Instantiate(Resources.Load<GameObject>("Prefabs/TourWaypoint"), Vector3.zero, Quaternion.identity);
            editMode = EditMode.waypointing;
            currentPlacingObj = curPlObj;
            lastLayer = currentPlacingObj.layer;
            currentPlacingObj.layer = 2;
        }
        else
        {
            // Preview needs a selected room, because MainUIScript's CurrentRoom indexes
            // previewCameras.
            if (MainUIScript.S.CurrentRoom == -1)
            {
                MainUIScript.S.ErrorText = "No rooms selected!";
                return;
            }
            //everything will be recentered as this is a preview camera
            Vector3 spawnLoc = previewCameras[MainUIScript.S.CurrentRoom].transform.position;
            Camera.main.transform.position = new Vector3(spawnLoc.x, spawnLoc.y + 20, spawnLoc.z);
            Camera.main.transform.LookAt(spawnLoc);
            MainUIScript.S.ShowPreviewCameraSelector(MainUIScript.S.CurrentRoom, Camera.main.WorldToScreenPoint(spawnLoc));
            editMode = EditMode.disabled;
        }
    }

    public void HideBreakableToWalls()
    {
        //show all walls marked as breakable, don't destroy the prefabs until saving a new item
        foreach (int go in breakableWalls)
        {
            // Reactivates every wall hidden by SwapStructure and hides every spawned breakable.
            // Both stay in their lists, so the swap can be shown again.
            if (go > -1)
            {
                wallObjects[go].SetActive(true);
            }
        }
        foreach (GameObject go in breakables)
        {
            if (go != null)
            {
                go.SetActive(false);
            }
        }
        DeletePointers();
    }

    ///<summary>Swaps a normal wall for a breakable wall. Spawns the breakable wall prefab in the location of the closest wall to the grid plane. Stores the index of the destroyed and therefore breaked wall and stores the breakable wall object</summary>
    public void SwapStructure(GameObject obj, CollectionToolUIScript.CollectionType type, string id, int roomID)
    {
        // Only the breakable type is handled, and only for a room with a selected wall. A copy of
        // obj takes the wall's connected rooms, its stored location (swapped from (x, z, y)) and
        // its rotation.
        if (type == CollectionToolUIScript.CollectionType.breakable)//breakable
        {
            if (breakableWalls[roomID] > -1) //only swap if a wall has been selected
            {
                int breakWallID = breakableWalls[roomID];
                GameObject go = Instantiate(obj);
                go.GetComponent<Wall>().ConnectedRooms = wallObjects[breakWallID].GetComponent<Wall>().ConnectedRooms; //transfer connection stuff
                go.transform.position = new Vector3(wallLocations[breakWallID].x, wallLocations[breakWallID].z, wallLocations[breakWallID].y);
                go.transform.rotation = wallRotations[breakWallID];
                // The room's previous breakable is destroyed and replaced, the id is recorded, and
                // the original wall is hidden instead of destroyed so HideBreakableToWalls can
                // show it again.
                Destroy(breakables[roomID]); //destroy the old breakable... 
                breakables[roomID] = go;
                BreakableWallToID[roomID] = id;
                wallObjects[breakWallID].SetActive(false);
            }
        }
    }

    public void SwapMaterials(Material mat, CollectionToolUIScript.CollectionType type, string id, int roomID)
    {
        // For walls, every side whose connected room equals roomID gets mat on both its full and
        // its half renderer. Setting sharedMaterial assigns the material asset itself rather than
        // a per-renderer instance. The id is recorded per room so saves write it into the wall
        // collection.
        if (type == CollectionToolUIScript.CollectionType.walls)
        {
            wallMatsID[roomID] = id;
            //go through all the walls, if it's part of this set.. change the mat
            foreach (GameObject obj in wallObjects)
            {
                if (obj == null)
                {
                    continue;
                }
                MeshRenderer[] mats = obj.GetComponent<Wall>().Wallpaper;
                MeshRenderer[] mats2 = obj.GetComponent<Wall>().wallpaperHalf;
                // Both renderer arrays are matched to ConnectedRooms by side index, so neither may
                // have more entries than ConnectedRooms.
                for (int i = 0; i < mats.Length; ++i)
                {
                    if (obj.GetComponent<Wall>().ConnectedRooms[i] == roomID)
                    {
                        mats[i].sharedMaterial = mat;
                    }
                }
                for (int i = 0; i < mats2.Length; ++i)
                {
                    if (obj.GetComponent<Wall>().ConnectedRooms[i] == roomID)
                    {
                        mats2[i].sharedMaterial = mat;
                    }
                }
                obj.GetComponent<Wall>().Wallpaper = mats;
                obj.GetComponent<Wall>().WallpaperHalf = mats2;
            }
        }
        else if (type == CollectionToolUIScript.CollectionType.floors)
        {
            // For floors, only this room's tiles change, through the renderer on each tile's first
            // child.
            floorMatsID[roomID] = id;
            //only for the current room
            foreach (GameObject obj in floors[roomID])
            {
                obj.transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial = mat; //floor is always the first child
            }
        }
    }

    public void AssignRoom(GameObject obj, string objID, Room room, int id)
    {
        // Starts marking a new floor tile for the room manager named id, which is per-room index
        // id + 1. A copy of obj follows the mouse on layer 2, and the room is selected here and in
        // the UI so its markers show while placing. Click in marking mode then adds the tile to
        // that room.
        currentObjectType = objID;
        currentObject = -1;
        GameObject curPlObj = Instantiate(obj);
        currentPlacingObj = curPlObj;
        lastLayer = currentPlacingObj.layer;
        currentPlacingObj.layer = 2;
        //sets the children to layer 2 too
        for(int i = 0; i < currentPlacingObj.transform.childCount; ++i)
        {
            currentPlacingObj.transform.GetChild(i).gameObject.layer = 2;
        }
        currentRoomAssignment = id; //this is the ROOM ASSIGNMENT - which index the marker will be placed into
        //select the last
        ChooseCollectionRoom(id + 1);
        MainUIScript.S.SelectCollectionsRoom(room.RoomName);
        MainUIScript.S.CurrentRoom = id + 1;

        editMode = EditMode.marking; //otherwise basically works exactly like furniture
    }

    public void RemovingRoomType(int id)
    {
        //lotta work.
        //revert to exterior.
        MainUIScript.S.CurrentRoom = -1;
        // Selection is cleared first so that the ChooseCollectionRoom(0) call at the end sees a
        // change and does not try to hide the markers of a manager that no longer exists.
        currentCollectionRoom = -1;

        //find the room manager index
        int theRoomIndex = -1;
        // The manager named id sits at list position i, and its per-room data at index i + 1.
        // Every per-room list drops index i + 1, and the room's floor tiles, preview camera and
        // props are destroyed. Example: managers "0", "1" and "2" with id 1 lose per-room index 2,
        // and "2" is renamed "1".
        for (int i = 0; i < roomManagers.Count; ++i) //skip exterior
        {
            if (roomManagers[i].name == id.ToString())
            {
                //destory furniture and clean up references rather than storing inactive forever.
                props.RemoveAt(i + 1);
                windowCollections.RemoveAt(i + 1);
                doorCollections.RemoveAt(i + 1);
                wallCollections.RemoveAt(i + 1);
                floorCollections.RemoveAt(i + 1);
                windows.RemoveAt(i + 1);
                doors.RemoveAt(i + 1);
                breakables.RemoveAt(i + 1);
                breakableWalls.RemoveAt(i + 1);
                breakableWallToID.RemoveAt(i + 1);
                breakableWallRequiredID.RemoveAt(i + 1);
                for(int j = 0; j < floors[i+1].Count; ++j)
                {
                    Destroy(floors[i + 1][j]);
                }
                floors.RemoveAt(i + 1);
                floorLocations.RemoveAt(i + 1);
                currentFurnitureCollectionSets.RemoveAt(i + 1);
                currentWindowsCollectionSets.RemoveAt(i + 1);
                currentDoorCollectionSets.RemoveAt(i + 1);
                currentWallCollectionSets.RemoveAt(i + 1);
                currentFloorCollectionSets.RemoveAt(i + 1);
                Destroy(previewCameras[i + 1]);
                previewCameras.RemoveAt(i + 1);
                theRoomIndex = i;
                for(int j = 0; j < objects[i+1].Count; ++j)
                {
                    Destroy(objects[i + 1][j]);
                }
            }
            else if (int.Parse(roomManagers[i].name) > id)
            {
                // Managers with higher numbers are renamed one lower, so their names stay one
                // below their per-room indexes.
                roomManagers[i].name = (int.Parse(roomManagers[i].name) - 1).ToString();
            }
        }
        //go through all walls and replace all associations - shift down numbers for any above current removing id
        foreach (GameObject obj in wallObjects)
        {
            if (obj == null)
            {
                continue;
            }
            Wall wall = obj.GetComponent<Wall>();
            for (int i = 0; i < wall.ConnectedRooms.Length; ++i)
            {
                // Wall sides store room numbers, so values above id are lowered by one as well.
                if (wall.ConnectedRooms[i] > id)
                {
                    wall.ConnectedRooms[i] = wall.ConnectedRooms[i] - 1;
                }
            }
        }
        if (theRoomIndex != -1)
        {
            //actually remove the roommanager
            Destroy(roomManagers[theRoomIndex]);
            // roomManagers itself is shortened only after the loop, so the positions i stay valid
            // while the loop runs.
            roomManagers.RemoveAt(theRoomIndex);
        }
        objects.RemoveAt(theRoomIndex + 1);
        objectLocations.RemoveAt(theRoomIndex + 1);
        objectID.RemoveAt(theRoomIndex + 1);
        ChooseCollectionRoom(0);
        MainUIScript.S.SelectCollectionsRoom(string.Empty);
    }

    public void Delete(Vector3 pos)
    {
        // Acts on the last MouseMove hit with the delete mask; with no hit, nothing happens.
        if(hit.collider == null)
        {
            return;
        }
        GameObject hitObj = hit.collider.gameObject;
        //parents are the reason!!
        Ray detectionRay = Camera.main.ScreenPointToRay(pos);
        Physics.Raycast(detectionRay, out hit, 100.0f, detectMarkers);
        // Markers are not replaced by their parent, because a marker tile's parent is its room
        // manager.
        if (hitObj.transform.parent != null && hitObj.tag != "Marker")
        {
            hitObj = hitObj.transform.parent.gameObject;
        }
        //furniture
        if (hitObj.tag == "Furniture")
        {
            // Props are not deleted directly. The slot list of their cell goes to the prop
            // selector with the delete flag true, and DeleteProp then removes the chosen slot.
            List<string> furNames = new List<string>();
            for(int i = 0; i < TEMPLATE_MAX_FURNITURE_SLOTS_PER_FLOOR; ++i)
            {
                Vector3 curObj = furnitureGrid[(int)hitObj.transform.position.x, (int)hitObj.transform.position.z, i];
                if (curObj.x != -1)
                {
                    furNames.Add(objects[(int)curObj.x][(int)curObj.y].name);
                }
                else
                {
                    furNames.Add("empty");
                }
            }
            MainUIScript.S.ShowPropSelector(furNames, pos, new Vector3(hitObj.transform.position.x, hitObj.transform.position.z, 0), true);
            editMode = EditMode.disabled;
            MainUIScript.S.HideUI(false);
        }
        //walls
        else if (hitObj.tag == "Wall")
        {
            // The wall is found through wallGrid at its cell and level.
            currentGridX = Mathf.FloorToInt(hitObj.transform.position.x);
            currentGridY = Mathf.FloorToInt(hitObj.transform.position.z);
            currentGridLevel = Mathf.FloorToInt(hitObj.transform.position.y / 3.0f);
            //make room for new wall to take wallIndex spot - set to -1
            int theWallIndex = wallGrid[currentGridX, currentGridY, currentGridLevel];
            // The wall's slot in the four lists is kept but blanked, so indexes held elsewhere
            // stay valid, and the grid cell is freed.
            Destroy(wallObjects[theWallIndex]);
            wallObjects[theWallIndex] = null;
            wallIndex[theWallIndex] = string.Empty;
            wallLocations[theWallIndex] = new Vector3(-1, -1, -1);
            wallRotations[theWallIndex] = Quaternion.identity;
            wallGrid[currentGridX, currentGridY, currentGridLevel] = -1;
        }
        //the marking can just be moved directly, no mass props removing
        else if (hitObj.tag == "Marker")
        {
            //hitObj will be the parent the tile
            int theRoomMgrIndex = roomManagers.FindIndex(x => x == hitObj.transform.parent.gameObject);
            // The tile's room comes from its parent manager, with list position k as per-room
            // index k + 1, and its entry is found by matching x and z. Both floors and
            // floorLocations lose that entry.
            int theFloorIndex = floors[theRoomMgrIndex + 1].FindIndex(x => x.transform.position.x == hitObj.transform.position.x && x.transform.position.z == hitObj.transform.position.z);
            Destroy(floors[theRoomMgrIndex + 1][theFloorIndex]);
            floors[theRoomMgrIndex + 1].RemoveAt(theFloorIndex);
            floorLocations[theRoomMgrIndex + 1].RemoveAt(theFloorIndex);
            //have to destroy this because it's a prefab holding the floor and marker
            Destroy(hitObj);
        }
    }

    public void DeleteProp(Vector3 pos)
    {
        MainUIScript.S.HidePropSelector(true);
        // Called by the prop selector with (cell x, cell z, slot). The occupying set's object is
        // destroyed and its object, id and location are blanked. The (-1, -1, -1) location makes
        // later ClearFurnitureSlot calls for that set return at once.
        Vector3 theIndex = furnitureGrid[(int)pos.x, (int)pos.y, (int)pos.z];
        if (theIndex.x == -1)
        {
            editMode = EditMode.none;
            MainUIScript.S.ErrorText = "Nothing is in that slot";
            return;
        }
        Destroy(objects[(int)theIndex.x][(int)theIndex.y]);
        objects[(int)theIndex.x][(int)theIndex.y] = null;
        objectID[(int)theIndex.x][(int)theIndex.y] = string.Empty;
        objectLocations[(int)theIndex.x][(int)theIndex.y] = new Vector3(-1, -1, -1);
        furnitureGrid[(int)pos.x, (int)pos.y, (int)pos.z] = new Vector3(-1, -1, -1);
        editMode = EditMode.none;
    }

    private void ClearFurnitureSlot(int room, int set)
    {
        // Frees every slot, in the cell where the set's object was last stored, that still points
        // at this room and set. The location is (x, z, y), so x and y pick the cell:
        // objectLocations[2][1] = (12, 5, 3) scans cell (12, 5) and resets the slots holding room
        // 2, set 1. A negative x means nothing is placed.
        Vector3 loc = objectLocations[room][set];
        if (loc.x < 0)
        {
            return;
        }
        for (int i = 0; i < TEMPLATE_MAX_FURNITURE_SLOTS_PER_FLOOR; ++i)
        {
            Vector3 slot = furnitureGrid[(int)loc.x, (int)loc.y, i];
            if ((int)slot.x == room && (int)slot.y == set)
            {
                furnitureGrid[(int)loc.x, (int)loc.y, i] = new Vector3(-1, -1, -1);
            }
        }
    }

    /// <summary>Destroys pointers</summary>
    private void DeletePointers()
    {
        for (int i = 0; i < pointers.Count; ++i)
        {
            Destroy(pointers[i]);
        }
        pointers.Clear();
    }

    public void RebuildMetaData(int rebuildAll)
    {
    }

    public void RebuildProps(int rebuildAll)
    {
    }

    public void RebuildAllCollections()
    {
        // Walks every room and set with the selection temporarily moved there, then restores the
        // backed-up room, set and collection.
        int currentCollectionRoomBack = currentCollectionRoom;
        int currentSetTypeBack = currentSetType;
        Vector3 currentCollectionBack = new Vector3(currentCollection.x, currentCollection.y, currentCollection.z);

        for (int i = 0; i < props.Count; ++i)
        {
            currentCollectionRoom = i;
            for (int j = 0; j < props[i].Count; ++j)
            {
                currentSetType = j;
                if(props[i][j].Collections.Count > 0)
                {
                    Debug.Log("Generating in room "+i+" set "+j);
                    for(int k = 0; k < props[i][j].Collections.Count; ++k)
                    {
                        // currentCollection is set from a Vector2, so its z becomes 0.
                        currentCollection = new Vector2(j, k);
                        // Per set, only the first collection that has a furniture id and is not
                        // named dilapidated, in any case, is loaded; the break after it moves on
                        // to the next set.
                        if (props[currentCollectionRoom][currentSetType].Collections[k].FurnitureIndex != string.Empty && props[currentCollectionRoom][currentSetType].Collections[k].CollectionName.ToLower() != "dilapidated")//we can save empty collections to the database
                        {
                            string[] val = props[currentCollectionRoom][currentSetType].Collections[k].FurnitureIndex.Split(new char[] { '_' });
                            // If this id has five underscore-separated parts and the next
                            // collection's id also has five, this one is passed over in favour of
                            // the next. The check only runs while k is below Count - 2.
                            if(val.Length == 5 && k < props[i][j].Collections.Count - 2) //fix for 2_103_7050_24
                            {
                                string[] val2 = props[currentCollectionRoom][currentSetType].Collections[k + 1].FurnitureIndex.Split(new char[] { '_' });
                                if (val2.Length == 5)
                                {
                                    continue;
                                }
                            }
                            // Ids containing yardprops, in any case, are passed over.
                            if(props[currentCollectionRoom][currentSetType].Collections[k].FurnitureIndex.ToLower().Contains("yardprops"))
                            {
                                continue;
                            }
                            // The UI is pointed at the same room and set before
                            // LoadFurnitureCollection shows the object and MainUIScript rebuilds
                            // from it. Afterwards the set's current index becomes -1, so
                            // SaveFurnitureCollection skips this set until a collection is chosen
                            // again.
                            MainUIScript.S.CurrentRoom = currentCollectionRoom;
                            MainUIScript.S.CurrentSetType = currentSetType;
                            LoadFurnitureCollection(currentCollectionRoom, currentSetType, props[currentCollectionRoom][currentSetType].Collections[k]);
                            MainUIScript.S.RebuildAllCollections();
                            //step off one to reset sys calls back to -1, forces regeneration
                            currentFurnitureCollectionSets[currentCollectionRoom][currentSetType] = -1;
                            break;
                        }
                    }
                }
            }
        }
        currentCollectionRoom = currentCollectionRoomBack;
        currentSetType = currentSetTypeBack;
        currentCollection = new Vector3(currentCollectionBack.x, currentCollectionBack.y, currentCollectionBack.z);
    }

    public void NewSetFurniture(int room, FurnitureTypeSet typeSet)
    {
        // A set index must exist in props, objectLocations, objectID, objects and
        // currentFurnitureCollectionSets for the room. A new set therefore appends one entry to
        // each: location (0, 0, 0), an empty id, no object and collection 0.
        props[room].Add(typeSet);
        //objects arrays
        objectLocations[room].Add(new Vector3(0, 0, 0));
        objectID[room].Add(string.Empty);
        objects[room].Add(null);
        //collection sets system
        currentFurnitureCollectionSets[room].Add(0);
        MainUIScript.S.SelectCollectionsCollection(props[room][props[room].Count - 1].SetType);
    }

    //Create a new collection for furniture
    public void NewCollectionFurniture(FurnitureCollection collection, bool select = true, bool newCollectionSlot = false)
    {
        //reset the collection info in our storage to default
        SaveFurnitureCollection(currentCollectionRoom, currentSetType, collection);
        // The SaveFurnitureCollection call above writes the shown object back into the current
        // collection when its index is in range. If the index is past the end and a room is
        // selected, it appends collection instead. newCollectionSlot appends collection as well,
        // whatever the save did, and select switches to the last collection in the set.
        if (newCollectionSlot)
        {
            props[currentCollectionRoom][currentSetType].Collections.Add(collection);
        }
        if (select)
        {
            ChooseCollection(currentSetType, props[currentCollectionRoom][currentSetType].Collections.Count - 1, CollectionToolUIScript.CollectionType.furniture);
            MainUIScript.S.SelectCollectionsCollection(props[currentCollectionRoom][currentSetType].Collections[props[currentCollectionRoom][currentSetType].Collections.Count - 1].CollectionName);
        }
    }

    public void NewCollectionWall(StructureCollection collection)
    {
        // Needs a selected room. The new collection is appended and then selected through
        // ChooseCollection, which applies its material when it has an id.
        if (currentCollectionRoom != -1)
        {
            //save the current selection so it doesn't reset
            if(wallCollections[currentCollectionRoom].Count > 0)
            {
                SaveWallCollection(currentCollectionRoom, string.Empty);
            }
            wallCollections[currentCollectionRoom].Add(collection);
            ChooseCollection(-1, wallCollections[currentCollectionRoom].Count - 1, CollectionToolUIScript.CollectionType.walls);
            MainUIScript.S.SelectCollectionsCollection(wallCollections[currentCollectionRoom][wallCollections[currentCollectionRoom].Count - 1].CollectionName);
        }
    }

    public void NewCollectionFloor(StructureCollection collection)
    {
        // Floor counterpart of NewCollectionWall, using the floor lists.
        if (currentCollectionRoom != -1)
        {
            //save the current selection so it doesn't reset
            if (floorCollections[currentCollectionRoom].Count > 0)
            {
                SaveFloorCollection(currentCollectionRoom, string.Empty);
            }
            floorCollections[currentCollectionRoom].Add(collection);
            ChooseCollection(-1, floorCollections[currentCollectionRoom].Count - 1, CollectionToolUIScript.CollectionType.floors);
            MainUIScript.S.SelectCollectionsCollection(floorCollections[currentCollectionRoom][floorCollections[currentCollectionRoom].Count - 1].CollectionName);
        }
    }

    public void DeleteSet(int room, int setIndex)
    {
        // Removes set setIndex from every set-indexed list of the room and destroys its object;
        // later sets shift down one index. ClearFurnitureSlot runs before objectLocations loses
        // the entry, because it reads the set's stored cell from there.
        objectID[room].RemoveAt(setIndex);
        Destroy(objects[room][setIndex]);
        objects[room].RemoveAt(setIndex);
        ClearFurnitureSlot(room, setIndex);
        objectLocations[room].RemoveAt(setIndex);
        props[room].RemoveAt(setIndex);
        currentFurnitureCollectionSets[room].RemoveAt(setIndex);
        // If the deleted set was selected, the selection is cleared here and in the UI.
        if (currentCollectionRoom == room && currentSetType == setIndex)
        {
            currentSetType = -1;
            MainUIScript.S.CurrentSetType = -1;
        }
    }

    public List<FurnitureCollection> ClearFurnitureCollections()
    {
        // Returns new FurnitureCollection objects built from each collection of the selected set,
        // then empties the set's list; the shown object and its grid entry are left as they are.
        List<FurnitureCollection> theCols = new List<FurnitureCollection>();
        for (int i = 0; i < props[currentCollectionRoom][currentSetType].Collections.Count; ++i)
        {
            theCols.Add(new FurnitureCollection(props[currentCollectionRoom][currentSetType].Collections[i]));
        }
        props[currentCollectionRoom][currentSetType].Collections.Clear();
        return theCols;
    }

    public void DeleteCollection(CollectionToolUIScript.CollectionType type)
    {
        if(currentCollectionRoom != -1)
        {
            // Removes the collection at the set's current index. If any remain, index 0 becomes
            // current and is loaded, replacing the shown object. Otherwise the set's object is
            // destroyed and its grid entry, id and location are cleared.
            if(type == CollectionToolUIScript.CollectionType.furniture)
            {
                props[currentCollectionRoom][currentSetType].Collections.RemoveAt(currentFurnitureCollectionSets[currentCollectionRoom][currentSetType]);
                if(props[currentCollectionRoom][currentSetType].Collections.Count > 0)
                {
                    currentFurnitureCollectionSets[currentCollectionRoom][currentSetType] = 0;
                    LoadFurnitureCollection(currentCollectionRoom, currentSetType, props[currentCollectionRoom][currentSetType].Collections[0]);
                }
                else
                {
                    ClearFurnitureSlot(currentCollectionRoom, currentSetType);
                    Destroy(objects[currentCollectionRoom][currentSetType]);
                    objects[currentCollectionRoom][currentSetType] = null;
                    objectLocations[currentCollectionRoom][currentSetType] = new Vector3(0, 0, 0);
                    objectID[currentCollectionRoom][currentSetType] = string.Empty;
                }
            }
            else if (type == CollectionToolUIScript.CollectionType.walls)
            {
                // Walls and floors follow the same pattern, except that with no collection left
                // only the UI label is reset and the materials stay.
                wallCollections[currentCollectionRoom].RemoveAt(currentWallCollectionSets[currentCollectionRoom]);
                if (wallCollections[currentCollectionRoom].Count > 0)
                {
                    currentWallCollectionSets[currentCollectionRoom] = 0;
                    LoadWallCollection(currentCollectionRoom, wallCollections[currentCollectionRoom][0]);
                }
                else
                {
                    MainUIScript.S.SelectCollectionsCollection("Collection...");
                }
            }
            else if (type == CollectionToolUIScript.CollectionType.floors)
            {
                floorCollections[currentCollectionRoom].RemoveAt(currentFloorCollectionSets[currentCollectionRoom]);
                if (floorCollections[currentCollectionRoom].Count > 0)
                {
                    currentFloorCollectionSets[currentCollectionRoom] = 0;
                    LoadFloorCollection(currentCollectionRoom, floorCollections[currentCollectionRoom][0]);
                }
                else
                {
                    MainUIScript.S.SelectCollectionsCollection("Collection...");
                }
            }
        }
    }

    public void PlaceNewStarterCollection(int roomID, int setID, GameObject starter, string starterID, string setName)
    {
        // setID -1 only adds a new empty set named setName to the room, with the usual set-indexed
        // entries.
        if (setID == -1)
        {
            //needs to be a new set
            FurnitureTypeSet fcs = new FurnitureTypeSet();
            fcs.SetType = setName;
            props[roomID].Add(fcs);
            objectLocations[roomID].Add(new Vector3(0, 0, 0));
            objectID[roomID].Add(string.Empty);
            objects[roomID].Add(null);
            currentFurnitureCollectionSets[roomID].Add(0);
        }
        else
        {
            //always only 1 collection on the first slot when creating a new house - house builder only
            props[roomID][setID].Collections.Clear();
            // Otherwise the set's collections are replaced by one collection named Starter, built
            // from starterID and the starter object's transform. The starter object itself becomes
            // the set's shown object, the previous one is destroyed, and the set becomes
            // currentSetType.
            FurnitureCollection furCol = new FurnitureCollection();
            //just convert the starter to a regular collection
            furCol.CollectionName = "Starter";
            furCol.FurnitureIndex = starterID;
            furCol.FurnitureLocation = new Vector3(starter.transform.position.x, starter.transform.position.y, starter.transform.position.z);
            furCol.FurnitureRotation = starter.transform.rotation;
            currentSetType = setID;
            props[roomID][setID].Collections.Add(furCol);
            Destroy(objects[roomID][setID]);
            objects[roomID][setID] = starter;
            objectLocations[roomID][setID] = new Vector3(starter.transform.position.x, starter.transform.position.z, starter.transform.position.y);
            objectID[roomID][setID] = starterID;
        }
    }

    public void ChooseCollectionType(int id)
    {
        // Maps collection tool ids to types: 0 furniture, 3 walls, 4 floors, 5 breakable; other
        // ids leave the type unchanged. Choosing breakable with a room selected shows a pointer at
        // that room's breakable wall.
        switch (id)
        {
            case 0:
                currentCollectionType = CollectionToolUIScript.CollectionType.furniture;
                break;
            case 3:
                currentCollectionType = CollectionToolUIScript.CollectionType.walls;
                break;
            case 4:
                currentCollectionType = CollectionToolUIScript.CollectionType.floors;
                break;
            case 5:
                currentCollectionType = CollectionToolUIScript.CollectionType.breakable;
                if(currentCollectionRoom != -1)
                {
                    PointerBreakable();
                }
                break;
            default:
                break;
        }
    }

    public void ChooseCollectionRoom(int id)
    {
        // Acts only when the room changes and the new value is not -1. props[id][0] must hold a
        // collection, since its first name is shown. The new room's marker meshes (each tile's
        // child 0, then its child 0) are shown and the old room's hidden. Per-room index r belongs
        // to roomManagers[r - 1]; the exterior, 0, has none.
        if(currentCollectionRoom != id && id != -1)
        {
            MainUIScript.S.SelectCollectionsCollection(props[id][0].Collections[0].CollectionName);
            DeletePointers();
            if (id > 0 && id <= roomManagers.Count)
            {
                GameObject obj = roomManagers[id - 1];
                for(int i = 0; i < obj.transform.childCount; ++i)
                {
                    obj.transform.GetChild(i).GetChild(0).GetChild(0).GetComponent<MeshRenderer>().enabled = true;
                }
            }
            if (currentCollectionRoom > 0)
            {
                GameObject obj = roomManagers[currentCollectionRoom-1];
                for(int i = 0; i < obj.transform.childCount; ++i)
                {
                    obj.transform.GetChild(i).GetChild(0).GetChild(0).GetComponent<MeshRenderer>().enabled = false;
                }
            }
        }
        // The value is stored even when it is -1.
        currentCollectionRoom = id;
    }

    public void ChooseSet(int id)
    {
        // With a set already chosen, switching to set id loads that set's current collection
        // through ChooseCollection; the first choice only records the set.
        if(currentSetType != -1)
        {
            ChooseCollection(id, currentFurnitureCollectionSets[currentCollectionRoom][id], CollectionToolUIScript.CollectionType.furniture);
        }
        currentSetType = id;
    }

    public void ChooseCollection(int set, int id, CollectionToolUIScript.CollectionType type)
    {
        // Needs a selected room. currentCollection records (set, collection, type) and pointers
        // are cleared. For each type, the shown state is saved into the old collection before the
        // index changes, and then the new collection is loaded.
        if(currentCollectionRoom != -1)
        {
            DeletePointers();
            currentCollection = new Vector3(set, id, (int)type);
            if (type == CollectionToolUIScript.CollectionType.furniture)
            {
                if(props[currentCollectionRoom][set].Collections.Count > 0)
                {
                    // The save has to come before the index changes. SaveFurnitureCollection
                    // writes the shown object into whichever index is current, so swapping the
                    // steps would overwrite the newly chosen collection with the old object. An
                    // empty set has nothing to save.
                    SaveFurnitureCollection(currentCollectionRoom, set);
                }
                currentFurnitureCollectionSets[currentCollectionRoom][set] = id;
                LoadFurnitureCollection(currentCollectionRoom, set, props[currentCollectionRoom][set].Collections[id]);
            }
            else if (type == CollectionToolUIScript.CollectionType.walls)
            {
                //save the current selection so it doesn't reset
                SaveWallCollection(currentCollectionRoom, wallMatsID[currentCollectionRoom]);
                // Walls and floors write the room's current material id into the old collection
                // before switching.
                currentWallCollectionSets[currentCollectionRoom] = id;
                LoadWallCollection(currentCollectionRoom, wallCollections[currentCollectionRoom][id]);
            }
            else if (type == CollectionToolUIScript.CollectionType.floors)
            {
                //save the current selection so it doesn't reset
                SaveFloorCollection(currentCollectionRoom, floorMatsID[currentCollectionRoom]);
                currentFloorCollectionSets[currentCollectionRoom] = id;
                LoadFloorCollection(currentCollectionRoom, floorCollections[currentCollectionRoom][id]);
            }
            else if (type == CollectionToolUIScript.CollectionType.breakable)
            {
                //show the currently selected one!
                LoadBreakable(currentCollectionRoom);
                // Breakable shows the room's stored breakable prefab and a pointer at the wall it
                // replaces.
                PointerBreakable();
            }
            currentCollectionType = type;
        }
    }

    private void PointerBreakable()
    {
        DeletePointers();
        // Points at the room's selected breakable wall, if there is one; earlier pointers are
        // removed first.
        if (breakableWalls[currentCollectionRoom] > -1)
        {
            GameObject obj = wallObjects[breakableWalls[currentCollectionRoom]];
            GameObject pointer = Instantiate(Resources.Load<GameObject>("Prefabs/Pointer"), obj.transform.position, obj.transform.rotation);
            pointers.Add(pointer);
        }
    }
    
    private void PointerWindows()
    {
        DeletePointers();
        foreach(GameObject obj in windows[currentCollectionRoom])
        {
            GameObject pointer = Instantiate(Resources.Load<GameObject>("Prefabs/Pointer"), obj.transform.position, obj.transform.rotation);
            pointers.Add(pointer);
        }
    }

    private void PointerDoors()
    {
        DeletePointers();
        foreach (GameObject obj in doors[currentCollectionRoom])
        {
            GameObject pointer = Instantiate(Resources.Load<GameObject>("Prefabs/Pointer"), obj.transform.position, obj.transform.rotation);
            pointers.Add(pointer);
        }
    }

    public void ViewHideRoof()
    {
        if(roofs.Count > 0)
        {
            // The first roof's state decides for all, so roofs in mixed states all end up the
            // same.
            bool hidden = roofs[0].activeSelf;
            foreach(GameObject roof in roofs)
            {
                roof.SetActive(!hidden);
            }
        }
    }

    public void ViewHideGrid()
    {
        gridPlane.GetComponent<MeshRenderer>().enabled = !gridPlane.GetComponent<MeshRenderer>().enabled;
    }

    public void ViewHideExterior()
    {
        // Each exterior object flips on its own, so one hidden by other means ends up shown.
        foreach(GameObject ext in objects[0])
        {
            if (ext != null)
            {
                ext.SetActive(!ext.activeSelf);
            }
        }
    }

    /// <summary>
    /// resets template, the size changes the built grid size - 2x2 starter home
    /// 0: 2x2. 1: 2x3, 2: 2x4, 3: 2x5
    /// </summary>
    public void ResetTemplate(int size)
    {
        // Empties the editor and builds an empty lot. Selection and house info are cleared, every
        // per-room list is emptied and its objects destroyed, and the grids are resized for size
        // 0..3 (all 100 by 100) and refilled with -1. Index 0 is then seeded for the exterior as
        // in Awake. A size outside 0..3 keeps the current grid arrays but still refills them.
        MainUIScript.S.CurrentRoom = -1;
        currentCollectionRoom = -1;
        currentHouseName = string.Empty;
        currentHouseStyle = string.Empty;
        currentFileName = string.Empty;
        currentMinMaxStartingLevel = new Vector2(0, 0);
        // rooms is cleared directly, not through Rooms, so UpdateRoomMarkerMaterials does not run
        // here.
        rooms.Clear();
        wallLocations.Clear();
        wallRotations.Clear();
        wallIndex.Clear();
        windows.Clear();
        doors.Clear();
        props.Clear();
        windowCollections.Clear();
        doorCollections.Clear();
        wallCollections.Clear();
        floorCollections.Clear();
        objectLocations.Clear();
        objectID.Clear();
        currentFurnitureCollectionSets.Clear();
        currentWindowsCollectionSets.Clear();
        currentDoorCollectionSets.Clear();
        currentWallCollectionSets.Clear();
        currentFloorCollectionSets.Clear();
        wallMatsID.Clear();
        floorMatsID.Clear();
        // Breakable objects and pointers are destroyed before their lists are cleared.
        foreach (GameObject br in breakables)
        {
            Destroy(br);
        }
        breakables.Clear();
        breakableWalls.Clear();
        breakableWallToID.Clear();
        breakableWallRequiredID.Clear();
        DeletePointers();
        switch(size){
            case 0:
                furnitureGrid = new Vector3[TEMPLATE_X_2x2, TEMPLATE_Y_2x2, TEMPLATE_MAX_FURNITURE_SLOTS_PER_FLOOR];
                wallGrid = new int[TEMPLATE_X_2x2, TEMPLATE_Y_2x2, TEMPLATE_MAX_FLOORS];
                bounds[0].transform.localScale = new Vector3(TEMPLATE_X_2x2, 3, 1);
                bounds[0].transform.localPosition = new Vector3(0, 0, TEMPLATE_Y_2x2);
                bounds[1].transform.localScale = new Vector3(1, 3, TEMPLATE_Y_2x2);
                bounds[1].transform.localPosition = new Vector3(TEMPLATE_X_2x2, 0, 0);
                break;
            case 1:
                furnitureGrid = new Vector3[TEMPLATE_X_2x3, TEMPLATE_Y_2x3, TEMPLATE_MAX_FURNITURE_SLOTS_PER_FLOOR];
                wallGrid = new int[TEMPLATE_X_2x3, TEMPLATE_Y_2x3, TEMPLATE_MAX_FLOORS];
                bounds[0].transform.localScale = new Vector3(TEMPLATE_X_2x3, 3, 1);
                bounds[0].transform.localPosition = new Vector3(0, 0, TEMPLATE_Y_2x3);
                bounds[1].transform.localScale = new Vector3(1, 3, TEMPLATE_Y_2x3);
                bounds[1].transform.localPosition = new Vector3(TEMPLATE_X_2x3, 0, 0);
                break;
            case 2:
                furnitureGrid = new Vector3[TEMPLATE_X_2x4, TEMPLATE_Y_2x4, TEMPLATE_MAX_FURNITURE_SLOTS_PER_FLOOR];
                wallGrid = new int[TEMPLATE_X_2x4, TEMPLATE_Y_2x4, TEMPLATE_MAX_FLOORS];
                bounds[0].transform.localScale = new Vector3(TEMPLATE_X_2x4, 3, 1);
                bounds[0].transform.localPosition = new Vector3(0, 0, TEMPLATE_Y_2x4);
                bounds[1].transform.localScale = new Vector3(1, 3, TEMPLATE_Y_2x4);
                bounds[1].transform.localPosition = new Vector3(TEMPLATE_X_2x4, 0, 0);
                break;
            case 3:
                furnitureGrid = new Vector3[TEMPLATE_X_2x5, TEMPLATE_Y_2x5, TEMPLATE_MAX_FURNITURE_SLOTS_PER_FLOOR];
                wallGrid = new int[TEMPLATE_X_2x5, TEMPLATE_Y_2x5, TEMPLATE_MAX_FLOORS];
                bounds[0].transform.localScale = new Vector3(TEMPLATE_X_2x5, 3, 1);
                bounds[0].transform.localPosition = new Vector3(0, 0, TEMPLATE_Y_2x5);
                bounds[1].transform.localScale = new Vector3(1, 3, TEMPLATE_Y_2x5);
                bounds[1].transform.localPosition = new Vector3(TEMPLATE_X_2x5, 0, 0);
                break;
        }
        // New int and Vector3 arrays start at 0, which is a valid index, so both grids are filled
        // with -1.
        for (int i = 0; i < furnitureGrid.GetLength(0); ++i)
        {
            for (int j = 0; j < furnitureGrid.GetLength(1); ++j)
            {
                for (int k = 0; k < furnitureGrid.GetLength(2); ++k)
                {
                    furnitureGrid[i, j, k] = new Vector3(-1, -1, -1);
                }
            }
        }
        for (int i = 0; i < wallGrid.GetLength(0); ++i)
        {
            for (int j = 0; j < wallGrid.GetLength(1); ++j)
            {
                for (int k = 0; k < wallGrid.GetLength(2); ++k)
                {
                    wallGrid[i, j, k] = -1;
                }
            }
        }
        //floors
        for (int i = 0; i < floors.Count; ++i)
        {
            // Placed objects are destroyed before their lists are cleared, so nothing stays in the
            // scene without a list entry.
            for (int j = 0; j < floors[i].Count; ++j)
            {
                Destroy(floors[i][j]);
            }
        }
        floors.Clear();
        floorLocations.Clear();
        //walls
        for (int i = 0; i < wallObjects.Count; ++i)
        {
            Destroy(wallObjects[i]);
        }
        wallObjects.Clear();
        //furnitures
        roofs.Clear();
        // roofs only refers to exterior props, and those are destroyed here with the other
        // objects.
        for(int i = 0; i < objects.Count; ++i)
        {
            for(int j = 0; j < objects[i].Count; ++j)
            {
                Destroy(objects[i][j]);
            }
        }
        objects.Clear();
        //cameras
        for (int i = 0; i < previewCameras.Count; ++i)
        {
            Destroy(previewCameras[i]);
        }
        previewCameras.Clear();
        foreach(GameObject room in roomManagers)
        {
            Destroy(room);
        }
        roomManagers.Clear();
        foreach(GameObject cameraMan in cameraWaypoints)
        {
            Destroy(cameraMan);
        }
        cameraWaypoints.Clear();
        //init arrays
        breakables.Add(null);
        // Exterior seeding, identical to Awake.
        breakableWalls.Add(-1);
        breakableWallToID.Add(string.Empty);
        breakableWallRequiredID.Add(string.Empty);
        props.Add(new List<FurnitureTypeSet>());
        FurnitureTypeSet ts = new FurnitureTypeSet();
        ts.SetType = "Initial Set";
        FurnitureCollection c = new FurnitureCollection();
        c.CollectionName = "Initial Collection";
        ts.Collections.Add(c);
        props[0].Add(ts);
        windowCollections.Add(new List<StructureCollection>());
        StructureCollection sc = new StructureCollection();
        sc.CollectionName = "Initial Collection";
        windowCollections[0].Add(sc);
        doorCollections.Add(new List<StructureCollection>());
        StructureCollection sc2 = new StructureCollection();
        sc2.CollectionName = "Initial Collection";
        doorCollections[0].Add(sc2);
        wallCollections.Add(new List<StructureCollection>());
        StructureCollection sc3 = new StructureCollection();
        sc3.CollectionName = "Initial Collection";
        wallCollections[0].Add(sc3);
        floorCollections.Add(new List<StructureCollection>());
        StructureCollection sc4 = new StructureCollection();
        sc4.CollectionName = "Initial Collection";
        floorCollections[0].Add(sc4);
        List<int> set = new List<int>();
        set.Add(0);
        currentFurnitureCollectionSets.Add(set);
        currentWindowsCollectionSets.Add(0);
        currentDoorCollectionSets.Add(0);
        currentWallCollectionSets.Add(0);
        currentFloorCollectionSets.Add(0);
        windows.Add(new List<GameObject>());
        doors.Add(new List<GameObject>());
        floors.Add(new List<GameObject>());
        floorLocations.Add(new List<Vector3>());
        wallMatsID.Add(string.Empty);
        floorMatsID.Add(string.Empty);
        List<Vector3> objLoc = new List<Vector3>();
        objLoc.Add(new Vector3(0, 0, 0));
        objectLocations.Add(objLoc);
        List<string> objIDs = new List<string>();
        objIDs.Add(string.Empty);
        objectID.Add(objIDs);
        List<GameObject> objs = new List<GameObject>();
        objs.Add(null);
        objects.Add(objs);
        // The exterior preview camera is recreated at the origin.
        previewCameras.Add((GameObject)Instantiate(Resources.Load("Prefabs/PreviewWaypoint"), Vector3.zero, Quaternion.identity));
        // Price, floor and grid plane height return to their starting values.
        MainUIScript.S.SetPrice(0);
        currentFloor = 0;
        grid.transform.position = new Vector3(0, 1, 0);
    }

    public void SaveTemplate(string path, string filename)
    {
        //save gird to json
        Template house = new Template();
        // Builds a Template from the current state and hands it to ManagerScript.S.Save with path
        // and filename; filename becomes the current file name.
        house.LotType = lotType;
        house.LotPrice = lotPrice;
        house.HouseName = currentHouseName;
        house.Style = GridSystemScript.S.CurrentHouseStyle;
        house.MinMaxStartingRenovations = currentMinMaxStartingLevel;
        currentFileName = filename;
        List<Vector3> camPositions = new List<Vector3>();
        List<Quaternion> camRotations = new List<Quaternion>();
        // Tour waypoints are saved as parallel position and rotation lists, in list order.
        for(int i = 0; i < cameraWaypoints.Count; ++i)
        {
            camPositions.Add(cameraWaypoints[i].transform.position);
            camRotations.Add(cameraWaypoints[i].transform.rotation);
        }
        house.CamPositions = camPositions;
        house.CamRotations = camRotations;
        //--walls
        RoomData rd = new RoomData();
        // Index 0 of house.Rooms is the exterior, with RoomTypeIndex -1; the rooms follow in
        // roomManagers order.
        rd.RoomTypeIndex = -1;
        for (int i = 0; i < wallLocations.Count; ++i)
        {
            // Deleted walls, marked by x = -1, are skipped, so saved walls are numbered without
            // gaps, and LoadTemplate indexes them by their position in the file.
            if (wallLocations[i].x == -1) //skip the wall if it's been deleted
            {
                continue; //wallIndex count is one more than wallLocation count on initial save and save is called before new, so this skips the version with the extra index until the next save
            }
            Wall curWall = wallObjects[i].GetComponent<Wall>();
            // The four connected rooms, one per side, are packed into a Vector4.
            Vector4 theRooms = new Vector4(curWall.ConnectedRooms[0], curWall.ConnectedRooms[1], curWall.ConnectedRooms[2], curWall.ConnectedRooms[3]); ;
            house.WallLocations.Add(wallLocations[i]);
            house.WallRotations.Add(wallRotations[i]);
            house.WallConnectedRooms.Add(theRooms);
            house.WallID.Add(wallIndex[i]);
        }
        //saves cause I had a bug (dilapidated set being reset to 0-0) and couldn't find it - this should fix this bug
        for(int i = 0; i < props[0].Count; ++i)
        {
            // Each exterior set's shown object is written back into its current collection before
            // the collections go into the file.
            SaveFurnitureCollection(0, i);
        }
        //Save Structure Y==-1 means set has none - happens on new room load
        if (windows[0].Count > 0)
        {
            // The current window and door collections store the id of the wall object that is the
            // room's first window or door.
            SaveWindowCollection(0, wallIndex[wallObjects.FindIndex(x => x == windows[0][0])]);
        }
        if (doors[0].Count > 0)
        {
            SaveDoorCollection(0, wallIndex[wallObjects.FindIndex(x => x == doors[0][0])]);
        }
        // The current wall and floor collections store the room's last applied material ids.
        SaveWallCollection(0, wallMatsID[0]);
        SaveFloorCollection(0, floorMatsID[0]);
        //Room 0, this will be the exterior
        rd.BreakableWallID = breakableWalls[0];
        rd.BreakableWallToID = breakableWallToID[0];
        rd.BreakableWallRequiredAbilityID = breakableWallRequiredID[0];
        rd.Props = props[0];
        rd.WindowCollection = windowCollections[0];
        rd.DoorCollection = doorCollections[0];
        rd.WallCollection = wallCollections[0];
        rd.FloorCollection = floorCollections[0];
        // The room's preview camera pose is stored with it, and windows and doors are stored by
        // position. LoadTemplate finds them again by matching wall positions.
        rd.PreviewCamPos = previewCameras[0].transform.position;
        rd.PreviewCamRot = previewCameras[0].transform.rotation;
        for(int i = 0; i < windows[0].Count; ++i)
        {
            rd.WindowLocations.Add(windows[0][i].transform.position);
        }
        for (int i = 0; i < doors[0].Count; ++i)
        {
            rd.DoorLocations.Add(doors[0][i].transform.position);
        }
        house.Rooms.Add(rd);
        //--floors
        for (int i = 0; i < rooms.Count; ++i)
        {
            // RoomTypes receives the rooms list when at least one room exists; with none, it keeps
            // the Template's own value.
            house.RoomTypes = rooms;
        }
        //save stuff for room, floors + floor mats, furniture + furniture collections, Floor collections (material id)
        for (int i = 0; i < roomManagers.Count; ++i)
        {
            RoomData rd2 = new RoomData();
            // Each room manager becomes a RoomData whose RoomTypeIndex is the manager's name
            // parsed as a number; its per-room data sits at index i + 1.
            rd2.RoomTypeIndex = int.Parse(roomManagers[i].name);
            for (int j = 0; j < roomManagers[i].transform.childCount; ++j)
            {
                // Each child of the manager is a floor tile, saved by world position, rotation and
                // the id from its FloorTypeID component.
                Vector3 pos = roomManagers[i].transform.GetChild(j).position;
                string id = roomManagers[i].transform.GetChild(j).GetComponent<FloorTypeID>().id;
                Quaternion rot = roomManagers[i].transform.GetChild(j).rotation;
                rd2.RoomTiles.Add(pos);
                rd2.RoomTileID.Add(id);
                rd2.RoomTileRotation.Add(rot);
            }
            //need to do the same thing for rooms as just house
            for (int j = 0; j < props[i+1].Count; ++j)
            {
                // The shown objects and structure ids are flushed into the current collections for
                // per-room index i + 1, as for the exterior.
                SaveFurnitureCollection(i + 1, j);
            }
            //Save Structure Y==-1 means set has none - happens on new room load
            if (windows[i + 1].Count > 0)
            {
                SaveWindowCollection(i + 1, wallIndex[wallObjects.FindIndex(x => x == windows[i + 1][0])]);
            }
            if (doors[i + 1].Count > 0)
            {
                SaveDoorCollection(i + 1, wallIndex[wallObjects.FindIndex(x => x == doors[i + 1][0])]);
            }
            SaveWallCollection(i + 1, wallMatsID[i + 1]);
            SaveFloorCollection(i + 1, floorMatsID[i + 1]);

            rd2.BreakableWallID = breakableWalls[i + 1];
            rd2.BreakableWallToID = breakableWallToID[i + 1];
            rd2.BreakableWallRequiredAbilityID = breakableWallRequiredID[i + 1];
            rd2.Props = props[i + 1];
            rd2.WindowCollection = windowCollections[i + 1];
            rd2.DoorCollection = doorCollections[i + 1];
            rd2.WallCollection = wallCollections[i + 1];
            rd2.FloorCollection = floorCollections[i + 1];
            rd2.PreviewCamPos = previewCameras[i + 1].transform.position;
            rd2.PreviewCamRot = previewCameras[i + 1].transform.rotation;
            for (int j = 0; j < windows[i + 1].Count; ++j)
            {
                rd2.WindowLocations.Add(windows[i + 1][j].transform.position);
            }
            for (int j = 0; j < doors[i + 1].Count; ++j)
            {
                rd2.DoorLocations.Add(doors[i + 1][j].transform.position);
            }
            house.Rooms.Add(rd2);
        }
        ManagerScript.S.Save(path, filename, house);
    }

    public void LoadTemplate(string path, string filename)
    {
        // TemplateLoaded reads false from here until the load finishes.
        templateLoaded = false;
        Template template = ManagerScript.S.Load(path, filename, false);
        // Clears selection, house info and every per-room list as ResetTemplate does, but does not
        // seed the exterior; the Rooms setter below rebuilds all per-room entries.
        MainUIScript.S.CurrentRoom = -1;
        currentCollectionRoom = -1;
        MainUIScript.S.CurrentSetType = -1;
        currentSetType = -1;
        currentHouseName = string.Empty;
        currentHouseStyle = string.Empty;
        currentFileName = string.Empty;
        rooms.Clear();
        wallLocations.Clear();
        wallRotations.Clear();
        wallIndex.Clear();
        windows.Clear();
        doors.Clear();
        foreach (GameObject br in breakables)
        {
            Destroy(br);
        }
        breakables.Clear();
        props.Clear();
        breakableWalls.Clear();
        breakableWallToID.Clear();
        breakableWallRequiredID.Clear();
        windowCollections.Clear();
        doorCollections.Clear();
        wallCollections.Clear();
        floorCollections.Clear();
        objectLocations.Clear();
        objectID.Clear();
        currentFurnitureCollectionSets.Clear();
        currentWindowsCollectionSets.Clear();
        currentDoorCollectionSets.Clear();
        currentWallCollectionSets.Clear();
        currentFloorCollectionSets.Clear();
        wallMatsID.Clear();
        floorMatsID.Clear();
        DeletePointers();
        // Lot type 0..3 selects the grid size (all 100 by 100), and the grids are then filled with
        // -1.
        switch (template.LotType)
        {
            case 0:
                furnitureGrid = new Vector3[TEMPLATE_X_2x2, TEMPLATE_Y_2x2, TEMPLATE_MAX_FURNITURE_SLOTS_PER_FLOOR];
                wallGrid = new int[TEMPLATE_X_2x2, TEMPLATE_Y_2x2, TEMPLATE_MAX_FLOORS];
                bounds[0].transform.localScale = new Vector3(TEMPLATE_X_2x2, 3, 1);
                bounds[0].transform.localPosition = new Vector3(0, 0, TEMPLATE_Y_2x2);
                bounds[1].transform.localScale = new Vector3(1, 3, TEMPLATE_Y_2x2);
                bounds[1].transform.localPosition = new Vector3(TEMPLATE_X_2x2, 0, 0);
                break;
            case 1:
                furnitureGrid = new Vector3[TEMPLATE_X_2x3, TEMPLATE_Y_2x3, TEMPLATE_MAX_FURNITURE_SLOTS_PER_FLOOR];
                wallGrid = new int[TEMPLATE_X_2x3, TEMPLATE_Y_2x3, TEMPLATE_MAX_FLOORS];
                bounds[0].transform.localScale = new Vector3(TEMPLATE_X_2x3, 3, 1);
                bounds[0].transform.localPosition = new Vector3(0, 0, TEMPLATE_Y_2x3);
                bounds[1].transform.localScale = new Vector3(1, 3, TEMPLATE_Y_2x3);
                bounds[1].transform.localPosition = new Vector3(TEMPLATE_X_2x3, 0, 0);
                break;
            case 2:
                furnitureGrid = new Vector3[TEMPLATE_X_2x4, TEMPLATE_Y_2x4, TEMPLATE_MAX_FURNITURE_SLOTS_PER_FLOOR];
                wallGrid = new int[TEMPLATE_X_2x4, TEMPLATE_Y_2x4, TEMPLATE_MAX_FLOORS];
                bounds[0].transform.localScale = new Vector3(TEMPLATE_X_2x4, 3, 1);
                bounds[0].transform.localPosition = new Vector3(0, 0, TEMPLATE_Y_2x4);
                bounds[1].transform.localScale = new Vector3(1, 3, TEMPLATE_Y_2x4);
                bounds[1].transform.localPosition = new Vector3(TEMPLATE_X_2x4, 0, 0);
                break;
            case 3:
                furnitureGrid = new Vector3[TEMPLATE_X_2x5, TEMPLATE_Y_2x5, TEMPLATE_MAX_FURNITURE_SLOTS_PER_FLOOR];
                wallGrid = new int[TEMPLATE_X_2x5, TEMPLATE_Y_2x5, TEMPLATE_MAX_FLOORS];
                bounds[0].transform.localScale = new Vector3(TEMPLATE_X_2x5, 3, 1);
                bounds[0].transform.localPosition = new Vector3(0, 0, TEMPLATE_Y_2x5);
                bounds[1].transform.localScale = new Vector3(1, 3, TEMPLATE_Y_2x5);
                bounds[1].transform.localPosition = new Vector3(TEMPLATE_X_2x5, 0, 0);
                break;
        }
        for (int i = 0; i < furnitureGrid.GetLength(0); ++i)
        {
            for (int j = 0; j < furnitureGrid.GetLength(1); ++j)
            {
                for (int k = 0; k < furnitureGrid.GetLength(2); ++k)
                {
                    furnitureGrid[i, j, k] = new Vector3(-1, -1, -1);
                }
            }
        }
        for (int i = 0; i < wallGrid.GetLength(0); ++i)
        {
            for (int j = 0; j < wallGrid.GetLength(1); ++j)
            {
                for (int k = 0; k < wallGrid.GetLength(2); ++k)
                {
                    wallGrid[i, j, k] = -1;
                }
            }
        }
        //floors
        for (int i = 0; i < floors.Count; ++i)
        {
            // Every placed object from the previous layout is destroyed before its list is
            // cleared.
            for (int j = 0; j < floors[i].Count; ++j)
            {
                Destroy(floors[i][j]);
            }
        }
        floors.Clear();
        floorLocations.Clear();
        //walls
        for (int i = 0; i < wallObjects.Count; ++i)
        {
            Destroy(wallObjects[i]);
        }
        wallObjects.Clear();
        //furnitures
        roofs.Clear();
        for (int i = 0; i < objects.Count; ++i)
        {
            for (int j = 0; j < objects[i].Count; ++j)
            {
                Destroy(objects[i][j]);
            }
        }
        objects.Clear();
        //cameras
        for (int i = 0; i < previewCameras.Count; ++i)
        {
            Destroy(previewCameras[i]);
        }
        previewCameras.Clear();
        foreach (GameObject room in roomManagers)
        {
            Destroy(room);
        }
        roomManagers.Clear();
        foreach (GameObject cameraMan in cameraWaypoints)
        {
            Destroy(cameraMan);
        }
        cameraWaypoints.Clear();

        // House info, lot type and price come from the file, and the view returns to floor 0.
        currentHouseName = template.HouseName;
        currentHouseStyle = template.Style;
        currentFileName = filename;
        currentMinMaxStartingLevel = template.MinMaxStartingRenovations;

        lotType = template.LotType;
        lotPrice = template.LotPrice;
        MainUIScript.S.SetPrice(template.LotPrice);
        currentFloor = 0;
        grid.transform.position = new Vector3(0, 1, 0);

        // Tour waypoints are recreated from the saved poses, in saved order.
        for (int i = 0; i < template.CamPositions.Count; ++i)
        {
            GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/TourWaypoint"), template.CamPositions[i], template.CamRotations[i]);
            cameraWaypoints.Add(go);
        }

        // Setting Rooms runs UpdateRoomMarkerMaterials. Because objectLocations is now empty, it
        // creates entries at indexes 0..rooms.Count in every per-room list, room managers named
        // 0..rooms.Count - 1 and one preview camera per index. Everything below indexes into
        // those. Two room types, for example, give indexes 0, 1 and 2 and managers "0" and "1".
        Rooms = template.RoomTypes;
        // File room 0 fills the exterior slots, with props and structure collections taken from
        // the file's lists.
        RoomData tempRoom = template.Rooms[0];
        breakableWalls[0] = tempRoom.BreakableWallID;
        breakableWallToID[0] = tempRoom.BreakableWallToID;
        breakableWallRequiredID[0] = tempRoom.BreakableWallRequiredAbilityID;
        breakables[0] = null;
        props[0] = tempRoom.Props;
        // For each loaded set, an entry is appended to the set-indexed lists.
        // LoadFurnitureCollection then shows collection 0 of each set, so every exterior set in
        // the file needs at least one collection.
        for(int i = 0; i < tempRoom.Props.Count; ++i)
        {
            currentFurnitureCollectionSets[0].Add(0);
            objectLocations[0].Add(new Vector3(0, 0, 0));
            objectID[0].Add(string.Empty);
            objects[0].Add(null);
        }
        windowCollections[0] = tempRoom.WindowCollection;
        doorCollections[0] = tempRoom.DoorCollection;
        wallCollections[0] = tempRoom.WallCollection;
        floorCollections[0] = tempRoom.FloorCollection;
        previewCameras[0].transform.position = tempRoom.PreviewCamPos;
        previewCameras[0].transform.rotation = tempRoom.PreviewCamRot;
        for(int i = 0; i < tempRoom.Props.Count; ++i)
        {
            LoadFurnitureCollection(0, i, tempRoom.Props[i].Collections[0]);
        }
        // File room i goes to per-room index i, and its tiles are parented under roomManagers[i -
        // 1], so the file's room order must match the manager names created from rooms.
        for (int i = 1; i < template.Rooms.Count; ++i)
        {
            RoomData rdata = template.Rooms[i];
            GameObject parent = roomManagers[i-1];
            //load tiles
            for(int j = 0; j < rdata.RoomTiles.Count; ++j)
            {
                Vector3 pos = rdata.RoomTiles[j];
                string id = rdata.RoomTileID[j];
                Quaternion rot = rdata.RoomTileRotation[j];
                GameObject goc = null;
                // Tile prefabs are looked up by their saved id. The marker mesh (child 0, then its
                // child 0) starts hidden, since ChooseCollectionRoom shows it only for the
                // selected room.
                ManagerScript.S.GetFloorTiles(id, out goc);
                GameObject go = Instantiate(goc, new Vector3(pos.x, pos.y, pos.z), rot);
                go.transform.GetChild(0).GetChild(0).GetComponent<MeshRenderer>().enabled = false;
                // SetParent with false keeps the saved position values as the tile's local
                // position.
                go.transform.SetParent(parent.transform, false);
                floors[i].Add(go);
                floorLocations[i].Add(go.transform.position);
            }
            breakables[i] = null;
            breakableWalls[i] = rdata.BreakableWallID;
            breakableWallToID[i] = rdata.BreakableWallToID;
            breakableWallRequiredID[i] = rdata.BreakableWallRequiredAbilityID;
            props[i] = rdata.Props;
            for(int j = 0; j < rdata.Props.Count; ++j)
            {
                currentFurnitureCollectionSets[i].Add(0);
                objectLocations[i].Add(new Vector3(0, 0, 0));
                objectID[i].Add(string.Empty);
                objects[i].Add(null);
            }
            windowCollections[i] = rdata.WindowCollection;
            doorCollections[i] = rdata.DoorCollection;
            wallCollections[i] = rdata.WallCollection;
            floorCollections[i] = rdata.FloorCollection;
            previewCameras[i].transform.position = rdata.PreviewCamPos;
            previewCameras[i].transform.rotation = rdata.PreviewCamRot;
            for (int j = 0; j < props[i].Count; ++j)
            {
                // A set with no collections logs an error naming the room type and set number, and
                // stays empty.
                if (rdata.Props[j].Collections.Count > 0)
                {
                    LoadFurnitureCollection(i, j, rdata.Props[j].Collections[0]);
                }
                else
                {
                    Debug.LogError("Couldn't load starting collection for room "+template.RoomTypes[rdata.RoomTypeIndex].RoomName+" with set "+j);
                }
            }
        }
        //loop through the rest
        for (int i = 0; i < template.WallLocations.Count; ++i)
        {
            // Wall i in the file becomes wall index i. Its saved location (x, z, height) fills
            // wallGrid at level height / 3, floored, and the object is placed at (x, height, z). A
            // wall saved at (10, 4, 3) fills wallGrid[10, 4, 1] and stands at (10, 3, 4).
            wallLocations.Add(template.WallLocations[i]);
            wallRotations.Add(template.WallRotations[i]);
            //fill the grid for proper saving
            wallGrid[(int)template.WallLocations[i].x, (int)template.WallLocations[i].y, Mathf.FloorToInt(template.WallLocations[i].z/3.0f)] = i;
            wallIndex.Add(template.WallID[i]);
            Debug.Log(template.WallID[i]);
            GameObject goc = null;
            // The wall prefab comes from ManagerScript by its saved id.
            ManagerScript.S.GetWalls(template.WallID[i], out goc);
            GameObject go = Instantiate(goc);
            // Connected rooms are set only when the file has an entry for this wall; otherwise the
            // prefab's own values stay.
            if(i < template.WallConnectedRooms.Count)
            {
                go.GetComponent<Wall>().ConnectedRooms[0] = (int)template.WallConnectedRooms[i].x;
                go.GetComponent<Wall>().ConnectedRooms[1] = (int)template.WallConnectedRooms[i].y;
                go.GetComponent<Wall>().ConnectedRooms[2] = (int)template.WallConnectedRooms[i].z;
                go.GetComponent<Wall>().ConnectedRooms[3] = (int)template.WallConnectedRooms[i].w;
            }
            go.transform.position = new Vector3(template.WallLocations[i].x, template.WallLocations[i].z, template.WallLocations[i].y);
            go.transform.rotation = template.WallRotations[i];
            wallObjects.Add(go);
        }
        //windows and doors after to save references - needs wall locations
        for (int i = 0; i < template.Rooms.Count; ++i)
        {
            // This runs after all walls exist, because windows and doors are looked up among
            // wallObjects by position, using Unity's approximate Vector3 equality.
            for (int j = 0; j < template.Rooms[i].WindowLocations.Count; ++j)
            {
                windows[i].Add(wallObjects.Find(x => x.transform.position == template.Rooms[i].WindowLocations[j]));
            }
            for (int j = 0; j < template.Rooms[i].DoorLocations.Count; ++j)
            {
                doors[i].Add(wallObjects.Find(x => x.transform.position == template.Rooms[i].DoorLocations[j]));
            }
            //load the structures in the containers not saved in wallObjects array - these only hold the data they're using... the wall object will not recieve any data without being a foreign "id"
            if (template.Rooms[i].WallCollection.Count > 0)
            {
                // Wall and floor materials are applied here, after walls and tiles exist, since
                // SwapMaterials recolors objects already in wallObjects and floors. The first
                // collection's id becomes the room's material id.
                LoadWallCollection(i,template.Rooms[i].WallCollection[0]);
                wallMatsID[i] = template.Rooms[i].WallCollection[0].StructureIndex;
            }
            if (template.Rooms[i].FloorCollection.Count > 0)
            {
                LoadFloorCollection(i, template.Rooms[i].FloorCollection[0]);
                floorMatsID[i] = template.Rooms[i].FloorCollection[0].StructureIndex;
            }
        }
        // With currentFloor at 0, MoveToFloor(-1) clamps back to 0 and only applies floor
        // visibility to the loaded objects.
        MoveToFloor(-1);
        templateLoaded = true;
    }

    //currently only for furnitures, other collection structures have a single collection per room type and can be pulled up from the object storage differently. this is because props in the well array are associated with a single gameobject rather than many collection gameobjects
    private void SaveFurnitureCollection(int room, int set, FurnitureCollection generated = null)
    {
        //not saved into the system
        if (currentFurnitureCollectionSets[room][set] < 0)
        {
            // A negative current index, such as RebuildAllCollections leaves, means the set is
            // skipped.
            return;
        }
        //completely new collections in the middle of the array cause generate a complete collection for the current index but a blank starter in the middle causing save/load problems
        if (currentFurnitureCollectionSets[room][set] < props[room][set].Collections.Count)
        {
            // When the current index is inside the list, the collection there is rebuilt from the
            // shown state. The name and RenovationModifier are kept, and if the set shows an
            // object, its id, stored (x, z, y) location and rotation are written; a set without an
            // object gets a new collection's furniture defaults.
            FurnitureCollection furnitureCollection = new FurnitureCollection();
            Debug.Log("Saving collection in room " + room + " set " + set + " collection " + currentFurnitureCollectionSets[room][set]);
            furnitureCollection.CollectionName = props[room][set].Collections[currentFurnitureCollectionSets[room][set]].CollectionName;
            furnitureCollection.RenovationModifier = props[room][set].Collections[currentFurnitureCollectionSets[room][set]].RenovationModifier;
            if (objects[room][set] != null)
            {
                furnitureCollection.FurnitureIndex = objectID[room][set];
                furnitureCollection.FurnitureLocation = objectLocations[room][set];
                furnitureCollection.FurnitureRotation = objects[room][set].transform.rotation;
            }
            props[room][set].Collections[currentFurnitureCollectionSets[room][set]] = furnitureCollection;
        }
        //if it's a new to this file collection, save it to the prop look up table and go to it - the rest will take care of themselves
        else if (currentCollectionRoom > -1 && generated != null)
        {
            // Past the end of the list, generated is appended to the selected room and set rather
            // than to room and set, and nothing happens without both. With three collections and
            // current index 3, for example, generated becomes index 3.
            props[currentCollectionRoom][currentSetType].Collections.Add(generated);
        }
    }

    /// <summary>
    /// A collection stored in a temporary value, used to save from a generated array into a different collection. This fixes input collections so they don't literally save into the main file to be loaded directly every all and bloat memory
    /// </summary>
    /// <param name="collection"></param>
    /// <param name="room"></param>
    /// <param name="set"></param>
    private void SaveGeneratedFurnitureCollection(FurnitureCollection collection, int room, int set)
    {
        Debug.Log("Saving collection in room " + room + " set " + set + " collection " + currentFurnitureCollectionSets[room][set]);
        props[room][set].Collections[currentFurnitureCollectionSets[room][set]] = collection;
    }

    private void SaveWindowCollection(int room, string index)
    {
        // Writes the structure id into the room's current window collection; the door, wall and
        // floor versions below do the same for their own lists.
        windowCollections[room][currentWindowsCollectionSets[room]].StructureIndex = index;
    }

    private void SaveDoorCollection(int room, string index)
    {
        doorCollections[room][currentDoorCollectionSets[room]].StructureIndex = index;
    }

    //save the walls in a collection
    private void SaveWallCollection(int room, string index)
    {
        wallCollections[room][currentWallCollectionSets[room]].StructureIndex = index;
    }

    private void SaveFloorCollection(int room, string index)
    {
        floorCollections[room][currentFloorCollectionSets[room]].StructureIndex = index;
    }

    //currently only for furnitures, other collection structures have a single collection per room type and can be pulled up from the object storage differently
    private void LoadFurnitureCollection(int room, int set, FurnitureCollection collection)
    {
        //clear old stuff
        roofs.Remove(objects[room][set]);
        // Replaces whatever the set shows: the old object leaves roofs and is destroyed first. A
        // collection with no furniture id leaves the set empty.
        objectID[room][set] = string.Empty;
        Destroy(objects[room][set]);
        objects[room][set] = null;
        //null value for collection index, don't bother
        if (collection.FurnitureIndex != string.Empty)
        {
            //clear last pos in array
            ClearFurnitureSlot(room, set);
            // ClearFurnitureSlot must run before this, because it finds the old cell through the
            // location being replaced. The first free slot of the new cell then gets (room, set,
            // 0).
            objectLocations[room][set] = new Vector3(0, 0, 0);
            objectLocations[room][set] = collection.FurnitureLocation;
            //took out the roof stun - random bedroom layer change was found to be culprit and is fixed in save room
            for (int i = 0; i < TEMPLATE_MAX_FURNITURE_SLOTS_PER_FLOOR; ++i)
            {
                //find first avail gridspace, x,y is for room assignment, z is so we don't have to loop through and count all of the assigned grid spaces
                if (furnitureGrid[(int)collection.FurnitureLocation.x, (int)collection.FurnitureLocation.y, i].x == -1)
                {
                    // With all 32 slots of the cell taken, no grid entry is written, but the
                    // object is still created.
                    furnitureGrid[(int)collection.FurnitureLocation.x, (int)collection.FurnitureLocation.y, i] = new Vector3(room, set, 0);
                    break;
                }
            }
            //load in the furniture
            objectID[room][set] = collection.FurnitureIndex;
            // The prefab is looked up first in ManagerScript's furniture and then in setPrefabs;
            // when both miss, an error is logged and ManagerScript is asked with an empty id.
            GameObject match = null;
            //get from the building meta data
            if (!ManagerScript.S.GetFurnitures(collection.FurnitureIndex, out match))
            {
                if (!setPrefabs.TryGetValue(collection.FurnitureIndex, out match))
                {
                    Debug.LogError("Failed to find set prop: " + collection.FurnitureIndex);
                    ManagerScript.S.GetFurnitures(string.Empty, out match);
                }
            }
            Debug.Log("Getting furniture with index " + collection.FurnitureIndex);
            GameObject go = Instantiate(match);
            // Locations are stored as (x, z, y): a collection at (12, 5, 3) places the object at
            // world (12, 3, 5), in cell (12, 5).
            go.transform.position = new Vector3(collection.FurnitureLocation.x, collection.FurnitureLocation.z, collection.FurnitureLocation.y);
            go.transform.rotation = collection.FurnitureRotation;
            objects[room][set] = go;
            // Exterior objects with the Roofing capability are tracked in roofs, so each loaded
            // prefab needs a RenovationType component.
            if (room == 0 && go.GetComponent<RenovationType>().RenoCapabilityString == "Roofing")
            {
                roofs.Add(go);
            }
            // The new object is also recorded as currentCollectionPrefab.
            currentCollectionPrefab = go;
        }
    }

    //currently only for furnitures, other collection structures have a single collection per room type and can be pulled up from the object storage differently. this is because props in the array are associated with a single gameobject rather than many collection gameobjects
    //back from struct collection to individual objects
    private void LoadWallCollection(int room, StructureCollection collection)
    {
        //null value for collection index, don't bother
        if (collection.StructureIndex != string.Empty)
        {
            // An empty StructureIndex leaves the walls as they are. Otherwise ManagerScript
            // supplies an object whose MeshRenderer's shared material goes to every wall side of
            // the room through SwapMaterials, which also records the id.
            GameObject match = null;
            ManagerScript.S.GetMaterials(collection.StructureIndex, out match);
            SwapMaterials(match.GetComponent<MeshRenderer>().sharedMaterial, CollectionToolUIScript.CollectionType.walls, collection.StructureIndex, room);
        }
    }

    //back from struct collection to individual object
    private void LoadFloorCollection(int room, StructureCollection collection)
    {
        //null value for collection index, don't bother
        if (collection.StructureIndex != string.Empty)
        {
            // Same as LoadWallCollection, applied to the room's floor tiles.
            GameObject match = null;
            ManagerScript.S.GetMaterials(collection.StructureIndex, out match);
            SwapMaterials(match.GetComponent<MeshRenderer>().sharedMaterial, CollectionToolUIScript.CollectionType.floors, collection.StructureIndex, room);
        }
    }
    
    //back from static array to breakable wall object - only loads index of breakable wall which is destroyed
    //this destroys the breakable if it is not the correct saved breakable wall
    private void LoadBreakable(int room)
    {
        //only one breakable per room type for now, leaving as structure template
        GameObject match = null;
        // Fetches the wall prefab for the room's breakable id and swaps it in through
        // SwapStructure, which does nothing when no wall is selected for the room.
        ManagerScript.S.GetWalls(breakableWallToID[room], out match);
        SwapStructure(match, CollectionToolUIScript.CollectionType.breakable, breakableWallToID[room], room);
    }

    public void UpdateRoomMarkerMaterials()
    {
        //if load occurred, add more of the structure containers for the rooms!
        if(objectLocations.Count < rooms.Count + 1)
        {
            // Grows every per-room list until it has rooms.Count + 1 entries, one for the exterior
            // and one per room. When the lists are already long enough nothing happens, and it
            // never shrinks them.
            for(int i = objectLocations.Count; i < rooms.Count + 1; ++i)
            {
                // Index 0 is the exterior, which has no manager. Index i reuses the manager named
                // i - 1, or creates an empty GameObject at the origin with that name.
                if(i > 0)
                {
                    GameObject findRoomManager = roomManagers.Find(x => x.name == (i - 1).ToString());
                    if(findRoomManager == null)
                    {
                        findRoomManager = new GameObject();
                        findRoomManager.name = (i - 1).ToString();
                        roomManagers.Add(findRoomManager);
                    }
                }
                // Each new index gets the same defaults as the exterior seeding in Awake: no
                // breakable, one starter set with one empty collection, one collection of each
                // structure type, current indexes of 0 and one empty prop slot.
                breakables.Add(null);
                breakableWalls.Add(-1);
                breakableWallToID.Add(string.Empty);
                breakableWallRequiredID.Add(string.Empty);
                FurnitureTypeSet ts = new FurnitureTypeSet();
                ts.SetType = "Initial Set";
                FurnitureCollection c = new FurnitureCollection();
                c.CollectionName = "Initial Collection";
                ts.Collections.Add(c);
                props.Add(new List<FurnitureTypeSet>());
                props[props.Count-1].Add(ts);
                StructureCollection sc = new StructureCollection();
                sc.CollectionName = "Initial collection";
                windowCollections.Add(new List<StructureCollection>());
                windowCollections[windowCollections.Count - 1].Add(sc);
                StructureCollection sc2 = new StructureCollection();
                sc2.CollectionName = "Initial collection";
                doorCollections.Add(new List<StructureCollection>());
                doorCollections[doorCollections.Count - 1].Add(sc2);
                StructureCollection sc3 = new StructureCollection();
                sc3.CollectionName = "Initial collection";
                wallCollections.Add(new List<StructureCollection>());
                wallCollections[wallCollections.Count - 1].Add(sc3);
                StructureCollection sc4 = new StructureCollection();
                sc4.CollectionName = "Initial collection";
                floorCollections.Add(new List<StructureCollection>());
                floorCollections[floorCollections.Count - 1].Add(sc4);
                windows.Add(new List<GameObject>());
                doors.Add(new List<GameObject>());
                floors.Add(new List<GameObject>());
                floorLocations.Add(new List<Vector3>());
                wallMatsID.Add(string.Empty);
                floorMatsID.Add(string.Empty);
                List<int> set = new List<int>();
                set.Add(0);
                currentFurnitureCollectionSets.Add(set);
                currentWindowsCollectionSets.Add(0);
                currentDoorCollectionSets.Add(0);
                currentWallCollectionSets.Add(0);
                currentFloorCollectionSets.Add(0);
                List<Vector3> objLoc = new List<Vector3>();
                objLoc.Add(new Vector3(0, 0, 0));
                objectLocations.Add(objLoc);
                List<string> objIDs = new List<string>();
                objIDs.Add(string.Empty);
                objectID.Add(objIDs);
                List<GameObject> objs = new List<GameObject>();
                objs.Add(null);
                objects.Add(objs);
                // Each new index also gets its own preview camera at the origin.
                previewCameras.Add((GameObject)Instantiate(Resources.Load("Prefabs/PreviewWaypoint"), Vector3.zero, Quaternion.identity));
            }
        }
    }
}
