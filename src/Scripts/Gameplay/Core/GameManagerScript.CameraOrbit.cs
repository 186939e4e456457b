/*
 * Moves the main camera for several view modes of one partial class: zooming along the view
 * direction between distance limits, zooming a top-down view by height, orbiting the camera around
 * a per-mode center in the horizontal XZ plane, and giving points on a circle around a per-mode
 * origin. The zoom and rotate methods share the canZoomOut flag, and nothing here sets it true.
 * Some zoom methods clear it, and so do rotations larger than canZoomOutThreshold_Angle in the
 * modes that check it. A zoom-out step larger than canZoomOutThreshold_Length while the flag is
 * still set cancels the UI and switches view through Room_EyeToInterior or
 * Interior_TopDownToExterior. Each orbit rotation moves the camera, turns it, rotates the mode's
 * origin with it, and then refreshes the stored last angle. All angles are in degrees, measured
 * from +X toward +Z.
 */
using UnityEngine;

public partial class GameManagerScript : MonoBehaviour {

	//inner use only
	public void ZoomCamera_Room_Eye(float deltaY){
		// A positive deltaY moves the camera along its forward vector and a negative one moves it
		// back. cameraOrbit_r_Room_Eye follows the camera's distance and changes by the same
		// amount. The starting position is kept so that a clamp can measure how far the camera
		// actually moved.
		Vector3 beforePosition = Camera.main.transform.position;
		Vector3 afterPosition = Camera.main.transform.position + Camera.main.transform.forward* deltaY;
		// newDistance is the offset from the origin after the tentative move, and orbitDistance is
		// the current offset. The checks below compare their lengths with the minimum and maximum
		// zoom.
		Vector3 newDistance = afterPosition - cameraOrbit_origin_Room_Eye;
		Vector3 orbitDistance = Camera.main.transform.position - cameraOrbit_origin_Room_Eye;
		// The camera is already at or inside the minimum and the step would go further in, so it
		// stays where it is and only the flag is cleared.
		if (orbitDistance.magnitude <= min_Zoom_Room_Eye && deltaY>0) {
			canZoomOut = false;
		}else if (orbitDistance.magnitude >= max_Zoom_Room_Eye && deltaY<0) {
			// The camera is at or beyond the maximum and the step goes further out, so it does not
			// move. Only a step larger than the threshold, with the flag still set, leaves this
			// view. Smaller steps do nothing.
			if(canZoomOut && Mathf.Abs(deltaY) > canZoomOutThreshold_Length){
				canZoomOut = false;
				GameUIScript.S.Cancel();
				Room_EyeToInterior();
			}
		}else{
			Vector3 zoomPosition;
			Vector3 zoomDistance;
			// A dot product of zero or less means the step would carry the camera through the
			// origin to the other side, and that case is clamped like an undershoot. Example: the
			// camera is 3 units away facing the origin and deltaY is 7, so the new offset points
			// the opposite way, the dot is negative, and the camera is placed at the minimum.
			if(newDistance.magnitude < min_Zoom_Room_Eye || Vector3.Dot(newDistance, orbitDistance) <= 0){
				//clamp at minimum distance
				canZoomOut = false;
				Debug.DrawLine(Camera.main.transform.position, cameraOrbit_origin_Room_Eye, Color.blue);
				// The clamped point lies on the line from the origin through the current position,
				// exactly min_Zoom_Room_Eye away. It keeps the direction of the current offset
				// rather than the forward vector.
				zoomPosition = cameraOrbit_origin_Room_Eye + (Camera.main.transform.position-cameraOrbit_origin_Room_Eye).normalized *min_Zoom_Room_Eye;
				zoomDistance = zoomPosition-beforePosition;
				Camera.main.transform.position = zoomPosition;
				// The radius shrinks by the distance actually travelled to the clamp point, not by
				// deltaY.
				cameraOrbit_r_Room_Eye -= zoomDistance.magnitude;
			}else if(newDistance.magnitude > max_Zoom_Room_Eye){
				//clamp at maximum distance
				if(canZoomOut && Mathf.Abs(deltaY) > canZoomOutThreshold_Length){
					canZoomOut = false;
					GameUIScript.S.Cancel();
					Room_EyeToInterior();
					return;
				}
				Debug.DrawLine(Camera.main.transform.position, cameraOrbit_origin_Room_Eye, Color.blue);
				// This mirrors the minimum clamp: the camera is placed max_Zoom_Room_Eye from the
				// origin along its current offset direction.
				zoomPosition = cameraOrbit_origin_Room_Eye + (Camera.main.transform.position-cameraOrbit_origin_Room_Eye).normalized *max_Zoom_Room_Eye;
				zoomDistance = zoomPosition-beforePosition;
				Camera.main.transform.position = zoomPosition;
				// The radius grows by the distance travelled outward to the clamp point.
				cameraOrbit_r_Room_Eye += zoomDistance.magnitude;
			}else{
				//Inside zoom limits
				Debug.DrawLine(Camera.main.transform.position, cameraOrbit_origin_Room_Eye, Color.red);
				// The move is fully within limits, so the camera moves by deltaY and the radius
				// changes by the opposite sign. Example: deltaY 0.5 moves the camera 0.5 forward
				// and lowers the radius by 0.5.
				Camera.main.transform.position += Camera.main.transform.forward* deltaY;
				cameraOrbit_r_Room_Eye -= deltaY;
				canZoomOut = false;
			}
		}
	}

