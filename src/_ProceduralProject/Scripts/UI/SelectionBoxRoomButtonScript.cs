/*
 * Room entry in the selection box; a click makes its id the current collection room and shows its
 * label as the chosen room.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SelectionBoxRoomButtonScript : MonoBehaviour
{
    private Button button;
    private Text text;
    private Room room;
    private int id = -1;

	private void Awake ()
    {
        text = transform.GetChild(0).GetComponent<Text>();
        button = gameObject.GetComponent<Button>();
	}

    void Start()
    {
        button.onClick.AddListener(delegate
        {
            GridSystemScript.S.ChooseCollectionRoom(id);
            MainUIScript.S.CurrentRoom = id;
            MainUIScript.S.SelectCollectionsRoom(text.text);
            MainUIScript.S.HideSelectionBox(true);

        });
    }

    public void Setup(Room room, int id)
    {
        // Ids -1 and 0 are fixed entries that read no room, so room may be null for them; higher
        // ids use the room's name.
        if (id == -1)
        {
            text.text = "Choose from...";
        } else if (id == 0)
        {
            text.text = "Exterior";
        } else
        {
            text.text = room.RoomName;
        }
        

        this.id = id;
    }
}
