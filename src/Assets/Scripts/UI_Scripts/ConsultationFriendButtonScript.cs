/*
 * Shows a friend's consultation request with avatar, name, target room and collection, a tech tree
 * icon and a live countdown. Setup fills every element from a template and stores the deadline as
 * milliseconds left. Update then counts whole seconds against that deadline and rewrites the
 * remaining time once per second. The accept button only disables itself here.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ConsultationFriendButtonScript : MonoBehaviour
{
    Image techTreeIcon;
    Image friendAvatar;
    HFTextUIHelper friendName;
    HFTextUIHelper text;
    HFTextUIHelper timeLeft;
    Button acceptButton;

    /// <summary>
    /// Empty until Setup runs; the countdown stays idle while it is empty.
    /// </summary>
    string id = string.Empty;

    CollectionToolUIScript.CollectionType type;
    int room;
    int set;

    /// <summary>
    /// deadline is in milliseconds while timeElapsed counts whole seconds, so every comparison
    /// scales timeElapsed by 1000.
    /// </summary>
    ulong deadline;
    ulong timeElapsed;

    float timer = 0;

    // Use this for initialization
    void Awake()
    {
        techTreeIcon = transform.GetChild(1).GetComponent<Image>();
        friendAvatar = transform.GetChild(2).GetChild(0).GetChild(0).GetComponent<Image>();
        friendName = transform.GetChild(2).GetChild(1).GetComponent<HFTextUIHelper>();
        text = transform.GetChild(3).GetComponent<HFTextUIHelper>();
        timeLeft = transform.GetChild(4).GetComponent<HFTextUIHelper>();
        acceptButton = transform.GetChild(5).GetComponent<Button>();

        acceptButton.onClick.AddListener(delegate {
            acceptButton.interactable = false;
        });
    }
	
	// Update is called once per frame
	void Update ()
    {
        // While the avatar image still shows the sprite named assetAccept, the friend's avatar is
        // requested again every frame until another sprite replaces it.
        if (friendAvatar.sprite.name == "assetAccept")
        {
            friendAvatar.sprite = ManagerScript.S.GetFriendAvatar(id);
        }

        if (id != string.Empty && deadline > timeElapsed * 1000)
        {
            timer += Time.deltaTime;

            // Subtracting 1 instead of zeroing keeps the leftover fraction, so the count does not
            // drift. Example: a deadline of 90500 leaves 89500 ms after one tick, which formats as
            // 00:01:29.5000000 and is cut at the last dot to 00:01:29.
            if (timer > 1)
            {
                timeElapsed += 1;

                // Clamped at zero so the unsigned subtraction cannot wrap.
                ulong remaining = deadline > timeElapsed * 1000 ? deadline - (timeElapsed * 1000) : 0;
                TimeSpan timeSpan = TimeSpan.FromMilliseconds(remaining);
                string timeDisplay = string.Format("{0}", timeSpan);
                int pos = timeDisplay.LastIndexOf(".");

                if (pos > -1)
                {
                    timeLeft.text = timeDisplay.Substring(0, pos);
                }
                else
                {
                    timeLeft.text = timeDisplay;
                }
                timer -= 1;
            }
        }
    }

    public void Setup(Sprite avatar, string name, string id, ulong deadline, string templateFileName, int neighborhood, int house, int room, int type, int set)
    {
        timeElapsed = 0;

        friendAvatar.sprite = avatar;
        friendName.text = name;

        // The first text shows the full deadline, and TimeSpan's default format is cut at its last
        // dot to drop the fractional seconds.
        TimeSpan timeSpan = TimeSpan.FromMilliseconds(deadline);
        string timeDisplay = string.Format("{0}", timeSpan);
        int pos = timeDisplay.LastIndexOf(".");

        if (pos > -1)
        {
            timeLeft.text = timeDisplay.Substring(0, pos);
        }
        else
        {
            timeLeft.text = timeDisplay;
        }

        Template template = ManagerScript.S.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, templateFileName);
        if (set > -1)
        {
            if (room > 0)
            {
                text.text = template.RoomTypes[room - 1].RoomDisplayName + " " + template.Rooms[room].Props[set].SetType;
            }
            else
            {
                text.text = "Exterior " + template.Rooms[room].Props[set].SetType;
            }
        }
        else
        {
            if (room > 0)
            {
                text.text = template.RoomTypes[room - 1].RoomDisplayName + " " + (CollectionToolUIScript.CollectionType)type;
            }
            else
            {
                text.text = "Exterior " + (CollectionToolUIScript.CollectionType)type;
            }
        }

        this.deadline = deadline;

        // type, room and set must be stored before RetrieveCollectionInfo runs, because it reads
        // these fields rather than parameters.
        this.room = room;
        this.type = (CollectionToolUIScript.CollectionType)type;
        this.set = set;
        this.id = id;

        Sprite temp = null;
        RetrieveCollectionInfo(template, out temp);
        techTreeIcon.sprite = temp;
    }

    /// <summary>
    /// Finds the tech tree icon for the first collection of the stored target. The collection's
    /// furniture or structure index leads to metadata, then to its metadata type and that type's
    /// first required ID, whose first five characters select the icon. Breakable walls use a fixed
    /// ID, and other types leave the sprite null. Required IDs must be at least five characters
    /// long.
    /// </summary>
    void RetrieveCollectionInfo(Template viewTemplate, out Sprite techTreeSprite)
    {
        techTreeSprite = null;
        string id = string.Empty;
        int storedInt = 0;
        MetaData meta;
        MetaDataType metatype;
        if (type == CollectionToolUIScript.CollectionType.furniture)
        {
            ManagerScript.S.GetMetaData(viewTemplate.Rooms[room].Props[set].Collections[0].FurnitureIndex, out meta);
            ManagerScript.S.GetMetaDataType(meta.metaTypeID, out metatype, storedInt, meta.size, ref storedInt);
            id = metatype.requiredIDs[0];
        }
        else if (type == CollectionToolUIScript.CollectionType.walls)
        {
            ManagerScript.S.GetMetaData(viewTemplate.Rooms[room].WallCollection[0].StructureIndex, out meta);
            ManagerScript.S.GetMetaDataType(meta.metaTypeID, out metatype, storedInt, meta.size, ref storedInt);
            id = metatype.requiredIDs[0];
        }
        else if (type == CollectionToolUIScript.CollectionType.floors)
        {
            ManagerScript.S.GetMetaData(viewTemplate.Rooms[room].FloorCollection[0].StructureIndex, out meta);
            ManagerScript.S.GetMetaDataType(meta.metaTypeID, out metatype, storedInt, meta.size, ref storedInt);
            id = metatype.requiredIDs[0];
        }
        else if (type == CollectionToolUIScript.CollectionType.breakable)
        {
            id = "SPE03";
        }

        if (id != string.Empty)
        {
            ManagerScript.S.GetTechTreeIcons(id.Substring(0, 5), out techTreeSprite);
        }
    }
}
