/*
 * Places a city marker on a world-map image. Setup either creates a new green marker as the last
 * child or tints an existing child green, and records which child is current. OnPointerClick moves
 * that marker to the clicked local point and sends the position, divided by half the map size, to
 * NeighborhoodBuilderScript.S.MapPosition. Setup must run before any click, since currentID starts
 * at -1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WorldMapToolUIScript : MonoBehaviour, IPointerClickHandler {
	
	private float mapHeight;
	private float mapWidth;
	
	private int currentID = -1;
	
	// Use this for initialization
	void Awake () {
		// With a centered pivot, halving the size makes positions run from -1 to 1 on each axis.
		// For example, a click at local x 100 on a 400-wide map gives 0.5.
		mapHeight = this.transform.GetComponent<RectTransform>().rect.height/2f;
		mapWidth = this.transform.GetComponent<RectTransform>().rect.width/2f;
	}
	
	public void OnPointerClick(PointerEventData e) {
		Vector2 localCursor;
		
        // Clicks that cannot be mapped into the rectangle are ignored and leave the marker where
        // it is.
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(GetComponent<RectTransform>(), e.position, e.pressEventCamera, out localCursor))
            return;
		
		GameObject o = transform.GetChild(currentID).gameObject;
		o.GetComponent<RectTransform>().anchoredPosition = localCursor;
		
		Vector2 mapPos = new Vector2(localCursor.x/mapWidth, localCursor.y/mapHeight);
		NeighborhoodBuilderScript.S.MapPosition = new Vector3(mapPos.x, mapPos.y, 0);
	}
	
	public void Setup(int id, string cityName) {
		if(id == -1) {
			// childCount taken before instantiating equals the new marker's index once it is
			// parented as the last child.
			currentID = transform.childCount;
			GameObject o = Instantiate(Resources.Load<GameObject>("UI/LocationMarker"), Vector3.zero, Quaternion.identity);
			o.transform.SetParent(transform, false);
			o.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
			o.GetComponent<Image>().color = Color.green;
		}
		else {
			transform.GetChild(id).GetComponent<Image>().color = Color.green;
			currentID = id;
		}
	}
}
