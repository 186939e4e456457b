/*
 * Pans, flings and zooms the main camera for several view modes, each keeping its own orbit
 * origin, look-at point, bounds and last-drag fields. Most pan methods project the start and end
 * of a screen drag onto the horizontal plane y = 1 and move the camera by the world-space
 * difference. The house and room pans also shift the orbit origin and look-at point by the same
 * amount, so the camera keeps its framing. PanCamera_House, PanCamera_Room and
 * PanCamera_House_TopDown store the drag delta and time. The matching PanCameraEnd methods then
 * turn those stored values into a velocity on the camera's Rigidbody. Zoom methods raise or lower
 * the orbit origin and height term, derive the orbit radius from cameraAngle, and place the camera
 * through the GetCameraOrbitPosition methods.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class GameManagerScript : MonoBehaviour {

	/// <summary>
	/// Returning on a zero deltaTime keeps a zero from being stored in lastDeltaTime_House.
	/// PanCameraEnd_House later divides by that stored value.
	/// </summary>
	public void PanCamera_House (Vector3 startPosition, Vector3 deltaPosition, float deltaTime) {
		if (deltaTime == 0) {
			return;
		}

		// Both rays hit the plane at y = 1, since Plane(Vector3.up, -1) holds the points where y -
		// 1 = 0. If a ray misses the plane, its point stays at the zero vector.
		Ray startRay = Camera.main.ScreenPointToRay(startPosition);
		Ray endRay = Camera.main.ScreenPointToRay(startPosition + deltaPosition);
		Plane plane = new Plane (Vector3.up, -1);
		float distance;
		Vector3 startPoint = new Vector3 ();
		Vector3 endPoint = new Vector3 ();
		startPoint = new Vector3 ();
		if (plane.Raycast (startRay, out distance)) {
			startPoint = startRay.GetPoint (distance);
		}
		if (plane.Raycast (endRay, out distance)) {
			endPoint = endRay.GetPoint (distance);
		}

		// World displacement under the finger. The camera moves by this amount in the drag's
		// direction. Both points lie on y = 1, so y is zero when both rays hit.
		Vector3 finalPosition = endPoint - startPoint;
		Vector3 tempTarget = new Vector3 (cameraOrbit_origin_House.x + finalPosition.x, cameraOrbit_origin_House.y + finalPosition.y, cameraOrbit_origin_House.z + finalPosition.z);
		Vector2 tempTarget2D = new Vector2 (tempTarget.x, tempTarget.z);
		Vector2 tempCenter2D = new Vector2 (cameraOrbit_center_House.x, cameraOrbit_center_House.z);
		Vector2 tempDelta = tempTarget2D - tempCenter2D;
		// Checks in the XZ plane whether the moved origin stays inside a circle of radius
		// cameraOrbit_R_House around the center. Squared lengths are compared, so no square root
		// is needed. Example: center (0,0), R 10, target (6,8) gives 36 + 64 = 100 <= 100, which
		// counts as inside.
		if (tempDelta.x * tempDelta.x + tempDelta.y * tempDelta.y <= cameraOrbit_R_House * cameraOrbit_R_House) {
			Camera.main.transform.Translate (finalPosition, Space.World);
			cameraOrbit_origin_House = cameraOrbit_origin_House + finalPosition;
			cameraOrbit_lookAtPoint_House = cameraOrbit_lookAtPoint_House + finalPosition;
			lastDeltaTime_House = deltaTime;
			lastDeltaPosition_House = deltaPosition;
		} else {
			// Outside the circle, the origin is placed on the rim in the direction of the drag
			// target.
			Vector2 dir = new Vector2 (tempTarget.x - cameraOrbit_center_House.x, tempTarget.z - cameraOrbit_center_House.z);
			float result = 0;
			// Vector2.Angle gives only 0 to 180 degrees, so a negative y turns it into 360 minus
			// the angle to cover the full turn. Example: dir (0,-5) gives 90, then 270; cos 0 and
			// sin -1 put the origin at center + (0, -0.99R).
			result = Vector2.Angle (Vector2.right, dir);
			if (dir.y < 0) {
				result = 360 - result;
			}
			// Using 0.99 of the radius leaves the origin just inside the circle, so the next drag
			// starts from an inside position. The origin keeps its current height.
			Vector3 tempPos = new Vector3 (cameraOrbit_R_House * 0.99f * Mathf.Cos (result*Mathf.Deg2Rad), cameraOrbit_origin_House.y, cameraOrbit_R_House * 0.99f * Mathf.Sin(result * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_House.x, 0, cameraOrbit_center_House.z);
			// Camera, origin and look-at point all move by this same translation, which keeps
			// their offsets unchanged.
			Vector3 tempTranslation = tempPos - cameraOrbit_origin_House;
			Camera.main.transform.Translate (tempTranslation, Space.World);
			cameraOrbit_origin_House = cameraOrbit_origin_House + tempTranslation;
			cameraOrbit_lookAtPoint_House = cameraOrbit_lookAtPoint_House + tempTranslation;
			lastDeltaTime_House = deltaTime;
			lastDeltaPosition_House = deltaPosition;
		}
	}

	/// <summary>
	/// Works like PanCamera_House but uses the room orbit fields, and records the room's last drag
	/// for PanCameraEnd_Room.
	/// </summary>
	public void PanCamera_Room (Vector3 startPosition, Vector3 deltaPosition, float deltaTime) {
		if (deltaTime == 0) {
			return;
		}

		Ray startRay = Camera.main.ScreenPointToRay(startPosition);
		Ray endRay = Camera.main.ScreenPointToRay(startPosition + deltaPosition);
		Plane plane = new Plane (Vector3.up, -1);
		float distance;
		Vector3 startPoint = new Vector3 ();
		Vector3 endPoint = new Vector3 ();
		startPoint = new Vector3 ();
		if (plane.Raycast (startRay, out distance)) {
			startPoint = startRay.GetPoint (distance);
		}
		if (plane.Raycast (endRay, out distance)) {
			endPoint = endRay.GetPoint (distance);
		}

		Vector3 finalPosition = endPoint - startPoint;
		Vector3 tempTarget = new Vector3 (cameraOrbit_origin_Room.x + finalPosition.x, cameraOrbit_origin_Room.y + finalPosition.y, cameraOrbit_origin_Room.z + finalPosition.z);
		Vector2 tempTarget2D = new Vector2 (tempTarget.x, tempTarget.z);
		Vector2 tempCenter2D = new Vector2 (cameraOrbit_center_Room.x, cameraOrbit_center_Room.z);
		Vector2 tempDelta = tempTarget2D - tempCenter2D;
		if (tempDelta.x * tempDelta.x + tempDelta.y * tempDelta.y <= cameraOrbit_R_Room * cameraOrbit_R_Room) {
			Camera.main.transform.Translate (finalPosition, Space.World);
			cameraOrbit_origin_Room = cameraOrbit_origin_Room + finalPosition;
			cameraOrbit_lookAtPoint_Room = cameraOrbit_lookAtPoint_Room + finalPosition;
			lastDeltaTime_Room = deltaTime;
			lastDeltaPosition_Room = deltaPosition;
		} else {
			Vector2 dir = new Vector2 (tempTarget.x - cameraOrbit_center_Room.x, tempTarget.z - cameraOrbit_center_Room.z);
			float result = 0;
			result = Vector2.Angle (Vector2.right, dir);
			if (dir.y < 0) {
				result = 360 - result;
			}
			Vector3 tempPos = new Vector3 (cameraOrbit_R_Room * 0.99f * Mathf.Cos (result*Mathf.Deg2Rad), cameraOrbit_origin_Room.y, cameraOrbit_R_Room * 0.99f * Mathf.Sin(result * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_Room.x, 0, cameraOrbit_center_Room.z);
			Vector3 tempTranslation = tempPos - cameraOrbit_origin_Room;
			Camera.main.transform.Translate (tempTranslation, Space.World);
			cameraOrbit_origin_Room = cameraOrbit_origin_Room + tempTranslation;
			cameraOrbit_lookAtPoint_Room = cameraOrbit_lookAtPoint_Room + tempTranslation;
			lastDeltaTime_Room = deltaTime;
			lastDeltaPosition_Room = deltaPosition;
		}
	}

	/// <summary>
	/// Moves the camera sideways along its right vector by the horizontal screen delta. It takes
	/// the translation this produces, limits its XZ part to the eye-mode circle and its height to
	/// min_Y_Room_Eye..max_Y_Room_Eye, and then applies only the limited move.
	/// </summary>
	public void PanCamera_Room_Eye (Vector3 startPosition, Vector3 deltaPosition, float deltaTime) {
		if (deltaTime == 0) {
			return;
		}

		Vector3 oldPos = Camera.main.transform.position;
		Vector3 finalPosition = Vector3.zero;
		Vector3 tempTranslation = Vector3.zero;

		// A trial move: the camera is translated so the world translation along its right vector
		// can be read back. It is restored below.
		Camera.main.transform.Translate (Camera.main.transform.right * deltaPosition.x, Space.World);
		tempTranslation = Camera.main.transform.position - oldPos;
		// Height is set to zero because only X and Z are tested against the circle.
		Vector3 tempTarget = new Vector3 (cameraOrbit_origin_Room_Eye.x + tempTranslation.x, 0, cameraOrbit_origin_Room_Eye.z + tempTranslation.z);
		Vector2 tempTarget2D = new Vector2 (tempTarget.x, tempTarget.z);
		Vector2 tempCenter2D = new Vector2 (cameraOrbit_center_Room_Eye.x, cameraOrbit_center_Room_Eye.z);
		Vector2 tempDelta = tempTarget2D - tempCenter2D;

		if (tempDelta.x * tempDelta.x + tempDelta.y * tempDelta.y <= cameraOrbit_R_Room_Eye * cameraOrbit_R_Room_Eye) {
			finalPosition.x = tempTranslation.x;
			finalPosition.z = tempTranslation.z;
		} else {
			Vector2 dir = new Vector2 (tempTarget.x - cameraOrbit_center_Room_Eye.x, tempTarget.z - cameraOrbit_center_Room_Eye.z);
			float result = 0;
			result = Vector2.Angle (Vector2.right, dir);
			if (dir.y < 0) {
				result = 360 - result;
			}

			// Projects onto 0.99 of the radius as in PanCamera_House. The y this gives is replaced
			// by the height clamp below.
			Vector3 tempPos = new Vector3 (cameraOrbit_R_Room_Eye * 0.99f * Mathf.Cos (result*Mathf.Deg2Rad), 0, cameraOrbit_R_Room_Eye * 0.99f * Mathf.Sin(result * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_Room_Eye.x, 0, cameraOrbit_center_Room_Eye.z);
			finalPosition = tempPos - cameraOrbit_origin_Room_Eye;
		}
	
		// Example: origin y 2, trial y 0.5, max 2.3. The sum 2.5 exceeds 2.3, so only 0.3 of
		// vertical movement is kept.
		if (cameraOrbit_origin_Room_Eye.y + tempTranslation.y > max_Y_Room_Eye) {
			finalPosition.y = max_Y_Room_Eye - cameraOrbit_origin_Room_Eye.y;
		} else if (cameraOrbit_origin_Room_Eye.y + tempTranslation.y < min_Y_Room_Eye) {
			finalPosition.y = min_Y_Room_Eye - cameraOrbit_origin_Room_Eye.y;
		} else {
			finalPosition.y = tempTranslation.y;
		}

		// Undoes the trial move. Without this, the limited translation would stack on top of the
		// unclamped one.
		Camera.main.transform.position = oldPos;
		Camera.main.transform.Translate (finalPosition, Space.World);
		cameraOrbit_origin_Room_Eye = cameraOrbit_origin_Room_Eye + finalPosition;
		cameraOrbit_lookAtPoint_Room_Eye = cameraOrbit_lookAtPoint_Room_Eye + finalPosition;
		// Only the time is recorded here; no drag position is stored for this mode.
		lastDeltaTime_Room_Eye = deltaTime;
	}

	public void PanCamera_Room_Inner (Vector3 startPosition, Vector3 deltaPosition, float deltaTime) {
	}

	/// <summary>
	/// Moves along the camera's own axes: screen x goes to local right and screen y to local
	/// forward. Afterwards, the world X and Z position is clamped into the min/max box. If the
	/// camera is tilted, forward movement also changes its height, and height is not clamped. No
	/// last-drag values are stored.
	/// </summary>
	public void PanCamera_Room_Person (Vector3 startPosition, Vector3 deltaPosition, float deltaTime) {
		if (deltaTime == 0) {
			return;
		}

		Vector3 finalPosition = new Vector3 (deltaPosition.x, 0, deltaPosition.y);

		// The move happens first and the clamp second, so the camera may briefly pass the bound
		// within this call but ends each call inside it.
		Camera.main.transform.Translate (finalPosition, Space.Self);

		Vector3 testPos = Camera.main.transform.position;
		if (Camera.main.transform.position.x > max_X_Room_Person) {
			testPos.x = max_X_Room_Person;
		}
		if (Camera.main.transform.position.x < min_X_Room_Person) {
			testPos.x = min_X_Room_Person;
		}
		if (Camera.main.transform.position.z > max_Z_Room_Person) {
			testPos.z = max_Z_Room_Person;
		}
		if (Camera.main.transform.position.z < min_Z_Room_Person) {
			testPos.z = min_Z_Room_Person;
		}
		Camera.main.transform.position = testPos;
	}

	//topdown

	public void PanCamera_House_TopDown (Vector3 startPosition, Vector3 deltaPosition, float deltaTime) {
		// Top-down pan: the same plane projection, but each axis of the camera's own position is
		// clamped to a box. The orbit origin is not touched. Example: camera x 5, move 3, max 7.
		// The target 8 is over the bound, so finalPosition.x becomes 7 - 5 = 2.
		if (deltaTime == 0) {
			return;
		}

		Ray startRay = Camera.main.ScreenPointToRay(startPosition);
		Ray endRay = Camera.main.ScreenPointToRay(startPosition + deltaPosition);
		Plane plane = new Plane (Vector3.up, -1);
		float distance;
		Vector3 startPoint = new Vector3 ();
		Vector3 endPoint = new Vector3 ();
		startPoint = new Vector3 ();
		if (plane.Raycast (startRay, out distance)) {
			startPoint = startRay.GetPoint (distance);
		}
		if (plane.Raycast (endRay, out distance)) {
			endPoint = endRay.GetPoint (distance);
		}

		Vector3 finalPosition = endPoint - startPoint;
		Vector3 tempTarget = new Vector3 (Camera.main.transform.position.x + finalPosition.x, Camera.main.transform.position.y + finalPosition.y, Camera.main.transform.position.z + finalPosition.z);
		if (tempTarget.x < min_X_House_TopDown) {
			finalPosition.x = min_X_House_TopDown - Camera.main.transform.position.x;
		} else if (tempTarget.x > max_X_House_TopDown) {
			finalPosition.x = max_X_House_TopDown - Camera.main.transform.position.x;
		} 
		if (tempTarget.y < min_Y_House_TopDown) {
			finalPosition.y = min_Y_House_TopDown - Camera.main.transform.position.y;
		} else if (tempTarget.y > max_Y_House_TopDown) {
			finalPosition.y = max_Y_House_TopDown - Camera.main.transform.position.y;
		} 
		if (tempTarget.z < min_Z_House_TopDown) {
			finalPosition.z = min_Z_House_TopDown - Camera.main.transform.position.z;
		} else if (tempTarget.z > max_Z_House_TopDown) {
			finalPosition.z = max_Z_House_TopDown - Camera.main.transform.position.z;
		} 

		Camera.main.transform.Translate (finalPosition, Space.World);
		lastDeltaTime_House_TopDown = deltaTime;
		lastDeltaPosition_House_TopDown = deltaPosition;
	}
		

	/// <summary>
	/// Starts a fling after a drag ends. It projects the stored last delta from the given screen
	/// point onto the same plane and divides the world displacement by the stored delta time. The
	/// result is set as the Rigidbody velocity, so physics carries the camera on.
	/// </summary>
	public void PanCameraEnd_Exterior (Vector2 startPosition) {

		// The zero check guards the division below.
		if (lastDeltaTime_Exterior == 0) {
			return;
		}

		Ray startRay = Camera.main.ScreenPointToRay(startPosition);
		Ray endRay = Camera.main.ScreenPointToRay(startPosition + lastDeltaPosition_Exterior);
		Plane plane = new Plane (Vector3.up, -1);
		float distance;
		Vector3 startPoint = new Vector3 ();
		Vector3 endPoint = new Vector3 ();
		startPoint = new Vector3 ();
		if (plane.Raycast (startRay, out distance)) {
			startPoint = startRay.GetPoint (distance);
		}
		if (plane.Raycast (endRay, out distance)) {
			endPoint = endRay.GetPoint (distance);
		}

		Vector3 finalPosition = endPoint - startPoint;
		// Example: a displacement of (0.5, 0, 0) over 0.02 seconds gives a velocity of (25, 0, 0)
		// units per second.
		Vector3 velocity = finalPosition / lastDeltaTime_Exterior;
		Camera.main.gameObject.GetComponent<Rigidbody> ().velocity = velocity;
	}

	/// <summary>
	/// Eye-mode fling. The stored horizontal delta is applied as a trial move along the camera's
	/// right vector. The resulting translation is read back, the position restored, and translation
	/// divided by time gives the velocity.
	/// </summary>
	public void PanCameraEnd_Exterior_Eye (Vector2 startPosition) {

		if (lastDeltaTime_Exterior_Eye == 0) {
			return;
		}
		// Clears the stored vertical delta in the field itself, so the zero persists after this
		// call.
		lastDeltaPosition_Exterior_Eye.y = 0;

		Vector3 oldPos = Camera.main.transform.position;
		Vector3 tempTranslation = Vector3.zero;
		Camera.main.transform.Translate (Camera.main.transform.right * lastDeltaPosition_Exterior_Eye.x, Space.World);
		tempTranslation = Camera.main.transform.position - oldPos;
		Vector3 velocity = tempTranslation / lastDeltaTime_Exterior_Eye;

		// The position must be restored before the velocity is set, or the fling would start from
		// the trial position.
		Camera.main.transform.position = oldPos;
		Camera.main.gameObject.GetComponent<Rigidbody> ().velocity = velocity;
	}

	/// <summary>
	/// Same fling calculation, using the house drag recorded by PanCamera_House.
	/// </summary>
	public void PanCameraEnd_House (Vector2 startPosition) {

		if (lastDeltaTime_House == 0) {
			return;
		}

		Ray startRay = Camera.main.ScreenPointToRay(startPosition);
		Ray endRay = Camera.main.ScreenPointToRay(startPosition + lastDeltaPosition_House);
		Plane plane = new Plane (Vector3.up, -1);
		float distance;
		Vector3 startPoint = new Vector3 ();
		Vector3 endPoint = new Vector3 ();
		startPoint = new Vector3 ();
		if (plane.Raycast (startRay, out distance)) {
			startPoint = startRay.GetPoint (distance);
		}
		if (plane.Raycast (endRay, out distance)) {
			endPoint = endRay.GetPoint (distance);
		}

		Vector3 finalPosition = endPoint - startPoint;
		Vector3 velocity = finalPosition / lastDeltaTime_House;
		Camera.main.gameObject.GetComponent<Rigidbody> ().velocity = velocity;
	}

	/// <summary>
	/// Same fling calculation, using the room drag recorded by PanCamera_Room.
	/// </summary>
	public void PanCameraEnd_Room (Vector2 startPosition) {

		if (lastDeltaTime_Room == 0) {
			return;
		}

		Ray startRay = Camera.main.ScreenPointToRay(startPosition);
		Ray endRay = Camera.main.ScreenPointToRay(startPosition + lastDeltaPosition_Room);
		Plane plane = new Plane (Vector3.up, -1);
		float distance;
		Vector3 startPoint = new Vector3 ();
		Vector3 endPoint = new Vector3 ();
		startPoint = new Vector3 ();
		if (plane.Raycast (startRay, out distance)) {
			startPoint = startRay.GetPoint (distance);
		}
		if (plane.Raycast (endRay, out distance)) {
			endPoint = endRay.GetPoint (distance);
		}

		Vector3 finalPosition = endPoint - startPoint;
		Vector3 velocity = finalPosition / lastDeltaTime_Room;
		Camera.main.gameObject.GetComponent<Rigidbody> ().velocity = velocity;
	}

	public void PanCameraEnd_Room_Eye (Vector2 startPosition) {

		if (lastDeltaTime_Room_Eye == 0) {
			return;
		}
	}

	public void PanCameraEnd_Room_Inner (Vector2 startPosition) {
	}

	public void PanCameraEnd_Room_Person (Vector2 startPosition) {
	}

	/// <summary>
	/// Same fling calculation, using the top-down drag recorded by PanCamera_House_TopDown.
	/// </summary>
	public void PanCameraEnd_House_TopDown (Vector2 startPosition) {

		if (lastDeltaTime_House_TopDown == 0) {
			return;
		}

		Ray startRay = Camera.main.ScreenPointToRay(startPosition);
		Ray endRay = Camera.main.ScreenPointToRay(startPosition + lastDeltaPosition_House_TopDown);
		Plane plane = new Plane (Vector3.up, -1);
		float distance;
		Vector3 startPoint = new Vector3 ();
		Vector3 endPoint = new Vector3 ();
		startPoint = new Vector3 ();
		if (plane.Raycast (startRay, out distance)) {
			startPoint = startRay.GetPoint (distance);
		}
		if (plane.Raycast (endRay, out distance)) {
			endPoint = endRay.GetPoint (distance);
		}

		Vector3 finalPosition = endPoint - startPoint;
		Vector3 velocity = finalPosition / lastDeltaTime_House_TopDown;
		Camera.main.gameObject.GetComponent<Rigidbody> ().velocity = velocity;
	}

	/// <summary>
	/// Zooms by shifting the orbit origin's height and cameraOrbit_c_Exterior together. The radius
	/// is rederived as r = c / tan(cameraAngle). Example: at 45 degrees, c 10 gives r 10. The
	/// look-at point is r·tan(angle) = c below the origin.
	/// </summary>
	public void ZoomCamera_Exterior (float deltaY) {
		// The min test runs first. An origin already below min_Y_Exterior snaps up to it even when
		// deltaY is positive. Example: min 3, y 4, deltaY -2 gives 2 < 3, so the origin and c each
		// drop by only 1.
		if (cameraOrbit_origin_Exterior.y + deltaY < min_Y_Exterior || cameraOrbit_origin_Exterior.y < min_Y_Exterior) {
			float tempDeltaY = min_Y_Exterior - cameraOrbit_origin_Exterior.y;
			cameraOrbit_origin_Exterior.y += tempDeltaY;
			cameraOrbit_c_Exterior += tempDeltaY;
			cameraOrbit_r_Exterior = cameraOrbit_c_Exterior / Mathf.Tan (cameraAngle * Mathf.Deg2Rad);
			Camera.main.transform.position = GetCameraOrbitPosition_Exterior (lastCameraAngel_Exterior);
			Camera.main.transform.LookAt (cameraOrbit_origin_Exterior - new Vector3 (0, cameraOrbit_r_Exterior * Mathf.Tan (cameraAngle * Mathf.Deg2Rad), 0));
		} else if (cameraOrbit_origin_Exterior.y + deltaY > max_Y_Exterior || cameraOrbit_origin_Exterior.y > max_Y_Exterior) {
			float tempDeltaY = max_Y_Exterior - cameraOrbit_origin_Exterior.y;
			cameraOrbit_origin_Exterior.y += tempDeltaY;
			cameraOrbit_c_Exterior += tempDeltaY;
			cameraOrbit_r_Exterior = cameraOrbit_c_Exterior / Mathf.Tan (cameraAngle * Mathf.Deg2Rad);
			Camera.main.transform.position = GetCameraOrbitPosition_Exterior (lastCameraAngel_Exterior);
			Camera.main.transform.LookAt (cameraOrbit_origin_Exterior - new Vector3 (0, cameraOrbit_r_Exterior * Mathf.Tan (cameraAngle * Mathf.Deg2Rad), 0));
		} else {
			cameraOrbit_origin_Exterior.y = cameraOrbit_origin_Exterior.y + deltaY;
			cameraOrbit_c_Exterior = cameraOrbit_c_Exterior + deltaY;
			cameraOrbit_r_Exterior = cameraOrbit_c_Exterior / Mathf.Tan (cameraAngle * Mathf.Deg2Rad);
			Camera.main.transform.position = GetCameraOrbitPosition_Exterior (lastCameraAngel_Exterior);
			Camera.main.transform.LookAt (cameraOrbit_origin_Exterior - new Vector3 (0, cameraOrbit_r_Exterior * Mathf.Tan (cameraAngle * Mathf.Deg2Rad), 0));
		}
	}

	/// <summary>
	/// Dolly zoom: moves the camera along its forward vector by deltaY while keeping its distance
	/// to cameraOrbit_origin_Exterior_Eye between the min and max zoom. cameraOrbit_r_Exterior_Eye
	/// is adjusted by the distance moved.
	/// </summary>
	public void ZoomCamera_Exterior_Eye (float deltaY) {
		Vector3 oldPos = Camera.main.transform.position;
		Vector3 finalPosition = Camera.main.transform.position + Camera.main.transform.forward*deltaY;
		Vector3 tempTargetVector = finalPosition - cameraOrbit_origin_Exterior_Eye;
		Vector3 tempFinalVector = Camera.main.transform.position - cameraOrbit_origin_Exterior_Eye;

		// Ignores input that pushes further past a limit the camera already sits at: a positive
		// deltaY at or inside the minimum distance, or a negative deltaY at or beyond the maximum.
		if (tempFinalVector.magnitude <= min_Zoom_Exterior_Eye && deltaY > 0) {
			return;
		} else if (tempFinalVector.magnitude >= max_Zoom_Exterior_Eye && deltaY < 0) {
			return;
		}
			
		// A dot product of zero or less means the proposed offset no longer points the same way as
		// the current one, so the move would reach or pass the origin. Either that or a too-short
		// target snaps the camera to exactly the minimum distance along its current direction.
		if (tempTargetVector.magnitude < min_Zoom_Exterior_Eye || Vector3.Dot (tempTargetVector, tempFinalVector) <= 0) {
			Debug.DrawLine (Camera.main.transform.position, cameraOrbit_origin_Exterior_Eye, Color.blue);
			finalPosition = cameraOrbit_origin_Exterior_Eye + (Camera.main.transform.position - cameraOrbit_origin_Exterior_Eye).normalized * min_Zoom_Exterior_Eye;
			Vector3 tempTranslation = finalPosition - oldPos;
			Camera.main.transform.position = finalPosition;
			// Example: distance 5, min 2, and a move ending at distance 1. The camera is placed at
			// 2, the translation is 3, and r drops by 3.
			cameraOrbit_r_Exterior_Eye -= tempTranslation.magnitude;
		} else if (tempTargetVector.magnitude > max_Zoom_Exterior_Eye) {
			Debug.DrawLine (Camera.main.transform.position, cameraOrbit_origin_Exterior_Eye, Color.blue);
			finalPosition = cameraOrbit_origin_Exterior_Eye + (Camera.main.transform.position - cameraOrbit_origin_Exterior_Eye).normalized * max_Zoom_Exterior_Eye;
			Vector3 tempTranslation = finalPosition - oldPos;
			Camera.main.transform.position = finalPosition;
			cameraOrbit_r_Exterior_Eye += tempTranslation.magnitude;
		} else {
			// Debug.DrawLine shows in the editor's Scene view only. Red marks an unclamped step
			// and blue a clamped one.
			Debug.DrawLine (Camera.main.transform.position, cameraOrbit_origin_Exterior_Eye, Color.red);
			Camera.main.transform.position += Camera.main.transform.forward * deltaY;
			cameraOrbit_r_Exterior_Eye -= deltaY;
		}

	}


	/// <summary>
	/// House zoom, using the same height, c and radius update as ZoomCamera_Exterior. In addition,
	/// a strong zoom past the upper limit leaves the house view.
	/// </summary>
	public void ZoomCamera_House (float deltaY) {
		if (cameraOrbit_origin_House.y + deltaY < min_Y_House || cameraOrbit_origin_House.y < min_Y_House) {
			// The min branch and the middle branch both clear canZoomOut. The max branch leaves it
			// unchanged when it does not switch views.
			canZoomOut = false;
			float tempDeltaY = min_Y_House - cameraOrbit_origin_House.y;
			cameraOrbit_origin_House.y += tempDeltaY;
			cameraOrbit_c_House += tempDeltaY;
			cameraOrbit_r_House = cameraOrbit_c_House / Mathf.Tan (cameraAngle * Mathf.Deg2Rad);
			Camera.main.transform.position = GetCameraOrbitPosition_House (lastCameraAngel_House);
			Camera.main.transform.LookAt (cameraOrbit_origin_House - new Vector3 (0, cameraOrbit_r_House * Mathf.Tan (cameraAngle * Mathf.Deg2Rad), 0));
		} else if (cameraOrbit_origin_House.y + deltaY > max_Y_House || cameraOrbit_origin_House.y > max_Y_House) {
			// With canZoomOut set and a step larger than canZoomOutThreshold_Length, it cancels
			// the UI, calls HideRoof(false, false) and InteriorToExterior, then returns. The
			// camera is not moved on this call.
			if (canZoomOut && (Mathf.Abs (deltaY) > canZoomOutThreshold_Length)) {
				canZoomOut = false;
				GameUIScript.S.Cancel ();
				HideRoof (false, false);
				InteriorToExterior ();
				return;
			}
			// Otherwise the origin is held at max_Y_House. A set canZoomOut survives repeated
			// small pushes here until one of them exceeds the threshold.
			float tempDeltaY = max_Y_House - cameraOrbit_origin_House.y;
			cameraOrbit_origin_House.y += tempDeltaY;
			cameraOrbit_c_House += tempDeltaY;
			cameraOrbit_r_House = cameraOrbit_c_House / Mathf.Tan (cameraAngle * Mathf.Deg2Rad);
			Camera.main.transform.position = GetCameraOrbitPosition_House (lastCameraAngel_House);
			Camera.main.transform.LookAt (cameraOrbit_origin_House - new Vector3 (0, cameraOrbit_r_House * Mathf.Tan (cameraAngle * Mathf.Deg2Rad), 0));
		} else {
			canZoomOut = false;
			cameraOrbit_origin_House.y += deltaY;
			cameraOrbit_c_House = cameraOrbit_c_House + deltaY;
			cameraOrbit_r_House = cameraOrbit_c_House / Mathf.Tan (cameraAngle * Mathf.Deg2Rad);
			Camera.main.transform.position = GetCameraOrbitPosition_House (lastCameraAngel_House);
			Camera.main.transform.LookAt (cameraOrbit_origin_House - new Vector3 (0, cameraOrbit_r_House * Mathf.Tan (cameraAngle * Mathf.Deg2Rad), 0));
		}
	}

	/// <summary>
	/// Room zoom, following ZoomCamera_House. The switch out of the room also requires that
	/// GameSelectionUIActive reports false.
	/// </summary>
	public void ZoomCamera_Room (float deltaY) {
		if (cameraOrbit_origin_Room.y + deltaY < min_Y_Room || cameraOrbit_origin_Room.y < min_Y_Room) {
			canZoomOut = false;
			float tempDeltaY = min_Y_Room - cameraOrbit_origin_Room.y;
			cameraOrbit_origin_Room.y += tempDeltaY;
			cameraOrbit_c_Room += tempDeltaY;
			cameraOrbit_r_Room = cameraOrbit_c_Room / Mathf.Tan (cameraAngle * Mathf.Deg2Rad);
			Camera.main.transform.position = GetCameraOrbitPosition_Room (lastCameraAngel_Room);
			Camera.main.transform.LookAt (cameraOrbit_origin_Room - new Vector3 (0, cameraOrbit_r_Room * Mathf.Tan (cameraAngle * Mathf.Deg2Rad), 0));
		} else if (cameraOrbit_origin_Room.y + deltaY > max_Y_Room || cameraOrbit_origin_Room.y > max_Y_Room) {
			if (canZoomOut && (Mathf.Abs (deltaY) > canZoomOutThreshold_Length) && !GameUIScript.S.GameSelectionUIActive()) {
				canZoomOut = false;
				GameUIScript.S.Cancel ();
				// Leaves the room through RoomToInterior, then starts the ResetRenovationIcons
				// coroutine with true. The method returns so the room camera is not repositioned
				// afterwards.
				RoomToInterior ();
				StartCoroutine (ResetRenovationIcons (true));
				return;
			}
			float tempDeltaY = max_Y_Room - cameraOrbit_origin_Room.y;
			cameraOrbit_origin_Room.y += tempDeltaY;
			cameraOrbit_c_Room += tempDeltaY;
			cameraOrbit_r_Room = cameraOrbit_c_Room / Mathf.Tan (cameraAngle * Mathf.Deg2Rad);
			Camera.main.transform.position = GetCameraOrbitPosition_Room (lastCameraAngel_Room);
			Camera.main.transform.LookAt (cameraOrbit_origin_Room - new Vector3 (0, cameraOrbit_r_Room * Mathf.Tan (cameraAngle * Mathf.Deg2Rad), 0));
		} else {
			canZoomOut = false;
			cameraOrbit_origin_Room.y += deltaY;
			cameraOrbit_c_Room = cameraOrbit_c_Room + deltaY;
			cameraOrbit_r_Room = cameraOrbit_c_Room / Mathf.Tan (cameraAngle * Mathf.Deg2Rad);
			Camera.main.transform.position = GetCameraOrbitPosition_Room (lastCameraAngel_Room);
			Camera.main.transform.LookAt (cameraOrbit_origin_Room - new Vector3 (0, cameraOrbit_r_Room * Mathf.Tan (cameraAngle * Mathf.Deg2Rad), 0));
		}
	}
}
