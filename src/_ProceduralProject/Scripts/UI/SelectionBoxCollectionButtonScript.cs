/*
 * One entry in the selection box. A Setup overload fixes its label, id and kind, and a click
 * either picks a furniture set or picks a furniture, wall or floor collection, then hides the box.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SelectionBoxCollectionButtonScript : MonoBehaviour
{
    private Button button;
    private Text text;
    private Room room;
    private int id = -1;
    private int roomID = -1;
    /// <summary>
    /// The set overload of Setup stores none here, which routes a click to choosing a set instead
    /// of a collection.
    /// </summary>
    private CollectionToolUIScript.CollectionType type = CollectionToolUIScript.CollectionType.furniture;

	private void Awake ()
    {
        // Cached in Awake so that Setup, called right after Instantiate, can already write the
        // label.
        text = transform.GetChild(0).GetComponent<Text>();
        button = gameObject.GetComponent<Button>();
	}

    void Start()
    {
        button.onClick.AddListener(delegate
        {
            if (type != CollectionToolUIScript.CollectionType.none)
            {
                // Passes MainUIScript's current set type along with this button's id and kind.
                GridSystemScript.S.ChooseCollection(MainUIScript.S.CurrentSetType, id, type);
                if (type == CollectionToolUIScript.CollectionType.furniture)
                {
                    // roomID is set only by the furniture overload; other kinds leave it at -1,
                    // but only this branch reads it.
                    MainUIScript.S.ShowFurnitureSelection(roomID);
                    MainUIScript.S.SelectCollectionsCollection(text.text);
                }
                else if (type == CollectionToolUIScript.CollectionType.walls)
                {
                    MainUIScript.S.ShowWallCollectionSelection();
                    MainUIScript.S.SelectCollectionsCollection(text.text);
                }
                else if (type == CollectionToolUIScript.CollectionType.floors)
                {
                    MainUIScript.S.ShowFloorCollectionSelection();
                    MainUIScript.S.SelectCollectionsCollection(text.text);
                }
            } else
            {
                GridSystemScript.S.ChooseSet(id);
                // The chosen set's index becomes the current set type that later collection lists
                // are built from.
                MainUIScript.S.CurrentSetType = id;
            }

            MainUIScript.S.HideSelectionBox(true);
        });
    }

    public void Setup(FurnitureTypeSet set, int id)
    {
        text.text = set.SetType;
        this.id = id;
        this.type = CollectionToolUIScript.CollectionType.none;
    }

    public void Setup(FurnitureCollection collection, int id, int roomID, CollectionToolUIScript.CollectionType type)
    {
        text.text = collection.CollectionName;
        this.id = id;
        this.type = type;
        this.roomID = roomID;
    }

    public void Setup(StructureCollection collection, int id, CollectionToolUIScript.CollectionType type)
    {
        text.text = collection.CollectionName;            
        this.id = id;
        this.type = type;
    }
}
