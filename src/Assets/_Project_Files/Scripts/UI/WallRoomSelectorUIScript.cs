/*
 * Dropdown for picking a wall's room. Setup hides it, resets it to option 0 and records the wall
 * index. Any later change to a value above 0 hides it and passes that value to
 * GridSystemScript.S.SelectWall.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class WallRoomSelectorUIScript : MonoBehaviour {
	private Dropdown wallRoomSelectorDropdown;
	
	private int wallIndex;
	
	private void Awake() {
		wallRoomSelectorDropdown = transform.GetChild (0).GetComponent<Dropdown>();
	}
	
	// Use this for initialization
	void Start () {
		wallRoomSelectorDropdown.onValueChanged.AddListener(delegate {
			if(wallRoomSelectorDropdown.value > 0) {
				wallRoomSelectorDropdown.Hide();
				GridSystemScript.S.SelectWall(wallIndex, wallRoomSelectorDropdown.value);
			}
		});
	}
	
	public void Setup(int wallIndex) {
		wallRoomSelectorDropdown.Hide();
		// The listener ignores value 0, so this reset selects nothing.
		wallRoomSelectorDropdown.value = 0;
		this.wallIndex = wallIndex;
	}
}
