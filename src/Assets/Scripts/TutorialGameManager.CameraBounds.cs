using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
#if FACEBOOK_ENABLED
using Facebook.Unity;
#endif
public partial class TutorialGameManager : MonoBehaviour
{



    private void updateAndCheckCameraPositionAndOrigin_Exterior()
    {
        if (currentTCameraManagerScript.IsAutoMove)
            return;

        cameraOrbit_origin_Exterior.x = Camera.main.transform.position.x - cameraOrbit_r_Exterior * Mathf.Cos(lastCameraAngel_Exterior * 0.017453292f);
        cameraOrbit_origin_Exterior.y = Camera.main.transform.position.y;
        cameraOrbit_origin_Exterior.z = Camera.main.transform.position.z - cameraOrbit_r_Exterior * Mathf.Sin(lastCameraAngel_Exterior * 0.017453292f);

        Vector2 cameraOrbitOriginPoint = new Vector2(cameraOrbit_origin_Exterior.x, cameraOrbit_origin_Exterior.z);
        Vector2 cameraOrbitCenterPoint = new Vector2(cameraOrbit_center_Exterior.x, cameraOrbit_center_Exterior.z);
        Vector2 vec = cameraOrbitOriginPoint - cameraOrbitCenterPoint;

        if ((vec.x * vec.x + vec.y * vec.y) > (cameraOrbit_R_Exterior * cameraOrbit_R_Exterior))
        {
            Camera.main.GetComponent<Rigidbody>().velocity = Vector3.zero;

            float reverseAngel = 0f;
            reverseAngel = Vector2.Angle(Vector2.right, vec);
            if (vec.y < 0)
            {
                reverseAngel = 360 - reverseAngel;
            }

            Vector3 originNewVector = new Vector3(
                cameraOrbit_R_Exterior * 0.99f * Mathf.Cos(reverseAngel * 0.017453292f),
                cameraOrbit_origin_Exterior.y,
                cameraOrbit_R_Exterior * 0.99f * Mathf.Sin(reverseAngel * 0.017453292f)) +
                new Vector3(
                cameraOrbit_center_Exterior.x,
                0,
                cameraOrbit_center_Exterior.z);

            Vector3 offsetOrigin = originNewVector - cameraOrbit_origin_Exterior;
            Camera.main.transform.position += offsetOrigin;
            cameraOrbit_origin_Exterior = originNewVector;

        }

        cameraOrbit_lookAtPoint_Exterior.x = Camera.main.transform.position.x - cameraOrbit_r_Exterior * Mathf.Cos(lastCameraAngel_Exterior * 0.017453292f);
        cameraOrbit_lookAtPoint_Exterior.y = Camera.main.transform.position.y - cameraOrbit_r_Exterior * Mathf.Tan(cameraAngle * 0.017453292f);
        cameraOrbit_lookAtPoint_Exterior.z = Camera.main.transform.position.z - cameraOrbit_r_Exterior * Mathf.Sin(lastCameraAngel_Exterior * 0.017453292f);


    }

