/*
 * Keeps the house view readable as the camera moves, turns clicks into renovation selections, and
 * switches floors and camera modes. Update reruns the wall and door visibility passes only after
 * the camera has turned far enough or a reset is requested; it raycasts each wall's own collider
 * to find which face the camera sees and hides whichever side should not block the view. Click
 * raycasts into the scene, maps the hit object's tag to a room, set and collection type, then
 * opens the matching selection UI or a pending renovation event. MoveToFloor and CheckFloor share
 * currentFloor: lower floors become ghosts, higher floors are deactivated. ToggleBeforeAfter sets
 * resetCameraRotation so the next Update recomputes visibility.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public partial class GameManagerScript : MonoBehaviour
{
    /// <summary>
    /// The camera is updated first so the rotation compared below is this frame's. Each visibility
    /// pass stores the rotation it used and clears resetCameraRotation, so the 20 degree threshold
    /// always measures from the last completed pass.
    /// </summary>
    private void Update()
    {
        CameraManagerScript.S.UpdateCamera();

        if (ManagerScript.S.Touring == ManagerScript.Tour.none &&
            GameUIScript.S.CurrentUIState == GameUIScript.UIState.Interior)
        { // set camera to hit open walls if different from last time
            if (Quaternion.Angle(lastGameCameraRot, Camera.main.transform.rotation) > 20.0f || resetCameraRotation)
            {
                foreach (int wall in exteriorWalls)
                {
                    GameObject w = wallObjects[wall];

                    // Each floor is 3 units tall, so a wall at y = 7.5 lands on floor 2; walls on
                    // other floors are skipped.
                    int wllFlr = Mathf.FloorToInt(w.transform.position.y / 3.0f);
                    if (wllFlr != currentFloor)
                        continue;

                    // Casting from the camera through the collider's own centre, and testing only
                    // that collider, gives the normal of whichever face the camera sees.
                    Vector3 point = w.transform.TransformPoint(w.GetComponent<BoxCollider>().center);
                    Vector3 screenPoint = Camera.main.WorldToScreenPoint(new Vector3(point.x, point.y, point.z));
                    Ray ray = Camera.main.ScreenPointToRay(screenPoint);
                    w.GetComponent<Collider>().Raycast(ray, out wallHit, 1000.0f);

                    // Child 0 holds the front-face renderers and child 1 the back-face renderers,
                    // as the toggling below treats them.
                    Renderer[] front = w.transform.GetChild(0).GetComponentsInChildren<Renderer>();
                    Renderer[] back = w.transform.GetChild(1).GetComponentsInChildren<Renderer>();

                    // GetRoomFromWallSide gives the zero-based room on the seen side, -1 when that
                    // side's connected room number is 0, and -2 when no face or room matches, in
                    // which case the wall is left as it is.
                    int side = GetRoomFromWallSide(wallHit.normal, w.GetComponent<Wall>(), w.transform);
                    if (side <= -2)
                        continue;

                    // When the seen side maps to room number 0, the wall moves to the HiddenWall
                    // layer and only its back renderers stay visible; otherwise it goes back to
                    // the Wall layer with only the front visible.
                    if (side == -1)
                    {
                        w.layer = LayerMask.NameToLayer("HiddenWall");

                        foreach (Renderer r in front)
                        {
                            r.enabled = false;
                        }
                        foreach (Renderer r in back)
                        {
                            r.enabled = true;
                        }
                    }
                    else
                    {
                        w.layer = LayerMask.NameToLayer("Wall");

                        foreach (Renderer r in back)
                        {
                            r.enabled = false;
                        }
                        foreach (Renderer r in front)
                        {
                            r.enabled = true;
                        }
                    }
                }

                // The interior view checks only doorObjects[0]. The first renderer's state stands
                // for the whole set, so renderers are toggled only when they need to change, but
                // the layer is set every time.
                if (doorObjects.Count > 0)
                {
                    foreach (GameObject go in doorObjects[0])
                    {
                        int objFlr = Mathf.FloorToInt(go.transform.position.y / 3.0f);
                        if (objFlr != currentFloor)
                            continue;

                        Vector3 point = go.transform.TransformPoint(go.GetComponent<BoxCollider>().center);
                        Vector3 screenPoint = Camera.main.WorldToScreenPoint(new Vector3(point.x, point.y, point.z));
                        Ray ray = Camera.main.ScreenPointToRay(screenPoint);
                        go.GetComponent<Collider>().Raycast(ray, out wallHit, 1000.0f);

                        bool front = GetPropFront(wallHit.normal, go.transform);

                        if (!front)
                        {
                            Renderer[] rends = go.GetComponentsInChildren<Renderer>();
                            if (rends[0].enabled)
                            {
                                foreach (Renderer r in rends)
                                {
                                    r.enabled = false;
                                }
                            }
                            go.layer = LayerMask.NameToLayer("HiddenWall");
                        }
                        else
                        {
                            Renderer[] rends = go.GetComponentsInChildren<Renderer>();
                            if (!rends[0].enabled)
                            {
                                foreach (Renderer r in rends)
                                {
                                    r.enabled = true;
                                }
                            }
                            go.layer = LayerMask.NameToLayer("Furniture");
                        }
                    }
                }

                lastGameCameraRot = Camera.main.transform.rotation;
                resetCameraRotation = false;
            }
        }

        // Room views use the same rotation trigger but act on the walls of the viewed room and on
        // that room's doors.
        if (Quaternion.Angle(lastGameCameraRot, Camera.main.transform.rotation) > 20.0f || resetCameraRotation)
        { // set camera to hit open walls if different from last time
            if (GameUIScript.S.CurrentUIState == GameUIScript.UIState.Room ||
                GameUIScript.S.CurrentUIState == GameUIScript.UIState.Room_Inner)
            {
                foreach (GameObject w in viewedRoomWalls)
                {
                    // Destroyed or unset entries in viewedRoomWalls are skipped.
                    if (w == null)
                        continue;

                    Vector3 point = w.transform.TransformPoint(w.GetComponent<BoxCollider>().center);
                    Vector3 screenPoint = Camera.main.WorldToScreenPoint(new Vector3(point.x, point.y, point.z));
                    Ray ray = Camera.main.ScreenPointToRay(screenPoint);
                    w.GetComponent<Collider>().Raycast(ray, out wallHit, 1000.0f);

                    int side = GetRoomFromWallSide(wallHit.normal, w.GetComponent<Wall>(), w.transform);

                    Renderer[] front = w.transform.GetChild(0).GetComponentsInChildren<Renderer>();
                    Renderer[] back = w.transform.GetChild(1).GetComponentsInChildren<Renderer>();

                    // Values above -2 include -1, so walls whose seen side maps to room number 0
                    // are also treated here as belonging to another room.
                    if (side > -2)
                    {
                        // currentViewedRoom is one-based and side is zero-based: with room 3
                        // viewed, only walls whose seen face maps to index 2 stay visible. Every
                        // other wall loses both faces and moves to HiddenWall.
                        if (side != currentViewedRoom - 1)
                        {  // not the room viewing, hide walls
                            Renderer[] mainRends = w.GetComponentsInChildren<Renderer>();
                            w.layer = LayerMask.NameToLayer("HiddenWall");
                            if (mainRends[0].enabled)
                            {
                                foreach (Renderer r in front)
                                {
                                    r.enabled = false;
                                }
                                foreach (Renderer r in back)
                                {
                                    r.enabled = false;
                                }
                            }

                            continue;
                        }

                        // The viewed room's wall shows its front and hides its back, switched only
                        // when its first renderer is currently off.
                        Renderer[] rends = w.GetComponentsInChildren<Renderer>();

                        w.layer = LayerMask.NameToLayer("Wall");
                        if (!rends[0].enabled)
                        {
                            foreach (Renderer r in front)
                            {
                                r.enabled = true;
                            }
                            foreach (Renderer r in back)
                            {
                                r.enabled = false;
                            }
                        }
                    }
                }

                if (doorObjects.Count > 0)
                {
                    // Doors are looked up by the one-based viewed room number, and unlike the
                    // interior pass there is no floor filter.
                    foreach (GameObject go in doorObjects[currentViewedRoom])
                    {
                        Vector3 point = go.transform.TransformPoint(go.GetComponent<BoxCollider>().center);
                        Vector3 screenPoint = Camera.main.WorldToScreenPoint(new Vector3(point.x, point.y, point.z));
                        Ray ray = Camera.main.ScreenPointToRay(screenPoint);
                        go.GetComponent<Collider>().Raycast(ray, out wallHit, 1000.0f);

                        bool front = GetPropFront(wallHit.normal, go.transform);

                        if (!front)
                        {
                            Renderer[] rends = go.GetComponentsInChildren<Renderer>();
                            if (rends[0].enabled)
                            {
                                foreach (Renderer r in rends)
                                {
                                    r.enabled = false;
                                }
                            }
                            go.layer = LayerMask.NameToLayer("HiddenWall");
                        }
                        else
                        {
                            Renderer[] rends = go.GetComponentsInChildren<Renderer>();
                            if (!rends[0].enabled)
                            {
                                foreach (Renderer r in rends)
                                {
                                    r.enabled = true;
                                }
                            }
                            go.layer = LayerMask.NameToLayer("Furniture");
                        }
                    }
                }

                lastGameCameraRot = Camera.main.transform.rotation;
                resetCameraRotation = false;
            }
        }

        // This timer is started by MoveCameraBetweenFloors. Once movingCameraTime passes,
        // CheckFloor(0) restores the floor buttons that were hidden during the move without
        // changing the floor, and MoveToFloor accepts input again.
        if (movingCamera)
        {
            movingCameraTimer += Time.deltaTime;

            if (movingCameraTimer > movingCameraTime)
            {
                CheckFloor(0);
                movingCameraTimer = 0.0f;
                movingCamera = false;
            }
        }
    }

    public void MouseMove(Vector3 pos)
    {
    }

    /// <summary>
    /// currentCollectionRoom is taken from the UI before any early return, so it updates even for
    /// ignored clicks.
    /// </summary>
    public void Click(Vector3 pos)
    {
        currentCollectionRoom = GameUIScript.S.CurrentRoom;

        // Clicks are ignored during cutscenes, in menus, and while the game selection UI is active
        // and closing.
        if (ManagerScript.S.CurrentGameState == ManagerScript.GameState.cutscene ||
            ManagerScript.S.InMenu ||
            (GameUIScript.S.GameSelectionClosing() && GameUIScript.S.GameSelectionUIActive()))
        {
            return;
        }

        Ray ray = Camera.main.ScreenPointToRay(pos);

        // The hit is kept in the hit field; a miss leaves hit.collider null, which ends the click
        // below.
        Physics.Raycast(ray, out hit, 200.0f, mask);

        if (hit.collider != null)
        {
            GameObject hitObj = hit.collider.gameObject;

            // Special structures are collected before any ownership or view check, so this works
            // even when visiting a friend or viewing an interior.
            if (hitObj.tag == "SpecialStructure")
            {
                hitObj.transform.GetComponent<MagnoliaTreeOverworldCollectScript>().Collect();
                return;
            }
        }

		// Renovation selection needs an owned, unlisted house that is not a friend's, viewed
		// outside the two interior states.
		if (!ManagerScript.S.VisitingFriend && ManagerScript.S.Owned && !listed && GameUIScript.S.CurrentUIState != GameUIScript.UIState.Interior && GameUIScript.S.CurrentUIState != GameUIScript.UIState.Interior_TopDown)
		{
			// The highlight for the previous selection is switched off before the selection fields
			// are overwritten below.
			HighlightCollection(currentCollectionType, currentCollectionRoom, currentSetType, false);

			bool piecemeal = false;
			int collectionIndex = -1;

			if (hit.collider != null)
			{
				GameObject hitObj = hit.collider.gameObject;

				Debug.Log(hitObj.name + " in layer " + hitObj.layer);   

				int roomIndex = -1;
				int setType = -1;

				// A marker's room is the index of its parent in roomManagers, or -1 when the
				// parent is not listed.
				if (hitObj.tag == "Marker")
				{
					roomIndex = roomManagers.FindIndex(x => x == hitObj.transform.parent.gameObject);
					currentCollectionType = CollectionToolUIScript.CollectionType.floors;
				}
				else if (hitObj.tag == "Furniture" || hitObj.tag == "Roof")
				{
					// The RenovationType may sit on the hit object or on its nearest ancestor that
					// has one.
					RenovationType renovation = hitObj.GetComponent<RenovationType>();

					if (renovation == null)
					{
						for (Transform ancestor = hitObj.transform.parent; ancestor != null; ancestor = ancestor.parent)
						{
							renovation = ancestor.GetComponent<RenovationType>();
							if (renovation != null)
								break;
						}
					}

					// RoomSetCollection packs a one-based room in x, a set type in y and a
					// collection index in z. With x = 3 the hit room is 2, and the click counts
					// only when the UI's current room is 3.
					int hitRoom = (int)renovation.RoomSetCollection.x - 1;
					if (hitRoom + 1 != GameUIScript.S.CurrentRoom)
						return;

					piecemeal = renovation.piecemeal;
					roomIndex = (int)renovation.RoomSetCollection.x - 1;
					setType = (int)renovation.RoomSetCollection.y;
					collectionIndex = (int)renovation.RoomSetCollection.z;
					currentCollectionType = CollectionToolUIScript.CollectionType.furniture;
				}
				else if (hitObj.tag == "Wall")
				{
					// For walls, the face struck decides the room, and it must be the room already
					// chosen for collection.
					roomIndex = GetRoomFromWallSide(hit.normal, hitObj.GetComponent<Wall>(), hitObj.transform);
					if (roomIndex != currentCollectionRoom - 1)
						return;

					currentCollectionType = CollectionToolUIScript.CollectionType.walls;
				}
				else if (hitObj.tag == "Breakable")
				{
					// A breakable wall takes its first connected room as the room index and its
					// position in breakables as the set type.
					roomIndex = hitObj.GetComponent<BreakableWallMarker>().connectedRooms[0];
					setType = breakables.FindIndex(x => x.gameObject == hitObj);
					currentCollectionType = CollectionToolUIScript.CollectionType.breakable;
				}
				else if (hitObj.tag == "Landmark")
				{
					hitObj.GetComponent<EasterEggScript>().Click();
					return;
				}

				// Other tags leave roomIndex at -1 and keep the previous collection type. In
				// Room_Inner, any click outside the current room is dropped.
				if (GameUIScript.S.CurrentUIState == GameUIScript.UIState.Room_Inner && roomIndex + 1 != currentCollectionRoom)
				{
					return;
				}

				// convertedRooms stores one-based room numbers in x. Only rooms not in it change
				// the selected room, and in Room state only when the click is on the room already
				// current.
				if (convertedRooms.FindIndex(x => (int)x.x == roomIndex + 1) == -1)
				{
					if (GameUIScript.S.CurrentUIState != GameUIScript.UIState.Room ||
						(GameUIScript.S.CurrentUIState == GameUIScript.UIState.Room && roomIndex + 1 == GameUIScript.S.CurrentRoom))
					{
						ChooseCollectionRoom(roomIndex + 1);
						GameUIScript.S.CurrentRoom = roomIndex + 1;
						GameUIScript.S.CurrentSetType = setType;
						currentSetType = setType;
					}
				}

				GameUIScript.S.ResetConsultationFlag();
			}
			else return;

			string sendID = string.Empty;
			int eventIndex = -1;

			// Renovations, HadEvents and EventIDs are indexed in parallel. A matching record shows
			// its event only when its HadEvents flag is 1; otherwise sendID stays empty and a
			// selection UI opens.
			int eventCheck = ManagerScript.S.Renovations.FindIndex(result =>
				result.Neighborhood == ManagerScript.S.CurrentNeighborhoodID &&
				result.House == ManagerScript.S.CurrentHouseID &&
				result.Room == currentCollectionRoom &&
				result.Type == (int)currentCollectionType &&
				result.Set == currentSetType);

			if (eventCheck > -1)
			{
				if (ManagerScript.S.HadEvents[eventCheck] == 1)
				{
					eventIndex = eventCheck;
					sendID = ManagerScript.S.EventIDs[eventCheck];
				}
			}
			else
			{
				sendID = string.Empty;
			}

			if (sendID == string.Empty)
			{
				HideRenovationRushUI();

				if (currentCollectionType == CollectionToolUIScript.CollectionType.furniture)
				{
					// Piecemeal furniture passes the clicked piece's collection index; whole sets
					// pass -1.
					if (piecemeal)
					{
						GameUIScript.S.ShowFurnitureSelection(ManagerScript.S.VisitingFriend, collectionIndex, -1, -2, -1, -1, -1);
					}
					else
					{
						GameUIScript.S.ShowFurnitureSelection(ManagerScript.S.VisitingFriend, -1, -1, -2, -1, -1, -1);
					}
				}
				else if (currentCollectionType == CollectionToolUIScript.CollectionType.walls)
				{
					GameUIScript.S.ShowWallCollectionSelection(ManagerScript.S.VisitingFriend, -1, -2, -1, -1, -1);
				}
				else if (currentCollectionType == CollectionToolUIScript.CollectionType.floors)
				{
					GameUIScript.S.ShowFloorCollectionSelection(ManagerScript.S.VisitingFriend, -1, -2, -1, -1, -1);
				}
				else if (currentCollectionType == CollectionToolUIScript.CollectionType.breakable)
				{
					GameUIScript.S.ShowBreakableSelection(ManagerScript.S.VisitingFriend, -2, -1);
				}
			}
			else
			{
				// The third argument is true when the event ID begins with "P".
				GameUIScript.S.ShowRenovationEvent(
					eventIndex,
					sendID,
					sendID.Substring(0, 1) == "P" ? true : false);
			}
		}
    }

    /// <summary>
    /// Floor changes are refused while a camera move is in progress. lowerStairways is rebuilt from
    /// scratch on every call.
    /// </summary>
    public void MoveToFloor(int move)
    {
        if (movingCamera)
            return;

        CheckFloor(move);
        lowerStairways.Clear();

        bool setGhost = false;

        foreach (GameObject wall in wallObjects)
        {
            // This floor index uses rounding, not the flooring that Update uses.
            int wllFlr = Mathf.RoundToInt(wall.transform.position.y / 3.0f); 
            if (wllFlr <= currentFloor)
            {
                wall.SetActive(true);
                // Walls below the current floor show only their ghost child. Walls on the current
                // floor show both faces, with the extension only when the current floor is the
                // ground floor.
                if (wllFlr < currentFloor)
                {
                    wall.transform.GetChild(0).gameObject.SetActive(false);
                    wall.transform.GetChild(1).gameObject.SetActive(false);
                    wall.transform.Find("extension").gameObject.SetActive(false);


                    wall.transform.Find("ghost").gameObject.SetActive(true);

                    // The background colour is copied to the ghost material once per call, on the
                    // first lower-floor wall found.
                    if (!setGhost)
                    {
                        CopyBackgroundColorToGhost();
                        setGhost = true;
                    }
                }
                else
                {
                    wall.transform.GetChild(0).gameObject.SetActive(true);
                    wall.transform.GetChild(1).gameObject.SetActive(true);
                    if (currentFloor == 0)
                    {
                        wall.transform.Find("extension").gameObject.SetActive(true);
                    }
                    else
                    {
                        wall.transform.Find("extension").gameObject.SetActive(false);
                    }

                    wall.transform.Find("ghost").gameObject.SetActive(false);
                }
            }
            else
            {
                // Walls above the current floor get their children reset to the current-floor look
                // before being deactivated, so they show correctly when a later call reveals them.
                wall.transform.GetChild(0).gameObject.SetActive(true);
                wall.transform.GetChild(1).gameObject.SetActive(true);
                if (currentFloor == 0)
                {
                    wall.transform.Find("extension").gameObject.SetActive(true);
                }
                else
                {
                    wall.transform.Find("extension").gameObject.SetActive(false);
                }
                wall.transform.Find("ghost").gameObject.SetActive(false);
                wall.SetActive(false);
            }
        }

        // Floor zones start at index 1 and are skipped when empty or when isActive at the same
        // index is false. Each zone's floor comes from its first object's height.
        for (int floor = 1; floor < floors.Count; ++floor)
        {
            List<GameObject> currentFloorZone = floors[floor];

            if (currentFloorZone.Count == 0 || !isActive[floor])
                continue;

            int flrZne = Mathf.RoundToInt(currentFloorZone[0].transform.position.y / 3.0f);
            if (flrZne <= currentFloor)
            {
                foreach (GameObject go in currentFloorZone)
                {
                    go.SetActive(true);
                    if (flrZne < currentFloor)
                    {
                        go.transform.Find("Floor_Top").gameObject.SetActive(false);
                        go.transform.Find("ghost").gameObject.SetActive(true);

                        // Foundations are hidden for every zone above ground level, whether it is
                        // shown solid or as a ghost.
                        if (flrZne > 0)
                        {
                            go.transform.Find("Floor_Top/Floor_Foundation").gameObject.SetActive(false);

                            go.transform.Find("ghost/Floor_Foundation").gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        go.transform.Find("Floor_Top").gameObject.SetActive(true);
                        go.transform.Find("ghost").gameObject.SetActive(false);

                        if (flrZne > 0)
                        {
                            go.transform.Find("Floor_Top/Floor_Foundation").gameObject.SetActive(false);
                            go.transform.Find("ghost/Floor_Foundation").gameObject.SetActive(false);
                        }
                    }
                }
            }
            else
            {
                // Zones above the current floor are reset to their solid look, then deactivated.
                foreach (GameObject go in currentFloorZone)
                {
                    go.transform.Find("Floor_Top").gameObject.SetActive(true);

                    go.transform.Find("ghost").gameObject.SetActive(false);
                    go.SetActive(false);
                    if (flrZne > 0)
                    {
                        go.transform.Find("Floor_Top/Floor_Foundation").gameObject.SetActive(false);
                        go.transform.Find("ghost/Floor_Foundation").gameObject.SetActive(false);
                    }
                }
            }
        }

        // A breakable wall is shown only when at least one connected room is active and on the
        // current floor.
        foreach (BreakableWallMarker bw in breakables)
        {
            bool activeBreak = false;
            foreach (int room in bw.connectedRooms)
            {
                if (isActive[room] && onFloor[room] == currentFloor)
                {
                    activeBreak = true;
                    break;
                }
            }

            if (activeBreak)
                bw.gameObject.SetActive(true);
            else
                bw.gameObject.SetActive(false);
        }

        // For each active room, a furniture zone's floor comes from its first non-null object.
        // Zones with no live objects keep -1 and are skipped.
        for (int room = 1; room < objects.Count; ++room)
        {
            if (!isActive[room])
                continue;

            foreach (List<GameObject> furnZone in objects[room])
            {
                if (furnZone.Count == 0)
                    continue;

                int flrZne = -1;
                foreach (GameObject go in furnZone)
                {
                    if (go != null)
                    {
                        flrZne = Mathf.RoundToInt(go.transform.position.y / 3.0f);
                        break;
                    }
                }

                if (flrZne == -1)
                    continue;

                if (flrZne == currentFloor)
                {
                    foreach (GameObject go in furnZone)
                    {
                        if (go != null)
                        {
                            go.SetActive(true);
                        }
                    }
                }
                else if (flrZne < currentFloor)
                {
                    foreach (GameObject go in furnZone)
                    {
                        if (go != null)
                        {
                            // From lower floors, only objects whose names start with "ST" on the
                            // floor directly below stay visible, and they are recorded in
                            // lowerStairways.
                            if (go.name.Substring(0, 2) == "ST" && flrZne == currentFloor - 1)
                            {
                                lowerStairways.Add(go);
                                go.SetActive(true);
                            }
                            else
                            {
                                go.SetActive(false);
                            }
                        }
                    }
                }
                else
                {
                    foreach (GameObject go in furnZone)
                    {
                        if (go != null)
                        {
                            go.SetActive(false);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only the first wall ghost found and the first non-empty floor zone's ghost are touched.
    /// Because sharedMaterial is shared by every renderer using it, setting its _Color once
    /// recolours all ghosts that share that material.
    /// </summary>
    public void CopyBackgroundColorToGhost()
    {
        foreach (GameObject wallObj in wallObjects)
        {
            Debug.Log(wallObj);
            Transform ghost = wallObj.transform.Find("ghost");

            if (ghost != null)
            {
                ghost.GetChild(0).GetComponent<Renderer>().sharedMaterial.SetColor("_Color", Camera.main.backgroundColor);
                break;
            }
        }

        for (int floor = 1; floor < floors.Count; ++floor)
        {
            List<GameObject> currentFloorZone = floors[floor];

            if (currentFloorZone.Count == 0)
                continue;

            currentFloorZone[0].transform.Find("ghost").GetComponent<Renderer>().sharedMaterial.SetColor("_Color", Camera.main.backgroundColor);
            break;
        }
    }

    /// <summary>
    /// Applies the step, clamps to 0..maxFloors and refreshes both floor buttons. With currentFloor
    /// 2, maxFloors 2 and move +1, the sum 3 clamps to 2 and the up button is hidden; a move of 0
    /// only refreshes the buttons.
    /// </summary>
    public void CheckFloor(int move)
    {
        currentFloor += move;

        if (currentFloor <= 0)
        {
            currentFloor = 0;
            GameUIScript.S.HideDownFloorButton(true);
        }
        else
        {
            GameUIScript.S.HideDownFloorButton(false);
        }
        if (currentFloor >= maxFloors)
        {
            currentFloor = maxFloors;
            GameUIScript.S.HideUpFloorButton(true);
        }
        else
        {
            GameUIScript.S.HideUpFloorButton(false);
        }
    }

    /// <summary>
    /// The camera transition depends on the UI state. The floor and view buttons are hidden and the
    /// timer started; Update then ends the move after movingCameraTime.
    /// </summary>
    public void MoveCameraBetweenFloors()
    {
        if (GameUIScript.S.CurrentUIState == GameUIScript.UIState.Interior_TopDown)
        {
            Interior_TopDownShiftLevel();
        }
        else if (GameUIScript.S.CurrentUIState == GameUIScript.UIState.Interior)
        {
            ExteriorToInterior();
        }

        GameUIScript.S.HideDownFloorButton(true);
        GameUIScript.S.HideUpFloorButton(true);
        GameUIScript.S.HideViewButtons(true, false);
        movingCameraTimer = 0.0f;
        movingCamera = true;
    }

    /// <summary>
    /// Steps a tour back one stage: original returns to current by reloading the current template,
    /// and current ends the tour and restores the normal camera settings.
    /// </summary>
    public void Cancel()
    {
        if (ManagerScript.S.Touring == ManagerScript.Tour.original)
        {
            ManagerScript.S.Touring = ManagerScript.Tour.current;
            LoadCurrentTemplate(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, ManagerScript.S.CurrentTemplate, true);
        }
        else if (ManagerScript.S.Touring == ManagerScript.Tour.current)
        {
            ManagerScript.S.Touring = ManagerScript.Tour.none;
            ManagerScript.S.CutsceneMode = false;
            SplineController.S.Reset();
            Camera.main.fieldOfView = 20.0f;
            Camera.main.nearClipPlane = 1.0f;
            initCamera();
        }

        // A flythrough returns the camera to the pose saved in lastCameraPosition and
        // lastCameraRotation.
        if (flythrough)
        {
			Camera.main.transform.position = lastCameraPosition;
            Camera.main.transform.rotation = lastCameraRotation;
            flythrough = false;
		}

        // The current UI collection's highlight is switched off before the UI is shown again.
        HighlightCollection((CollectionToolUIScript.CollectionType)GameUIScript.S.CurrentCollectionType, GameUIScript.S.CurrentRoom, GameUIScript.S.CurrentSetType, false);
        GameUIScript.S.HideUI(false);
    }

    /// <summary>
    /// Matches the hit normal against the wall's four local axes using Vector3 equality, which
    /// allows a small tolerance. Each axis selects a facing, and the first of the four slots with
    /// that wallpaperFacing gives ConnectedRooms[i] - 1. For example, a normal equal to wall.right,
    /// with wallpaperFacing[2] east and ConnectedRooms[2] = 4, returns 3. Top or bottom faces, or a
    /// facing no slot has, give -2.
    /// </summary>
    public int GetRoomFromWallSide(Vector3 incoming, Wall currentWall, Transform wall)
    {
        if (incoming == -wall.forward)
        {
            for (int i = 0; i < 4; ++i)
            {
                if (currentWall.wallpaperFacing[i] == Wall.WallFace.south)
                {
                    return currentWall.ConnectedRooms[i] - 1;
                }
            }
        }
        else if (incoming == wall.forward)
        {
            for (int i = 0; i < 4; ++i)
            {
                if (currentWall.wallpaperFacing[i] == Wall.WallFace.north)
                {
                    return currentWall.ConnectedRooms[i] - 1;
                }
            }
        }
        else if (incoming == -wall.right)
        {
            for (int i = 0; i < 4; ++i)
            {
                if (currentWall.wallpaperFacing[i] == Wall.WallFace.west)
                {
                    return currentWall.ConnectedRooms[i] - 1;
                }
            }
        }
        else if (incoming == wall.right)
        {
            for (int i = 0; i < 4; ++i)
            {
                if (currentWall.wallpaperFacing[i] == Wall.WallFace.east)
                {
                    return currentWall.ConnectedRooms[i] - 1;
                }
            }
        }

        return -2;
    }

    /// <summary>
    /// True only when the normal equals prop.forward; -forward and every other direction give
    /// false.
    /// </summary>
    public bool GetPropFront(Vector3 incoming, Transform prop)
    {
        if (incoming == -prop.forward)
        {
            return false;
        }
        if (incoming == prop.forward)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Alternates between loading the old and the current template. CurrentRoom is read before the
    /// load and written back after it, and interior walls, rooms or roof are then re-hidden to suit
    /// the current UI state.
    /// </summary>
    public void ToggleBeforeAfter()
    {
        int roomIndex = GameUIScript.S.CurrentRoom;

        if (beforeOrAfterIsCurrent)
        {
            LoadOldTemplate(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, ManagerScript.S.CurrentTemplate, false);
            beforeOrAfterIsCurrent = false;
        }
        else
        {
            LoadCurrentTemplate(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, ManagerScript.S.CurrentTemplate, false);
            beforeOrAfterIsCurrent = true;
        }

        GameUIScript.S.CurrentRoom = roomIndex;

        if (GameUIScript.S.CurrentUIState == GameUIScript.UIState.Room ||
            GameUIScript.S.CurrentUIState == GameUIScript.UIState.Room_Inner)
        {
            HideInteriorWalls(false);
            HideAllRooms(roomIndex, true);
        }
        else if (GameUIScript.S.CurrentUIState == GameUIScript.UIState.Interior ||
            GameUIScript.S.CurrentUIState == GameUIScript.UIState.Interior_TopDown)
        {
            HideInteriorWalls(true);
        }
        else if (GameUIScript.S.CurrentUIState == GameUIScript.UIState.Exterior ||
            GameUIScript.S.CurrentUIState == GameUIScript.UIState.Exterior_Eye)
        {
            HideInteriorWalls(true);
            HideRoof(false, false);
        }


        // Clearing the stored rotation and setting the flag makes the next Update rerun the
        // visibility passes for the newly loaded house.
        lastGameCameraRot = Quaternion.identity;
        resetCameraRotation = true;
    }

    // Tour version of the above
    public void TourOldHouse()
    {
        ManagerScript.S.Touring = ManagerScript.Tour.original;
        LoadOldTemplate(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, ManagerScript.S.CurrentTemplate, true);
    }

	/// <summary>
	/// houseCenter is computed only while it is still zero, from the bounding box of the room
	/// centres; its y holds the larger horizontal extent. With x from -4 to 6 and z from 0 to 8,
	/// the extents are 10 and 8, giving centre (1, 10, 4) and an orthographic size of 5. With no
	/// room centres it stays zero and is recomputed on each call.
	/// </summary>
	public void ViewBlueprint()
    {
        if (houseCenter == Vector3.zero)
        {
            float xMax = 0;
            float xMin = 0;
            float zMax = 0;
            float zMin = 0;

            for (int index = 0; index < roomCenters.Count; ++index)
            {
                if (index == 0)
                {
                    xMax = roomCenters[index].transform.position.x;
                    xMin = roomCenters[index].transform.position.x;
                    zMax = roomCenters[index].transform.position.z;
                    zMin = roomCenters[index].transform.position.z;
                }
                else
                {
                    xMax = Mathf.Max(xMax, roomCenters[index].transform.position.x);
                    xMin = Mathf.Min(xMin, roomCenters[index].transform.position.x);
                    zMax = Mathf.Max(zMax, roomCenters[index].transform.position.z);
                    zMin = Mathf.Min(zMin, roomCenters[index].transform.position.z);
                }
            }

            float camHeight = Mathf.Max(xMax - xMin, zMax - zMin);
            houseCenter = new Vector3((xMax + xMin) / 2.0f, camHeight, (zMax + zMin) / 2.0f);
        }

        // Each call toggles the view. From perspective it saves the camera pose, looks straight
        // down orthographically and hides the roof; from orthographic it restores the saved pose
        // and perspective and clears setStaging.
        if (!Camera.main.orthographic)
        {
            lastCameraPosition = Camera.main.transform.position;
            lastCameraRotation = Camera.main.transform.rotation;
            Camera.main.transform.position = houseCenter;
            Camera.main.transform.rotation = Quaternion.Euler(new Vector3(90, -90, 0));
            Camera.main.orthographic = true;
            Camera.main.orthographicSize = houseCenter.y / 2.0f;

            HideRoof(true, false);
        }
        else
        {
            Camera.main.transform.position = lastCameraPosition;
            Camera.main.transform.rotation = lastCameraRotation;
            Camera.main.orthographic = false;

            setStaging = false;
        }
    }
}
