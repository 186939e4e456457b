/*
 * Moves the main camera between the room, person, eye, inner, interior and exterior views, and
 * puts the scene and UI into the matching state. Most transitions rebuild an orbit from four
 * stored corner points of the target area: an origin, a look-at point, the half-diagonal r, the
 * height c, the half-extents a and b, and the diagonal's angle. They then read the camera's
 * current horizontal heading and pick a point to fly to, either a corner chosen through
 * GetQuadrantForVector or a point from GetCameraOrbitPosition_*. Each transition calls a
 * GetStartAngle_* method before CameraManagerScript.S.CameraAutoFlyToPoint starts the flight, and
 * only then sets the lights and GameUIScript.S.CurrentUIState. The orbit fields, currentFloor,
 * maxFloors and currentViewedRoom are shared with the rest of the partial class.
 */
using UnityEngine;

public partial class GameManagerScript : MonoBehaviour {

    #region External Methods.

    /// <summary>
    /// Enters the person view by flying to the fixed cameraOrbit_center_Room_Person. It passes 0 as
    /// the second argument, -cameraAngle as the third and a positive personViewFOVChanging.
    /// Room_PersonToRoom passes those values with the opposite signs when it leaves this view.
    /// </summary>
    public void RoomToRoom_Person() {

        // Takes the start angle from where the camera is right now, not from the target. It must
        // run before the flight starts, while Camera.main still sits at its pre-transition
        // position.
        GetStartAngle_Room_Person(Camera.main.transform.position);

        CameraManagerScript.S.CameraAutoFlyToPoint(cameraOrbit_center_Room_Person, 0f, -cameraAngle, personViewFOVChanging);

        GameUIScript.S.ToggleLights(true);

        GameUIScript.S.CurrentUIState = GameUIScript.UIState.Room_Person;
    }

