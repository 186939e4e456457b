/*
 * Dialog for moving a camera waypoint. Setup lists each GridSystemScript.S.CameraWaypoints entry
 * as "position - name", preselects the given index and records it. Accept passes the original
 * index and the chosen position to ReorderWaypoint, then closes through MainUIScript.S.Cancel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WaypointReorderUIScript : MonoBehaviour {
	private Text sideText;
	private Dropdown selectionDropdown;
	
	private int index;
	
	private void Awake() {
		sideText = transform.GetChild(0).GetChild(1).GetComponent<Text>();
		selectionDropdown = transform.GetChild(0).GetChild(2).GetComponent<Dropdown>();
	}
	
	public void Accept() {
		GridSystemScript.S.ReorderWaypoint(index, selectionDropdown.value);
		MainUIScript.S.Cancel();
	}
	
	public void Setup(int index) {
		List<string> options = new List<string>();
		
		int i = 0;
		foreach(GameObject o in GridSystemScript.S.CameraWaypoints) {
			options.Add(i + " - " + o.name);
			i++;
		}
		
		selectionDropdown.options.Clear();
		selectionDropdown.AddOptions(options);
		selectionDropdown.value = index;
		
		// index must lie within the waypoint list; index 2 shows "Waypoint: 2 - " followed by that
		// object's name.
		sideText.text = "Waypoint: " + options[index];
		
		this.index = index;
	}
}
