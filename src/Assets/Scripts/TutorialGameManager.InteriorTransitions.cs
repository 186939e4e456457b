using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
#if UNITY_TVOS
#else
#endif

using UnityEngine.Networking;
using UnityEngine.Purchasing;

public partial class TutorialGameManager : MonoBehaviour
{
    /*以下是教程集合*/
    public void Exterior_EyeToInterior()
    {
        if (canViewTransfer == false)
        {
            return;
        }
        HideExterior(true);
        HideHouseWall();

        cameraOrbit_origin_House.x = (cameraOrbit_leftTop_House.x + cameraOrbit_rightTop_House.x) / 2;
        cameraOrbit_origin_House.y = cameraOrbit_leftTop_House.y;
        cameraOrbit_origin_House.z = (cameraOrbit_leftTop_House.z + cameraOrbit_leftBottom_House.z) / 2;

        cameraOrbit_lookAtPoint_House.x = cameraOrbit_origin_House.x;
        cameraOrbit_lookAtPoint_House.y = cameraOrbit_origin_House.y - (cameraOrbit_rightTop_House - cameraOrbit_leftBottom_House).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.PI / 180);
        cameraOrbit_lookAtPoint_House.z = cameraOrbit_origin_House.z;

        cameraOrbit_c_House = (cameraOrbit_rightTop_House - cameraOrbit_leftBottom_House).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.PI / 180);

        cameraOrbit_r_House = (cameraOrbit_rightTop_House - cameraOrbit_leftBottom_House).magnitude / 2;

        cameraOrbit_a_House = (cameraOrbit_rightTop_House.x - cameraOrbit_leftBottom_House.x) / 2;
        cameraOrbit_b_House = (cameraOrbit_rightTop_House.z - cameraOrbit_leftBottom_House.z) / 2;

        divisionDegree_House = Mathf.Atan(cameraOrbit_b_House / cameraOrbit_a_House) * Mathf.Rad2Deg;


        Vector2 vector2_Camera_House = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float startAngle = GetCameraAngle(vector2_Camera_House.normalized);
        Vector3 flyToPosition = GetCameraOrbitPosition_House(startAngle);
        float tempt_xAngle = 0;
        GetStartAngle_House(flyToPosition);
        currentTCameraManagerScript.CameraAutoFlyToPoint(flyToPosition, -tempt_xAngle, cameraAngle, 0);

        currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Interior;

        currentMilestone.IncreaseStep();

        canViewTransfer = false;
    }
    public void InteriorToExterior()
    {
        if (canViewTransfer == false)
        {
            return;
        }

        cameraOrbit_origin_Exterior.x = (cameraOrbit_leftTop_Exterior.x + cameraOrbit_rightTop_Exterior.x) / 2;
        cameraOrbit_origin_Exterior.y = cameraOrbit_leftTop_Exterior.y;
        cameraOrbit_origin_Exterior.z = (cameraOrbit_leftTop_Exterior.z + cameraOrbit_leftBottom_Exterior.z) / 2;

        cameraOrbit_lookAtPoint_Exterior.x = cameraOrbit_origin_Exterior.x;
        cameraOrbit_lookAtPoint_Exterior.y = cameraOrbit_origin_Exterior.y - (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.PI / 180);
        cameraOrbit_lookAtPoint_Exterior.z = cameraOrbit_origin_Exterior.z;

        cameraOrbit_c_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.PI / 180);

        cameraOrbit_r_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2;

        cameraOrbit_a_Exterior = (cameraOrbit_rightTop_Exterior.x - cameraOrbit_leftBottom_Exterior.x) / 2;
        cameraOrbit_b_Exterior = (cameraOrbit_rightTop_Exterior.z - cameraOrbit_leftBottom_Exterior.z) / 2;

        divisionDegree_Exterior = Mathf.Atan(cameraOrbit_b_Exterior / cameraOrbit_a_Exterior) * Mathf.Rad2Deg;

        Vector2 vector2_Camera_Exterior = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float startAngle = GetCameraAngle(vector2_Camera_Exterior.normalized);
        Vector3 flyToPosition = GetCameraOrbitPosition_Exterior(startAngle);
        float tempt_xAngle = 0;
        GetStartAngle_Exterior(flyToPosition);
        currentTCameraManagerScript.CameraAutoFlyToPoint(flyToPosition, -tempt_xAngle, 0, 0);

        currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Exterior;

        currentMilestone.IncreaseStep();

        canViewTransfer = false;

    }
    public void InteriorToRoom(Vector3 clickPosition)
    {
        if (canViewTransfer == false)
        {
            return;
        }
        Ray ray = Camera.main.ScreenPointToRay(clickPosition);
        Physics.Raycast(ray, out hit, 300, (int)detectMarkers);
        if (hit.collider != null)
        {
            var hitObj = hit.collider.gameObject;
            if (hitObj.tag == "Marker")
            {
                currentRoomInformation = hitObj.gameObject.GetComponent<TutorialRoomHelper>();
                InitCameraParameterRoom(hitObj);

                Vector2 vector2Camera = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
                float startAngle = GetCameraAngle(vector2Camera.normalized);
                float tempt_xAngle = 0;
                Vector3 flyToPosition = GetCameraOrbitPosition_Room(startAngle);
                GetStartAngle_Room(flyToPosition);

                currentTCameraManagerScript.CameraAutoFlyToPoint(flyToPosition, -tempt_xAngle, 0, 0);

                currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Room;

                //进入房间时，将其他房间和该房间的墙壁隐藏
                HideOtherRoom();
                HideRoomWall();

                /*更新引导步骤*/
                currentMilestone.IncreaseStep();

                canViewTransfer = false;

            }
        }
    }
    public void Interior_TopDownToInterior()
    {
        if (canViewTransfer == false)
        {
            return;
        }

        cameraOrbit_origin_House.x = (cameraOrbit_leftTop_House.x + cameraOrbit_rightTop_House.x) / 2;
        cameraOrbit_origin_House.y = cameraOrbit_leftTop_House.y;
        cameraOrbit_origin_House.z = (cameraOrbit_leftTop_House.z + cameraOrbit_leftBottom_House.z) / 2;

        cameraOrbit_lookAtPoint_House.x = cameraOrbit_origin_House.x;
        cameraOrbit_lookAtPoint_House.y = cameraOrbit_origin_House.y - (cameraOrbit_rightTop_House - cameraOrbit_leftBottom_House).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.PI / 180);
        cameraOrbit_lookAtPoint_House.z = cameraOrbit_origin_House.z;

        cameraOrbit_a_House = (cameraOrbit_rightTop_House.x - cameraOrbit_leftBottom_House.x) / 2;
        cameraOrbit_b_House = (cameraOrbit_rightTop_House.z - cameraOrbit_leftBottom_House.z) / 2;

        cameraOrbit_c_House = (cameraOrbit_rightTop_House - cameraOrbit_leftBottom_House).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.PI / 180);

        cameraOrbit_r_House = (cameraOrbit_rightTop_House - cameraOrbit_leftBottom_House).magnitude / 2;

        divisionDegree_House = Mathf.Atan(cameraOrbit_b_House / cameraOrbit_a_House) * Mathf.Rad2Deg;


        float startAngle = 270 - Camera.main.transform.eulerAngles.y;
        startAngle %= 360;
        if (startAngle < 0)
        {
            startAngle += 360;
        }

        float tempt_xAngle = 0;
        float tempt_yAngle = 90 - cameraAngle;
        Vector3 flyToPosition = GetCameraOrbitPosition_House(startAngle);
        currentTCameraManagerScript.CameraAutoFlyToPoint(flyToPosition, -tempt_xAngle, -tempt_yAngle, 0);
        GetStartAngle_House(flyToPosition);
        currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Interior;

        Invoke("HideHouseWall", 0.1f);

        currentMilestone.IncreaseStep();

        canViewTransfer = false;
    }
    public void InteriorToInterior_TopDown()
    {
        if (canViewTransfer == false)
        {
            return;
        }

        float tempt_xAngle = 0;
        float tempt_yAngle = 90 - cameraAngle;
        currentTCameraManagerScript.CameraAutoFlyToPoint(cameraOrbit_center_House_TopDown, -tempt_xAngle, tempt_yAngle, 0);

        currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Interior_TopDown;

        ShowHouseWall();

        currentMilestone.IncreaseStep();

        canViewTransfer = false;
    }
    public void Interior_TopDownToExterior()
    {
        if (canViewTransfer == false)
        {
            return;
        }

        cameraOrbit_origin_Exterior.x = (cameraOrbit_leftTop_Exterior.x + cameraOrbit_rightTop_Exterior.x) / 2;
        cameraOrbit_origin_Exterior.y = cameraOrbit_leftTop_Exterior.y;
        cameraOrbit_origin_Exterior.z = (cameraOrbit_leftTop_Exterior.z + cameraOrbit_leftBottom_Exterior.z) / 2;

        cameraOrbit_lookAtPoint_Exterior.x = cameraOrbit_origin_Exterior.x;
        cameraOrbit_lookAtPoint_Exterior.y = cameraOrbit_origin_Exterior.y - (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.PI / 180);
        cameraOrbit_lookAtPoint_Exterior.z = cameraOrbit_origin_Exterior.z;

        cameraOrbit_c_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.PI / 180);

        cameraOrbit_r_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2;

        cameraOrbit_a_Exterior = (cameraOrbit_rightTop_Exterior.x - cameraOrbit_leftBottom_Exterior.x) / 2;
        cameraOrbit_b_Exterior = (cameraOrbit_rightTop_Exterior.z - cameraOrbit_leftBottom_Exterior.z) / 2;

        divisionDegree_Exterior = Mathf.Atan(cameraOrbit_b_Exterior / cameraOrbit_a_Exterior) * Mathf.Rad2Deg;

        float startAngle = 270 - Camera.main.transform.eulerAngles.y;
        startAngle %= 360;
        if (startAngle < 0)
        {
            startAngle += 360;
        }

        float tempt_xAngle = 0;
        float tempt_yAngle = 90 - cameraAngle;
        Vector3 flyToPosition = GetCameraOrbitPosition_Exterior(startAngle);
        currentTCameraManagerScript.CameraAutoFlyToPoint(flyToPosition, -tempt_xAngle, -tempt_yAngle, 0);
        GetStartAngle_Exterior(flyToPosition);
        currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Exterior;

        currentMilestone.IncreaseStep();

        canViewTransfer = false;
    }
    public void Interior_TopDownToRoom(Vector3 clickPosition)
    {
        if (canViewTransfer == false)
        {
            return;
        }
        Ray ray = Camera.main.ScreenPointToRay(clickPosition);
        RaycastHit[] hits = Physics.RaycastAll(ray);
        for (int i = 0; i < hits.Length; i++)
        {
            var hitObj = hits[i].collider.gameObject;
            if (hitObj.tag == "Marker")
            {
                currentRoomInformation = hitObj.gameObject.GetComponent<TutorialRoomHelper>();
                InitCameraParameterRoom(hitObj);

                cameraOrbit_origin_Room.x = (cameraOrbit_leftTop_Room.x + cameraOrbit_rightTop_Room.x) / 2;
                cameraOrbit_origin_Room.y = cameraOrbit_leftTop_Room.y;
                cameraOrbit_origin_Room.z = (cameraOrbit_leftTop_Room.z + cameraOrbit_leftBottom_Room.z) / 2;

                cameraOrbit_lookAtPoint_Room.x = cameraOrbit_origin_Room.x;
                cameraOrbit_lookAtPoint_Room.y = cameraOrbit_origin_Room.y - (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.PI / 180);
                cameraOrbit_lookAtPoint_Room.z = cameraOrbit_origin_Room.z;

                cameraOrbit_c_Room = (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.PI / 180);

                cameraOrbit_r_Room = (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2;

                cameraOrbit_a_Room = (cameraOrbit_rightTop_Room.x - cameraOrbit_leftBottom_Room.x) / 2;
                cameraOrbit_b_Room = (cameraOrbit_rightTop_Room.z - cameraOrbit_leftBottom_Room.z) / 2;

                divisionDegree_Room = Mathf.Atan(cameraOrbit_b_Room / cameraOrbit_a_Room) * Mathf.Rad2Deg;

                float startAngle = 270 - Camera.main.transform.eulerAngles.y;
                float tempt_xAngle = 0;
                float tempt_yAngle = 90 - cameraAngle;
                Vector3 flyToPosition = new Vector3();
                startAngle %= 360;
                if (startAngle < 0)
                {
                    startAngle += 360;
                }
                flyToPosition = GetCameraOrbitPosition_Room(startAngle);

                tempt_xAngle = 0;
                currentTCameraManagerScript.CameraAutoFlyToPoint(flyToPosition, -tempt_xAngle, -tempt_yAngle, 0);
                GetStartAngle_Room(flyToPosition);
                currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Room;

                HideOtherRoom();
                Invoke("HideRoomWall", 0.1f);

                currentMilestone.IncreaseStep();

                canViewTransfer = false;

                break;
            }

        }
    }
    public void RoomToInterior()
    {
        if (canViewTransfer == false)
        {
            return;
        }

        ShowAllRoom();
        HideHouseWall();

        cameraOrbit_origin_House.x = (cameraOrbit_leftTop_House.x + cameraOrbit_rightTop_House.x) / 2;
        cameraOrbit_origin_House.y = cameraOrbit_leftTop_House.y;
        cameraOrbit_origin_House.z = (cameraOrbit_leftTop_House.z + cameraOrbit_leftBottom_House.z) / 2;

        cameraOrbit_lookAtPoint_House.x = cameraOrbit_origin_House.x;
        cameraOrbit_lookAtPoint_House.y = cameraOrbit_origin_House.y - (cameraOrbit_rightTop_House - cameraOrbit_leftBottom_House).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.PI / 180);
        cameraOrbit_lookAtPoint_House.z = cameraOrbit_origin_House.z;

        cameraOrbit_a_House = (cameraOrbit_rightTop_House.x - cameraOrbit_leftBottom_House.x) / 2;
        cameraOrbit_b_House = (cameraOrbit_rightTop_House.z - cameraOrbit_leftBottom_House.z) / 2;

        cameraOrbit_c_House = (cameraOrbit_rightTop_House - cameraOrbit_leftBottom_House).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.PI / 180);

        cameraOrbit_r_House = (cameraOrbit_rightTop_House - cameraOrbit_leftBottom_House).magnitude / 2;

        divisionDegree_House = Mathf.Atan(cameraOrbit_b_House / cameraOrbit_a_House) * Mathf.Rad2Deg;


        Vector2 vector2_Camera_House = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float startAngle = GetCameraAngle(vector2_Camera_House.normalized);
        Vector3 flyToPosition = GetCameraOrbitPosition_House(startAngle);
        float tempt_xAngle = 0;
        GetStartAngle_House(flyToPosition);
        currentTCameraManagerScript.CameraAutoFlyToPoint(flyToPosition, -tempt_xAngle, 0, 0);

        currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Interior;

        currentMilestone.IncreaseStep();

        canViewTransfer = false;
    }
    public void RoomToRoom_Eye()
    {
        if (canViewTransfer == false)
        {
            return;
        }

        cameraOrbit_origin_Room_Eye = (left_Room_Eye + right_Room_Eye) / 2;
        cameraOrbit_center_Room_Eye = (left_Room_Eye + right_Room_Eye) / 2;
        cameraOrbit_lookAtPoint_Room_Eye = (left_Room_Eye + right_Room_Eye) / 2;
        cameraOrbit_a_Room_Eye = (right_Room_Eye.x - left_Room_Eye.x);
        cameraOrbit_b_Room_Eye = (top_Room_Eye.z - bottom_Room_Eye.z);
        cameraOrbit_R_Room_Eye = Mathf.Sqrt(cameraOrbit_a_Room_Eye * cameraOrbit_a_Room_Eye + cameraOrbit_b_Room_Eye * cameraOrbit_b_Room_Eye) / 2;

        if (cameraOrbit_a_Room_Eye >= cameraOrbit_b_Room_Eye)
        {
            min_Zoom_Room_Eye = (cameraOrbit_right_Room_Eye.x - right_Room_Eye.x) / 2 + cameraOrbit_a_Room_Eye / 2;
            max_Zoom_Room_Eye = (cameraOrbit_right_Room_Eye.x - right_Room_Eye.x) * 1.5f + cameraOrbit_a_Room_Eye / 2;
        }
        else
        {
            min_Zoom_Room_Eye = (cameraOrbit_top_Room_Eye.z - top_Room_Eye.z) / 2 + cameraOrbit_b_Room_Eye / 2;
            max_Zoom_Room_Eye = (cameraOrbit_top_Room_Eye.z - top_Room_Eye.z) * 1.5f + cameraOrbit_b_Room_Eye / 2;
        }

        Vector2 vector2 = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float startAngle = GetCameraAngle(vector2.normalized);
        Vector3 vector3Temp = new Vector3();
        float xAngleTemp = 0;
        if (startAngle >= 0 && startAngle < 45)
        {
            cameraOrbit_r_Room_Eye = (cameraOrbit_right_Room_Eye - cameraOrbit_origin_Room_Eye).magnitude;
            vector3Temp = cameraOrbit_right_Room_Eye;
            xAngleTemp = -startAngle;
        }
        else if (startAngle >= 45 && startAngle < 90)
        {
            cameraOrbit_r_Room_Eye = (cameraOrbit_top_Room_Eye - cameraOrbit_origin_Room_Eye).magnitude;
            vector3Temp = cameraOrbit_top_Room_Eye;
            xAngleTemp = 90 - startAngle;
        }
        else if (startAngle >= 90 && startAngle < 135)
        {
            cameraOrbit_r_Room_Eye = (cameraOrbit_top_Room_Eye - cameraOrbit_origin_Room_Eye).magnitude;
            vector3Temp = cameraOrbit_top_Room_Eye;
            xAngleTemp = 90 - startAngle;
        }
        else if (startAngle >= 135 && startAngle < 180)
        {
            cameraOrbit_r_Room_Eye = (cameraOrbit_left_Room_Eye - cameraOrbit_origin_Room_Eye).magnitude;
            vector3Temp = cameraOrbit_left_Room_Eye;
            xAngleTemp = 180 - startAngle;
        }
        else if (startAngle >= 180 && startAngle < 225)
        {
            cameraOrbit_r_Room_Eye = (cameraOrbit_left_Room_Eye - cameraOrbit_origin_Room_Eye).magnitude;
            vector3Temp = cameraOrbit_left_Room_Eye;
            xAngleTemp = 180 - startAngle;
        }
        else if (startAngle >= 225 && startAngle < 270)
        {
            cameraOrbit_r_Room_Eye = (cameraOrbit_bottom_Room_Eye - cameraOrbit_origin_Room_Eye).magnitude;
            vector3Temp = cameraOrbit_bottom_Room_Eye;
            xAngleTemp = 270 - startAngle;
        }
        else if (startAngle >= 270 && startAngle < 315)
        {
            cameraOrbit_r_Room_Eye = (cameraOrbit_bottom_Room_Eye - cameraOrbit_origin_Room_Eye).magnitude;
            vector3Temp = cameraOrbit_bottom_Room_Eye;
            xAngleTemp = 270 - startAngle;
        }
        else if (startAngle >= 315 && startAngle < 360)
        {
            cameraOrbit_r_Room_Eye = (cameraOrbit_right_Room_Eye - cameraOrbit_origin_Room_Eye).magnitude;
            vector3Temp = cameraOrbit_right_Room_Eye;
            xAngleTemp = 360 - startAngle;
        }

        GetStartAngle_Room_Eye(vector3Temp);
        currentTCameraManagerScript.CameraAutoFlyToPoint(vector3Temp, -xAngleTemp, -cameraAngle, 0);
        currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Room_Eye;

        Invoke("ShowRoomWall", 1f);

        currentMilestone.IncreaseStep();

        canViewTransfer = false;

    }
    public void RoomToRoom_Inner()
    {
        if (canViewTransfer == false)
        {
            return;
        }

        cameraOrbit_r_Room_Inner = (cameraOrbit_right_Room_Inner - cameraOrbit_origin_Room_Inner).magnitude;

        Vector2 vector2Camera = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float startAngle = GetCameraAngle(vector2Camera.normalized);
        float tempt_xAngle = 0;
        Vector3 flyToPosition = GetCameraOrbitPosition_Room_Inner(startAngle);
        GetStartAngle_Room_Inner(flyToPosition);

        currentTCameraManagerScript.CameraAutoFlyToPoint(flyToPosition, -tempt_xAngle, -cameraAngle, personViewFOVChanging);

        currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Room_Inner;

        Invoke("ShowRoomWall", 1f);
        Invoke("ShowAllRoom", 1f);
        currentMilestone.IncreaseStep();

        canViewTransfer = false;
    }
    IEnumerator LateHideAllRoom()
    {
        yield return null;
    }
    public void RoomToRoom_Person()
    {
        GetStartAngle_Room_Person(Camera.main.transform.position);
        currentTCameraManagerScript.CameraAutoFlyToPoint(cameraOrbit_center_Room_Person, 0, -cameraAngle, personViewFOVChanging);

        currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Room_Person;

    }
    public void Room_PersonToRoom()
    {
        cameraOrbit_origin_Room.x = (cameraOrbit_leftTop_Room.x + cameraOrbit_rightTop_Room.x) / 2;
        cameraOrbit_origin_Room.y = cameraOrbit_leftTop_Room.y;
        cameraOrbit_origin_Room.z = (cameraOrbit_leftTop_Room.z + cameraOrbit_leftBottom_Room.z) / 2;

        cameraOrbit_lookAtPoint_Room.x = cameraOrbit_origin_Room.x;
        cameraOrbit_lookAtPoint_Room.y = cameraOrbit_origin_Room.y - (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.PI / 180);
        cameraOrbit_lookAtPoint_Room.z = cameraOrbit_origin_Room.z;

        cameraOrbit_c_Room = (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.PI / 180);

        cameraOrbit_r_Room = (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2;

        cameraOrbit_a_Room = (cameraOrbit_rightTop_Room.x - cameraOrbit_leftBottom_Room.x) / 2;
        cameraOrbit_b_Room = (cameraOrbit_rightTop_Room.z - cameraOrbit_leftBottom_Room.z) / 2;

        divisionDegree_Room = Mathf.Atan(cameraOrbit_b_Room / cameraOrbit_a_Room) * Mathf.Rad2Deg;

        Vector2 vector2_Camera_Room = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float startAngle = GetCameraAngle(vector2_Camera_Room.normalized);
        int quadrant = GetQuadrantForVector(startAngle, divisionDegree_Room);
        Vector3 flyToPosition = new Vector3();
        switch (quadrant)
        {
            case 0:
                flyToPosition = cameraOrbit_rightTop_Room;
                break;
            case 1:
                flyToPosition = cameraOrbit_rightTop_Room;
                break;
            case 2:
                flyToPosition = cameraOrbit_leftTop_Room;
                break;
            case 3:
                flyToPosition = cameraOrbit_leftTop_Room;
                break;
            case 4:
                flyToPosition = cameraOrbit_leftBottom_Room;
                break;
            case 5:
                flyToPosition = cameraOrbit_leftBottom_Room;
                break;
            case 6:
                flyToPosition = cameraOrbit_rightBottom_Room;
                break;
            case 7:
                flyToPosition = cameraOrbit_rightBottom_Room;
                break;
            default:
                break;
        }
        float flyAngle = GetFlyingAngle(startAngle, divisionDegree_Room, quadrant);
        GetStartAngle_Room(flyToPosition);
        currentTCameraManagerScript.CameraAutoFlyToPoint(flyToPosition, -flyAngle, cameraAngle, -personViewFOVChanging);

        currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Room;

    }
    public void Room_PersonToInterior()
    {
        cameraOrbit_origin_House.x = (cameraOrbit_leftTop_House.x + cameraOrbit_rightTop_House.x) / 2;
        cameraOrbit_origin_House.y = cameraOrbit_leftTop_House.y;
        cameraOrbit_origin_House.z = (cameraOrbit_leftTop_House.z + cameraOrbit_leftBottom_House.z) / 2;

        cameraOrbit_lookAtPoint_House.x = cameraOrbit_origin_House.x;
        cameraOrbit_lookAtPoint_House.y = cameraOrbit_origin_House.y - (cameraOrbit_rightTop_House - cameraOrbit_leftBottom_House).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.PI / 180);
        cameraOrbit_lookAtPoint_House.z = cameraOrbit_origin_House.z;

        cameraOrbit_c_House = (cameraOrbit_rightTop_House - cameraOrbit_leftBottom_House).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.PI / 180);

        cameraOrbit_r_House = (cameraOrbit_rightTop_House - cameraOrbit_leftBottom_House).magnitude / 2;

        cameraOrbit_a_House = (cameraOrbit_rightTop_House.x - cameraOrbit_leftBottom_House.x) / 2;
        cameraOrbit_b_House = (cameraOrbit_rightTop_House.z - cameraOrbit_leftBottom_House.z) / 2;

        divisionDegree_House = Mathf.Atan(cameraOrbit_b_House / cameraOrbit_a_House) * Mathf.Rad2Deg;

        Vector2 vector2_Camera_House = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float startAngle = GetCameraAngle(vector2_Camera_House.normalized);
        int quadrant = GetQuadrantForVector(startAngle, divisionDegree_House);
        Vector3 flyToPosition = new Vector3();
        switch (quadrant)
        {
            case 0:
                flyToPosition = cameraOrbit_rightTop_House;
                break;
            case 1:
                flyToPosition = cameraOrbit_rightTop_House;
                break;
            case 2:
                flyToPosition = cameraOrbit_leftTop_House;
                break;
            case 3:
                flyToPosition = cameraOrbit_leftTop_House;
                break;
            case 4:
                flyToPosition = cameraOrbit_leftBottom_House;
                break;
            case 5:
                flyToPosition = cameraOrbit_leftBottom_House;
                break;
            case 6:
                flyToPosition = cameraOrbit_rightBottom_House;
                break;
            case 7:
                flyToPosition = cameraOrbit_rightBottom_House;
                break;
            default:
                break;
        }
        float flyAngle = GetFlyingAngle(startAngle, divisionDegree_House, quadrant);
        GetStartAngle_House(flyToPosition);
        currentTCameraManagerScript.CameraAutoFlyToPoint(flyToPosition, -flyAngle, cameraAngle, -personViewFOVChanging);

        currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Interior;

    }
    public void Room_EyeToInterior()
    {
        if (canViewTransfer == false)
        {
            return;
        }
        cameraOrbit_origin_House.x = (cameraOrbit_leftTop_House.x + cameraOrbit_rightTop_House.x) / 2;
        cameraOrbit_origin_House.y = cameraOrbit_leftTop_House.y;
        cameraOrbit_origin_House.z = (cameraOrbit_leftTop_House.z + cameraOrbit_leftBottom_House.z) / 2;

        cameraOrbit_lookAtPoint_House.x = cameraOrbit_origin_House.x;
        cameraOrbit_lookAtPoint_House.y = cameraOrbit_origin_House.y - (cameraOrbit_rightTop_House - cameraOrbit_leftBottom_House).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.PI / 180);
        cameraOrbit_lookAtPoint_House.z = cameraOrbit_origin_House.z;

        cameraOrbit_c_House = (cameraOrbit_rightTop_House - cameraOrbit_leftBottom_House).magnitude / 2 * Mathf.Tan(cameraAngle * Mathf.PI / 180);

        cameraOrbit_r_House = (cameraOrbit_rightTop_House - cameraOrbit_leftBottom_House).magnitude / 2;

        cameraOrbit_a_House = (cameraOrbit_rightTop_House.x - cameraOrbit_leftBottom_House.x) / 2;
        cameraOrbit_b_House = (cameraOrbit_rightTop_House.z - cameraOrbit_leftBottom_House.z) / 2;

        divisionDegree_House = Mathf.Atan(cameraOrbit_b_House / cameraOrbit_a_House) * Mathf.Rad2Deg;

        Vector2 vector2_Camera_House = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float startAngle = GetCameraAngle(vector2_Camera_House.normalized);
        int quadrant = GetQuadrantForVector(startAngle, divisionDegree_House);
        Vector3 flyToPosition = new Vector3();
        switch (quadrant)
        {
            case 0:
                flyToPosition = cameraOrbit_rightTop_House;
                break;
            case 1:
                flyToPosition = cameraOrbit_rightTop_House;
                break;
            case 2:
                flyToPosition = cameraOrbit_leftTop_House;
                break;
            case 3:
                flyToPosition = cameraOrbit_leftTop_House;
                break;
            case 4:
                flyToPosition = cameraOrbit_leftBottom_House;
                break;
            case 5:
                flyToPosition = cameraOrbit_leftBottom_House;
                break;
            case 6:
                flyToPosition = cameraOrbit_rightBottom_House;
                break;
            case 7:
                flyToPosition = cameraOrbit_rightBottom_House;
                break;
            default:
                break;
        }
        float flyAngle = GetFlyingAngle(startAngle, divisionDegree_House, quadrant);
        GetStartAngle_House(flyToPosition);
        currentTCameraManagerScript.CameraAutoFlyToPoint(flyToPosition, -flyAngle, cameraAngle, 0);

        currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Interior;

        currentMilestone.IncreaseStep();

        canViewTransfer = false;
    }
}
