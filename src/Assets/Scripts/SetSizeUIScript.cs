/*
 * Resets the grid template to the dropdown's selected index, then closes the panel through the
 * main UI's cancel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetSizeUIScript : MonoBehaviour {
    Dropdown dropdown;

    void Awake() {
        dropdown = transform.GetChild(0).GetChild(2).GetComponent<Dropdown>();
    }

    public void Accept() {
        GridSystemScript.S.ResetTemplate(dropdown.value);
        MainUIScript.S.Cancel();
    }
}