	//inner use only
	public void ZoomCamera_Room_Inner(float deltaY){
		// Follows the same steps as ZoomCamera_Room_Eye but uses the _Room_Inner origin, limits
		// and radius. It has no flag and no view switch, so at either limit with the step pointing
		// further out of range, the empty branches leave the camera unchanged.
		Vector3 beforePosition = Camera.main.transform.position;
		Vector3 afterPosition = Camera.main.transform.position + Camera.main.transform.forward* deltaY;
		Vector3 newDistance = afterPosition - cameraOrbit_origin_Room_Inner;
		Vector3 orbitDistance = Camera.main.transform.position - cameraOrbit_origin_Room_Inner;
		if (orbitDistance.magnitude <= min_Zoom_Room_Inner && deltaY>0) {

		}else if (orbitDistance.magnitude >= max_Zoom_Room_Inner && deltaY<0) {

		}else{
			Vector3 zoomPosition;
			Vector3 zoomDistance;
			// As in the Room_Eye zoom, a non-positive dot product means the step would pass
			// through the origin, so the camera is clamped to the minimum distance.
			if(newDistance.magnitude < min_Zoom_Room_Inner || Vector3.Dot(newDistance, orbitDistance) <= 0){
				//clamp at minimum distance
				Debug.DrawLine(Camera.main.transform.position, cameraOrbit_origin_Room_Inner, Color.blue);
				zoomPosition = cameraOrbit_origin_Room_Inner + (Camera.main.transform.position-cameraOrbit_origin_Room_Inner).normalized *min_Zoom_Room_Inner;
				zoomDistance = zoomPosition-beforePosition;
				Camera.main.transform.position = zoomPosition;
				cameraOrbit_r_Room_Inner -= zoomDistance.magnitude;
			}else if(newDistance.magnitude > max_Zoom_Room_Inner){
				//clamp at maximum distance
				Debug.DrawLine(Camera.main.transform.position, cameraOrbit_origin_Room_Inner, Color.blue);
				zoomPosition = cameraOrbit_origin_Room_Inner + (Camera.main.transform.position-cameraOrbit_origin_Room_Inner).normalized *max_Zoom_Room_Inner;
				zoomDistance = zoomPosition-beforePosition;
				Camera.main.transform.position = zoomPosition;
				cameraOrbit_r_Room_Inner += zoomDistance.magnitude;
			}else{
				//Inside zoom limits
				Debug.DrawLine(Camera.main.transform.position, cameraOrbit_origin_Room_Inner, Color.red);
				Camera.main.transform.position += Camera.main.transform.forward* deltaY;
				cameraOrbit_r_Room_Inner -= deltaY;
			}
		}
	}

