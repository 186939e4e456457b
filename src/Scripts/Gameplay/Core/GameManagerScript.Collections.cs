/*
 * Applies renovation collections (floor, wall and furniture looks) to rooms, animates each change
 * with a rim-glow fade, highlights a collection's renderers, and swaps rooms when a breakable wall
 * converts them. LoadCollections is the entry point. It decodes a packed collection number and
 * then does one of two things: it loads the collection and records it as the room's current
 * choice, or it first runs TransitionRenovation to glow the affected renderers up, which calls
 * LoadCollections again to load and then glow down. The Load*Collection helpers resolve metadata
 * or prefabs and pass materials to SwapMaterials, and ResetCollection reapplies the stored current
 * choice. Room-indexed arrays and highlightedRenderers are shared by all these methods;
 * linkedRooms is keyed by room minus one, and its values map back to rooms by adding one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class GameManagerScript :
    MonoBehaviour
{
    /// <summary>
    /// Reapplies the room's stored collection, material and color from the current* arrays,
    /// discarding any preview. Floors and walls are also reapplied to every room linked to this
    /// one. Furniture is reapplied only for the given set, and only when set is 0 or more. Warning
    /// icons are refreshed afterwards whatever the type.
    /// </summary>
    public void ResetCollection(int room, CollectionToolUIScript.CollectionType type, int set)
    {
        // -1 is treated as no room: the method returns before touching any state, warning icons
        // included.
        if (room == -1)
        {
            return;
        }
        if (type == CollectionToolUIScript.CollectionType.floors)
        {
            LoadFloorCollection(room, floorCollections[room][currentFloorCollectionSets[room]], currentFloorMatsID[room], currentFloorColorsID[room], false, true);
            // linkedRooms is keyed by room minus one and holds entries that map back to rooms by
            // adding one; e.g. room 4 reads key 3, and a stored 6 reloads room 7.
            if (linkedRooms.ContainsKey(room - 1))
            {
                foreach (int key in linkedRooms[room - 1])
                {
                    LoadFloorCollection(key + 1, floorCollections[key + 1][currentFloorCollectionSets[key + 1]], currentFloorMatsID[key + 1], currentFloorColorsID[key + 1], false, true);
                }
            }
        }
        else if (type == CollectionToolUIScript.CollectionType.walls)
        {
            LoadWallCollection(room, wallCollections[room][currentWallCollectionSets[room]], currentWallMatsID[room], currentWallColorsID[room], false, true);
            if (linkedRooms.ContainsKey(room - 1))
            {
                foreach (int key2 in linkedRooms[room - 1])
                {
                    LoadWallCollection(key2 + 1, wallCollections[key2 + 1][currentWallCollectionSets[key2 + 1]], currentWallMatsID[key2 + 1], currentWallColorsID[key2 + 1], false, true);
                }
            }
        }
        else if (type == CollectionToolUIScript.CollectionType.furniture && set > -1)
        {
            // The stored collection index is passed both as the collection to load and as the
            // collectionID tagged onto the new object; dilapidation stays at its default -1.
            LoadFurnitureCollection(room, set, props[room][set].Collections[currentFurnitureCollectionSets[room][set]], currentPropMatsID[room][set], currentPropColorsID[room][set], currentFurnitureCollectionSets[room][set], false);
        }
        ResetWarningIcons();
    }
    /// <summary>
    /// When a visiting consultation room is set (0 or more), moves the camera to that room's center
    /// and opens the selection UI for the consultation's type: 3 floors, 1 furniture, 2 walls. Any
    /// other type only moves the camera and sets the current room and set.
    /// </summary>
    public void DonationCollection()
    {
        if (ManagerScript.S.VisitingConsultRoom > -1)
        {
            // Room 0 keeps its roof; only rooms above 0 hide it.
            if (ManagerScript.S.VisitingConsultRoom > 0)
            {
                this.HideRoof(true, false);
            }
            Vector3 position = this.roomCenters[ManagerScript.S.VisitingConsultRoom].transform.position;
            // Keeps the camera height and places it 5 units below the room center on both x and z.
            Camera.main.transform.position = new Vector3(position.x - 5f, Camera.main.transform.position.y, position.z - 5f);
            // The UI room and set come from the consultation record, not from VisitingConsultRoom,
            // which only chose the camera target above.
            GameUIScript.S.CurrentRoom = ManagerScript.S.VisitingConsultation.Room;
            GameUIScript.S.CurrentSetType = ManagerScript.S.VisitingConsultation.Set;
            if (ManagerScript.S.VisitingConsultation.Type == 3)
            {
                GameUIScript.S.ShowFloorCollectionSelection(false, -1, -2, -1, -1, -1);
                return;
            }
            if (ManagerScript.S.VisitingConsultation.Type == 1)
            {
                GameUIScript.S.ShowFurnitureSelection(false, -1, -1, -2, -1, -1, -1);
                return;
            }
            if (ManagerScript.S.VisitingConsultation.Type == 2)
            {
                GameUIScript.S.ShowWallCollectionSelection(false, -1, -2, -1, -1, -1);
            }
        }
    }
    /// <summary>
    /// Coroutine that gathers the renderers a renovation affects and animates their _RimColor alpha
    /// from 0 to 1 (fadeOut false) or from 1 to 0 (fadeOut true). A fade-in ends by calling
    /// LoadCollections, which loads the renovation and starts the fade-out on the newly built
    /// objects. A fade-out ends by refreshing warning icons. material and color are not read here.
    /// </summary>
    private IEnumerator TransitionRenovation(RenovationInProgress renovation, int collection, int material, int color, bool fadeOut)
    {
        List<MeshRenderer> foundRenderers = new List<MeshRenderer>();
        // Type 3 is floors: each floor tile glows through its first child's MeshRenderer, gathered
        // for the room and for every linked room.
        if (renovation.Type == 3)
        {
            foreach (GameObject gameObject in floors[renovation.Room])
            {
                foundRenderers.Add(gameObject.transform.GetChild(0).GetComponent<MeshRenderer>());
            }
            List<int> list;
            // Linked rooms follow the same offset: key is room minus one, and each entry plus one
            // is a floors index.
            if (linkedRooms.TryGetValue(renovation.Room - 1, out list))
            {
                foreach (int index in list)
                {
                    foreach (GameObject gameObject2 in floors[index + 1])
                    {
                        foundRenderers.Add(gameObject2.transform.GetChild(0).GetComponent<MeshRenderer>());
                    }
                }
            }
        }
        else if (renovation.Type == 2)
        {
            // Walls are matched per face. Entry i of Wallpaper and wallpaperHalf belongs to the
            // room in ConnectedRooms[i], so only faces toward this room glow, and their Wall_Dirt
            // overlay is switched off.
            foreach (GameObject wall in wallObjects)
            {
                MeshRenderer[] wallpaper = wall.GetComponent<Wall>().Wallpaper;
                MeshRenderer[] wallpaperHalf = wall.GetComponent<Wall>().wallpaperHalf;
                for (int i = 0; i < wallpaper.Length; i++)
                {
                    if (wall.GetComponent<Wall>().ConnectedRooms[i] == renovation.Room)
                    {
                        foundRenderers.Add(wallpaper[i]);
                        Transform transform = wallpaper[i].transform.Find("Wall_Dirt");
                        if (transform != null)
                        {
                            transform.gameObject.SetActive(false);
                        }
                    }
                }
                for (int j = 0; j < wallpaperHalf.Length; j++)
                {
                    if (wall.GetComponent<Wall>().ConnectedRooms[j] == renovation.Room)
                    {
                        foundRenderers.Add(wallpaperHalf[j]);
                        Transform transform2 = wallpaperHalf[j].transform.Find("Wall_Dirt");
                        if (transform2 != null)
                        {
                            transform2.gameObject.SetActive(false);
                        }
                    }
                }
                wall.GetComponent<Wall>().Wallpaper = wallpaper;
                wall.GetComponent<Wall>().WallpaperHalf = wallpaperHalf;
            }
            List<int> list2;
            if (linkedRooms.TryGetValue(renovation.Room - 1, out list2))
            {
                // Each linked room repeats the same face scan over all walls, comparing against
                // the linked ID plus one.
                foreach (int linkedRoomManagerID in list2)
                {
                    foreach (GameObject gameObject3 in wallObjects)
                    {
                        MeshRenderer[] wallpaper2 = gameObject3.GetComponent<Wall>().Wallpaper;
                        MeshRenderer[] wallpaperHalf2 = gameObject3.GetComponent<Wall>().wallpaperHalf;
                        for (int k = 0; k < wallpaper2.Length; k++)
                        {
                            if (gameObject3.GetComponent<Wall>().ConnectedRooms[k] == linkedRoomManagerID + 1)
                            {
                                foundRenderers.Add(wallpaper2[k]);
                                Transform transform3 = wallpaper2[k].transform.Find("Wall_Dirt");
                                if (transform3 != null)
                                {
                                    transform3.gameObject.SetActive(false);
                                }
                            }
                        }
                        for (int l = 0; l < wallpaperHalf2.Length; l++)
                        {
                            if (gameObject3.GetComponent<Wall>().ConnectedRooms[l] == linkedRoomManagerID + 1)
                            {
                                foundRenderers.Add(wallpaperHalf2[l]);
                                Transform transform4 = wallpaperHalf2[l].transform.Find("Wall_Dirt");
                                if (transform4 != null)
                                {
                                    transform4.gameObject.SetActive(false);
                                }
                            }
                        }
                        gameObject3.GetComponent<Wall>().Wallpaper = wallpaper2;
                        gameObject3.GetComponent<Wall>().WallpaperHalf = wallpaperHalf2;
                    }
                }
            }
        }
        else if (renovation.Type == 1)
        {
            int room = renovation.Room;
            int set = renovation.Set;
            // If the set or collection index is out of range, the coroutine ends at once, with no
            // glow and, for a fade-in, no LoadCollections call.
            if (set >= props[room].Count || collection >= props[room][set].Collections.Count)
            {
                yield break;
            }
            MetaData metaData;
            // The furniture metadata decides how renderers are found: piecemeal furniture glows
            // only its active direct children, and other furniture glows its root and direct
            // children.
            ManagerScript.S.GetMetaData(props[room][set].Collections[collection].FurnitureIndex, out metaData);
            if (metaData.piecemeal)
            {
                // A piecemeal root without a RenovationMaterialRoot contributes no renderers, so
                // the glow loop below still runs its full length but changes nothing visible.
                RenovationMaterialRoot component = objects[room][set][0].GetComponent<RenovationMaterialRoot>();
                if (component != null)
                {
                    foreach (Transform transform5 in objects[room][set][0].transform)
                    {
                        // Inactive children are skipped, so hidden pieces do not glow.
                        if (transform5.gameObject.activeSelf)
                        {
                            foundRenderers.AddRange(new List<MeshRenderer>(transform5.GetComponentsInChildren<MeshRenderer>()));
                            MeshRenderer component2 = transform5.GetComponent<MeshRenderer>();
                            if (component2 != null)
                            {
                                foundRenderers.Add(component2);
                            }
                        }
                    }
                }
            }
            else
            {
                // Only the root and its direct children are checked; deeper descendants are not
                // gathered.
                GameObject gameObject4 = objects[room][set][0];
                if (gameObject4.GetComponent<MeshRenderer>() != null)
                {
                    foundRenderers.Add(gameObject4.GetComponent<MeshRenderer>());
                }
                for (int m = 0; m < objects[room][set][0].transform.childCount; m++)
                {
                    GameObject gameObject5 = objects[room][set][0].transform.GetChild(m).gameObject;
                    if (gameObject5.GetComponent<MeshRenderer>() != null)
                    {
                        foundRenderers.Add(gameObject5.GetComponent<MeshRenderer>());
                    }
                }
            }
        }
        // Lerp clamps t to 0..1, so each frame adds 1.5 × deltaTime and the fade lasts about two
        // thirds of a second. At 60 fps that is about 0.025 per frame, reaching 1 after roughly 40
        // frames.
        float glowMagnitude = 0f;
        while (glowMagnitude < 1f)
        {
            glowMagnitude = Mathf.Lerp(0f, 1f, glowMagnitude + Time.deltaTime * 1.5f);
            if (glowMagnitude > 1f)
            {
                glowMagnitude = 1f;
            }
            // Reading .material gives each renderer its own material instance, so only these
            // renderers change. Destroyed renderers compare equal to null in Unity and are
            // skipped.
            if (!fadeOut)
            {
                foreach (MeshRenderer meshRenderer in foundRenderers)
                {
                    if (!(meshRenderer == null))
                    {
                        meshRenderer.material.SetColor("_RimColor", new Color(1f, 1f, 1f, glowMagnitude));
                    }
                }
            }
            else
            {
                foreach (MeshRenderer meshRenderer2 in foundRenderers)
                {
                    if (!(meshRenderer2 == null))
                    {
                        meshRenderer2.material.SetColor("_RimColor", new Color(1f, 1f, 1f, 1f - glowMagnitude));
                    }
                }
            }
            // Waits one frame between glow steps.
            yield return null;
        }
        // At full glow the collection is committed, and that call starts the matching fade-out.
        if (!fadeOut)
        {
            this.LoadCollections(renovation, false, false);
        }
        else
        {
            this.ResetWarningIcons();
        }
    }
    /// <summary>
    /// Swaps one room for another across a breakable wall (converting true) or reverts that swap
    /// (false). roomIDs and convertRoomIDs are parallel lists. For each pair, the source room's
    /// current collection, material and color are recorded before its furniture is destroyed. The
    /// target room's furniture is then loaded, reusing those records when they fit. The breakable
    /// wall object is replaced once per call, isActive flags move from source to target, and walls
    /// of the target that pointed at the source are repointed.
    /// </summary>
    public void ConvertRoom(List<int> roomIDs, List<int> convertRoomIDs, int breakableWallID, bool converting)
    {
        bool flag = false;
        // value carries the ID of the wall object being destroyed. It is filed in
        // breakableWallToID so the opposite call can rebuild that wall.
        string value = string.Empty;
        GameObject breakableWall = this.wallObjects[breakableWallID];
        int convertedRoom = -1;
        // convertedRoom starts as the first target that is 0 or more, so the wall repointing below
        // has a target even for pairs whose own target is negative; it stays -1 if every target is
        // negative.
        for (int i = 0; i < convertRoomIDs.Count; i++)
        {
            if (convertRoomIDs[i] > -1)
            {
                convertedRoom = convertRoomIDs[i];
                break;
            }
        }
        for (int j = 0; j < roomIDs.Count; j++)
        {
            List<int> list = new List<int>();
            List<int> list2 = new List<int>();
            List<int> list3 = new List<int>();
            int num = roomIDs[j];
            // num is the room whose furniture is torn down. When converting, values below -1
            // become -value-1 (-3 → 2) and others stay (2 → 2). When reverting, values below -1
            // become -value (-3 → 3) and others gain one (2 → 3, -1 → 0).
            if (converting)
            {
                if (roomIDs[j] < -1)
                {
                    num = -roomIDs[j] - 1;
                }
            }
            else if (roomIDs[j] < -1)
            {
                num = -roomIDs[j];
            }
            else
            {
                num++;
            }
            // num is -1 only when converting with roomIDs[j] equal to -1; no furniture is removed
            // then.
            if (num > -1)
            {
                for (int k = 0; k < this.objects[num].Count; k++)
                {
                    // One entry is recorded per object, not per set, so list, list2 and list3 line
                    // up with the set index m below only when each set holds one object.
                    for (int l = 0; l < this.objects[num][k].Count; l++)
                    {
                        list.Add(this.currentFurnitureCollectionSets[num][k]);
                        list2.Add(this.currentPropMatsID[num][k]);
                        list3.Add(this.currentPropColorsID[num][k]);
                        UnityEngine.Object.Destroy(this.objects[num][k][l]);
                    }
                }
            }
            // Targets are stored without the room offset: the index used by props, objects and
            // isActive is convertRoomIDs[j] + 1.
            if (convertRoomIDs[j] > -1)
            {
                convertedRoom = convertRoomIDs[j];
                for (int m = 0; m < this.currentTemplate.Rooms[convertRoomIDs[j] + 1].Props.Count; m++)
                {
                    // Reverting restores the target room's own stored collections through
                    // ResetCollection.
                    if (!converting)
                    {
                        ResetCollection(convertRoomIDs[j] + 1, CollectionToolUIScript.CollectionType.furniture, m);
                    }
                    else if (this.currentTemplate.Rooms[convertRoomIDs[j] + 1].Props.Count <= list.Count && list.Count > 0)
                    {
                        if (this.props[convertRoomIDs[j] + 1][m].Collections.Count > 0 && list[m] < this.props[convertRoomIDs[j] + 1][m].Collections.Count)
                        {
                            this.LoadFurnitureCollection(convertRoomIDs[j] + 1, m, this.props[convertRoomIDs[j] + 1][m].Collections[list[m]], list2[m], list3[m], list[m], false, -1);
                        }
                        else
                        {
                            this.LoadFurnitureCollection(convertRoomIDs[j] + 1, m, this.props[convertRoomIDs[j] + 1][m].Collections[0], 0, 0, 0, false, -1);
                        }
                    }
                    else
                    {
                        this.LoadFurnitureCollection(convertRoomIDs[j] + 1, m, this.props[convertRoomIDs[j] + 1][m].Collections[0], 0, 0, 0, false, -1);
                    }
                }
            }
            if (converting)
            {
                // The wall swap happens only for the first pair; flag blocks it for the rest of
                // the loop.
                if (!flag)
                {
                    // The replacement is the prefab named by breakableWallToID for the source
                    // room, placed in the broken wall's stored slot. Stored locations keep height
                    // in z, so x, z, y is rearranged into world x, y, z.
                    int wall_index = this.wallObjects.FindIndex((GameObject x) => x == breakableWall);
                    GameObject go = null;
                    ManagerScript.S.GetWalls(this.breakableWallToID[roomIDs[j]], out go);
                    GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(go);
                    gameObject.transform.position = new Vector3(this.wallLocations[wall_index].x, this.wallLocations[wall_index].z, this.wallLocations[wall_index].y);
                    gameObject.transform.rotation = this.wallRotations[wall_index];
                    gameObject.GetComponent<RenovationType>().RoomSetCollection = new Vector2((float)roomIDs[j], -1f);
                    gameObject.GetComponent<Wall>().ConnectedRooms = breakableWall.GetComponent<Wall>().ConnectedRooms;
                    // The broken wall's four ConnectedRooms entries are copied into a new array,
                    // so a later revert can give them to the rebuilt wall.
                    this.lastBreakableWallConnectedRooms = new int[4];
                    for (int n = 0; n < 4; n++)
                    {
                        this.lastBreakableWallConnectedRooms[n] = breakableWall.GetComponent<Wall>().ConnectedRooms[n];
                    }
                    value = breakableWall.GetComponent<RenovationType>().ID;
                    UnityEngine.Object.Destroy(breakableWall);
                    this.wallObjects[wall_index] = gameObject;
                    this.wallID[wall_index] = this.breakableWallToID[roomIDs[j]];
                    flag = true;
                }
                // The destroyed wall's ID is filed under the source room, where a negative value
                // decodes as -value-1, and the source is marked inactive. A negative target is
                // activated at -value and a non-negative one at value + 1.
                if (roomIDs[j] < 0)
                {
                    this.breakableWallToID[-roomIDs[j] - 1] = value;
                    this.isActive[-roomIDs[j] - 1] = false;
                    if (convertRoomIDs[j] < 0)
                    {
                        this.isActive[-convertRoomIDs[j]] = true;
                    }
                    else
                    {
                        this.isActive[convertRoomIDs[j] + 1] = true;
                    }
                }
                else
                {
                    this.breakableWallToID[roomIDs[j]] = value;
                    this.isActive[roomIDs[j]] = false;
                    if (convertRoomIDs[j] < 0)
                    {
                        this.isActive[-convertRoomIDs[j]] = true;
                    }
                    else
                    {
                        this.isActive[convertRoomIDs[j] + 1] = true;
                    }
                }
            }
            else
            {
                if (!flag)
                {
                    int new_index2 = this.wallObjects.FindIndex((GameObject x) => x == breakableWall);
                    GameObject original = null;
                    // Reverting rebuilds the wall from the ID filed under the target room during
                    // conversion, and restores the connected rooms saved then.
                    ManagerScript.S.GetWalls(this.breakableWallToID[convertRoomIDs[j] + 1], out original);
                    GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(original);
                    gameObject2.transform.position = new Vector3(this.wallLocations[new_index2].x, this.wallLocations[new_index2].z, this.wallLocations[new_index2].y);
                    gameObject2.transform.rotation = this.wallRotations[new_index2];
                    gameObject2.GetComponent<RenovationType>().RoomSetCollection = new Vector2((float)(convertRoomIDs[j] + 1), -1f);
                    gameObject2.GetComponent<Wall>().ConnectedRooms = this.lastBreakableWallConnectedRooms;
                    value = breakableWall.GetComponent<RenovationType>().ID;
                    UnityEngine.Object.Destroy(breakableWall);
                    this.wallObjects[new_index2] = gameObject2;
                    this.wallID[new_index2] = this.breakableWallToID[convertRoomIDs[j] + 1];
                    flag = true;
                }
                // The removed wall's ID is filed back under the target room, ready for the next
                // conversion. The source is deactivated and the target activated using the same
                // sign decoding as above.
                if (convertRoomIDs[j] < 0)
                {
                    this.breakableWallToID[-convertRoomIDs[j]] = value;
                    this.isActive[-roomIDs[j]] = false;
                    this.isActive[-convertRoomIDs[j]] = true;
                }
                else
                {
                    this.breakableWallToID[convertRoomIDs[j] + 1] = value;
                    if (roomIDs[j] < 0)
                    {
                        this.isActive[-roomIDs[j]] = false;
                    }
                    else
                    {
                        this.isActive[roomIDs[j] + 1] = false;
                    }
                    this.isActive[convertRoomIDs[j] + 1] = true;
                }
            }
            // Walls assigned to the converted room that still list num are repointed to it; e.g.
            // convertedRoom 4 rewrites those entries to 5. With convertedRoom -1, this reads the
            // wall list at index 0.
            for (int num2 = 0; num2 < this.wallAssignedToRoom[convertedRoom + 1].Count; num2++)
            {
                Wall component = this.wallObjects[this.wallAssignedToRoom[convertedRoom + 1][num2]].GetComponent<Wall>();
                for (int num3 = 0; num3 < component.ConnectedRooms.Length; num3++)
                {
                    if (component.ConnectedRooms[num3] == num)
                    {
                        component.ConnectedRooms[num3] = convertedRoom + 1;
                    }
                }
            }
        }
        // Afterwards the view moves to the room that the viewed room's type can convert into,
        // found by matching the first two targets; if neither matches, the last viewed room is
        // shown again. The lambda can read convertRoomIDs[0] and [1], so both are expected to
        // exist.
        if (roomIDs.Count > 0 && this.currentViewedRoom > 0)
        {
            List<int> canConvertToRoomID = this.currentTemplate.RoomTypes[this.currentViewedRoom - 1].CanConvertToRoomID;
            int num4 = canConvertToRoomID.FindIndex((int x) => x == convertRoomIDs[0] || x == convertRoomIDs[1]);
            if (num4 > -1)
            {
                this.HideAllRooms(canConvertToRoomID[num4] + 1, true);
                return;
            }
            this.HideAllRooms(this.lastViewedRoom, true);
        }
    }
    /// <summary>
    /// Hides the breakable-wall marker for breakableWallID and rewrites every wall's ConnectedRooms
    /// through the convertedRooms pairs. It then hides the children of the source rooms' managers
    /// and shows those of the targets.
    /// </summary>
    public void ConvertWallFloor(List<int> roomIDs, List<int> convertRoomIDs, int breakableWallID)
    {
        GameObject gameObject = this.breakables.Find((BreakableWallMarker x) => x.wallID == breakableWallID).gameObject;
        gameObject.SetActive(false);
        for (int num = 0; num < this.wallObjects.Count; num++)
        {
            Wall component = this.wallObjects[num].GetComponent<Wall>();
            for (int num2 = 0; num2 < 4; num2++)
            {
                int temp = component.ConnectedRooms[num2];
                // convertedRooms maps an old room (x) to a target (y). A target of 0 or more
                // becomes y + 1 and a negative one becomes -y, e.g. (3, 5) → 6 and (3, -4) → 4.
                // The first four ConnectedRooms slots are checked, so every wall needs at least
                // four.
                int result = this.convertedRooms.FindIndex((Vector2 x) => (int)x.x == temp);
                if (result > -1)
                {
                    if ((int)this.convertedRooms[result].y >= 0)
                    {
                        component.ConnectedRooms[num2] = (int)this.convertedRooms[result].y + 1;
                    }
                    else
                    {
                        component.ConnectedRooms[num2] = (int)(-this.convertedRooms[result].y);
                    }
                }
            }
        }
        // roomIDs are offset by one from roomManagers: IDs of 0 or below are skipped, and room 3
        // hides the children of roomManagers[2].
        foreach (int num3 in roomIDs)
        {
            if (num3 - 1 <= -1)
            {
                continue;
            }
            for (int num4 = 0; num4 < this.roomManagers[num3 - 1].transform.childCount; num4++)
            {
                this.roomManagers[num3 - 1].transform.GetChild(num4).gameObject.SetActive(false);
            }
        }
        // convertRoomIDs index roomManagers directly; negative targets are skipped.
        foreach (int num5 in convertRoomIDs)
        {
            if (num5 <= -1)
            {
                continue;
            }
            for (int num6 = 0; num6 < this.roomManagers[num5].transform.childCount; num6++)
            {
                this.roomManagers[num5].transform.GetChild(num6).gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Entry point for applying a renovation. It clears any highlight, then decodes
    /// renovation.Collection. With transition false it loads the collection at once; a non-preview
    /// load also stores it as the room's current choice and starts the glow fade-out. With
    /// transition true it only starts the fade-in coroutine, which calls back here with transition
    /// false when the glow peaks.
    /// </summary>
    public void LoadCollections(RenovationInProgress renovation, bool preview, bool transition = false)
    {
        foreach (Renderer renderer in this.highlightedRenderers)
        {
            if (renderer != null)
            {
                renderer.material.SetColor("_RimColor", new Color(0f, 0f, 1f, 0f));
            }
        }
        this.highlightedRenderers.Clear();
        // Stopping by name matches the string-started ShowHighlighted in HighlightCollection.
        base.StopCoroutine("ShowHighlighted");
        int num = renovation.Collection;
        int num2 = 0;
        int num3 = 0;
        // Collection packs collection × 10000 + material × 100 + color. 20307 gives collection 2,
        // material 3, color 7, and 305 gives 0, 3, 5. Values under 100 are only a color, so 7
        // gives 0, 0, 7.
        if (renovation.Collection >= 10000)
        {
            num = Mathf.FloorToInt((float)renovation.Collection / 10000f);
            num2 = Mathf.FloorToInt(((float)renovation.Collection - (float)(num * 10000)) / 100f);
            num3 = renovation.Collection - (num * 10000 + num2 * 100);
        }
        else if (renovation.Collection >= 100)
        {
            num = 0;
            num2 = Mathf.FloorToInt((float)renovation.Collection / 100f);
            num3 = renovation.Collection - num2 * 100;
        }
        else
        {
            num2 = 0;
            num3 = num;
            num = 0;
        }
        if (!transition)
        {
            // Type codes are 3 floors, 2 walls, 1 furniture. Floor and wall loads apply to linked
            // rooms, and all three pass dilapidation 0.
            if (renovation.Type == 3)
            {
                this.LoadFloorCollection(renovation.Room, this.floorCollections[renovation.Room][num], num2, num3, preview, true, 0);
                // Only a committed load updates the stored choice and clears the dilapidation
                // flag. Previews leave them alone, so ResetCollection can bring them back.
                if (!preview)
                {
                    this.currentFloorCollectionSets[renovation.Room] = num;
                    this.currentFloorDilapidation[renovation.Room] = false;
                    this.currentFloorMatsID[renovation.Room] = num2;
                    this.currentFloorColorsID[renovation.Room] = num3;
                }
            }
            else if (renovation.Type == 2)
            {
                this.LoadWallCollection(renovation.Room, this.wallCollections[renovation.Room][num], num2, num3, preview, true, 0);
                if (!preview)
                {
                    this.currentWallCollectionSets[renovation.Room] = num;
                    this.currentWallDilapidation[renovation.Room] = false;
                    this.currentWallMatsID[renovation.Room] = num2;
                    this.currentWallColorsID[renovation.Room] = num3;
                }
            }
            else if (renovation.Type == 1)
            {
                this.LoadFurnitureCollection(renovation.Room, renovation.Set, this.props[renovation.Room][renovation.Set].Collections[num], num2, num3, num, preview, 0);
                if (!preview)
                {
                    this.currentFurnitureCollectionSets[renovation.Room][renovation.Set] = num;
                    this.currentPropDilapidation[renovation.Room][renovation.Set] = false;
                    this.currentPropMatsID[renovation.Room][renovation.Set] = num2;
                    this.currentPropColorsID[renovation.Room][renovation.Set] = num3;
                }
            }
            // A committed load fades the glow back out over the newly loaded renderers; previews
            // end here with no transition.
            if (!preview)
            {
                base.StartCoroutine(this.TransitionRenovation(renovation, num, num2, num3, true));
                return;
            }
        }
        else
        {
            base.StartCoroutine(this.TransitionRenovation(renovation, num, num2, num3, false));
        }
    }
    /// <summary>
    /// Replaces everything in one furniture set with the collection's single prefab. Old objects
    /// are destroyed and the object, location and ID lists are cleared. If the collection names a
    /// furniture index, the prefab is then spawned, tagged with room, set and collectionID, and
    /// given its material and color through SwapMaterials. An empty index leaves the set empty.
    /// </summary>
    private void LoadFurnitureCollection(int room, int set, FurnitureCollection collection, int material, int color, int collectionID, bool preview = false, int dilapidation = -1)
    {
        this.objectID[room][set].Clear();
        bool flag = false;
        for (int i = 0; i < this.objects[room][set].Count; i++)
        {
            // Destroy takes effect at the end of the frame, but the list is cleared right after,
            // so the old objects are no longer reachable through objects.
            UnityEngine.Object.Destroy(this.objects[room][set][i]);
        }
        this.objects[room][set].Clear();
        this.objectLocations[room][set].Clear();
        if (collection.FurnitureIndex != string.Empty)
        {
            this.objectLocations[room][set].Add(collection.FurnitureLocation);
            this.objectID[room][set].Add(collection.FurnitureIndex);
            GameObject go = null;
            ManagerScript.S.GetFurnitures(collection.FurnitureIndex, out go);
            GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(go);
            // Stored locations keep height in z, so x, z, y is rearranged into world x, y, z.
            gameObject.transform.position = new Vector3(collection.FurnitureLocation.x, collection.FurnitureLocation.z, collection.FurnitureLocation.y);
            gameObject.transform.rotation = collection.FurnitureRotation;
            gameObject.GetComponent<RenovationType>().RoomSetCollection = new Vector3((float)room, (float)set, (float)collectionID);
            this.objects[room][set].Add(gameObject);
            // When the prefab's requiredUnlockedID contains this ID, the room's doorObjects list
            // is rebuilt from the new object: the root if it has a collider, otherwise each direct
            // child that has one.
            flag = gameObject.GetComponent<RenovationType>().requiredUnlockedID.Contains("CAR03");
            if (flag)
            {
                this.doorObjects[room].Clear();
                if (gameObject.GetComponent<Collider>() != null)
                {
                    Debug.Log(gameObject.name);
                    this.doorObjects[room].Add(gameObject);
                }
                else
                {
                    for (int j = 0; j < gameObject.transform.childCount; j++)
                    {
                        if (gameObject.transform.GetChild(j).GetComponent<Collider>() != null)
                        {
                            this.doorObjects[room].Add(gameObject.transform.GetChild(j).gameObject);
                        }
                    }
                }
            }
            // Piecemeal prefabs go through EnablePiecemeal for the chosen material before
            // materials are swapped.
            if (gameObject.GetComponent<RenovationType>().piecemeal)
            {
                this.EnablePiecemeal(material, room, set);
            }
            // Furniture passes a default MetaDataType and an empty index, while walls and floors
            // pass their resolved metadata.
            this.SwapMaterials(default(MetaDataType), CollectionToolUIScript.CollectionType.furniture, string.Empty, material, room, set, color, false, true, dilapidation);
            // In the room view states, furniture spawned for a room other than the one shown is
            // hidden at once.
            if (GameUIScript.S.CurrentUIState == GameUIScript.UIState.Room || GameUIScript.S.CurrentUIState == GameUIScript.UIState.Room_Inner)
            {
                if (room != GameUIScript.S.CurrentRoom)
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Resolves the structure's metadata and its metadata type, then passes the material and color
    /// to SwapMaterials for walls. An empty StructureIndex does nothing, and the ref counter filled
    /// by GetMetaDataType is not used afterwards.
    /// </summary>
    private void LoadWallCollection(int room, StructureCollection collection, int material, int color, bool preview, bool applyToLinkedRoom, int dilapidated = -1)
    {
        if (collection.StructureIndex != string.Empty)
        {
            int num = 0;
            MetaData metaData;
            ManagerScript.S.GetMetaData(collection.StructureIndex, out metaData);
            MetaDataType metaDataType;
            ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out metaDataType, 0, metaData.size, ref num);
            this.SwapMaterials(metaDataType, CollectionToolUIScript.CollectionType.walls, collection.StructureIndex, material, room, -1, color, preview, applyToLinkedRoom, dilapidated);
        }
    }
    /// <summary>
    /// Works like LoadWallCollection, but applies the material and color to floors.
    /// </summary>
    private void LoadFloorCollection(int room, StructureCollection collection, int material, int color, bool preview, bool applyToLinkedRooms, int dilapidated = -1)
    {
        if (collection.StructureIndex != string.Empty)
        {
            int num = 0;
            MetaData metaData;
            ManagerScript.S.GetMetaData(collection.StructureIndex, out metaData);
            MetaDataType metaDataType;
            ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out metaDataType, 0, metaData.size, ref num);
            this.SwapMaterials(metaDataType, CollectionToolUIScript.CollectionType.floors, collection.StructureIndex, material, room, -1, color, preview, applyToLinkedRooms, dilapidated);
        }
    }
    /// <summary>
    /// Clears the previous highlight. When highlight is true, it gathers one collection's renderers
    /// into highlightedRenderers, records it as both the last-highlighted and current selection,
    /// and starts ShowHighlighted. Returns a focus object: the furniture's Anchor child, the room's
    /// first floor tile for walls, or the room center for floors; null when only clearing.
    /// </summary>
    public GameObject HighlightCollection(CollectionToolUIScript.CollectionType type, int room, int set, bool highlight)
    {
        GameObject gameObject = null;
        foreach (Renderer renderer in this.highlightedRenderers)
        {
            if (renderer != null)
            {
                // Rim alpha 0 turns the glow off.
                renderer.material.SetColor("_RimColor", new Color(0f, 0f, 1f, 0f));
            }
        }
        this.highlightedRenderers.Clear();
        if (!highlight)
        {
            base.StopCoroutine("ShowHighlighted");
            return gameObject;
        }
        GameUIScript.S.lastHighlightedRoom = room;
        GameUIScript.S.lastHighlightedCollectionType = type;
        GameUIScript.S.lastHighlightedSet = set;
        this.currentCollectionType = type;
        this.currentCollectionRoom = room;
        this.currentSetType = set;
        if (type == CollectionToolUIScript.CollectionType.furniture)
        {
            // The anchor is looked up on the set's first object, so the set must hold at least one
            // object.
            gameObject = this.objects[room][set][0].transform.Find("Anchor").gameObject;
            for (int i = 0; i < this.objects[room][set].Count; i++)
            {
                MeshRenderer[] componentsInChildren = this.objects[room][set][i].GetComponentsInChildren<MeshRenderer>();
                if (componentsInChildren.Length > 0)
                {
                    foreach (MeshRenderer item in componentsInChildren)
                    {
                        this.highlightedRenderers.Add(item);
                    }
                }
            }
        }
        else if (type == CollectionToolUIScript.CollectionType.walls)
        {
            gameObject = this.floors[room][0];
            foreach (GameObject gameObject2 in this.wallObjects)
            {
                // Only full Wallpaper faces toward the room are highlighted; wallpaperHalf
                // renderers are left out.
                for (int k = 0; k < gameObject2.GetComponent<Wall>().Wallpaper.Length; k++)
                {
                    if (gameObject2.GetComponent<Wall>().ConnectedRooms[k] == room)
                    {
                        this.highlightedRenderers.Add(gameObject2.GetComponent<Wall>().Wallpaper[k]);
                    }
                }
            }
        }
        else if (type == CollectionToolUIScript.CollectionType.floors)
        {
            gameObject = this.roomCenters[room];
            for (int l = 0; l < this.floors[room].Count; l++)
            {
                MeshRenderer component = this.floors[room][l].transform.GetChild(0).GetComponent<MeshRenderer>();
                if (component != null)
                {
                    this.highlightedRenderers.Add(component);
                }
            }
        }
        // Started by name so that LoadCollections and the clearing path above can stop it by name.
        base.StartCoroutine("ShowHighlighted");
        return gameObject;
    }
}
