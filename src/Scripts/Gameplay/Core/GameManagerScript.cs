/*
 * Sets up the game scene's house view in Unity: it holds the shared state for rooms, walls,
 * floors, props, structure collections, hovering timers, problem areas and one field group per
 * camera view mode. It also registers itself as the static singleton S. Awake seeds each nested
 * collection list with one entry at index 0. It then builds three empty manager objects at the top
 * of the root hierarchy, fills a pool of inactive timer widgets and creates a preview waypoint.
 * Start runs after Awake: it loads the saved template when a house is selected, prepares the
 * camera, starts the problem-area coroutine and hides the loading screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManagerScript : MonoBehaviour {
    #region mainApplicationVariables
    /// <summary>
    /// Assigned in Awake with no check for an existing instance, so if two of these components
    /// exist, the one whose Awake runs last is the one S refers to.
    /// </summary>
    public static GameManagerScript S;

    RaycastHit hit;
    RaycastHit wallHit;
    public LayerMask mask;
    public LayerMask detectFloorsAndWalls;
    public LayerMask detectMarkers;
    public LayerMask detectWalls;
    public Color32 backgroundOwned;
    public Color32 backgroundNotOwned;
    public Color32 backgroundList;
    public Color32 backgroundFriend;
    public Color32 backgroundFlipped;
    public GameObject timerStorage;
    public Button backgroundClick;
    public List<GameObject> timerAnchors = new List<GameObject>();

    /// <summary>
    /// Awake seeds this list as [[0]], with the outer list and its first inner list each holding
    /// one entry. The other current* lists here start empty.
    /// </summary>
    List<List<int>> currentFurnitureCollectionSets = new List<List<int>>();
    List<List<int>> currentPropMatsID = new List<List<int>>();
    List<int> currentWallMatsID = new List<int>();
    List<int> currentFloorMatsID = new List<int>();
    List<List<int>> currentPropColorsID = new List<List<int>>();
    List<int> currentWallColorsID = new List<int>();
    List<int> currentFloorColorsID = new List<int>();

    /// <summary>
    /// Awake gives each of these four lists a single entry: 0 for the two collection-set lists and
    /// false for the two dilapidation lists.
    /// </summary>
    List<int> currentWallCollectionSets = new List<int>();
    List<int> currentFloorCollectionSets = new List<int>();
    List<bool> currentWallDilapidation = new List<bool>();
    List<bool> currentFloorDilapidation = new List<bool>();
    List<List<bool>> currentPropDilapidation = new List<List<bool>>();

    List<GameObject> roomManagers = new List<GameObject>();
    Dictionary<int, List<int>> linkedRooms = new Dictionary<int, List<int>>();

    List<Room> rooms = new List<Room>();
    List<Vector3> wallLocations = new List<Vector3>();
    List<Quaternion> wallRotations = new List<Quaternion>();
    List<string> wallID = new List<string>();
    List<GameObject> wallObjects = new List<GameObject>();

    List<Vector2> convertedRooms = new List<Vector2>();
    /// <summary>
    /// 5-8 point exterior walls.
    /// </summary>
    List<int> exteriorWalls = new List<int>();
    /// <summary>
    /// Walls other than point 5-6 => 4 exterior walls of the quad house.
    /// </summary>
    List<int> interiorWalls = new List<int>();
    List<GameObject> roomCenters = new List<GameObject>();

    /// <summary>
    /// Fixed length of four; every element starts at 0 until assigned.
    /// </summary>
    int[] lastBreakableWallConnectedRooms = new int[4];

    List<bool> isActive = new List<bool>();
    List<int> onFloor = new List<int>();
    List<List<FurnitureTypeSet>> props = new List<List<FurnitureTypeSet>>();

    List<List<StructureCollection>> windowCollections = new List<List<StructureCollection>>();
    List<List<StructureCollection>> doorCollections = new List<List<StructureCollection>>();
    List<List<StructureCollection>> wallCollections = new List<List<StructureCollection>>();
    List<List<StructureCollection>> floorCollections = new List<List<StructureCollection>>();

    List<List<GameObject>> windows = new List<List<GameObject>>();
    List<List<GameObject>> doors = new List<List<GameObject>>();
    List<List<GameObject>> floors = new List<List<GameObject>>();

    List<List<List<Vector3>>> objectLocations = new List<List<List<Vector3>>>();
    List<List<List<string>>> objectID = new List<List<List<string>>>();
    List<List<List<GameObject>>> objects = new List<List<List<GameObject>>>();
    List<List<GameObject>> doorObjects = new List<List<GameObject>>();
    List<GameObject> lowerStairways = new List<GameObject>();

    List<List<int>> wallAssignedToRoom = new List<List<int>>();
    List<GameObject> viewedRoomWalls = new List<GameObject>();

    List<BreakableWallMarker> breakables = new List<BreakableWallMarker>();
    List<int> breakableWalls = new List<int>();
    List<string> breakableWallToID = new List<string>();
    List<string> breakableWallAbilityID = new List<string>();

    List<GameObject> cameraWaypoints = new List<GameObject>();

    List<GameObject> previewCameras = new List<GameObject>();
    Vector3 lastCameraPosition = new Vector3(0f, 0f, 0f);
    Quaternion lastCameraRotation = new Quaternion();

    List<string> wallMatsID = new List<string>();
    List<string> floorMatsID = new List<string>();

    /// <summary>
    /// Returns the pool list itself rather than a copy, so a caller that adds or removes items
    /// changes the pool that Awake filled.
    /// </summary>
    public List<GameObject> HoveringTimers {
        get {
            return hoveringTimers;
        }
    }

    List<GameObject> hoveringTimers = new List<GameObject>();
    List<Renderer> highlightedRenderers = new List<Renderer>();

    //for touch
    int currentViewedRoom = -1;
    /// <summary>
    /// Both start at -1, which is never a valid list index.
    /// </summary>
    int lastViewedRoom = -1;

    /// <summary>
    /// Start at -1, like the viewed-room fields above.
    /// </summary>
    int currentCollectionRoom = -1;
    int currentSetType = -1;

    string houseName = string.Empty;
    string houseStyle = string.Empty;
    string houseStyleName = string.Empty;
    GameObject forSaleSign;
    int numActiveRooms;
    int numKitchens;
    /// <summary>
    /// Unlike the other room counts, this is a float, so it can hold fractional values.
    /// </summary>
    float numBathrooms;
    int numBedrooms;
    
    bool setStaging = false;
    bool listed = false;
    CollectionToolUIScript.CollectionType currentCollectionType;

    public Material wallHighlightMat;
    Template currentTemplate;
    int maxFloors;
    int currentFloor;
    private bool movingCamera;
    private bool flythrough;
    public GameObject collectionIconManager;
    GameObject hoveringWarningManager;
    int maxPossibleRenovations;
    int currentRenovated = 0;
    int maxSoftCost;
    int currentSoftInvested = 0;
    float movingCameraTimer;
    public bool doneLoading = false;

    #endregion

    /// <summary>
    /// One field for each camera view-mode group declared below: Exterior, Exterior eye, House,
    /// House top-down, Room and Room eye.
    /// </summary>
    float lastDeltaTime_Exterior;
    float lastDeltaTime_Exterior_Eye;
    float lastDeltaTime_House;
    float lastDeltaTime_House_TopDown;
    float lastDeltaTime_Room;
    float lastDeltaTime_Room_Eye;

    //CAMERA
    float cameraAngle = 25;
    float personViewFOVChanging = 50;

    // [ Collapsed Code - Camera Control ]
    //CAMERA CONTROL
    public bool canZoomOut;
    /// <summary>
    /// Starts at 1 until assigned elsewhere.
    /// </summary>
    float canZoomOutThreshold_Length = 1f;
    float canZoomOutThreshold_Angle = 999f;

    Vector2 lastDeltaPosition_Exterior;
    float lastCameraAngel_Exterior;
    /// <summary>
    /// The exterior vertical bounds start at the float extremes. A clamp such as Mathf.Clamp(y,
    /// min_Y_Exterior, max_Y_Exterior) returns y unchanged until real bounds are assigned.
    /// </summary>
    float max_Y_Exterior = float.MaxValue;
    float min_Y_Exterior = float.MinValue;
    // Orbit
    Vector3 cameraOrbit_rightTop_Exterior;
    Vector3 cameraOrbit_rightBottom_Exterior;
    Vector3 cameraOrbit_leftBottom_Exterior;
    Vector3 cameraOrbit_leftTop_Exterior;
    Vector3 cameraOrbit_center_Exterior;
    Vector3 cameraOrbit_origin_Exterior;
    Vector3 cameraOrbit_lookAtPoint_Exterior;
    Vector3 leftTop_Exterior;
    Vector3 rightTop_Exterior;
    Vector3 leftBottom_Exterior;
    Vector3 rightBottom_Exterior;
    Vector3 leftTopLower_Exterior;
    Vector3 rightTopLower_Exterior;
    Vector3 leftBottomLower_Exterior;
    Vector3 rightBottomLower_Exterior;
    /// <summary>
    /// Only the Exterior group keeps a second set of corners, under the _Foundation suffix.
    /// </summary>
    Vector3 leftTop_Foundation;
    Vector3 rightTop_Foundation;
    Vector3 leftBottom_Foundation;
    Vector3 rightBottom_Foundation;
    Vector3 leftTopLower_Foundation;
    Vector3 rightTopLower_Foundation;
    Vector3 leftBottomLower_Foundation;
    Vector3 rightBottomLower_Foundation;
    float cameraOrbit_a_Exterior;
    float cameraOrbit_b_Exterior;
    float cameraOrbit_r_Exterior;
    float cameraOrbit_R_Exterior;
    float cameraOrbit_c_Exterior;
    float divisionDegree_Exterior;

    // EYE
    Vector2 lastDeltaPosition_Exterior_Eye;
    float lastCameraAngel_Exterior_Eye;
    /// <summary>
    /// Like the exterior bounds, the eye-view Y and zoom limits start at the float extremes, so
    /// clamping has no effect until they are set.
    /// </summary>
    float max_Y_Exterior_Eye = float.MaxValue;
    float min_Y_Exterior_Eye = float.MinValue;
    float min_Zoom_Exterior_Eye = float.MinValue;
    float max_Zoom_Exterior_Eye = float.MaxValue;
    // Orbit
    Vector3 cameraOrbit_center_Exterior_Eye;
    Vector3 cameraOrbit_origin_Exterior_Eye;
    Vector3 cameraOrbit_lookAtPoint_Exterior_Eye;
    Vector3 top_Exterior_Eye;
    Vector3 right_Exterior_Eye;
    Vector3 bottom_Exterior_Eye;
    Vector3 left_Exterior_Eye;
    Vector3 cameraOrbit_right_Exterior_Eye;
    Vector3 cameraOrbit_bottom_Exterior_Eye;
    Vector3 cameraOrbit_left_Exterior_Eye;
    Vector3 cameraOrbit_top_Exterior_Eye;
    float cameraOrbit_a_Exterior_Eye;
    float cameraOrbit_b_Exterior_Eye;
    float cameraOrbit_r_Exterior_Eye;
    float cameraOrbit_R_Exterior_Eye;

    // HOUSE
    Vector2 lastDeltaPosition_House;
    /// <summary>
    /// These House bounds have no initializer, so they start at 0, unlike the Exterior bounds.
    /// Clamping before they are assigned would pin the value to 0.
    /// </summary>
    float max_Y_House;
    float min_Y_House;
    float lastCameraAngel_House;
    // Orbit
    Vector3 cameraOrbit_rightTop_House;
    Vector3 cameraOrbit_rightBottom_House;
    Vector3 cameraOrbit_leftBottom_House;
    Vector3 cameraOrbit_leftTop_House;
    Vector3 cameraOrbit_center_House;
    Vector3 cameraOrbit_origin_House;
    Vector3 cameraOrbit_lookAtPoint_House;
    Vector3 leftTop_House;
    Vector3 rightTop_House;
    Vector3 leftBottom_House;
    Vector3 rightBottom_House;
    Vector3 leftTopLower_House;
    Vector3 rightTopLower_House;
    Vector3 leftBottomLower_House;
    Vector3 rightBottomLower_House;
    float cameraOrbit_a_House;
    float cameraOrbit_b_House;
    float cameraOrbit_r_House;
    float cameraOrbit_R_House;
    float cameraOrbit_c_House;
    float divisionDegree_House;

    // TOP-DOWN
    Vector2 lastDeltaPosition_House_TopDown;
    /// <summary>
    /// Top-down mode keeps separate min/max pairs for X, Y and Z plus a center, with no corner or
    /// scalar orbit fields. All six bounds start at 0.
    /// </summary>
    float max_X_House_TopDown;
    float min_X_House_TopDown;
    float max_Y_House_TopDown;
    float min_Y_House_TopDown;
    float max_Z_House_TopDown;
    float min_Z_House_TopDown;
    // Orbit
    Vector3 cameraOrbit_center_House_TopDown;

    // ROOM
    Vector2 lastDeltaPosition_Room;
    /// <summary>
    /// Like the House bounds, these Room Y bounds start at 0 because they have no initializer.
    /// </summary>
    float max_Y_Room;
    float min_Y_Room;
    float lastCameraAngel_Room;
    // Orbit
    Vector3 cameraOrbit_rightTop_Room;
    Vector3 cameraOrbit_rightBottom_Room;
    Vector3 cameraOrbit_leftBottom_Room;
    Vector3 cameraOrbit_leftTop_Room;
    Vector3 cameraOrbit_center_Room;
    Vector3 cameraOrbit_origin_Room;
    Vector3 cameraOrbit_lookAtPoint_Room;
    Vector3 leftTop_Room;
    Vector3 rightTop_Room;
    Vector3 leftBottom_Room;
    Vector3 rightBottom_Room;
    Vector3 leftTopLower_Room;
    Vector3 rightTopLower_Room;
    Vector3 leftBottomLower_Room;
    Vector3 rightBottomLower_Room;
    float cameraOrbit_a_Room;
    float cameraOrbit_b_Room;
    float cameraOrbit_r_Room;
    float cameraOrbit_R_Room;
    float cameraOrbit_c_Room;
    float divisionDegree_Room;

    // EYE
    float lastCameraAngel_Room_Eye;
    /// <summary>
    /// The Room eye limits start at the float extremes, the same as the Exterior eye limits.
    /// </summary>
    float max_Y_Room_Eye = float.MaxValue;
    float min_Y_Room_Eye = float.MinValue;
    float min_Zoom_Room_Eye = float.MinValue;
    float max_Zoom_Room_Eye = float.MaxValue;
    // Orbit
    Vector3 cameraOrbit_center_Room_Eye;
    Vector3 cameraOrbit_origin_Room_Eye;
    Vector3 cameraOrbit_lookAtPoint_Room_Eye;
    Vector3 top_Room_Eye;
    Vector3 right_Room_Eye;
    Vector3 bottom_Room_Eye;
    Vector3 left_Room_Eye;
    Vector3 cameraOrbit_right_Room_Eye;
    Vector3 cameraOrbit_bottom_Room_Eye;
    Vector3 cameraOrbit_left_Room_Eye;
    Vector3 cameraOrbit_top_Room_Eye;
    float cameraOrbit_a_Room_Eye;
    float cameraOrbit_b_Room_Eye;
    float cameraOrbit_r_Room_Eye;
    float cameraOrbit_R_Room_Eye;

    // PERSON
    float max_X_Room_Person = float.MaxValue;
    float min_X_Room_Person = float.MinValue;
    float max_Z_Room_Person = float.MaxValue;
    float min_Z_Room_Person = float.MinValue;
    // Orbit
    Vector3 cameraOrbit_center_Room_Person;
    Vector3 cameraOrbit_origin_Room_Person;
    Vector3 top_Room_Person;
    Vector3 right_Room_Person;
    Vector3 bottom_Room_Person;
    Vector3 left_Room_Person;
    float cameraOrbit_r_Room_Person;

    // INNER
    float min_Zoom_Room_Inner = float.MinValue;
    float max_Zoom_Room_Inner = float.MaxValue;
    float lastCameraAngel_Room_Inner;
    // Orbit
    Vector3 cameraOrbit_center_Room_Inner;
    Vector3 cameraOrbit_origin_Room_Inner;
    Vector3 cameraOrbit_lookAtPoint_Room_Inner;
    Vector3 top_Room_Inner;
    Vector3 right_Room_Inner;
    Vector3 bottom_Room_Inner;
    Vector3 left_Room_Inner;
    Vector3 cameraOrbit_right_Room_Inner;
    Vector3 cameraOrbit_bottom_Room_Inner;
    Vector3 cameraOrbit_left_Room_Inner;
    Vector3 cameraOrbit_top_Room_Inner;
    float cameraOrbit_a_Room_Inner;
    float cameraOrbit_b_Room_Inner;
    float cameraOrbit_r_Room_Inner;
    float cameraOrbit_R_Room_Inner;

    // [ END - Collapsed Code - Camera Control ]
    Vector3 houseCenter = Vector3.zero;

    Quaternion lastGameCameraRot = Quaternion.identity;
    bool resetCameraRotation = true;
    bool beforeOrAfterIsCurrent = true;

    /// <summary>
    /// Problem areas are stored as Vector4 values. Each Vector4 list is kept alongside a string
    /// list with the same total/current prefix.
    /// </summary>
    List<Vector4> totalProblemAreas = new List<Vector4>();
    List<Vector4> currentProblemAreas = new List<Vector4>();
    List<string> totalProblemAreasTreeID = new List<string>();
    List<string> currentProblemAreasTreeID = new List<string>();
    List<Renderer> problemAreaRenderers = new List<Renderer>();

    float movingCameraTime = 1f;

    /// <summary>
    /// A default KeyValuePair&lt;int, bool&gt; has key 0 and value false.
    /// </summary>
    public KeyValuePair<int, bool> showRushOnOpen = new KeyValuePair<int, bool>();

    void Awake() {
        // Applies only when the screen is exactly 2436 pixels wide. Any other width leaves the
        // static shift at whatever value it already holds.
        if (Screen.width == 2436) {
            GameManagerScript.MAIN_CAMERA_SHIFT = 0.35f;
        }

        // Set in Awake because Unity runs Awake on the objects loaded with a scene before any of
        // their Start methods. Other scripts' Start methods can therefore read
        // GameManagerScript.S.
        S = this;

        // Seeds props as one list holding a FurnitureTypeSet named "Initial Set", which holds one
        // collection named "Initial Collection". After this, props[0][0] exists.
        props.Add(new List<FurnitureTypeSet>());
        FurnitureTypeSet set = new FurnitureTypeSet();
        set.SetType = "Initial Set";
        FurnitureCollection col = new FurnitureCollection();
        col.CollectionName = "Initial Collection";
        set.Collections.Add(col);
        props[0].Add(set);

        // Each of the four structure collection lists gets the same treatment, so
        // windowCollections[0][0], doorCollections[0][0], wallCollections[0][0] and
        // floorCollections[0][0] all exist.
        windowCollections.Add(new List<StructureCollection>());
        StructureCollection windowCol = new StructureCollection();
        windowCol.CollectionName = "Initial Collection";
        windowCollections[0].Add(windowCol);

        doorCollections.Add(new List<StructureCollection>());
        StructureCollection doorCol = new StructureCollection();
        doorCol.CollectionName = "Initial Collection";
        doorCollections[0].Add(doorCol);

        wallCollections.Add(new List<StructureCollection>());
        StructureCollection wallCol = new StructureCollection();
        wallCol.CollectionName = "Initial Collection";
        wallCollections[0].Add(wallCol);

        floorCollections.Add(new List<StructureCollection>());
        StructureCollection floorCol = new StructureCollection();
        floorCol.CollectionName = "Initial Collection";
        floorCollections[0].Add(floorCol);

        // Each 0 added here is the index of the only collection seeded above.
        List<int> furnIntList = new List<int>();
        furnIntList.Add(0);
        currentFurnitureCollectionSets.Add(furnIntList);

        currentWallCollectionSets.Add(0);
        currentFloorCollectionSets.Add(0);

        currentWallDilapidation.Add(false);
        currentFloorDilapidation.Add(false);
        List<bool> furnDilapidation = new List<bool>();
        furnDilapidation.Add(false);
        currentPropDilapidation.Add(furnDilapidation);

        // These three lists get an empty inner list, so index 0 exists but holds no objects.
        windows.Add(new List<GameObject>());
        doors.Add(new List<GameObject>());
        floors.Add(new List<GameObject>());

        // One empty-string entry is added to each list so that index 0 exists.
        wallMatsID.Add(String.Empty);
        floorMatsID.Add(String.Empty);

        // objectLocations becomes [[[Vector3.zero]]] and objectID becomes [[[""]]]. In contrast,
        // objects becomes [[[]]], so its innermost list starts empty while the other two start
        // with one element.
        List<List<Vector3>> objLocs = new List<List<Vector3>>();
        List<Vector3> firstObjLoc = new List<Vector3>();
        firstObjLoc.Add(new Vector3(0, 0, 0));
        objLocs.Add(firstObjLoc);
        objectLocations.Add(objLocs);

        List<List<string>> objIDs = new List<List<string>>();
        List<string> firstObjID = new List<string>();
        firstObjID.Add(string.Empty);
        objIDs.Add(firstObjID);
        objectID.Add(objIDs);

        List<List<GameObject>> objs = new List<List<GameObject>>();
        objs.Add(new List<GameObject>());
        objects.Add(objs);

        doorObjects.Add(new List<GameObject>());

        // A new GameObject is created at the scene root. SetAsFirstSibling moves it to the top of
        // the root ordering.
        hoveringWarningManager = new GameObject();
        hoveringWarningManager.name = "HoveringWarningManager";
        hoveringWarningManager.transform.position = new Vector3(0, 0, 0);
        hoveringWarningManager.transform.SetAsFirstSibling();

        GameObject hoveringTimerManager = new GameObject();
        hoveringTimerManager.name = "HoveringTimerManager";
        hoveringTimerManager.transform.position = new Vector3(0, 0, 0);
        // The timer canvas draws as a screen-space overlay. It scales against a 1334x750 reference
        // with the match-width-or-height mode. The GraphicRaycaster lets its UI receive pointer
        // events.
        Canvas timerCanvas = hoveringTimerManager.AddComponent<Canvas>();
        timerCanvas.renderMode = RenderMode.ScreenSpaceOverlay;

        CanvasScaler timerScaler = hoveringTimerManager.AddComponent<CanvasScaler>();
        timerScaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        timerScaler.referenceResolution = new Vector2(1334, 750);
        timerScaler.screenMatchMode = CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
        timerScaler.referencePixelsPerUnit = 100;
        hoveringTimerManager.AddComponent<GraphicRaycaster>();

        hoveringTimerManager.transform.SetAsFirstSibling();

        /*** COLLECTION ICON ***/
        collectionIconManager = new GameObject();
        collectionIconManager.name = "CollectionIconManager";
        collectionIconManager.transform.position = new Vector3(0, 0, 0);
        collectionIconManager.transform.SetAsFirstSibling();
        // Puts the icon container on the layer named "UI".
        collectionIconManager.layer = LayerMask.NameToLayer("UI");

        //[DEADLINE SYSTEM] CURRENT TIMER MANAGEMENT
        if (timerStorage == null) {
            timerStorage = GameObject.Find("TimerStorage");
        }

        // Pool size depends on the mode. It is fixed at 7 for the player's own house; when
        // visiting a friend it is one widget per deadline in the friend's profile. Zero deadlines
        // leaves the pool empty.
        if (!ManagerScript.S.VisitingFriend) {
            for (int i = 0; i < 7; i++) {
                GameObject hoveringTimer = (GameObject)Instantiate(Resources.Load("UI/TimerHover"), Vector3.zero, Quaternion.identity);
                // Passing false keeps the prefab's local position, rotation and scale instead of
                // preserving its world placement. Each widget is then deactivated until it is
                // needed.
                hoveringTimer.transform.SetParent(timerStorage.transform, false);
                hoveringTimer.SetActive(false);

                hoveringTimers.Add(hoveringTimer);
            }
        } else {
            for (int i = 0; i < ManagerScript.S.FriendProfile.Deadlines.Count; i++) {
                GameObject hoveringTimer = (GameObject)Instantiate(Resources.Load("UI/TimerHover"), Vector3.zero, Quaternion.identity);
                hoveringTimer.transform.SetParent(timerStorage.transform, false);
                hoveringTimer.SetActive(false);

                hoveringTimers.Add(hoveringTimer);
            }
        }

        // Instantiates one preview waypoint at the origin, which becomes previewCameras[0]. If the
        // resource path loads nothing, Instantiate receives null and throws.
        GameObject cameraPreview = (GameObject)Instantiate(Resources.Load("Prefabs/PreviewWaypoint"), Vector3.zero, Quaternion.identity);
        previewCameras.Add(cameraPreview);
    }

    void Start () {
        // The template loads only when a house ID other than -1 is selected. Otherwise the scene
        // continues with the placeholder entries seeded in Awake.
        if (ManagerScript.S.CurrentHouseID != -1) {
            LoadTemplate(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, ManagerScript.S.CurrentTemplate);
        }

        // The camera is reset and initialised after the template load, so anything that load sets
        // up is already in place when initCamera runs.
        CameraManagerScript.S.ResetCamera();
        initCamera();

        Camera.main.fieldOfView = GameManagerScript.MAIN_CAMERA_FOV;
        // Unity measures the clip planes in world units, so objects nearer than 1 or farther than
        // 1000 from the camera are not drawn.
        Camera.main.nearClipPlane = 1f;
        Camera.main.farClipPlane = 1000f;

        // Starting the coroutine by its string name means the name is not checked at compile time.
        // The coroutine can be stopped with the same string.
        StartCoroutine("ShowProblemArea");

        // The loading screen is hidden as the last step of Start, after template loading, camera
        // setup and the coroutine start above.
        ManagerUIScript.S.HideInGameLoadingScreen(true, false);
    }
}