	/// <summary>
	/// Zooms by changing only the camera's world Y, where a positive deltaY raises it. The X, Z and
	/// rotation stay as they are.
	/// </summary>
	public void ZoomCamera_House_TopDown(float deltaY){
		// When the camera is strictly below min_Y_House_TopDown, it does not move at all, even
		// when deltaY would raise it. Only the flag is cleared.
		if(Camera.main.transform.position.y < min_Y_House_TopDown){//already too close
			canZoomOut = false;
		}else if(Camera.main.transform.position.y > max_Y_House_TopDown){
			//too far to zoom out
			if(canZoomOut && Mathf.Abs(deltaY) > canZoomOutThreshold_Length){
				canZoomOut = false;
				GameUIScript.S.Cancel();
				HideRoof(false,false);//enable roof
				Interior_TopDownToExterior();
			}
		}else{
			Vector3 temp = Camera.main.transform.position;
			// Example: y is 5, the minimum is 2 and deltaY is -4, giving 1, which is below 2, so y
			// is set to 2.
			if(Camera.main.transform.position.y + deltaY < min_Y_House_TopDown){//set at minimum
				canZoomOut = false;
				temp.y = min_Y_House_TopDown;
			}else if(Camera.main.transform.position.y + deltaY > max_Y_House_TopDown){//set at maximum
				if(canZoomOut && Mathf.Abs(deltaY) > canZoomOutThreshold_Length){
					canZoomOut = false;
					GameUIScript.S.Cancel();
					HideRoof(false,false);//enable roof
					Interior_TopDownToExterior();
				}
				temp.y = max_Y_House_TopDown;
			}else{
				canZoomOut = false;
				temp.y += deltaY;
			}
			Camera.main.transform.position = temp;
		}
	}

	//Exterior
	public void RotateCamera_Exterior(float degree){
		// Vector2.Angle gives an unsigned angle from 0 to 180, so an offset with negative Z is
		// flipped to 360 minus that angle. Example: an offset of (0,-1) gives 90 and becomes 270.
		Vector2 oldVec = new Vector2(Camera.main.transform.position.x,Camera.main.transform.position.z);
		Vector2 orbitVec = new Vector2(cameraOrbit_center_Exterior.x,cameraOrbit_center_Exterior.z);
		Vector2 relativeVec = oldVec - orbitVec;
		float angle = Vector2.Angle(Vector2.right, relativeVec);
		if (relativeVec.y < 0)
			angle = 360.0f - angle;
		// C# % keeps the sign of the dividend, so a negative result gets 360 added. Example: angle
		// 10 with degree -30 gives -20, then -20 % 360 is -20, and the result becomes 340.
		angle += degree;
		angle %= 360;
		if (angle < 0)
			angle = angle+360f;

		Vector2 diffVec = new Vector2 (Camera.main.transform.position.x - cameraOrbit_center_Exterior.x, Camera.main.transform.position.z- cameraOrbit_center_Exterior.z);
		// The new position keeps the same horizontal radius around the center at the new angle,
		// and it keeps the camera's current height.
		Vector3 rotatedPosition = new Vector3 (diffVec.magnitude * Mathf.Cos (angle * Mathf.Deg2Rad), 0f, diffVec.magnitude * Mathf.Sin (angle * Mathf.Deg2Rad))
			+ new Vector3(cameraOrbit_center_Exterior.x,Camera.main.transform.position.y,cameraOrbit_center_Exterior.z);
		Camera.main.transform.position = rotatedPosition;
		// Turning by -degree matches the sweep of the position around the center, so the camera
		// keeps its heading relative to the center.
		Camera.main.transform.Rotate (0,-degree,0,Space.Self);

		// The same rotation is applied to cameraOrbit_origin_Exterior around the same center
		// (orbitVec is reused), keeping the origin's own height. This makes the origin used by
		// GetCameraOrbitPosition_Exterior and GetStartAngle_Exterior turn with the camera.
		oldVec = new Vector2(cameraOrbit_origin_Exterior.x,cameraOrbit_origin_Exterior.z);
		relativeVec = oldVec - orbitVec;
		angle = Vector2.Angle(Vector2.right, relativeVec);
		if (relativeVec.y < 0)
			angle = 360.0f - angle;
		angle += degree;
		angle %= 360;
		if (angle < 0)
			angle = angle+360f;

		diffVec = new Vector2 (cameraOrbit_origin_Exterior.x - cameraOrbit_center_Exterior.x, cameraOrbit_origin_Exterior.z- cameraOrbit_center_Exterior.z);
		rotatedPosition = new Vector3 (diffVec.magnitude * Mathf.Cos (angle * Mathf.Deg2Rad), 0f, diffVec.magnitude * Mathf.Sin (angle * Mathf.Deg2Rad))
			+ new Vector3(cameraOrbit_center_Exterior.x,cameraOrbit_origin_Exterior.y,cameraOrbit_center_Exterior.z);
		cameraOrbit_origin_Exterior = rotatedPosition;

		// This must run after the origin has been updated. The stored angle is measured around
		// that origin, not around the orbit center.
		GetStartAngle_Exterior (Camera.main.transform.position);
	}

