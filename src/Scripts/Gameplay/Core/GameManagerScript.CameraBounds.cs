/*
 * Keeps the main camera within the orbit limits of each view mode, sorts horizontal camera angles
 * into eight sectors, and sets up orbit geometry when the player switches between the exterior,
 * eye-level exterior and interior views. The bound checks and the transitions all read and write
 * the class's shared cameraOrbit_* fields, the lastCameraAngel_* angles and the common pitch
 * cameraAngle. Each bound check returns at once while CameraManagerScript.S.IsAutoMove is set, so
 * it never moves the camera during an automatic flight. Each transition first recomputes the
 * geometry for the new view, then asks CameraManagerScript.S to fly to the orbit point, then
 * updates lights and GameUIScript's UI state.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using UnityEngine.Purchasing;
 
public partial class GameManagerScript : MonoBehaviour
{
  #region camera
	/// <summary>
	/// Finds the point the camera circles around, at horizontal radius cameraOrbit_r_Exterior and
	/// angle lastCameraAngel_Exterior. If that point has left the circle of radius
	/// cameraOrbit_R_Exterior around cameraOrbit_center_Exterior, the camera is moved back and the
	/// point with it. The look-at point is then rebuilt from the camera's final position.
	/// </summary>
	void updateAndCheckCameraPositionAndOrigin_Exterior()
	{
    // While an automatic flight runs, the camera is left alone and the stored origin and look-at
    // point keep their old values.
    if (CameraManagerScript.S.IsAutoMove) {
      return;
    }
    // The origin lies r units behind the camera along the orbit angle, at the camera's own height.
    // Example: camera at (10, 5, 0), r = 4, angle 0 gives origin (6, 5, 0).
    cameraOrbit_origin_Exterior.x = Camera.main.transform.position.x - cameraOrbit_r_Exterior * Mathf.Cos (lastCameraAngel_Exterior* Mathf.Deg2Rad);
    cameraOrbit_origin_Exterior.y = Camera.main.transform.position.y;
    cameraOrbit_origin_Exterior.z = Camera.main.transform.position.z - cameraOrbit_r_Exterior * Mathf.Sin (lastCameraAngel_Exterior* Mathf.Deg2Rad);
    Vector2 temp1 = new Vector2 (cameraOrbit_origin_Exterior.x, cameraOrbit_origin_Exterior.z);
    Vector2 temp2 = new Vector2 (cameraOrbit_center_Exterior.x, cameraOrbit_center_Exterior.z);
    Vector2 temp3 = temp1 - temp2;
    // Squared lengths are compared, so no square root is needed and a point exactly on the limit
    // circle counts as inside.
    if ( (temp3.x * temp3.x  +  temp3.y * temp3.y ) > (cameraOrbit_R_Exterior * cameraOrbit_R_Exterior) )
    {
      // Clearing the rigidbody's velocity keeps physics from carrying the camera straight back out
      // on the next step.
      Camera.main.GetComponent<Rigidbody>().velocity = Vector3.zero;
      float S = 0f;
      // Vector2.Angle gives only 0 to 180 degrees, so offsets with negative z are mirrored to 180
      // to 360. Example: offset (0, -5) gives 90, then 270, which points along -z.
      S = Vector2.Angle(Vector2.right, temp3);
      if (temp3.y < 0) {
        S = 360f - S;
      }
      // The origin is put at 99 percent of R along the same direction, just inside the limit, so
      // the next check does not trip again at once. Its height stays the origin's height, because
      // the added center vector has y = 0.
      Vector3 temp4 = (new Vector3 (
                             (cameraOrbit_R_Exterior * 0.99f) * Mathf.Cos(S * Mathf.Deg2Rad), 
                             cameraOrbit_origin_Exterior.y, 
                             (cameraOrbit_R_Exterior * 0.99f) * Mathf.Sin(S * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_Exterior.x, 0f, cameraOrbit_center_Exterior.z)
        );
      // temp5 has a zero y component, so the camera keeps its height and is only slid sideways by
      // the same offset the origin moved.
      Vector3 temp5 = temp4 - cameraOrbit_origin_Exterior;
      Camera.main.transform.position += temp5;
      cameraOrbit_origin_Exterior = temp4;
    }
    // The look-at point shares the origin's x and z but sits r * tan(cameraAngle) lower. That is
    // where a camera pitched down by cameraAngle would look at horizontal distance r. Example: r =
    // 4, cameraAngle 45 gives a point 4 units below the camera.
    cameraOrbit_lookAtPoint_Exterior.x = Camera.main.transform.position.x - cameraOrbit_r_Exterior * Mathf.Cos (lastCameraAngel_Exterior* Mathf.Deg2Rad);
    cameraOrbit_lookAtPoint_Exterior.y = Camera.main.transform.position.y - cameraOrbit_r_Exterior * Mathf.Tan (cameraAngle * Mathf.Deg2Rad);
    cameraOrbit_lookAtPoint_Exterior.z = Camera.main.transform.position.z - cameraOrbit_r_Exterior * Mathf.Sin (lastCameraAngel_Exterior* Mathf.Deg2Rad);
	}
  
  /// <summary>
  /// Same bound check and look-at update as the exterior view, done on the eye-level exterior
  /// fields and lastCameraAngel_Exterior_Eye.
  /// </summary>
  void updateAndCheckCameraPositionAndOrigin_Exterior_Eye()
	{
    if (CameraManagerScript.S.IsAutoMove) {
      return;
    }
    cameraOrbit_origin_Exterior_Eye.x = Camera.main.transform.position.x - cameraOrbit_r_Exterior_Eye * Mathf.Cos (lastCameraAngel_Exterior_Eye* Mathf.Deg2Rad);
    cameraOrbit_origin_Exterior_Eye.y = Camera.main.transform.position.y;
    cameraOrbit_origin_Exterior_Eye.z = Camera.main.transform.position.z - cameraOrbit_r_Exterior_Eye * Mathf.Sin (lastCameraAngel_Exterior_Eye* Mathf.Deg2Rad);
    Vector2 temp1 = new Vector2 (cameraOrbit_origin_Exterior_Eye.x, cameraOrbit_origin_Exterior_Eye.z);
    Vector2 temp2 = new Vector2 (cameraOrbit_center_Exterior_Eye.x, cameraOrbit_center_Exterior_Eye.z);
    Vector2 temp3 = temp1 - temp2;
    if ( (temp3.x * temp3.x  +  temp3.y * temp3.y ) > (cameraOrbit_R_Exterior_Eye * cameraOrbit_R_Exterior_Eye) )
    {
      Camera.main.GetComponent<Rigidbody>().velocity = Vector3.zero;
      float S = 0f;
      S = Vector2.Angle(Vector2.right, temp3);
      if (temp3.y < 0) {
        S = 360f - S;
      }
      Vector3 temp4 = (new Vector3 (
                             (cameraOrbit_R_Exterior_Eye * 0.99f) * Mathf.Cos(S * Mathf.Deg2Rad), 
                             cameraOrbit_origin_Exterior_Eye.y, 
                             (cameraOrbit_R_Exterior_Eye * 0.99f) * Mathf.Sin(S * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_Exterior_Eye.x, 0f, cameraOrbit_center_Exterior_Eye.z)
                       );
      Vector3 temp5 = temp4 - cameraOrbit_origin_Exterior_Eye;
      Camera.main.transform.position += temp5;
      cameraOrbit_origin_Exterior_Eye = temp4;
    }
    cameraOrbit_lookAtPoint_Exterior_Eye.x = Camera.main.transform.position.x - cameraOrbit_r_Exterior_Eye * Mathf.Cos (lastCameraAngel_Exterior_Eye* Mathf.Deg2Rad);
    cameraOrbit_lookAtPoint_Exterior_Eye.y = Camera.main.transform.position.y - cameraOrbit_r_Exterior_Eye * Mathf.Tan (cameraAngle * Mathf.Deg2Rad);
    cameraOrbit_lookAtPoint_Exterior_Eye.z = Camera.main.transform.position.z - cameraOrbit_r_Exterior_Eye * Mathf.Sin (lastCameraAngel_Exterior_Eye* Mathf.Deg2Rad);
	}

  /// <summary>
  /// Same bound check and look-at update, done on the house fields that ExteriorToInterior sets up.
  /// </summary>
  void updateAndCheckCameraPositionAndOrigin_House()
  {
    if (CameraManagerScript.S.IsAutoMove) {
      return;
    }
    cameraOrbit_origin_House.x = Camera.main.transform.position.x - cameraOrbit_r_House * Mathf.Cos (lastCameraAngel_House* Mathf.Deg2Rad);
    cameraOrbit_origin_House.y = Camera.main.transform.position.y;
    cameraOrbit_origin_House.z = Camera.main.transform.position.z - cameraOrbit_r_House * Mathf.Sin (lastCameraAngel_House* Mathf.Deg2Rad);
    Vector2 temp1 = new Vector2 (cameraOrbit_origin_House.x, cameraOrbit_origin_House.z);
    Vector2 temp2 = new Vector2 (cameraOrbit_center_House.x, cameraOrbit_center_House.z);
    Vector2 temp3 = temp1 - temp2;
    if ( (temp3.x * temp3.x  +  temp3.y * temp3.y ) > (cameraOrbit_R_House * cameraOrbit_R_House) )
    {
      Camera.main.GetComponent<Rigidbody>().velocity = Vector3.zero;
      float S = 0f;
      S = Vector2.Angle(Vector2.right, temp3);
      if (temp3.y < 0) {
        S = 360f - S;
      }
      Vector3 temp4 = (new Vector3 (
                             (cameraOrbit_R_House * 0.99f) * Mathf.Cos(S * Mathf.Deg2Rad), 
                             cameraOrbit_origin_House.y, 
                             (cameraOrbit_R_House * 0.99f) * Mathf.Sin(S * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_House.x, 0f, cameraOrbit_center_House.z)
        );
      Vector3 temp5 = temp4 - cameraOrbit_origin_House;
      Camera.main.transform.position += temp5;
      cameraOrbit_origin_House = temp4;
    }
    cameraOrbit_lookAtPoint_House.x = Camera.main.transform.position.x - cameraOrbit_r_House * Mathf.Cos (lastCameraAngel_House* Mathf.Deg2Rad);
    cameraOrbit_lookAtPoint_House.y = Camera.main.transform.position.y - cameraOrbit_r_House * Mathf.Tan (cameraAngle * Mathf.Deg2Rad);
    cameraOrbit_lookAtPoint_House.z = Camera.main.transform.position.z - cameraOrbit_r_House * Mathf.Sin (lastCameraAngel_House* Mathf.Deg2Rad);
  }

  /// <summary>
  /// Same bound check and look-at update, done on the room orbit fields.
  /// </summary>
  void updateAndCheckCameraPositionAndOrigin_Room()
  {
    if (CameraManagerScript.S.IsAutoMove) {
      return;
    }
    cameraOrbit_origin_Room.x = Camera.main.transform.position.x - cameraOrbit_r_Room * Mathf.Cos (lastCameraAngel_Room* Mathf.Deg2Rad);
    cameraOrbit_origin_Room.y = Camera.main.transform.position.y;
    cameraOrbit_origin_Room.z = Camera.main.transform.position.z - cameraOrbit_r_Room * Mathf.Sin (lastCameraAngel_Room* Mathf.Deg2Rad);
    Vector2 temp1 = new Vector2 (cameraOrbit_origin_Room.x, cameraOrbit_origin_Room.z);
    Vector2 temp2 = new Vector2 (cameraOrbit_center_Room.x, cameraOrbit_center_Room.z);
    Vector2 temp3 = temp1 - temp2;
    if ( (temp3.x * temp3.x  +  temp3.y * temp3.y ) > (cameraOrbit_R_Room * cameraOrbit_R_Room) )
    {
      Camera.main.GetComponent<Rigidbody>().velocity = Vector3.zero;
      float S = 0f;
      S = Vector2.Angle(Vector2.right, temp3);
      if (temp3.y < 0) {
        S = 360f - S;
      }
      Vector3 temp4 = (new Vector3 (
                             (cameraOrbit_R_Room * 0.99f) * Mathf.Cos(S * Mathf.Deg2Rad), 
                             cameraOrbit_origin_Room.y, 
                             (cameraOrbit_R_Room * 0.99f) * Mathf.Sin(S * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_Room.x, 0f, cameraOrbit_center_Room.z)
      );
      Vector3 temp5 = temp4 - cameraOrbit_origin_Room;
      Camera.main.transform.position += temp5;
      cameraOrbit_origin_Room = temp4;
    }
    cameraOrbit_lookAtPoint_Room.x = Camera.main.transform.position.x - cameraOrbit_r_Room * Mathf.Cos (lastCameraAngel_Room* Mathf.Deg2Rad);
    cameraOrbit_lookAtPoint_Room.y = Camera.main.transform.position.y - cameraOrbit_r_Room * Mathf.Tan (cameraAngle * Mathf.Deg2Rad);
    cameraOrbit_lookAtPoint_Room.z = Camera.main.transform.position.z - cameraOrbit_r_Room * Mathf.Sin (lastCameraAngel_Room* Mathf.Deg2Rad);
  }

  /// <summary>
  /// Same bound check and look-at update, done on the room eye-level fields.
  /// </summary>
  void updateAndCheckCameraPositionAndOrigin_Room_Eye()
  {
    if (CameraManagerScript.S.IsAutoMove) {
      return;
    }
    cameraOrbit_origin_Room_Eye.x = Camera.main.transform.position.x - cameraOrbit_r_Room_Eye * Mathf.Cos (lastCameraAngel_Room_Eye* Mathf.Deg2Rad);
    cameraOrbit_origin_Room_Eye.y = Camera.main.transform.position.y;
    cameraOrbit_origin_Room_Eye.z = Camera.main.transform.position.z - cameraOrbit_r_Room_Eye * Mathf.Sin (lastCameraAngel_Room_Eye* Mathf.Deg2Rad);
    Vector2 temp1 = new Vector2 (cameraOrbit_origin_Room_Eye.x, cameraOrbit_origin_Room_Eye.z);
    Vector2 temp2 = new Vector2 (cameraOrbit_center_Room_Eye.x, cameraOrbit_center_Room_Eye.z);
    Vector2 temp3 = temp1 - temp2;
    if ( (temp3.x * temp3.x  +  temp3.y * temp3.y ) > (cameraOrbit_R_Room_Eye * cameraOrbit_R_Room_Eye) )
    {
      Camera.main.GetComponent<Rigidbody>().velocity = Vector3.zero;
      float S = 0f;
      S = Vector2.Angle(Vector2.right, temp3);
      if (temp3.y < 0) {
        S = 360f - S;
      }
      Vector3 temp4 = (new Vector3 (
                             (cameraOrbit_R_Room_Eye * 0.99f) * Mathf.Cos(S * Mathf.Deg2Rad), 
                             cameraOrbit_origin_Room_Eye.y, 
                             (cameraOrbit_R_Room_Eye * 0.99f) * Mathf.Sin(S * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_Room_Eye.x, 0f, cameraOrbit_center_Room_Eye.z)
      );
      Vector3 temp5 = temp4 - cameraOrbit_origin_Room_Eye;
      Camera.main.transform.position += temp5;
      cameraOrbit_origin_Room_Eye = temp4;
    }
    cameraOrbit_lookAtPoint_Room_Eye.x = Camera.main.transform.position.x - cameraOrbit_r_Room_Eye * Mathf.Cos (lastCameraAngel_Room_Eye* Mathf.Deg2Rad);
    cameraOrbit_lookAtPoint_Room_Eye.y = Camera.main.transform.position.y - cameraOrbit_r_Room_Eye * Mathf.Tan (cameraAngle * Mathf.Deg2Rad);
    cameraOrbit_lookAtPoint_Room_Eye.z = Camera.main.transform.position.z - cameraOrbit_r_Room_Eye * Mathf.Sin (lastCameraAngel_Room_Eye* Mathf.Deg2Rad);
  }

  /// <summary>
  /// Same bound check and look-at update, done on the inner room fields. The pitch still comes from
  /// the shared cameraAngle.
  /// </summary>
  void updateAndCheckCameraPositionAndOrigin_Room_Inner()
  {
    if (CameraManagerScript.S.IsAutoMove) {
      return;
    }
    cameraOrbit_origin_Room_Inner.x = Camera.main.transform.position.x - cameraOrbit_r_Room_Inner * Mathf.Cos (lastCameraAngel_Room_Inner* Mathf.Deg2Rad);
    cameraOrbit_origin_Room_Inner.y = Camera.main.transform.position.y;
    cameraOrbit_origin_Room_Inner.z = Camera.main.transform.position.z - cameraOrbit_r_Room_Inner * Mathf.Sin (lastCameraAngel_Room_Inner* Mathf.Deg2Rad);
    Vector2 temp1 = new Vector2 (cameraOrbit_origin_Room_Inner.x, cameraOrbit_origin_Room_Inner.z);
    Vector2 temp2 = new Vector2 (cameraOrbit_center_Room_Inner.x, cameraOrbit_center_Room_Inner.z);
    Vector2 temp3 = temp1 - temp2;
    if ( (temp3.x * temp3.x  +  temp3.y * temp3.y ) > (cameraOrbit_R_Room_Inner * cameraOrbit_R_Room_Inner) )
    {
      Camera.main.GetComponent<Rigidbody>().velocity = Vector3.zero;
      float S = 0f;
      S = Vector2.Angle(Vector2.right, temp3);
      if (temp3.y < 0) {
        S = 360f - S;
      }
      Vector3 temp4 = (new Vector3 (
                             (cameraOrbit_R_Room_Inner * 0.99f) * Mathf.Cos(S * Mathf.Deg2Rad), 
                             cameraOrbit_origin_Room_Inner.y, 
                             (cameraOrbit_R_Room_Inner * 0.99f) * Mathf.Sin(S * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_Room_Inner.x, 0f, cameraOrbit_center_Room_Inner.z)
      );
      Vector3 temp5 = temp4 - cameraOrbit_origin_Room_Inner;
      Camera.main.transform.position += temp5;
      cameraOrbit_origin_Room_Inner = temp4;
    }
    cameraOrbit_lookAtPoint_Room_Inner.x = Camera.main.transform.position.x - cameraOrbit_r_Room_Inner * Mathf.Cos (lastCameraAngel_Room_Inner* Mathf.Deg2Rad);
    cameraOrbit_lookAtPoint_Room_Inner.y = Camera.main.transform.position.y - cameraOrbit_r_Room_Inner * Mathf.Tan (cameraAngle * Mathf.Deg2Rad);
    cameraOrbit_lookAtPoint_Room_Inner.z = Camera.main.transform.position.z - cameraOrbit_r_Room_Inner * Mathf.Sin (lastCameraAngel_Room_Inner* Mathf.Deg2Rad);
  }

  /// <summary>
  /// In the top-down house view there is no orbit circle. Each axis of the camera position is
  /// clamped on its own into the box from min_*_House_TopDown to max_*_House_TopDown, and the
  /// result is written back in one assignment.
  /// </summary>
  void updateAndCheckCameraPositionAndOrigin_House_TopDown()
  {
    if (CameraManagerScript.S.IsAutoMove) {
      return;
    }
    Vector3 pos = Camera.main.transform.position;
    if (Camera.main.transform.position.x < min_X_House_TopDown)
    {
      pos.x = min_X_House_TopDown;
    }
    else if (Camera.main.transform.position.x > max_X_House_TopDown)
    {
      pos.x = max_X_House_TopDown;
    }
    if (Camera.main.transform.position.y < min_Y_House_TopDown)
    {
      pos.y = min_Y_House_TopDown;
    }
    else if (Camera.main.transform.position.y > max_Y_House_TopDown)
    {
      pos.y = max_Y_House_TopDown;
    }
    if (Camera.main.transform.position.z < min_Z_House_TopDown)
    {
      pos.z = min_Z_House_TopDown;
    }
    else if (Camera.main.transform.position.z > max_Z_House_TopDown)
    {
      pos.z = max_Z_House_TopDown;
    }
    Camera.main.transform.position = pos;
  }
  
  /// <summary>
  /// Returns how many degrees the camera must turn from currentCameraAngle to reach one of four
  /// directions at dividAngle, 180 - dividAngle, 180 + dividAngle and 360 - dividAngle. Each pair
  /// of neighbouring sectors from GetQuadrantForVector maps to one of them. Example: dividAngle 30,
  /// angle 50, sector 1 gives -20.
  /// </summary>
  float GetFlyingAngle(float currentCameraAngle, float dividAngle, int quadrant)
  {
    if (quadrant == 0) return dividAngle - currentCameraAngle;
    else if (quadrant == 1) return dividAngle - currentCameraAngle;
    else if (quadrant == 2) return 180 - dividAngle - currentCameraAngle;
    else if (quadrant == 3) return 180 - dividAngle - currentCameraAngle;
    else if (quadrant == 4) return 180 + dividAngle - currentCameraAngle;
    else if (quadrant == 5) return 180 + dividAngle - currentCameraAngle;
    else if (quadrant == 6) return 360 - dividAngle - currentCameraAngle;
    else if (quadrant == 7) return 360 - dividAngle - currentCameraAngle;
    // A sector outside 0 to 7, such as the -1 that GetQuadrantForVector returns on failure, is
    // logged and gives a turn of zero.
    Debug.LogError("GetFlyingAngle error");
    return 0;
  }
  //---------------------------------
  // 0 - 7
  //---------------------------------
  int GetQuadrantForVector(float currentCameraAngle, float dividAngle)
  {
    // C# % keeps the sign of the left operand, so negative angles are shifted up by 360 to land in
    // [0, 360). Example: -30 becomes 330.
    currentCameraAngle %= 360f;
    if (currentCameraAngle < 0) {
      currentCameraAngle += 360f;
    }
    Debug.Log(currentCameraAngle+":"+dividAngle);
    // The eight sectors are bounded by 0, d, 90, 180-d, 180, 180+d, 270, 360-d and 360. They are
    // in order only when dividAngle is between 0 and 90. Example: d = 30 and angle 330 give sector
    // 7; angle 100 gives sector 2.
    if (currentCameraAngle >= 0 && currentCameraAngle < dividAngle) return 0;
    else if (currentCameraAngle >= dividAngle && currentCameraAngle < 90) return 1;
    else if (currentCameraAngle >= 90 && currentCameraAngle < 180-dividAngle) return 2;
    else if (currentCameraAngle >= 180-dividAngle && currentCameraAngle < 180) return 3;
    else if (currentCameraAngle >= 180 && currentCameraAngle < 180+dividAngle) return 4;
    else if (currentCameraAngle >= 180+dividAngle && currentCameraAngle < 270) return 5;
    else if (currentCameraAngle >= 270 && currentCameraAngle < 360-dividAngle) return 6;
    else if (currentCameraAngle >= 360-dividAngle && currentCameraAngle < 360) return 7;
    // Reached only when no range matched, for example for a NaN angle or a dividAngle outside 0 to
    // 90. The caller gets -1.
    Debug.LogError("GetQuadrantForVector error");
    return -1;
  }
  /// <summary>
  /// Turns a direction in the x-z plane into a heading in [0, 360), measured from +x toward +y.
  /// Example: (0, -1) gives 270.
  /// </summary>
  float GetCameraAngle(Vector2 cameraDirection)
  {
    float t = Vector2.Angle(Vector2.right, cameraDirection);
    if (cameraDirection.y < 0) {
      t = 360f - t;
    }
    // Folds a result of exactly 360, possible when y is negative but the measured angle rounds to
    // 0, back to 0.
    t %= 360f;
    if (t < 0) {
      t += 360f;
    }
    return t;
  }
  #endregion
  #region other
	/// <summary>
	/// Switches to the interior house view. It clears the room selection, shows all rooms, hides
	/// interior walls, and sets the renovation, staging, floor and exterior buttons. It then builds
	/// the house orbit for the current floor and flies the camera to the orbit point that matches
	/// its present heading.
	/// </summary>
	public void ExteriorToInterior()
	{
    GameUIScript.S.CurrentRoom = -1;
		HideAllRooms (-1, false);
		HideInteriorWalls (false);
		GameUIScript.S.HideSelection (true);
    GameUIScript.S.ToggleSetRenovationButton (false);
    GameUIScript.S.ToggleSetStagingButton (false);
    GameUIScript.S.HideRenovationButton (true);
    GameUIScript.S.HideMoveFloorButtons (false);
		GameUIScript.S.ToggleViewExteriorButton ();
		// x and z of the origin are the middle of the house rectangle given by its left-top,
		// right-top and left-bottom corners.
		cameraOrbit_origin_House.x = (cameraOrbit_leftTop_House.x + cameraOrbit_rightTop_House.x) / 2f;
		// Floors are 3 units apart, counted down from leftTop. Example: leftTop.y 20, maxFloors 3,
		// currentFloor 1 gives 20 - 9 + 3 = 14.
		cameraOrbit_origin_House.y = cameraOrbit_leftTop_House.y - 3f * maxFloors + 3f * currentFloor;
		cameraOrbit_origin_House.z = (cameraOrbit_leftTop_House.z + cameraOrbit_leftBottom_House.z) / 2f;
		cameraOrbit_lookAtPoint_House.x = cameraOrbit_origin_House.x;
		// The floor offset is added to both corners and cancels, so the drop below the origin is
		// half the corner-to-corner distance times tan(cameraAngle).
		cameraOrbit_lookAtPoint_House.y = cameraOrbit_origin_House.y - (cameraOrbit_rightTop_House + new Vector3(0, 3f*currentFloor, 0) - (cameraOrbit_leftBottom_House + new Vector3(0, 3f*currentFloor, 0))).magnitude/2f * Mathf.Tan (cameraAngle * Mathf.Deg2Rad);
		cameraOrbit_lookAtPoint_House.z = cameraOrbit_origin_House.z;
		cameraOrbit_c_House = (cameraOrbit_rightTop_House + new Vector3(0, 3f*currentFloor, 0) - (cameraOrbit_leftBottom_House + new Vector3(0, 3f*currentFloor, 0))).magnitude/2f * Mathf.Tan (cameraAngle * Mathf.Deg2Rad);
		// r is half the 3D distance from left-bottom to right-top. a and b are the half extents on
		// x and z.
		cameraOrbit_r_House = (cameraOrbit_rightTop_House + new Vector3(0, 3f*currentFloor, 0) - (cameraOrbit_leftBottom_House + new Vector3(0, 3f*currentFloor, 0))).magnitude/2f;
		cameraOrbit_a_House = (cameraOrbit_rightTop_House.x - cameraOrbit_leftBottom_House.x)/2f;
		cameraOrbit_b_House = (cameraOrbit_rightTop_House.z - cameraOrbit_leftBottom_House.z)/2f;
		// The angle from the center to the right-top corner, atan(b / a) in degrees. Example: a =
		// 8, b = 8 gives 45.
		divisionDegree_House = Mathf.Atan (cameraOrbit_b_House/cameraOrbit_a_House) * Mathf.Rad2Deg;
    // The negated forward vector, flattened onto x-z, points from what the camera sees back toward
    // the camera. Its heading selects the orbit point, so the camera keeps its side of the house.
    Vector2 temp2 = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
    float temp3 = GetCameraAngle( temp2.normalized );
    Vector3 temp4 = GetCameraOrbitPosition_House ( temp3 );
    float FlyingAngle = 0f;
    // FlyingAngle stays 0 here, so no extra turn is passed. The pitch and third argument are zero
    // in this view.
    CameraManagerScript.S.CameraAutoFlyToPoint( temp4, -FlyingAngle, 0f, 0f);
    GetStartAngle_House(temp4);
    GameUIScript.S.ToggleLights (true);
    GameUIScript.S.CurrentUIState = GameUIScript.UIState.Interior;
	}
  
  /// <summary>
  /// Switches to the eye-level exterior view. Origin, center and look-at point all start at the
  /// midpoint of left_Exterior_Eye and right_Exterior_Eye, and the limits are set before the
  /// flight.
  /// </summary>
  public void ExteriorToExterior_Eye()
  {
		cameraOrbit_origin_Exterior_Eye = (left_Exterior_Eye + right_Exterior_Eye) / 2f;
		cameraOrbit_center_Exterior_Eye = (left_Exterior_Eye + right_Exterior_Eye) / 2f;
		cameraOrbit_lookAtPoint_Exterior_Eye = (left_Exterior_Eye + right_Exterior_Eye) / 2f;
	  cameraOrbit_a_Exterior_Eye = (cameraOrbit_right_Exterior_Eye.x - cameraOrbit_left_Exterior_Eye.x) / 2f;
	  cameraOrbit_b_Exterior_Eye = (cameraOrbit_top_Exterior_Eye.z - cameraOrbit_bottom_Exterior_Eye.z) / 2f;
		// R is half of sqrt(a² + b²). Example: a = 8, b = 6 gives R = 5.
		cameraOrbit_R_Exterior_Eye = Mathf.Sqrt(cameraOrbit_a_Exterior_Eye*cameraOrbit_a_Exterior_Eye + cameraOrbit_b_Exterior_Eye*cameraOrbit_b_Exterior_Eye)/2f;
    Vector2 temp2 = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
    float temp3 = GetCameraAngle( temp2.normalized );
    Vector3 temp4;
    temp4 = new Vector3();
    float FlyingAngle = 0f;
		// The longer half extent becomes the orbit radius. Zoom limits come from the gap between
		// the orbit bound and the model edge on that axis. Example: a = 8, gap 4 gives min 6 and
		// max 10.
		if (cameraOrbit_a_Exterior_Eye >= cameraOrbit_b_Exterior_Eye) {
      min_Zoom_Exterior_Eye = (cameraOrbit_right_Exterior_Eye.x - right_Exterior_Eye.x)/2f + cameraOrbit_a_Exterior_Eye/2f;
      max_Zoom_Exterior_Eye = (cameraOrbit_right_Exterior_Eye.x - right_Exterior_Eye.x)*1.5f + cameraOrbit_a_Exterior_Eye/2f;
      cameraOrbit_r_Exterior_Eye = cameraOrbit_a_Exterior_Eye;
      temp4 = GetCameraOrbitPosition_Exterior_Eye ( temp3 );
      FlyingAngle = 0;
		} else {
      min_Zoom_Exterior_Eye = (cameraOrbit_top_Exterior_Eye.z - top_Exterior_Eye.z)/2f + cameraOrbit_b_Exterior_Eye/2f;
      max_Zoom_Exterior_Eye = (cameraOrbit_top_Exterior_Eye.z - top_Exterior_Eye.z)*1.5f + cameraOrbit_b_Exterior_Eye/2f;
			cameraOrbit_r_Exterior_Eye = cameraOrbit_b_Exterior_Eye;
			temp4 = GetCameraOrbitPosition_Exterior_Eye ( temp3 );
      FlyingAngle = 0;
		}
    // The start angle is taken from the target point before the flight starts, which
    // ExteriorToInterior does the other way round.
    GetStartAngle_Exterior_Eye(temp4);
		// The pitch is passed as -cameraAngle here, while Exterior_EyeToExterior passes
		// +cameraAngle.
		CameraManagerScript.S.CameraAutoFlyToPoint( temp4, -FlyingAngle, -cameraAngle, 0f);
    GameUIScript.S.ToggleLights (false);
    GameUIScript.S.CurrentUIState = GameUIScript.UIState.Exterior_Eye;
  }
  
  /// <summary>
  /// Returns to the orbiting exterior view. The geometry is built the same way as
  /// ExteriorToInterior, but from the exterior corners with no floor offset, and the origin sits at
  /// leftTop's height.
  /// </summary>
  public void Exterior_EyeToExterior()
	{
		cameraOrbit_origin_Exterior.x = (cameraOrbit_leftTop_Exterior.x + cameraOrbit_rightTop_Exterior.x) / 2f;
		cameraOrbit_origin_Exterior.y = cameraOrbit_leftTop_Exterior.y;
		cameraOrbit_origin_Exterior.z = (cameraOrbit_leftTop_Exterior.z + cameraOrbit_leftBottom_Exterior.z) / 2f;
		cameraOrbit_lookAtPoint_Exterior.x = cameraOrbit_origin_Exterior.x;
		cameraOrbit_lookAtPoint_Exterior.y = cameraOrbit_origin_Exterior.y - (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude/2f * Mathf.Tan (cameraAngle * Mathf.Deg2Rad);
		cameraOrbit_lookAtPoint_Exterior.z = cameraOrbit_origin_Exterior.z;
		cameraOrbit_c_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude/2f * Mathf.Tan (cameraAngle * Mathf.Deg2Rad);
		cameraOrbit_r_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude/2f;
		cameraOrbit_a_Exterior = (cameraOrbit_rightTop_Exterior.x - cameraOrbit_leftBottom_Exterior.x)/2f;
		cameraOrbit_b_Exterior = (cameraOrbit_rightTop_Exterior.z - cameraOrbit_leftBottom_Exterior.z)/2f;
		// As in the house view, this corner angle splits the heading into sectors. It depends on
		// cameraOrbit_a_Exterior not being zero.
		divisionDegree_Exterior = Mathf.Atan (cameraOrbit_b_Exterior/cameraOrbit_a_Exterior) * Mathf.Rad2Deg;
		Vector2 temp2 = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float temp3 = GetCameraAngle( temp2.normalized );
		Vector3 temp4 = GetCameraOrbitPosition_Exterior ( temp3 );
		float FlyingAngle = 0;
    GetStartAngle_Exterior(temp4);
		// Flies to the exterior orbit point at the camera's current heading with pitch
		// cameraAngle. Lights are switched off and the UI is set to the Exterior state.
		CameraManagerScript.S.CameraAutoFlyToPoint( temp4, -FlyingAngle, cameraAngle, 0f);
    GameUIScript.S.ToggleLights(false); 
    GameUIScript.S.CurrentUIState = GameUIScript.UIState.Exterior;
	}
  #endregion
}
