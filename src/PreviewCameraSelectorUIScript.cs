using UnityEngine;
using UnityEngine.UI;

// The build tool's menu on a room's preview camera (MainUIScript.ShowPreviewCameraSelector), as
// TourCameraSelectorUIScript is on a tour waypoint: its dropdown's choice goes to GridSystemScript.SelectPreviewWaypoint.
public class PreviewCameraSelectorUIScript : MonoBehaviour {
    Dropdown previewCameraDropdown;
    int index;

    void Awake()
    {
        previewCameraDropdown = transform.GetChild(0).GetComponent<Dropdown>();
    }

    void Start()
    {
        previewCameraDropdown.onValueChanged.AddListener(delegate(int a)
        {
            if (previewCameraDropdown.value > 0)
            {
                previewCameraDropdown.Hide();
                GridSystemScript.S.SelectPreviewWaypoint(index, previewCameraDropdown.value);
            }
        });
    }

    public void Setup(int index)
    {
        previewCameraDropdown.Hide();
        previewCameraDropdown.options[0].text = index + " - " + GridSystemScript.S.PreviewCameras[index].name;
        previewCameraDropdown.value = 0;
        previewCameraDropdown.RefreshShownValue();
        this.index = index;
    }
}
