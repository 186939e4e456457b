/*
 * Moves the camera from inside the house to the exterior view, and exposes the house state the
 * manager keeps. That state covers rooms, per-slot material, color, collection and dilapidation
 * lists, structure collections, problem areas and renovation counters. Room_PersonToExterior
 * resets the UI to room 0, derives orbit geometry from the stored house and exterior corner
 * points, picks a target corner from the camera's current heading and asks CameraManagerScript to
 * fly there. Most list properties hand out the live lists, so edits through them change the
 * manager's state directly; only Rooms runs extra work on assignment.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GameManagerScript : MonoBehaviour
{
    public void Room_PersonToExterior()
    {
        HideAllRooms(0, true);
        GameUIScript.S.CurrentRoom = 0;
        this.HideInteriorWalls(false);
        this.CheckFloor(0);
        // Set again after HideInteriorWalls and CheckFloor, so the current room ends at 0 whatever
        // those calls do.
        GameUIScript.S.CurrentRoom = 0;
        GameUIScript.S.ToggleViewNeighborhoodButton();
        // The renovation and staging buttons are turned on only for an owned house; otherwise they
        // keep their previous state.
        if (ManagerScript.S.Owned)
        {
            GameUIScript.S.ToggleSetRenovationButton(true);
            GameUIScript.S.ToggleSetStagingButton(true);
        }
        // The house orbit origin is the center of the house rectangle at the top corners' height.
        // Example: leftTop (0,5,10), rightTop (8,5,10) and leftBottom (0,5,2) give an origin of
        // (4,5,6).
        this.cameraOrbit_origin_House.x = (this.cameraOrbit_leftTop_House.x + this.cameraOrbit_rightTop_House.x) / 2f;
        this.cameraOrbit_origin_House.y = this.cameraOrbit_leftTop_House.y;
        this.cameraOrbit_origin_House.z = (this.cameraOrbit_leftTop_House.z + this.cameraOrbit_leftBottom_House.z) / 2f;
        this.cameraOrbit_lookAtPoint_House.x = this.cameraOrbit_origin_House.x;
        // 0.0174532924 converts degrees to radians. The look-at height sits below the exterior
        // origin by half the exterior diagonal times tan(cameraAngle); with a half diagonal of 10
        // and an angle of 30 degrees the drop is about 5.77.
        this.cameraOrbit_lookAtPoint_House.y = this.cameraOrbit_origin_Exterior.y - (this.cameraOrbit_rightTop_Exterior - this.cameraOrbit_leftBottom_Exterior).magnitude / 2f * Mathf.Tan(this.cameraAngle * 0.0174532924f);
        this.cameraOrbit_lookAtPoint_Exterior.z = this.cameraOrbit_origin_Exterior.z;
        // c is the same vertical drop as the look-at offset above, and r is half the exterior
        // diagonal.
        this.cameraOrbit_c_Exterior = (this.cameraOrbit_rightTop_Exterior - this.cameraOrbit_leftBottom_Exterior).magnitude / 2f * Mathf.Tan(this.cameraAngle * 0.0174532924f);
        this.cameraOrbit_r_Exterior = (this.cameraOrbit_rightTop_Exterior - this.cameraOrbit_leftBottom_Exterior).magnitude / 2f;
        // a and b are the half-width along x and the half-depth along z of the exterior rectangle.
        this.cameraOrbit_a_Exterior = (this.cameraOrbit_rightTop_Exterior.x - this.cameraOrbit_leftBottom_Exterior.x) / 2f;
        this.cameraOrbit_b_Exterior = (this.cameraOrbit_rightTop_Exterior.z - this.cameraOrbit_leftBottom_Exterior.z) / 2f;
        // Gives the angle from the x axis to the rectangle's corner, in degrees via 57.29578
        // (180/π). For example, a = 10 and b = 5 give about 26.57. This angle splits headings into
        // sectors for GetQuadrantForVector. A zero a gives 90 when b is positive and NaN when b is
        // also zero.
        this.divisionDegree_Exterior = Mathf.Atan(this.cameraOrbit_b_Exterior / this.cameraOrbit_a_Exterior) * 57.29578f;
        // The camera's forward vector, reversed and flattened onto the XZ plane, so it points from
        // the view back toward the camera.
        Vector2 cameraDirection = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float cameraAngle = this.GetCameraAngle(cameraDirection.normalized);
        int quadrantForVector = this.GetQuadrantForVector(cameraAngle, this.divisionDegree_Exterior);
        Vector3 targetCorner = default(Vector3);
        // Each pair of quadrants maps to one corner: 0-1 rightTop, 2-3 leftTop, 4-5 leftBottom and
        // 6-7 rightBottom. Any other value leaves targetCorner at Vector3.zero.
        int quadrant = quadrantForVector;
        if (quadrant == 0 || quadrant == 1)
        {
            targetCorner = this.cameraOrbit_rightTop_Exterior;
        }
        else if (quadrant == 2 || quadrant == 3)
        {
            targetCorner = this.cameraOrbit_leftTop_Exterior;
        }
        else if (quadrant == 4 || quadrant == 5)
        {
            targetCorner = this.cameraOrbit_leftBottom_Exterior;
        }
        else if (quadrant == 6 || quadrant == 7)
        {
            targetCorner = this.cameraOrbit_rightBottom_Exterior;
        }
        float flyingAngle = this.GetFlyingAngle(cameraAngle, this.divisionDegree_Exterior, quadrantForVector);
        this.GetStartAngle_Exterior(targetCorner);
        // The flying angle and the FOV change are both passed negated.
        CameraManagerScript.S.CameraAutoFlyToPoint(targetCorner, -flyingAngle, this.cameraAngle, -this.personViewFOVChanging);
        GameUIScript.S.ToggleLights(false);
        // The UI state switches to Exterior only after the flight has been requested.
        GameUIScript.S.CurrentUIState = GameUIScript.UIState.Exterior;
    }

    public List<Room> Rooms
    {
        get
        {
            return this.rooms;
        }
        // Assigning a new list reruns UpdateRoomDataSets; adding or removing items on the existing
        // list does not.
        set
        {
            this.rooms = value;
            this.UpdateRoomDataSets();
        }
    }

    public int NumActiveRooms
    {
        get
        {
            return this.numActiveRooms;
        }
    }

    public int NumKitchens
    {
        get
        {
            return this.numKitchens;
        }
    }

    public float NumBathrooms
    {
        get
        {
            return this.numBathrooms;
        }
    }

    public int NumBedrooms
    {
        get
        {
            return this.numBedrooms;
        }
    }

    public List<BreakableWallMarker> Breakables
    {
        get
        {
            return this.breakables;
        }
    }

    public List<int> BreakableWalls
    {
        get
        {
            return this.breakableWalls;
        }
    }

    public List<string> BreakableWallToID
    {
        get
        {
            return this.breakableWallToID;
        }
    }

    /// <summary>
    /// Returns the live nested list, so per-slot changes made through it affect the manager
    /// directly.
    /// </summary>
    public List<List<int>> CurrentFurnitureCollectionSets
    {
        get
        {
            return this.currentFurnitureCollectionSets;
        }
    }

    /// <summary>
    /// This setter and the other material, color, prop and collection setters swap the whole list
    /// with no recomputation, unlike Rooms.
    /// </summary>
    public List<List<int>> CurrentPropMatsID
    {
        get
        {
            return this.currentPropMatsID;
        }
        set
        {
            this.currentPropMatsID = value;
        }
    }

    public List<int> CurrentWallMatsID
    {
        get
        {
            return this.currentWallMatsID;
        }
        set
        {
            this.currentWallMatsID = value;
        }
    }

    public List<int> CurrentFloorMatsID
    {
        get
        {
            return this.currentFloorMatsID;
        }
        set
        {
            this.currentFloorMatsID = value;
        }
    }

    public List<List<int>> CurrentPropColorsID
    {
        get
        {
            return this.currentPropColorsID;
        }
        set
        {
            this.currentPropColorsID = value;
        }
    }

    public List<int> CurrentWallColorsID
    {
        get
        {
            return this.currentWallColorsID;
        }
        set
        {
            this.currentWallColorsID = value;
        }
    }

    public List<int> CurrentFloorColorsID
    {
        get
        {
            return this.currentFloorColorsID;
        }
        set
        {
            this.currentFloorColorsID = value;
        }
    }

    public List<int> CurrentWallCollectionSets
    {
        get
        {
            return this.currentWallCollectionSets;
        }
    }

    public List<int> CurrentFloorCollectionSets
    {
        get
        {
            return this.currentFloorCollectionSets;
        }
    }

    public List<bool> CurrentWallDilapidation
    {
        get
        {
            return this.currentWallDilapidation;
        }
    }

    public List<bool> CurrentFloorDilapidation
    {
        get
        {
            return this.currentFloorDilapidation;
        }
    }

    public List<List<bool>> CurrentPropDilapidation
    {
        get
        {
            return this.currentPropDilapidation;
        }
    }

    public List<List<FurnitureTypeSet>> Props
    {
        get
        {
            return this.props;
        }
        set
        {
            this.props = value;
        }
    }

    public List<GameObject> WallObjects
    {
        get
        {
            return this.wallObjects;
        }
    }

    public List<GameObject> PreviewCameras
    {
        get
        {
            return this.previewCameras;
        }
    }

    public List<List<StructureCollection>> WindowCollections
    {
        get
        {
            return this.windowCollections;
        }
        set
        {
            this.windowCollections = value;
        }
    }

    public List<List<StructureCollection>> DoorCollections
    {
        get
        {
            return this.doorCollections;
        }
        set
        {
            this.doorCollections = value;
        }
    }

    public List<List<StructureCollection>> WallCollections
    {
        get
        {
            return this.wallCollections;
        }
        set
        {
            this.wallCollections = value;
        }
    }

    public List<List<StructureCollection>> FloorCollections
    {
        get
        {
            return this.floorCollections;
        }
        set
        {
            this.floorCollections = value;
        }
    }

    public Template CurrentTemplate
    {
        get
        {
            return this.currentTemplate;
        }
    }

    public string HouseName
    {
        get
        {
            return this.houseName;
        }
    }

    public string HouseStyle
    {
        get
        {
            return this.houseStyle;
        }
    }

    public string HouseStyleName
    {
        get
        {
            return this.houseStyleName;
        }
    }

    public bool SetStaging
    {
        get
        {
            return this.setStaging;
        }
        set
        {
            this.setStaging = value;
        }
    }

    public bool Listed
    {
        get
        {
            return this.listed;
        }
        set
        {
            this.listed = value;
        }
    }

    public GameObject ForSaleSign
    {
        get
        {
            return this.forSaleSign;
        }
        set
        {
            this.forSaleSign = value;
        }
    }

    /// <summary>
    /// Write-only: callers can request a rotation reset but cannot read the flag back.
    /// </summary>
    public bool ResetCameraRotation
    {
        set
        {
            this.resetCameraRotation = value;
        }
    }

    public List<Vector4> CurrentProblemAreas
    {
        get
        {
            return this.currentProblemAreas;
        }
        set
        {
            this.currentProblemAreas = value;
        }
    }

    public List<Vector4> TotalProblemAreas
    {
        get
        {
            return this.totalProblemAreas;
        }
        set
        {
            this.totalProblemAreas = value;
        }
    }

    public List<string> CurrentProblemAreasTreeID
    {
        get
        {
            return this.currentProblemAreasTreeID;
        }
        set
        {
            this.currentProblemAreasTreeID = value;
        }
    }

    public List<string> TotalProblemAreasTreeID
    {
        get
        {
            return this.totalProblemAreasTreeID;
        }
        set
        {
            this.totalProblemAreasTreeID = value;
        }
    }

    /// <summary>
    /// These counters store values as given; nothing here keeps CurrentRenovated within
    /// MaxPossibleRenovations or CurrentSoftInvested within MaxSoftCost.
    /// </summary>
    public int MaxPossibleRenovations
    {
        get
        {
            return this.maxPossibleRenovations;
        }
        set
        {
            this.maxPossibleRenovations = value;
        }
    }

    public int CurrentRenovated
    {
        get
        {
            return this.currentRenovated;
        }
        set
        {
            this.currentRenovated = value;
        }
    }

    public int MaxSoftCost
    {
        get
        {
            return this.maxSoftCost;
        }
        set
        {
            this.maxSoftCost = value;
        }
    }

    public int CurrentSoftInvested
    {
        get
        {
            return this.currentSoftInvested;
        }
        set
        {
            this.currentSoftInvested = value;
        }
    }

    /// <summary>
    /// Returns the live dictionary, keyed by an int with a list of ints per key.
    /// </summary>
    public Dictionary<int, List<int>> LinkedRooms
    {
        get
        {
            return this.linkedRooms;
        }
    }
    /// <summary>
    /// A fixed limit of three floors per template, readable from anywhere.
    /// </summary>
    public static readonly int TEMPLATE_MAX_FLOORS = 3;
    /// <summary>
    /// Private and readonly, so only this class reads the value and nothing can reassign it.
    /// </summary>
    private static readonly float MAIN_CAMERA_FOV = 20f;
    /// <summary>
    /// Static but not readonly, unlike the two fields above, so any code can change it at runtime.
    /// </summary>
    public static float MAIN_CAMERA_SHIFT = 0.3f;
}
