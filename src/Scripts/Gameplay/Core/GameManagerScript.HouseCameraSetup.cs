using UnityEngine;

public partial class GameManagerScript : MonoBehaviour {
    // The exterior, exterior eye, interior and top-down camera parameters, fitted to the house's floor tiles the way
    // InitCameraParameterRoom fits a room. Floors are 3 high; the interior orbit is set for the top floor, as the
    // transitions lower it by 3 per floor below (cameraOrbit_origin_House.y = leftTop.y - 3 * maxFloors + 3 * currentFloor).
    public void InitCameraParameterExteriorAndInterior()
    {
        bool found = false;
        Bounds house = new Bounds();
        for (int r = 1; r < floors.Count; r++)
        {
            foreach (GameObject tile in floors[r])
            {
                Bounds tileBounds = tile.GetComponent<BoxCollider>().bounds;
                if (found) house.Encapsulate(tileBounds); else house = tileBounds;
                found = true;
            }
        }
        if (!found)
        {
            return;
        }
        Vector3 min = house.min;
        Vector3 max = house.max;

        Camera orbitCamera = Instantiate(Camera.main);
        orbitCamera.fieldOfView = 20f;
        Destroy(orbitCamera.GetComponent<AudioListener>());
        orbitCamera.gameObject.SetActive(false);

        // EXTERIOR: the whole house, from the ground to the top of its upper floor
        Vector3[] exterior = BoxCorners(new Vector3(min.x, 0f, min.z), new Vector3(max.x, 3f + 3f * maxFloors, max.z));
        rightTop_Exterior = exterior[0]; rightBottom_Exterior = exterior[1]; leftBottom_Exterior = exterior[2]; leftTop_Exterior = exterior[3];
        rightTopLower_Exterior = exterior[4]; rightBottomLower_Exterior = exterior[5]; leftBottomLower_Exterior = exterior[6]; leftTopLower_Exterior = exterior[7];

        Vector3 center = (rightTop_Exterior + leftBottomLower_Exterior) / 2;
        cameraOrbit_rightTop_Exterior = FitOrbitCamera(orbitCamera, center, OrbitDirection(rightTop_Exterior, center), 0f, exterior);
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

        // EXTERIOR EYE: level with the middle of the house, backing off along z and x (ExteriorToExterior_Eye sets the rest)
        left_Exterior_Eye = new Vector3(min.x, center.y, center.z);
        right_Exterior_Eye = new Vector3(max.x, center.y, center.z);
        top_Exterior_Eye = new Vector3(center.x, center.y, max.z);
        bottom_Exterior_Eye = new Vector3(center.x, center.y, min.z);
        float margin = orbitCamera.pixelWidth / 6;
        cameraOrbit_top_Exterior_Eye = FitOrbitCamera(orbitCamera, center, Vector3.forward, margin, exterior);
        cameraOrbit_bottom_Exterior_Eye = new Vector3(cameraOrbit_top_Exterior_Eye.x, cameraOrbit_top_Exterior_Eye.y, 2f * center.z - cameraOrbit_top_Exterior_Eye.z);
        cameraOrbit_right_Exterior_Eye = FitOrbitCamera(orbitCamera, center, Vector3.right, margin, exterior);
        cameraOrbit_left_Exterior_Eye = new Vector3(2f * center.x - cameraOrbit_right_Exterior_Eye.x, cameraOrbit_right_Exterior_Eye.y, cameraOrbit_right_Exterior_Eye.z);
        max_Y_Exterior_Eye = center.y + (rightTop_Exterior.y - leftBottomLower_Exterior.y) * 0.1f;
        min_Y_Exterior_Eye = center.y;

        // INTERIOR: one floor, the top one
        Vector3[] interior = BoxCorners(new Vector3(min.x, 3f * maxFloors, min.z), new Vector3(max.x, 3f + 3f * maxFloors, max.z));
        rightTop_House = interior[0]; rightBottom_House = interior[1]; leftBottom_House = interior[2]; leftTop_House = interior[3];
        rightTopLower_House = interior[4]; rightBottomLower_House = interior[5]; leftBottomLower_House = interior[6]; leftTopLower_House = interior[7];

        center = (rightTop_House + leftBottomLower_House) / 2;
        cameraOrbit_rightTop_House = FitOrbitCamera(orbitCamera, center, OrbitDirection(rightTop_House, center), 0f, interior);
        cameraOrbit_rightBottom_House = new Vector3(cameraOrbit_rightTop_House.x, cameraOrbit_rightTop_House.y, 2f * center.z - cameraOrbit_rightTop_House.z);
        cameraOrbit_leftBottom_House = new Vector3(2f * center.x - cameraOrbit_rightTop_House.x, cameraOrbit_rightTop_House.y, 2f * center.z - cameraOrbit_rightTop_House.z);
        cameraOrbit_leftTop_House = new Vector3(2f * center.x - cameraOrbit_rightTop_House.x, cameraOrbit_rightTop_House.y, cameraOrbit_rightTop_House.z);
        cameraOrbit_origin_House = new Vector3(center.x, cameraOrbit_rightTop_House.y, center.z);
        cameraOrbit_center_House = new Vector3(center.x, rightTop_House.y, center.z);
        cameraOrbit_R_House = (rightTop_House - cameraOrbit_center_House).magnitude;
        cameraOrbit_lookAtPoint_House = center;
        max_Y_House = cameraOrbit_origin_House.y + (cameraOrbit_origin_House.y - center.y) / 8;
        min_Y_House = cameraOrbit_origin_House.y - (cameraOrbit_origin_House.y - center.y) / 1.5f;
        cameraOrbit_a_House = (cameraOrbit_rightTop_House.x - cameraOrbit_leftTop_House.x) / 2;
        cameraOrbit_b_House = (cameraOrbit_leftTop_House.z - cameraOrbit_leftBottom_House.z) / 2;
        cameraOrbit_c_House = cameraOrbit_origin_House.y - center.y;
        cameraOrbit_r_House = (cameraOrbit_rightTop_House - cameraOrbit_leftBottom_House).magnitude / 2f;
        divisionDegree_House = Mathf.Atan(cameraOrbit_b_House / cameraOrbit_a_House) * Mathf.Rad2Deg;

        // TOP-DOWN: straight above the ground floor (the transitions raise it by 3 per floor); the limits cover every floor
        Vector3[] groundFloor = BoxCorners(new Vector3(min.x, 0f, min.z), new Vector3(max.x, 3f, max.z));
        center = (groundFloor[0] + groundFloor[6]) / 2;
        cameraOrbit_center_House_TopDown = FitOrbitCamera(orbitCamera, center, Vector3.up, 0f, groundFloor);
        min_X_House_TopDown = min.x;
        max_X_House_TopDown = max.x;
        min_Z_House_TopDown = min.z;
        max_Z_House_TopDown = max.z;
        max_Y_House_TopDown = cameraOrbit_center_House_TopDown.y + 3f * maxFloors + (cameraOrbit_center_House_TopDown.y - center.y) / 8;
        min_Y_House_TopDown = cameraOrbit_center_House_TopDown.y - (cameraOrbit_center_House_TopDown.y - center.y) / 1.5f;

        Destroy(orbitCamera.gameObject);
    }

