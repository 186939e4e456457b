using UnityEngine;
using UnityEngine.UI;

public class ImageToggle : MonoBehaviour
{
    public Image onImage;
    public Image offImage;

    public Image checkmarkImage;

    private bool showCheckmark = false;


    private void Awake()
    {
        onImage = transform.GetChild(0).GetComponent<Image>();  // is Pressed
        offImage = transform.GetChild(1).GetComponent<Image>();  // is not pressed
        
        // assumes a third image is used for the checkmark in this toggle
        if (transform.childCount > 2) checkmarkImage = transform.GetChild(2).GetComponent<Image>();  // pressed and has a check mark on it
    }

    /// <summary>
    /// While the checkmark is shown, calls are ignored.
    /// </summary>
    public void ToggleImage(bool isOn)
    {
        // if we have the checkmark in place then don't change the toggle
        if (showCheckmark) return;

        // enable the onImage display
        onImage.enabled = isOn;

        // disable the offImage display
        offImage.enabled = !isOn;
    }

    /// <summary>
    /// Both images are hidden even when isOn is false. They stay hidden until the next ToggleImage
    /// call.
    /// </summary>
    public void SetCheckMarkOn(bool isOn)
    {
        onImage.enabled = false;
        offImage.enabled = false;
        showCheckmark = isOn;
        checkmarkImage.enabled = isOn;
    }
}
