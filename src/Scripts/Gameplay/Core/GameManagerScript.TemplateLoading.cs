/*
 * Rebuilds the whole house scene from a stored template and the matching save state: LoadTemplate
 * first destroys the previous house's GameObjects and empties its per-room lists, then rebuilds
 * everything in a fixed order. That order is camera waypoints, the exterior slot 0, one slot per
 * room from index 1, walls, breakable-wall markers, window and door lookups, problem areas, and
 * finally the saved renovations. LoadOldTemplate and LoadCurrentTemplate set the ownership flag
 * and the current floor before delegating to it, and hide or show the roof afterwards.
 * UpdateProblemAreas fills the problem-area lists that LoadTemplate needs. Two endless coroutines
 * pulse a rim colour on problem-area and highlighted renderers every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class GameManagerScript : MonoBehaviour{

	/// <summary>
	/// Most lists here are indexed by slot ID: slot 0 holds exterior-wall data and slot r holds
	/// template.Rooms[r]. Each loop below appends exactly one entry per slot, so the lists must be
	/// emptied first or the indices would drift.
	/// </summary>
	public void LoadTemplate(string path, string filename){
		// The template is kept in currentTemplate because UpdateProblemAreas reads it later
		// through that field rather than through a parameter.
		Template template = ManagerScript.S.Load(path, filename, false);
		currentTemplate = template;
		// No room is selected while loading; owned houses get room 0 near the end of this method.
		GameUIScript.S.CurrentRoom = -1;
		currentCollectionRoom = -1;
		rooms.Clear();
		wallLocations.Clear();
		wallRotations.Clear();
		wallID.Clear();
		windows.Clear();
		doors.Clear();
		props.Clear();
		currentPropMatsID.Clear();
		currentWallMatsID.Clear();
		currentFloorMatsID.Clear();
		currentPropColorsID.Clear();
		currentWallColorsID.Clear();
		currentFloorColorsID.Clear();
		windowCollections.Clear();
		doorCollections.Clear();
		wallCollections.Clear();
		floorCollections.Clear();
		objectLocations.Clear();
		objectID.Clear();
		convertedRooms.Clear();
		isActive.Clear();
		onFloor.Clear();
		breakableWalls.Clear();
		breakableWallToID.Clear();
		breakableWallAbilityID.Clear();
		currentFurnitureCollectionSets.Clear();
		currentWallCollectionSets.Clear();
		currentFloorCollectionSets.Clear();
		currentFloorDilapidation.Clear();
		currentWallDilapidation.Clear();
		currentPropDilapidation.Clear();
		linkedRooms.Clear();
		wallMatsID.Clear();
		floorMatsID.Clear();
		exteriorWalls.Clear();
		interiorWalls.Clear();
		// These counters and maxFloors are rebuilt by the room loop, so they must start from zero
		// for each load.
		numActiveRooms = 0;
		numKitchens = 0;
		numBathrooms = 0;
		numBedrooms = 0;
		maxFloors = 0;
		totalProblemAreas.Clear();
		currentProblemAreas.Clear();
	
		// Clearing a list does not remove its objects from the scene, so each tile, wall, prop,
		// door and helper object is destroyed before its list is cleared.
		for(int f = 0; f < floors.Count; f++)
		{
			for(int i = 0; i < floors[f].Count; i++)
			{
				Destroy(floors[f][i]);
			}
		}
		floors.Clear();
	
		for(int i = 0; i < wallObjects.Count; i++)
		{
			Destroy(wallObjects[i]);
		}
		wallObjects.Clear();
		// objects is nested three deep: slot, then prop set, then the instances placed for that
		// set.
		for(int r = 0; r < objects.Count; r++)
		{
			for(int i = 0; i < objects[r].Count; i++)
			{
				for(int o = 0; o < objects[r][i].Count; o++)
				{
					Destroy(objects[r][i][o]);
				}
			}
		}
		objects.Clear();
		
		for(int r = 0; r < doorObjects.Count; r++)
		{
			for(int i = 0; i < doorObjects[r].Count; i++)
			{
				Destroy(doorObjects[r][i]);
			}
		}
		doorObjects.Clear();
		lowerStairways.Clear();
		wallAssignedToRoom.Clear();
		viewedRoomWalls.Clear();
		
		//destroy old preview cameras
		for(int i = 0; i < previewCameras.Count; i++)
		{
			Destroy(previewCameras[i]);
		}
		previewCameras.Clear();
		//destroy old room managers
		foreach(GameObject manager in roomManagers)
		{
			Destroy(manager);
		}
		roomManagers.Clear();
		//destroy old breakable marks
		foreach(BreakableWallMarker breakable in breakables){
			Destroy(breakable.gameObject);
		}
		breakables.Clear();
		//destroy old room center game objects
		foreach(GameObject oldCenter in roomCenters)
		{
			Destroy(oldCenter);
		}
		roomCenters.Clear();
		//destroy old camera waypoints
		foreach(GameObject waypoint in cameraWaypoints)
		{
			Destroy(waypoint);
		}
		cameraWaypoints.Clear();
		
		//instantiate new camera waypoints
		for(int i = 0; i < template.CamPositions.Count; i++)
		{
			GameObject newWaypoint;
			newWaypoint = Instantiate(Resources.Load<GameObject>("Prefabs/Waypoint"), 
				                template.CamPositions[i], template.CamRotations[i]) as GameObject;
			cameraWaypoints.Add(newWaypoint);
		}
		
		//Set Room Names array (Room Type)
		Rooms = template.RoomTypes;
		//0 index current pack contains the exterior wall style info
		
		RoomData exteriorWallStyle = template.Rooms[0];
		//0 index current pack contains the exterior wall style info
		//only wall related information is stored
		breakableWalls.Add(exteriorWallStyle.BreakableWallID);
		breakableWallToID.Add(exteriorWallStyle.BreakableWallToID);		
		breakableWallAbilityID.Add(exteriorWallStyle.BreakableWallRequiredAbilityID);			
		
		// Slot 0 receives the same default entries as every room slot, so index r means the same
		// slot in every parallel list.
		props[0] = exteriorWallStyle.Props;
		currentPropMatsID.Add(new List<int>());
		currentWallMatsID.Add(0);
		currentFloorMatsID.Add(0);
		currentPropColorsID.Add(new List<int>());
		currentWallColorsID.Add(0);
		currentFloorColorsID.Add(0);
		isActive.Add(true);
		onFloor.Add(0);
		
		// Each prop set gets one default entry, with collection 0, material 0, colour 0 and
		// dilapidated true, in every per-prop list.
		for(int p = 0; p < exteriorWallStyle.Props.Count; p++)
		{
			currentFurnitureCollectionSets[0].Add(0);
			currentPropDilapidation[0].Add(true);
			objectLocations[0].Add(new List<Vector3>());
			objectID[0].Add(new List<string>());
			objects[0].Add(new List<GameObject>());
			currentPropMatsID[0].Add(0);
			currentPropColorsID[0].Add(0);
		}
		doorObjects.Add(new List<GameObject>());
		wallAssignedToRoom.Add(new List<int>());
		windowCollections[0] = exteriorWallStyle.WindowCollection;
		doorCollections[0] = exteriorWallStyle.DoorCollection;
		wallCollections[0] = exteriorWallStyle.WallCollection;
		floorCollections[0] = exteriorWallStyle.FloorCollection;
		
		previewCameras[0].transform.position = exteriorWallStyle.PreviewCamPos;
		previewCameras[0].transform.rotation = exteriorWallStyle.PreviewCamRot;
		
		
		currentWallCollectionSets.Add(0);
		currentFloorCollectionSets.Add(0);
		currentWallDilapidation.Add(false);
		currentFloorDilapidation.Add(false);
		currentPropDilapidation.Add(new List<bool>(){false});
		
		// The exterior slot has no tiles, so a fixed dummy centre at (10,10,10) fills
		// roomCenters[0] and keeps later centres on their room indices.
		GameObject center = new GameObject();
		center.transform.position = new Vector3(10f, 10f, 10f);
		roomCenters.Add(center);
		
		//Update list of converted rooms
		SaveState curSaveState = null;
		// Chooses the save state. When the house is owned and being toured on sale or as current,
		// the player's own SaveState is used if its HouseOwned (x = neighbourhood, y = house)
		// matches the current house. Otherwise SoldSaveState is used and then set to null, so it
		// is consumed once. Not owned, or any other tour mode, uses VisitingSaveState.
		// curSaveState is read without checks from here on.
		if(ManagerScript.S.Owned)
		{
			if(ManagerScript.S.Touring == ManagerScript.Tour.onsale || ManagerScript.S.Touring == ManagerScript.Tour.current)
			{
				curSaveState = ManagerScript.S.SaveState.HouseOwned.x == ManagerScript.S.CurrentNeighborhoodID && ManagerScript.S.SaveState.HouseOwned.y == ManagerScript.S.CurrentHouseID ? ManagerScript.S.SaveState : null;
				if(curSaveState == null)
				{
					curSaveState = ManagerScript.S.SoldSaveState;
					ManagerScript.S.SoldSaveState = null;
				}
				else if(ManagerScript.S.Renovations.FindIndex(x => x.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && x.House == ManagerScript.S.CurrentHouseID) > -1 || 
				  (ManagerScript.S.ConsultedRenovation.Neighborhood == ManagerScript.S.CurrentNeighborhoodID && ManagerScript.S.ConsultedRenovation.House == ManagerScript.S.CurrentHouseID))
				{
					// When the player's own house has a pending or consulted renovation and bit 0
					// of UIFlags is set, the list and before/after buttons are turned off.
					if((GameUIScript.S.UIFlags & 1) > 0)
					{
						GameUIScript.S.ToggleListButtonInteractable(false);
						GameUIScript.S.ToggleBeforeAfterButton(false);
					}
				}
			}
			else
			{
				curSaveState = ManagerScript.S.VisitingSaveState;
			}
		}
		else
		{
			curSaveState = ManagerScript.S.VisitingSaveState;
		}
		listed = curSaveState.IsSelling;
		// ConvertedRoom is copied into a new list, so later changes to convertedRooms don't touch
		// the save state's list. Each entry's x is a slot ID; y is the room type index it converts
		// to, or a negated slot.
		convertedRooms = new List<Vector2>(curSaveState.ConvertedRoom);
		houseName = curSaveState.HouseName;
		houseStyle = template.Style;
		houseStyleName = template.SytleName;
		
		// converttoRooms[i] lists the room types that type i can convert into. It is read at index
		// connected slot minus one when walls are assigned.
		List<List<int>> converttoRooms = new List<List<int>>();	//track which rooms can be converted	
		
		//Rooms add 1 to to every count since first element is for the exterior walls
		for(int i = 0; i < template.RoomTypes.Count; i++)
		{
			Room room = template.RoomTypes[i];
			converttoRooms.Add(room.CanConvertToRoomID);
			// linkedRooms is inverted here so the key is the target room. For example, if room
			// types 2 and 5 both list room 1, linkedRooms[1] ends as {2, 5}.
			if(room.LinkedToRoom.Count > 0)
			{
				foreach(int id in room.LinkedToRoom)
				{
					if(!linkedRooms.ContainsKey(id))
						linkedRooms.Add(id, new List<int>());
					linkedRooms[id].Add(i);					
				}
			}
		}
		
		//Starting at index 1 since 0 is for walls outside of rooms
		//Creating the rooms themselves
		for(int r = 1; r < template.Rooms.Count; r++)
		{
			converttoRooms.Add(new List<int>());
			//Makes sure to get the right gameobject to house the building pieces of this room
			//Offset of 1 due to rooms/walloutside difference

			RoomData currentPack = template.Rooms[r];
			// roomManagers has no exterior slot, so slot r uses manager r - 1.
			GameObject manager = roomManagers[r - 1];
			Vector3 sumCenter = new Vector3(0f,0f,0f);
			isActive.Add(true);
			if(currentPack.RoomTiles.Count > 0)
			{
				// The storey comes from the first tile's height in steps of 3: y = 6 gives floor 2
				// and y = 4.5 gives floor 1. maxFloors keeps the highest, and it stays 0 for a
				// single-storey house.
				int tempFloor = Mathf.FloorToInt(currentPack.RoomTiles[0].y / 3f);
				onFloor.Add(tempFloor);
				if(tempFloor > maxFloors){ maxFloors = tempFloor; }
			}
			else
				onFloor.Add(0);
			//Making each tile in each room
			for(int t = 0; t < currentPack.RoomTiles.Count; t++)
			{
				//Pulls tile type, position, and rotation data for later
				//used to place the tile and record the Xform for later
				//building pieces are placed relative to these
				Vector3 currentPos = currentPack.RoomTiles[t];
				string currentID = currentPack.RoomTileID[t];
				Quaternion currentRot = currentPack.RoomTileRotation[t];
				
				GameObject tileToBuild = null;
				
				// The tile prefab is looked up by its string ID; the position and rotation come
				// from the same index t in the parallel tile lists.
				ManagerScript.S.GetFloorTiles(currentID, out tileToBuild);
				GameObject newTile = Instantiate(tileToBuild, 
				                                 new Vector3(currentPos.x, currentPos.y, currentPos.z),
				                                 currentRot) as GameObject;

				// The tile's first grandchild renderer is hidden, while the tile's own BoxCollider
				// still feeds the room centre below.
				newTile.transform.GetChild(0).GetChild(0).GetComponent <MeshRenderer>().enabled = false;
				
			
				// With worldPositionStays false, the position given at instantiation becomes local
				// to the room manager.
				newTile.transform.SetParent(manager.transform, false);
				
				//using floors[r] instead of floors.Add so each indice matches up
				//to the roomID instead of being arbitrary
				floors[r].Add(newTile);
				// Collider centres are summed and averaged after the loop. For example, centres
				// (0,0,0) and (2,0,0) give a room centre of (1,0,0).
				sumCenter += newTile.GetComponent<BoxCollider>().bounds.center;

	
				// Since && binds tighter than ||, the room is inactive when either of two things
				// holds. Either its type is marked inactive and no conversion targets type r - 1,
				// or slot r itself was converted away. The test runs on every tile, but room
				// counts are added only on the first tile of an active room.
				if(!template.RoomTypes[r - 1].IsActive && convertedRooms.FindIndex(x => (int)x.y == (r - 1)) == -1 ||
				   convertedRooms.FindIndex(x => (int)x.x == r) > -1)
				{
					isActive[r] = false;
				}
				else if(t == 0)
				{
					// add to room counts if this is the first tile of a room that is being added			
					string curRoomName = rooms[currentPack.RoomTypeIndex].RoomName;
					// Room types are counted from substrings of the name: "KT" kitchens, "BTH"
					// bathrooms (half a bathroom if the name also has "2x2"), "BDR" bedrooms. Only
					// rooms that link to no other room raise numActiveRooms.
					if(curRoomName.Contains("KT"))
					{			
						numKitchens++;
					}
					else if(curRoomName.Contains("BTH"))
					{
						if(curRoomName.Contains("2x2"))
						{
							numBathrooms += 0.5f;
						}
						else
						{
							numBathrooms++;
						}
					}
					else if(curRoomName.Contains("BDR"))
					{
						numBedrooms++;
					}
					if(rooms[currentPack.RoomTypeIndex].LinkedToRoom.Count == 0)
					{
						numActiveRooms++;
					}
				}	
			}
			center = new GameObject();
			center.transform.position = sumCenter / (float)currentPack.RoomTiles.Count;
			roomCenters.Add(center);
			//Store data for later possible unloading/loading of building peices
				breakableWalls.Add(currentPack.BreakableWallID);
				breakableWallToID.Add(currentPack.BreakableWallToID);		
				breakableWallAbilityID.Add(currentPack.BreakableWallRequiredAbilityID);			
			
			// Each room slot receives the same defaults as slot 0, one entry per prop set, so
			// renovations can later overwrite them by room and set.
			props[r] = currentPack.Props;
			currentPropMatsID.Add(new List<int>());
			currentWallMatsID.Add(0);
			currentFloorMatsID.Add(0);
			currentPropColorsID.Add(new List<int>());
			currentWallColorsID.Add(0);
			currentFloorColorsID.Add(0);
			//Must loop through and make sure each data array has one slot for each prop in the
			//opened rooms pack
			for(int p = 0; p < currentPack.Props.Count; p++)
			{
				currentFurnitureCollectionSets[r].Add(0);
				currentPropDilapidation[r].Add(true);
				objectLocations[r].Add(new List<Vector3>());
				objectID[r].Add(new List<string>());
				objects[r].Add(new List<GameObject>());
				currentPropMatsID[r].Add(0);
				currentPropColorsID[r].Add(0);
				
			}
			doorObjects.Add(new List<GameObject>());
			wallAssignedToRoom.Add(new List<int>());
			windowCollections[r] = currentPack.WindowCollection;
			doorCollections[r] = currentPack.DoorCollection;
			wallCollections[r] = currentPack.WallCollection;
			floorCollections[r] = currentPack.FloorCollection;
			
			
			previewCameras[r].transform.position = currentPack.PreviewCamPos;
			previewCameras[r].transform.rotation = currentPack.PreviewCamRot;
			
			currentWallCollectionSets.Add(0);
			currentFloorCollectionSets.Add(0);
		}
		
		if(maxFloors == 0)
		{
			GameUIScript.S.OnlyOneFloor = true;
		}
	
		//Creating external walls
		for(int w = 0; w < template.WallLocations.Count; w++)
		{
			wallLocations.Add(template.WallLocations[w]);
			wallRotations.Add(template.WallRotations[w]);
			
			// If wall w is the breakable wall of some slot and that slot has been converted, the
			// broken-through replacement ID is used instead of the template's ID. FindIndex
			// returns the first such slot.
			int found = breakableWalls.FindIndex(x => x == w);
			if(found > -1)
			{
				if(convertedRooms.FindIndex(x => (int)x.x == found) > -1)
				{
					wallID.Add(breakableWallToID[found]);
				}
				else
					wallID.Add(template.WallID[w]);
			}
			else
				wallID.Add(template.WallID[w]);
				
			GameObject wallToBuild = null;			
			
			ManagerScript.S.GetWalls(wallID[w], out wallToBuild);			
			
			GameObject newWall = Instantiate(wallToBuild);
			Wall wall = newWall.GetComponent<Wall>();			 
			
			// The four connected slot IDs come from the x, y, z and w parts of a Vector4; values
			// of -1 or lower are skipped when walls are assigned to rooms.
			wall.ConnectedRooms[0] = (int)template.WallConnectedRooms[w].x;
			wall.ConnectedRooms[1] = (int)template.WallConnectedRooms[w].y;
			wall.ConnectedRooms[2] = (int)template.WallConnectedRooms[w].z;	
			wall.ConnectedRooms[3] = (int)template.WallConnectedRooms[w].w;	
						
			bool isExteriorWall = false;
			
			List<int> assignedRoomIDs = new List<int>();
			for(int i = 0; i < 4; i++)
			{
				int currentConnectedRoom = wall.ConnectedRooms[i];
								
				// Connections to converted slots are redirected. A non-negative y maps to slot y +
				// 1: the entry (4,2) sends slot 4 to slot 3. A negative y maps to slot -y: the
				// entry (4,-5) sends it to slot 5.
				found = convertedRooms.FindIndex(x => (int)x.x == currentConnectedRoom);		
				if(found > -1)
				{
					if((int)convertedRooms[found].y >= 0)
						wall.ConnectedRooms[i] = (int)convertedRooms[found].y + 1;
					else
						wall.ConnectedRooms[i] = -(int)convertedRooms[found].y;
				}
					
				// The exterior test uses the ID read before remapping, so a wall originally
				// touching slot 0 stays exterior.
				if(currentConnectedRoom == 0)
					isExteriorWall = true;
				
				// Each distinct connected slot records this wall's index; wallObjects.Count is the
				// index it receives when added below. The wall is also recorded for every room
				// type the slot can convert into (type id is slot id + 1), without duplicates, so
				// it appears after a conversion too.
				if(wall.ConnectedRooms[i] > -1 && assignedRoomIDs.FindIndex(x => x == wall.ConnectedRooms[i]) == -1)
				{
					assignedRoomIDs.Add(wall.ConnectedRooms[i]);
					
					wallAssignedToRoom[wall.connectedRooms[i]].Add(wallObjects.Count);
					if(wall.ConnectedRooms[i] - 1 > -1)
					{
						foreach(int id in converttoRooms[wall.ConnectedRooms[i] - 1])
						{
							if(wallAssignedToRoom[id + 1].FindIndex(x => x == wallObjects.Count) == -1)
							{
								wallAssignedToRoom[id + 1].Add(wallObjects.Count);
							}
						}
					}
				}
			}
			
			// Stored wall locations keep height in z, so y and z are swapped when placing: a
			// stored (1, 2, 3) is placed at (1, 3, 2).
			newWall.transform.position = new Vector3(template.WallLocations[w].x, template.WallLocations[w].z, template.WallLocations[w].y);
			newWall.transform.rotation = template.WallRotations[w];	
			wallObjects.Add(newWall);

			if(isExteriorWall)
			{
				exteriorWalls.Add(w);
			}
			else
			{
				interiorWalls.Add(w);
			}
		}
		

		// A marker is placed on slot 0's breakable wall when it has one. It starts hidden if any
		// converted entry has x equal to -1.
		if(breakableWalls[0] > -1)
		{
			GameObject mark = (GameObject)Instantiate(Resources.Load("Prefabs/BreakableMarker"), wallObjects[breakableWalls[0]].transform.position, Quaternion.identity);
			mark.GetComponent<BreakableWallMarker>().connectedRooms.Add(0);
			mark.GetComponent<BreakableWallMarker>().wallID = breakableWalls[0];
			mark.GetComponent<BreakableWallMarker>().requiredID = breakableWallAbilityID[0];
			breakables.Add(mark.GetComponent<BreakableWallMarker>());
			
			if(convertedRooms.FindIndex(x => (int)x.x == -1) > -1)
			{
				mark.SetActive(false);
			}
		}
		
		//Create array for windows, doors
		for(int r = 1; r < template.Rooms.Count; r++)
		{
			//link converted rooms
			
			if(breakableWalls[r] > -1)
			{
				int t = breakables.FindIndex(x => x.wallID == breakableWalls[r]);
				if(t == -1)
				{
					GameObject mark = (GameObject)Instantiate(Resources.Load("Prefabs/BreakableMarker"), wallObjects[breakableWalls[r]].transform.position, Quaternion.identity);
					mark.GetComponent<BreakableWallMarker>().connectedRooms.Add(r);
					mark.GetComponent<BreakableWallMarker>().wallID = breakableWalls[r];
					mark.GetComponent<BreakableWallMarker>().requiredID = breakableWallAbilityID[r];
					breakables.Add(mark.GetComponent<BreakableWallMarker>());
					
					if(convertedRooms.FindIndex(x => (int)x.x == r) > -1)
					{
						mark.SetActive(false);
					}
				}
				else
				{
					breakables[t].connectedRooms.Add(r);
				}
			}
				
			// Windows and doors are matched to wall objects by world position. List.Find adds null
			// when no wall sits at that position.
			for(int w = 0; w < template.Rooms[r].WindowLocations.Count; w++)
			{					
				windows[r].Add(wallObjects.Find(x => x.transform.position == template.Rooms[r].WindowLocations[w]));

			}
			
			for(int w = 0; w < template.Rooms[r].DoorLocations.Count; w++)
			{
				doors[r].Add(wallObjects.Find(x => x.transform.position == template.Rooms[r].DoorLocations[w]));
			}
		}
		// Problem areas must be rebuilt here, from currentTemplate, before renovations are
		// applied.
		UpdateProblemAreas(curSaveState);
		
		List<Renovation> renovationsToLoad = new List<Renovation>();

		// NeedsImprovements entries come first, then ProblemAreas. This list is only used to test
		// whether a renovation still has a matching problem entry.
		List<Vector4> tempAreas = new List<Vector4>(curSaveState.ProblemAreas);
		tempAreas.InsertRange(0, curSaveState.NeedsImprovements);
		
		//run through the save state renovations
		renovationsToLoad = curSaveState.Renovations;
		
		//run through renovations to load
		foreach(Renovation renovation in renovationsToLoad)
		{		
			//check whether this renovation is applicable        			
			if(isActive[renovation.Room] && convertedRooms.FindIndex(x => (int)x.x == renovation.Room) == -1)
			{	
				int collectionSet = 0;
				int matSet = 0;
				int colorSet = 0;
				// The collection value packs three numbers into decimal digits, read from
				// OriginalCollection on the original tour and from Collection otherwise. With
				// 10000 or more, 20304 gives collection 2, material 3 and colour 4. From 100 to
				// 9999, 507 gives collection 0, material 5 and colour 7. Below 100, the whole
				// value is the colour: 42 gives colour 42.
				if(ManagerScript.S.Touring == ManagerScript.Tour.original)
				{
					collectionSet = renovation.OriginalCollection;		//get the raw collection
					if(renovation.OriginalCollection >= 10000)//All C
					{
						collectionSet = Mathf.FloorToInt(((float)renovation.OriginalCollection)/10000f);		//get the raw collection
						matSet = Mathf.FloorToInt((((float)renovation.OriginalCollection) - ((float)(collectionSet*10000)))/100f);		//get the material
						colorSet = (renovation.OriginalCollection - ((collectionSet*10000) + (matSet*100)));
					}
					else if(renovation.OriginalCollection >= 100)//Both M and C
					{
						collectionSet = 0;
						matSet = Mathf.FloorToInt(((float)renovation.OriginalCollection)/100f);		//get the raw collection
						colorSet = renovation.OriginalCollection - matSet*100;
					}
					else 
					{//No numbers needed
						matSet = 0;
						colorSet = collectionSet;
						collectionSet = 0;
					}

				}
				else
				{
					collectionSet = renovation.Collection;		//get the raw collection
					if(renovation.Collection >= 10000)//All C
					{
						collectionSet = Mathf.FloorToInt(((float)renovation.Collection)/10000f);		//get the raw collection
						matSet = Mathf.FloorToInt((((float)renovation.Collection) - ((float)(collectionSet*10000)))/100f);		//get the material
						colorSet = (renovation.Collection - ((collectionSet*10000) + (matSet*100)));
					}
					else if(renovation.Collection >= 100)//Both M and C
					{
						collectionSet = 0;
						matSet = Mathf.FloorToInt(((float)renovation.Collection)/100f);		//get the raw collection
						colorSet = renovation.Collection - matSet*100;
					}
					else 
					{//No numbers needed
						matSet = 0;
						colorSet = collectionSet;
						collectionSet = 0;
					}

					
				}
				
				// A match needs the same room, the same set, and the absolute value of the type,
				// since problem entries carry a signed type.
				int problemAreaIndice = tempAreas.FindIndex(x => (int)x.x == renovation.Room && (int)x.y == renovation.Set && (int)x.z == Mathf.Abs(renovation.Type));
				//Setting up settings for loading dilapidated version if data doesn't exist yet and the type/tour permits it
				int isDilapidated = renovation.Renovated? 0: 1;
				//Current tour and renovation settings permit non-existant dilapidated versions
				if(ManagerScript.S.Touring != ManagerScript.Tour.original)
				{
					//Data is already uploaded or the renovation has evolved into the main version and is no longer needs improvement or is non-existant
					if(renovation.Collection != renovation.OriginalCollection || renovation.Renovated || problemAreaIndice == -1)
					{
						isDilapidated = 0;
					}
				}
				
				// If the load throws, for example because the collection set no longer exists in
				// the template, the catch logs it. The tracking assignments inside the try are
				// skipped, so the slot keeps its defaults.
				if(renovation.Type == 3)//floor *Should match indices in ManagerScript.CollectionType
				{				
					try
					{
						//if no dilapidated version is available then setting dilapidated is 0
						LoadFloorCollection(renovation.Room, template.Rooms[renovation.Room].FloorCollection[collectionSet], matSet, colorSet,
							                      false, 
							                      !renovation.Renovated,
												  isDilapidated);
				
						// The current structure index and chosen set, material, colour and
						// dilapidation are recorded so later edits start from what is shown.
						floorMatsID[renovation.Room] = template.Rooms[renovation.Room].FloorCollection[collectionSet].StructureIndex;
						currentFloorCollectionSets[renovation.Room] = collectionSet;
						currentFloorDilapidation[renovation.Room] = isDilapidated == 1;
						currentFloorMatsID[renovation.Room] = matSet;
						currentFloorColorsID[renovation.Room] = colorSet;
					}
					catch
					{
						Debug.LogError("Attempted to load floor that no longer exists! Room: " + renovation.Room + " Set: " + renovation.Set + " Raw Collection: " + renovation.Collection
							+ " Calculated Collection: " + collectionSet);
					}
				}
				else if(renovation.Type == 2)//wall
				{				
					try
					{
						LoadWallCollection(renovation.Room, template.Rooms[renovation.Room].WallCollection[collectionSet], matSet, colorSet, 
							                     false, 
							                     !renovation.Renovated,
												 isDilapidated);

						wallMatsID[renovation.Room] = template.Rooms[renovation.Room].WallCollection[collectionSet].StructureIndex;
						currentWallDilapidation[renovation.Room] = isDilapidated == 1;
						currentWallCollectionSets[renovation.Room] = collectionSet;
						currentWallMatsID[renovation.Room] = matSet;
						currentWallColorsID[renovation.Room] = colorSet;
					}
					catch
					{
						Debug.LogError("Attempted to load wall that no longer exists! Room: " + renovation.Room + " Set: " + renovation.Set + " Raw Collection: " + renovation.Collection
							+ " Calculated Collection: " + collectionSet);
					}
				}
				else if(renovation.Type == 1)//prop
				{
					try
					{
						// Furniture is addressed by room and prop set, and the decoded collection
						// set is passed both as the list index and as an argument.
						LoadFurnitureCollection(renovation.Room, renovation.Set, 
							template.Rooms[renovation.Room].Props[renovation.Set].Collections[collectionSet], 
							matSet, colorSet, collectionSet,
							                        false, isDilapidated);
						
						currentFurnitureCollectionSets[renovation.Room][renovation.Set] = collectionSet;
						currentPropDilapidation[renovation.Room][renovation.Set] = isDilapidated == 1;
						currentPropMatsID[renovation.Room][renovation.Set] = matSet;
						currentPropColorsID[renovation.Room][renovation.Set] = colorSet;
					}
					catch
					{
						Debug.LogWarning(DebugInfo.ColorString("Attempted to load furniture that no longer exists! Room: " + renovation.Room + " Set: " + renovation.Set + " Raw Collection: " + renovation.Collection
							+ " Calculated Collection: " + collectionSet, Color.red));
					}
				}	
			}		
		}
		// Owned houses start with room 0 selected and the renovation and staging buttons enabled.
		if(ManagerScript.S.Owned)
		{
			GameUIScript.S.CurrentRoom = 0;
			GameUIScript.S.ToggleSetRenovationButton(true);
			GameUIScript.S.ToggleSetStagingButton(true);
		}
		// Interior walls are updated only after every wall and renovation is in place.
		HideInteriorWalls(false);
		
		// The background colour shows the context: listed for sale, owned, visiting a friend, or
		// not owned. Each branch also copies the colour to the ghost view.
		if(ManagerScript.S.Owned && (ManagerScript.S.Touring == ManagerScript.Tour.onsale || ManagerScript.S.Touring == ManagerScript.Tour.current))
		{
			if(curSaveState.IsSelling)
			{
				Camera.main.backgroundColor = backgroundList;
				S.CopyBackgroundColorToGhost();
			}		
			else
			{
				Camera.main.backgroundColor = backgroundOwned;
				S.CopyBackgroundColorToGhost();
			}
		}
		else if(ManagerScript.S.VisitingFriend)
		{
			Camera.main.backgroundColor = backgroundFriend;
			S.CopyBackgroundColorToGhost();
		}
		else
		{
			Camera.main.backgroundColor = backgroundNotOwned;
			S.CopyBackgroundColorToGhost();
		}
		
		// Inactive rooms can be hidden only now, after isActive was filled by the room loop.
		HideInactive();

		// The problem-area pulse starts by name and runs until stopped. doneLoading is set last,
		// after the rooms are hidden.
		StartCoroutine("ShowProblemArea");
		HideAllRooms(0, true);
		doneLoading = true;
	}
	
	/// <summary>
	/// Loads a house as not owned. Unless a friend is being visited, VisitingSaveState is set to
	/// the player's own save state if it belongs to this house, or to null otherwise. LoadTemplate
	/// then reads VisitingSaveState.
	/// </summary>
	public void LoadOldTemplate(string path, string filename, bool hideRoof){		
		
		ManagerScript.S.Owned = false;
		currentFloor = 0;
		
		if(!ManagerScript.S.VisitingFriend)
		{
			ManagerScript.S.VisitingSaveState = ManagerScript.S.SaveState.HouseOwned.x == ManagerScript.S.CurrentNeighborhoodID && ManagerScript.S.SaveState.HouseOwned.y == ManagerScript.S.CurrentHouseID ? ManagerScript.S.SaveState : null;
		}
			
		LoadTemplate(path, filename);
		// The roof is toggled after loading so it acts on the newly built house.
		HideRoof(!hideRoof, false);
	}
	
	/// <summary>
	/// Loads a house as owned on floor 0, so LoadTemplate's save-state choice goes through the
	/// tour-mode branch.
	/// </summary>
	public void LoadCurrentTemplate(string path, string filename, bool hideRoof){		

		ManagerScript.S.Owned = true;
		currentFloor = 0;
		
		LoadTemplate(path, filename);
		HideRoof(!hideRoof, false);
	}
	/// <summary>
	/// Rebuilds four lists from the save state's problem areas. In each entry, x is the room, y the
	/// prop set, and the sign of z marks an area as still current. The absolute value of z picks
	/// floors, walls or furniture. The metadata of that room's or set's first collection must
	/// resolve to a type before the area is kept. Every area goes into the total lists, and only
	/// positive-z areas go into the current lists.
	/// </summary>
	public void UpdateProblemAreas(SaveState currentSaveState)
	{
	
		totalProblemAreas.Clear();
		currentProblemAreas.Clear();

		totalProblemAreasTreeID.Clear();
		currentProblemAreasTreeID.Clear();
		foreach(Vector4 problem in currentSaveState.ProblemAreas)
		{
			// indice is passed by reference to the metadata type lookup and starts at 0 for each
			// problem.
			int indice = 0;
	
			MetaData problemMetaData;
			MetaDataType problemType;
			CollectionToolUIScript.CollectionType currentCollectionType = (CollectionToolUIScript.CollectionType)Mathf.Abs((int)problem.z);
			if(currentCollectionType == CollectionToolUIScript.CollectionType.floors)
			{
				try
				{
					ManagerScript.S.GetMetaData(currentTemplate.Rooms[(int)problem.x].FloorCollection[0].StructureIndex, out problemMetaData);
					if(ManagerScript.S.GetMetaDataType(problemMetaData.metaTypeID, out problemType, 0, problemMetaData.size, ref indice))
					{
						totalProblemAreas.Add(new Vector4(problem.x, problem.y, problem.z, problem.w));
						// The tree ID is the first five characters of the type's first required
						// ID. A shorter string or a missing list throws, and the catch logs the
						// room as failed.
						totalProblemAreasTreeID.Add(problemType.requiredIDs[0].Substring(0,5));
						if(problem.z > 0)
						{
							currentProblemAreas.Add(new Vector4(problem.x, problem.y, problem.z, problem.w));
							currentProblemAreasTreeID.Add(problemType.requiredIDs[0].Substring(0,5));
						}
					}
				}
				catch
				{
					Debug.LogError("Failed to load floor in room "+problem.x);
				}
			}
				
			else if(currentCollectionType == CollectionToolUIScript.CollectionType.walls)
			{
				try
				{
					ManagerScript.S.GetMetaData(currentTemplate.Rooms[(int)problem.x].WallCollection[0].StructureIndex, out problemMetaData);
					if(ManagerScript.S.GetMetaDataType(problemMetaData.metaTypeID, out problemType, 0, problemMetaData.size, ref indice))
					{
						totalProblemAreas.Add(new Vector4(problem.x, problem.y, problem.z, problem.w));
						totalProblemAreasTreeID.Add(problemType.requiredIDs[0].Substring(0,5));
						if(problem.z > 0)
						{
							currentProblemAreas.Add(new Vector4(problem.x, problem.y, problem.z, problem.w));
							currentProblemAreasTreeID.Add(problemType.requiredIDs[0].Substring(0,5));
						}
					}
				}
				catch
				{
					Debug.LogError("Failed to load wall in room "+problem.x);
				}
			}
				
			else if(currentCollectionType == CollectionToolUIScript.CollectionType.furniture)
			{
				try
				{
					// Furniture uses the first collection of prop set y and its FurnitureIndex,
					// where floors and walls use StructureIndex.
					ManagerScript.S.GetMetaData(currentTemplate.Rooms[(int)problem.x].Props[(int)problem.y].Collections[0].FurnitureIndex, out problemMetaData);
					if(ManagerScript.S.GetMetaDataType(problemMetaData.metaTypeID, out problemType, 0, problemMetaData.size, ref indice))
					{
						totalProblemAreas.Add(new Vector4(problem.x, problem.y, problem.z, problem.w));
						totalProblemAreasTreeID.Add(problemType.requiredIDs[0].Substring(0,5));
						if(problem.z > 0)
						{
							currentProblemAreas.Add(new Vector4(problem.x, problem.y, problem.z, problem.w));
							currentProblemAreasTreeID.Add(problemType.requiredIDs[0].Substring(0,5));
						}
					}
				}
				catch
				{
					Debug.LogError("Failed to load furniture in room "+problem.x +" set "+problem.y );
				}
			}
		}
				
	}	
	
	/// <summary>
	/// Each frame, problem-area renderers pulse a red rim while nothing is highlighted and the
	/// selection UI is closed. The emissionChanged flag resets the alpha to 0 once when that stops,
	/// instead of every frame. Null checks skip renderers that have been destroyed.
	/// </summary>
	IEnumerator ShowProblemArea()
	{
		bool emissionChanged = false;
		while(true)
		{
			if(highlightedRenderers.Count == 0 && !GameUIScript.S.GameSelectionUIActive())
			{
				// The alpha swings between 0 and 0.8 over time: at Time.time 1.0 it is 0.6, and at
				// 1.6 it is 0.0.
				float emission = Mathf.PingPong (Time.time, 0.8f);
				foreach(Renderer r in problemAreaRenderers)
				{
					if(r != null)
					{
						// Renderer.material gives each renderer its own material instance, so the
						// colour change does not alter the shared material.
						r.material.SetColor ("_RimColor", new Color(0.6f,0,0, emission));
	
					}
				}
				emissionChanged = true;
			}
			else if(emissionChanged)
			{
				foreach(Renderer r in problemAreaRenderers)
				{
					if(r != null)
					{
						r.material.SetColor ("_RimColor", new Color(0.6f,0,0, 0f));
	
					}
				}
				emissionChanged = false;
			}
			yield return null;
		}
	}
	/// <summary>
	/// Pulses a blue rim on every highlighted renderer each frame, using the same 0 to 0.8 alpha
	/// swing. Unlike the problem-area pulse, it never resets the alpha.
	/// </summary>
	IEnumerator ShowHighlighted()
	{
		while(true)
		{
			// highlighted
			float emission = Mathf.PingPong (Time.time, 0.8f);
			foreach(Renderer r in highlightedRenderers)
			{
				if(r != null)
				{
					r.material.SetColor ("_RimColor", new Color(0,0,1, emission));
					
				}
			}
			
			
			yield return null;
		}
	}
	
	
}
