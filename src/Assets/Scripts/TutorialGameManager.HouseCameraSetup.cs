using UnityEngine;

public partial class TutorialGameManager : MonoBehaviour {
    // The exterior, exterior eye, interior and top-down camera parameters of the one-floor tutorial house, fitted to
    // its rooms' marker colliders (those InitCameraParameterRoom fits a room to); a floor is 3 high.
    public void InitCameraParameterExteriorAndInterior()
    {
        bool found = false;
        Bounds house = new Bounds();
        foreach (TutorialRoomHelper room in TotalRoomInformation)
        {
            BoxCollider roomCollider = room.GetComponent<BoxCollider>();
            if (roomCollider == null)
            {
                continue;
            }
            if (found) house.Encapsulate(roomCollider.bounds); else house = roomCollider.bounds;
            found = true;
        }
        if (!found)
        {
            return;
        }
        Vector3 min = house.min;
        Vector3 max = new Vector3(house.max.x, min.y + 3f, house.max.z);

        Camera orbitCamera = Instantiate(Camera.main);
        orbitCamera.fieldOfView = 20f;
        Destroy(orbitCamera.GetComponent<AudioListener>());
        orbitCamera.gameObject.SetActive(false);

        // EXTERIOR
        Vector3[] exterior = GameManagerScript.BoxCorners(min, max);
        rightTop_Exterior = exterior[0]; rightBottom_Exterior = exterior[1]; leftBottom_Exterior = exterior[2]; leftTop_Exterior = exterior[3];
        rightTopLower_Exterior = exterior[4]; rightBottomLower_Exterior = exterior[5]; leftBottomLower_Exterior = exterior[6]; leftTopLower_Exterior = exterior[7];

        Vector3 center = (rightTop_Exterior + leftBottomLower_Exterior) / 2;
        cameraOrbit_rightTop_Exterior = GameManagerScript.FitOrbitCamera(orbitCamera, center, OrbitDirection(rightTop_Exterior, center), 0f, exterior);
        cameraOrbit_rightBottom_Exterior = new Vector3(cameraOrbit_rightTop_Exterior.x, cameraOrbit_rightTop_Exterior.y, 2f * center.z - cameraOrbit_rightTop_Exterior.z);
        cameraOrbit_leftBottom_Exterior = new Vector3(2f * center.x - cameraOrbit_rightTop_Exterior.x, cameraOrbit_rightTop_Exterior.y, 2f * center.z - cameraOrbit_rightTop_Exterior.z);
        cameraOrbit_leftTop_Exterior = new Vector3(2f * center.x - cameraOrbit_rightTop_Exterior.x, cameraOrbit_rightTop_Exterior.y, cameraOrbit_rightTop_Exterior.z);
        cameraOrbit_origin_Exterior = new Vector3(center.x, cameraOrbit_rightTop_Exterior.y, center.z);
        cameraOrbit_center_Exterior = new Vector3(center.x, rightTop_Exterior.y, center.z);
        cameraOrbit_R_Exterior = (rightTop_Exterior - cameraOrbit_center_Exterior).magnitude;
        cameraOrbit_lookAtPoint_Exterior = center;
        max_Y_Exterior = cameraOrbit_origin_Exterior.y + (cameraOrbit_origin_Exterior.y - center.y) / 8;
        min_Y_Exterior = cameraOrbit_origin_Exterior.y - (cameraOrbit_origin_Exterior.y - center.y) / 1.5f;
        cameraOrbit_a_Exterior = (cameraOrbit_rightTop_Exterior.x - cameraOrbit_leftTop_Exterior.x) / 2;
        cameraOrbit_b_Exterior = (cameraOrbit_leftTop_Exterior.z - cameraOrbit_leftBottom_Exterior.z) / 2;
        cameraOrbit_c_Exterior = cameraOrbit_origin_Exterior.y - center.y;
        cameraOrbit_r_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2f;
        divisionDegree_Exterior = Mathf.Atan(cameraOrbit_b_Exterior / cameraOrbit_a_Exterior) * Mathf.Rad2Deg;

        // EXTERIOR EYE
        left_Exterior_Eye = new Vector3(min.x, center.y, center.z);
        right_Exterior_Eye = new Vector3(max.x, center.y, center.z);
        top_Exterior_Eye = new Vector3(center.x, center.y, max.z);
        bottom_Exterior_Eye = new Vector3(center.x, center.y, min.z);
        float margin = orbitCamera.pixelWidth / 6;
        cameraOrbit_top_Exterior_Eye = GameManagerScript.FitOrbitCamera(orbitCamera, center, Vector3.forward, margin, exterior);
        cameraOrbit_bottom_Exterior_Eye = new Vector3(cameraOrbit_top_Exterior_Eye.x, cameraOrbit_top_Exterior_Eye.y, 2f * center.z - cameraOrbit_top_Exterior_Eye.z);
        cameraOrbit_right_Exterior_Eye = GameManagerScript.FitOrbitCamera(orbitCamera, center, Vector3.right, margin, exterior);
        cameraOrbit_left_Exterior_Eye = new Vector3(2f * center.x - cameraOrbit_right_Exterior_Eye.x, cameraOrbit_right_Exterior_Eye.y, cameraOrbit_right_Exterior_Eye.z);
        max_Y_Exterior_Eye = center.y + (max.y - min.y) * 0.1f;
        min_Y_Exterior_Eye = center.y;

        // INTERIOR: the same box (one floor); its corner heights are those of the rooms
        rightTop_House = exterior[0]; rightBottom_House = exterior[1]; leftBottom_House = exterior[2]; leftTop_House = exterior[3];
        rightTopLower_House = exterior[4]; rightBottomLower_House = exterior[5]; leftBottomLower_House = exterior[6]; leftTopLower_House = exterior[7];
        cameraOrbit_rightTop_House = cameraOrbit_rightTop_Exterior;
        cameraOrbit_rightBottom_House = cameraOrbit_rightBottom_Exterior;
        cameraOrbit_leftBottom_House = cameraOrbit_leftBottom_Exterior;
        cameraOrbit_leftTop_House = cameraOrbit_leftTop_Exterior;
        cameraOrbit_origin_House = cameraOrbit_origin_Exterior;
        cameraOrbit_center_House = cameraOrbit_center_Exterior;
        cameraOrbit_R_House = cameraOrbit_R_Exterior;
        cameraOrbit_lookAtPoint_House = center;
        max_Y_House = max_Y_Exterior;
        min_Y_House = min_Y_Exterior;
        cameraOrbit_a_House = cameraOrbit_a_Exterior;
        cameraOrbit_b_House = cameraOrbit_b_Exterior;
        cameraOrbit_c_House = cameraOrbit_c_Exterior;
        cameraOrbit_r_House = cameraOrbit_r_Exterior;
        divisionDegree_House = divisionDegree_Exterior;

        // TOP-DOWN: straight above the house
        cameraOrbit_center_House_TopDown = GameManagerScript.FitOrbitCamera(orbitCamera, center, Vector3.up, 0f, exterior);
        min_X_House_TopDown = min.x;
        max_X_House_TopDown = max.x;
        min_Z_House_TopDown = min.z;
        max_Z_House_TopDown = max.z;
        max_Y_House_TopDown = cameraOrbit_center_House_TopDown.y + (cameraOrbit_center_House_TopDown.y - center.y) / 8;
        min_Y_House_TopDown = cameraOrbit_center_House_TopDown.y - (cameraOrbit_center_House_TopDown.y - center.y) / 1.5f;

        Destroy(orbitCamera.gameObject);
    }

    // Toward the corner horizontally, raised by the camera angle.
    Vector3 OrbitDirection(Vector3 corner, Vector3 center)
    {
        Vector3 orbitVector = new Vector3(corner.x - center.x, 0f, corner.z - center.z);
        orbitVector.y = orbitVector.magnitude * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        return orbitVector.normalized;
    }
}