    private void updateAndCheckCameraPositionAndOrigin_Exterior_Eye()
    {
        if (currentTCameraManagerScript.IsAutoMove)
            return;

        cameraOrbit_origin_Exterior_Eye.x = Camera.main.transform.position.x - cameraOrbit_r_Exterior_Eye * Mathf.Cos(lastCameraAngel_Exterior_Eye * 0.017453292f);
        cameraOrbit_origin_Exterior_Eye.y = Camera.main.transform.position.y;
        cameraOrbit_origin_Exterior_Eye.z = Camera.main.transform.position.z - cameraOrbit_r_Exterior_Eye * Mathf.Sin(lastCameraAngel_Exterior_Eye * 0.017453292f);

        Vector2 cameraOrbitOriginPoint = new Vector2(cameraOrbit_origin_Exterior_Eye.x, cameraOrbit_origin_Exterior_Eye.z);
        Vector2 cameraOrbitCenterPoint = new Vector2(cameraOrbit_center_Exterior_Eye.x, cameraOrbit_center_Exterior_Eye.z);
        Vector2 vec = cameraOrbitOriginPoint - cameraOrbitCenterPoint;



        if ((vec.x * vec.x + vec.y * vec.y) > (cameraOrbit_R_Exterior_Eye * cameraOrbit_R_Exterior_Eye))
        {
            Camera.main.GetComponent<Rigidbody>().velocity = Vector3.zero;
            float reverseAngel = 0f;
            reverseAngel = Vector2.Angle(Vector2.right, vec);
            if (vec.y < 0)
            {
                reverseAngel = 360 - reverseAngel;
            }

            Vector3 originNewVector = new Vector3(
                cameraOrbit_R_Exterior_Eye * 0.99f * Mathf.Cos(reverseAngel * 0.017453292f),
                cameraOrbit_origin_Exterior_Eye.y,
                cameraOrbit_R_Exterior_Eye * 0.99f * Mathf.Sin(reverseAngel * 0.017453292f))
                + new Vector3(
                cameraOrbit_center_Exterior_Eye.x,
                0,
                cameraOrbit_center_Exterior_Eye.z);

            Vector3 offsetOrigin = originNewVector - cameraOrbit_origin_Exterior_Eye;
            Camera.main.transform.position += offsetOrigin;
            cameraOrbit_origin_Exterior_Eye = originNewVector;

        }

        cameraOrbit_lookAtPoint_Exterior_Eye.x = Camera.main.transform.position.x - cameraOrbit_r_Exterior_Eye * Mathf.Cos(lastCameraAngel_Exterior_Eye * 0.017453292f);
        cameraOrbit_lookAtPoint_Exterior_Eye.y = Camera.main.transform.position.y - cameraOrbit_r_Exterior_Eye * Mathf.Tan(cameraAngle * 0.017453292f);
        cameraOrbit_lookAtPoint_Exterior_Eye.z = Camera.main.transform.position.z - cameraOrbit_r_Exterior_Eye * Mathf.Sin(lastCameraAngel_Exterior_Eye * 0.017453292f);


    }

    private void updateAndCheckCameraPositionAndOrigin_House()
    {

        if (currentTCameraManagerScript.IsAutoMove)
            return;

        cameraOrbit_origin_House.x = Camera.main.transform.position.x - cameraOrbit_r_House * Mathf.Cos(lastCameraAngel_House * 0.017453292f);
        cameraOrbit_origin_House.y = Camera.main.transform.position.y;
        cameraOrbit_origin_House.z = Camera.main.transform.position.z - cameraOrbit_r_House * Mathf.Sin(lastCameraAngel_House * 0.017453292f);

        Vector2 cameraOrbitOriginPoint = new Vector2(cameraOrbit_origin_House.x, cameraOrbit_origin_House.z);
        Vector2 cameraOrbitCenterPoint = new Vector2(cameraOrbit_center_House.x, cameraOrbit_center_House.z);
        Vector2 vec = cameraOrbitOriginPoint - cameraOrbitCenterPoint;

        if ((vec.x * vec.x + vec.y * vec.y) > (cameraOrbit_R_House * cameraOrbit_R_House))
        {
            Camera.main.GetComponent<Rigidbody>().velocity = Vector3.zero;
            float reverseAngel = 0f;
            reverseAngel = Vector2.Angle(Vector2.right, vec);
            if (vec.y < 0)
            {
                reverseAngel = 360 - reverseAngel;
            }
            Vector3 originNewVector = new Vector3(
                cameraOrbit_R_House * 0.99f * Mathf.Cos(reverseAngel * 0.017453292f),
                cameraOrbit_origin_House.y,
                cameraOrbit_R_House * 0.99f * Mathf.Sin(reverseAngel * 0.017453292f)) + new Vector3(
                cameraOrbit_center_House.x,
                0,
                cameraOrbit_center_House.z);

            Vector3 offsetOrigin = originNewVector - cameraOrbit_origin_House;
            Camera.main.transform.position += offsetOrigin;
            cameraOrbit_origin_House = originNewVector;


        }
        cameraOrbit_lookAtPoint_House.x = Camera.main.transform.position.x - cameraOrbit_r_House * Mathf.Cos(lastCameraAngel_House * 0.017453292f);
        cameraOrbit_lookAtPoint_House.y = Camera.main.transform.position.y - cameraOrbit_r_House * Mathf.Tan(cameraAngle * 0.017453292f);
        cameraOrbit_lookAtPoint_House.z = Camera.main.transform.position.z - cameraOrbit_r_House * Mathf.Sin(lastCameraAngel_House * 0.017453292f);

    }

