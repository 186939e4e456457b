/*
 * Turns touch gestures into camera and view changes. Each public handler takes an EasyTouch
 * Gesture, checks the finger count and the current input mode, and forwards to Rotate, Pan, Zoom
 * or ViewSwitching. Those methods pick a GameManagerScript camera call from GameUIScript's current
 * UI state. Movement only happens outside menus (or on the profile layer) and while the camera is
 * not auto-moving. FingerTouchStart must run at the start of each touch, because it resets
 * isLongTouching and recomputes isRotating, which later drag, swipe and long-tap calls read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;
using InputMode = TutorialInterfaceManager.InputMode;

public class PlayerInterfaceScript : MonoBehaviour {
	/// <summary>
	/// Chooses how gestures map to actions, and starts as TwoFingered. In Normal, one finger pans
	/// and a twist rotates. In Foundation, one finger rotates only when the touch began on a
	/// Foundation collider, and pans otherwise. In TwoFingered, one finger rotates and two fingers
	/// pan.
	/// </summary>
	private InputMode currenctInputMode = InputMode.TwoFingered;
	
	//Singleton pattern
	public static PlayerInterfaceScript S;
	/// <summary>
	/// Set once a long tap has started a view switch and cleared only in FingerTouchStart, so a
	/// single held touch can switch views at most once.
	/// </summary>
	private bool isLongTouching;
	/// <summary>
	/// Computed by CheckCanRotate at touch start; true only when the ray under the finger first
	/// hits a collider tagged Foundation. Drag and Swipe read it in Foundation mode.
	/// </summary>
	private bool isRotating;
	private bool lockPlayerViewState;	//lock view state
	/// <summary>
	/// Blocks Rotate and Pan, but not Zoom or view switching.
	/// </summary>
	private bool disableMovement;

	/// <summary>
	/// While true, ViewSwitching returns early; Update clears it once tempDisableTimer passes
	/// tempDisableTime.
	/// </summary>
	private bool tempDisable;
	private float tempDisableTimer;
	/// <summary>
	/// Seconds of suppression. The flag clears on the first frame the timer exceeds this, so the
	/// window runs slightly past 3 seconds.
	/// </summary>
	private float tempDisableTime = 3;
	
	/// <summary>
	/// Each Awake overwrites S, so if several instances exist, the last one to wake is the one
	/// other scripts reach.
	/// </summary>
	private void Awake () {
		S = this;
	}
	
	// Use this for initialization
	private void Start () {
		// Sets EasyTouch's long-tap threshold to 0.4 seconds, which decides how soon LongTap, and
		// so ViewSwitching, can fire.
		EasyTouch.SetLongTapTime(0.4f);
	}
	
	// Update is called once per frame
	private void Update () {
		// Accumulates frame time only while suppressed; at 60 fps roughly 180 frames pass before
		// the timer exceeds 3 and the flag clears.
		if (tempDisable) {
			tempDisableTimer += Time.deltaTime;
			if (tempDisableTimer > tempDisableTime) {
				tempDisable = false;
				tempDisableTimer = 0;
			}
		}
		
	}
	
	/// <summary>
	/// Holding two fingers turns on zoom-out in GameManagerScript; the flag stays on until
	/// DoubleTouchEnd clears it.
	/// </summary>
	public void DoubleTouchStart(Gesture newGesture) {
		GameManagerScript.S.canZoomOut = true;
	}
	
	public void DoubleTouchEnd(Gesture newGesture) {
		GameManagerScript.S.canZoomOut = false;
	}
	
	
	/// <summary>
	/// Clears isLongTouching so this touch may switch views again, recomputes isRotating from the
	/// touched object, and shows the hold indicator only for a single finger that is not on UI.
	/// </summary>
	public void FingerTouchStart(Gesture newGesture) {
		
		//automatically stop any camera movement
		CameraManagerScript.S.TouchStop();
		isLongTouching = false;
		
		switch (GameUIScript.S.CurrentUIState)
		{
			case GameUIScript.UIState.Exterior:
				break;
			case GameUIScript.UIState.Interior:
				break;
			case GameUIScript.UIState.Room:
				break;
		}	
		
		//check can rotate
		CheckCanRotate(newGesture.position);
		
		if (!newGesture.isOverGui && newGesture.touchCount == 1) {
			GameUIScript.S.ShowHoldIndicator(newGesture);
		}
		
	}
	
	/// <summary>
	/// A quick tap off the UI becomes a click at that screen position; a tap on a button only hides
	/// the hold indicator.
	/// </summary>
	public void SimpleTap(Gesture newGesture) {
		
		//if I didn't click on a UI element (button)
		if (!newGesture.isOverGui) {
			GameManagerScript.S.Click(newGesture.position);
		}
		//stop long click
		GameUIScript.S.HideHoldIndicator();
	}
	
	
	/// <summary>
	/// Only single-finger gestures move the camera here; any other touch count just hides the hold
	/// indicator.
	/// </summary>
	public void Drag(Gesture newGesture) {
		if (newGesture.touchCount == 1) {
			
			switch (currenctInputMode)
			{
			case InputMode.Normal:
				Pan(newGesture);
				break;
			case InputMode.Foundation:
				if (isRotating) {
					Rotate(newGesture);	
				}
				else {
					Pan(newGesture);
				}
				break;
			case InputMode.TwoFingered:
				Rotate(newGesture);
				break;
			}	
			
		}
		
		//stop long click
		GameUIScript.S.HideHoldIndicator();
	}
	
	
	
	/// <summary>
	/// Uses the same mode mapping as Drag, so a fast flick moves the camera the same way a drag
	/// does.
	/// </summary>
	public void Swipe(Gesture newGesture) {
		
		if (newGesture.touchCount == 1) {
			
			switch (currenctInputMode)
			{
			case InputMode.Normal:
				Pan(newGesture);
				break;
			case InputMode.Foundation:
				if (isRotating) {
					Rotate(newGesture);		
				}
				else {
					Pan(newGesture);		
				}
				break;
			case InputMode.TwoFingered:
				Rotate(newGesture);
				break;
			}	
			
		}
		
		//stop long click
		GameUIScript.S.HideHoldIndicator();
	}
	
	
	public void DragEnd(Gesture newGesture) {		
	}
	
	public void SwipeEnd(Gesture newGesture) {
	}
	
	
	/// <summary>
	/// Needs exactly two touches; all three modes call Zoom identically.
	/// </summary>
	public void Pinch(Gesture newGesture) {	
		
		//disable pinch zoom in green person view
		if (GameUIScript.S.CurrentUIState != GameUIScript.UIState.Room_Inner && GameUIScript.S.CurrentUIState != GameUIScript.UIState.Exterior_Eye && newGesture.touchCount == 2) {
			switch (currenctInputMode)
			{
			case InputMode.Normal:
				Zoom(newGesture);
				break;
			case InputMode.Foundation:
				Zoom(newGesture);
				break;
			case InputMode.TwoFingered:
				Zoom(newGesture);
				break;
			}	

		}
		
		//stop long click
		GameUIScript.S.HideHoldIndicator();
	}
	
	
	
	
	
	/// <summary>
	/// A two-finger twist rotates only in Normal mode; the other modes rotate from one-finger drags
	/// instead.
	/// </summary>
	public void Twist(Gesture newGesture) {
		
		if (newGesture.touchCount == 2) {
			
			switch (currenctInputMode)
			{
			case InputMode.Normal:
				Rotate(newGesture);
				break;
			case InputMode.Foundation:
				break;
			case InputMode.TwoFingered:
				break;
			}	
			
		}
		
		//stop long click
		GameUIScript.S.HideHoldIndicator();
	}
	
	
	
	
	
	
	/// <summary>
	/// Two-finger drag pans only in TwoFingered mode, the counterpart of one-finger rotation in
	/// that mode.
	/// </summary>
	public void DragTwoFinger(Gesture newGesture) {
		if (newGesture.touchCount == 2) {
			
			
			switch (currenctInputMode)
			{
			case InputMode.Normal:
				break;
			case InputMode.Foundation:
				break;
			case InputMode.TwoFingered:
				Pan(newGesture);
				break;
				
			}	
			
		}
		
		//stop long click
		GameUIScript.S.HideHoldIndicator();
	}
	
	
	/// <summary>
	/// Mirrors DragTwoFinger for fast two-finger flicks.
	/// </summary>
	public void SwipeTwoFinger(Gesture newGesture) {
		
		if (newGesture.touchCount == 2) {
			
			switch (currenctInputMode)
			{
			case InputMode.Normal:
				break;
			case InputMode.Foundation:
				break;
			case InputMode.TwoFingered:
				Pan(newGesture);
				break;
			}	
			
		}
		
		//stop long click
		GameUIScript.S.HideHoldIndicator();
	}
	
	public void DragTwoFingerEnd(Gesture newGesture) {
		
	}
	
	public void SwipeTwoFingerEnd(Gesture newGesture) {
	}
	
	
	public void PinchEnd(Gesture newGesture) {
	}
	
	public void TwistEnd(Gesture newGesture) {
	}
	
	
	
	/// <summary>
	/// A long tap leads to ViewSwitching in every mode unless LockPlayerViewState is set.
	/// </summary>
	public void LongTap(Gesture newGesture) {

		if (lockPlayerViewState == true) {
			return;	
		}
		
		
		switch (currenctInputMode)
		{
		case InputMode.Normal:
			ViewSwitching(newGesture);
			break;
		case InputMode.Foundation:
			ViewSwitching(newGesture);
			break;
		case InputMode.TwoFingered:
			ViewSwitching(newGesture);
			break;
		}	
	}
	
	public void DoubleTap(Gesture newGesture) {
		
	}
	
	/// <summary>
	/// Waits half the camera's auto-move time, then hides or shows the roof; it runs only when
	/// started with StartCoroutine.
	/// </summary>
	IEnumerator LateHideRoof (bool isHide) {
		yield return new WaitForSeconds(CameraManagerScript.S.autoMoveTime/2);
		GameManagerScript.S.HideRoof(isHide);
	}
	
	
	/// <summary>
	/// Casts an unbounded ray from the main camera through the touch point. isRotating becomes true
	/// only if the nearest hit has the Foundation tag; a miss or any other tag clears it.
	/// </summary>
	public void CheckCanRotate (Vector3 touchPosition) {
		RaycastHit hit = new RaycastHit();
		
		Ray theRay = Camera.main.ScreenPointToRay(touchPosition);
        Physics.Raycast(theRay, out hit);
		if (hit.collider != null) {	
			//if hit the foundation
			if (hit.collider.gameObject.tag == "Foundation") {
				isRotating = true;
			}
			else {
				isRotating = false;
			}	
		}
		else {
			isRotating = false;
		}
	}
	
	
	
	/// <summary>
	/// Converts the gesture into a signed twist for the current UI state's rotate call. Normal uses
	/// -twistAngle/20, Foundation -dx/10 and TwoFingered -dx/3, so a 30-pixel rightward drag in
	/// TwoFingered gives -10.
	/// </summary>
	private void Rotate(Gesture newGesture) {
		if (disableMovement == true) {
			return;
		}

		
		float twist =0;
		//Ajust value
		switch (currenctInputMode)
		{
		case InputMode.Normal:
			twist = -newGesture.twistAngle / 20;
			break;
		case InputMode.Foundation:
			twist = -newGesture.deltaPosition.x / 10;
			break;
		case InputMode.TwoFingered:
			twist = -newGesture.deltaPosition.x / 3;
			break;
		}

        //don't move if we aren't in a menu or the current UI flag is set to show that we are not in a menu
        if (ManagerScript.S.InMenu == false || GameUIScript.S.UIFlags == (int)GameUIScript.GameCanvasLayer.PROFILE) {
		
			// Skipped while the camera auto-moves or the finger is over UI. The menu test above
			// needs UIFlags to equal the PROFILE value exactly, not merely include it.
			if (CameraManagerScript.S.IsAutoMove == false && newGesture.isOverGui == false) {
				switch (GameUIScript.S.CurrentUIState)
				{
				case GameUIScript.UIState.Exterior:
						GameManagerScript.S.RotateCamera_Exterior (twist);
					break;
				case GameUIScript.UIState.Interior:
					GameManagerScript.S.RotateCamera_House (twist);
					break;
				case GameUIScript.UIState.Room:
					GameManagerScript.S.RotateCamera_Room (twist);
					break;
				case GameUIScript.UIState.Interior_TopDown:
					// In TwoFingered mode the twist is recomputed as the change in the finger's
					// angle around the screen centre, so circling the finger turns the top-down
					// view.
					if (currenctInputMode == InputMode.TwoFingered) {
					/////just to fix exceptional cases where screen point dragging doesn't accurately represent camera rotation
						Vector2 center = new Vector2(Screen.width / 2, Screen.height / 2);
						//measure out difference between old and new angle of finger to the center
						Vector2 oldPoint = newGesture.position - newGesture.deltaPosition - center;
						// Vector2.Angle is unsigned, 0 to 180; flipping it for points below the
						// centre maps it onto 0 to 360.
						float theta1 = Vector2.Angle(Vector2.right, oldPoint);
						if (oldPoint.y < 0) {
							theta1 = 360 - theta1;
						}
						
						Vector2 newPoint = newGesture.position - center;
						float theta2 = Vector2.Angle(Vector2.right, newPoint);
						if (newPoint.y < 0) {
							theta2 = 360 - theta2;
						}
						// Wraps the difference into -180..180. Example: old offset (100,-10) gives
						// theta1 about 354.3 and new offset (100,10) gives theta2 about 5.7. The
						// raw -348.6 keeps its sign under %, then becomes 11.4.
						twist = theta2 - theta1;
						twist %= 360;
						
						if (twist > 180) {
							twist -= 360;
						}
						else if (twist < - 180) {
							twist = 360 + twist;
						}
						// Caps one frame's rotation at 20 degrees either way, so a finger passing
						// near the centre, where small moves swing the angle widely, cannot spin
						// the view.
						float maxTwist = 20f;
						if (twist >= 0f) {
							twist = Mathf.Min (maxTwist, twist);
							GameManagerScript.S.RotateCamera_House_TopDown (twist);
						}
						else {
							twist = Mathf.Max (-maxTwist, twist);
							GameManagerScript.S.RotateCamera_House_TopDown (twist);
						}
					}
					else {
						GameManagerScript.S.RotateCamera_House_TopDown (twist);
					}


					break;
				case GameUIScript.UIState.Exterior_Eye:
					GameManagerScript.S.RotateCamera_Exterior_Eye (twist);
					break;
				case GameUIScript.UIState.Room_Eye:
					GameManagerScript.S.RotateCamera_Room_Eye (twist);
					break;
				case GameUIScript.UIState.Room_Inner:
					GameManagerScript.S.RotateCamera_Room_Inner (twist);
					break;
				case GameUIScript.UIState.Room_Person:
					GameManagerScript.S.RotateCamera_Room_Person (twist);
					break;
				}	
			}		
			
		}
		//stop long click
		GameUIScript.S.HideHoldIndicator();
	}
	
	
	
	
	
	/// <summary>
	/// Sends the negated drag delta, with start position and frame time, to the current state's pan
	/// call. Eye views divide the delta by 20 and Room_Person by 80, so a (40,0) drag there passes
	/// (-0.5,0). Exterior does not pan.
	/// </summary>
	private void Pan(Gesture newGesture) {
		
		if (disableMovement == true) {
			return;
		}
		
		//Adjust value
		switch (currenctInputMode)
		{
		case InputMode.Normal:
			
			break;
		case InputMode.Foundation:
			
			break;
		case InputMode.TwoFingered:
			
			break;
		}
		
		
		
		
		// Unlike in Rotate, the UI check wraps the whole pan, so a drag over UI never moves the
		// camera.
		if (!newGesture.isOverGui) 
		{
			
			//don't move if we aren't in a menu or the current UI flag is set to show that we are not in a menu
			if (ManagerScript.S.InMenu == false || GameUIScript.S.UIFlags == (int)GameUIScript.GameCanvasLayer.PROFILE) {
				if (CameraManagerScript.S.IsAutoMove == false) {
					switch (GameUIScript.S.CurrentUIState)
					{
					case GameUIScript.UIState.Exterior:
						break;
					case GameUIScript.UIState.Interior:
						GameManagerScript.S.PanCamera_House(newGesture.startPosition,-newGesture.deltaPosition,newGesture.deltaTime);
						break;
					case GameUIScript.UIState.Room:
						GameManagerScript.S.PanCamera_Room(newGesture.startPosition,-newGesture.deltaPosition,newGesture.deltaTime);
						break;
					case GameUIScript.UIState.Room_Eye:
						GameManagerScript.S.PanCamera_Room_Eye(newGesture.startPosition,-newGesture.deltaPosition/20,newGesture.deltaTime);
						break;
					case GameUIScript.UIState.Interior_TopDown:
						GameManagerScript.S.PanCamera_House_TopDown(newGesture.startPosition,-newGesture.deltaPosition,newGesture.deltaTime);
						break;
					case GameUIScript.UIState.Exterior_Eye:
						GameManagerScript.S.PanCamera_Exterior_Eye(newGesture.startPosition,-newGesture.deltaPosition/20,newGesture.deltaTime);
						break;
					case GameUIScript.UIState.Room_Person:
						GameManagerScript.S.PanCamera_Room_Person(newGesture.startPosition,-newGesture.deltaPosition/80, newGesture.deltaTime);
						break;
					}	
				}
			}
		}
		//stop long click
		GameUIScript.S.HideHoldIndicator();
	}
	
	
	
	
	
	
	/// <summary>
	/// Scales deltaPinch per state: Exterior, Interior, Room and top-down negate it, while the Eye
	/// and Inner states do not. For example, deltaPinch 50 gives -2 in Exterior and about 3.33 in
	/// Exterior_Eye. Room_Person ignores pinch, and disableMovement is not checked.
	/// </summary>
	private void Zoom(Gesture newGesture) {
		
		//Adjust value
		switch (currenctInputMode)
		{
		case InputMode.Normal:
			
			break;
		case InputMode.Foundation:
			
			break;
		case InputMode.TwoFingered:
			
			break;
		}
		

		//don't move if we aren't in a menu or the current UI flag is set to show that we are not in a menu
		if (ManagerScript.S.InMenu == false  || GameUIScript.S.UIFlags == (int)GameUIScript.GameCanvasLayer.PROFILE) {

			if (CameraManagerScript.S.IsAutoMove == false) {
				switch (GameUIScript.S.CurrentUIState)
				{
				case GameUIScript.UIState.Exterior:
					GameManagerScript.S.ZoomCamera_Exterior(- newGesture.deltaPinch / 25);
					break;
				case GameUIScript.UIState.Interior:
					GameManagerScript.S.ZoomCamera_House(-newGesture.deltaPinch / 50);
					break;
				case GameUIScript.UIState.Room:
					GameManagerScript.S.ZoomCamera_Room(- newGesture.deltaPinch / 50);
					break;
				case GameUIScript.UIState.Interior_TopDown:
					GameManagerScript.S.ZoomCamera_House_TopDown(-newGesture.deltaPinch / 50);
					break;
				case GameUIScript.UIState.Exterior_Eye:
					GameManagerScript.S.ZoomCamera_Exterior_Eye(newGesture.deltaPinch / 15 );
					break;
				case GameUIScript.UIState.Room_Eye:
					GameManagerScript.S.ZoomCamera_Room_Eye(newGesture.deltaPinch / 50);
					break;
				case GameUIScript.UIState.Room_Inner:
					GameManagerScript.S.ZoomCamera_Room_Inner(newGesture.deltaPinch / 50);
					break;
				case GameUIScript.UIState.Room_Person:
					break;
				}	
			}
		}
		//stop long click
		GameUIScript.S.HideHoldIndicator();
	}
	
	/// <summary>
	/// Acts only off UI, with fewer than two touches, outside menus (or on the profile layer),
	/// while the camera is still, once per touch, and not during game-selection animation or the
	/// temporary lock. It then moves to a closer view and starts ResetRenovationIcons unless the
	/// state defers or skips it.
	/// </summary>
	void ViewSwitching(Gesture newGesture) {
		//Adjust value
		switch (currenctInputMode)
		{
		case InputMode.Normal:
			
			break;
		case InputMode.Foundation:
			
			break;
		case InputMode.TwoFingered:
			
			break;
		}


		

		
		if (!newGesture.isOverGui) {
			if (newGesture.touchCount < 2) {

				//don't swap views if we aren't in a menu or the current UI flag is set to show that we are not in a menu
				if (ManagerScript.S.InMenu == false || GameUIScript.S.UIFlags == (int)GameUIScript.GameCanvasLayer.PROFILE) {

					if (CameraManagerScript.S.IsAutoMove == false && isLongTouching == false) {
						if (GameUIScript.S.GameSelectionAnimating() || tempDisable) {
							return;	
						}
						
						
						
						// Marks the touch as used before any transition, so repeated LongTap calls
						// within the same touch return early.
						isLongTouching = true;
						
						// Room needs no icon reset. Exterior with selection open leaves the reset
						// to DoExteriorToInterior, which runs it after the transition.
						bool skipGameSelection = false;
						
						//auto focus
						switch (GameUIScript.S.CurrentUIState)
						{
						case GameUIScript.UIState.Interior:
							GameManagerScript.S.InteriorToRoom(newGesture.position);
							break;
						case GameUIScript.UIState.Interior_TopDown:
							GameManagerScript.S.Interior_TopDownToRoom(newGesture.position);
							break;
						case GameUIScript.UIState.Room:
							skipGameSelection = true;
							break;
						case GameUIScript.UIState.Room_Eye:
							break;
						case GameUIScript.UIState.Room_Inner:
							
							break;
						case GameUIScript.UIState.Exterior_Eye:
							// With the game-selection UI open, the transition waits in a coroutine
							// until that UI has closed; otherwise the roof hides and the
							// transition runs now. In both cases the icons reset immediately.
							GameUIScript.S.Cancel();
							if (GameUIScript.S.GameSelectionUIActive()) {
								StartCoroutine(DoExterior_EyeToInterior());
							}
							else {
								GameManagerScript.S.HideRoof(true);
								GameManagerScript.S.Exterior_EyeToInterior();
							}

							break;
							
						case GameUIScript.UIState.Exterior:
							
							// Same wait as for Exterior_Eye, but the icon reset moves into the
							// coroutine so it follows the transition.
							GameUIScript.S.Cancel();
							if (GameUIScript.S.GameSelectionUIActive()) {
								skipGameSelection = true;
								StartCoroutine(DoExteriorToInterior());
							}
							else {
								GameManagerScript.S.HideRoof(true);
								GameManagerScript.S.ExteriorToInterior();
							}
							break;
						}
						if (skipGameSelection == false) {
							// Started on this component, so the reset stops if this object is
							// disabled or destroyed.
							StartCoroutine(GameManagerScript.S.ResetRenovationIcons (false));
						}
						
					}
				}
				
			}
			
		}
	}

	/// <summary>
	/// Waits at least one end of frame, then polls every frame until the game-selection UI is
	/// inactive before hiding the roof and entering the interior.
	/// </summary>
	IEnumerator DoExterior_EyeToInterior () {
		yield return new WaitForEndOfFrame();
		while (GameUIScript.S.GameSelectionUIActive()) {
			yield return new WaitForEndOfFrame();
		}
		GameManagerScript.S.HideRoof(true);
		GameManagerScript.S.Exterior_EyeToInterior();
	}


	/// <summary>
	/// Same wait as DoExterior_EyeToInterior, but resets renovation icons after the transition
	/// rather than before it.
	/// </summary>
	IEnumerator DoExteriorToInterior () {
		yield return new WaitForEndOfFrame();
		while (GameUIScript.S.GameSelectionUIActive()) {
			yield return new WaitForEndOfFrame();
		}
		GameManagerScript.S.HideRoof(true);
		GameManagerScript.S.ExteriorToInterior();
		StartCoroutine(GameManagerScript.S.ResetRenovationIcons (false));
	}
	
	public bool LockPlayerViewState {
		set {lockPlayerViewState = value;}
		get {return lockPlayerViewState;}
	}
	public bool DisableMovement {
		set {disableMovement = value;}
		get {return disableMovement;}
	}

	/// <summary>
	/// Write-only. Setting true restarts the timer so each call gives a full window; setting false
	/// ends suppression at once and leaves the timer as it is.
	/// </summary>
	public bool TempDisable {
		set { 
			tempDisable = value;
			if (value == true) {
				tempDisableTimer = 0;
			}
		}
	}
}