	//Exterior_Eye
	public void RotateCamera_Exterior_Eye(float degree){
		// Uses the same steps as RotateCamera_Exterior, applied to the _Exterior_Eye center,
		// origin and stored angle.
		Vector2 oldVec = new Vector2(Camera.main.transform.position.x,Camera.main.transform.position.z);
		Vector2 orbitVec = new Vector2(cameraOrbit_center_Exterior_Eye.x,cameraOrbit_center_Exterior_Eye.z);
		Vector2 relativeVec = oldVec - orbitVec;
		float angle = Vector2.Angle(Vector2.right, relativeVec);
		if (relativeVec.y < 0)
			angle = 360.0f - angle;
		angle += degree;
		angle %= 360;
		if (angle < 0)
			angle = angle+360f;

		Vector2 diffVec = new Vector2 (Camera.main.transform.position.x - cameraOrbit_center_Exterior_Eye.x, Camera.main.transform.position.z- cameraOrbit_center_Exterior_Eye.z);
		Vector3 rotatedPosition = new Vector3 (diffVec.magnitude * Mathf.Cos (angle * Mathf.Deg2Rad), 0f, diffVec.magnitude * Mathf.Sin (angle * Mathf.Deg2Rad))
			+ new Vector3(cameraOrbit_center_Exterior_Eye.x,Camera.main.transform.position.y,cameraOrbit_center_Exterior_Eye.z);
		Camera.main.transform.position = rotatedPosition;
		Camera.main.transform.Rotate (0,-degree,0,Space.Self);

		oldVec = new Vector2(cameraOrbit_origin_Exterior_Eye.x,cameraOrbit_origin_Exterior_Eye.z);
		relativeVec = oldVec - orbitVec;
		angle = Vector2.Angle(Vector2.right, relativeVec);
		if (relativeVec.y < 0)
			angle = 360.0f - angle;
		angle += degree;
		angle %= 360;
		if (angle < 0)
			angle = angle+360f;

		diffVec = new Vector2 (cameraOrbit_origin_Exterior_Eye.x - cameraOrbit_center_Exterior_Eye.x, cameraOrbit_origin_Exterior_Eye.z- cameraOrbit_center_Exterior_Eye.z);
		rotatedPosition = new Vector3 (diffVec.magnitude * Mathf.Cos (angle * Mathf.Deg2Rad), 0f, diffVec.magnitude * Mathf.Sin (angle * Mathf.Deg2Rad))
			+ new Vector3(cameraOrbit_center_Exterior_Eye.x,cameraOrbit_origin_Exterior_Eye.y,cameraOrbit_center_Exterior_Eye.z);
		cameraOrbit_origin_Exterior_Eye = rotatedPosition;

		GetStartAngle_Exterior_Eye (Camera.main.transform.position);
	}

	//House
	public void RotateCamera_House(float degree){
		// A turn larger than the angle threshold clears the flag first. The orbit steps match
		// RotateCamera_Exterior but use the _House fields.
		if(Mathf.Abs (degree) > canZoomOutThreshold_Angle){
			canZoomOut = false;
		}
		Vector2 oldVec = new Vector2(Camera.main.transform.position.x,Camera.main.transform.position.z);
		Vector2 orbitVec = new Vector2(cameraOrbit_center_House.x,cameraOrbit_center_House.z);
		Vector2 relativeVec = oldVec - orbitVec;
		float angle = Vector2.Angle(Vector2.right, relativeVec);
		if (relativeVec.y < 0)
			angle = 360.0f - angle;
		angle += degree;
		angle %= 360;
		if (angle < 0)
			angle = angle+360f;

		Vector2 diffVec = new Vector2 (Camera.main.transform.position.x - cameraOrbit_center_House.x, Camera.main.transform.position.z- cameraOrbit_center_House.z);
		Vector3 rotatedPosition = new Vector3 (diffVec.magnitude * Mathf.Cos (angle * Mathf.Deg2Rad), 0f, diffVec.magnitude * Mathf.Sin (angle * Mathf.Deg2Rad))
			+ new Vector3(cameraOrbit_center_House.x,Camera.main.transform.position.y,cameraOrbit_center_House.z);
		Camera.main.transform.position = rotatedPosition;
		Camera.main.transform.Rotate (0,-degree,0,Space.Self);

		oldVec = new Vector2(cameraOrbit_origin_House.x,cameraOrbit_origin_House.z);
		relativeVec = oldVec - orbitVec;
		angle = Vector2.Angle(Vector2.right, relativeVec);
		if (relativeVec.y < 0)
			angle = 360.0f - angle;
		angle += degree;
		angle %= 360;
		if (angle < 0)
			angle = angle+360f;

		diffVec = new Vector2 (cameraOrbit_origin_House.x - cameraOrbit_center_House.x, cameraOrbit_origin_House.z- cameraOrbit_center_House.z);
		rotatedPosition = new Vector3 (diffVec.magnitude * Mathf.Cos (angle * Mathf.Deg2Rad), 0f, diffVec.magnitude * Mathf.Sin (angle * Mathf.Deg2Rad))
			+ new Vector3(cameraOrbit_center_House.x,cameraOrbit_origin_House.y,cameraOrbit_center_House.z);
		cameraOrbit_origin_House = rotatedPosition;

		GetStartAngle_House (Camera.main.transform.position);
	}

