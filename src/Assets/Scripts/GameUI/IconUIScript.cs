using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script attached to the UI icons for the house and neighborhood.
/// Will attach itself to an anchor position to display the icons above the model.
/// </summary>
public class IconUIScript : MonoBehaviour
{
    /// <summary>
    /// An anchor of Vector3.zero means "not set": Update does nothing and the icon stays hidden, so
    /// an anchor exactly at the world origin is never shown.
    /// </summary>
    private Vector3 anchorPosition = Vector3.zero; /* anchor position to attach the icons to. right above the house, and the street name sign */
    private Vector3 offset = Vector3.zero;
    private GameObject obj;

    private Image icon;
    private RectTransform iconRect;
    private RectTransform canvasRectTransform;
    private bool updatePositions = true;
    private bool lockToScreen = false;

    //for live update of icons when camera moves. 
    private float lastCameraShift = 1f;

    private void Start ()
    {
        icon = transform.GetChild(0).GetComponent<Image>();  // required for neighborhood icon which is one layer further down the hierarchy
        if (icon == null) icon = transform.GetChild(0).GetChild(0).GetComponent<Image>();
        // The RectTransform always comes from the first child, even when the Image was found one
        // level lower.
        iconRect = transform.GetChild(0).GetComponent<RectTransform>();
        icon.gameObject.SetActive(false);

        canvasRectTransform = GetComponent<RectTransform>();
    }
	
	private void Update ()
    {
        if (anchorPosition != Vector3.zero)
        {
            float currentCameraShift = 1f;
            // Defaults to 1 when no GameUIScript exists.
            if (GameUIScript.S != null) currentCameraShift = 1 - GameUIScript.S.TotalCurrentShift;

            // A screen-locked icon is placed once after SetObj, and again only when the camera
            // shift value changes.
            if (lockToScreen && lastCameraShift != currentCameraShift)
            {
                updatePositions = true;
            }

            // An icon that is not locked follows its anchor every frame.
            if ( !lockToScreen &&  Camera.main)
            {
                // Calculating the position of the UI icon
                Vector3 viewportPoint = Camera.main.WorldToViewportPoint(anchorPosition);
                viewportPoint.z = 0; // make it centered on screen

                // Set the RectTransform's anchored position.
                // Adjust the viewportPoint values based on the size of the canvas, to accurately calculate the anchored position.
                viewportPoint.x *= canvasRectTransform.rect.width;
                viewportPoint.y *= canvasRectTransform.rect.height;

                // Viewport x and y run from 0 to 1, so scaling by the canvas size gives canvas
                // units. For example, (0.5, 0.25) on a 1080x1920 canvas gives (540, 480).
                iconRect.anchoredPosition3D = viewportPoint;
            }
            else if (updatePositions && Camera.main)
            {
                Vector3 viewportPoint = Camera.main.WorldToViewportPoint(anchorPosition);
                viewportPoint.z = 0;

                viewportPoint.x *= canvasRectTransform.rect.width;
                viewportPoint.y *= canvasRectTransform.rect.height;

                iconRect.anchoredPosition3D = viewportPoint;

                updatePositions = false;
            }

            lastCameraShift = currentCameraShift;
            // The icon first appears on the first frame that has an anchor.
            icon.gameObject.SetActive(true);
        }
    }

    public void SetObj (GameObject anchor)
    {
        if (anchor == null) return;
        // Anchor the position of the icons to this position
        obj = anchor;
        // The position is copied once, so later moves of the anchor object are not followed. This
        // overload keeps any offset set earlier.
        anchorPosition = anchor.transform.position;
    }

    public void SetObj(GameObject anchor, Vector3 offset)
    {
        if (anchor == null) return;
        // Anchor the position of the icons to this position
        this.offset = offset;
        obj = anchor;
        anchorPosition = anchor.transform.position;
    }

    /// <summary>
    /// Sets a position only: obj and offset keep their previous values. It re-arms updatePositions
    /// so a locked icon is placed again.
    /// </summary>
    public void SetObj(Vector3 position, bool lockToScreen = false)
    {
        anchorPosition = position;
        this.lockToScreen = lockToScreen;
        updatePositions = true;
    }

    public GameObject GetObj()
    {
        return obj;
    }

    public Vector3 GetPos()
    {
        // The offset only affects this value and not where the icon is drawn.
        return anchorPosition + offset;
    }
}