    private void updateAndCheckCameraPositionAndOrigin_Room()
    {

        if (currentTCameraManagerScript.IsAutoMove)
            return;

        cameraOrbit_origin_Room.x = Camera.main.transform.position.x - cameraOrbit_r_Room * Mathf.Cos(lastCameraAngel_Room * 0.017453292f);
        cameraOrbit_origin_Room.y = Camera.main.transform.position.y;
        cameraOrbit_origin_Room.z = Camera.main.transform.position.z - cameraOrbit_r_Room * Mathf.Sin(lastCameraAngel_Room * 0.017453292f);

        Vector2 cameraOrbitOriginPoint = new Vector2(cameraOrbit_origin_Room.x, cameraOrbit_origin_Room.z);
        Vector2 cameraOrbitCenterPoint = new Vector2(cameraOrbit_center_Room.x, cameraOrbit_center_Room.z);
        Vector2 vec = cameraOrbitOriginPoint - cameraOrbitCenterPoint;


        if ((vec.x * vec.x + vec.y * vec.y) > (cameraOrbit_R_Room * cameraOrbit_R_Room))
        {
            Camera.main.GetComponent<Rigidbody>().velocity = Vector3.zero;
            float reverseAngel = 0f;
            reverseAngel = Vector2.Angle(Vector2.right, vec);
            if (vec.y < 0)
            {
                reverseAngel = 360 - reverseAngel;
            }
            Vector3 originNewVector = new Vector3(
                cameraOrbit_R_Room * 0.99f * Mathf.Cos(reverseAngel * 0.017453292f),
                cameraOrbit_origin_Room.y,
                cameraOrbit_R_Room * 0.99f * Mathf.Sin(reverseAngel * 0.017453292f)) +
                new Vector3(
                cameraOrbit_center_Room.x,
                0,
                cameraOrbit_center_Room.z);
            Vector3 offsetOrigin = originNewVector - cameraOrbit_origin_Room;
            Camera.main.transform.position += offsetOrigin;
            cameraOrbit_origin_Room = originNewVector;

        }
        cameraOrbit_lookAtPoint_Room.x = Camera.main.transform.position.x - cameraOrbit_r_Room * Mathf.Cos(lastCameraAngel_Room * 0.017453292f);
        cameraOrbit_lookAtPoint_Room.y = Camera.main.transform.position.y - cameraOrbit_r_Room * Mathf.Tan(cameraAngle * 0.017453292f);
        cameraOrbit_lookAtPoint_Room.z = Camera.main.transform.position.z - cameraOrbit_r_Room * Mathf.Sin(lastCameraAngel_Room * 0.017453292f);


    }

