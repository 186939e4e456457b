/*
 * Edits a camera name and carries a touring flag: Setup fills both, and the button passes the
 * field's text as it stands at click time, together with the flag, to
 * MainUIScript.S.DoneSetupCamera.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraSetupScript : MonoBehaviour {
    private InputField nameField;
    private Button button;
    private bool touring;

    void Awake() {
        button = transform.GetChild(0).GetComponent<Button>();
        nameField = transform.GetChild(1).GetComponent<InputField>();
    }

    // Use this for initialization
    void Start() {
        button.onClick.AddListener(() => MainUIScript.S.DoneSetupCamera(nameField.text,touring));
    }

    public void Setup(string name, bool touring) {
        this.touring = touring;
        nameField.text = name;
    }

}
