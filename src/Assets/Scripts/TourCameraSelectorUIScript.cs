/*
 * Shows one camera waypoint in a dropdown: Setup labels option 0 with the waypoint's index and
 * name, and picking any other option passes that index and the option value to
 * GridSystemScript.S.SelectWaypoint.
 */
using UnityEngine;
using UnityEngine.UI;

public class TourCameraSelectorUIScript : MonoBehaviour {
    Dropdown tourCameraDropdown;
    int index;

    void Awake()
    {
        tourCameraDropdown = transform.GetChild(0).GetComponent<Dropdown>();
    }

    void Start()
    {
        tourCameraDropdown.onValueChanged.AddListener(delegate(int a)
        {
            // Option 0 is only the label, and Setup's reset to 0 is ignored here.
            if (tourCameraDropdown.value > 0)
            {
                tourCameraDropdown.Hide();
                GridSystemScript.S.SelectWaypoint(index, tourCameraDropdown.value);
            }
        });
    }

    public void Setup(int index)
    {
        tourCameraDropdown.Hide();
        tourCameraDropdown.options[0].text = index + " - " + GridSystemScript.S.CameraWaypoints[index].name;
        tourCameraDropdown.value = 0;
        tourCameraDropdown.RefreshShownValue();
        this.index = index;
    }
}
