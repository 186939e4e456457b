using UnityEngine;
using UnityEngine.UI;

// A room type in the build tool's selection bar ("UI/RoomButton", SelectionUIScript.SetupRooms): tapping it lists the
// floor tiles to mark that room with (MainUIScript.ShowFloorTileSelection).
public class RoomButtonScript : MonoBehaviour {
    Room room;
    int roomID = -1;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => MainUIScript.S.ShowFloorTileSelection(room, roomID));
    }

    public void Setup(Room room, int roomID)
    {
        this.room = room;
        this.roomID = roomID;
        transform.GetChild(0).GetComponent<Text>().text = room.RoomDisplayName != string.Empty ? room.RoomDisplayName : room.RoomName;
    }
}
