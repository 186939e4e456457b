/*
 * Builds a horizontal list of selection buttons from the manager's maps, its lots, or the
 * neighborhood builder's allocated house names filtered by ID. Each Setup method clears the old
 * buttons, adds one SelectionButton prefab per entry and widens the list to fit. Start must run
 * before any Setup call.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SelectionNeighborhoodUIScript : MonoBehaviour {

    RectTransform selectionList;

    public SelectionNeighborhoodUIScript()
    {

    }

    void Start() {
        // The list is the first child of the first child, so this hierarchy order must not change.
        selectionList = transform.GetChild(0).GetChild(0).GetComponent<RectTransform>();
    }

    public void SetupMap() {
        // Copy all Filenames
        int column = 0;
        Dictionary<string, int> tempDictionary = ManagerScript.S.Maps;
        string[] tempKeys = new string[tempDictionary.Count];
        tempDictionary.Keys.CopyTo(tempKeys, 0);


        // Destroy is deferred to the end of the frame, so childCount stays fixed while this loop
        // runs and every old button is removed.
        for(int i = 0; i < selectionList.transform.childCount; i++) {
            Destroy(selectionList.transform.GetChild(i).gameObject);
        }

        for(int i = 0; i < tempDictionary.Count; i++) {
            column++;

            GameObject map = null;
            ManagerScript.S.GetMaps(tempKeys[i], out map);

            GameObject selectionButton = Instantiate(Resources.Load("UI/SelectionButton"), Vector3.zero, Quaternion.identity) as GameObject;
            // Map buttons get the dictionary key as their label and true as the third argument,
            // where lots pass false.
            selectionButton.transform.GetComponent<SelectionButtonScript>().Setup(map, tempKeys[i], true);
            selectionButton.transform.SetParent(selectionList.transform, false);
        }

        // Width grows 150 per button, so five maps give a list 750 by 1.
        selectionList.sizeDelta = new Vector2(column * 150, 1);
    }

    public void SetupLots() {
        // Copy all Filenames
        int column = 0;
        string[] tempKeys = new string[ManagerScript.S.Lots.Keys.Count];
        ManagerScript.S.Lots.Keys.CopyTo(tempKeys, 0);

        List<string> l = new List<string>(tempKeys);

        for(int i = 0; i < selectionList.transform.childCount; i++) {
            Destroy(selectionList.transform.GetChild(i).gameObject);
        }

        for(int i = 0; i < l.Count; i++) {
            column++;

            GameObject lot = null;
            ManagerScript.S.GetLots(l[i], out lot);

            GameObject selectionButton = Instantiate(Resources.Load("UI/SelectionButton"), Vector3.zero, Quaternion.identity) as GameObject;
            // Lots are labelled by their position in the key array, not by key.
            selectionButton.transform.GetComponent<SelectionButtonScript>().Setup(lot, i.ToString(), false);
            selectionButton.transform.SetParent(selectionList.transform, false);
        }

        selectionList.sizeDelta = new Vector2(column * 150, 1);
    }

    public void SetupAllocated() {
        // Copy all Filenames
        int column = 0;

        List<string> template = NeighborhoodBuilderScript.S.AllocatedHouseFileName;

        for(int i = 0; i < selectionList.transform.childCount; i++) {
            Destroy(selectionList.transform.GetChild(i).gameObject);
        }

        // An empty IDFilter shows every name; otherwise only names containing the filter text get
        // a button.
        for(int i = 0; i < template.Count; i++) {
            // Filter
            if(NeighborhoodBuilderScript.S.IDFilter == string.Empty || template[i].Contains(NeighborhoodBuilderScript.S.IDFilter)) {
                column++;
                GameObject selectionButton = Instantiate(Resources.Load("UI/SelectionButton"), Vector3.zero, Quaternion.identity) as GameObject;
                // The index is the position in the full list, not among visible buttons, so with a
                // filter it can skip values, such as 0, 3, 7.
                selectionButton.transform.GetComponent<SelectionButtonScript>().Setup(template[i], i);
                selectionButton.transform.SetParent(selectionList.transform, false);
            }
        }

        selectionList.sizeDelta = new Vector2(column * 150, 1);
    }
}
