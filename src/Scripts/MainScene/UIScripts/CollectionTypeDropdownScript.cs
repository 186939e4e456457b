/*
 * Reacts to a change of collection type: it passes the new index to GridSystemScript.S, stores it
 * on MainUIScript.S and resets the collection selection to the "Collections..." entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionTypeDropdownScript : MonoBehaviour {
    private Dropdown dropDown;

    void Awake() {
        dropDown = gameObject.GetComponent<Dropdown>();
    }

    void Start() {
        dropDown.onValueChanged.AddListener(delegate {
            GridSystemScript.S.ChooseCollectionType(dropDown.value);

            MainUIScript.S.CurrentCollectionType = this.dropDown.value;
            MainUIScript.S.SelectCollectionsCollection("Collections...");

        });
    }

}
