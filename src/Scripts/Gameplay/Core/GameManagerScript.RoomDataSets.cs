/*
 * Keeps the per-room parallel lists in step with the room list, and sets the main camera up for
 * the exterior view. UpdateRoomDataSets appends one slot to every list for each missing index, so
 * that afterwards objectLocations holds rooms.Count + 1 entries. Room managers are named from the
 * slot index minus one. initCamera prepares the orbit parameters, then places and aims the camera,
 * records the start angle, switches the UI to its exterior state and starts the icon reset.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GameManagerScript : MonoBehaviour
{
    /// <summary>
    /// objectLocations.Count alone decides how many slots already exist. Every other list must
    /// already have that same length, or the appended entries will sit at different indices.
    /// Calling this again with no new rooms adds nothing.
    /// </summary>
    private void UpdateRoomDataSets()
    {
        // when adding a new room, data sets are added
        // in order to be synchronous. Strating with only one room
        // Accessing the first room (0 index & corresponding element)
        // must reference the wall, floor, & prop data
        // however, accessing room must be fine tuned outside of this class
        // assertion: rooms.Count == objectLocations.Count-1  
        if (objectLocations.Count < rooms.Count + 1) 
        {
            // Example: with 2 rooms and 1 location entry, i runs from 1 to 2, which adds two slots
            // and ensures that managers named "0" and "1" exist.
            for (int i = objectLocations.Count; i < rooms.Count + 1; ++i) 
            { 
                // init room managers
                if (i > 0) 
                {
                    // Looking up by name reuses an existing manager instead of creating a
                    // duplicate. Slot i maps to manager i - 1, and slot 0 gets no manager.
                    GameObject room = roomManagers.Find(x => x.name == (i - 1).ToString());
                    if (room == null) 
                    {   
                        // create room
                        room = new GameObject();
                        room.name = (i - 1).ToString();
                        roomManagers.Add(room);
                    }
                }

                // init prop
                FurnitureTypeSet tempFurTypeSet_Prop = new FurnitureTypeSet();
                tempFurTypeSet_Prop.SetType = "Initial Set";
                FurnitureCollection tempFurCol_Prop = new FurnitureCollection();
                tempFurCol_Prop.CollectionName = "Initial Collection";
                tempFurTypeSet_Prop.Collections.Add(tempFurCol_Prop);

                props.Add(new List<FurnitureTypeSet>());
                // Each slot's prop data starts with one type set holding one empty collection, so
                // index 0 of both exists.
                props[props.Count-1].Add(tempFurTypeSet_Prop);

                // init window
                StructureCollection tempStrucCol_Win = new StructureCollection();
                tempStrucCol_Win.CollectionName = "Initial collection";

                windowCollections.Add(new List<StructureCollection>());
                windowCollections[windowCollections.Count - 1].Add(tempStrucCol_Win);

                // init door
                StructureCollection tempStrucCol_dr = new StructureCollection();
                tempStrucCol_dr.CollectionName = "Initial collection";

                doorCollections.Add(new List<StructureCollection>());
                doorCollections[doorCollections.Count - 1].Add(tempStrucCol_dr);

                // init wall
                StructureCollection tempStrucCol_Wall = new StructureCollection();
                tempStrucCol_Wall.CollectionName = "Initial collection";

                wallCollections.Add(new List<StructureCollection>());
                wallCollections[wallCollections.Count - 1].Add(tempStrucCol_Wall);

                // init floor
                StructureCollection tempStrucCol_Floor = new StructureCollection();
                tempStrucCol_Floor.CollectionName = "Initial collection";

                floorCollections.Add(new List<StructureCollection>());
                floorCollections[floorCollections.Count - 1].Add(tempStrucCol_Floor);

                // add windows, doors, floors list
                windows.Add(new List<GameObject>());
                doors.Add(new List<GameObject>());
                floors.Add(new List<GameObject>());

                // Material IDs for the new slot start as empty strings.
                wallMatsID.Add(string.Empty);
                floorMatsID.Add(string.Empty);

                // add current sets
                List<int> tempFurnitureSet = new List<int>();
                // The current selections start at 0, which points at the initial sets and
                // collections added above. Prop selection is a list with one entry for the single
                // initial type set.
                tempFurnitureSet.Add(0);
                currentFurnitureCollectionSets.Add(tempFurnitureSet);
                currentWallCollectionSets.Add(0);
                currentFloorCollectionSets.Add(0);
                
                currentFloorDilapidation.Add(false);
                currentWallDilapidation.Add(false);
                // Prop dilapidation is likewise a per-type-set list, with one false entry to match
                // the single initial set.
                List<bool> tempPropDilapidation = new List<bool>();
                tempPropDilapidation.Add(false);
                currentPropDilapidation.Add(tempPropDilapidation);

                // init object timeline with empty gameobject 
                // object wall model will then be easier to handle
                // - we do not have to consider null row
                List<List<Vector3>> tempListObject_Vec3 = new List<List<Vector3>>();
                List<Vector3> tempObject_Vec3 = new List<Vector3>();
                tempObject_Vec3.Add(new Vector3(0f, 0f, 0f));
                tempListObject_Vec3.Add(tempObject_Vec3);
                // One origin location and one empty ID give the first row of each slot one entry.
                // The matching objects row added below starts with no GameObjects.
                objectLocations.Add(tempListObject_Vec3);

                List<List<string>> tempListObject_String = new List<List<string>>();
                List<string> tempObject_String = new List<string>();
                tempObject_String.Add(string.Empty);
                tempListObject_String.Add(tempObject_String);
                objectID.Add(tempListObject_String);

                List<List<GameObject>> tempListObject_GO = new List<List<GameObject>>();
                tempListObject_GO.Add(new List<GameObject>());
                objects.Add(tempListObject_GO);

                // init preview cameras
                previewCameras.Add((GameObject)Instantiate(new GameObject(), Vector3.zero, Quaternion.identity));
            }
        }
    }
    public void initCamera()
    {
        // The parameter setup runs before the exterior orbit position and look-at point are used
        // below.
        InitCameraParameterExteriorAndInterior();
        Camera.main.transform.position = cameraOrbit_rightTop_Exterior;
        Camera.main.transform.LookAt(cameraOrbit_lookAtPoint_Exterior);
        // The start angle is taken after the camera has moved, so it comes from the new position.
        GetStartAngle_Exterior(Camera.main.transform.position);
        GameUIScript.S.CurrentUIState = GameUIScript.UIState.Exterior;
        // Passes true to the renovation icon reset, which runs as a coroutine and may continue
        // past this call.
        StartCoroutine(ResetRenovationIcons(true));
    }
}
