/*
 * Places a UI icon over a stored world position every LateUpdate while isFollowingAnchor is set,
 * converting the camera's viewport point to canvas units and adding a 2D offset. Each SetObj
 * overload first anchors the icon to the canvas's lower-left corner with a centered pivot, then
 * stores the position.
 */
using UnityEngine;

public class TutorialIconUIScript : MonoBehaviour 
{
	private GameObject obj;
	public RectTransform iconRect;
	public RectTransform canvasRectTransform;
	public bool isFollowingAnchor;

	private Vector3 anchorPosition = new Vector3(0, 0, 0);

	private Vector2 offset2D = new Vector2();

	void LateUpdate()
	{
		if(isFollowingAnchor && canvasRectTransform != null)
		{
			// Create and adjust a new vector based on camera position, screen resolution, and an offset
			Vector3 vector = (Camera.main.WorldToViewportPoint(anchorPosition));
			vector.z = 0;
			// Example: viewport point (0.25, 0.5) on an 800 by 600 canvas gives (200, 300) before
			// the offset is added.
			vector.x *= canvasRectTransform.rect.width;
			vector.y *= canvasRectTransform.rect.height;

			// Apply to icon
			iconRect.anchoredPosition3D = vector;
			iconRect.anchoredPosition += offset2D;
		}
	}

	public void SetObj(GameObject anchor)
	{
		if(anchor == null) return;

		ResetTransform();

		obj = anchor;
		// The position is copied at call time, so later movement of the anchor object is not
		// followed.
		anchorPosition = anchor.transform.position;
	}

	public void SetObj(Vector3 anchorLocation, Vector2 offset2D)
	{
		ResetTransform();

		this.offset2D = offset2D;
		anchorPosition = anchorLocation;
	}

	public void SetObj(GameObject anchor, Vector2 offset2D)
	{
		if(anchor == null) return;

		ResetTransform();

		this.offset2D = offset2D;
		obj = anchor;
		anchorPosition = anchor.transform.position;
	}

	public void SetObj(Vector3 position)
	{
		ResetTransform();
		
		anchorPosition = position;
	}

	private void ResetTransform()
	{
		gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0,0);
		gameObject.GetComponent<RectTransform>().anchorMin = new Vector2(0,0);
		gameObject.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.5f);
	}

	public GameObject GetObj()
	{
		return obj;
	}

	public Vector3 GetPos()
	{
		return anchorPosition;
	}
}