    /// <summary>
    /// Leaves the person view for the room orbit. It rebuilds the room orbit, then flies to one of
    /// the room's four corners, chosen from the camera's horizontal heading.
    /// </summary>
    public void Room_PersonToRoom() {

        // The origin sits over the middle of the room: x is halfway between the two top corners, z
        // is halfway between the top and bottom rows, and the height is that of the top corners.
        cameraOrbit_origin_Room.x = (cameraOrbit_leftTop_Room.x + cameraOrbit_rightTop_Room.x) / 2f;
        cameraOrbit_origin_Room.y = cameraOrbit_leftTop_Room.y;
        cameraOrbit_origin_Room.z = (cameraOrbit_leftTop_Room.z + cameraOrbit_leftBottom_Room.z) / 2f;

        cameraOrbit_lookAtPoint_Room.x = cameraOrbit_origin_Room.x;
        // The look-at point lies c below the origin, where c is half the corner-to-corner diagonal
        // times tan(cameraAngle). For example, corners 8 apart in x and 6 in z give a diagonal of
        // 10 and r = 5; with cameraAngle 45 the look-at point is 5 below the origin. Any height
        // difference between the two corners also lengthens the diagonal.
        cameraOrbit_lookAtPoint_Room.y = cameraOrbit_origin_Room.y - (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2f * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_lookAtPoint_Room.z = cameraOrbit_origin_Room.z;

        cameraOrbit_c_Room = (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2f * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_r_Room = (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2f;
        // a and b are half the x and z extents between leftBottom and rightTop, so they are
        // negative if rightTop lies below leftBottom on either axis.
        cameraOrbit_a_Room = (cameraOrbit_rightTop_Room.x - cameraOrbit_leftBottom_Room.x) / 2f;
        cameraOrbit_b_Room = (cameraOrbit_rightTop_Room.z - cameraOrbit_leftBottom_Room.z) / 2f;
        // This is the angle of the diagonal from leftBottom to rightTop in the x-z plane, and it
        // sets where one heading sector ends and the next begins. For example, a = 4 and b = 3
        // give about 36.87 degrees. If a is 0, the float division yields an infinity and Atan
        // gives ±90; if b is also 0, the result is NaN.
        divisionDegree_Room = Mathf.Atan(cameraOrbit_b_Room / cameraOrbit_a_Room) * Mathf.Rad2Deg;

        // Negating forward's x and z gives the horizontal direction pointing back from the view
        // toward the camera. A camera looking straight down has zero x and z, and in Unity
        // normalizing that zero vector gives a zero vector.
        Vector2 cameraForward = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float viewAngle = GetCameraAngle(cameraForward.normalized);
        int cameraQuadrant = GetQuadrantForVector(viewAngle, divisionDegree_Room);
        Vector3 moveToPoint = new Vector3();
        // Sectors come in pairs, one pair per corner. Any quadrant value outside 0 to 7 leaves
        // moveToPoint at the (0,0,0) it was created with.
        switch (cameraQuadrant) {
            case 0:
            case 1:
                moveToPoint = cameraOrbit_rightTop_Room;
                break;
            case 2:
            case 3:
                moveToPoint = cameraOrbit_leftTop_Room;
                break;
            case 4:
            case 5:
                moveToPoint = cameraOrbit_leftBottom_Room;
                break;
            case 6:
            case 7:
                moveToPoint = cameraOrbit_rightBottom_Room;
                break;
        }
        // Derived from the heading, the division angle and the chosen sector, and handed to the
        // flight negated as its second argument.
        float flyingAngle = GetFlyingAngle(viewAngle, divisionDegree_Room, cameraQuadrant);

        // Reads the chosen corner, so it has to come after the switch and before the flight
        // begins.
        GetStartAngle_Room(moveToPoint);

        // The FOV argument is the negative of the value RoomToRoom_Person passes when it enters
        // this view.
        CameraManagerScript.S.CameraAutoFlyToPoint(moveToPoint, -flyingAngle, cameraAngle, -personViewFOVChanging);

        GameUIScript.S.CurrentUIState = GameUIScript.UIState.Room;

        GameUIScript.S.ToggleLights(true);
    }

    /// <summary>
    /// Leaves the person view for the whole-house interior view. It clears the room selection to
    /// -1, switches the toolbar to the interior buttons and calls CheckFloor(0). It then rebuilds
    /// the house orbit and flies to a house corner picked by heading.
    /// </summary>
    public void Room_PersonToInterior() {

        GameUIScript.S.CurrentRoom = -1;

        HideAllRooms(-1, false);

        HideInteriorWalls(false);

        GameUIScript.S.ToggleSetRenovationButton(false);

        GameUIScript.S.ToggleSetStagingButton(false);

        GameUIScript.S.HideRenovationButton(true);

        GameUIScript.S.ToggleViewExteriorButton();

        GameUIScript.S.HideMoveFloorButtons(false);

        // Runs before the house orbit is rebuilt, because the orbit height below reads
        // currentFloor.
        CheckFloor(0);

        cameraOrbit_origin_House.x = (cameraOrbit_leftTop_House.x + cameraOrbit_rightTop_House.x) / 2f;
        // The origin is placed 3 units per floor below the top corners, then raised 3 units per
        // current floor. With maxFloors 2 and currentFloor 0 it sits 6 below leftTop.y; on
        // currentFloor 1 it sits 3 below.
        cameraOrbit_origin_House.y = cameraOrbit_leftTop_House.y - 3f * maxFloors + (3f * currentFloor);
        cameraOrbit_origin_House.z = (cameraOrbit_leftTop_House.z + cameraOrbit_leftBottom_House.z) / 2f;

        cameraOrbit_lookAtPoint_House.x = cameraOrbit_origin_House.x;
        // The look-at point drops c below the origin, which is the same relation the room orbit
        // uses.
        cameraOrbit_lookAtPoint_House.y = cameraOrbit_origin_House.y - ((cameraOrbit_rightTop_House + new Vector3(0f, 3f * currentFloor, 0f) - (cameraOrbit_leftBottom_House + new Vector3(0f, 3f * currentFloor, 0f))).magnitude / 2f) * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_lookAtPoint_House.z = cameraOrbit_origin_House.z;

        // The same 3*currentFloor shift is added to both corners, so it cancels in the difference.
        // As a result, c and r equal the half-diagonal values of the unshifted corners on every
        // floor.
        cameraOrbit_c_House = ((cameraOrbit_rightTop_House + new Vector3(0f, 3f * currentFloor, 0f)) - (cameraOrbit_leftBottom_House + new Vector3(0f, 3f * currentFloor, 0f))).magnitude / 2f * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_r_House = (cameraOrbit_rightTop_House + new Vector3(0f, 3f * currentFloor, 0f) - (cameraOrbit_leftBottom_House + new Vector3(0f, 3f * currentFloor, 0f))).magnitude / 2f;
        cameraOrbit_a_House = (cameraOrbit_rightTop_House.x - cameraOrbit_leftBottom_House.x) / 2f;
        cameraOrbit_b_House = (cameraOrbit_rightTop_House.z - cameraOrbit_leftBottom_House.z) / 2f;
        // Same split angle as the room orbit, taken over the house's x and z extents; the floor
        // shift has no effect on it.
        divisionDegree_House = Mathf.Atan(cameraOrbit_b_House / cameraOrbit_a_House) * Mathf.Rad2Deg;

        Vector2 cameraForward = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float viewAngle = GetCameraAngle(cameraForward.normalized);
        int cameraQuadrant = GetQuadrantForVector(viewAngle, divisionDegree_House);
        Vector3 moveToPoint = new Vector3();
        // Here the corner targets are the stored corners without the 3*currentFloor raise that
        // Room_EyeToInterior adds.
        switch (cameraQuadrant) {
            case 0:
            case 1:
                moveToPoint = cameraOrbit_rightTop_House;
                break;
            case 2:
            case 3:
                moveToPoint = cameraOrbit_leftTop_House;
                break;
            case 4:
            case 5:
                moveToPoint = cameraOrbit_leftBottom_House;
                break;
            case 6:
            case 7:
                moveToPoint = cameraOrbit_rightBottom_House;
                break;
        }
        float flyingAngle = GetFlyingAngle(viewAngle, divisionDegree_House, cameraQuadrant);

        GetStartAngle_House(moveToPoint);

        // The FOV argument is -personViewFOVChanging, because this transition starts from the
        // person view.
        CameraManagerScript.S.CameraAutoFlyToPoint(moveToPoint, -flyingAngle, cameraAngle, -personViewFOVChanging);

        GameUIScript.S.ToggleLights(true);

        GameUIScript.S.CurrentUIState = GameUIScript.UIState.Interior;
    }

    /// <summary>
    /// Follows the same path as Room_PersonToInterior, with three differences: it first cancels the
    /// style confirmation UI, it raises the target corner by the current floor's height, and it
    /// passes 0 as the FOV change.
    /// </summary>
    public void Room_EyeToInterior() {

        // Runs before the room selection is cleared, so any pending style choice is dropped first.
        GameUIScript.S.ConfirmStyleUICancel();

        GameUIScript.S.CurrentRoom = -1;

        HideAllRooms(-1, false);

        HideInteriorWalls(false);

        GameUIScript.S.ToggleSetRenovationButton(false);

        GameUIScript.S.ToggleSetStagingButton(false);

        GameUIScript.S.HideRenovationButton(true);

        GameUIScript.S.ToggleViewExteriorButton();

        GameUIScript.S.HideMoveFloorButtons(false);

        // Called before the orbit rebuild so that the currentFloor it reads below is the value
        // left by CheckFloor(0).
        CheckFloor(0);

        cameraOrbit_origin_House.x = (cameraOrbit_leftTop_House.x + cameraOrbit_rightTop_House.x) / 2f;
        cameraOrbit_origin_House.y = cameraOrbit_leftTop_House.y - 3f * maxFloors + (3f * currentFloor);
        cameraOrbit_origin_House.z = (cameraOrbit_leftTop_House.z + cameraOrbit_leftBottom_House.z) / 2f;

        cameraOrbit_lookAtPoint_House.x = cameraOrbit_origin_House.x;
        cameraOrbit_lookAtPoint_House.y = cameraOrbit_origin_House.y - ((cameraOrbit_rightTop_House + new Vector3(0f, 3f * currentFloor, 0f) - (cameraOrbit_leftBottom_House + new Vector3(0f, 3f * currentFloor, 0f))).magnitude / 2f) * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_lookAtPoint_House.z = cameraOrbit_origin_House.z;

        cameraOrbit_c_House = ((cameraOrbit_rightTop_House + new Vector3(0f, 3f * currentFloor, 0f)) - (cameraOrbit_leftBottom_House + new Vector3(0f, 3f * currentFloor, 0f))).magnitude / 2f * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_r_House = (cameraOrbit_rightTop_House + new Vector3(0f, 3f * currentFloor, 0f) - (cameraOrbit_leftBottom_House + new Vector3(0f, 3f * currentFloor, 0f))).magnitude / 2f;
        cameraOrbit_a_House = (cameraOrbit_rightTop_House.x - cameraOrbit_leftBottom_House.x) / 2f;
        cameraOrbit_b_House = (cameraOrbit_rightTop_House.z - cameraOrbit_leftBottom_House.z) / 2f;
        divisionDegree_House = Mathf.Atan(cameraOrbit_b_House / cameraOrbit_a_House) * Mathf.Rad2Deg;

        Vector2 cameraForward = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float viewAngle = GetCameraAngle(cameraForward.normalized);
        // The house split angle computed just above decides which of the eight sectors the heading
        // falls in.
        int cameraQuadrant = GetQuadrantForVector(viewAngle, divisionDegree_House);
        Vector3 moveToPoint = new Vector3();
        switch (cameraQuadrant) {
            case 0:
            case 1:
                // Raised 3 units per currentFloor, matching the floor term in the origin. On floor
                // 2 the camera lands 6 above the stored corner.
                moveToPoint = cameraOrbit_rightTop_House + new Vector3(0f, 3f * currentFloor, 0f);
                break;
            case 2:
            case 3:
                moveToPoint = cameraOrbit_leftTop_House + new Vector3(0f, 3f * currentFloor, 0f);
                break;
            case 4:
            case 5:
                moveToPoint = cameraOrbit_leftBottom_House + new Vector3(0f, 3f * currentFloor, 0f);
                break;
            case 6:
            case 7:
                moveToPoint = cameraOrbit_rightBottom_House + new Vector3(0f, 3f * currentFloor, 0f);
                break;
        }
        // Computed after the target corner is fixed and passed negated, as in the other
        // corner-based transitions.
        float flyingAngle = GetFlyingAngle(viewAngle, divisionDegree_House, cameraQuadrant);

        GetStartAngle_House(moveToPoint);

        // Passes 0 as the FOV change, unlike the person-view exits.
        CameraManagerScript.S.CameraAutoFlyToPoint(moveToPoint, -flyingAngle, cameraAngle, 0f);

        GameUIScript.S.ToggleLights(true);

        GameUIScript.S.CurrentUIState = GameUIScript.UIState.Interior;
    }

    /// <summary>
    /// Returns from the eye view to the room orbit. It uses the same orbit rebuild and corner
    /// choice as Room_PersonToRoom, but passes 0 as the FOV change and sets the lights before the
    /// UI state.
    /// </summary>
    public void Room_EyeToRoom() {

        cameraOrbit_origin_Room.x = (cameraOrbit_leftTop_Room.x + cameraOrbit_rightTop_Room.x) / 2f;
        cameraOrbit_origin_Room.y = cameraOrbit_leftTop_Room.y;
        cameraOrbit_origin_Room.z = (cameraOrbit_leftTop_Room.z + cameraOrbit_leftBottom_Room.z) / 2f;

        cameraOrbit_lookAtPoint_Room.x = cameraOrbit_origin_Room.x;
        cameraOrbit_lookAtPoint_Room.y = cameraOrbit_origin_Room.y - (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2f * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_lookAtPoint_Room.z = cameraOrbit_origin_Room.z;

        cameraOrbit_c_Room = (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2f * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_r_Room = (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2f;
        cameraOrbit_a_Room = (cameraOrbit_rightTop_Room.x - cameraOrbit_leftBottom_Room.x) / 2f;
        cameraOrbit_b_Room = (cameraOrbit_rightTop_Room.z - cameraOrbit_leftBottom_Room.z) / 2f;
        divisionDegree_Room = Mathf.Atan(cameraOrbit_b_Room / cameraOrbit_a_Room) * Mathf.Rad2Deg;

        Vector2 cameraForward = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float viewAngle = GetCameraAngle(cameraForward.normalized);
        // The sector pairs map to the room's four corners in the same order as in
        // Room_PersonToRoom.
        int cameraQuadrant = GetQuadrantForVector(viewAngle, divisionDegree_Room);
        Vector3 moveToPoint = new Vector3();
        switch (cameraQuadrant) {
            case 0:
            case 1:
                moveToPoint = cameraOrbit_rightTop_Room;
                break;
            case 2:
            case 3:
                moveToPoint = cameraOrbit_leftTop_Room;
                break;
            case 4:
            case 5:
                moveToPoint = cameraOrbit_leftBottom_Room;
                break;
            case 6:
            case 7:
                moveToPoint = cameraOrbit_rightBottom_Room;
                break;
        }
        float flyingAngle = GetFlyingAngle(viewAngle, divisionDegree_Room, cameraQuadrant);

        GetStartAngle_Room(moveToPoint);

        // The 0 FOV change matches Room_EyeToInterior and Room_EyeToExterior.
        CameraManagerScript.S.CameraAutoFlyToPoint(moveToPoint, -flyingAngle, cameraAngle, 0f);

        GameUIScript.S.ToggleLights(true);

        GameUIScript.S.CurrentUIState = GameUIScript.UIState.Room;
    }

    /// <summary>
    /// Leaves the inner view for the house interior. It cancels the style UI, resets the near clip
    /// plane and hides the roof, then sets the toolbar and floor as the other interior transitions
    /// do. Instead of a corner, it targets the house orbit point for the current heading, so no
    /// sector is computed.
    /// </summary>
    public void Room_InnerToInterior() {

        GameUIScript.S.ConfirmStyleUICancel();

        GameUIScript.S.CurrentRoom = -1;

        // Each of the three Room_Inner* transitions puts the near clip plane back to 1 before the
        // rest of its work.
        Camera.main.nearClipPlane = 1f;

        HideAllRooms(-1, false);

        HideInteriorWalls(false);

        // Only the inner-view exits to interior and room call HideRoofOnly.
        HideRoofOnly(true);

        GameUIScript.S.ToggleSetRenovationButton(false);

        GameUIScript.S.ToggleSetStagingButton(false);

        GameUIScript.S.HideRenovationButton(true);

        GameUIScript.S.ToggleViewExteriorButton();

        GameUIScript.S.HideMoveFloorButtons(false);

        // Called before the orbit fields below read currentFloor.
        CheckFloor(0);

        cameraOrbit_origin_House.x = (cameraOrbit_leftTop_House.x + cameraOrbit_rightTop_House.x) / 2f;
        cameraOrbit_origin_House.y = cameraOrbit_leftTop_House.y - 3f * maxFloors + (3f * currentFloor);
        cameraOrbit_origin_House.z = (cameraOrbit_leftTop_House.z + cameraOrbit_leftBottom_House.z) / 2f;

        cameraOrbit_lookAtPoint_House.x = cameraOrbit_origin_House.x;
        cameraOrbit_lookAtPoint_House.y = cameraOrbit_origin_House.y - ((cameraOrbit_rightTop_House + new Vector3(0f, 3f * currentFloor, 0f) - (cameraOrbit_leftBottom_House + new Vector3(0f, 3f * currentFloor, 0f))).magnitude / 2f) * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_lookAtPoint_House.z = cameraOrbit_origin_House.z;

        cameraOrbit_c_House = ((cameraOrbit_rightTop_House + new Vector3(0f, 3f * currentFloor, 0f)) - (cameraOrbit_leftBottom_House + new Vector3(0f, 3f * currentFloor, 0f))).magnitude / 2f * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_r_House = (cameraOrbit_rightTop_House + new Vector3(0f, 3f * currentFloor, 0f) - (cameraOrbit_leftBottom_House + new Vector3(0f, 3f * currentFloor, 0f))).magnitude / 2f;
        cameraOrbit_a_House = (cameraOrbit_rightTop_House.x - cameraOrbit_leftBottom_House.x) / 2f;
        cameraOrbit_b_House = (cameraOrbit_rightTop_House.z - cameraOrbit_leftBottom_House.z) / 2f;
        divisionDegree_House = Mathf.Atan(cameraOrbit_b_House / cameraOrbit_a_House) * Mathf.Rad2Deg;

        Vector2 cameraForward = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float viewAngle = GetCameraAngle(cameraForward.normalized);

        // The target comes from the freshly rebuilt house orbit at the current heading, rather
        // than from a corner.
        Vector3 moveToPoint = GetCameraOrbitPosition_House(viewAngle);

        // Held at 0 because the target is taken from the heading itself instead of being snapped
        // to a corner.
        float flyingAngle = 0f;

        GetStartAngle_House(moveToPoint);

        CameraManagerScript.S.CameraAutoFlyToPoint(moveToPoint, -flyingAngle, cameraAngle, -personViewFOVChanging);

        GameUIScript.S.ToggleLights(true);

        GameUIScript.S.CurrentUIState = GameUIScript.UIState.Interior;
    }

    /// <summary>
    /// Leaves the inner view for the orbit of the same room. It hides the walls and roof, rebuilds
    /// the room orbit and flies to the room orbit point for the current heading.
    /// </summary>
    public void Room_InnerToRoom() {

        // The viewed room is saved before HideAllRooms runs and written back afterwards, so it
        // ends as it started, whatever that call does to it.
        int roomToView = currentViewedRoom;

        HideInteriorWalls(false);

        // Receives the viewed room index and true, whereas the interior transitions pass -1 and
        // false.
        HideAllRooms(currentViewedRoom, true);

        HideRoofOnly(true);

        currentViewedRoom = roomToView;

        Camera.main.nearClipPlane = 1f;

        cameraOrbit_origin_Room.x = (cameraOrbit_leftTop_Room.x + cameraOrbit_rightTop_Room.x) / 2f;
        cameraOrbit_origin_Room.y = cameraOrbit_leftTop_Room.y;
        cameraOrbit_origin_Room.z = (cameraOrbit_leftTop_Room.z + cameraOrbit_leftBottom_Room.z) / 2f;

        cameraOrbit_lookAtPoint_Room.x = cameraOrbit_origin_Room.x;
        cameraOrbit_lookAtPoint_Room.y = cameraOrbit_origin_Room.y - (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2f * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_lookAtPoint_Room.z = cameraOrbit_origin_Room.z;

        cameraOrbit_c_Room = (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2f * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_r_Room = (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2f;
        cameraOrbit_a_Room = (cameraOrbit_rightTop_Room.x - cameraOrbit_leftBottom_Room.x) / 2f;
        cameraOrbit_b_Room = (cameraOrbit_rightTop_Room.z - cameraOrbit_leftBottom_Room.z) / 2f;
        divisionDegree_Room = Mathf.Atan(cameraOrbit_b_Room / cameraOrbit_a_Room) * Mathf.Rad2Deg;

        Vector2 cameraForward = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float viewAngle = GetCameraAngle(cameraForward.normalized);

        // The target depends on the heading only through viewAngle, so no sector or flying angle
        // is needed.
        Vector3 moveToPoint = GetCameraOrbitPosition_Room(viewAngle);

        float flyingAngle = 0f;

        GetStartAngle_Room(moveToPoint);

        // Uses -personViewFOVChanging even though it starts from the inner view, as
        // Room_InnerToInterior does.
        CameraManagerScript.S.CameraAutoFlyToPoint(moveToPoint, -flyingAngle, cameraAngle, -personViewFOVChanging);

        GameUIScript.S.CurrentUIState = GameUIScript.UIState.Room;

        GameUIScript.S.ToggleLights(true);
    }

    /// <summary>
    /// Leaves the room view for the exterior orbit. It passes 0 to HideAllRooms and CurrentRoom and
    /// returns to floor 0. It shows the renovation and staging buttons only when the property is
    /// owned, then flies to the exterior orbit point for the current heading with the lights off.
    /// </summary>
    public void RoomToExterior() {

        HideAllRooms(0, true);

        GameUIScript.S.CurrentRoom = 0;

        HideInteriorWalls(false);

        CheckFloor(0);

        // Setting CurrentRoom again after CheckFloor(0) guarantees it ends at 0, whatever
        // CheckFloor does.
        GameUIScript.S.CurrentRoom = 0;

        GameUIScript.S.ToggleViewNeighborhoodButton();

        // When the property is not owned, the renovation and staging buttons are left in whatever
        // state they already had.
        if (ManagerScript.S.Owned) {
            GameUIScript.S.ToggleSetRenovationButton(true);
            GameUIScript.S.ToggleSetStagingButton(true);
        }

        // The exterior origin and look-at point follow the same centre and drop-by-c rules as the
        // room orbit.
        cameraOrbit_origin_Exterior.x = (cameraOrbit_leftTop_Exterior.x + cameraOrbit_rightTop_Exterior.x) / 2f;
        cameraOrbit_origin_Exterior.y = cameraOrbit_leftTop_Exterior.y;
        cameraOrbit_origin_Exterior.z = (cameraOrbit_leftTop_Exterior.z + cameraOrbit_leftBottom_Exterior.z) / 2f;

        cameraOrbit_lookAtPoint_Exterior.x = cameraOrbit_origin_Exterior.x;
        cameraOrbit_lookAtPoint_Exterior.y = cameraOrbit_origin_Exterior.y - (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2f * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_lookAtPoint_Exterior.z = cameraOrbit_origin_Exterior.z;

        cameraOrbit_a_Exterior = (cameraOrbit_rightTop_Exterior.x - cameraOrbit_leftBottom_Exterior.x) / 2f;
        cameraOrbit_b_Exterior = (cameraOrbit_rightTop_Exterior.z - cameraOrbit_leftBottom_Exterior.z) / 2f;
        cameraOrbit_c_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2f * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_r_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2f;
        // For example, exterior corners 10 apart in x and 10 apart in z give a = b = 5, so the
        // division angle is 45 degrees.
        divisionDegree_Exterior = Mathf.Atan(cameraOrbit_b_Exterior / cameraOrbit_a_Exterior) * Mathf.Rad2Deg;

        Vector2 cameraForward = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float viewAngle = GetCameraAngle(cameraForward.normalized);

        Vector3 moveToPoint = GetCameraOrbitPosition_Exterior(viewAngle);

        float flyingAngle = 0f;

        GetStartAngle_Exterior(moveToPoint);

        // Both trailing arguments are 0 here, whereas Room_EyeToExterior passes cameraAngle and
        // Room_InnerToExterior passes cameraAngle and -personViewFOVChanging.
        CameraManagerScript.S.CameraAutoFlyToPoint(moveToPoint, -flyingAngle, 0f, 0f);

        // Only the exterior transitions turn the lights off; every other transition here turns
        // them on.
        GameUIScript.S.ToggleLights(false);

        GameUIScript.S.CurrentUIState = GameUIScript.UIState.Exterior;
    }

    /// <summary>
    /// Leaves the eye view for the exterior. It sets up the room, floor and buttons the same way as
    /// RoomToExterior, but flies to an exterior corner chosen by heading, with a flying angle, as
    /// the other eye transitions do.
    /// </summary>
    public void Room_EyeToExterior() {

        HideAllRooms(0, true);

        GameUIScript.S.CurrentRoom = 0;

        HideInteriorWalls(false);

        CheckFloor(0);

        GameUIScript.S.CurrentRoom = 0;

        GameUIScript.S.ToggleViewNeighborhoodButton();

        if (ManagerScript.S.Owned) {
            GameUIScript.S.ToggleSetRenovationButton(true);
            GameUIScript.S.ToggleSetStagingButton(true);
        }

        cameraOrbit_origin_House.x = (cameraOrbit_leftTop_House.x + cameraOrbit_rightTop_House.x) / 2f;
        cameraOrbit_origin_House.y = cameraOrbit_leftTop_House.y;
        cameraOrbit_origin_House.z = (cameraOrbit_leftTop_House.z + cameraOrbit_leftBottom_House.z) / 2f;

        cameraOrbit_lookAtPoint_House.x = cameraOrbit_origin_House.x;
        cameraOrbit_lookAtPoint_House.y = cameraOrbit_origin_Exterior.y - (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2f * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_lookAtPoint_Exterior.z = cameraOrbit_origin_Exterior.z;

        cameraOrbit_c_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2f * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_r_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2f;
        cameraOrbit_a_Exterior = (cameraOrbit_rightTop_Exterior.x - cameraOrbit_leftBottom_Exterior.x) / 2f;
        cameraOrbit_b_Exterior = (cameraOrbit_rightTop_Exterior.z - cameraOrbit_leftBottom_Exterior.z) / 2f;
        // The sector split below uses this exterior angle, so it has to be computed before
        // GetQuadrantForVector is called.
        divisionDegree_Exterior = Mathf.Atan(cameraOrbit_b_Exterior / cameraOrbit_a_Exterior) * Mathf.Rad2Deg;

        Vector2 cameraForward = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float viewAngle = GetCameraAngle(cameraForward.normalized);
        int cameraQuadrant = GetQuadrantForVector(viewAngle, divisionDegree_Exterior);
        Vector3 moveToPoint = new Vector3();
        switch (cameraQuadrant) {
            case 0:
            case 1:
                moveToPoint = cameraOrbit_rightTop_Exterior;
                break;
            case 2:
            case 3:
                moveToPoint = cameraOrbit_leftTop_Exterior;
                break;
            case 4:
            case 5:
                moveToPoint = cameraOrbit_leftBottom_Exterior;
                break;
            case 6:
            case 7:
                moveToPoint = cameraOrbit_rightBottom_Exterior;
                break;
        }
        // Combines the heading with the exterior division angle and the chosen sector; the flight
        // receives it negated.
        float flyingAngle = GetFlyingAngle(viewAngle, divisionDegree_Exterior, cameraQuadrant);

        GetStartAngle_Exterior(moveToPoint);

        // Passes cameraAngle as the third argument and 0 as the FOV change.
        CameraManagerScript.S.CameraAutoFlyToPoint(moveToPoint, -flyingAngle, cameraAngle, 0f);

        GameUIScript.S.ToggleLights(false);

        GameUIScript.S.CurrentUIState = GameUIScript.UIState.Exterior;
    }

    /// <summary>
    /// Leaves the inner view for the exterior. It first restores the near clip plane, then sets up
    /// the room, floor and buttons like the other exterior transitions. It targets the exterior
    /// orbit point for the current heading with flyingAngle 0.
    /// </summary>
    public void Room_InnerToExterior() {

        Camera.main.nearClipPlane = 1f;

        HideAllRooms(0, true);

        GameUIScript.S.CurrentRoom = 0;

        HideInteriorWalls(false);

        CheckFloor(0);

        GameUIScript.S.CurrentRoom = 0;

        GameUIScript.S.ToggleViewNeighborhoodButton();

        // The renovation and staging buttons are only switched on for owned properties, as in the
        // other exterior transitions.
        if (ManagerScript.S.Owned) {
            GameUIScript.S.ToggleSetRenovationButton(true);
            GameUIScript.S.ToggleSetStagingButton(true);
        }

        cameraOrbit_origin_House.x = (cameraOrbit_leftTop_House.x + cameraOrbit_rightTop_House.x) / 2f;
        cameraOrbit_origin_House.y = cameraOrbit_leftTop_House.y;
        cameraOrbit_origin_House.z = (cameraOrbit_leftTop_House.z + cameraOrbit_leftBottom_House.z) / 2f;

        cameraOrbit_lookAtPoint_House.x = cameraOrbit_origin_House.x;
        cameraOrbit_lookAtPoint_House.y = cameraOrbit_origin_Exterior.y - (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2f * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_lookAtPoint_Exterior.z = cameraOrbit_origin_Exterior.z;

        cameraOrbit_c_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2f * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_r_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2f;
        cameraOrbit_a_Exterior = (cameraOrbit_rightTop_Exterior.x - cameraOrbit_leftBottom_Exterior.x) / 2f;
        cameraOrbit_b_Exterior = (cameraOrbit_rightTop_Exterior.z - cameraOrbit_leftBottom_Exterior.z) / 2f;
        divisionDegree_Exterior = Mathf.Atan(cameraOrbit_b_Exterior / cameraOrbit_a_Exterior) * Mathf.Rad2Deg;

        Vector2 cameraForward = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float viewAngle = GetCameraAngle(cameraForward.normalized);

        // Called after the exterior orbit fields above are refreshed, and takes only the heading.
        Vector3 moveToPoint = GetCameraOrbitPosition_Exterior(viewAngle);

        float flyingAngle = 0f;

        GetStartAngle_Exterior(moveToPoint);

        // The FOV argument is -personViewFOVChanging, the same as Room_InnerToInterior and
        // Room_InnerToRoom.
        CameraManagerScript.S.CameraAutoFlyToPoint(moveToPoint, -flyingAngle, cameraAngle, -personViewFOVChanging);

        // The lights go off before the UI state switches to Exterior.
        GameUIScript.S.ToggleLights(false);

        GameUIScript.S.CurrentUIState = GameUIScript.UIState.Exterior;
    }
    #endregion
}