    // rightTop, rightBottom, leftBottom, leftTop, then the same four at the bottom.
    internal static Vector3[] BoxCorners(Vector3 min, Vector3 max)
    {
        return new Vector3[] {
            new Vector3(max.x, max.y, max.z), new Vector3(max.x, max.y, min.z), new Vector3(min.x, max.y, min.z), new Vector3(min.x, max.y, max.z),
            new Vector3(max.x, min.y, max.z), new Vector3(max.x, min.y, min.z), new Vector3(min.x, min.y, min.z), new Vector3(min.x, min.y, max.z) };
    }

    // Toward the corner horizontally, raised by the camera angle.
    Vector3 OrbitDirection(Vector3 corner, Vector3 center)
    {
        Vector3 orbitVector = new Vector3(corner.x - center.x, 0f, corner.z - center.z);
        orbitVector.y = orbitVector.magnitude * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        return orbitVector.normalized;
    }

    // The nearest camera position along the direction from which every corner shows inside the screen less the margin.
    internal static Vector3 FitOrbitCamera(Camera orbitCamera, Vector3 center, Vector3 direction, float margin, Vector3[] corners)
    {
        float marginY = margin * orbitCamera.pixelHeight / orbitCamera.pixelWidth;
        for (float i = 0; i < 500; i++)
        {
            orbitCamera.transform.position = center + i * direction;
            orbitCamera.transform.LookAt(center);
            bool allConditional = true;
            foreach (Vector3 corner in corners)
            {
                Vector3 screen = orbitCamera.WorldToScreenPoint(corner);
                if (screen.z <= 0 || screen.x <= margin || screen.y <= marginY || screen.x >= orbitCamera.pixelWidth - margin || screen.y >= orbitCamera.pixelHeight - marginY)
                {
                    allConditional = false;
                }
            }
            if (allConditional)
            {
                break;
            }
        }
        return orbitCamera.transform.position;
    }
}
