/*
 * Derives camera framing data for a selected room and applies clamped camera pans.
 * InitCameraParameterRoom builds a box from the colliders of the clicked object's group, with its
 * height set by currentFloor. It then fills four parameter sets in order: an angled orbit, a level
 * "Eye" orbit, an "Inner" set and a "Person" set. The later sets reuse the corner fields written
 * first, so the corner block must run before them. The two pan methods move Camera.main by a drag
 * and keep the orbit origin inside a circle of radius R around a stored center; the Eye variant
 * also limits its height to a band.
 */
using UnityEngine;

public partial class GameManagerScript : MonoBehaviour {
    public void InitCameraParameterRoom(GameObject clickObject)
    {
        int siblingIndex = 0;
        // Starts from the bounds of the first BoxCollider on clickObject or its ancestors. It then
        // widens them to enclose each sibling's collider, looked up the same way, so a sibling
        // without a collider contributes its parent's bounds. clickObject must have a parent, and
        // a lookup that finds no collider throws on the bounds access.
        Bounds groupWall = clickObject.GetComponentInParent<BoxCollider>().bounds;
        foreach (Transform child in clickObject.transform.parent)
        {
            if (siblingIndex >= 0)
            {
                groupWall.Encapsulate(child.GetComponentInParent<BoxCollider>().bounds);
            }
            siblingIndex = siblingIndex + 1;
        }

        Vector3 min = groupWall.min;
        Vector3 max = groupWall.max;

        // Only x and z come from the collider box. Height comes from the floor index, 3 units per
        // floor: for currentFloor 2, the lower corners sit at y 6 and the upper ones at y 9.
        rightTop_Room.x = max.x;
        rightTop_Room.y = 3f + 3f * currentFloor;
        rightTop_Room.z = max.z;

        rightBottom_Room.x = max.x;
        rightBottom_Room.y = 3f + 3f * currentFloor;
        rightBottom_Room.z = min.z;

        leftBottom_Room.x = min.x;
        leftBottom_Room.y = 3f + 3f * currentFloor;
        leftBottom_Room.z = min.z;

        leftTop_Room.x = min.x;
        leftTop_Room.y = 3f + 3f * currentFloor;
        leftTop_Room.z = max.z;

        // The "Lower" corners repeat the four footprint corners at floor level. Together with the
        // four above, they form the eight corners that each fitting loop must keep on screen.
        rightTopLower_Room.x = max.x;
        rightTopLower_Room.y = 3f * currentFloor;
        rightTopLower_Room.z = max.z;

        rightBottomLower_Room.x = max.x;
        rightBottomLower_Room.y = 3f * currentFloor;
        rightBottomLower_Room.z = min.z;

        leftBottomLower_Room.x = min.x;
        leftBottomLower_Room.y = 3f * currentFloor;
        leftBottomLower_Room.z = min.z;

        leftTopLower_Room.x = min.x;
        leftTopLower_Room.y = 3f * currentFloor;
        leftTopLower_Room.z = max.z;

        // Midpoint of opposite corners is the box center: for x 0..10, z 0..6 on floor 0 it is (5,
        // 1.5, 3).
        Vector3 center = (rightTop_Room + leftBottomLower_Room) / 2;

        // A disabled, silent clone of the main camera is used only to test projections at trial
        // positions. It shares the main camera's settings except for the narrower 20° field of
        // view.
        Camera orbitCamera = Instantiate(Camera.main);
        orbitCamera.fieldOfView = 20f;
        Destroy(orbitCamera.GetComponent<AudioListener>());
        orbitCamera.gameObject.SetActive(false);

        Vector3 orbitVector = new Vector3();
        orbitVector.x = rightTop_Room.x - center.x;
        orbitVector.z = rightTop_Room.z - center.z;
        // Direction from the center toward the rightTop corner, raised above the horizontal by
        // cameraAngle. With a horizontal offset of (5, 3), length about 5.83, and a 45° angle, y
        // is also about 5.83 before normalizing.
        orbitVector.y = orbitVector.magnitude * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        orbitVector.Normalize();

        // With zero margins, the test below only requires every corner to fall strictly inside the
        // camera's pixel rectangle.
        float marginX = 0;
        float marginY = marginX;

        float pixelHeight = marginX * orbitCamera.pixelHeight / orbitCamera.pixelWidth;
        float pixelWidth = orbitCamera.pixelWidth - marginY;
        float pixelListHeight = orbitCamera.pixelHeight - pixelHeight;

        // Walks the camera outward from the center in 1-unit steps until all eight corners project
        // inside the margins. If no step up to 499 fits, the camera stays at the last position
        // tried.
        for (float i=0;i<500;i++)
        {
            bool allConditional = true;
            orbitCamera.transform.position = center + i * orbitVector;
            orbitCamera.transform.LookAt(center);

            Vector3 wall1 = orbitCamera.WorldToScreenPoint(rightTop_Room);
            Vector3 wall2 = orbitCamera.WorldToScreenPoint(leftBottom_Room);
            Vector3 wall3 = orbitCamera.WorldToScreenPoint(leftTop_Room);
            Vector3 wall4 = orbitCamera.WorldToScreenPoint(rightBottom_Room);
            Vector3 wall5 = orbitCamera.WorldToScreenPoint(rightTopLower_Room);
            Vector3 wall6 = orbitCamera.WorldToScreenPoint(leftBottomLower_Room);
            Vector3 wall7 = orbitCamera.WorldToScreenPoint(leftTopLower_Room);
            Vector3 wall8 = orbitCamera.WorldToScreenPoint(rightBottomLower_Room);

            // A corner fails if it touches or crosses any margin edge. The x bounds are marginY
            // and pixelWidth, and the y bounds are pixelHeight and pixelListHeight.
            if (wall1.x <= marginY || wall1.y <= pixelHeight || wall1.x >= pixelWidth || wall1.y >= pixelListHeight)
            {
                allConditional = false;
            }

            if (wall2.x <= marginY || wall2.y <= pixelHeight || wall2.x >= pixelWidth || wall2.y >= pixelListHeight)
            {
                allConditional = false;
            }

            if (wall3.x <= marginY || wall3.y <= pixelHeight || wall3.x >= pixelWidth || wall3.y >= pixelListHeight)
            {
                allConditional = false;
            }

            if (wall4.x <= marginY || wall4.y <= pixelHeight || wall4.x >= pixelWidth || wall4.y >= pixelListHeight)
            {
                allConditional = false;
            }

            if (wall5.x <= marginY || wall5.y <= pixelHeight || wall5.x >= pixelWidth || wall5.y >= pixelListHeight)
            {
                allConditional = false;
            }

            if (wall6.x <= marginY || wall6.y <= pixelHeight || wall6.x >= pixelWidth || wall6.y >= pixelListHeight)
            {
                allConditional = false;
            }

            if (wall7.x <= marginY || wall7.y <= pixelHeight || wall7.x >= pixelWidth || wall7.y >= pixelListHeight)
            {
                allConditional = false;
            }

            if (wall8.x <= marginY || wall8.y <= pixelHeight || wall8.x >= pixelWidth || wall8.y >= pixelListHeight)
            {
                allConditional = false;
            }
            
            if (allConditional)
            {
                break;
            }
        }

        // The first fitting position becomes the rightTop orbit station. The other three stations
        // are its mirror images through the box center.
        cameraOrbit_rightTop_Room.x = orbitCamera.transform.position.x;
        cameraOrbit_rightTop_Room.y = orbitCamera.transform.position.y;
        cameraOrbit_rightTop_Room.z = orbitCamera.transform.position.z;

        // Mirrors in z only: with the camera at z 8 and the center at z 3, rightBottom gets z 8 −
        // 10 = −2.
        cameraOrbit_rightBottom_Room.x = cameraOrbit_rightTop_Room.x;
        cameraOrbit_rightBottom_Room.y = cameraOrbit_rightTop_Room.y;
        cameraOrbit_rightBottom_Room.z = cameraOrbit_rightTop_Room.z - (cameraOrbit_rightTop_Room.z - center.z) * 2;

        // Mirrors in both x and z, giving the diagonally opposite station.
        cameraOrbit_leftBottom_Room.x = cameraOrbit_rightTop_Room.x - (cameraOrbit_rightTop_Room.x - center.x) * 2;
        cameraOrbit_leftBottom_Room.y = cameraOrbit_rightTop_Room.y;
        cameraOrbit_leftBottom_Room.z = cameraOrbit_rightTop_Room.z - (cameraOrbit_rightTop_Room.z - center.z) * 2;

        cameraOrbit_leftTop_Room.x = cameraOrbit_rightTop_Room.x - (cameraOrbit_rightTop_Room.x - center.x) * 2;
        cameraOrbit_leftTop_Room.y = cameraOrbit_rightTop_Room.y;
        cameraOrbit_leftTop_Room.z = cameraOrbit_rightTop_Room.z;

        // The origin sits straight above the box center at the station height. center_Room is the
        // box center lifted to the top corners' height.
        cameraOrbit_origin_Room.x = center.x;
        cameraOrbit_origin_Room.y = cameraOrbit_rightTop_Room.y;
        cameraOrbit_origin_Room.z = center.z;

        cameraOrbit_center_Room = center;
        cameraOrbit_center_Room.y = rightTop_Room.y;

        // center_Room shares y with rightTop, so R is the horizontal half-diagonal of the
        // footprint: about 5.83 for a 10 × 6 room.
        cameraOrbit_R_Room = (rightTop_Room - cameraOrbit_center_Room).magnitude;

        cameraOrbit_lookAtPoint_Room.x = center.x;
        cameraOrbit_lookAtPoint_Room.y = center.y;
        cameraOrbit_lookAtPoint_Room.z = center.z;

        // Height band around the station height, relative to its drop to the box center. With the
        // origin at y 9 and the center at 1.5, the drop is 7.5, so max is 9.9375 and min is 4.
        max_Y_Room = cameraOrbit_origin_Room.y + (cameraOrbit_origin_Room.y - center.y) / 8;
        min_Y_Room = cameraOrbit_origin_Room.y - (cameraOrbit_origin_Room.y - center.y) / 1.5f;

        // a and b are the half-spans of the station rectangle in x and z. c is the station height
        // above the box center, and r is the half distance between diagonal stations.
        cameraOrbit_a_Room = (cameraOrbit_rightTop_Room.x - cameraOrbit_leftTop_Room.x) / 2;
        cameraOrbit_b_Room = (cameraOrbit_leftTop_Room.z - cameraOrbit_leftBottom_Room.z) / 2;

        cameraOrbit_c_Room = cameraOrbit_origin_Room.y - center.y;
        cameraOrbit_r_Room = (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2f;

        // Angle in degrees from the x axis to the rightTop station as seen from the origin, since
        // tan equals b over a.
        divisionDegree_Room = Mathf.Atan(cameraOrbit_b_Room / cameraOrbit_a_Room) * Mathf.Rad2Deg;

        Destroy(orbitCamera.gameObject);

        // The Eye set reuses the corner fields, not the collider bounds, so min and max here are
        // the full box including height.
        min = leftBottomLower_Room;
        max = rightTop_Room;
        center = (min + max) / 2;

        // Face midpoints at the box's mid-height; a_Eye and b_Eye below are the full room width in
        // x and depth in z.
        left_Room_Eye.x = min.x;
        left_Room_Eye.y = center.y;
        left_Room_Eye.z = center.z;

        right_Room_Eye.x = max.x;
        right_Room_Eye.y = center.y;
        right_Room_Eye.z = center.z;

        top_Room_Eye.x = center.x;
        top_Room_Eye.y = center.y;
        top_Room_Eye.z = max.z;

        bottom_Room_Eye.x = center.x;
        bottom_Room_Eye.y = center.y;
        bottom_Room_Eye.z = min.z;

        cameraOrbit_a_Room_Eye = right_Room_Eye.x - left_Room_Eye.x;
        cameraOrbit_b_Room_Eye = top_Room_Eye.z - bottom_Room_Eye.z;

        // A new clone is needed because the previous one was destroyed. This clone serves both
        // level fitting passes that follow.
        orbitCamera = Instantiate(Camera.main);
        orbitCamera.fieldOfView = 20f;
        Destroy(orbitCamera.GetComponent<AudioListener>());
        orbitCamera.gameObject.SetActive(false);

        // Level direction straight toward the max-z face. If the room has zero depth, normalizing
        // yields the zero vector and every trial stays at the center.
        orbitVector = new Vector3();
        orbitVector.x = 0;
        orbitVector.z = top_Room_Eye.z - center.z;
        orbitVector.y = 0;
        orbitVector.Normalize();

        // pixelWidth is an integer, so the division truncates: 1920 gives 320. The vertical margin
        // is scaled by the aspect ratio, 320·1080/1920 = 180, so on a 1920×1080 view corners must
        // land within x 320..1600 and y 180..900.
        marginX = orbitCamera.pixelWidth / 6;
        marginY = marginX;

        pixelHeight = marginX * orbitCamera.pixelHeight / orbitCamera.pixelWidth;
        pixelWidth = orbitCamera.pixelWidth - marginY;
        pixelListHeight = orbitCamera.pixelHeight - pixelHeight;

        // Same outward search as before, but level along +z and with the one-sixth margins, so the
        // room fills less of the frame.
        for (float i = 0; i < 500; i++)
        {
            bool allConditional = true;
            orbitCamera.transform.position = center + i * orbitVector;
            orbitCamera.transform.LookAt(center);

            Vector3 wall1 = orbitCamera.WorldToScreenPoint(rightTop_Room);
            Vector3 wall2 = orbitCamera.WorldToScreenPoint(leftBottom_Room);
            Vector3 wall3 = orbitCamera.WorldToScreenPoint(leftTop_Room);
            Vector3 wall4 = orbitCamera.WorldToScreenPoint(rightBottom_Room);
            Vector3 wall5 = orbitCamera.WorldToScreenPoint(rightTopLower_Room);
            Vector3 wall6 = orbitCamera.WorldToScreenPoint(leftBottomLower_Room);
            Vector3 wall7 = orbitCamera.WorldToScreenPoint(leftTopLower_Room);
            Vector3 wall8 = orbitCamera.WorldToScreenPoint(rightBottomLower_Room);

            if (wall1.x <= marginY || wall1.y <= pixelHeight || wall1.x >= pixelWidth || wall1.y >= pixelListHeight)
            {
                allConditional = false;
            }

            if (wall2.x <= marginY || wall2.y <= pixelHeight || wall2.x >= pixelWidth || wall2.y >= pixelListHeight)
            {
                allConditional = false;
            }

            if (wall3.x <= marginY || wall3.y <= pixelHeight || wall3.x >= pixelWidth || wall3.y >= pixelListHeight)
            {
                allConditional = false;
            }

            if (wall4.x <= marginY || wall4.y <= pixelHeight || wall4.x >= pixelWidth || wall4.y >= pixelListHeight)
            {
                allConditional = false;
            }

            if (wall5.x <= marginY || wall5.y <= pixelHeight || wall5.x >= pixelWidth || wall5.y >= pixelListHeight)
            {
                allConditional = false;
            }

            if (wall6.x <= marginY || wall6.y <= pixelHeight || wall6.x >= pixelWidth || wall6.y >= pixelListHeight)
            {
                allConditional = false;
            }

            if (wall7.x <= marginY || wall7.y <= pixelHeight || wall7.x >= pixelWidth || wall7.y >= pixelListHeight)
            {
                allConditional = false;
            }

            if (wall8.x <= marginY || wall8.y <= pixelHeight || wall8.x >= pixelWidth || wall8.y >= pixelListHeight)
            {
                allConditional = false;
            }

            if (allConditional)
            {
                break;
            }
        }

        // The fitting position becomes the top station, and bottom is its mirror through the
        // center in z.
        cameraOrbit_top_Room_Eye.x = orbitCamera.transform.position.x;
        cameraOrbit_top_Room_Eye.y = orbitCamera.transform.position.y;
        cameraOrbit_top_Room_Eye.z = orbitCamera.transform.position.z;

        cameraOrbit_bottom_Room_Eye.x = cameraOrbit_top_Room_Eye.x;
        cameraOrbit_bottom_Room_Eye.y = cameraOrbit_top_Room_Eye.y;
        cameraOrbit_bottom_Room_Eye.z = cameraOrbit_top_Room_Eye.z - (cameraOrbit_top_Room_Eye.z - center.z) * 2;

        // Second level search along +x with the same clone. The margins are recomputed from the
        // same camera and come out unchanged.
        orbitVector = new Vector3();
        orbitVector.x = right_Room_Eye.x - center.x;
        orbitVector.z = 0;
        orbitVector.y = 0;
        orbitVector.Normalize();

        marginX = orbitCamera.pixelWidth / 6;
        marginY = marginX;

        pixelHeight = marginX * orbitCamera.pixelHeight / orbitCamera.pixelWidth;
        pixelWidth = orbitCamera.pixelWidth - marginY;
        pixelListHeight = orbitCamera.pixelHeight - pixelHeight;

        for (float i = 0; i < 500; i++)
        {
            bool allConditional = true;
            orbitCamera.transform.position = center + i * orbitVector;
            orbitCamera.transform.LookAt(center);

            Vector3 wall1 = orbitCamera.WorldToScreenPoint(rightTop_Room);
            Vector3 wall2 = orbitCamera.WorldToScreenPoint(leftBottom_Room);
            Vector3 wall3 = orbitCamera.WorldToScreenPoint(leftTop_Room);
            Vector3 wall4 = orbitCamera.WorldToScreenPoint(rightBottom_Room);
            Vector3 wall5 = orbitCamera.WorldToScreenPoint(rightTopLower_Room);
            Vector3 wall6 = orbitCamera.WorldToScreenPoint(leftBottomLower_Room);
            Vector3 wall7 = orbitCamera.WorldToScreenPoint(leftTopLower_Room);
            Vector3 wall8 = orbitCamera.WorldToScreenPoint(rightBottomLower_Room);

            if (wall1.x <= marginY || wall1.y <= pixelHeight || wall1.x >= pixelWidth || wall1.y >= pixelListHeight)
            {
                allConditional = false;
            }

            if (wall2.x <= marginY || wall2.y <= pixelHeight || wall2.x >= pixelWidth || wall2.y >= pixelListHeight)
            {
                allConditional = false;
            }

            if (wall3.x <= marginY || wall3.y <= pixelHeight || wall3.x >= pixelWidth || wall3.y >= pixelListHeight)
            {
                allConditional = false;
            }

            if (wall4.x <= marginY || wall4.y <= pixelHeight || wall4.x >= pixelWidth || wall4.y >= pixelListHeight)
            {
                allConditional = false;
            }

            if (wall5.x <= marginY || wall5.y <= pixelHeight || wall5.x >= pixelWidth || wall5.y >= pixelListHeight)
            {
                allConditional = false;
            }

            if (wall6.x <= marginY || wall6.y <= pixelHeight || wall6.x >= pixelWidth || wall6.y >= pixelListHeight)
            {
                allConditional = false;
            }

            if (wall7.x <= marginY || wall7.y <= pixelHeight || wall7.x >= pixelWidth || wall7.y >= pixelListHeight)
            {
                allConditional = false;
            }

            if (wall8.x <= marginY || wall8.y <= pixelHeight || wall8.x >= pixelWidth || wall8.y >= pixelListHeight)
            {
                allConditional = false;
            }

            if (allConditional)
            {
                break;
            }
        }

        cameraOrbit_right_Room_Eye.x = orbitCamera.transform.position.x;
        cameraOrbit_right_Room_Eye.y = orbitCamera.transform.position.y;
        cameraOrbit_right_Room_Eye.z = orbitCamera.transform.position.z;

        // Left station mirrors the right one through the center in x.
        cameraOrbit_left_Room_Eye.x = cameraOrbit_right_Room_Eye.x - (cameraOrbit_right_Room_Eye.x - center.x) * 2;
        cameraOrbit_left_Room_Eye.y = cameraOrbit_right_Room_Eye.y;
        cameraOrbit_left_Room_Eye.z = cameraOrbit_right_Room_Eye.z;

        // Unlike the angled set, the Eye orbit is centred on and looks at the box center itself.
        cameraOrbit_origin_Room_Eye = center;
        cameraOrbit_center_Room_Eye = center;
        cameraOrbit_lookAtPoint_Room_Eye = center;

        // Height may rise by up to 10% of the room height above mid-height and not drop below it.
        // For a 3-unit room that gives a 0.3 band.
        max_Y_Room_Eye = cameraOrbit_origin_Room_Eye.y + (max.y - min.y) * 0.1f;
        min_Y_Room_Eye = cameraOrbit_origin_Room_Eye.y;

        // r is the level distance from the center to the top station; R is the half-diagonal of
        // the full footprint.
        cameraOrbit_r_Room_Eye = (cameraOrbit_top_Room_Eye - cameraOrbit_origin_Room_Eye).magnitude;
        cameraOrbit_R_Room_Eye = (Mathf.Sqrt(cameraOrbit_a_Room_Eye * cameraOrbit_a_Room_Eye + cameraOrbit_b_Room_Eye * cameraOrbit_b_Room_Eye)) / 2;

        // Zoom limits come from the longer axis, measured from the center. The camera's gap beyond
        // the face counts half for min and one and a half for max, plus half the room span. For a
        // right face at x 10, a station at x 25, and a = 10, the gap is 15, so min is 12.5 and max
        // is 27.5.
        if (cameraOrbit_a_Room_Eye >= cameraOrbit_b_Room_Eye)
        {
            min_Zoom_Room_Eye = (cameraOrbit_right_Room_Eye.x - right_Room_Eye.x) / 2f + cameraOrbit_a_Room_Eye / 2f;
            max_Zoom_Room_Eye = (cameraOrbit_right_Room_Eye.x - right_Room_Eye.x) * 1.5f + cameraOrbit_a_Room_Eye / 2f;
        }
        else
        {
            min_Zoom_Room_Eye = (cameraOrbit_top_Room_Eye.z - top_Room_Eye.z) / 2f + cameraOrbit_b_Room_Eye / 2f;
            max_Zoom_Room_Eye = (cameraOrbit_top_Room_Eye.z - top_Room_Eye.z) * 1.5f + cameraOrbit_b_Room_Eye / 2f;
        }

        Destroy(orbitCamera.gameObject);

        min = leftBottomLower_Room;
        max = rightTop_Room;
        center = (min + max) / 2;

        // Raises the inner center to three quarters of the box height: on floor 0, mid-height 1.5
        // becomes 2.25.
        center.y = min.y + (center.y - min.y) * 1.5f;

        left_Room_Inner.x = min.x;
        left_Room_Inner.y = center.y;
        left_Room_Inner.z = center.z;

        right_Room_Inner.x = max.x;
        right_Room_Inner.y = center.y;
        right_Room_Inner.z = center.z;

        top_Room_Inner.x = center.x;
        top_Room_Inner.y = center.y;
        top_Room_Inner.z = max.z;

        bottom_Room_Inner.x = center.x;
        bottom_Room_Inner.y = center.y;
        bottom_Room_Inner.z = min.z;

        // Full width and depth of the room at the raised height; these decide which axis counts as
        // longer below.
        cameraOrbit_a_Room_Inner = right_Room_Inner.x - left_Room_Inner.x;
        cameraOrbit_b_Room_Inner = top_Room_Inner.z - bottom_Room_Inner.z;

        cameraOrbit_origin_Room_Inner = center;
        cameraOrbit_center_Room_Inner = center;
        cameraOrbit_lookAtPoint_Room_Inner = center;

        // Both branches place the four stations on the face midpoints, since center ± a/2 and ±
        // b/2 reach the faces. They differ in r, which becomes the half-extent along the shorter
        // axis.
        if (cameraOrbit_a_Room_Inner >= cameraOrbit_b_Room_Inner)
        {
            cameraOrbit_top_Room_Inner.x = top_Room_Inner.x;
            cameraOrbit_top_Room_Inner.y = top_Room_Inner.y;
            cameraOrbit_top_Room_Inner.z = top_Room_Inner.z;

            cameraOrbit_bottom_Room_Inner.x = bottom_Room_Inner.x;
            cameraOrbit_bottom_Room_Inner.y = bottom_Room_Inner.y;
            cameraOrbit_bottom_Room_Inner.z = bottom_Room_Inner.z;

            cameraOrbit_right_Room_Inner.x = center.x + cameraOrbit_a_Room_Inner / 2;
            cameraOrbit_right_Room_Inner.y = center.y;
            cameraOrbit_right_Room_Inner.z = center.z;

            cameraOrbit_left_Room_Inner.x = center.x - cameraOrbit_a_Room_Inner / 2;
            cameraOrbit_left_Room_Inner.y = center.y;
            cameraOrbit_left_Room_Inner.z = center.z;

            // Wider-in-x case: r is the distance to the z face, that is b/2, 3 for a 10 × 6 room.
            cameraOrbit_r_Room_Inner = (cameraOrbit_top_Room_Inner - cameraOrbit_origin_Room_Inner).magnitude;
            cameraOrbit_R_Room_Inner = (Mathf.Sqrt(cameraOrbit_a_Room_Inner * cameraOrbit_a_Room_Inner + cameraOrbit_b_Room_Inner * cameraOrbit_b_Room_Inner)) / 2;
        }
        else
        {
            cameraOrbit_right_Room_Inner.x = right_Room_Inner.x;
            cameraOrbit_right_Room_Inner.y = right_Room_Inner.y;
            cameraOrbit_right_Room_Inner.z = right_Room_Inner.z;

            cameraOrbit_left_Room_Inner.x = left_Room_Inner.x;
            cameraOrbit_left_Room_Inner.y = left_Room_Inner.y;
            cameraOrbit_left_Room_Inner.z = left_Room_Inner.z;

            cameraOrbit_top_Room_Inner.x = center.x;
            cameraOrbit_top_Room_Inner.y = center.y;
            cameraOrbit_top_Room_Inner.z = center.z + cameraOrbit_b_Room_Inner / 2;

            cameraOrbit_bottom_Room_Inner.x = center.x;
            cameraOrbit_bottom_Room_Inner.y = center.y;
            cameraOrbit_bottom_Room_Inner.z = center.z - cameraOrbit_b_Room_Inner / 2;

            // Deeper-in-z case: r is the distance to the x face, that is a/2.
            cameraOrbit_r_Room_Inner = (cameraOrbit_right_Room_Inner - cameraOrbit_origin_Room_Inner).magnitude;
            cameraOrbit_R_Room_Inner = (Mathf.Sqrt(cameraOrbit_a_Room_Inner * cameraOrbit_a_Room_Inner + cameraOrbit_b_Room_Inner * cameraOrbit_b_Room_Inner)) / 2;
        }

        // The inner zoom range is 0.1 up to half the shorter extent, so it matches r from the
        // branch above.
        if (cameraOrbit_a_Room_Inner >= cameraOrbit_b_Room_Inner)
        {
            min_Zoom_Room_Inner = 0.1f;
            max_Zoom_Room_Inner = cameraOrbit_top_Room_Inner.z - cameraOrbit_center_Room_Inner.z;
        }
        else
        {
            min_Zoom_Room_Inner = 0.1f;
            max_Zoom_Room_Inner = cameraOrbit_right_Room_Inner.x - cameraOrbit_center_Room_Inner.x;
        }

        Destroy(orbitCamera.gameObject);

        // The Person set again uses the full box center, not the raised inner one.
        min = leftBottomLower_Room;
        max = rightTop_Room;
        center = (min + max) / 2;

        left_Room_Person.x = min.x;
        left_Room_Person.y = center.y;
        left_Room_Person.z = center.z;

        right_Room_Person.x = max.x;
        right_Room_Person.y = center.y;
        right_Room_Person.z = center.z;

        top_Room_Person.x = center.x;
        top_Room_Person.y = center.y;
        top_Room_Person.z = max.z;

        bottom_Room_Person.x = center.x;
        bottom_Room_Person.y = center.y;
        bottom_Room_Person.z = min.z;

        cameraOrbit_origin_Room_Person = center;
        cameraOrbit_center_Room_Person = center;

        // Limits lie halfway between the room center and each face; cameraOrbit_center_Room shares
        // x and z with the box center. For x 0..10 this gives 2.5..7.5.
        max_X_Room_Person = (right_Room_Person.x - cameraOrbit_center_Room.x) / 2 + cameraOrbit_center_Room.x;
        min_X_Room_Person = (left_Room_Person.x - cameraOrbit_center_Room.x) / 2 + cameraOrbit_center_Room.x;
        max_Z_Room_Person = (top_Room_Person.z - cameraOrbit_center_Room.z) / 2 + cameraOrbit_center_Room.z;
        min_Z_Room_Person = (bottom_Room_Person.z - cameraOrbit_center_Room.z) / 2 + cameraOrbit_center_Room.z;

        cameraOrbit_r_Room_Person = 0;
    }

    /// <summary>
    /// Pans the exterior orbit by the world distance a drag covers on the plane y = 1, where
    /// Plane(up, −1) holds points with y − 1 = 0. It keeps the origin within R_Exterior of the
    /// orbit center in x and z.
    /// </summary>
    public void PanCamera_Exterior(Vector3 startPosition, Vector3 deltaPosition, float deltaTime)
    {
        // A zero time step returns before any state changes, so the recorded last delta is kept.
        if (deltaTime == 0)
        {
            return;
        }
        // Both screen points are cast into the scene so the camera follows the ground point under
        // the finger rather than raw pixel distance.
        Ray camRay_pretouchLocation = Camera.main.ScreenPointToRay(startPosition);
        Ray camRay_touchLocation = Camera.main.ScreenPointToRay(startPosition + deltaPosition);
        Plane xzPlaneAtY = new Plane(Vector3.up, -1);
        Vector3 pretouchPointAtY = new Vector3();
        Vector3 touchPointAtY = new Vector3();
        float rayDistanceFromCameraAtY;
        // If a ray misses the plane, its point stays at the zero vector.
        if (xzPlaneAtY.Raycast(camRay_pretouchLocation, out rayDistanceFromCameraAtY))
        {
            pretouchPointAtY = camRay_pretouchLocation.GetPoint(rayDistanceFromCameraAtY);
        }
        if (xzPlaneAtY.Raycast(camRay_touchLocation, out rayDistanceFromCameraAtY))
        {
            touchPointAtY = camRay_touchLocation.GetPoint(rayDistanceFromCameraAtY);
        }
        // When both rays hit, dp has no y part, so the pan stays level.
        Vector3 dp = touchPointAtY - pretouchPointAtY;
        Vector3 newPoint = new Vector3(cameraOrbit_origin_Exterior.x + dp.x, cameraOrbit_origin_Exterior.y + dp.y, cameraOrbit_origin_Exterior.z + dp.z);
        Vector2 p1 = new Vector2(newPoint.x, newPoint.z);
        Vector2 p2 = new Vector2(cameraOrbit_center_Exterior.x, cameraOrbit_center_Exterior.z);
        Vector2 p = p1 - p2;
        // Accepts the full step when the new origin stays within radius R of the center in the xz
        // plane.
        if (p.x * p.x + p.y * p.y <= cameraOrbit_R_Exterior * cameraOrbit_R_Exterior)
        {
            Camera.main.transform.Translate(dp, Space.World);
            cameraOrbit_origin_Exterior += dp;
            cameraOrbit_lookAtPoint_Exterior += dp;
            lastDeltaTime_Exterior = deltaTime;
            lastDeltaPosition_Exterior = deltaPosition;
        }
        else
        {
            // Otherwise finds the new origin's bearing from the center. Vector2.Angle only returns
            // 0..180, so points below the x axis are mapped to 360 minus it; for example, (0, −15)
            // gives 270.
            Vector2 v1 = new Vector2(newPoint.x - cameraOrbit_center_Exterior.x, newPoint.z - cameraOrbit_center_Exterior.z);
            float angle = 0;
            angle = Vector2.Angle(Vector2.right, v1);
            if (v1.y < 0) angle = 360 - angle;
            // Places the origin at 0.99 R along that bearing, at its current height, so it lands
            // just inside the circle and the next pan starts from a point that passes the test.
            // The camera and look-at point shift by the same dv.
            Vector3 projectPoint = new Vector3(cameraOrbit_R_Exterior * 0.99f * Mathf.Cos(angle * Mathf.Deg2Rad), cameraOrbit_origin_Exterior.y, cameraOrbit_R_Exterior * 0.99f * Mathf.Sin(angle * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_Exterior.x, 0, cameraOrbit_center_Exterior.z);
            Vector3 dv = projectPoint - cameraOrbit_origin_Exterior;
            Camera.main.transform.Translate(dv, Space.World);
            cameraOrbit_origin_Exterior += dv;
            cameraOrbit_lookAtPoint_Exterior += dv;
            lastDeltaTime_Exterior = deltaTime;
            lastDeltaPosition_Exterior = deltaPosition;
        }
    }

    /// <summary>
    /// Eye-mode pan: moves the camera along its own up and right axes by the raw screen delta. It
    /// then limits the resulting origin to the R_Exterior_Eye circle in xz and to the min/max y
    /// band.
    /// </summary>
    public void PanCamera_Exterior_Eye(Vector3 startPosition, Vector3 deltaPosition, float deltaTime)
    {
        if (deltaTime == 0)
        {
            return;
        }
        // Saved because the trial moves below are undone once the limited step is known.
        Vector3 curCameraPosition = Camera.main.transform.position;

        Vector3 dv = Vector3.zero;
        Vector3 dp = Vector3.zero;

        // Each axis is scaled by the raw delta in screen units. Translating in world space along
        // transform.up and right keeps the move relative to the camera's view.
        Camera.main.transform.Translate(Camera.main.transform.up * deltaPosition.y, Space.World);
        Camera.main.transform.Translate(Camera.main.transform.right * deltaPosition.x, Space.World);
        // dp is the trial world displacement, including any vertical part caused by the camera's
        // tilt.
        dp = Camera.main.transform.position - curCameraPosition;

        // Only x and z of newPoint feed the circle test; height is limited separately below.
        Vector3 newPoint = new Vector3(cameraOrbit_origin_Exterior_Eye.x + dp.x, 0, cameraOrbit_origin_Exterior_Eye.z + dp.z);
        Vector2 p1 = new Vector2(newPoint.x, newPoint.z);
        Vector2 p2 = new Vector2(cameraOrbit_center_Exterior_Eye.x, cameraOrbit_center_Exterior_Eye.z);
        Vector2 p = p1 - p2;
        if (p.x * p.x + p.y * p.y <= cameraOrbit_R_Exterior_Eye * cameraOrbit_R_Exterior_Eye)
        {
            dv.x = dp.x;
            dv.z = dp.z;
        }
        else
        {
            // Outside the circle, the origin is moved to 0.99 R along its bearing from the center,
            // using the same 0..360 angle mapping as the exterior pan. dv.y is set afterwards.
            Vector2 v1 = new Vector2(newPoint.x - cameraOrbit_center_Exterior_Eye.x, newPoint.z - cameraOrbit_center_Exterior_Eye.z);
            float angle = 0;
            angle = Vector2.Angle(Vector2.right, v1);
            if (v1.y < 0) angle = 360 - angle;
            Vector3 projectPoint = new Vector3(cameraOrbit_R_Exterior_Eye * 0.99f * Mathf.Cos(angle * Mathf.Deg2Rad), 0, cameraOrbit_R_Exterior_Eye * 0.99f * Mathf.Sin(angle * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_Exterior_Eye.x, 0, cameraOrbit_center_Exterior_Eye.z);
            dv = projectPoint - cameraOrbit_origin_Exterior_Eye;
        }

        // Height is limited to the band: with the origin at y 5, dp.y 2 and a max of 6, dv.y
        // becomes 1.
        if (cameraOrbit_origin_Exterior_Eye.y + dp.y > max_Y_Exterior_Eye)
        {
            dv.y = max_Y_Exterior_Eye - cameraOrbit_origin_Exterior_Eye.y;
        }
        else if (cameraOrbit_origin_Exterior_Eye.y + dp.y < min_Y_Exterior_Eye)
        {
            dv.y = min_Y_Exterior_Eye - cameraOrbit_origin_Exterior_Eye.y;
        }
        else
        {
            dv.y = dp.y;
        }

        // Restores the saved position before applying dv, so the trial moves are discarded and
        // only the limited step remains.
        Camera.main.transform.position = curCameraPosition;
        Camera.main.transform.Translate(dv, Space.World);

        // Origin and look-at point move with the camera so later pans and limits stay in step with
        // it.
        cameraOrbit_origin_Exterior_Eye += dv;
        cameraOrbit_lookAtPoint_Exterior_Eye += dv;
        lastDeltaTime_Exterior_Eye = deltaTime;
        lastDeltaPosition_Exterior_Eye = deltaPosition;
    }
}
