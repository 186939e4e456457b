/*
 * Keeps its RectTransform over a world position by projecting that position through the main
 * camera each frame, scaled to the CanvasScaler's reference resolution.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialHoverPositionHelper : MonoBehaviour 
{
	private RectTransform iconRect;
	private Vector3 anchorPosition = new Vector3(0, 0, 0);

	private float xScale = 1;
	private float yScale = 1;

	private Vector3 rectVector = new Vector3();
	private void Start()
	{
		iconRect = gameObject.GetComponent<RectTransform>();
		CanvasScaler scaler = GetComponent<CanvasScaler>();
		if (scaler != null) 
		{
			if(SystemInfo.deviceModel.Contains("iPad")) scaler.referenceResolution = new Vector2(2048, 1536);

			// If this mode is on, the scale must be calculated
			if (scaler.uiScaleMode == CanvasScaler.ScaleMode.ScaleWithScreenSize) {
				// These ratios of reference size to screen size turn pixels into canvas units; for
				// example, a reference width of 2048 on a 1024-wide screen gives 2.
				xScale = scaler.referenceResolution.x / Screen.width;
				yScale = scaler.referenceResolution.y / Screen.height;
			}
		}
	}

	private void Update()
	{
		if(anchorPosition != Vector3.zero)
		{
			// Get the UI position based off of the worldspace position with offset
			Vector3 uiPosition = Camera.main.WorldToViewportPoint(anchorPosition);

			// Subtracting half the icon width centers it horizontally, and the camera viewport's
			// xMin shifts it right when the camera starts past the screen's left edge.
			rectVector.x = (uiPosition.x * Screen.width * xScale * (1 - Camera.main.rect.xMin)) - (iconRect.rect.width / 2) + (Screen.width * Camera.main.rect.xMin);
			rectVector.y = (uiPosition.y * Screen.height * yScale);					
			rectVector.z = uiPosition.z;

			iconRect.anchoredPosition3D = rectVector;
		}
	}
}
