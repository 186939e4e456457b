/*
 * Fills one scrolling list with buttons for rooms, furniture set types, furniture collections, or
 * wall or floor collections. Each Setup method destroys the current buttons, instantiates one
 * prefab per entry from Resources, configures it with its index, parents it under the list and
 * sizes the list at 20 units per row. The set and collection lists index GridSystemScript's
 * per-room lists by MainUIScript's CurrentRoom, and furniture collections also by CurrentSetType,
 * so those must already be set by earlier picks in the room and set lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectionBoxUIScript : MonoBehaviour {

    private RectTransform selectionList;

    void Start ()
    {
        // The list is the first child; Start must have run before any Setup call.
        selectionList = transform.GetChild(0).GetComponent<RectTransform>();
    }

    public void SetupRooms()
    {
        int lastPos = 0;

        List<Room> rooms = GridSystemScript.S.Rooms;

        //Destroys all old children
        for (int i = 0; i < selectionList.transform.childCount; i++)
        {
            Destroy(selectionList.transform.GetChild(i).gameObject);
        }

        lastPos++;
        // The first button is the "Choose from..." placeholder with id -1, and the second is the
        // exterior with id 0.
        GameObject roomButton = (GameObject)Instantiate(Resources.Load("UI/SelectionBoxRoomButton"), Vector3.zero, Quaternion.identity);

        //Sets up button
        roomButton.transform.GetComponent<SelectionBoxRoomButtonScript>().Setup(null, -1);
        // Passing false keeps the button's local layout instead of preserving its world position.
        roomButton.transform.SetParent(selectionList.transform, false);

        lastPos++;
        roomButton = (GameObject)Instantiate(Resources.Load("UI/SelectionBoxRoomButton"), Vector3.zero, Quaternion.identity);

        //Sets up button
        roomButton.transform.GetComponent<SelectionBoxRoomButtonScript>().Setup(null, 0);
        roomButton.transform.SetParent(selectionList.transform, false);
        
        // Rooms are offset by one so that id 0 stays free for the exterior; three rooms give ids 1
        // to 3.
        for (int i = 0; i < rooms.Count; i++)
        {
            lastPos++;

            roomButton = (GameObject)Instantiate(Resources.Load("UI/SelectionBoxRoomButton"), Vector3.zero, Quaternion.identity);

            //Sets up button
            roomButton.transform.GetComponent<SelectionBoxRoomButtonScript>().Setup(rooms[i], i + 1);
            roomButton.transform.SetParent(selectionList.transform, false);
        }
        // Rows count both fixed entries, so three rooms give 5 rows and a height of 100.
        selectionList.sizeDelta = new Vector2(180, lastPos * 20);
    }

    public void SetupSetType()
    {
        int lastPos = 0;

        List<List<FurnitureTypeSet>> sets = GridSystemScript.S.Props;

        //Destroys all old children
        for (int i = 0; i < selectionList.transform.childCount; i++)
        {
            Destroy(selectionList.transform.GetChild(i).gameObject);
        }

        // Only the set types of the current room are listed, and each button's id is its position
        // in that room's list.
        for (int i = 0; i < sets[MainUIScript.S.CurrentRoom].Count; i++)
        {
            lastPos++;

            GameObject setButton = (GameObject)Instantiate(Resources.Load("UI/SelectionBoxCollectionButton"), Vector3.zero, Quaternion.identity);

            //Sets up button
            setButton.transform.GetComponent<SelectionBoxCollectionButtonScript>().Setup(sets[MainUIScript.S.CurrentRoom][i], i);
            setButton.transform.SetParent(selectionList.transform, false);
        }
        selectionList.sizeDelta = new Vector2(180, lastPos * 20);
    }

    public void SetupCollections()
    {
        int lastPos = 0;

        List<List<FurnitureTypeSet>> sets = GridSystemScript.S.Props;

        //Destroys all old children
        for (int i = 0; i < selectionList.transform.childCount; i++)
        {
            Destroy(selectionList.transform.GetChild(i).gameObject);
        }

        // Collections come from the current room's current set type; each button also carries the
        // room so the furniture view can be opened for it.
        for (int i = 0; i < sets[MainUIScript.S.CurrentRoom][MainUIScript.S.CurrentSetType].Collections.Count; i++)
        {
            lastPos++;

            GameObject setButton = (GameObject)Instantiate(Resources.Load("UI/SelectionBoxCollectionButton"), Vector3.zero, Quaternion.identity);

            //Sets up button
            setButton.transform.GetComponent<SelectionBoxCollectionButtonScript>().Setup(sets[MainUIScript.S.CurrentRoom][MainUIScript.S.CurrentSetType].Collections[i], i, MainUIScript.S.CurrentRoom, CollectionToolUIScript.CollectionType.furniture);
            setButton.transform.SetParent(selectionList.transform, false);
        }
        selectionList.sizeDelta = new Vector2(180, lastPos * 20);
    }

    public void SetupWallCollections()
    {
        int lastPos = 0;

        List<List<StructureCollection>> collections = GridSystemScript.S.WallCollections;

        //Destroys all old children
        for (int i = 0; i < selectionList.transform.childCount; i++)
        {
            Destroy(selectionList.transform.GetChild(i).gameObject);
        }

        // Wall collections are kept per room, so only the current room's list is shown.
        for (int i = 0; i < collections[MainUIScript.S.CurrentRoom].Count; i++)
        {
            lastPos++;

            GameObject setButton = (GameObject)Instantiate(Resources.Load("UI/SelectionBoxCollectionButton"), Vector3.zero, Quaternion.identity);

            //Sets up button
            setButton.transform.GetComponent<SelectionBoxCollectionButtonScript>().Setup(collections[MainUIScript.S.CurrentRoom][i], i, CollectionToolUIScript.CollectionType.walls);
            setButton.transform.SetParent(selectionList.transform, false);
        }
        selectionList.sizeDelta = new Vector2(180, lastPos * 20);
    }

    public void SetupFloorCollections()
    {
        int lastPos = 0;

        List<List<StructureCollection>> collections = GridSystemScript.S.FloorCollections;

        //Destroys all old children
        for (int i = 0; i < selectionList.transform.childCount; i++)
        {
            Destroy(selectionList.transform.GetChild(i).gameObject);
        }

        // Floor collections follow the same per-room layout as walls.
        for (int i = 0; i < collections[MainUIScript.S.CurrentRoom].Count; i++)
        {
            lastPos++;

            GameObject setButton = (GameObject)Instantiate(Resources.Load("UI/SelectionBoxCollectionButton"), Vector3.zero, Quaternion.identity);

            //Sets up button
            setButton.transform.GetComponent<SelectionBoxCollectionButtonScript>().Setup(collections[MainUIScript.S.CurrentRoom][i], i, CollectionToolUIScript.CollectionType.floors);
            setButton.transform.SetParent(selectionList.transform, false);
        }
        selectionList.sizeDelta = new Vector2(180, lastPos * 20);
    }

}
