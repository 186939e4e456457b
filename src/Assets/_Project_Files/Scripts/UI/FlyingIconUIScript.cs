/*
 * Icon that flies toward a screen target and then destroys itself. SetPosition places the child
 * icon at the house's viewport position and, unless isTear, aims it at a fixed element inside
 * ManagerUIScript's hierarchy. Update steps it toward destination until it is within 10 units,
 * then destroys the whole object.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyingIconUIScript : MonoBehaviour {
	
	private Image icon;
	private RectTransform iconRect;
	private Vector3 destination = new Vector3();
	
	private float speed = 10f;
    // Use this for initialization
    void Start()
    {
        icon = transform.GetChild(0).transform.GetComponent<Image>();
        iconRect = transform.GetChild(0).transform.GetComponent<RectTransform>();
        icon.gameObject.SetActive(true);
    }
	// Update is called once per frame
	void Update () {
		if((destination - icon.transform.position).magnitude > 10)
        {
            Vector3 pos = icon.transform.position;
            // The step is a fixed 10 units per frame, not scaled by frame time, so flight time
            // depends on frame rate.
            pos += (destination - icon.transform.position).normalized * speed;
            icon.transform.position = pos;
        }
		else {
			Destroy(gameObject);
		}
	}
	
	public void SetPosition(Vector3 housePosition, bool isTear) {
        // The child is looked up again here because SetPosition can run before Start has assigned
        // icon and iconRect.
        icon = transform.GetChild(0).transform.GetComponent<Image>();
        iconRect = transform.GetChild(0).transform.GetComponent<RectTransform>();
        icon.gameObject.SetActive(true);
        if (!isTear)
        {
            this.destination = ManagerUIScript.S.transform.GetChild(3).GetChild(2).GetChild(1).transform.GetComponent<RectTransform>().position;
            // Subtracting the element's height puts the target below it. When isTear is true,
            // destination keeps its zero default.
            destination.y -= ManagerUIScript.S.transform.GetChild(3).GetChild(2).GetChild(1).transform.GetComponent<RectTransform>().rect.height;
        }
        Vector3 screenPos = Camera.main.WorldToViewportPoint(housePosition);
		
        // Only points strictly inside the viewport show the icon. For example, viewport (0.5, 0.5)
        // on 1920x1080 with a 100-wide icon anchors it at (910, 540).
        if(screenPos.x > 0f && screenPos.x < 1f && screenPos.y > 0f && screenPos.y < 1f) {
            iconRect.anchoredPosition3D = new Vector3(screenPos.x * Screen.width - iconRect.rect.width / 2, screenPos.y * Screen.height, screenPos.z);
            icon.gameObject.SetActive(true);
        }
		else {
			icon.gameObject.SetActive(false);
		}
	}
	
}