    private void updateAndCheckCameraPositionAndOrigin_Room_Eye()
    {

        if (currentTCameraManagerScript.IsAutoMove)
            return;

        cameraOrbit_origin_Room_Eye.x = Camera.main.transform.position.x - cameraOrbit_r_Room_Eye * Mathf.Cos(lastCameraAngel_Room_Eye * 0.017453292f);
        cameraOrbit_origin_Room_Eye.y = Camera.main.transform.position.y;
        cameraOrbit_origin_Room_Eye.z = Camera.main.transform.position.z - cameraOrbit_r_Room_Eye * Mathf.Sin(lastCameraAngel_Room_Eye * 0.017453292f);

        Vector2 cameraOrbitOriginPoint = new Vector2(cameraOrbit_origin_Room_Eye.x, cameraOrbit_origin_Room_Eye.z);
        Vector2 cameraOrbitCenterPoint = new Vector2(cameraOrbit_center_Room_Eye.x, cameraOrbit_center_Room_Eye.z);
        Vector2 vec = cameraOrbitOriginPoint - cameraOrbitCenterPoint;


        if ((vec.x * vec.x + vec.y * vec.y) > (cameraOrbit_R_Room_Eye * cameraOrbit_R_Room_Eye))
        {
            Camera.main.GetComponent<Rigidbody>().velocity = Vector3.zero;
            float reverseAngel = 0f;
            reverseAngel = Vector2.Angle(Vector2.right, vec);
            if (vec.y < 0)
            {
                reverseAngel = 360 - reverseAngel;
            }
            Vector3 originNewVector = new Vector3(
                cameraOrbit_R_Room_Eye * 0.99f * Mathf.Cos(reverseAngel * 0.017453292f),
                cameraOrbit_origin_Room_Eye.y,
                cameraOrbit_R_Room_Eye * 0.99f * Mathf.Sin(reverseAngel * 0.017453292f))
                + new Vector3(
                cameraOrbit_center_Room_Eye.x,
                0,
                cameraOrbit_center_Room_Eye.z);
            Vector3 offsetOrigin = originNewVector - cameraOrbit_origin_Room_Eye;
            Camera.main.transform.position += offsetOrigin;
            cameraOrbit_origin_Room_Eye = originNewVector;


        }
        cameraOrbit_lookAtPoint_Room_Eye.x = Camera.main.transform.position.x - cameraOrbit_r_Room_Eye * Mathf.Cos(lastCameraAngel_Room_Eye * 0.017453292f);
        cameraOrbit_lookAtPoint_Room_Eye.y = Camera.main.transform.position.y - cameraOrbit_r_Room_Eye * Mathf.Tan(cameraAngle * 0.017453292f);
        cameraOrbit_lookAtPoint_Room_Eye.z = Camera.main.transform.position.z - cameraOrbit_r_Room_Eye * Mathf.Sin(lastCameraAngel_Room_Eye * 0.017453292f);


    }

    private void updateAndCheckCameraPositionAndOrigin_Room_Inner()
    {

        if (currentTCameraManagerScript.IsAutoMove)
            return;

        cameraOrbit_origin_Room_Inner.x = Camera.main.transform.position.x - cameraOrbit_r_Room_Inner * Mathf.Cos(lastCameraAngel_Room_Inner * 0.017453292f);
        cameraOrbit_origin_Room_Inner.y = Camera.main.transform.position.y;
        cameraOrbit_origin_Room_Inner.z = Camera.main.transform.position.z - cameraOrbit_r_Room_Inner * Mathf.Sin(lastCameraAngel_Room_Inner * 0.017453292f);

        Vector2 cameraOrbitOriginPoint = new Vector2(cameraOrbit_origin_Room_Inner.x, cameraOrbit_origin_Room_Inner.z);
        Vector2 cameraOrbitCenterPoint = new Vector2(cameraOrbit_center_Room_Inner.x, cameraOrbit_center_Room_Inner.z);
        Vector2 vec = cameraOrbitOriginPoint - cameraOrbitCenterPoint;


        if ((vec.x * vec.x + vec.y * vec.y) > (cameraOrbit_R_Room_Inner * cameraOrbit_R_Room_Inner))
        {
            Camera.main.GetComponent<Rigidbody>().velocity = Vector3.zero;

            float reverseAngel = 0f;
            reverseAngel = Vector2.Angle(Vector2.right, vec);
            if (vec.y < 0)
            {
                reverseAngel = 360 - reverseAngel;
            }

            Vector3 originNewVector = new Vector3(
                cameraOrbit_R_Room_Inner * 0.99f * Mathf.Cos(reverseAngel * 0.017453292f),
                cameraOrbit_origin_Room_Inner.y,
                cameraOrbit_R_Room_Inner * 0.99f * Mathf.Sin(reverseAngel * 0.017453292f)) +
                new Vector3(
                cameraOrbit_center_Room_Inner.x,
                0,
                cameraOrbit_center_Room_Inner.z);
            Vector3 offsetOrigin = originNewVector - cameraOrbit_origin_Room_Inner;
            Camera.main.transform.position += offsetOrigin;
            cameraOrbit_origin_Room_Inner = originNewVector;



        }
        cameraOrbit_lookAtPoint_Room_Inner.x = Camera.main.transform.position.x - cameraOrbit_r_Room_Inner * Mathf.Cos(lastCameraAngel_Room_Inner * 0.017453292f);
        cameraOrbit_lookAtPoint_Room_Inner.y = Camera.main.transform.position.y - cameraOrbit_r_Room_Inner * Mathf.Tan(cameraAngle * 0.017453292f);
        cameraOrbit_lookAtPoint_Room_Inner.z = Camera.main.transform.position.z - cameraOrbit_r_Room_Inner * Mathf.Sin(lastCameraAngel_Room_Inner * 0.017453292f);


    }
    
