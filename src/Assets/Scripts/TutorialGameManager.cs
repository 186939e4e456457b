/*
 * Sets up and drives the tutorial scene's main camera and keeps the orbit geometry that the camera
 * code works from. The S accessor finds and caches the one manager in the scene. Start resets the
 * camera through currentTCameraManagerScript, then calls initCamera. initCamera fills the orbit
 * parameters, places the camera at the exterior right-top orbit point, records its start angle and
 * switches the UI to the exterior state. Start then sets the main camera's lens values and builds
 * the OutsideWall list from the rooms' four walls. After that, Update hands every frame to the
 * camera manager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;

public partial class TutorialGameManager : MonoBehaviour {

    /// <summary>
    /// Milestone the tutorial is currently at; it is public so it can be set and read from outside
    /// this class.
    /// </summary>
    public TutorialMilestone currentMilestone;

    /// <summary>
    /// Hidden from the Inspector, so its value comes only from code at runtime and not from scene
    /// data.
    /// </summary>
    [HideInInspector]
    public bool canViewTransfer;

    /// <summary>
    /// Backing field for S; it stays null until S first finds a manager.
    /// </summary>
    private static TutorialGameManager instance;
    public bool CanZoomChangeView;

    #region global variable

    public GameObject HousePrefab;

    public TutorialCameraManagerScript currentTCameraManagerScript;
    public TutorialGameUIManager currentTGameUIManager;

    /// <summary>
    /// RaycastHit values kept as fields so one hit result can be reused across calls instead of
    /// declaring a new local each time.
    /// </summary>
    private RaycastHit hit;
    private RaycastHit wallHit;
    [Space(10)]
    public LayerMask mask;
    public LayerMask detectFloorsAndWalls;
    public LayerMask detectMarkers;
    public LayerMask detectWalls;

    [Space(10)]
    public GameObject roofGO;
    public GameObject HouseShellGO;

    public GameObject ExteriorGO;
    private TutorialRoomHelper currentRoomInformation;
    public TutorialRoomHelper[] TotalRoomInformation;
    private List<GameObject> OutsideWall;

    /// <summary>
    /// Per-view touch state: the last delta time and the last delta position for each camera view.
    /// Each view has its own pair, so gestures in one view do not carry over into another.
    /// </summary>
    private float lastDeltaTime_Exterior = 0.0F;
    private float lastDeltaTime_Exterior_Eye = 0.0F;
    private float lastDeltaTime_House = 0.0F;
    private float lastDeltaTime_House_TopDown = 0.0F;
    private float lastDeltaTime_Room = 0.0F;
    private float lastDeltaTime_Room_Eye = 0.0F;

    private Vector2 lastDeltaPosition_Exterior = new Vector2();
    private Vector2 lastDeltaPosition_Exterior_Eye = new Vector2();
    private Vector2 lastDeltaPosition_House = new Vector2();
    private Vector2 lastDeltaPosition_House_TopDown = new Vector2();
    private Vector2 lastDeltaPosition_Room = new Vector2();

    public bool canZoomOut;

    /// <summary>
    /// Starting camera angle in degrees. The lastCameraAngel_*, cameraOrbit_* and divisionDegree_*
    /// fields that follow hold the orbit state for each view separately.
    /// </summary>
    private float cameraAngle = 25.0F;
    private float lastCameraAngel_Exterior = 0.0F;
    private float cameraOrbit_a_Exterior = 0.0F;
    private float cameraOrbit_b_Exterior = 0.0F;
    private float cameraOrbit_r_Exterior = 0.0F;
    private float cameraOrbit_R_Exterior = 0.0F;
    private float cameraOrbit_c_Exterior = 0.0F;
    private float divisionDegree_Exterior = 0.0F;

    private float lastCameraAngel_Exterior_Eye = 0.0F;
    private float cameraOrbit_a_Exterior_Eye = 0.0F;
    private float cameraOrbit_b_Exterior_Eye = 0.0F;
    private float cameraOrbit_r_Exterior_Eye = 0.0F;
    private float cameraOrbit_R_Exterior_Eye = 0.0F;

    private float max_Y_House = 0f;
    private float min_Y_House = 0f;
    private float lastCameraAngel_House = 0.0F;
    private float cameraOrbit_a_House = 0.0F;
    private float cameraOrbit_b_House = 0.0F;
    private float cameraOrbit_r_House = 0.0F;
    private float cameraOrbit_R_House = 0.0F;
    private float cameraOrbit_c_House = 0.0F;
    private float divisionDegree_House = 0.0F;

    private float max_X_House_TopDown = 0f;
    private float min_X_House_TopDown = 0f;
    private float max_Y_House_TopDown = 0f;
    private float min_Y_House_TopDown = 0f;
    private float max_Z_House_TopDown = 0f;
    private float min_Z_House_TopDown = 0f;

    private float max_Y_Room = 0f;
    private float min_Y_Room = 0f;
    private float lastCameraAngel_Room = 0.0F;
    private float cameraOrbit_a_Room = 0.0F;
    private float cameraOrbit_b_Room = 0.0F;
    private float cameraOrbit_r_Room = 0.0F;
    private float cameraOrbit_R_Room = 0.0F;
    private float cameraOrbit_c_Room = 0.0F;
    private float divisionDegree_Room = 0.0F;

    private float lastCameraAngel_Room_Eye = 0.0F;
    private float cameraOrbit_a_Room_Eye = 0.0F;
    private float cameraOrbit_b_Room_Eye = 0.0F;
    private float cameraOrbit_r_Room_Eye = 0.0F;
    private float cameraOrbit_R_Room_Eye = 0.0F;

    private float cameraOrbit_r_Room_Person = 0.0F;

    private float lastCameraAngel_Room_Inner = 0.0F;
    private float cameraOrbit_a_Room_Inner = 0.0F;
    private float cameraOrbit_b_Room_Inner = 0.0F;
    private float cameraOrbit_r_Room_Inner = 0.0F;
    private float cameraOrbit_R_Room_Inner = 0.0F;

    #region exterior camera orbit position

    /// <summary>
    /// Field-of-view value kept for the person view, separate from the MAIN_CAMERA_FOV constant
    /// applied in Start.
    /// </summary>
    private float personViewFOVChanging = 50.0F;

    /// <summary>
    /// Zoom-out thresholds, one for length and one for angle, used with the public canZoomOut flag.
    /// </summary>
    private float canZoomOutThreshold_Length = 1.0F;
    private float canZoomOutThreshold_Angle = 999.0F;

    /// <summary>
    /// The vertical bounds start at the extremes of the float range and only narrow once real
    /// bounds are assigned to them.
    /// </summary>
    private float max_Y_Exterior = float.MaxValue;
    private float min_Y_Exterior = float.MinValue;

    private Vector3 cameraOrbit_rightTop_Exterior = new Vector3();
    private Vector3 cameraOrbit_rightBottom_Exterior = new Vector3();
    private Vector3 cameraOrbit_leftBottom_Exterior = new Vector3();
    private Vector3 cameraOrbit_leftTop_Exterior = new Vector3();
    private Vector3 cameraOrbit_center_Exterior = new Vector3();
    private Vector3 cameraOrbit_origin_Exterior = new Vector3();
    private Vector3 cameraOrbit_lookAtPoint_Exterior = new Vector3();

    private Vector3 leftTop_Exterior = new Vector3();
    private Vector3 rightTop_Exterior = new Vector3();
    private Vector3 leftBottom_Exterior = new Vector3();
    private Vector3 rightBottom_Exterior = new Vector3();

    private Vector3 leftTopLower_Exterior = new Vector3();
    private Vector3 rightTopLower_Exterior = new Vector3();
    private Vector3 leftBottomLower_Exterior = new Vector3();
    private Vector3 rightBottomLower_Exterior = new Vector3();

    private Vector3 leftTop_Foundation = new Vector3();
    private Vector3 rightTop_Foundation = new Vector3();
    private Vector3 leftBottom_Foundation = new Vector3();
    private Vector3 rightBottom_Foundation = new Vector3();

    private Vector3 leftTopLower_Foundation = new Vector3();
    private Vector3 rightTopLower_Foundation = new Vector3();
    private Vector3 leftBottomLower_Foundation = new Vector3();
    private Vector3 rightBottomLower_Foundation = new Vector3();

    #endregion

    #region exterior eye view camera orbit position
    /// <summary>
    /// The exterior eye view keeps its own vertical and zoom bounds, both starting at the float
    /// extremes.
    /// </summary>
    private float max_Y_Exterior_Eye = float.MaxValue;
    private float min_Y_Exterior_Eye = float.MinValue;

    private float min_Zoom_Exterior_Eye = float.MinValue;
    private float max_Zoom_Exterior_Eye = float.MaxValue;

    private Vector3 cameraOrbit_center_Exterior_Eye = new Vector3();
    private Vector3 cameraOrbit_origin_Exterior_Eye = new Vector3();
    private Vector3 cameraOrbit_lookAtPoint_Exterior_Eye = new Vector3();

    private Vector3 top_Exterior_Eye = new Vector3();
    private Vector3 right_Exterior_Eye = new Vector3();
    private Vector3 bottom_Exterior_Eye = new Vector3();
    private Vector3 left_Exterior_Eye = new Vector3();

    private Vector3 cameraOrbit_right_Exterior_Eye = new Vector3();
    private Vector3 cameraOrbit_bottom_Exterior_Eye = new Vector3();
    private Vector3 cameraOrbit_left_Exterior_Eye = new Vector3();
    private Vector3 cameraOrbit_top_Exterior_Eye = new Vector3();

    #endregion

    #region house top down view camera orbit position

    private Vector3 cameraOrbit_rightTop_House = new Vector3();
    private Vector3 cameraOrbit_rightBottom_House = new Vector3();
    private Vector3 cameraOrbit_leftBottom_House = new Vector3();
    private Vector3 cameraOrbit_leftTop_House = new Vector3();
    private Vector3 cameraOrbit_center_House = new Vector3();
    private Vector3 cameraOrbit_origin_House = new Vector3();
    private Vector3 cameraOrbit_lookAtPoint_House = new Vector3();

    private Vector3 leftTop_House = new Vector3();
    private Vector3 rightTop_House = new Vector3();
    private Vector3 leftBottom_House = new Vector3();
    private Vector3 rightBottom_House = new Vector3();

    private Vector3 leftTopLower_House = new Vector3();
    private Vector3 rightTopLower_House = new Vector3();
    private Vector3 leftBottomLower_House = new Vector3();
    private Vector3 rightBottomLower_House = new Vector3();

    private Vector3 cameraOrbit_center_House_TopDown = new Vector3();

    #endregion

    #region house room view camera orbit position

    private Vector3 cameraOrbit_rightTop_Room = new Vector3();
    private Vector3 cameraOrbit_rightBottom_Room = new Vector3();
    private Vector3 cameraOrbit_leftBottom_Room = new Vector3();
    private Vector3 cameraOrbit_leftTop_Room = new Vector3();
    private Vector3 cameraOrbit_center_Room = new Vector3();
    private Vector3 cameraOrbit_origin_Room = new Vector3();
    private Vector3 cameraOrbit_lookAtPoint_Room = new Vector3();

    private Vector3 leftTop_Room = new Vector3();
    private Vector3 rightTop_Room = new Vector3();
    private Vector3 leftBottom_Room = new Vector3();
    private Vector3 rightBottom_Room = new Vector3();

    private Vector3 leftTopLower_Room = new Vector3();
    private Vector3 rightTopLower_Room = new Vector3();
    private Vector3 leftBottomLower_Room = new Vector3();
    private Vector3 rightBottomLower_Room = new Vector3();

    #endregion

    #region room eye view

    private float max_Y_Room_Eye = float.MaxValue;
    private float min_Y_Room_Eye = float.MinValue;

    private float min_Zoom_Room_Eye = float.MinValue;
    private float max_Zoom_Room_Eye = float.MaxValue;

    private Vector3 cameraOrbit_center_Room_Eye = new Vector3();
    private Vector3 cameraOrbit_origin_Room_Eye = new Vector3();
    private Vector3 cameraOrbit_lookAtPoint_Room_Eye = new Vector3();

    private Vector3 top_Room_Eye = new Vector3();
    private Vector3 right_Room_Eye = new Vector3();
    private Vector3 bottom_Room_Eye = new Vector3();
    private Vector3 left_Room_Eye = new Vector3();

    private Vector3 cameraOrbit_right_Room_Eye = new Vector3();
    private Vector3 cameraOrbit_bottom_Room_Eye = new Vector3();
    private Vector3 cameraOrbit_left_Room_Eye = new Vector3();
    private Vector3 cameraOrbit_top_Room_Eye = new Vector3();

    #endregion

    #region room person view

    /// <summary>
    /// The room person view is bounded on X and Z rather than Y, and starts with no effective
    /// limit.
    /// </summary>
    private float max_X_Room_Person = float.MaxValue;
    private float min_X_Room_Person = float.MinValue;
    private float max_Z_Room_Person = float.MaxValue;
    private float min_Z_Room_Person = float.MinValue;

    private Vector3 cameraOrbit_center_Room_Person = new Vector3();
    private Vector3 cameraOrbit_origin_Room_Person = new Vector3();
    
    private Vector3 top_Room_Person = new Vector3();
    private Vector3 right_Room_Person = new Vector3();
    private Vector3 bottom_Room_Person = new Vector3();
    private Vector3 left_Room_Person = new Vector3();

    #endregion

    #region room person inner view

    private float min_Zoom_Room_Inner = float.MinValue;
    private float max_Zoom_Room_Inner = float.MaxValue;

    private Vector3 cameraOrbit_center_Room_Inner = new Vector3();
    private Vector3 cameraOrbit_origin_Room_Inner = new Vector3();
    private Vector3 cameraOrbit_lookAtPoint_Room_Inner = new Vector3();

    private Vector3 top_Room_Inner = new Vector3();
    private Vector3 right_Room_Inner = new Vector3();
    private Vector3 bottom_Room_Inner = new Vector3();
    private Vector3 left_Room_Inner = new Vector3();

    private Vector3 cameraOrbit_right_Room_Inner = new Vector3();
    private Vector3 cameraOrbit_bottom_Room_Inner = new Vector3();
    private Vector3 cameraOrbit_left_Room_Inner = new Vector3();
    private Vector3 cameraOrbit_top_Room_Inner = new Vector3();

    #endregion

    /// <summary>
    /// Two blink colours: opaque blue (0, 0, 1, 1) and opaque white (1, 1, 1, 1).
    /// </summary>
    private Color newBlinkingColor = new Color(0.0F, 0.0F, 1.0F, 1.0F);
    private Color oneBlinkingColor = new Color(1.0F, 1.0F, 1.0F, 1.0F);

    #endregion

    #region General Methods

    /// <summary>
    /// Lazy singleton accessor. The first access searches the scene with FindObjectOfType and
    /// caches the result. If no manager exists it returns null and searches again on the next
    /// access.
    /// </summary>
    public static TutorialGameManager S
    {
        get
        {
            // Unity overloads == for objects, so a cached manager that has been destroyed also
            // compares as null and triggers a new search.
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(TutorialGameManager)) as TutorialGameManager;
            }

            return instance;
        }
    }

    // Use this for initialization
    void Start()
    {
        // The camera manager is reset before initCamera positions the main camera, so leftover
        // camera state cannot override the new exterior placement.
        currentTCameraManagerScript.ResetCamera();
        initCamera();

        // The lens settings are applied after initCamera. This gives the main camera a fixed field
        // of view and clip range of 0.6 to 1000 for the tutorial.
        Camera.main.fieldOfView = MAIN_CAMERA_FOV;
        Camera.main.nearClipPlane = 0.6f;
        Camera.main.farClipPlane = 1000.0f;

        // A fresh list is created on each Start, so walls from an earlier run never accumulate.
        OutsideWall = new List<GameObject>();

        // Each wall is toggled: the first time it is seen it is added, and the next time it is
        // removed. A wall shared by two rooms therefore cancels out, leaving walls that occur an
        // odd number of times. For example, if rooms A and B both reference wall W, A adds W and B
        // removes it. The Contains check keeps at most one copy of any wall in the list, and a
        // null wall reference is toggled like any other entry.
        for (int i = 0; i < TotalRoomInformation.Length; i++)
        {
            // North, south, west and east are handled in this order, but the result does not
            // depend on it. Each toggle only flips whether that wall is in the list.
            if (!OutsideWall.Contains(TotalRoomInformation[i].NorthWall))
            {
                OutsideWall.Add(TotalRoomInformation[i].NorthWall);
            }
            else
            {
                // Remove drops the single copy that the Contains check guarantees.
                OutsideWall.Remove(TotalRoomInformation[i].NorthWall);
            }

            if (!OutsideWall.Contains(TotalRoomInformation[i].SouthWall))
            {
                OutsideWall.Add(TotalRoomInformation[i].SouthWall);
            }
            else
            {
                OutsideWall.Remove(TotalRoomInformation[i].SouthWall);
            }

            if (!OutsideWall.Contains(TotalRoomInformation[i].WestWall))
            {
                OutsideWall.Add(TotalRoomInformation[i].WestWall);
            }
            else
            {
                OutsideWall.Remove(TotalRoomInformation[i].WestWall);
            }

            if (!OutsideWall.Contains(TotalRoomInformation[i].EastWall))
            {
                OutsideWall.Add(TotalRoomInformation[i].EastWall);
            }
            else
            {
                OutsideWall.Remove(TotalRoomInformation[i].EastWall);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // All per-frame camera work is delegated to the camera manager, so this class keeps no
        // per-frame logic of its own here.
        currentTCameraManagerScript.UpdateCamera();
    }    

    public void initCamera()
    {
        // This must run first, because the position and look-at point read on the next lines are
        // the exterior orbit values as they stand after this call.
        InitCameraParameterExteriorAndInterior();

        // The camera starts at the exterior orbit's right-top point and is then turned toward the
        // exterior look-at point, so its orientation depends on the position already being set.
        Camera.main.transform.position = cameraOrbit_rightTop_Exterior;

        Camera.main.transform.LookAt(cameraOrbit_lookAtPoint_Exterior);

        // The start angle is taken from the position just assigned. Moving this call above the
        // placement would measure the old camera position instead.
        GetStartAngle_Exterior(Camera.main.transform.position);

        // Putting the UI in the exterior state keeps the interface matching the exterior camera
        // placement made just above.
        currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Exterior;
    }

    /// <summary>
    /// Passes a true request to the camera manager as a shift start and a false request as an
    /// unshift start.
    /// </summary>
    public void ShiftCamera(bool shift)
    {
        if (shift)
            currentTCameraManagerScript.StartShiftCamera();
        else
            currentTCameraManagerScript.StartUnshiftCamera();
    }

    #endregion
}
