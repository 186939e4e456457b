/*Script that sets wall info to room!
 */

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Two-mode wall dialog. Setup with a side lists rooms for assigning one wall side, and Setup with
/// an id edits a required ID. assignWallToRoom records the last mode so Accept calls the matching
/// GridSystemScript method.
/// </summary>
public class WallRoomSelectionUIScript : MonoBehaviour {
	private Text selectRoomText;
	private Text sideText;
	private Dropdown selectionDropdown;
	private InputField idText;
	
	private int wallIndex;
	private int side;
	
	private bool assignWallToRoom = true;
	
	private void Awake() {
		selectRoomText = transform.GetChild(0).GetChild(0).GetComponent<Text>();
		sideText = transform.GetChild(0).GetChild(1).GetComponent<Text>();
		selectionDropdown = transform.GetChild(0).GetChild(2).GetComponent<Dropdown>();
		idText = transform.GetChild(0).GetChild(3).GetComponent<InputField>();
	}
	
	public void Accept() {
		if(assignWallToRoom) {
			// Subtracting one maps dropdown index to side value: Unassigned (0) becomes -1,
			// Exterior (1) becomes 0, and Rooms[k], shown at k+2, becomes k+1.
			GridSystemScript.S.AssignWallSide(wallIndex, side, selectionDropdown.value - 1);
		}
		else {
			GridSystemScript.S.AssignWallRequiredID(wallIndex, idText.text);
		}
		
		// The dialog is closed through MainUIScript.S.Cancel only after the change is applied.
		MainUIScript.S.Cancel();
	}
	
	public void Setup(int wallIndex, int side, int currentSide) {
		selectRoomText.enabled = true;
		selectionDropdown.enabled = true;
		idText.gameObject.SetActive(false);
		
		List<string> options = new List<string>();
		options.Add("Unassigned");
		options.Add("Exterior");
		
		foreach(Room r in GridSystemScript.S.Rooms) {
			options.Add(r.RoomName);
		}
		
		selectionDropdown.options.Clear();
		selectionDropdown.AddOptions(options);
		// This is the inverse of the mapping in Accept, so currentSide -1 selects Unassigned and 0
		// selects Exterior.
		selectionDropdown.value = currentSide + 1;
		
		sideText.text = "Side: " + side;
		
		this.wallIndex = wallIndex;
		this.side = side;
		
		this.assignWallToRoom = true;
	}
	
	public void Setup(int wallIndex, string id) {
		selectRoomText.enabled = false;
		selectionDropdown.enabled = false;
		idText.gameObject.SetActive(true);
			
		sideText.text = "Breakable Ability ID:";
		idText.enabled = true;
		idText.text = id;
		
		// side is left unchanged in this mode, and Accept does not read it while assignWallToRoom
		// is false.
		this.wallIndex = wallIndex;
			
		this.assignWallToRoom = false;
	}
}