    private void updateAndCheckCameraPositionAndOrigin_House_TopDown()
    {
        if (currentTCameraManagerScript.IsAutoMove)
            return;

        Vector3 offPosition = Camera.main.transform.position;
        if (Camera.main.transform.position.x < min_X_House_TopDown)
        {
            offPosition.x = min_X_House_TopDown;
        }
        else if (Camera.main.transform.position.x > max_X_House_TopDown)
        {
            offPosition.x = max_X_House_TopDown;
        }

        if (Camera.main.transform.position.y < min_Y_House_TopDown)
        {
            offPosition.y = min_Y_House_TopDown;
        }
        else if (Camera.main.transform.position.y > max_Y_House_TopDown)
        {
            offPosition.y = max_Y_House_TopDown;
        }


        if (Camera.main.transform.position.z < min_Z_House_TopDown)
        {
            offPosition.z = min_Z_House_TopDown;
        }
        else if (Camera.main.transform.position.z > max_Z_House_TopDown)
        {
            offPosition.z = max_Z_House_TopDown;
        }
        Camera.main.transform.position = offPosition;
    }

    private float GetFlyingAngle(float currentCameraAngle, float dividAngle, int quadrant)
    {

        if (quadrant == 0)
        {
            return (dividAngle - currentCameraAngle);
        }
        else if (quadrant == 1)
        {
            return (dividAngle - currentCameraAngle);
        }
        else if (quadrant == 2)
        {
            return (180f - dividAngle - currentCameraAngle);
        }
        else if (quadrant == 3)
        {
            return (180f - dividAngle - currentCameraAngle);
        }

        else if (quadrant == 4)
        {
            return (180f + dividAngle - currentCameraAngle);
        }
        else if (quadrant == 5)
        {
            return (180f + dividAngle - currentCameraAngle);
        }
        else if (quadrant == 6)
        {
            return (360 - dividAngle - currentCameraAngle);
        }
        else if (quadrant == 7)
        {
            return (360 - dividAngle - currentCameraAngle);
        }

        Debug.LogError("GetFlyingAngle error");
        return 0f;
    }

    private int GetQuadrantForVector(float currentCameraAngle, float dividAngle)
    {
        currentCameraAngle %= 360f;
        if (currentCameraAngle < 0f)
        {
            currentCameraAngle += 360f;
        }
        Debug.Log(currentCameraAngle + ":" + dividAngle);

        if (currentCameraAngle >= 0f && currentCameraAngle < dividAngle)
        {
            return 0;
        }
        else if (currentCameraAngle >= dividAngle && currentCameraAngle < 90f)
        {
            return 1;
        }
        else if (currentCameraAngle >= 90f && currentCameraAngle < 180f - dividAngle)
        {
            return 2;
        }
        else if (currentCameraAngle >= 180f - dividAngle && currentCameraAngle < 180f)
        {
            return 3;
        }

        else if (currentCameraAngle >= 180f && currentCameraAngle < 180f + dividAngle)
        {
            return 4;
        }
        else if (currentCameraAngle >= 180f + dividAngle && currentCameraAngle < 270f)
        {
            return 5;
        }
        else if (currentCameraAngle >= 270f && currentCameraAngle < 360f - dividAngle)
        {
            return 6;
        }
        else if (currentCameraAngle >= 360f - dividAngle && currentCameraAngle < 360f)
        {
            return 7;
        }
        Debug.LogError("GetQuadrantForVector error");
        return -1;
    }