	//Room
	public void RotateCamera_Room(float degree){
		// The flag check and the orbit steps match RotateCamera_House but use the _Room fields.
		if(Mathf.Abs (degree) > canZoomOutThreshold_Angle){
			canZoomOut = false;
		}
		Vector2 oldVec = new Vector2(Camera.main.transform.position.x,Camera.main.transform.position.z);
		Vector2 orbitVec = new Vector2(cameraOrbit_center_Room.x,cameraOrbit_center_Room.z);
		Vector2 relativeVec = oldVec - orbitVec;
		float angle = Vector2.Angle(Vector2.right, relativeVec);
		if (relativeVec.y < 0)
			angle = 360.0f - angle;
		angle += degree;
		angle %= 360;
		if (angle < 0)
			angle = angle+360f;

		Vector2 diffVec = new Vector2 (Camera.main.transform.position.x - cameraOrbit_center_Room.x, Camera.main.transform.position.z- cameraOrbit_center_Room.z);
		Vector3 rotatedPosition = new Vector3 (diffVec.magnitude * Mathf.Cos (angle * Mathf.Deg2Rad), 0f, diffVec.magnitude * Mathf.Sin (angle * Mathf.Deg2Rad))
			+ new Vector3(cameraOrbit_center_Room.x,Camera.main.transform.position.y,cameraOrbit_center_Room.z);
		Camera.main.transform.position = rotatedPosition;
		Camera.main.transform.Rotate (0,-degree,0,Space.Self);

		oldVec = new Vector2(cameraOrbit_origin_Room.x,cameraOrbit_origin_Room.z);
		relativeVec = oldVec - orbitVec;
		angle = Vector2.Angle(Vector2.right, relativeVec);
		if (relativeVec.y < 0)
			angle = 360.0f - angle;
		angle += degree;
		angle %= 360;
		if (angle < 0)
			angle = angle+360f;

		diffVec = new Vector2 (cameraOrbit_origin_Room.x - cameraOrbit_center_Room.x, cameraOrbit_origin_Room.z- cameraOrbit_center_Room.z);
		rotatedPosition = new Vector3 (diffVec.magnitude * Mathf.Cos (angle * Mathf.Deg2Rad), 0f, diffVec.magnitude * Mathf.Sin (angle * Mathf.Deg2Rad))
			+ new Vector3(cameraOrbit_center_Room.x,cameraOrbit_origin_Room.y,cameraOrbit_center_Room.z);
		cameraOrbit_origin_Room = rotatedPosition;

		GetStartAngle_Room (Camera.main.transform.position);
	}

