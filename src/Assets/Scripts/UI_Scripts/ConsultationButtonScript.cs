/*
 * Labels one consultation button with the room name, the collection type and, for prop sets, the
 * set type. A click reports the stored id, room, type and set to the ConsultationListUIScript
 * three parents up.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConsultationButtonScript : MonoBehaviour
{
    HFTextUIHelper text;
    Button button;

    CollectionToolUIScript.CollectionType type;
    int room = -1;

    int set = -1;
    int id = -1;

    // Use this for initialization
    void Awake()
    {
        text = transform.GetChild(0).GetComponent<HFTextUIHelper>();
        button = gameObject.GetComponent<Button>();
    }

    void Start()
    {
        button.onClick.AddListener(delegate {
            transform.parent.parent.parent.GetComponent<ConsultationListUIScript>().Selected(id, room, (int)type, set);
        });
    }

    public void Setup(string templateFileName, int room, CollectionToolUIScript.CollectionType type, int set, int id)
    {
        Template template = ManagerScript.S.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, templateFileName);
        if (set > -1)
        {
            // Room 0 is shown as Exterior; room n above 0 takes its name from RoomTypes[n - 1], so
            // room 2 reads RoomTypes[1].
            text.text = (room > 0 ? template.RoomTypes[room - 1].RoomName : "Exterior") + " - " + type + ", " +
                template.Rooms[room].Props[set].SetType;
        }
        else
        {
            text.text = (room > 0 ? template.RoomTypes[room - 1].RoomName : "Exterior") + " - " + type;
        }

        this.room = room;
        this.type = type;
        this.set = set;
        this.id = id;
    }
}
