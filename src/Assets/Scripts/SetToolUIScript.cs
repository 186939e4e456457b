/*
 * Edits the furniture type sets of the current room, shown as one button per set. A clicked row
 * becomes the selection and its name fills the input field. Saving then adds a new set or renames
 * the selected one. Deleting hands the selected set to a confirmation step.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SetToolUIScript : MonoBehaviour {

    RectTransform setList;
    InputField setName;

    /// <summary>
    /// -1 means no row is selected; otherwise it is both a child index in setList and an index into
    /// the room's sets.
    /// </summary>
    int selected = -1;

    void Start() {
        setList = transform.GetChild(1).GetChild(0).GetComponent<RectTransform>();
        setName = transform.GetChild(3).GetComponent<InputField>();
    }

    public void Setup() {
        setName.text = string.Empty;
        UpdateSetList();
    }

    void UpdateSetList() {
        int row = 0;

        for(int i = 0; i < setList.transform.childCount; i++) {
            Destroy(setList.transform.GetChild(i).gameObject);
        }

        List<List<FurnitureTypeSet>> tList = GridSystemScript.S.Props;

        // Rows are built in set order, so child i matches set i, which Selected and Delete rely
        // on.
        for(int i = 0; i < tList[MainUIScript.S.CurrentRoom].Count; i++) {
            row++;
            GameObject setButtons = Instantiate(Resources.Load("UI/CollectionToolButton"), Vector3.zero, Quaternion.identity) as GameObject;
            setButtons.transform.GetComponent<CollectionToolButtonScript>().Setup(i, tList[MainUIScript.S.CurrentRoom][i]);
            setButtons.transform.SetParent(setList.transform, false);
        }

        // Height grows 30 per row, so four sets give 1 by 120.
        setList.sizeDelta = new Vector2(1, row * 30);
    }

    public void Selected(int id) {
        // Picking a different row returns the previous one to white before the new one is marked
        // grey.
        if(selected != -1 && selected != id) {
            ColorBlock temp = setList.transform.GetChild(selected).GetComponent<Button>().colors;
            temp.normalColor = Color.white;
            setList.transform.GetChild(selected).GetComponent<Button>().colors = temp;
        }

        // Picking the selected row again clears the selection, as does Selected(-1).
        if(selected != id) {
            selected = id;
        }
        else {
            selected = -1;
        }

        if(selected != -1) {
            setName.text = GridSystemScript.S.Props[MainUIScript.S.CurrentRoom][selected].SetType;
            ColorBlock temp = setList.transform.GetChild(selected).GetComponent<Button>().colors;
            temp.normalColor = Color.grey;
            setList.transform.GetChild(selected).GetComponent<Button>().colors = temp;
        }
    }

    public void Save() {
        // New
        if(selected == -1) {
            // A new set starts with one collection named Initial Collection.
            FurnitureTypeSet temp = new FurnitureTypeSet();
            temp.SetType = setName.text;
            FurnitureCollection tempCollection = new FurnitureCollection();
            tempCollection.CollectionName = "Initial Collection";
            temp.Collections.Add(tempCollection);
            GridSystemScript.S.NewSetFurniture(MainUIScript.S.CurrentRoom, temp);
        }
        // Edit
        else {
            GridSystemScript.S.Props[MainUIScript.S.CurrentRoom][selected].SetType = setName.text;
        }

        // Selection is cleared before the rebuild, while the old child at that index still exists
        // to be whitened.
        Selected(-1);
        setName.text = string.Empty;
        UpdateSetList();
    }

    public void Delete() {
        if(selected == -1) {
            return;
        }
        // The list is not rebuilt here.
        MainUIScript.S.ConfirmSetDelete(setList.transform.GetChild(selected).GetComponent<CollectionToolButtonScript>().Set.SetType, MainUIScript.S.CurrentRoom, selected);
        setName.text = string.Empty;
        Selected(-1);
    }
}