	//Room_Eye
	public void RotateCamera_Room_Eye(float degree){
		// There is no flag check here. The orbit steps match RotateCamera_Exterior but use the
		// _Room_Eye fields.
		Vector2 oldVec = new Vector2(Camera.main.transform.position.x,Camera.main.transform.position.z);
		Vector2 orbitVec = new Vector2(cameraOrbit_center_Room_Eye.x,cameraOrbit_center_Room_Eye.z);
		Vector2 relativeVec = oldVec - orbitVec;
		float angle = Vector2.Angle(Vector2.right, relativeVec);
		if (relativeVec.y < 0)
			angle = 360.0f - angle;
		angle += degree;
		angle %= 360;
		if (angle < 0)
			angle = angle+360f;

		Vector2 diffVec = new Vector2 (Camera.main.transform.position.x - cameraOrbit_center_Room_Eye.x, Camera.main.transform.position.z- cameraOrbit_center_Room_Eye.z);
		Vector3 rotatedPosition = new Vector3 (diffVec.magnitude * Mathf.Cos (angle * Mathf.Deg2Rad), 0f, diffVec.magnitude * Mathf.Sin (angle * Mathf.Deg2Rad))
			+ new Vector3(cameraOrbit_center_Room_Eye.x,Camera.main.transform.position.y,cameraOrbit_center_Room_Eye.z);
		Camera.main.transform.position = rotatedPosition;
		Camera.main.transform.Rotate (0,-degree,0,Space.Self);

		oldVec = new Vector2(cameraOrbit_origin_Room_Eye.x,cameraOrbit_origin_Room_Eye.z);
		relativeVec = oldVec - orbitVec;
		angle = Vector2.Angle(Vector2.right, relativeVec);
		if (relativeVec.y < 0)
			angle = 360.0f - angle;
		angle += degree;
		angle %= 360;
		if (angle < 0)
			angle = angle+360f;

		diffVec = new Vector2 (cameraOrbit_origin_Room_Eye.x - cameraOrbit_center_Room_Eye.x, cameraOrbit_origin_Room_Eye.z- cameraOrbit_center_Room_Eye.z);
		rotatedPosition = new Vector3 (diffVec.magnitude * Mathf.Cos (angle * Mathf.Deg2Rad), 0f, diffVec.magnitude * Mathf.Sin (angle * Mathf.Deg2Rad))
			+ new Vector3(cameraOrbit_center_Room_Eye.x,cameraOrbit_origin_Room_Eye.y,cameraOrbit_center_Room_Eye.z);
		// The rotated origin is also the point the Room_Eye zoom measures distances from, so the
		// zoom limits follow the orbit.
		cameraOrbit_origin_Room_Eye = rotatedPosition;

		GetStartAngle_Room_Eye (Camera.main.transform.position);
	}

	//Room_Inner
	public void RotateCamera_Room_Inner(float degree){
		// The flag is cleared on large turns as in the House and Room modes.
		if(Mathf.Abs (degree) > canZoomOutThreshold_Angle){
			canZoomOut = false;
		}
		// Only the camera is orbited here, and cameraOrbit_origin_Room_Inner is left unchanged.
		// The stored angle is therefore measured around the unrotated origin, which is also the
		// point the Room_Inner zoom measures from.
		Vector2 oldVec = new Vector2(Camera.main.transform.position.x,Camera.main.transform.position.z);
		Vector2 orbitVec = new Vector2(cameraOrbit_center_Room_Inner.x,cameraOrbit_center_Room_Inner.z);
		Vector2 relativeVec = oldVec - orbitVec;
		float angle = Vector2.Angle(Vector2.right, relativeVec);
		if (relativeVec.y < 0)
			angle = 360.0f - angle;
		angle += degree;
		angle %= 360;
		if (angle < 0)
			angle = angle+360f;

		Vector2 diffVec = new Vector2 (Camera.main.transform.position.x - cameraOrbit_center_Room_Inner.x, Camera.main.transform.position.z- cameraOrbit_center_Room_Inner.z);
		Vector3 rotatedPosition = new Vector3 (diffVec.magnitude * Mathf.Cos (angle * Mathf.Deg2Rad), 0f, diffVec.magnitude * Mathf.Sin (angle * Mathf.Deg2Rad))
			+ new Vector3(cameraOrbit_center_Room_Inner.x,Camera.main.transform.position.y,cameraOrbit_center_Room_Inner.z);
		Camera.main.transform.position = rotatedPosition;
		Camera.main.transform.Rotate (0,-degree,0,Space.Self);

		GetStartAngle_Room_Inner (Camera.main.transform.position);
	}

	//Room_Person
	public void RotateCamera_Room_Person(float degree){
		// The camera only turns in place and its position is unchanged.
		Camera.main.transform.Rotate (0,-degree,0,Space.Self);
	}

	public void RotateCamera_House_TopDown(float degree){
		// The position is unchanged. The yaw uses +degree, the opposite sign to the orbit methods.
		if(Mathf.Abs (degree) > canZoomOutThreshold_Angle){
			canZoomOut = false;
		}
		Camera.main.transform.Rotate (0,degree,0,Space.Self);
	}

