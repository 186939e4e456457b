/*
 * Scales this object to fill the main orthographic camera's view, returning that width and height.
 */
using UnityEngine;

public class ScreenScaler : MonoBehaviour {

	public Vector2 Setup()
	{
		float vertExtent = Camera.main.orthographicSize * 2f;
		float horzExtent = vertExtent * Screen.width / Screen.height;
		
		transform.localScale=new Vector3(horzExtent,vertExtent,0.1f);

		return new Vector2(horzExtent,vertExtent);
	}
}
