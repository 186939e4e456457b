/*
 * Fills in one row of a received-donation list and forwards the player's answer. Setup loads the
 * current template, decodes the donated collection index, and shows the collection's type and name
 * with the donor's name. The accept and decline buttons then pass the stored id, room and
 * collection to the ReceiveDonationListUIScript three levels up the hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConsultDonateButtonScript : MonoBehaviour
{
    HFTextUIHelper text;
    HFTextUIHelper donatorName;
    Button acceptButton;
    Button declineButton;

    int room = -1;
    int collection = -1;
    int id = -1;

    // Use this for initialization
    void Awake()
    {
        // The prefab's child order is fixed: text, donor name, accept button, decline button.
        text = transform.GetChild(0).GetComponent<HFTextUIHelper>();
        donatorName = transform.GetChild(1).GetComponent<HFTextUIHelper>();
        acceptButton = transform.GetChild(2).GetComponent<Button>();
        declineButton = transform.GetChild(3).GetComponent<Button>();
    }

    void Start()
    {
        // The listeners read the fields only when clicked, so they send the values from the latest
        // Setup call.
        acceptButton.onClick.AddListener(delegate {
            transform.parent.parent.parent.GetComponent<ReceiveDonationListUIScript>().AcceptDonation(id, room, collection);
        });

        declineButton.onClick.AddListener(delegate {
            transform.parent.parent.parent.GetComponent<ReceiveDonationListUIScript>().DeclineDonation(id);
        });
    }

    public void Setup(RenovationInProgress consultation, int coll, string donator, int id)
    {
        Template template = ManagerScript.S.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, ManagerScript.S.CurrentTemplate);

        room = consultation.Room;
        int actualCollection = coll;

        // Codes of 10000 or more carry the collection in their upper digits, e.g. 30512 / 10000
        // floors to 3; any lower code resolves to collection 0.
        if (coll >= 10000)
        {
            actualCollection = Mathf.FloorToInt(coll / 10000.0f);
        }
        else if (coll >= 100)
        {
            actualCollection = 0;
        }
        else
        {
            actualCollection = 0;
        }

        // A set index of -1 means the donation targets the room's floor or wall collections rather
        // than a prop set; any other type with no set leaves the text unchanged.
        if (consultation.Set > -1)
        {
            text.text = ((CollectionToolUIScript.CollectionType)consultation.Type).ToString() +
                    ", " + template.Rooms[consultation.Room].Props[consultation.Set].Collections[actualCollection].CollectionName;
            donatorName.text = donator;
        }
        else
        {
            if (consultation.Type == (int)CollectionToolUIScript.CollectionType.floors)
            {
                text.text = ((CollectionToolUIScript.CollectionType)consultation.Type).ToString() +
                        ", " + template.Rooms[consultation.Room].FloorCollection[actualCollection].CollectionName;
                donatorName.text = donator;
            }
            else if (consultation.Type == (int)CollectionToolUIScript.CollectionType.walls)
            {
                text.text = ((CollectionToolUIScript.CollectionType)consultation.Type).ToString() +
                        ", " + template.Rooms[consultation.Room].WallCollection[actualCollection].CollectionName;
                donatorName.text = donator;
            }
        }

        collection = actualCollection;
        this.id = id;
    }
}