    float GetCameraAngle(Vector2 cameraDirection)
    {
        float angle = Vector2.Angle(Vector2.right, cameraDirection);

        if (cameraDirection.y < 0f)
        {
            angle = 360f - angle;
        }
        angle %= 360f;
        if (angle < 0f)
        {
            angle += 360f;
        }
        return angle;
    }
    public void ExteriorToInterior()
    {
        if (!canViewTransfer)
            return;

        HideExterior(true);
        HideHouseWall();
        cameraOrbit_origin_House.x = (cameraOrbit_leftTop_House.x + cameraOrbit_rightTop_House.x) / 2;
        cameraOrbit_origin_House.y = cameraOrbit_leftTop_House.y;
        cameraOrbit_origin_House.z = (cameraOrbit_leftTop_House.z + cameraOrbit_leftBottom_House.z) / 2;

        cameraOrbit_lookAtPoint_House.x = cameraOrbit_origin_House.x;
        cameraOrbit_lookAtPoint_House.y = cameraOrbit_origin_House.y - ((cameraOrbit_rightTop_House - cameraOrbit_leftBottom_House).magnitude / 2) * Mathf.Tan(cameraAngle * 0.017453292f);
        cameraOrbit_lookAtPoint_House.z = cameraOrbit_origin_House.z;

        cameraOrbit_c_House = ((cameraOrbit_rightTop_House - cameraOrbit_leftBottom_House).magnitude / 2) * Mathf.Tan(cameraAngle * 0.017453292f);
        cameraOrbit_r_House = (cameraOrbit_rightTop_House - cameraOrbit_leftBottom_House).magnitude / 2;
        cameraOrbit_a_House = (cameraOrbit_rightTop_House.x - cameraOrbit_leftBottom_House.x) / 2;
        cameraOrbit_b_House = (cameraOrbit_rightTop_House.z - cameraOrbit_leftBottom_House.z) / 2;
        divisionDegree_House = Mathf.Atan(cameraOrbit_b_House / cameraOrbit_a_House) * 57.29578f;

        Vector2 cameraDirection = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float currentCameraAngle = GetCameraAngle(cameraDirection.normalized);
        Vector3 newPosition = GetCameraOrbitPosition_House(currentCameraAngle);
        float offsetDegree = 0;
        currentTCameraManagerScript.CameraAutoFlyToPoint(newPosition, -offsetDegree, 0f, 0f);
        GetStartAngle_House(newPosition);
        currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Interior;
        currentMilestone.IncreaseStep();
        canViewTransfer = false;


    }
    public void ExteriorToExterior_Eye()
    {
        if (!canViewTransfer)
            return;

        cameraOrbit_origin_Exterior_Eye = (left_Exterior_Eye + right_Exterior_Eye) / 2;
        cameraOrbit_center_Exterior_Eye = (left_Exterior_Eye + right_Exterior_Eye) / 2;
        cameraOrbit_lookAtPoint_Exterior_Eye = (left_Exterior_Eye + right_Exterior_Eye) / 2;
        cameraOrbit_a_Exterior_Eye = (cameraOrbit_right_Exterior_Eye.x - cameraOrbit_left_Exterior_Eye.x) / 2;
        cameraOrbit_b_Exterior_Eye = (cameraOrbit_top_Exterior_Eye.z - cameraOrbit_bottom_Exterior_Eye.z) / 2;

        cameraOrbit_R_Exterior_Eye = Mathf.Sqrt((cameraOrbit_a_Exterior_Eye * cameraOrbit_a_Exterior_Eye) + (cameraOrbit_b_Exterior_Eye * cameraOrbit_b_Exterior_Eye)) / 2;



        Vector2 cameraDirection = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float currentCameraAngle = GetCameraAngle(cameraDirection.normalized);
        Vector3 newPosition;
        newPosition = new Vector3();
        float offsetDegree = 0f;

        if (cameraOrbit_a_Exterior_Eye >= cameraOrbit_b_Exterior_Eye)
        {
            min_Zoom_Exterior_Eye = ((cameraOrbit_right_Exterior_Eye.x - right_Exterior_Eye.x) / 2) + cameraOrbit_a_Exterior_Eye / 2;
            max_Zoom_Exterior_Eye = ((cameraOrbit_right_Exterior_Eye.x - right_Exterior_Eye.x) * (3f / 2f)) + cameraOrbit_a_Exterior_Eye / 2;
            cameraOrbit_r_Exterior_Eye = cameraOrbit_a_Exterior_Eye;
            newPosition = GetCameraOrbitPosition_Exterior_Eye(currentCameraAngle);


            offsetDegree = 0f;
        }
        else
        {
            min_Zoom_Exterior_Eye = ((cameraOrbit_top_Exterior_Eye.z - top_Exterior_Eye.z) / 2) + cameraOrbit_b_Exterior_Eye / 2;
            max_Zoom_Exterior_Eye = ((cameraOrbit_top_Exterior_Eye.z - top_Exterior_Eye.z) * (3f / 2f)) + cameraOrbit_b_Exterior_Eye / 2;
            cameraOrbit_r_Exterior_Eye = cameraOrbit_b_Exterior_Eye;
            newPosition = GetCameraOrbitPosition_Exterior_Eye(currentCameraAngle);

            offsetDegree = 0f;

        }
        GetStartAngle_Exterior_Eye(newPosition);
        currentTCameraManagerScript.CameraAutoFlyToPoint(newPosition, -offsetDegree, -cameraAngle, 0f);


        currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Exterior_Eye;
        currentMilestone.IncreaseStep();
        canViewTransfer = false;
    }
    public void Exterior_EyeToExterior()
    {
        if (!canViewTransfer)
            return;



        cameraOrbit_origin_Exterior.x = (cameraOrbit_leftTop_Exterior.x + cameraOrbit_rightTop_Exterior.x) / 2;
        cameraOrbit_origin_Exterior.y = cameraOrbit_leftTop_Exterior.y;
        cameraOrbit_origin_Exterior.z = (cameraOrbit_leftTop_Exterior.z + cameraOrbit_leftBottom_Exterior.z) / 2;

        cameraOrbit_lookAtPoint_Exterior.x = cameraOrbit_origin_Exterior.x;
        cameraOrbit_lookAtPoint_Exterior.y = cameraOrbit_origin_Exterior.y - ((cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2) * Mathf.Tan(cameraAngle * 0.017453292f);
        cameraOrbit_lookAtPoint_Exterior.z = cameraOrbit_origin_Exterior.z;

        cameraOrbit_c_Exterior = ((cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2) * Mathf.Tan(cameraAngle * 0.017453292f);
        cameraOrbit_r_Exterior = (cameraOrbit_rightTop_Exterior - cameraOrbit_leftBottom_Exterior).magnitude / 2;
        cameraOrbit_a_Exterior = (cameraOrbit_rightTop_Exterior.x - cameraOrbit_leftBottom_Exterior.x) / 2;
        cameraOrbit_b_Exterior = (cameraOrbit_rightTop_Exterior.z - cameraOrbit_leftBottom_Exterior.z) / 2;
        divisionDegree_Exterior = Mathf.Atan(cameraOrbit_b_Exterior / cameraOrbit_a_Exterior) * 57.29578f;

        Vector2 cameraDirection = new Vector2(-Camera.main.transform.forward.x, -Camera.main.transform.forward.z);
        float currentCameraAngle = GetCameraAngle(cameraDirection.normalized);
        float offsetDegree = 0f;
        Vector3 newPosition = GetCameraOrbitPosition_Exterior(currentCameraAngle);
        GetStartAngle_Exterior(newPosition);
        currentTCameraManagerScript.CameraAutoFlyToPoint(newPosition, -offsetDegree, (cameraAngle + 0), 0f);

        currentTGameUIManager.CurrentUIState = TutorialGameUIManager.UIState.Exterior;
        currentMilestone.IncreaseStep();
        canViewTransfer = false;
    }
}
