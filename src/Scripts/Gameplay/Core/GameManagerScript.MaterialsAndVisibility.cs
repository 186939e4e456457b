/*
 * Picks and applies materials to the walls, floors and furniture of house rooms, reports the
 * renovation preferences for a room's current collections, and shows or hides the roof, rooms,
 * walls, doors and floors. Rooms are indexes into the shared lists objects, floors, isActive and
 * onFloor. Index 0 holds the group searched for the roof, and rooms start at 1. linkedRooms and
 * the list given to DisableRooms count rooms from 0, so the code adds or subtracts one when it
 * moves between them. Material names come from metadata rows and are looked up through
 * ManagerScript.S.GetMaterials, with a "_Dil" variant used for the dilapidated state when it
 * exists. The visibility methods set GameObject activity and Renderer.enabled, and give each
 * wall's two children's renderers opposite states.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

public partial class GameManagerScript : MonoBehaviour
{
    /// <summary>
    /// Swaps the object materials.
    /// </summary>
    /// <param name="metaDataType">the meta data type ID.</param>
    /// <param name="type">the structure type to be changed.</param>
    /// <param name="id">the propID.</param>
    /// <param name="matID">the materials ID of the structure.</param>
    /// <param name="roomID">the room id.</param>
    /// <param name="set">the set id.</param>
    /// <param name="color">the color id.</param>
    /// <param name="preview">if a preview.</param>
    /// <param name="applyToLinkedRooms">if it should apply to the linked rooms.</param>
    /// <param name="dilapidated">-1, use the current state; 0, none; 1, dil.</param>
    public void SwapMaterials(MetaDataType metaDataType, CollectionToolUIScript.CollectionType type, string id, int matID, int roomID, int set, int color, bool preview, bool applyToLinkedRooms, int dilapidated = -1)
    {
        // Walls and floors follow the same steps: resolve one Material from
        // metaDataType.materialIDs[matID][color], record id for the room, then assign that
        // Material to every matching renderer of the room and, when asked, of its linked rooms.
        if (type == CollectionToolUIScript.CollectionType.walls)
        {
            Material curMat = null;

            // When metaDataType.id is null, or the chosen entry is empty, no lookup runs and
            // curMat stays null, and the loops below assign that null.
            if (metaDataType.id != null)
            {
                if (metaDataType.materialIDs[matID][color] != string.Empty)
                {
                    // -1 follows the room's stored wall dilapidation, 0 uses the plain name, and 1
                    // tries the name with "_Dil" appended and falls back to the plain name if that
                    // leaves curMat null. Example: entry "X" with dilapidated 1 tries "X_Dil",
                    // then "X".
                    switch (dilapidated)
                    {
                        case -1:
                            if (currentWallDilapidation[roomID])
                            {
                                ManagerScript.S.GetMaterials(string.Concat(metaDataType.materialIDs[matID][color], "_Dil"), out curMat);
                                if (curMat == null)
                                    ManagerScript.S.GetMaterials(metaDataType.materialIDs[matID][color], out curMat);
                            }
                            else
                                ManagerScript.S.GetMaterials(metaDataType.materialIDs[matID][color], out curMat);
                            break;

                        case 0:
                            ManagerScript.S.GetMaterials(metaDataType.materialIDs[matID][color], out curMat);
                            break;

                        case 1:
                            ManagerScript.S.GetMaterials(string.Concat(metaDataType.materialIDs[matID][color], "_Dil"), out curMat);
                            if (curMat == null)
                                ManagerScript.S.GetMaterials(metaDataType.materialIDs[matID][color], out curMat);
                            break;

                    }
                }
                else
                    Debug.LogError("Missing swappable texture for " + metaDataType.id);
            }

            // The id is stored for the room whether or not a material was found.
            wallMatsID[roomID] = id;

            foreach (GameObject wallObject in wallObjects)
            {
                // Slot i of Wallpaper and of wallpaperHalf both belong to the room at
                // ConnectedRooms[i], so ConnectedRooms must be at least as long as either array.
                // sharedMaterial assigns the Material itself to each renderer.
                MeshRenderer[] wallColors = wallObject.GetComponent<Wall>().Wallpaper;
                MeshRenderer[] wallColors2 = wallObject.GetComponent<Wall>().wallpaperHalf;

                for (int i = 0; i < wallColors.Length; i++)
                {
                    if (wallObject.GetComponent<Wall>().ConnectedRooms[i] == roomID)
                        wallColors[i].sharedMaterial = curMat;
                }

                for (int i = 0; i < wallColors2.Length; i++)
                {
                    if (wallObject.GetComponent<Wall>().ConnectedRooms[i] == roomID)
                        wallColors2[i].sharedMaterial = curMat;
                }

                wallObject.GetComponent<Wall>().Wallpaper = wallColors;
                wallObject.GetComponent<Wall>().WallpaperHalf = wallColors2;
            }

            if (applyToLinkedRooms)
            {
                List<int> connectedRooms = new List<int>();

                // linkedRooms is keyed by the room number minus one, and its values use the same
                // shift. Example: roomID 3 reads key 2, and a stored 4 repaints room 5.
                if (linkedRooms.TryGetValue(roomID - 1, out connectedRooms))
                {
                    foreach (int room in connectedRooms)
                    {
                        // Linked rooms get the same id and the same Material as the source room,
                        // with no separate lookup for their own dilapidation state.
                        wallMatsID[room + 1] = id;

                        foreach (GameObject wallObject in wallObjects)
                        {
                            MeshRenderer[] wallColors = wallObject.GetComponent<Wall>().Wallpaper;
                            MeshRenderer[] wallColors2 = wallObject.GetComponent<Wall>().wallpaperHalf;

                            for (int i = 0; i < wallColors.Length; i++)
                            {
                                if (wallObject.GetComponent<Wall>().ConnectedRooms[i] == room + 1)
                                    wallColors[i].sharedMaterial = curMat;
                            }

                            for (int i = 0; i < wallColors2.Length; i++)
                            {
                                if (wallObject.GetComponent<Wall>().ConnectedRooms[i] == room + 1)
                                    wallColors2[i].sharedMaterial = curMat;
                            }

                            wallObject.GetComponent<Wall>().Wallpaper = wallColors;
                            wallObject.GetComponent<Wall>().WallpaperHalf = wallColors2;
                        }
                    }
                }
            }
        }
        else if (type == CollectionToolUIScript.CollectionType.floors)
        {
            // Same resolution as walls, but -1 reads currentFloorDilapidation for the room.
            Material curMat = null;

            if (metaDataType.id != null)
            {
                if(metaDataType.materialIDs[matID][color] != string.Empty)
                {
                    switch (dilapidated)
                    {
                        case -1:
                            if (currentFloorDilapidation[roomID])
                            {
                                ManagerScript.S.GetMaterials(string.Concat(metaDataType.materialIDs[matID][color], "_Dil"), out curMat);
                                if (curMat == null)
                                    ManagerScript.S.GetMaterials(metaDataType.materialIDs[matID][color], out curMat);
                            }
                            else
                                ManagerScript.S.GetMaterials(metaDataType.materialIDs[matID][color], out curMat);
                            break;

                        case 0:
                            ManagerScript.S.GetMaterials(metaDataType.materialIDs[matID][color], out curMat);
                            break;

                        case 1:
                            ManagerScript.S.GetMaterials(string.Concat(metaDataType.materialIDs[matID][color], "_Dil"), out curMat);
                            if (curMat == null)
                                ManagerScript.S.GetMaterials(metaDataType.materialIDs[matID][color], out curMat);
                            break;

                    }
                }
                else
                    Debug.LogError("Missing swappable texture for " + metaDataType.id);
            }

            floorMatsID[roomID] = id;

            // Each floor tile keeps its renderer on its first child, so a tile with no children
            // would throw here.
            foreach (GameObject floor in floors[roomID])
            {
                floor.transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial = curMat;
            }

            if (applyToLinkedRooms)
            {
                List<int> connectedRooms = new List<int>();

                // Same minus-one key and plus-one result as the wall branch.
                if (linkedRooms.TryGetValue(roomID - 1, out connectedRooms))
                {
                    foreach(int room in connectedRooms)
                    {
                        floorMatsID[room + 1] = id;

                        foreach (GameObject floor in floors[room + 1])
                        {
                            floor.transform.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial = curMat;
                        }
                    }
                }
            }
        }
        else if(type == CollectionToolUIScript.CollectionType.furniture)
        {
            // Furniture works on the first object of the chosen set as the root. It applies a
            // material to the root's own Renderer, then to each direct child by that child's own
            // metadata. Nothing happens when the root has no RenovationMaterialRoot.
            RenovationMaterialRoot renoItemRoot = objects[roomID][set][0].GetComponent<RenovationMaterialRoot>();

            if (renoItemRoot != null)
            {
                GameObject currentRoot = objects[roomID][set][0];

                // Piecemeal roots that do not replace first always use material row 0, whatever
                // matID was passed.
                if (currentRoot.GetComponent<RenovationType>().piecemeal && !currentRoot.GetComponent<RenovationType>().replaceFirst)
                {
                    matID = 0;
                }

                MetaDataPropRow metaDataRenoProp;

                // The root is painted only if it has a Renderer, a metadata row exists for its
                // name, and matID and color fall inside that row's RenovationMaterialIDs.
                if (currentRoot.GetComponent<Renderer>() != null && ManagerScript.S.GetMetaDataProp(currentRoot.name, out metaDataRenoProp) 
                    && matID < metaDataRenoProp.RenovationMaterialIDs.Count)
                {
                    if (color < metaDataRenoProp.RenovationMaterialIDs[matID].Count)
                    {
                        Material curMat = null;
                        string nonDil = metaDataRenoProp.RenovationMaterialIDs[matID][color];

                        switch (dilapidated)
                        {
                            case -1:
                                if (currentPropDilapidation[roomID][set])
                                {
                                    string matID2 = nonDil;

                                    // For roots whose requiredUnlockedID starts with "CAR02", the
                                    // "_Dil" name is built after removing two characters at index
                                    // 11. The plain fallback still uses the full name. Example: a
                                    // 15-character name keeps characters 0–10 and 13–14, then gets
                                    // "_Dil".
                                    if(currentRoot.GetComponent<RenovationType>().requiredUnlockedID.StartsWith("CAR02", StringComparison.Ordinal))
                                    {
                                        matID2 = nonDil.Remove(11, 2);
                                    }

                                    ManagerScript.S.GetMaterials(string.Concat(matID2, "_Dil"), out curMat);
                                    if (curMat == null)
                                        ManagerScript.S.GetMaterials(nonDil, out curMat);
                                }
                                else
                                    ManagerScript.S.GetMaterials(nonDil, out curMat);
                                break;

                            case 0:
                                ManagerScript.S.GetMaterials(nonDil, out curMat);
                                break;

                            case 1:
                                string matID3 = nonDil;

                                if (currentRoot.GetComponent<RenovationType>().requiredUnlockedID.StartsWith("CAR02", StringComparison.Ordinal))
                                {
                                    matID3 = nonDil.Remove(11, 2);
                                }

                                ManagerScript.S.GetMaterials(string.Concat(matID3, "_Dil"), out curMat);
                                if (curMat == null)
                                    ManagerScript.S.GetMaterials(nonDil, out curMat);
                                break;

                        }

                        // Renderer.material is set here, not sharedMaterial as for walls and
                        // floors.
                        currentRoot.GetComponent<Renderer>().material = curMat;
                    }
                }

                // Each direct child is looked up by its own name, so children with no metadata
                // row, or with too few materials for matID or color, keep their current look.
                for (int i = 0; i < objects[roomID][set][0].transform.childCount; ++i)
                {
                    GameObject currentObject = objects[roomID][set][0].transform.GetChild(i).gameObject;

                    // Reset so a failed lookup cannot leave the previous child's row in place.
                    metaDataRenoProp = null;
                    if (ManagerScript.S.GetMetaDataProp(currentObject.name, out metaDataRenoProp) && matID < metaDataRenoProp.RenovationMaterialIDs.Count)
                    {
                        if (color < metaDataRenoProp.RenovationMaterialIDs[matID].Count)
                        {
                            Material curMat = null;
                            string nonDil = metaDataRenoProp.RenovationMaterialIDs[matID][color];

                            switch (dilapidated)
                            {
                                case -1:
                                    if (currentPropDilapidation[roomID][set])
                                    {
                                        string matID2 = nonDil;

                                        // The check reads the RenovationType on the child's
                                        // parent, which is the root. It compares the first five
                                        // characters, and an empty requiredUnlockedID skips it.
                                        if (currentObject.transform.parent.GetComponent<RenovationType>().requiredUnlockedID != string.Empty 
                                            && currentObject.transform.parent.GetComponent<RenovationType>().requiredUnlockedID.Substring(0, 5) == "CAR02")
                                        {
                                            matID2 = nonDil.Remove(11, 2);
                                        }

                                        ManagerScript.S.GetMaterials(string.Concat(matID2, "_Dil"), out curMat);
                                        if (curMat == null)
                                            ManagerScript.S.GetMaterials(nonDil, out curMat);
                                    }
                                    else
                                        ManagerScript.S.GetMaterials(nonDil, out curMat);
                                    break;

                                case 0:
                                    ManagerScript.S.GetMaterials(nonDil, out curMat);
                                    break;

                                case 1:
                                    string matID3 = nonDil;

                                    if (currentObject.transform.parent.GetComponent<RenovationType>().requiredUnlockedID != string.Empty 
                                        && currentObject.transform.parent.GetComponent<RenovationType>().requiredUnlockedID.Substring(0, 5) == "CAR02")
                                    {
                                        matID3 = nonDil.Remove(11, 2);
                                    }

                                    ManagerScript.S.GetMaterials(string.Concat(matID3, "_Dil"), out curMat);
                                    if (curMat == null)
                                        ManagerScript.S.GetMaterials(nonDil, out curMat);
                                    break;

                            }

                            // When the child has no Renderer, only its immediate children's
                            // renderers are painted. Deeper descendants are not reached.
                            if (currentObject.GetComponent<Renderer>() != null)
                                currentObject.GetComponent<Renderer>().material = curMat;
                            else
                            {
                                foreach (Transform child in currentObject.transform)
                                {
                                    if (child.GetComponent<Renderer>() != null)
                                        child.GetComponent<Renderer>().material = curMat;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the staged pieces of a set's root up to a level. Stage i is active when i &lt;= level,
    /// and pieces tagged "SpecialStructure" are active at every level. Example: level 1 shows
    /// stages 0 and 1 and hides stage 2 and later, apart from tagged pieces. Null entries are
    /// skipped, and a root without RenovationMaterialRoot is left unchanged.
    /// </summary>
    public void EnablePiecemeal(int level, int roomID, int set)
    {
        RenovationMaterialRoot renoItemRoot = objects[roomID][set][0].GetComponent<RenovationMaterialRoot>();

        if (renoItemRoot != null)
        {
            for (int i = 0; i < renoItemRoot.stagingIDs.Length; ++i)
            {
                for (int j = 0; j < renoItemRoot.stagingIDs[i].idList.Length; ++j)
                {
                    if (renoItemRoot.stagingIDs[i].idList[j].enableStaging != null)
                    {
                        if(i <= level || renoItemRoot.stagingIDs[i].idList[j].enableStaging.tag == "SpecialStructure")
                            renoItemRoot.stagingIDs[i].idList[j].enableStaging.SetActive(true);
                        else
                            renoItemRoot.stagingIDs[i].idList[j].enableStaging.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Collects preferences for every furniture set in the room, then its walls, then its floors,
    /// in that order. Any collection that yields null is left out, so the list can be shorter than
    /// the set count plus two.
    /// </summary>
    public List<RCToBCRow> CurrentCollectionInRoom(int roomID)
    {
        List<RCToBCRow> metaDataPreferences = new List<RCToBCRow>();
        RCToBCRow newPreference;

        for (int i = 0; i < props[roomID].Count; ++i)
        {
            // The loop index is the furniture set number, and room is passed explicitly so
            // CurrentRoom is not used.
            newPreference = CurrentCollection(CollectionToolUIScript.CollectionType.furniture, i, roomID);

            if (newPreference != null)
                metaDataPreferences.Add(newPreference);
        }

        newPreference = CurrentCollection(CollectionToolUIScript.CollectionType.walls, -1, roomID);
        if (newPreference != null)
            metaDataPreferences.Add(newPreference);
        newPreference = CurrentCollection(CollectionToolUIScript.CollectionType.floors, -1, roomID);
        if (newPreference != null)
            metaDataPreferences.Add(newPreference);

        return metaDataPreferences;
    }

    /// <summary>
    /// Finds the renovation preferences of one collection: the selected collection's metadata, its
    /// metadata type, and the material type at the stored material root index. A set of -1 is only
    /// meaningful for walls and floors, which ignore it. A room of -1 means the room currently
    /// shown in the game UI.
    /// </summary>
    public RCToBCRow CurrentCollection(CollectionToolUIScript.CollectionType type, int set, int room)
    {
        // index starts at 0 and is passed by ref to GetMetaDataType, which may change it.
        // Furniture adds the collection set number to it for the lookup.
        int index = 0;

        if (type == CollectionToolUIScript.CollectionType.furniture)
        {
            FurnitureCollection furnitureCollection = null;
            int materialRootID = 0;
            int collectionSet = 0;

            // -1 switches to GameUIScript.S.CurrentRoom for the collection, the material root and
            // the collection set.
            if (room == -1)
            {
                furnitureCollection = props[GameUIScript.S.CurrentRoom][set].Collections[currentFurnitureCollectionSets[GameUIScript.S.CurrentRoom][set]];
                materialRootID = currentPropMatsID[GameUIScript.S.CurrentRoom][set];
                collectionSet = currentFurnitureCollectionSets[GameUIScript.S.CurrentRoom][set];
            }
            else
            {
                furnitureCollection = props[room][set].Collections[currentFurnitureCollectionSets[room][set]];
                materialRootID = currentPropMatsID[room][set];
                collectionSet = currentFurnitureCollectionSets[room][set];
            }

            // An empty FurnitureIndex means no furniture is chosen for this set, so there is
            // nothing to appraise.
            if (furnitureCollection.FurnitureIndex == string.Empty)
                return null;

            MetaData metaData;
            ManagerScript.S.GetMetaData(furnitureCollection.FurnitureIndex, out metaData);
            MetaDataType metaDataType;

            // The metadata type lookup is offset by the selected collection set. Example:
            // collection set 2 with index 0 asks for entry 2.
            if (ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out metaDataType, collectionSet + index, metaData.size, ref index))
            {
                return ManagerScript.S.AppraiseManagerGetRenoPreferences(metaData.size, metaData.renovationCapability, metaDataType.materialTypes[materialRootID]);
            }
            else
            {
                Debug.LogError("Material root ");
                return null;
            }
        }
        else if (type == CollectionToolUIScript.CollectionType.walls)
        {
            StructureCollection structureCollection = null;
            int materialRootID = 0;

            if (room == -1)
            {
                structureCollection = wallCollections[GameUIScript.S.CurrentRoom][currentWallCollectionSets[GameUIScript.S.CurrentRoom]];
                materialRootID = currentWallMatsID[GameUIScript.S.CurrentRoom];
            }
            else
            {
                structureCollection = wallCollections[room][currentWallCollectionSets[room]];
                materialRootID = currentWallMatsID[room];
                // This call reads RoomTypes at room - 1, so room must be at least 1 in this
                // branch. Its return value is not used.
                ManagerScript.S.HouseManagerGetRoomSize(currentTemplate.RoomTypes[room - 1].RoomName);
            }

            if (structureCollection.StructureIndex == string.Empty)
                return null;

            MetaData metaData;
            ManagerScript.S.GetMetaData(structureCollection.StructureIndex, out metaData);
            MetaDataType metaDataType;

            // Walls and floors always start the type lookup at index 0, with no collection set
            // offset.
            if (ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out metaDataType, index, metaData.size, ref index))
            {
                return ManagerScript.S.AppraiseManagerGetRenoPreferences(metaData.size, metaData.renovationCapability, metaDataType.materialTypes[materialRootID]);
            }
            else
            {
                Debug.LogError("Material root ");
                return null;
            }

        }
        else if (type == CollectionToolUIScript.CollectionType.floors)
        {
            StructureCollection structureCollection = null;
            int materialRootID = 0;

            if (room == -1)
            {
                structureCollection = floorCollections[GameUIScript.S.CurrentRoom][currentFloorCollectionSets[GameUIScript.S.CurrentRoom]];
                materialRootID = currentFloorMatsID[GameUIScript.S.CurrentRoom];
            }
            else
            {
                structureCollection = floorCollections[room][currentFloorCollectionSets[room]];
                materialRootID = currentFloorMatsID[room];
                ManagerScript.S.HouseManagerGetRoomSize(currentTemplate.RoomTypes[room - 1].RoomName);
            }

            if (structureCollection.StructureIndex == string.Empty)
                return null;

            MetaData metaData;
            ManagerScript.S.GetMetaData(structureCollection.StructureIndex, out metaData);
            MetaDataType metaDataType;

            // Same steps as walls, using the floor collections and floor material root.
            if (ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out metaDataType, index, metaData.size, ref index))
            {
                return ManagerScript.S.AppraiseManagerGetRenoPreferences(metaData.size, metaData.renovationCapability, metaDataType.materialTypes[materialRootID]);
            }
            else
            {
                Debug.LogError("Material root ");
                return null;
            }
        }
        
        // Any other collection type has no preferences.
        return null;
    }

    public void ChooseCollectionRoom(int id)
    {
        // The room index is stored as given, with no range check.
        currentCollectionRoom = id;
    }


    /// <summary>
    /// Flips the current state of every interior wall and door rather than setting one. The two
    /// children of a wall therefore stay opposite only if they already were.
    /// </summary>
    public void HideInteriorWalls()
    {
        foreach (int wall in interiorWalls)
        {
            GameObject currentWall = wallObjects[wall];

            // Walls with fewer than two children have no inner and outer faces to swap and are
            // skipped.
            if (currentWall.transform.childCount < 2) continue;
            Renderer[] wallColors = currentWall.transform.GetChild(0).GetComponentsInChildren<Renderer>();
            Renderer[] wallColors2 = currentWall.transform.GetChild(1).GetComponentsInChildren<Renderer>();

            foreach (Renderer renderer in wallColors)
            {
                renderer.enabled = !renderer.enabled;
            }

            foreach (Renderer renderer in wallColors2)
            {
                renderer.enabled = !renderer.enabled;
            }
        }

        for (int i = 0; i < doorObjects.Count; ++i)
        {
            // doorObjects and onFloor share an index, so only door groups on the current floor are
            // flipped.
            if (currentFloor == onFloor[i])
            {
                for (int j = 0; j < doorObjects[i].Count; ++j)
                {
                    if (doorObjects[i][j] != null)
                    {
                        doorObjects[i][j].SetActive(!doorObjects[i][j].activeSelf);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets interior walls to a known state. hide=true turns off child 0's renderers and turns on
    /// child 1's, and hide=false does the reverse, so exactly one face shows.
    /// </summary>
    public void HideInteriorWalls(bool hide)
    {
        foreach (int wall in interiorWalls)
        {
            GameObject currentWall = wallObjects[wall];

            if (currentWall.transform.childCount > 1)
            {
                Renderer[] wallColors = currentWall.transform.GetChild(0).GetComponentsInChildren<Renderer>();
                Renderer[] wallColors2 = currentWall.transform.GetChild(1).GetComponentsInChildren<Renderer>();

                foreach (Renderer renderer in wallColors)
                {
                    renderer.enabled = !hide;
                }

                foreach (Renderer renderer in wallColors2)
                {
                    renderer.enabled = hide;
                }
            }
        }

        for (int i = 0; i < doorObjects.Count; ++i)
        {
            if (currentFloor == onFloor[i])
            {
                for (int j = 0; j < doorObjects[i].Count; ++j)
                {
                    if (doorObjects[i][j] != null)
                    {
                        // Doors get both the GameObject state and each child renderer's enabled
                        // flag. This overrides renderers that an earlier toggle may have turned
                        // off.
                        doorObjects[i][j].SetActive(!hide);
                        Renderer[] doorRenderers = doorObjects[i][j].GetComponentsInChildren<Renderer>();

                        foreach (Renderer renderer in doorRenderers)
                        {
                            renderer.enabled = !hide;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides everything in group 0 and returns whether the first "Roof" object was active
    /// before the change, or false if no name contains "Roof". Callers can pass that value back to
    /// restore the roof.
    /// </summary>
    public bool HideRoof(bool hide, bool screenshot = false)
    {
        bool prevVisibility = false;
        bool setPrevVisibility = false;

        //roof is on the first floor
        for (int i = 0; i < objects[0].Count; ++i)
        {
            for (int j = 0; j < objects[0][i].Count; ++j)
            {
                // The state is read before SetActive in the same pass, so it reflects the previous
                // visibility.
                if (!setPrevVisibility && objects[0][i][j].name.Contains("Roof"))
                {
                    prevVisibility = objects[0][i][j].activeSelf;
                    setPrevVisibility = true;
                }

                // In screenshot mode, showing sets everything active. Hiding in the Interior or
                // Interior_TopDown states leaves objects whose names contain Ground, Sidings,
                // Walkway or Driveway as they are, so the surroundings stay in the picture.
                if (screenshot)
                {
                    if (!hide)
                        objects[0][i][j].SetActive(!hide);
                    else
                    {
                        if (GameUIScript.S.CurrentUIState != GameUIScript.UIState.Interior && GameUIScript.S.CurrentUIState != GameUIScript.UIState.Interior_TopDown)
                            objects[0][i][j].SetActive(!hide);
                        else if(!objects[0][i][j].name.Contains("Ground") && !objects[0][i][j].name.Contains("Sidings") && !objects[0][i][j].name.Contains("Walkway") && !objects[0][i][j].name.Contains("Driveway"))
                            objects[0][i][j].SetActive(!hide);

                    }
                }
                else
                    objects[0][i][j].SetActive(!hide);
            }
        }

        return prevVisibility;
    }

    //Hide or show the roof
    public void HideRoof()
    {
        //roof is on the first floor
        for (int i = 0; i < objects[0].Count; ++i)
        {
            // Each object flips its own state, so mixed states stay mixed.
            for (int j = 0; j < objects[0][i].Count; ++j)
            {
                objects[0][i][j].SetActive(!objects[0][i][j].activeSelf);
            }
        }
    }

    //Hide or show the roof and nothing else
    public void HideRoofOnly(bool hide)
    {
        //roof is on the first floor
        for (int i = 0; i < objects[0].Count; ++i)
        {
            for (int j = 0; j < objects[0][i].Count; ++j)
            {
                // Only the first object whose name contains "Roof" is changed, and the return ends
                // both loops.
                if (objects[0][i][j].name.Contains("Roof"))
                {
                    objects[0][i][j].SetActive(!hide);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Deactivates the objects and floor tiles of every room marked inactive in isActive. The
    /// object loop starts at 1, so group 0 is never hidden here. The floor loop starts at 0, so
    /// floors[0] follows isActive[0].
    /// </summary>
    private void HideInactive()
    {
        for (int i = 1; i < objects.Count; ++ i)
        {
            if (isActive[i])
                continue;

            for (int j = 0; j < objects[i].Count; ++j)
            {
                for (int k = 0; k < objects[i][j].Count; ++k)
                {
                    if (objects[i][j][k] != null)
                    {
                        objects[i][j][k].SetActive(false);
                    }
                }
            }
        }

        for (int i = 0; i < floors.Count; ++i)
        {
            if (isActive[i])
                continue;

            foreach (GameObject floor in floors[i])
            {
                floor.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Removes rooms given by zero-based number, hence the +1 on every index. Their objects are
    /// destroyed, their floor tiles are deactivated, isActive is cleared, and the breakable wall
    /// mapped to the room is hidden.
    /// </summary>
    public void DisableRooms(List<int> rooms)
    {
        for (int i = 0; i < rooms.Count; ++i)
        {
            for (int j = 0; j < objects[rooms[i] + 1].Count; ++j)
            {
                for (int k = 0; k < objects[rooms[i] + 1][j].Count; ++k)
                {
                    if (objects[rooms[i] + 1][j][k] != null)
                    {
                        // Destroy is deferred to the end of the frame. After that, Unity's
                        // equality reports the stored references as null, so the null checks
                        // elsewhere skip them.
                        GameObject.Destroy(objects[rooms[i] + 1][j][k]);
                    }
                }
            }
        }

        for (int i = 0; i < rooms.Count; ++i)
        {
            foreach (GameObject floor in floors[rooms[i] + 1])
            {
                floor.SetActive(false);
            }

            isActive[rooms[i] + 1] = false;

            // Finds the breakable wall whose wallID matches the room's entry in breakableWalls.
            // When none matches, ?. skips the call.
            breakables.Find(x => x.wallID == breakableWalls[rooms[i] + 1])?.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Focuses the view on one room. exception 0 is the whole-house view. A room number hides or
    /// shows the other active rooms on the current floor while keeping the chosen room's walls and
    /// breakable wall visible. The previous and current viewed rooms are recorded, and a camera
    /// rotation reset is requested at the end.
    /// </summary>
    public void HideAllRooms(int exception, bool hide)
    {
        lastViewedRoom = currentViewedRoom;
        currentViewedRoom = exception;

        // viewedRoomWalls is refilled below only when exception > 0, so it stays empty for the
        // whole-house view.
        viewedRoomWalls.Clear();

        // Hiding first turns off group 0, which holds the roof.
        if (hide)
        {
            //roof is on the first floor
            for (int i = 0; i < objects[0].Count; ++i)
            {
                for (int j = 0; j < objects[0][i].Count; ++j)
                {
                    objects[0][i][j].SetActive(false);
                }
            }
        }

        if (exception == 0)
        {
            for (int i = 0; i < objects.Count; ++i)
            {
                for (int j = 0; j < objects[i].Count; ++j)
                {
                    for (int k = 0; k < objects[i][j].Count; ++k)
                    {
                        if (objects[i][j][k] != null)
                        {
                            // In the whole-house view, group 0 is turned back on even when hide is
                            // true, overriding the step above. Every other room follows !hide,
                            // whatever its isActive or floor.
                            if(i == 0)
                                objects[i][j][k].SetActive(true);
                            else
                                objects[i][j][k].SetActive(!hide);
                        }
                    }
                }
            }

            // Every door and its parent are made active in the whole-house view, regardless of
            // floor.
            foreach (List<GameObject> doorSet in doorObjects)
            {
                foreach (GameObject door in doorSet)
                {
                    if (door != null)
                    {
                        door.SetActive(true);
                        door.transform.parent.gameObject.SetActive(true);
                    }
                }
            }
            
        }
        else
        {
            // Rooms are skipped if they are the viewed room, inactive, or on another floor, so the
            // viewed room's objects keep their state.
            for (int i = 1; i < objects.Count; ++i)
            {
                if (i == exception || !isActive[i] || onFloor[i] != currentFloor)
                    continue;

                for (int j = 0; j < objects[i].Count; ++j)
                {
                    for (int k = 0; k < objects[i][j].Count; ++k)
                    {
                        if (objects[i][j][k] != null)
                        {
                            objects[i][j][k].SetActive(!hide);
                        }
                    }
                }
            }

            // Stairways in lowerStairways follow the other rooms.
            foreach (GameObject stairway in lowerStairways)
            {
                stairway.SetActive(!hide);
            }
        }

        foreach (GameObject wall in wallObjects)
        {
            // A wall's floor is its height divided by 3, rounded down. Example: y = 6.5 gives 2,
            // which is skipped while currentFloor is 1. Walls on lower floors are still processed.
            if (Mathf.FloorToInt(wall.transform.position.y/3)> currentFloor)
            {
                continue;
            }


            
            // In the whole-house view every wall at or below the current floor is deactivated,
            // whatever hide is.
            if (exception != 0)
            {
                wall.SetActive(!hide);
            }
            else
            {
                wall.SetActive(false);
            }

            // Only walls with two children get their faces set, with child 0 shown when not hiding
            // and child 1 shown when hiding.
            if (wall.transform.childCount < 2) continue;
            Renderer[] wallColors = wall.transform.GetChild(0).GetComponentsInChildren<Renderer>();
            Renderer[] wallColors2 = wall.transform.GetChild(1).GetComponentsInChildren<Renderer>();

            foreach (Renderer renderer in wallColors)
            {
                renderer.enabled = !hide;
            }

            foreach (Renderer renderer in wallColors2)
            {
                renderer.enabled = hide;
            }
        }

        // Floors use onFloor > currentFloor, so floors below the current one are set too. The
        // viewed room's floor is left as it is.
        for (int i = 0; i < floors.Count; ++i)
        {
            if (i == exception || !isActive[i] || onFloor[i] > currentFloor)
                continue;

            foreach (GameObject floor in floors[i])
            {
                floor.SetActive(!hide);

            }
        }

        // A breakable wall changes only when one of its connected rooms is active and on the
        // current floor. All others keep their state.
        foreach (BreakableWallMarker breakable in breakables)
        {
            bool show = false;

            foreach (int wall in breakable.connectedRooms)
            {
                if (isActive[wall] && onFloor[wall] == currentFloor)
                {
                    show = true;
                    break;
                }
            }

            if (show)
            {
                breakable.gameObject.SetActive(!hide);
            }
        }

        // The viewed room's own walls are made active exactly when the others are hidden. Each
        // two-child wall is recorded in viewedRoomWalls and shows child 0, the face child 1 would
        // otherwise replace.
        if (exception > 0)
        {
            for (int i = 0; i < wallAssignedToRoom[exception].Count; ++i)
            {
                GameObject viewWall = wallObjects[wallAssignedToRoom[exception][i]];
                viewWall.SetActive(hide);

                if (viewWall.transform.childCount > 1)
                {
                    viewedRoomWalls.Add(wallObjects[wallAssignedToRoom[exception][i]]);
                    Renderer[] viewWallRenderers = viewWall.transform.GetChild(0).GetComponentsInChildren<Renderer>();
                    Renderer[] wallColors2 = viewWall.transform.GetChild(1).GetComponentsInChildren<Renderer>();

                    foreach (Renderer renderer in viewWallRenderers)
                    {
                        renderer.enabled = true;
                    }

                    foreach (Renderer renderer in wallColors2)
                    {
                        renderer.enabled = false;
                    }
                }
            }

            // The breakable wall mapped to the viewed room is always shown, even if the loop above
            // left it hidden.
            BreakableWallMarker viewWall2 = breakables.Find(x => x.wallID == breakableWalls[exception]);

            if(viewWall2 != null)
                viewWall2.gameObject.SetActive(true);
        }
        
       
        // Clears the stored camera rotation and flags that it should be reset.
        lastGameCameraRot = Quaternion.identity;
        resetCameraRotation = true;
    }
}
