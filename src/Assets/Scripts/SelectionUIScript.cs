/*
 * Fills a horizontal UI list with one button per catalog entry for the current selection mode:
 * floor tiles, furniture, walls, breakable walls, wall or floor materials, or rooms. Each Setup
 * method records its mode, and usually the room, in shared fields. It then destroys the existing
 * buttons, filters and sorts the catalog keys, instantiates a prefab button for each key that
 * passes, and widens the list by 150 units per button. Reset replays the last recorded Setup call
 * so the list can be rebuilt after the filters change, while Selected clears those fields so a
 * later Reset rebuilds nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SelectionUIScript : MonoBehaviour
{
    /// <summary>
    /// Records which Setup method last filled the list so Reset can call it again; windows and
    /// doors have no Setup method here, so Reset leaves the list alone in those modes.
    /// </summary>
    private enum SelectionType
    {
        none,
        floorTile,
        furniture,
        walls,
        rooms,
        windows,
        doors,
        breakable,
        wallpaper,
        flooring
    };

    /// <summary>
    /// The container the buttons are parented to; after each rebuild its width is set to count *
    /// 150.
    /// </summary>
    private RectTransform selectionList;
    private SelectionUIScript.SelectionType selectionType = SelectionUIScript.SelectionType.none;
    /// <summary>
    /// -2 means no room is recorded; the room-bound branches of Reset only rebuild when roomID is
    /// above it, while SetupWalls passes -1 to its buttons.
    /// </summary>
    private int roomID = -2;
    private Room currentRoom;

    void Start()
    {
        // Expects the first child of this object to hold the RectTransform for the buttons; every
        // Setup method relies on this, so they must run after Start.
        this.selectionList = transform.GetChild(0).GetComponent<RectTransform>();
    }

    /// <summary>
    /// Rebuilds from the stored mode and room with the current filters. Example: after
    /// SetupWallCollection(3), Reset calls SetupWallCollection(3) again; after Selected, the mode
    /// is none and nothing happens.
    /// </summary>
    public void Reset()
    {
        // The floor-tile branch also needs the stored Room object, because those buttons are set
        // up with it.
        if (selectionType == SelectionUIScript.SelectionType.floorTile && this.currentRoom != null && this.roomID > -2)
        {
            this.SetupFloorTiles(this.currentRoom, this.roomID);
        }
        else if (selectionType == SelectionUIScript.SelectionType.furniture)
        {
            this.SetupFurniture(this.roomID);
        }
        else if (selectionType == SelectionUIScript.SelectionType.walls)
        {
            this.SetupWalls();
        }
        else if (selectionType == SelectionUIScript.SelectionType.rooms)
        {
            this.SetupRooms();
        }
        else if (selectionType == SelectionUIScript.SelectionType.breakable && this.roomID > -2)
        {
            this.SetupBreakableWall(this.roomID);
        }
        else if (selectionType == SelectionUIScript.SelectionType.wallpaper && this.roomID > -2)
        {
            this.SetupWallCollection(this.roomID);
        }
        else if (selectionType == SelectionUIScript.SelectionType.flooring && this.roomID > -2)
        {
            this.SetupFloorCollection(this.roomID);
        }
    }

    /// <summary>
    /// Clears the mode and room so that Reset does nothing until another Setup call records new
    /// state.
    /// </summary>
    public void Selected()
    {
        selectionType = SelectionUIScript.SelectionType.none;
        this.roomID = -2;
        this.currentRoom = null;
    }

    public void SetupFloorTiles(Room room, int roomID)
    {
        int count = 0;

        selectionType = SelectionUIScript.SelectionType.floorTile;
        this.currentRoom = room;
        this.roomID = roomID;

        // Floor-tile keys are not pre-filtered here; instead, the name filter is tested against
        // each prefab's GameObject name, case-sensitively and without lowercasing.
        Dictionary<string, int> floorTiles = ManagerScript.S.FloorTiles;
        List<string> keys = new List<string>(floorTiles.Keys);
        keys.Sort();

        // Unity defers Destroy until the end of the current update loop, so the old buttons still
        // exist while new ones are added, but they are gone before rendering.
        foreach (Transform child in this.selectionList.transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        // The filter value "NONE" leaves the list empty, which gives it a width of 0.
        if (GridSystemScript.S.NameFilter != "NONE")
        {
            foreach (string key in keys)
            {
                GameObject go;
                ManagerScript.S.GetFloorTiles(key, out go);

                // An empty NameFilter matches every name, since Contains with an empty string is
                // true.
                if (go.name.Contains(GridSystemScript.S.NameFilter))
                {
                    // An empty IDFilter turns ID filtering off; otherwise the prefab's
                    // RenovationType.ID must contain it, so each floor-tile prefab here needs that
                    // component.
                    if (GridSystemScript.S.IDFilter == string.Empty || go.GetComponent<RenovationType>().ID.Contains(GridSystemScript.S.IDFilter))
                    {
                        count++;
                        GameObject selection = (GameObject)GameObject.Instantiate(Resources.Load("UI/SelectionButton"), Vector3.zero, Quaternion.identity);
                        selection.transform.GetComponent<SelectionButtonScript>().Setup(go, key, room, roomID);
                        selection.transform.SetParent(this.selectionList.transform, false);
                    }
                }
            }
        }


        // Example: 4 matching tiles give a list of 600 by 150.
        this.selectionList.sizeDelta = new Vector2(count * 150, 150);
    }


    public void SetupFurniture(int roomID)
    {
        int count = 0;

        selectionType = SelectionUIScript.SelectionType.furniture;

        Dictionary<string, int> furnitures = ManagerScript.S.Furniture;
        List<string> keys = new List<string>(furnitures.Keys);

        // Keys are matched against the lowercased filter. Example: the filter "Sofa" keeps keys
        // containing "sofa". The value "NONE" becomes "none" at this step, but the whole list is
        // then skipped below.
        if (GridSystemScript.S.NameFilter != string.Empty)
        {
            keys = keys.FindAll(x => x.Contains(GridSystemScript.S.NameFilter.ToLower()));
        }
        keys.Sort();

        foreach (Transform child in this.selectionList.transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        // Furniture ignores IDFilter; only the name filter applies.
        if (GridSystemScript.S.NameFilter != "NONE")
        {
            foreach (string key in keys)
            {
                GameObject go;
                ManagerScript.S.GetFurnitures(key, out go);

                count++;
                GameObject selection = (GameObject)GameObject.Instantiate(Resources.Load("UI/SelectionButton"), Vector3.zero, Quaternion.identity);
                // The true flag and CollectionType.none set furniture buttons apart from the wall
                // and material buttons built by the other methods.
                selection.transform.GetComponent<SelectionButtonScript>().Setup(go, true, key, roomID, CollectionToolUIScript.CollectionType.none);
                selection.transform.SetParent(this.selectionList.transform, false);
            }
        }
        this.selectionList.sizeDelta = new Vector2(count * 150, 150);
    }

    public void SetupWalls()
    {
        int count = 0;

        selectionType = SelectionUIScript.SelectionType.walls;

        Dictionary<string, int> walls = ManagerScript.S.Walls;
        List<string> keys = new List<string>(walls.Keys);

        if (GridSystemScript.S.NameFilter != string.Empty)
        {
           keys = keys.FindAll(x => x.Contains(GridSystemScript.S.NameFilter.ToLower()));
        }
        keys.Sort();

        foreach (Transform child in this.selectionList.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        if (GridSystemScript.S.NameFilter != "NONE")
        {
            foreach (string key in keys)
            {
                GameObject go;
                ManagerScript.S.GetWalls(key, out go);

                if (GridSystemScript.S.IDFilter == string.Empty || go.GetComponent<RenovationType>().ID.Contains(GridSystemScript.S.IDFilter))
                {
                    count++;
                    GameObject selection = (GameObject)GameObject.Instantiate(Resources.Load("UI/SelectionButton"), Vector3.zero, Quaternion.identity);
                    // Walls are not tied to a room in this mode, so -1 is passed as the room.
                    selection.transform.GetComponent<SelectionButtonScript>().Setup(go, false, key, -1, CollectionToolUIScript.CollectionType.none);
                    selection.transform.SetParent(this.selectionList.transform, false);
                }
            }
        }
        this.selectionList.sizeDelta = new Vector2(count * 150, 150);
    }

    /// <summary>
    /// Ignores both filters and every catalog: it makes one button for each room in
    /// GridSystemScript.S.Rooms and passes the room's list index along.
    /// </summary>
    public void SetupRooms()
    {
        int count = 0;

        selectionType = SelectionUIScript.SelectionType.rooms;

        List<Room> rooms = GridSystemScript.S.Rooms;

        foreach (Transform child in this.selectionList.transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        for (int i = 0; i < rooms.Count; i++)
        {
            count++;
            GameObject selection = (GameObject)GameObject.Instantiate(Resources.Load("UI/RoomButton"), Vector3.zero, Quaternion.identity);
            selection.transform.GetComponent<RoomButtonScript>().Setup(rooms[i], i);
            selection.transform.SetParent(this.selectionList.transform, false);
        }

        this.selectionList.sizeDelta = new Vector2(count * 150, 150);
    }

    /// <summary>
    /// Uses the same wall catalog and filtering as SetupWalls, but its buttons carry the room and
    /// the breakable collection type, and the room is stored for Reset.
    /// </summary>
    public void SetupBreakableWall(int roomID)
    {
        int count = 0;

        selectionType = SelectionUIScript.SelectionType.breakable;
        this.roomID = roomID;

        Dictionary<string, int> walls = ManagerScript.S.Walls;
        List<string> keys = new List<string>(walls.Keys);

        if (GridSystemScript.S.NameFilter != string.Empty)
        {
            keys = keys.FindAll(x => x.Contains(GridSystemScript.S.NameFilter.ToLower()));
        }
        keys.Sort();


        foreach (Transform child in this.selectionList.transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        if (GridSystemScript.S.NameFilter != "NONE")
        {
            foreach (string key in keys)
            {
                GameObject go;
                ManagerScript.S.GetWalls(key, out go);

                if (GridSystemScript.S.IDFilter == string.Empty || go.GetComponent<RenovationType>().ID.Contains(GridSystemScript.S.IDFilter))
                {
                    count++;
                    GameObject selection = (GameObject)GameObject.Instantiate(Resources.Load("UI/SelectionButton"), Vector3.zero, Quaternion.identity);
                    selection.transform.GetComponent<SelectionButtonScript>().Setup(go, false, key, roomID, CollectionToolUIScript.CollectionType.breakable);
                    selection.transform.SetParent(this.selectionList.transform, false);
                }
            }
        }
        this.selectionList.sizeDelta = new Vector2(count * 150, 150);
    }

    /// <summary>
    /// Lists the Materials catalog for a room's walls; SetupFloorCollection uses the same catalog
    /// and filters and differs only in the collection type it passes to each button.
    /// </summary>
    public void SetupWallCollection(int roomID)
    {
        int count = 0;

        selectionType = SelectionUIScript.SelectionType.wallpaper;
        this.roomID = roomID;

        Dictionary<string, int> materials = ManagerScript.S.Materials;
        List<string> keys = new List<string>(materials.Keys);

        if (GridSystemScript.S.NameFilter != string.Empty)
        {
            keys = keys.FindAll(x => x.Contains(GridSystemScript.S.NameFilter.ToLower()));
        }
        keys.Sort();

        foreach (Transform child in this.selectionList.transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        if (GridSystemScript.S.NameFilter != "NONE")
        {
            foreach (string key in keys)
            {
                GameObject go;
                ManagerScript.S.GetMaterials(key, out go);


                if (GridSystemScript.S.IDFilter == string.Empty || go.GetComponent<RenovationType>().ID.Contains(GridSystemScript.S.IDFilter))
                {
                    count++;
                    GameObject selection = (GameObject)GameObject.Instantiate(Resources.Load("UI/SelectionButton"), Vector3.zero, Quaternion.identity);
                    selection.transform.GetComponent<SelectionButtonScript>().Setup(go, false, key, roomID, CollectionToolUIScript.CollectionType.walls);
                    selection.transform.SetParent(this.selectionList.transform, false);
                }
            }
        }
        this.selectionList.sizeDelta = new Vector2(count * 150, 150);
    }

    public void SetupFloorCollection(int roomID)
    {
        int count = 0;

        selectionType = SelectionUIScript.SelectionType.flooring;
        this.roomID = roomID;

        Dictionary<string, int> materials = ManagerScript.S.Materials;
        List<string> keys = new List<string>(materials.Keys);

        if (GridSystemScript.S.NameFilter != string.Empty)
        {
            keys = keys.FindAll(x => x.Contains(GridSystemScript.S.NameFilter.ToLower()));
        }
        keys.Sort();

        // Because Destroy is deferred, removing children by index while looping up to childCount
        // still reaches every child.
        for (int i = 0; i < selectionList.transform.childCount; i++)
        {
            GameObject.Destroy(selectionList.transform.GetChild(i).gameObject);
        }

        if (GridSystemScript.S.NameFilter != "NONE")
        {
            foreach (string key in keys)
            {
                GameObject go;
                ManagerScript.S.GetMaterials(key, out go);

                if (GridSystemScript.S.IDFilter == string.Empty || go.GetComponent<RenovationType>().ID.Contains(GridSystemScript.S.IDFilter))
                {
                    count++;
                    GameObject selection = (GameObject)GameObject.Instantiate(Resources.Load("UI/SelectionButton"), Vector3.zero, Quaternion.identity);
                    selection.transform.GetComponent<SelectionButtonScript>().Setup(go, false, key, roomID, CollectionToolUIScript.CollectionType.floors);
                    selection.transform.SetParent(this.selectionList.transform, false);
                }
            }
        }
        this.selectionList.sizeDelta = new Vector2(count * 150, 150);
    }
}
