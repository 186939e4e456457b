/*
 * Moves the camera and UI between view modes: exterior, whole-house interior orbit, interior
 * top-down, single room, room eye and room inner view. Each transition first sets which rooms,
 * walls and buttons are shown through GameUIScript.S and ManagerScript.S.Owned. It then rebuilds
 * the orbit fields of the target mode from stored corner points and picks a start point from the
 * camera's current heading or a fixed north-west rotation. Last, it asks CameraManagerScript.S to
 * fly there, sets the lights and writes CurrentUIState. Heights use 3 units per floor, so
 * currentFloor and y/3 are tied together everywhere below.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameManagerScript : MonoBehaviour {
	// Transition: Exterior(eye) -> Interior(house)
    public void Exterior_EyeToInterior() {
        // CurrentRoom -1 together with HideAllRooms(-1, false) marks the whole house as the viewed
        // target rather than one room (rooms use index+1, the exterior uses 0).
        GameUIScript.S.CurrentRoom = -1;
        HideAllRooms(-1, false);
        HideInteriorWalls(false);
        GameUIScript.S.HideSelection(true);
        GameUIScript.S.ToggleSetRenovationButton(false);
        GameUIScript.S.ToggleSetStagingButton(false);
        GameUIScript.S.HideRenovationButton(true);
        GameUIScript.S.HideMoveFloorButtons(false);
        GameUIScript.S.ToggleViewExteriorButton();

        // Camera Orbit Parameters
        cameraOrbit_origin_House.x = (cameraOrbit_leftTop_House.x + cameraOrbit_rightTop_House.x) / 2;
        // The orbit origin is lowered by the full house height and raised to the current floor;
        // e.g. leftTop.y 9, maxFloors 3, currentFloor 1 gives 9 - 9 + 3 = 3.
        cameraOrbit_origin_House.y = cameraOrbit_leftTop_House.y - 3 * maxFloors + 3 * currentFloor;
        cameraOrbit_origin_House.z = (cameraOrbit_leftTop_House.z + cameraOrbit_leftBottom_House.z) / 2;
		
        cameraOrbit_lookAtPoint_House.x = cameraOrbit_origin_House.x;
        // The look-at point sits below the origin by half the footprint diagonal times
        // tan(cameraAngle); with diagonal half 10 and cameraAngle 45 it is 10 units lower. The
        // floor offset is added to both corners, so it cancels in the difference.
        cameraOrbit_lookAtPoint_House.y = cameraOrbit_origin_House.y - ((cameraOrbit_rightTop_House + new Vector3(0, 3 * currentFloor, 0)) - (cameraOrbit_leftBottom_House + new Vector3(0, 3 * currentFloor, 0))).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_lookAtPoint_House.z = cameraOrbit_origin_House.z;

        // c is the same vertical drop used for the look-at point, kept for later orbit math.
        cameraOrbit_c_House = ((cameraOrbit_rightTop_House + new Vector3(0, 3 * currentFloor, 0)) - (cameraOrbit_leftBottom_House + new Vector3(0, 3 * currentFloor, 0))).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);

        // r is half the corner-to-corner distance of the footprint; e.g. corners 12 apart in x and
        // 16 in z give r = 10.
        cameraOrbit_r_House = ((cameraOrbit_rightTop_House + new Vector3(0, 3 * currentFloor, 0)) - (cameraOrbit_leftBottom_House + new Vector3(0, 3 * currentFloor, 0))).magnitude / 2;
        // a and b are the half-width in x and half-depth in z of the footprint rectangle.
        cameraOrbit_a_House = (cameraOrbit_rightTop_House.x - cameraOrbit_leftBottom_House.x) / 2;
        cameraOrbit_b_House = (cameraOrbit_rightTop_House.z - cameraOrbit_leftBottom_House.z) / 2;
        // The division angle is the angle of the rectangle's diagonal from the x axis; a 10, b 5
        // gives about 26.57 degrees. With a = 0 and b > 0 the float division is infinite and Atan
        // gives 90; with both zero it is NaN.
        divisionDegree_House = Mathf.Atan(cameraOrbit_b_House / cameraOrbit_a_House) * Mathf.Rad2Deg;

        // The reversed forward vector projected on XZ points from the view target back toward the
        // camera, so the new orbit point keeps the current heading.
        Vector2 v = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float cameraAngle_XZ = GetCameraAngle(v.normalized);
        Vector3 targetPosition = GetCameraOrbitPosition_House(cameraAngle_XZ);
        float targetDegree = 0;
        // Called only after targetPosition is known, so it works from the point the camera is
        // flying to.
        GetStartAngle_House(targetPosition);

        // targetDegree stays 0 here, so no extra yaw is passed; the pitch argument is cameraAngle.
        CameraManagerScript.S.CameraAutoFlyToPoint(targetPosition, -targetDegree, cameraAngle, 0);        
        // Lights are switched on for every interior mode and off for the exterior ones.
        GameUIScript.S.ToggleLights(true);
        GameUIScript.S.CurrentUIState = GameUIScript.UIState.Interior;
    }

	// Transition: Interior(house) -> Exterior(eye)
    public void InteriorToExterior() {
        // The floor is reset before HideAllRooms(0, true) and CurrentRoom 0, so the exterior
        // always starts from the ground floor.
        currentFloor = 0;
        HideAllRooms(0, true);
        GameUIScript.S.CurrentRoom = 0;
		HideInteriorWalls(false);
		
        GameUIScript.S.ToggleViewNeighborhoodButton();
        GameUIScript.S.HideMoveFloorButtons(true);
        // Renovation and staging buttons come back only for an owned house; otherwise they keep
        // whatever state the interior left.
        if (ManagerScript.S.Owned) {
            GameUIScript.S.ToggleSetRenovationButton(true);
            GameUIScript.S.ToggleSetStagingButton(true);
            GameUIScript.S.HideRenovationButton(false);
        }

        // Camera Orbit Parameters
        cameraOrbit_origin_Exterior.x = (cameraOrbit_leftTop_Exterior.x + cameraOrbit_rightTop_Exterior.x) / 2;
        // Unlike the house orbit, the exterior origin keeps the top corner height with no floor
        // adjustment.
        cameraOrbit_origin_Exterior.y = cameraOrbit_leftTop_Exterior.y;
        cameraOrbit_origin_Exterior.z = (cameraOrbit_leftTop_Exterior.z + cameraOrbit_leftBottom_Exterior.z) / 2;
		
        cameraOrbit_lookAtPoint_Exterior.x = cameraOrbit_origin_Exterior.x;
        // Same construction as the house look-at point: half the exterior diagonal times
        // tan(cameraAngle) below the origin.
        cameraOrbit_lookAtPoint_Exterior.y = cameraOrbit_origin_Exterior.y - (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_lookAtPoint_Exterior.z = cameraOrbit_origin_Exterior.z;

        cameraOrbit_c_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);

        cameraOrbit_r_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2;
        cameraOrbit_a_Exterior = (cameraOrbit_rightTop_Exterior.x - cameraOrbit_leftBottom_Exterior.x) / 2;
        cameraOrbit_b_Exterior = (cameraOrbit_rightTop_Exterior.z - cameraOrbit_leftBottom_Exterior.z) / 2;
        // Exterior diagonal angle; same zero-width behaviour as the house version.
        divisionDegree_Exterior = Mathf.Atan(cameraOrbit_b_Exterior / cameraOrbit_a_Exterior) * Mathf.Rad2Deg;

        Vector2 v = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float cameraAngle_XZ = GetCameraAngle(v.normalized);
        Vector3 targetPosition = GetCameraOrbitPosition_Exterior(cameraAngle_XZ);
        float targetDegree = 0;
        GetStartAngle_Exterior(targetPosition);

        // Exterior flight passes 0 for the pitch argument, while the eye-to-interior flight passes
        // cameraAngle.
        CameraManagerScript.S.CameraAutoFlyToPoint(targetPosition, -targetDegree, 0, 0);
        GameUIScript.S.ToggleLights(false);
        GameUIScript.S.CurrentUIState = GameUIScript.UIState.Exterior;
    }

	// Transition: Interior(house)/Interior_TopDown(house) -> Room
    public void InteriorToRoom(Vector3 clickPosition) {
        // clickPosition is a screen position, turned into a world ray from the main camera.
        Ray ray = Camera.main.ScreenPointToRay(clickPosition);
        // Casts at most 200 units against the detectFloorsAndWalls layer mask into the shared hit
        // field; when nothing is hit the collider is null and the method does nothing.
        Physics.Raycast(ray, out hit, 200, detectFloorsAndWalls);		
        if (hit.collider != null) {
            GameObject hitObj = hit.collider.gameObject;
            // Only markers and walls select a room; any other tagged object is ignored.
            if (hitObj.tag == "Marker" || hitObj.tag == "Wall") {
                int targetRoomNumber = -1;
                if (hitObj.tag == "Marker") {
                    // A marker's parent is the room manager object, so its index in roomManagers
                    // is the room number.
                    targetRoomNumber = roomManagers.FindIndex(x => x == hitObj.transform.parent.gameObject);
                } else {
                    // For a wall, the hit normal decides which side was clicked and so which room;
                    // -1 means no room and aborts the transition.
                    targetRoomNumber = GetRoomFromWallSide(hit.normal, hitObj.GetComponent<Wall>(), hitObj.transform);
                    if (targetRoomNumber == -1) {
                        return;
                    }
                }
                // From here the room manager's first child is the reference object for the floor
                // check and camera setup.
                hitObj = roomManagers[targetRoomNumber].transform.GetChild(0).gameObject;
                // Rooms linked to another room and rooms on another floor are refused; e.g. a
                // child at y 5.9 rounds to floor 2 and is rejected when currentFloor is 1.
                if (currentTemplate.RoomTypes[targetRoomNumber].LinkedToRoom.Count > 0 || Mathf.RoundToInt(hitObj.transform.position.y / 3) != currentFloor) {
                    return;
                }
				HideInteriorWalls(false);
                // Room index 2 becomes CurrentRoom 3; CurrentRoom is 1-based for rooms.
                GameUIScript.S.CurrentRoom = targetRoomNumber + 1;
                HideAllRooms(targetRoomNumber + 1, true);
                GameUIScript.S.ToggleViewInteriorButton();
                GameUIScript.S.HideMoveFloorButtons(true);
                // Here these two buttons are shown for any room, while the renovation button still
                // depends on ownership.
                GameUIScript.S.ToggleSetRenovationButton(true);
                GameUIScript.S.ToggleSetStagingButton(true);
                if (ManagerScript.S.Owned) {
                    GameUIScript.S.HideRenovationButton(false);
                }

                // Camera Orbit Parameters
                InitCameraParameterRoom(hitObj);

                Vector2 v = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
                float cameraAngle_XZ = GetCameraAngle(v.normalized);
                float targetDegree = 0;
                Vector3 targetPosition = GetCameraOrbitPosition_Room(cameraAngle_XZ);
                GetStartAngle_Room(targetPosition);

                // Room flights pass 0 pitch and zero extra yaw.
                CameraManagerScript.S.CameraAutoFlyToPoint(targetPosition, -targetDegree, 0, 0);
                GameUIScript.S.ToggleLights(true);
                GameUIScript.S.CurrentUIState = GameUIScript.UIState.Room;
            }
        }
    }

	// Transition: current state -> Room
    public void DirectToRoom() {
        // floors is indexed by the current room number, and its first entry supplies the object
        // the camera centres on.
        GameObject camTarget = floors[GameUIScript.S.CurrentRoom][0];
        HideRoof(true, false);
        HideInteriorWalls(false);
        // All rooms are hidden first and only the current room is shown again after the floor move
        // and camera setup.
        HideAllRooms(-1, false);
        GameUIScript.S.ToggleViewInteriorButton();
        GameUIScript.S.HideMoveFloorButtons(true);
        if (ManagerScript.S.Owned) {
            GameUIScript.S.ToggleSetRenovationButton(true);
            GameUIScript.S.ToggleSetStagingButton(true);
            GameUIScript.S.HideRenovationButton(false);
        }

        // Set Camera Orbit Parameters
        MoveToFloor(Mathf.FloorToInt(camTarget.transform.position.y / 3) - currentFloor);
        InitCameraParameterRoom(camTarget);

        // CurrentRoom is reused directly; it is already the 1-based room number.
        HideAllRooms(GameUIScript.S.CurrentRoom, true);

        // Go back to the state the player was before
        if (GameUIScript.S.CurrentUIState == GameUIScript.UIState.Interior_TopDown) {
            // North-West is 270 degree
            float targetRotation = 270 - Camera.main.transform.eulerAngles.y;
            // C# remainder keeps the sign, so a negative result is wrapped; euler y 300 gives -30,
            // then 330.
            targetRotation %= 360f;
            if (targetRotation < 0) {
                targetRotation += 360;
            }
            float targetDegree = 0;

            // In top-down mode the pitch passed is the complement of cameraAngle, negated;
            // cameraAngle 30 gives -60.
            float cameraAngle_XZ = 90 - cameraAngle;
            Vector3 targetPosition = GetCameraOrbitPosition_Room(targetRotation);
            CameraManagerScript.S.CameraAutoFlyToPoint(targetPosition, -targetDegree, -cameraAngle_XZ, 0);
            // Here the start angle is computed after the flight call, in contrast to the other
            // branches.
            GetStartAngle_Room(targetPosition);

            GameUIScript.S.ToggleLights(true);
            GameUIScript.S.CurrentUIState = GameUIScript.UIState.Room;
        }
        else if (GameUIScript.S.CurrentUIState == GameUIScript.UIState.Exterior_Eye) {
            Vector2 v = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
            float cameraAngle_XZ = GetCameraAngle(v.normalized);

            Vector3 targetPosition = GetCameraOrbitPosition_Room(cameraAngle_XZ);
            float targetDegree = 0;
            GetStartAngle_Room(targetPosition);

            // Coming from the exterior eye view keeps cameraAngle as pitch.
            CameraManagerScript.S.CameraAutoFlyToPoint(targetPosition, -targetDegree, cameraAngle, 0);
            GameUIScript.S.ToggleLights(true);
            GameUIScript.S.CurrentUIState = GameUIScript.UIState.Room;
        }
        else if (GameUIScript.S.CurrentUIState == GameUIScript.UIState.Room_Inner) {
            // The inner view leaves through its own transition instead of the camera code in this
            // method.
            Room_InnerToRoom();
        }
        else {
            Vector2 v = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
            float cameraAngle_XZ = GetCameraAngle(v.normalized);

            Vector3 targetPosition = GetCameraOrbitPosition_Room(cameraAngle_XZ);
            float targetDegree = 0;
            GetStartAngle_Room(targetPosition);

            CameraManagerScript.S.CameraAutoFlyToPoint(targetPosition, -targetDegree, 0, 0);
            GameUIScript.S.ToggleLights(true);
            GameUIScript.S.CurrentUIState = GameUIScript.UIState.Room;
        }
        // Started after every branch, including the Room_Inner one.
        StartCoroutine(ResetRenovationIcons(false));
    }

	// Transition: Interior_TopDown(house) -> Interior(house)
    public void Interior_TopDownToInterior() {
        // Same whole-house setup as the eye-to-interior transition, minus the button toggles that
        // top-down view already has in place.
        GameUIScript.S.CurrentRoom = -1;
        HideAllRooms(-1, false);
        HideInteriorWalls(false);
        GameUIScript.S.ToggleSetRenovationButton(false);
        GameUIScript.S.ToggleSetStagingButton(false);

        // Camera Orbit Parameters
        cameraOrbit_origin_House.x = (cameraOrbit_leftTop_House.x + cameraOrbit_rightTop_House.x) / 2;
        cameraOrbit_origin_House.y = cameraOrbit_leftTop_House.y - 3 * maxFloors + 3 * currentFloor;
        cameraOrbit_origin_House.z = (cameraOrbit_leftTop_House.z + cameraOrbit_leftBottom_House.z) / 2;

        cameraOrbit_lookAtPoint_House.x = cameraOrbit_origin_House.x;
        cameraOrbit_lookAtPoint_House.y = cameraOrbit_origin_House.y - ((cameraOrbit_rightTop_House + new Vector3(0, 3 * currentFloor, 0)) - (cameraOrbit_leftBottom_House + new Vector3(0, 3 * currentFloor, 0))).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_lookAtPoint_House.z = cameraOrbit_origin_House.z;

        // Recompute Parameters
        cameraOrbit_a_House = (cameraOrbit_rightTop_House.x - cameraOrbit_leftBottom_House.x) / 2;
        cameraOrbit_b_House = (cameraOrbit_rightTop_House.z - cameraOrbit_leftBottom_House.z) / 2;
        cameraOrbit_c_House = ((cameraOrbit_rightTop_House + new Vector3(0, 3 * currentFloor, 0)) - (cameraOrbit_leftBottom_House + new Vector3(0, 3 * currentFloor, 0))).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_r_House = ((cameraOrbit_rightTop_House + new Vector3(0, 3 * currentFloor, 0)) - (cameraOrbit_leftBottom_House + new Vector3(0, 3 * currentFloor, 0))).magnitude / 2;
        divisionDegree_House = Mathf.Atan(cameraOrbit_b_House / cameraOrbit_a_House) * Mathf.Rad2Deg;

        // North-West is 270 degree
        float targetRotation = 270 - Camera.main.transform.eulerAngles.y;
        targetRotation %= 360f;
        if (targetRotation < 0) {
            targetRotation += 360;
        }
        float targetDegree = 0;
        float cameraAngle_XZ = 90 - cameraAngle;

        // The orbit point comes from the wrapped rotation, not from GetCameraAngle.
        Vector3 targetPosition = GetCameraOrbitPosition_House(targetRotation);
        // Leaving top-down still passes the negated complement pitch, e.g. -60 for cameraAngle 30.
        CameraManagerScript.S.CameraAutoFlyToPoint(targetPosition, -targetDegree, -cameraAngle_XZ, 0);
        GetStartAngle_House(targetPosition);

        GameUIScript.S.ToggleLights(true);
        GameUIScript.S.CurrentUIState = GameUIScript.UIState.Interior;
    }

	// Transition: Interior(house) -> Interior_TopDown(house)
    public void InteriorToInterior_TopDown() {
        float targetDegree = 0;
        // This is the only flight here passing the complement pitch as a positive value; the other
        // flights pass it negated.
        float cameraAngle_XZ = 90 - cameraAngle;
        // The top-down point is a stored centre lifted by 3 units per floor; floor 2 adds 6.
        Vector3 targetPosition = cameraOrbit_center_House_TopDown + new Vector3(0, 3 * currentFloor, 0);
		
        CameraManagerScript.S.CameraAutoFlyToPoint(targetPosition, -targetDegree, cameraAngle_XZ, 0);
        GameUIScript.S.ToggleLights(true);
        GameUIScript.S.CurrentUIState = GameUIScript.UIState.Interior_TopDown;
    }

	// Transition: Interior_TopDown(house) -> Interior_TopDown(house)
    public void Interior_TopDownShiftLevel() {
        // Used when the floor changes during top-down view: only the height follows currentFloor,
        // and yaw, pitch and last arguments are 0.
        Vector3 targetPosition = cameraOrbit_center_House_TopDown + new Vector3(0, 3 * currentFloor, 0);
		
        CameraManagerScript.S.CameraAutoFlyToPoint(targetPosition, 0, 0, 0);
        GameUIScript.S.ToggleLights(true);
        GameUIScript.S.CurrentUIState = GameUIScript.UIState.Interior_TopDown;
    }

	// Transition: Interior_TopDown(house) -> Exterior(eye)
    public void Interior_TopDownToExterior() {
        // Same reset order as leaving the interior orbit: floor 0, exterior room 0, walls
        // restored.
        currentFloor = 0;
        HideAllRooms(0, true);
        GameUIScript.S.CurrentRoom = 0;
        HideInteriorWalls(false);
		
        GameUIScript.S.ToggleViewNeighborhoodButton();
        GameUIScript.S.HideMoveFloorButtons(true);
        if (ManagerScript.S.Owned) {
            GameUIScript.S.ToggleSetRenovationButton(true);
            GameUIScript.S.ToggleSetStagingButton(true);
            GameUIScript.S.HideRenovationButton(false);
        }
        // Passes int.MinValue to MoveToFloor instead of a floor difference.
        MoveToFloor(int.MinValue);

        // Camera Orbit Parameters
        cameraOrbit_origin_Exterior.x = (cameraOrbit_leftTop_Exterior.x + cameraOrbit_rightTop_Exterior.x) / 2;
        cameraOrbit_origin_Exterior.y = cameraOrbit_leftTop_Exterior.y;
        cameraOrbit_origin_Exterior.z = (cameraOrbit_leftTop_Exterior.z + cameraOrbit_leftBottom_Exterior.z) / 2;

        cameraOrbit_lookAtPoint_Exterior.x = cameraOrbit_origin_Exterior.x;
        cameraOrbit_lookAtPoint_Exterior.y = cameraOrbit_origin_Exterior.y - (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_lookAtPoint_Exterior.z = cameraOrbit_origin_Exterior.z;

        cameraOrbit_c_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);

        cameraOrbit_r_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2;
        cameraOrbit_a_Exterior = (cameraOrbit_rightTop_Exterior.x - cameraOrbit_leftBottom_Exterior.x) / 2;
        cameraOrbit_b_Exterior = (cameraOrbit_rightTop_Exterior.z - cameraOrbit_leftBottom_Exterior.z) / 2;
        divisionDegree_Exterior = Mathf.Atan(cameraOrbit_b_Exterior / cameraOrbit_a_Exterior) * Mathf.Rad2Deg;

        // North-West is 270 degree
        float targetRotation = 270 - Camera.main.transform.eulerAngles.y;
        targetRotation %= 360f;
        if (targetRotation < 0) {
            targetRotation += 360;
        }
        float targetDegree = 0;
        float cameraAngle_XZ = 90 - cameraAngle;
        Vector3 targetPosition = GetCameraOrbitPosition_Exterior(targetRotation);

        // The exterior flight from top-down keeps the negated complement pitch.
        CameraManagerScript.S.CameraAutoFlyToPoint(targetPosition, -targetDegree, -cameraAngle_XZ, 0);
        GetStartAngle_Exterior(targetPosition);

        GameUIScript.S.ToggleLights(false);
        GameUIScript.S.CurrentUIState = GameUIScript.UIState.Exterior;
    }

	// Transition: Interior_TopDown(house) -> Room
    public void Interior_TopDownToRoom(Vector3 clickPosition) {
        Ray ray = Camera.main.ScreenPointToRay(clickPosition);
        // RaycastAll uses no layer mask and no distance limit, unlike the click handler above.
        RaycastHit[] hits = Physics.RaycastAll(ray);
        for (int i = 0; i < hits.Length; i++) {
            GameObject hitObj = hits[i].collider.gameObject;
            // The first Marker in the returned array is used; the loop stops with break on
            // success.
            if (hitObj.tag == "Marker") {
                int targetRoomNumber = roomManagers.FindIndex(x => x == hitObj.transform.parent.gameObject);
                // Walls are restored before the floor and link check, so they change even when the
                // click is refused.
                HideInteriorWalls(false);
                // A refused marker returns from the whole method, so later hits in the array are
                // not tried; the floor is read from the marker's own y.
                if (currentTemplate.RoomTypes[targetRoomNumber].LinkedToRoom.Count > 0 || Mathf.RoundToInt(hitObj.transform.position.y / 3) != currentFloor) {
                    return;
                }
                GameUIScript.S.CurrentRoom = targetRoomNumber + 1;
                HideAllRooms(targetRoomNumber + 1, true);
				
                GameUIScript.S.ToggleViewInteriorButton();
                GameUIScript.S.HideMoveFloorButtons(true);
                GameUIScript.S.ToggleSetRenovationButton(true);
                GameUIScript.S.ToggleSetStagingButton(true);
                if (ManagerScript.S.Owned) {
                    GameUIScript.S.HideRenovationButton(false);
                }

                // Camera Orbit Parameters
                InitCameraParameterRoom(hitObj);
				
                // Room orbit fields are built here from the room corners, using the same origin,
                // look-at and diagonal rules as the house and exterior orbits.
                cameraOrbit_origin_Room.x = (cameraOrbit_leftTop_Room.x + cameraOrbit_rightTop_Room.x) / 2;
                cameraOrbit_origin_Room.y = cameraOrbit_leftTop_Room.y;
                cameraOrbit_origin_Room.z = (cameraOrbit_leftTop_Room.z + cameraOrbit_leftBottom_Room.z) / 2;

                cameraOrbit_lookAtPoint_Room.x = cameraOrbit_origin_Room.x;
                cameraOrbit_lookAtPoint_Room.y = cameraOrbit_origin_Room.y - (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
                cameraOrbit_lookAtPoint_Room.z = cameraOrbit_origin_Room.z;

                cameraOrbit_c_Room = (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);

                cameraOrbit_r_Room = (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2;
                cameraOrbit_a_Room = (cameraOrbit_rightTop_Room.x - cameraOrbit_leftBottom_Room.x) / 2;
                cameraOrbit_b_Room = (cameraOrbit_rightTop_Room.z - cameraOrbit_leftBottom_Room.z) / 2;
                // Room diagonal angle from the room half-width and half-depth.
                divisionDegree_Room = Mathf.Atan(cameraOrbit_b_Room / cameraOrbit_a_Room) * Mathf.Rad2Deg;

                // North-West is 270 degree
                float targetRotation = 270 - Camera.main.transform.eulerAngles.y;
                float targetDegree = 0;
                float cameraAngle_XZ = 90 - cameraAngle;
                Vector3 targetPosition = Vector3.zero;

                targetRotation %= 360f;
                if (targetRotation < 0) {
                    targetRotation += 360;
                }
                // The orbit point is taken from the wrapped rotation; the zero value assigned
                // above is always replaced.
                targetPosition = GetCameraOrbitPosition_Room(targetRotation);
                targetDegree = 0;
                

                CameraManagerScript.S.CameraAutoFlyToPoint(targetPosition, -targetDegree, -cameraAngle_XZ, 0);
                GetStartAngle_Room(targetPosition);

                GameUIScript.S.ToggleLights(true);
                GameUIScript.S.CurrentUIState = GameUIScript.UIState.Room;
                break;
            }
        }
    }

	// Transition: Room -> Interior(house)
    public void RoomToInterior() {
        // Any pending style choice is cancelled first, before the room selection is cleared.
        GameUIScript.S.ConfirmStyleUICancel();
        GameUIScript.S.CurrentRoom = -1;
        HideAllRooms(-1, false);
        HideInteriorWalls(false);
        GameUIScript.S.ToggleSetRenovationButton(false);
        GameUIScript.S.ToggleSetStagingButton(false);
        GameUIScript.S.HideRenovationButton(true);
        GameUIScript.S.ToggleViewExteriorButton();
        GameUIScript.S.HideMoveFloorButtons(false);
        // Runs before the orbit block, which reads currentFloor for the origin height.
        CheckFloor(0);

        // Camera Orbit Parameters
        cameraOrbit_origin_House.x = (cameraOrbit_leftTop_House.x + cameraOrbit_rightTop_House.x) / 2;
        // Same floor-adjusted house origin as in the other interior entries; e.g. leftTop.y 9,
        // maxFloors 3, floor 0 gives 0.
        cameraOrbit_origin_House.y = cameraOrbit_leftTop_House.y - 3 * maxFloors + 3 * currentFloor;
        cameraOrbit_origin_House.z = (cameraOrbit_leftTop_House.z + cameraOrbit_leftBottom_House.z) / 2;

        cameraOrbit_lookAtPoint_House.x = cameraOrbit_origin_House.x;
        cameraOrbit_lookAtPoint_House.y = cameraOrbit_origin_House.y - ((cameraOrbit_rightTop_House + new Vector3(0, 3 * currentFloor, 0)) - (cameraOrbit_leftBottom_House + new Vector3(0, 3 * currentFloor, 0))).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        cameraOrbit_lookAtPoint_House.z = cameraOrbit_origin_House.z;


        cameraOrbit_a_House = (cameraOrbit_rightTop_House.x - cameraOrbit_leftBottom_House.x) / 2;
        cameraOrbit_b_House = (cameraOrbit_rightTop_House.z - cameraOrbit_leftBottom_House.z) / 2;
        cameraOrbit_c_House = ((cameraOrbit_rightTop_House + new Vector3(0, 3 * currentFloor, 0)) - (cameraOrbit_leftBottom_House + new Vector3(0, 3 * currentFloor, 0))).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);


        cameraOrbit_r_House = ((cameraOrbit_rightTop_House + new Vector3(0, 3 * currentFloor, 0)) - (cameraOrbit_leftBottom_House + new Vector3(0, 3 * currentFloor, 0))).magnitude / 2;
        divisionDegree_House = Mathf.Atan(cameraOrbit_b_House / cameraOrbit_a_House) * Mathf.Rad2Deg;

        Vector2 v = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float cameraAngle_XZ = GetCameraAngle(v.normalized);
        // The house orbit point follows the camera's current heading, so the view turns out of the
        // room without jumping sides.
        Vector3 targetPosition = GetCameraOrbitPosition_House(cameraAngle_XZ);
        float targetDegree = 0;
        GetStartAngle_House(targetPosition);

        CameraManagerScript.S.CameraAutoFlyToPoint(targetPosition, -targetDegree, 0, 0);
        GameUIScript.S.ToggleLights(true);
        GameUIScript.S.CurrentUIState = GameUIScript.UIState.Interior;
    }

	// Transition: Room -> Room_Eye(Room)
    public void RoomToRoom_Eye() {
        // Parameters
        cameraOrbit_origin_Room_Eye = ((left_Room_Eye + right_Room_Eye) / 2);
        cameraOrbit_center_Room_Eye = (left_Room_Eye + right_Room_Eye) / 2;
        cameraOrbit_lookAtPoint_Room_Eye = (left_Room_Eye + right_Room_Eye) / 2;

        // a and b here are full widths, not halves, unlike the other orbits.
        cameraOrbit_a_Room_Eye = right_Room_Eye.x - left_Room_Eye.x;
        cameraOrbit_b_Room_Eye = top_Room_Eye.z - bottom_Room_Eye.z;
        // R is half the room diagonal; a 6 and b 8 give 5.
        cameraOrbit_R_Room_Eye = Mathf.Sqrt(cameraOrbit_a_Room_Eye * cameraOrbit_a_Room_Eye + cameraOrbit_b_Room_Eye * cameraOrbit_b_Room_Eye) / 2;

        // The wider axis sets the zoom range; e.g. a 6 with a 4-unit gap between the orbit and
        // room right points gives min 2 + 3 = 5 and max 6 + 3 = 9.
        if (cameraOrbit_a_Room_Eye >= cameraOrbit_b_Room_Eye) {
            min_Zoom_Room_Eye = (cameraOrbit_right_Room_Eye.x - right_Room_Eye.x) / 2 + cameraOrbit_a_Room_Eye / 2;
            max_Zoom_Room_Eye = (cameraOrbit_right_Room_Eye.x - right_Room_Eye.x) * 1.5f + cameraOrbit_a_Room_Eye / 2;
        } else {
            min_Zoom_Room_Eye = (cameraOrbit_top_Room_Eye.z - top_Room_Eye.z) / 2 + cameraOrbit_b_Room_Eye / 2;
            max_Zoom_Room_Eye = (cameraOrbit_top_Room_Eye.z - top_Room_Eye.z) * 1.5f + cameraOrbit_b_Room_Eye / 2;
        }

        // Camera Orbit Parameters
        Vector2 v = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float cameraAngle_XZ = GetCameraAngle(v.normalized);
        Vector3 targetPosition = new Vector3();
        float targetDegree = 0;
        // The heading is split into 45-degree sectors, each snapped to the nearest side point
        // (right, top, left, bottom); if it is outside 0 to 360, no sector matches and
        // targetPosition stays zero.
        if (cameraAngle_XZ >= 0 && cameraAngle_XZ < 45f) {
            cameraOrbit_r_Room_Eye = (cameraOrbit_right_Room_Eye - cameraOrbit_origin_Room_Eye).magnitude;
            targetPosition = cameraOrbit_right_Room_Eye;
            // targetDegree is the turn from the heading to the side's axis; heading 30 gives -30,
            // passed to the flight as 30.
            targetDegree = -cameraAngle_XZ;
        } else if (cameraAngle_XZ >= 45f && cameraAngle_XZ < 90f) {
            cameraOrbit_r_Room_Eye = (cameraOrbit_top_Room_Eye - cameraOrbit_origin_Room_Eye).magnitude;
            targetPosition = cameraOrbit_top_Room_Eye;
            targetDegree = 90f - cameraAngle_XZ;
        } else if (cameraAngle_XZ >= 90f && cameraAngle_XZ < 135f) {
            cameraOrbit_r_Room_Eye = (cameraOrbit_top_Room_Eye - cameraOrbit_origin_Room_Eye).magnitude;
            targetPosition = cameraOrbit_top_Room_Eye;
            // Heading 100 snaps to the top point with targetDegree -10.
            targetDegree = 90f - cameraAngle_XZ;
        } else if (cameraAngle_XZ >= 135f && cameraAngle_XZ < 180f) {
            cameraOrbit_r_Room_Eye = (cameraOrbit_left_Room_Eye - cameraOrbit_origin_Room_Eye).magnitude;
            targetPosition = cameraOrbit_left_Room_Eye;
            targetDegree = 180f - cameraAngle_XZ;
        } else if (cameraAngle_XZ >= 180f && cameraAngle_XZ < 225f) {
            cameraOrbit_r_Room_Eye = (cameraOrbit_left_Room_Eye - cameraOrbit_origin_Room_Eye).magnitude;
            targetPosition = cameraOrbit_left_Room_Eye;
            targetDegree = 180 - cameraAngle_XZ;
        } else if (cameraAngle_XZ >= 225f && cameraAngle_XZ < 270f) {
            cameraOrbit_r_Room_Eye = (cameraOrbit_bottom_Room_Eye - cameraOrbit_origin_Room_Eye).magnitude;
            targetPosition = cameraOrbit_bottom_Room_Eye;
            targetDegree = 270 - cameraAngle_XZ;
        } else if (cameraAngle_XZ >= 270f && cameraAngle_XZ < 315f) {
            cameraOrbit_r_Room_Eye = (cameraOrbit_bottom_Room_Eye - cameraOrbit_origin_Room_Eye).magnitude;
            targetPosition = cameraOrbit_bottom_Room_Eye;
            targetDegree = 270 - cameraAngle_XZ;
        } else if (cameraAngle_XZ >= 315 && cameraAngle_XZ < 360f) {
            cameraOrbit_r_Room_Eye = (cameraOrbit_right_Room_Eye - cameraOrbit_origin_Room_Eye).magnitude;
            targetPosition = cameraOrbit_right_Room_Eye;
            // Headings from 315 to 360 snap back to the right point; 350 gives 10.
            targetDegree = 360 - cameraAngle_XZ;
        }
        GetStartAngle_Room_Eye(targetPosition);
        
        // The chosen side's radius is stored in cameraOrbit_r_Room_Eye before the flight; pitch is
        // the negated cameraAngle.
        CameraManagerScript.S.CameraAutoFlyToPoint(targetPosition, -targetDegree, -cameraAngle, 0);

        GameUIScript.S.ToggleLights(true);
        GameUIScript.S.CurrentUIState = GameUIScript.UIState.Room_Eye;
        GameUIScript.S.ToggleLights(true);
    }

	// Transition: Room -> Room_Inner(Room)
    public void RoomToRoom_Inner() {
        // Parameters
        float CameraOrbit_R1 = (cameraOrbit_right_Room_Inner - cameraOrbit_origin_Room_Inner).magnitude;
        float CameraOrbit_R2 = (cameraOrbit_bottom_Room_Inner - cameraOrbit_origin_Room_Inner).magnitude;
        cameraOrbit_r_Room_Inner = Mathf.Min(CameraOrbit_R1, CameraOrbit_R2);

        // Camera Orbit Parameters
        Vector2 v = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float cameraAngle_XZ = GetCameraAngle(v.normalized);
        Vector3 targetPosition = GetCameraOrbitPosition_Room_Inner(cameraAngle_XZ);
        // The camera height is set to 1.5 units above the current floor's base; floor 2 gives 7.5.
        targetPosition.y = 1.5f + 3f * currentFloor;
        float targetDegree = 0;
        GetStartAngle_Room_Inner(targetPosition);
        // The last argument is personViewFOVChanging here; the other flights pass 0.
        CameraManagerScript.S.CameraAutoFlyToPoint(targetPosition, -targetDegree, -cameraAngle, personViewFOVChanging);
        
        GameUIScript.S.ToggleLights(true);
        GameUIScript.S.CurrentUIState = GameUIScript.UIState.Room_Inner;
        GameUIScript.S.ToggleLights(true);

        // Room hiding is delayed while the camera flies in.
        StartCoroutine(LateHideAllRoom());
    }

    private IEnumerator LateHideAllRoom() {
        // Half a second passes before the rooms are hidden.
        yield return new WaitForSeconds(0.5f);
        // currentViewedRoom is saved and written back after the hide calls, so whatever value they
        // leave there is replaced.
        int currentRoom = currentViewedRoom;
        HideAllRooms(-1, false);
        HideInteriorWalls(false);
        currentViewedRoom = currentRoom;
        // Clip plane set to 0.1 after the hide.
        Camera.main.nearClipPlane = 0.1f;
        yield return null;
    }
}
