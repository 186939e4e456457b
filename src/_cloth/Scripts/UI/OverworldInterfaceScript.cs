/*
 * Takes EasyTouch gesture callbacks for the overworld and passes them to the camera and overworld
 * managers. Every active handler returns while OverworldManagerScript.S.UnlockingCity is set, and
 * acts only when the camera isn't auto-moving. Once set, isPinching and isDoubleDragging block
 * one-finger panning. Only FingerTouchStart clears them, on a new touch.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class OverworldInterfaceScript : MonoBehaviour {

	public static OverworldInterfaceScript S;

	bool isPinching = false;
	bool isDoubleDragging = false;

	void Awake(){
		// The last instance to run Awake becomes the static S.
		S = this;

	}

	//Touch events
	public void FingerTouchStart(Gesture newGesture)
	{
		if (OverworldManagerScript.S.UnlockingCity) {
			return;
		}

		if(CameraManagerScript.S.IsAutoMove == false)
		{
			CameraManagerScript.S.TouchStop ();
			isPinching = false;
			isDoubleDragging = false;
		}

	}
	
	public void DoubleTouchEnd()
	{

	}
	
	public void SimpleTap(Gesture newGesture)
	{
		if (OverworldManagerScript.S.UnlockingCity) {
			return;
		}

		if(CameraManagerScript.S.IsAutoMove ==  false)
		{
			OverworldManagerScript.S.Click (newGesture.position);
		}
	}
	
	public void Drag(Gesture newGesture)
	{
		PanCamera (newGesture);
		
	}

	public void Swipe(Gesture newGesture)
	{
		PanCamera (newGesture);
	}
	
	public void DragEnd(Gesture newGesture)
	{
	}
	
	public void SwipeEnd(Gesture newGesture)
	{
		
	}
	
	public void Pinch(Gesture newGesture)
	{
		if (OverworldManagerScript.S.UnlockingCity) {
			return;
		}

		if(ManagerScript.S.InMenu == false && CameraManagerScript.S.IsAutoMove == false)
		{
			
			isPinching = true;
			OverworldManagerScript.S.ZoomCamera_Overworld(newGesture.deltaPinch);
		}
		
	}
	
	public void Twist(Gesture newGesture)
	{
		
	}
	
	public void DragTwoFinger(Gesture newGesture)
	{
		
	}
	
	public void SwipeTwoFinger(Gesture newGesture)
	{
		
	}
	
	public void DragTwoFingerEnd(Gesture newGesture)
	{
		
	}
	
	public void SwipeTwoFingerEnd(Gesture newGesture)
	{
	}
	
	public void PinchEnd(Gesture newGesture)
	{
		
	}
	
	public void TwistEnd(Gesture newGesture)
	{
		
	}

	void PanCamera(Gesture newGesture){
		if (OverworldManagerScript.S.UnlockingCity) {
			return;
		}

		// Only single-finger gestures pan, and only outside menus and when no pinch or rotation is
		// flagged.
		if (newGesture.touchCount == 1
		    && !isDoubleDragging
		    && !isPinching
		    && !CameraManagerScript.S.IsAutoMove
		    && ManagerScript.S.InMenu == false) {
			
			OverworldManagerScript.S.PanCamera_Overworld ((Vector3)newGesture.startPosition, (Vector3)(-newGesture.deltaPosition), newGesture.deltaTime, false);
		}
	}

	void RotateCamera(Gesture newGesture){
		if (OverworldManagerScript.S.UnlockingCity) {
			return;
		}

		if(ManagerScript.S.InMenu == false && CameraManagerScript.S.IsAutoMove == false)
		{
			isDoubleDragging = true;
			// The horizontal drag is divided by 10 and negated, so a 50-unit drag rotates by -5.
			NeighborhoodManagerScript.S.RotateCamera_Neighborhood(-newGesture.deltaPosition.x/10.0f);
		}
	}
}
