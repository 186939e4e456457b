using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The build tool's room types panel (MainUIScript.RoomTool): a dropdown of the template's room types (child 0, "New room"
// first), the picked one's name ("WxH_CODEn", child 1) and display name (child 2). Accept adds or renames the room type,
// Delete removes it with its floors and furniture (GridSystemScript.RemovingRoomType).
public class RoomToolUIScript : MonoBehaviour {
    Dropdown roomDropdown;
    InputField roomNameField, displayNameField;

    void Awake()
    {
        roomDropdown = transform.GetChild(0).GetComponent<Dropdown>();
        roomNameField = transform.GetChild(1).GetComponent<InputField>();
        displayNameField = transform.GetChild(2).GetComponent<InputField>();
        roomDropdown.onValueChanged.AddListener(delegate(int value)
        {
            Room room = value > 0 ? GridSystemScript.S.Rooms[value - 1] : null;
            roomNameField.text = room != null ? room.RoomName : string.Empty;
            displayNameField.text = room != null ? room.RoomDisplayName : string.Empty;
        });
    }

    public void Setup()
    {
        List<string> options = new List<string> { "New room" };
        List<Room> rooms = GridSystemScript.S.Rooms;
        for (int i = 0; i < rooms.Count; i++)
        {
            options.Add(i + " - " + rooms[i].RoomName);
        }
        roomDropdown.ClearOptions();
        roomDropdown.AddOptions(options);
        roomDropdown.value = 0;
        roomNameField.text = string.Empty;
        displayNameField.text = string.Empty;
    }

    public void Accept()
    {
        if (roomNameField.text == string.Empty)
        {
            MainUIScript.S.ErrorText = "Room name can't be blank!";
            return;
        }
        List<Room> rooms = GridSystemScript.S.Rooms;
        Room room = roomDropdown.value > 0 ? rooms[roomDropdown.value - 1] : new Room();
        room.RoomName = roomNameField.text;
        room.RoomDisplayName = displayNameField.text;
        if (roomDropdown.value == 0)
        {
            rooms.Add(room);
        }
        GridSystemScript.S.Rooms = rooms; // makes the new room's containers
        MainUIScript.S.Cancel();
    }

    public void Delete()
    {
        if (roomDropdown.value > 0)
        {
            int id = roomDropdown.value - 1;
            List<Room> rooms = GridSystemScript.S.Rooms;
            GridSystemScript.S.RemovingRoomType(id);
            rooms.RemoveAt(id);
            GridSystemScript.S.Rooms = rooms;
        }
        MainUIScript.S.Cancel();
    }
}