	/// <summary>
	/// Returns the point at the given angle on a horizontal circle of radius cameraOrbit_r_Exterior
	/// around the origin, at the origin's height. Example: with radius 10 and 90 degrees, the point
	/// is about the origin plus 10 in Z. This is the inverse of GetStartAngle_Exterior.
	/// </summary>
	public Vector3 GetCameraOrbitPosition_Exterior(float degree){
		Vector3 orbitPosition = new Vector3 (cameraOrbit_r_Exterior * Mathf.Cos (degree * Mathf.Deg2Rad) + cameraOrbit_origin_Exterior.x, cameraOrbit_origin_Exterior.y, cameraOrbit_r_Exterior * Mathf.Sin (degree * Mathf.Deg2Rad) + cameraOrbit_origin_Exterior.z);
		return orbitPosition;
	}

	/// <summary>
	/// Uses the same circle formula with the _Exterior_Eye radius and origin.
	/// </summary>
	public Vector3 GetCameraOrbitPosition_Exterior_Eye(float degree){
		Vector3 orbitPosition = new Vector3 (cameraOrbit_r_Exterior_Eye * Mathf.Cos (degree * Mathf.Deg2Rad) + cameraOrbit_origin_Exterior_Eye.x, cameraOrbit_origin_Exterior_Eye.y, cameraOrbit_r_Exterior_Eye * Mathf.Sin (degree * Mathf.Deg2Rad) + cameraOrbit_origin_Exterior_Eye.z);
		return orbitPosition;
	}

	public Vector3 GetCameraOrbitPosition_House(float degree){
		Vector3 orbitPosition = new Vector3 (cameraOrbit_r_House * Mathf.Cos (degree * Mathf.Deg2Rad) + cameraOrbit_origin_House.x, cameraOrbit_origin_House.y, cameraOrbit_r_House * Mathf.Sin (degree * Mathf.Deg2Rad) + cameraOrbit_origin_House.z);
		return orbitPosition;
	}

	public Vector3 GetCameraOrbitPosition_Room(float degree){
		Vector3 orbitPosition = new Vector3 (cameraOrbit_r_Room * Mathf.Cos (degree * Mathf.Deg2Rad) + cameraOrbit_origin_Room.x, cameraOrbit_origin_Room.y, cameraOrbit_r_Room * Mathf.Sin (degree * Mathf.Deg2Rad) + cameraOrbit_origin_Room.z);
		return orbitPosition;
	}

	/// <summary>
	/// Uses the same formula with the Room_Eye radius, which ZoomCamera_Room_Eye keeps in step with
	/// the camera's distance.
	/// </summary>
	public Vector3 GetCameraOrbitPosition_Room_Eye(float degree){
		Vector3 orbitPosition = new Vector3 (cameraOrbit_r_Room_Eye * Mathf.Cos (degree * Mathf.Deg2Rad) + cameraOrbit_origin_Room_Eye.x, cameraOrbit_origin_Room_Eye.y, cameraOrbit_r_Room_Eye * Mathf.Sin (degree * Mathf.Deg2Rad) + cameraOrbit_origin_Room_Eye.z);
		return orbitPosition;
	}

	/// <summary>
	/// Uses the same formula with the Room_Inner radius, which ZoomCamera_Room_Inner adjusts.
	/// </summary>
	public Vector3 GetCameraOrbitPosition_Room_Inner(float degree){
		Vector3 orbitPosition = new Vector3 (cameraOrbit_r_Room_Inner * Mathf.Cos (degree * Mathf.Deg2Rad) + cameraOrbit_origin_Room_Inner.x, cameraOrbit_origin_Room_Inner.y, cameraOrbit_r_Room_Inner * Mathf.Sin (degree * Mathf.Deg2Rad) + cameraOrbit_origin_Room_Inner.z);
		return orbitPosition;
	}

	public Vector3 GetCameraOrbitPosition_Room_Person(float degree){
		Vector3 orbitPosition = new Vector3 (cameraOrbit_r_Room_Person * Mathf.Cos (degree * Mathf.Deg2Rad) + cameraOrbit_origin_Room_Person.x, cameraOrbit_origin_Room_Person.y, cameraOrbit_r_Room_Person * Mathf.Sin (degree * Mathf.Deg2Rad) + cameraOrbit_origin_Room_Person.z);
		return orbitPosition;
	}

