/*
 * Moves the camera between room, house-interior and exterior views of a tutorial scene, and
 * switches which walls, rooms and exterior objects are visible. Most transitions first check
 * canViewTransfer and clear it at the end. Each one rebuilds a rectangular orbit from four corner
 * points and reads the camera's current horizontal heading. From that heading it picks a target
 * point, starts the camera manager's automatic flight, sets the UI state and advances the current
 * milestone. Wall visibility comes from dot products of the camera's forward vector with the four
 * compass axes, so the result depends on when those methods run relative to the flight. Rim-colour
 * coroutines blink renderer materials, either looping until stopped through a returned handle or
 * for one fixed-length blink.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class TutorialGameManager : MonoBehaviour {

    //================================
    // Constants
    //================================
    public static readonly int TEMPLATE_MAX_FLOORS = 3;
    private static readonly float MAIN_CAMERA_FOV = 20f;
    public static readonly float MAIN_CAMERA_SHIFT = 0.3f;

    /// <summary>
    /// Flies the camera to the room corner that matches the sector it is currently viewed from,
    /// keeping the pitch at cameraAngle with no field-of-view change, and hides the walls facing
    /// away from the camera one second later.
    /// </summary>
    public void Room_EyeToRoom()
    {
        if (!canViewTransfer)
            return;

        // The orbit centre is the middle of the corner rectangle in x and z, at the height of
        // leftTop; leftTop (0,5,10), rightTop (8,5,10) and leftBottom (0,5,2) give origin (4,5,6).
        cameraOrbit_origin_Room.x = (cameraOrbit_leftTop_Room.x + cameraOrbit_rightTop_Room.x) / 2.0f;
        cameraOrbit_origin_Room.y = cameraOrbit_leftTop_Room.y;
        cameraOrbit_origin_Room.z = (cameraOrbit_leftTop_Room.z + cameraOrbit_leftBottom_Room.z) / 2.0f;

        cameraOrbit_lookAtPoint_Room.x = cameraOrbit_origin_Room.x;
        // The look-at point sits below the centre by half the diagonal times tan(cameraAngle), so
        // a camera at a corner of the same height, pitched down cameraAngle degrees, aims at it; a
        // diagonal of 10 at 45 degrees gives a drop of 5.
        cameraOrbit_lookAtPoint_Room.y = cameraOrbit_origin_Room.y - ((cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude/2.0f) * Mathf.Tan(cameraAngle * 3.141592f / 180.0f);
        cameraOrbit_lookAtPoint_Room.z = cameraOrbit_origin_Room.z;

        // c repeats that drop, r is the half-diagonal, and a and b are the half-width in x and
        // half-depth in z, measured between rightTop and leftBottom.
        cameraOrbit_c_Room = (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2.0f * Mathf.Tan(cameraAngle * 3.141592f / 180.0f);
        cameraOrbit_r_Room = (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2.0f;
        cameraOrbit_a_Room = (cameraOrbit_rightTop_Room.x - cameraOrbit_leftBottom_Room.x) / 2.0f;
        cameraOrbit_b_Room = (cameraOrbit_rightTop_Room.z - cameraOrbit_leftBottom_Room.z) / 2.0f;

        // The diagonal's angle from the x axis in degrees; half-extents a = 6 and b = 2 give
        // atan(1/3), about 18.4, and a square gives 45. When a is 0 and b is positive, b / a is
        // positive infinity and the result is 90.
        divisionDegree_Room = Mathf.Atan(cameraOrbit_b_Room / cameraOrbit_a_Room) * 180.0f / 3.141592f;

        // Negating forward x and z gives the horizontal direction from the viewed point back
        // toward the camera, which is the side being viewed from; y is dropped so pitch does not
        // change the heading.
        Vector2 CurrentScreenAngle = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float CurrentAngle = GetCameraAngle(CurrentScreenAngle.normalized);
        int quadrant = GetQuadrantForVector(CurrentAngle, divisionDegree_Room);

        Vector3 cameraTargetOrbitFlyerPosition = new Vector3();
        // The eight sectors pair onto four corners: 0-1 rightTop, 2-3 leftTop, 4-5 leftBottom and
        // 6-7 rightBottom. Any other value leaves the target at the zero vector.
        switch (quadrant)
        {
            case 0: // I + 90
            case 1: // I
                cameraTargetOrbitFlyerPosition = cameraOrbit_rightTop_Room;
                break;
            case 2: // II + 90
            case 3: // II
                cameraTargetOrbitFlyerPosition = cameraOrbit_leftTop_Room;
                break;
            case 4: // III + 90
            case 5: // III
                cameraTargetOrbitFlyerPosition = cameraOrbit_leftBottom_Room;
                break;
            case 6: // IV + 90
            case 7: // IV
                cameraTargetOrbitFlyerPosition = cameraOrbit_rightBottom_Room;
                break;
        }

        // GetFlyingAngle gets the same heading, division angle and sector, and its result is
        // passed negated as the flight's second argument.
        float flyAngle = GetFlyingAngle(CurrentAngle, divisionDegree_Room, quadrant);

        GetStartAngle_Room(cameraTargetOrbitFlyerPosition);
        currentTCameraManagerScript.CameraAutoFlyToPoint(cameraTargetOrbitFlyerPosition, -flyAngle, cameraAngle, 0.0f);

        // The state changes as soon as the flight starts, not when it ends; TutorialGameUIManager
        // reads this state to pick the next exit.
        currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Room;

        // Invoke looks up HideRoomWall by its name string, so renaming the method silently stops
        // this call. The one-second delay makes its dot-product tests read the camera's forward
        // vector at that later moment, not before the flight.
        Invoke("HideRoomWall", 1.0f);
        currentMilestone.IncreaseStep();
        // Once cleared, every guarded transition returns at once until canViewTransfer is set true
        // again elsewhere.
        canViewTransfer = false;
    }

    /// <summary>
    /// Builds the house-wide orbit from the House corners with the same formulas as the room orbit.
    /// It takes its target from GetCameraOrbitPosition_House and flies there with a zero turn angle
    /// and a field-of-view shift of -personViewFOVChanging.
    /// </summary>
    public void Room_InnerToInterior()
    {
        if (!canViewTransfer)
            return;

        // Only the three Room_Inner transitions set the near clip plane to 1; the others leave it
        // as it is.
        Camera.main.nearClipPlane = 1.0f;
        cameraOrbit_origin_House.x = (cameraOrbit_leftTop_House.x + cameraOrbit_rightTop_House.x) / 2.0f;
        cameraOrbit_origin_House.y = cameraOrbit_leftTop_House.y;
        cameraOrbit_origin_House.z = (cameraOrbit_leftTop_House.z + cameraOrbit_leftBottom_House.z) / 2.0f;

        cameraOrbit_lookAtPoint_House.x = cameraOrbit_origin_House.x;
        cameraOrbit_lookAtPoint_House.y = cameraOrbit_origin_House.y - ((cameraOrbit_rightTop_House - cameraOrbit_leftBottom_House).magnitude / 2.0f) * Mathf.Tan(cameraAngle * 3.141592f / 180.0f);
        cameraOrbit_lookAtPoint_House.z = cameraOrbit_origin_House.z;

        cameraOrbit_c_House = (cameraOrbit_rightTop_House - cameraOrbit_leftBottom_House).magnitude / 2.0f * Mathf.Tan(cameraAngle * 3.141592f / 180.0f);
        cameraOrbit_r_House = (cameraOrbit_rightTop_House - cameraOrbit_leftBottom_House).magnitude / 2.0f;
        cameraOrbit_a_House = (cameraOrbit_rightTop_House.x - cameraOrbit_leftBottom_House.x) / 2.0f;
        cameraOrbit_b_House = (cameraOrbit_rightTop_House.z - cameraOrbit_leftBottom_House.z) / 2.0f;

        divisionDegree_House = Mathf.Atan(cameraOrbit_b_House / cameraOrbit_a_House) * 180.0f / 3.141592f;

        Vector2 CurrentScreenAngle = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float CurrentAngle = GetCameraAngle(CurrentScreenAngle.normalized);

        // Unlike the eye transitions, the target is computed from the heading by
        // GetCameraOrbitPosition_House instead of a corner switch, which is why flyAngle stays 0.
        Vector3 cameraTargetOrbitFlyerPosition = GetCameraOrbitPosition_House(CurrentAngle);

        float flyAngle = 0;

        GetStartAngle_House(cameraTargetOrbitFlyerPosition);
        currentTCameraManagerScript.CameraAutoFlyToPoint(cameraTargetOrbitFlyerPosition, -flyAngle, cameraAngle, -personViewFOVChanging);

        currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Interior;
        currentMilestone.IncreaseStep();
        canViewTransfer = false;
    }

    /// <summary>
    /// Rebuilds the room orbit as Room_EyeToRoom does, but takes the target from
    /// GetCameraOrbitPosition_Room with no turn and a field-of-view shift. It then isolates the
    /// current room and trims its walls straight away.
    /// </summary>
    public void Room_InnerToRoom()
    {
        if (!canViewTransfer)
            return;

        Camera.main.nearClipPlane = 1.0f;
        cameraOrbit_origin_Room.x = (cameraOrbit_leftTop_Room.x + cameraOrbit_rightTop_Room.x) / 2.0f;
        cameraOrbit_origin_Room.y = cameraOrbit_leftTop_Room.y;
        cameraOrbit_origin_Room.z = (cameraOrbit_leftTop_Room.z + cameraOrbit_leftBottom_Room.z) / 2.0f;

        cameraOrbit_lookAtPoint_Room.x = cameraOrbit_origin_Room.x;
        cameraOrbit_lookAtPoint_Room.y = cameraOrbit_origin_Room.y - ((cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2.0f) * Mathf.Tan(cameraAngle * 3.141592f / 180.0f);
        cameraOrbit_lookAtPoint_Room.z = cameraOrbit_origin_Room.z;

        cameraOrbit_c_Room = (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2.0f * Mathf.Tan(cameraAngle * 3.141592f / 180.0f);
        cameraOrbit_r_Room = (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2.0f;
        cameraOrbit_a_Room = (cameraOrbit_rightTop_Room.x - cameraOrbit_leftBottom_Room.x) / 2.0f;
        cameraOrbit_b_Room = (cameraOrbit_rightTop_Room.z - cameraOrbit_leftBottom_Room.z) / 2.0f;

        divisionDegree_Room = Mathf.Atan(cameraOrbit_b_Room / cameraOrbit_a_Room) * 180.0f / 3.141592f;

        Vector2 CurrentScreenAngle = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float CurrentAngle = GetCameraAngle(CurrentScreenAngle.normalized);

        Vector3 cameraTargetOrbitFlyerPosition = GetCameraOrbitPosition_Room(CurrentAngle);

        float flyAngle = 0;

        GetStartAngle_Room(cameraTargetOrbitFlyerPosition);
        currentTCameraManagerScript.CameraAutoFlyToPoint(cameraTargetOrbitFlyerPosition, -flyAngle, cameraAngle, -personViewFOVChanging);

        currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Room;
        // HideOtherRoom must come first because it re-enables all four walls of the current room,
        // which HideRoomWall then trims. Both run immediately, so HideRoomWall reads the camera's
        // forward vector as it is when the flight starts.
        HideOtherRoom();
        HideRoomWall();

        currentMilestone.IncreaseStep();
        canViewTransfer = false;
    }

    /// <summary>
    /// Flies to an exterior orbit point from GetCameraOrbitPosition_Exterior, passing 0 instead of
    /// cameraAngle as the third flight argument and no field-of-view change, and switches the UI to
    /// Exterior.
    /// </summary>
    public void RoomToExterior()
    {
        // The exterior is scheduled to appear one second later before the guard runs, so it is
        // shown even when the rest of the method returns early. ShowExterior is found by its name
        // string.
        Invoke("ShowExterior", 1.0f);
        if (!canViewTransfer)
            return;

        cameraOrbit_origin_Exterior.x = (cameraOrbit_leftTop_Exterior.x + cameraOrbit_rightTop_Exterior.x) / 2.0f;
        cameraOrbit_origin_Exterior.y = cameraOrbit_leftTop_Exterior.y;
        cameraOrbit_origin_Exterior.z = (cameraOrbit_leftTop_Exterior.z + cameraOrbit_leftBottom_Exterior.z) / 2.0f;

        cameraOrbit_lookAtPoint_Exterior.x = cameraOrbit_origin_Exterior.x;
        cameraOrbit_lookAtPoint_Exterior.y = cameraOrbit_origin_Exterior.y - ((cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2.0f) * Mathf.Tan(cameraAngle * 3.141592f / 180.0f);
        cameraOrbit_lookAtPoint_Exterior.z = cameraOrbit_origin_Exterior.z;

        // Same formulas as the room orbit; a and b come before c and r here, which makes no
        // difference since none of them reads another.
        cameraOrbit_a_Exterior = (cameraOrbit_rightTop_Exterior.x - cameraOrbit_leftBottom_Exterior.x) / 2.0f;
        cameraOrbit_b_Exterior = (cameraOrbit_rightTop_Exterior.z - cameraOrbit_leftBottom_Exterior.z) / 2.0f;
        cameraOrbit_c_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2.0f * Mathf.Tan(cameraAngle * 3.141592f / 180.0f);
        cameraOrbit_r_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2.0f;

        divisionDegree_Exterior = Mathf.Atan(cameraOrbit_b_Exterior / cameraOrbit_a_Exterior) * 180.0f / 3.141592f;
        Vector2 CurrentScreenAngle = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float CurrentAngle = GetCameraAngle(CurrentScreenAngle.normalized);
        Vector3 cameraTargetOrbitFlyerPosition = GetCameraOrbitPosition_Exterior(CurrentAngle);

        float flyAngle = 0;

        GetStartAngle_Exterior(cameraTargetOrbitFlyerPosition);
        currentTCameraManagerScript.CameraAutoFlyToPoint(cameraTargetOrbitFlyerPosition, -flyAngle, 0, 0);

        currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Exterior;
        currentMilestone.IncreaseStep();

        canViewTransfer = false;
    }

    /// <summary>
    /// Picks an exterior corner from the current heading's sector, as Room_EyeToRoom does for the
    /// room, and flies there at cameraAngle with no field-of-view change.
    /// </summary>
    public void Room_EyeToExterior()
    {
        if (!canViewTransfer)
            return;

        cameraOrbit_origin_House.x = (cameraOrbit_leftTop_House.x + cameraOrbit_rightTop_House.x) / 2.0f;
        cameraOrbit_origin_House.y = cameraOrbit_leftTop_House.y;
        cameraOrbit_origin_House.z = (cameraOrbit_leftTop_House.z + cameraOrbit_leftBottom_House.z) / 2.0f;

        cameraOrbit_lookAtPoint_House.x = cameraOrbit_origin_House.x;
        // This uses cameraOrbit_origin_Exterior as already stored, because this method does not
        // recompute the exterior origin.
        cameraOrbit_lookAtPoint_House.y = cameraOrbit_origin_Exterior.y - ((cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2.0f) * Mathf.Tan(cameraAngle * 3.141592f / 180.0f);
        cameraOrbit_lookAtPoint_Exterior.z = cameraOrbit_origin_Exterior.z;

        cameraOrbit_c_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2.0f * Mathf.Tan(cameraAngle * 3.141592f / 180.0f);
        cameraOrbit_r_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2.0f;
        cameraOrbit_a_Exterior = (cameraOrbit_rightTop_Exterior.x - cameraOrbit_leftBottom_Exterior.x) / 2.0f;
        cameraOrbit_b_Exterior = (cameraOrbit_rightTop_Exterior.z - cameraOrbit_leftBottom_Exterior.z) / 2.0f;

        divisionDegree_Exterior = Mathf.Atan(cameraOrbit_b_Exterior / cameraOrbit_a_Exterior) * 180.0f / 3.141592f;

        Vector2 CurrentScreenAngle = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float CurrentAngle = GetCameraAngle(CurrentScreenAngle.normalized);
        int quadrant = GetQuadrantForVector(CurrentAngle, divisionDegree_Exterior);

        Vector3 cameraTargetOrbitFlyerPosition = new Vector3();
        // The sectors map onto the exterior corners in the same pairs as in Room_EyeToRoom.
        switch (quadrant)
        {
            case 0: // I + 90
            case 1: // I
                cameraTargetOrbitFlyerPosition = cameraOrbit_rightTop_Exterior;
                break;
            case 2: // II + 90
            case 3: // II
                cameraTargetOrbitFlyerPosition = cameraOrbit_leftTop_Exterior;
                break;
            case 4: // III + 90
            case 5: // III
                cameraTargetOrbitFlyerPosition = cameraOrbit_leftBottom_Exterior;
                break;
            case 6: // IV + 90
            case 7: // IV
                cameraTargetOrbitFlyerPosition = cameraOrbit_rightBottom_Exterior;
                break;
        }

        float flyAngle = GetFlyingAngle(CurrentAngle, divisionDegree_Exterior, quadrant);

        GetStartAngle_Exterior(cameraTargetOrbitFlyerPosition);
        currentTCameraManagerScript.CameraAutoFlyToPoint(cameraTargetOrbitFlyerPosition, -flyAngle, cameraAngle, 0.0f);

        currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Exterior;
        currentMilestone.IncreaseStep();
        canViewTransfer = false;
    }

    /// <summary>
    /// Combines the inner-view exit settings (near clip 1, shift of -personViewFOVChanging, zero
    /// turn angle) with a target from GetCameraOrbitPosition_Exterior.
    /// </summary>
    public void Room_InnerToExterior()
    {
        if (!canViewTransfer)
            return;

        Camera.main.nearClipPlane = 1.0f;
        cameraOrbit_origin_House.x = (cameraOrbit_leftTop_House.x + cameraOrbit_rightTop_House.x) / 2.0f;
        cameraOrbit_origin_House.y = cameraOrbit_leftTop_House.y;
        cameraOrbit_origin_House.z = (cameraOrbit_leftTop_House.z + cameraOrbit_leftBottom_House.z) / 2.0f;

        cameraOrbit_lookAtPoint_House.x = cameraOrbit_origin_House.x;
        cameraOrbit_lookAtPoint_House.y = cameraOrbit_origin_Exterior.y - ((cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2.0f) * Mathf.Tan(cameraAngle * 3.141592f / 180.0f);
        cameraOrbit_lookAtPoint_Exterior.z = cameraOrbit_origin_Exterior.z;

        cameraOrbit_c_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2.0f * Mathf.Tan(cameraAngle * 3.141592f / 180.0f);
        cameraOrbit_r_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2.0f;
        cameraOrbit_a_Exterior = (cameraOrbit_rightTop_Exterior.x - cameraOrbit_leftBottom_Exterior.x) / 2.0f;
        cameraOrbit_b_Exterior = (cameraOrbit_rightTop_Exterior.z - cameraOrbit_leftBottom_Exterior.z) / 2.0f;

        divisionDegree_Exterior = Mathf.Atan(cameraOrbit_b_Exterior / cameraOrbit_a_Exterior) * 180.0f / 3.141592f;

        Vector2 CurrentScreenAngle = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float CurrentAngle = GetCameraAngle(CurrentScreenAngle.normalized);

        Vector3 cameraTargetOrbitFlyerPosition = GetCameraOrbitPosition_Exterior(CurrentAngle);
        float flyAngle = 0;

        GetStartAngle_Exterior(cameraTargetOrbitFlyerPosition);
        currentTCameraManagerScript.CameraAutoFlyToPoint(cameraTargetOrbitFlyerPosition, -flyAngle, cameraAngle, -personViewFOVChanging);

        currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Exterior;
        currentMilestone.IncreaseStep();
        canViewTransfer = false;
    }

    /// <summary>
    /// Corner-sector flight to the exterior like Room_EyeToExterior, but with the field-of-view
    /// shift. It does not check canViewTransfer and leaves that flag and the milestone unchanged,
    /// so repeated calls each start a flight.
    /// </summary>
    public void Room_PersonToExterior()
    {
        cameraOrbit_origin_House.x = (cameraOrbit_leftTop_House.x + cameraOrbit_rightTop_House.x) / 2.0f;
        cameraOrbit_origin_House.y = cameraOrbit_leftTop_House.y;
        cameraOrbit_origin_House.z = (cameraOrbit_leftTop_House.z + cameraOrbit_leftBottom_House.z) / 2.0f;
        cameraOrbit_lookAtPoint_House.x = cameraOrbit_origin_House.x;
        cameraOrbit_lookAtPoint_House.y = cameraOrbit_origin_Exterior.y - ((cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2.0f) * Mathf.Tan(cameraAngle * 3.141592f / 180.0f);
        cameraOrbit_lookAtPoint_Exterior.z = cameraOrbit_origin_Exterior.z;

        cameraOrbit_c_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2.0f * Mathf.Tan(cameraAngle * 3.141592f / 180.0f);
        cameraOrbit_r_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2.0f;
        cameraOrbit_a_Exterior = (cameraOrbit_rightTop_Exterior.x - cameraOrbit_leftBottom_Exterior.x) / 2.0f;
        cameraOrbit_b_Exterior = (cameraOrbit_rightTop_Exterior.z - cameraOrbit_leftBottom_Exterior.z) / 2.0f;

        divisionDegree_Exterior = Mathf.Atan(cameraOrbit_b_Exterior / cameraOrbit_a_Exterior) * 180.0f / 3.141592f;

        Vector2 CurrentScreenAngle = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float CurrentAngle = GetCameraAngle(CurrentScreenAngle.normalized);
        int quadrant = GetQuadrantForVector(CurrentAngle, divisionDegree_Exterior);

        Vector3 cameraTargetOrbitFlyerPosition = new Vector3();
        switch (quadrant)
        {
            case 0: // I + 90
            case 1: // I
                cameraTargetOrbitFlyerPosition = cameraOrbit_rightTop_Exterior;
                break;
            case 2: // II + 90
            case 3: // II
                cameraTargetOrbitFlyerPosition = cameraOrbit_leftTop_Exterior;
                break;
            case 4: // III + 90
            case 5: // III
                cameraTargetOrbitFlyerPosition = cameraOrbit_leftBottom_Exterior;
                break;
            case 6: // IV + 90
            case 7: // IV
                cameraTargetOrbitFlyerPosition = cameraOrbit_rightBottom_Exterior;
                break;
        }

        float flyAngle = GetFlyingAngle(CurrentAngle, divisionDegree_Exterior, quadrant);

        GetStartAngle_Exterior(cameraTargetOrbitFlyerPosition);
        currentTCameraManagerScript.CameraAutoFlyToPoint(cameraTargetOrbitFlyerPosition, -flyAngle, cameraAngle, -personViewFOVChanging);

        currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Exterior;
    }



    //================================
    // Inner Method
    //================================

    public void ShowExterior()
    {
        // Target of the delayed Invoke in RoomToExterior, so its name must stay as it is.
        ExteriorGO.SetActive(true);
    }

    /// <summary>
    /// The exterior ends up active exactly when isHide is false.
    /// </summary>
    public void HideExterior(bool isHide)
    {
        if (isHide)
            ExteriorGO.SetActive(false);
        else
            ExteriorGO.SetActive(true);
    }

    public void HideOtherRoom()
    {
        // Visits only the direct children of HousePrefab, matched by exact name. Any child other
        // than Wall or Floor, including one named Exterior, is deactivated whole, while the Wall
        // and Floor groups stay active and only their children are switched off.
        foreach (Transform ObjectInRoom in HousePrefab.transform)
        {
            if (ObjectInRoom.name != "Wall" && ObjectInRoom.name != "Floor")
            {
                ObjectInRoom.gameObject.SetActive(false);
            }
            else if (ObjectInRoom.name == "Wall")
            {
                foreach (Transform WallInRoom in ObjectInRoom)
                {
                    WallInRoom.gameObject.SetActive(false);
                }
            }
            else if (ObjectInRoom.name == "Floor")
            {
                foreach (Transform FloorInRoom in ObjectInRoom)
                {
                    FloorInRoom.gameObject.SetActive(false);
                }
            }
        }

        // Because the Wall and Floor groups stay active, re-enabling the current room's walls and
        // floor makes them visible again. An object under a top-level child that was switched off
        // above would stay hidden, since Unity hides children of inactive parents.
        currentRoomInformation.EastWall.SetActive(true);
        currentRoomInformation.WestWall.SetActive(true);
        currentRoomInformation.NorthWall.SetActive(true);
        currentRoomInformation.SouthWall.SetActive(true);
        currentRoomInformation.Floor.SetActive(true);
        currentRoomInformation.Furniture.SetActive(true);
    }

    /// <summary>
    /// Reverses HideOtherRoom for the whole house, but forces the top-level child named Exterior
    /// off.
    /// </summary>
    public void ShowAllRoom()
    {
        foreach (Transform ObjectInRoom in HousePrefab.transform)
        {
            if (ObjectInRoom.name != "Wall" && ObjectInRoom.name != "Floor" && ObjectInRoom.name != "Exterior")
            {
                ObjectInRoom.gameObject.SetActive(true);
            }
            else if (ObjectInRoom.name == "Wall")
            {
                foreach (Transform WallInRoom in ObjectInRoom)
                {
                    WallInRoom.gameObject.SetActive(true);
                }
            }
            else if (ObjectInRoom.name == "Floor")
            {
                foreach (Transform FloorInRoom in ObjectInRoom)
                {
                    FloorInRoom.gameObject.SetActive(true);
                }
            }
            else if (ObjectInRoom.name == "Exterior")
            {
                ObjectInRoom.gameObject.SetActive(false);
            }
        }
    }

    public void ShowRoomWall()
    {
        currentRoomInformation.NorthWall.SetActive(true);
        currentRoomInformation.SouthWall.SetActive(true);
        currentRoomInformation.WestWall.SetActive(true);
        currentRoomInformation.EastWall.SetActive(true);
    }

    /// <summary>
    /// Keeps a wall active only when the camera looks toward it, judged by a positive dot product
    /// of forward with that wall's axis. For forward (0.7, -0.5, 0.5) this gives north 0.5 on,
    /// south -0.5 off, west -0.7 off and east 0.7 on. A wall seen exactly edge-on (dot 0) is
    /// hidden, and a straight-down view hides all four.
    /// </summary>
    public void HideRoomWall()
    {
        if (Vector3.Dot(Camera.main.transform.forward, Vector3.forward) > 0)
        {
            currentRoomInformation.NorthWall.SetActive(true);
        }
        else
        {
            currentRoomInformation.NorthWall.SetActive(false);
        }
        if (Vector3.Dot(Camera.main.transform.forward, Vector3.back) > 0)
        {
            currentRoomInformation.SouthWall.SetActive(true);
        }
        else
        {
            currentRoomInformation.SouthWall.SetActive(false);
        }
        if (Vector3.Dot(Camera.main.transform.forward, Vector3.left) > 0)
        {
            currentRoomInformation.WestWall.SetActive(true);
        }
        else
        {
            currentRoomInformation.WestWall.SetActive(false);
        }
        if (Vector3.Dot(Camera.main.transform.forward, Vector3.right) > 0)
        {
            currentRoomInformation.EastWall.SetActive(true);
        }
        else
        {
            currentRoomInformation.EastWall.SetActive(false);
        }
    }

    /// <summary>
    /// Applies the same test to every room. When the camera faces a direction, that wall is shown
    /// in all rooms. Otherwise only walls listed in OutsideWall are hidden, and interior walls keep
    /// whatever state they already had.
    /// </summary>
    public void HideHouseWall()
    {
        if (Vector3.Dot(Camera.main.transform.forward, Vector3.forward) > 0)
        {
            for (int i = 0; i < TotalRoomInformation.Length; i++)
            {
                TotalRoomInformation[i].NorthWall.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < TotalRoomInformation.Length; i++)
            {
                if (OutsideWall.Contains(TotalRoomInformation[i].NorthWall))
                {
                    TotalRoomInformation[i].NorthWall.SetActive(false);
                }
            }
        }
        if (Vector3.Dot(Camera.main.transform.forward, Vector3.back) > 0)
        {
            for (int i = 0; i < TotalRoomInformation.Length; i++)
            {
                TotalRoomInformation[i].SouthWall.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < TotalRoomInformation.Length; i++)
            {
                if (OutsideWall.Contains(TotalRoomInformation[i].SouthWall))
                {
                    TotalRoomInformation[i].SouthWall.SetActive(false);
                }
            }
        }
        if (Vector3.Dot(Camera.main.transform.forward, Vector3.left) > 0)
        {
            for (int i = 0; i < TotalRoomInformation.Length; i++)
            {
                TotalRoomInformation[i].WestWall.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < TotalRoomInformation.Length; i++)
            {
                if (OutsideWall.Contains(TotalRoomInformation[i].WestWall))
                {
                    TotalRoomInformation[i].WestWall.SetActive(false);
                }
            }
        }
        if (Vector3.Dot(Camera.main.transform.forward, Vector3.right) > 0)
        {
            for (int i = 0; i < TotalRoomInformation.Length; i++)
            {
                TotalRoomInformation[i].EastWall.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < TotalRoomInformation.Length; i++)
            {
                if (OutsideWall.Contains(TotalRoomInformation[i].EastWall))
                {
                    TotalRoomInformation[i].EastWall.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Undoes HideHouseWall by activating all four walls of every room, whether or not they are
    /// outside walls.
    /// </summary>
    public void ShowHouseWall()
    {
        for (int i = 0; i < TotalRoomInformation.Length; i++)
        {
            TotalRoomInformation[i].NorthWall.SetActive(true);
            TotalRoomInformation[i].SouthWall.SetActive(true);
            TotalRoomInformation[i].WestWall.SetActive(true);
            TotalRoomInformation[i].EastWall.SetActive(true);
        }

    }

    /// <summary>
    /// The loop never ends on its own, so the caller must keep the returned handle and pass it to
    /// StopHighlightCollection.
    /// </summary>
    public Coroutine HighlightCollection(Renderer[] highlightedRenderers)
    {
        return StartCoroutine(ShowHighlighted(highlightedRenderers));
    }

    /// <summary>
    /// After stopping, originalColor is written back to every renderer, because stopping alone
    /// would leave the alpha the last frame set.
    /// </summary>
    public void StopHighlightCollection(Coroutine currentCorouting, Renderer[] highlightedRenderers, Color originalColor)
    {
        StopCoroutine(currentCorouting);

        for (int i = 0; i < highlightedRenderers.Length; i++)
        {
            highlightedRenderers[i].material.SetColor("_RimColor", originalColor);
        }
    }

    IEnumerator ShowHighlighted(Renderer[] highlightedRenderers)
    {
        while (true)
        {
            // PingPong(Time.time, 0.8) climbs from 0 to 0.8 and back over 1.6 seconds; at
            // Time.time 1.0 the alpha is 0.6. Using global time keeps every running highlight in
            // phase.
            float emission = Mathf.PingPong(Time.time, 0.8f);
            foreach (Renderer r in highlightedRenderers)
            {
                if (r != null)
                {
                    newBlinkingColor.a = emission;
                    // Reading material rather than sharedMaterial gives each renderer its own
                    // material instance, so other objects using the same asset keep their rim
                    // colour.
                    r.material.SetColor("_RimColor", newBlinkingColor);
                }
            }
            // Waiting one frame's duration resumes the loop roughly once per frame.
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    public void PlayOneBlink(Renderer[] highlightedRenderers)
    {
        StartCoroutine(OneBlink(highlightedRenderers));
    }

    /// <summary>
    /// One blink lasting 0.6 seconds: PingPong(currentTime, 0.3) reaches 0.3 alpha at 0.3 s and
    /// falls back to 0 by 0.6 s, and at 0.45 s it is 0.15.
    /// </summary>
    IEnumerator OneBlink(Renderer[] highlightedRenderers)
    {
        float totalTime = 0.6f;
        float currentTime = 0;
        // The colour to restore is read from the first renderer only and applied to all of them.
        // The array must therefore be non-empty with a non-null first element, and any renderer
        // that started with a different rim colour ends with the first one's.
        Color originalColor = highlightedRenderers[0].material.GetColor("_RimColor");
        while (currentTime < totalTime)
        {
            float emission = Mathf.PingPong(currentTime, 0.3f);
            foreach (Renderer r in highlightedRenderers)
            {
                if (r != null)
                {
                    oneBlinkingColor.a = emission;
                    r.material.SetColor("_RimColor", oneBlinkingColor);
                }
            }
            // Time advances by frame time, so the blink lasts about 0.6 seconds whatever the frame
            // rate.
            currentTime += Time.deltaTime;
            yield return new WaitForSeconds(Time.deltaTime);
        }

        for (int i = 0; i < highlightedRenderers.Length; i++)
        {
            highlightedRenderers[i].material.SetColor("_RimColor", originalColor);
        }
        yield return null;
    }
}
