/*
 * Per-frame input router for the two editor tools, chosen by devTool. House mode forwards cancel,
 * mouse movement, left and right clicks, Control, Tab and the height keys to GridSystemScript.S.
 * Neighborhood mode forwards cancel, throttled movement and clicks outside UI to
 * NeighborhoodBuilderScript.S. Both modes send arrow or axis panning, scroll zoom and shift-drag
 * tilt to CameraManagerScript.S. While ControlsEnabled is false, only cancel is handled.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UserInterfaceScript : MonoBehaviour {
	public enum DevTool {
		house,
		neighborhood
	}
	
	public static UserInterfaceScript S;
	
	public DevTool devTool;
	
	private bool controlsEnabled = true;
	
	private Vector3 lastPosition = new Vector3(0,0,0);
	/// <summary>
	/// Pixel distance the mouse must move before neighborhood mode sends another MouseMove. A move
	/// from (100,100) to (103,103) is about 4.2, so nothing is sent.
	/// </summary>
	private int deadZone = 5;
	
	// Use this for initialization
	void Awake () {
		S = this;
	}
	
	// Update is called once per frame
	void Update () {
		if(devTool == DevTool.house) {
			// Cancel is checked before controlsEnabled, so it still works while other controls are
			// off. Because it tests the axis value, it fires on every frame the axis is non-zero.
			if(Input.GetAxis("Cancel") != 0) {
				GridSystemScript.S.Cancel();
				MainUIScript.S.Cancel();
			}
			
			if(!controlsEnabled) {
				return;
			}
		
			GridSystemScript.S.MouseMove(Input.mousePosition);
		
			// A left press also reaches the Shift check below, so a shift-click both clicks the
			// grid and sets the camera's tilt start point.
			if(Input.GetMouseButtonDown(0)) {
				GridSystemScript.S.Click(Input.mousePosition);
				lastPosition = new Vector3(0,0,0);
			}
			else if(Input.GetMouseButtonUp(0)) {
				GridSystemScript.S.UnClick();
			}
			
			if(Input.GetMouseButtonDown(1)) {
				GridSystemScript.S.RightClick(Input.mousePosition);	
			}
				
			if(Input.GetAxis("Horizontal") != 0) {
				CameraManagerScript.S.CameraMove(false, Input.GetAxis("Horizontal"));
			}
			if(Input.GetAxis("Vertical") != 0) {
				CameraManagerScript.S.CameraMove(true, Input.GetAxis("Vertical"));
			}
			if(Input.GetAxis("Mouse ScrollWheel") != 0) {
				CameraManagerScript.S.CameraZoom(Input.GetAxis("Mouse ScrollWheel"));	
			}
			
			if(Input.GetKey(KeyCode.LeftShift)) {
				if(Input.GetMouseButtonDown(0)) {
					CameraManagerScript.S.LastPos = Input.mousePosition;	
				}
				else if(Input.GetMouseButton(0)) {
					CameraManagerScript.S.CameraTilt();	
				}
			}
			
			if(Input.GetKeyDown(KeyCode.LeftControl)) {
				GridSystemScript.S.LeftControl(true);	
			}
			else if(Input.GetKeyUp(KeyCode.LeftControl)) {
				GridSystemScript.S.LeftControl(false);	
			}
			
			if(Input.GetKeyDown(KeyCode.Tab)) {
				GridSystemScript.S.SnapToGrid();
			}
			
			// ChangeHeight receives the direction (true for Equals, false for Minus) plus whether
			// the key went down or up, so it sees both press and release.
			if(Input.GetKeyDown(KeyCode.Equals)) {
				GridSystemScript.S.ChangeHeight(true, true);	
			}
			else if(Input.GetKeyUp(KeyCode.Equals)) {
				GridSystemScript.S.ChangeHeight(true, false);	
			}
			if(Input.GetKeyDown(KeyCode.Minus)) {
				GridSystemScript.S.ChangeHeight(false, true);	
			}
			else if(Input.GetKeyUp(KeyCode.Minus)) {
				GridSystemScript.S.ChangeHeight(false, false);	
			}
		}
		else if(devTool == DevTool.neighborhood) {
			if(Input.GetAxis("Cancel") != 0) {
				NeighborhoodBuilderScript.S.Cancel();
			}
			
			if(!controlsEnabled) {
				return;
			}
		
			// Distance is measured from the last position sent. Resetting lastPosition to the
			// origin after a click makes the next move be forwarded unless the cursor is within 5
			// pixels of the origin.
			if(Vector2.Distance(Input.mousePosition, lastPosition) > deadZone) {
				NeighborhoodBuilderScript.S.MouseMove(Input.mousePosition);
				lastPosition = Input.mousePosition;
			}
		
			if(Input.GetMouseButtonDown(0)) {
				// Presses over UI elements are dropped here, unlike house mode, which forwards
				// every left press.
				if(!EventSystem.current.IsPointerOverGameObject()) {
					NeighborhoodBuilderScript.S.Click(Input.mousePosition);
					lastPosition = new Vector3(0,0,0);
				}
			}
			else if(Input.GetMouseButtonUp(0)) {
				NeighborhoodBuilderScript.S.UnClick();
			}
				
			if(Input.GetAxis("Horizontal") != 0) {
				CameraManagerScript.S.CameraMove(false, Input.GetAxis("Horizontal"));
			}
			if(Input.GetAxis("Vertical") != 0) {
				CameraManagerScript.S.CameraMove(true, Input.GetAxis("Vertical"));
			}
			if(Input.GetAxis("Mouse ScrollWheel") != 0) {
				CameraManagerScript.S.CameraZoom(Input.GetAxis("Mouse ScrollWheel"));	
			}
			
			if(Input.GetKey(KeyCode.LeftShift)) {
				if(Input.GetMouseButtonDown(0)) {
					CameraManagerScript.S.LastPos = Input.mousePosition;	
				}
				else if(Input.GetMouseButton(0)) {
					CameraManagerScript.S.CameraTilt();	
				}
			}
		}
	}
	
	public bool ControlsEnabled {
		get {
			return this.controlsEnabled;
		}
		set {
			this.controlsEnabled = value;
		}
	}
}