	/// <summary>
	/// Measures the angle of startPosition around the origin in the XZ plane, using the same
	/// convention as the rotate methods, with a result from 0 to 360. It stores the result in
	/// lastCameraAngel_Exterior.
	/// </summary>
	private void GetStartAngle_Exterior(Vector3 startPosition){
		Vector2 oldVec = new Vector2(startPosition.x,startPosition.z);
		Vector2 orbitVec = new Vector2(cameraOrbit_origin_Exterior.x,cameraOrbit_origin_Exterior.z);
		Vector2 relativeVec = oldVec - orbitVec;
		float angle = Vector2.Angle(Vector2.right, relativeVec);
		if (relativeVec.y < 0)
			angle = 360.0f - angle;
		lastCameraAngel_Exterior = angle;
	}

	/// <summary>
	/// Does the same for the _Exterior_Eye origin and stores the result in
	/// lastCameraAngel_Exterior_Eye.
	/// </summary>
	private void GetStartAngle_Exterior_Eye(Vector3 startPosition){
		Vector2 oldVec = new Vector2(startPosition.x,startPosition.z);
		Vector2 orbitVec = new Vector2(cameraOrbit_origin_Exterior_Eye.x,cameraOrbit_origin_Exterior_Eye.z);
		Vector2 relativeVec = oldVec - orbitVec;
		float angle = Vector2.Angle(Vector2.right, relativeVec);
		if (relativeVec.y < 0)
			angle = 360.0f - angle;
		lastCameraAngel_Exterior_Eye = angle;
	}

	private void GetStartAngle_House(Vector3 startPosition){
		Vector2 oldVec = new Vector2(startPosition.x,startPosition.z);
		Vector2 orbitVec = new Vector2(cameraOrbit_origin_House.x,cameraOrbit_origin_House.z);
		Vector2 relativeVec = oldVec - orbitVec;
		float angle = Vector2.Angle(Vector2.right, relativeVec);
		if (relativeVec.y < 0)
			angle = 360.0f - angle;
		lastCameraAngel_House = angle;
	}

	/// <summary>
	/// Does the same for the _Room origin and stores the result in lastCameraAngel_Room.
	/// </summary>
	private void GetStartAngle_Room(Vector3 startPosition){
		Vector2 oldVec = new Vector2(startPosition.x,startPosition.z);
		Vector2 orbitVec = new Vector2(cameraOrbit_origin_Room.x,cameraOrbit_origin_Room.z);
		Vector2 relativeVec = oldVec - orbitVec;
		float angle = Vector2.Angle(Vector2.right, relativeVec);
		if (relativeVec.y < 0)
			angle = 360.0f - angle;
		lastCameraAngel_Room = angle;
	}

	private void GetStartAngle_Room_Eye(Vector3 startPosition){
		Vector2 oldVec = new Vector2(startPosition.x,startPosition.z);
		Vector2 orbitVec = new Vector2(cameraOrbit_origin_Room_Eye.x,cameraOrbit_origin_Room_Eye.z);
		Vector2 relativeVec = oldVec - orbitVec;
		float angle = Vector2.Angle(Vector2.right, relativeVec);
		if (relativeVec.y < 0)
			angle = 360.0f - angle;
		lastCameraAngel_Room_Eye = angle;
	}

	/// <summary>
	/// Does the same for the _Room_Inner origin and stores the result in
	/// lastCameraAngel_Room_Inner.
	/// </summary>
	private void GetStartAngle_Room_Inner(Vector3 startPosition){
		Vector2 oldVec = new Vector2(startPosition.x,startPosition.z);
		Vector2 orbitVec = new Vector2(cameraOrbit_origin_Room_Inner.x,cameraOrbit_origin_Room_Inner.z);
		Vector2 relativeVec = oldVec - orbitVec;
		float angle = Vector2.Angle(Vector2.right, relativeVec);
		if (relativeVec.y < 0)
			angle = 360.0f - angle;
		lastCameraAngel_Room_Inner = angle;
	}

	private void GetStartAngle_Room_Person(Vector3 startPosition){
		Vector2 oldVec = new Vector2(startPosition.x,startPosition.z);
		Vector2 orbitVec = new Vector2(cameraOrbit_origin_Room_Person.x,cameraOrbit_origin_Room_Person.z);
		Vector2 relativeVec = oldVec - orbitVec;
		float angle = Vector2.Angle(Vector2.right, relativeVec);
		if (relativeVec.y < 0)
			angle = 360.0f - angle;
	}

}
