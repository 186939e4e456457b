using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using UnityEngine.Networking;

using UnityEngine.Purchasing;

#if UNITY_IOS
#endif

// 튜토리얼씬의 모든 게임 로직을 관리하는 클래스(스크립트)
public partial class TutorialGameManager : MonoBehaviour
{
    // 카메라 설정 함수 ///////////////////////////////////////////////////////////////////////////////////
    public void InitCameraParameterRoom(GameObject clickObject)
    {
        BoxCollider targetCollider = clickObject.GetComponentInParent<BoxCollider>();

        // 방 영역의 최소좌표, 최대좌표를 가져오기
        Vector3 minPos = targetCollider.bounds.min;
        Vector3 maxPos = targetCollider.bounds.max;

        rightTop_Room.x = maxPos.x;
        rightTop_Room.y = rightTop_House.y;
        rightTop_Room.z = maxPos.z;

        rightBottom_Room.x = maxPos.x;
        rightBottom_Room.y = rightTop_House.y;
        rightBottom_Room.z = minPos.z;

        leftBottom_Room.x = minPos.x;
        leftBottom_Room.y = rightTop_House.y;
        leftBottom_Room.z = minPos.z;

        leftTop_Room.x = minPos.x;
        leftTop_Room.y = rightTop_House.y;
        leftTop_Room.z = maxPos.z;

        rightTopLower_Room.x = maxPos.x;
        rightTopLower_Room.y = rightTopLower_House.y;
        rightTopLower_Room.z = maxPos.z;

        rightBottomLower_Room.x = maxPos.x;
        rightBottomLower_Room.y = rightTopLower_House.y;
        rightBottomLower_Room.z = minPos.z;

        leftBottomLower_Room.x = minPos.x;
        leftBottomLower_Room.y = rightTopLower_House.y;
        leftBottomLower_Room.z = minPos.z;

        leftTopLower_Room.x = minPos.x;
        leftTopLower_Room.y = rightTopLower_House.y;
        leftTopLower_Room.z = maxPos.z;

        // 바닥 중앙의 좌표를 구하기
        Vector3 centerPos_Room = (rightTop_Room + leftBottomLower_Room) / 2.0f; // 그냥 Room과 RoomLower을 있는대로 평균하면 안됨 Room은 빨간색 면이며 RoomLower는 보라색이어서 중앙평균을 구해야됨

        // 카메라를 복제하여 카메라 상황을 시뮬레이션 해보고 정확한 카메라 파라메터를 구할 카메라 생성
        Camera newMainCam = Camera.Instantiate(Camera.main);
        newMainCam.fieldOfView = 20; // 하드코딩 해버렸다. 뭐 카메라 한번만 바꾸면 알아서 해결되니까 나중에 카메라 바뀌면 여길 바꾸자
        Camera.Destroy(newMainCam.GetComponent<AudioListener>());
        newMainCam.gameObject.SetActive(false);

        // Room화면에서 회전할 때 상하대칭되는 점을 찾기 위해 카메라 이동
        Vector3 tempVec = new Vector3();
        tempVec.x = rightTop_Room.x - centerPos_Room.x;
        tempVec.z = rightTop_Room.z - centerPos_Room.z;
        tempVec.y = tempVec.magnitude * Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
        tempVec.Normalize();

        // offset
        float offsetX = 0;
        float offsetXMin = offsetX;
        float offsetYMin = offsetX * newMainCam.pixelHeight / (float)newMainCam.pixelWidth;
        float offsetXMax = (float)(newMainCam.pixelWidth - offsetXMin);
        float offsetYMax = (float)(newMainCam.pixelHeight - offsetYMin);

        for (float i = 0; i < 500; i++)
        {
            bool isIncluded = true;

            newMainCam.transform.position = centerPos_Room + (i * tempVec);
            newMainCam.transform.LookAt(centerPos_Room);

            Vector3 rightTop_Room_Screen = newMainCam.WorldToScreenPoint(rightTop_Room);
            Vector3 leftBottom_Room_Screen = newMainCam.WorldToScreenPoint(leftBottom_Room);
            Vector3 leftTop_Room_Screen = newMainCam.WorldToScreenPoint(leftTop_Room);
            Vector3 rightBottom_Room_Screen = newMainCam.WorldToScreenPoint(rightBottom_Room);

            Vector3 rightTopLower_Room_Screen = newMainCam.WorldToScreenPoint(rightTopLower_Room);
            Vector3 leftBottomLower_Room_Screen = newMainCam.WorldToScreenPoint(leftBottomLower_Room);
            Vector3 leftTopLower_Room_Screen = newMainCam.WorldToScreenPoint(leftTopLower_Room);
            Vector3 rightBottomLower_Room_Screen = newMainCam.WorldToScreenPoint(rightBottomLower_Room);

            if (rightTop_Room_Screen.x <= offsetXMin || rightTop_Room_Screen.y <= offsetYMin || rightTop_Room_Screen.x >= offsetXMax || rightTop_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftBottom_Room_Screen.x <= offsetXMin || leftBottom_Room_Screen.y <= offsetYMin || leftBottom_Room_Screen.x >= offsetXMax || leftBottom_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftTop_Room_Screen.x <= offsetXMin || leftTop_Room_Screen.y <= offsetYMin || leftTop_Room_Screen.x >= offsetXMax || leftTop_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (rightBottom_Room_Screen.x <= offsetXMin || rightBottom_Room_Screen.y <= offsetYMin || rightBottom_Room_Screen.x >= offsetXMax || rightBottom_Room_Screen.y >= offsetYMax)
                isIncluded = false;

            if (rightTopLower_Room_Screen.x <= offsetXMin || rightTopLower_Room_Screen.y <= offsetYMin || rightTopLower_Room_Screen.x >= offsetXMax || rightTopLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftBottomLower_Room_Screen.x <= offsetXMin || leftBottomLower_Room_Screen.y <= offsetYMin || leftBottomLower_Room_Screen.x >= offsetXMax || leftBottomLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftTopLower_Room_Screen.x <= offsetXMin || leftTopLower_Room_Screen.y <= offsetYMin || leftTopLower_Room_Screen.x >= offsetXMax || leftTopLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (rightBottomLower_Room_Screen.x <= offsetXMin || rightBottomLower_Room_Screen.y <= offsetYMin || rightBottomLower_Room_Screen.x >= offsetXMax || rightBottomLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;


            if (rightTop_Room_Screen.x <= offsetXMin || rightTop_Room_Screen.y <= offsetYMin || rightTop_Room_Screen.x >= offsetXMax || rightTop_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftBottom_Room_Screen.x <= offsetXMin || leftBottom_Room_Screen.y <= offsetYMin || leftBottom_Room_Screen.x >= offsetXMax || leftBottom_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftTop_Room_Screen.x <= offsetXMin || leftTop_Room_Screen.y <= offsetYMin || leftTop_Room_Screen.x >= offsetXMax || leftTop_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (rightBottom_Room_Screen.x <= offsetXMin || rightBottom_Room_Screen.y <= offsetYMin || rightBottom_Room_Screen.x >= offsetXMax || rightBottom_Room_Screen.y >= offsetYMax)
                isIncluded = false;

            if (rightTopLower_Room_Screen.x <= offsetXMin || rightTopLower_Room_Screen.y <= offsetYMin || rightTopLower_Room_Screen.x >= offsetXMax || rightTopLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftBottomLower_Room_Screen.x <= offsetXMin || leftBottomLower_Room_Screen.y <= offsetYMin || leftBottomLower_Room_Screen.x >= offsetXMax || leftBottomLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftTopLower_Room_Screen.x <= offsetXMin || leftTopLower_Room_Screen.y <= offsetYMin || leftTopLower_Room_Screen.x >= offsetXMax || leftTopLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (rightBottomLower_Room_Screen.x <= offsetXMin || rightBottomLower_Room_Screen.y <= offsetYMin || rightBottomLower_Room_Screen.x >= offsetXMax || rightBottomLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;

            if (isIncluded == true)
                break;
        }

        // 원궤도의 오른쪽 위 점좌표 배정
        cameraOrbit_rightTop_Room.x = newMainCam.transform.position.x;
        cameraOrbit_rightTop_Room.y = newMainCam.transform.position.y;
        cameraOrbit_rightTop_Room.z = newMainCam.transform.position.z;

        // 원궤도의 오른쪽 아래 점좌표 배정
        cameraOrbit_rightBottom_Room.x = cameraOrbit_rightTop_Room.x;
        cameraOrbit_rightBottom_Room.y = cameraOrbit_rightTop_Room.y;
        cameraOrbit_rightBottom_Room.z = cameraOrbit_rightTop_Room.z - ((cameraOrbit_rightTop_Room.z - centerPos_Room.z) * 2);

        // 원궤도의 왼쪽 아래 점좌표 배정
        cameraOrbit_leftBottom_Room.x = cameraOrbit_rightTop_Room.x - ((cameraOrbit_rightTop_Room.x - centerPos_Room.x) * 2);
        cameraOrbit_leftBottom_Room.y = cameraOrbit_rightTop_Room.y;
        cameraOrbit_leftBottom_Room.z = cameraOrbit_rightTop_Room.z - ((cameraOrbit_rightTop_Room.z - centerPos_Room.z) * 2);

        // 원궤도의 왼쪽 위 점좌표 배정
        cameraOrbit_leftTop_Room.x = cameraOrbit_rightTop_Room.x - ((cameraOrbit_rightTop_Room.x - centerPos_Room.x) * 2);
        cameraOrbit_leftTop_Room.y = cameraOrbit_rightTop_Room.y;
        cameraOrbit_leftTop_Room.z = cameraOrbit_rightTop_Room.z;

        // 원궤도의 중점 위치 배정
        cameraOrbit_origin_Room.x = centerPos_Room.x;
        cameraOrbit_origin_Room.y = cameraOrbit_rightTop_Room.y;
        cameraOrbit_origin_Room.z = centerPos_Room.z;

        // 원궤도의 회전축 점 배정
        cameraOrbit_center_Room = centerPos_Room;
        cameraOrbit_center_Room.y = rightTop_Room.y;

        // 원궤도의 반지름 배정
        cameraOrbit_R_Room = (rightTop_Room - cameraOrbit_center_Room).magnitude;

        // 원궤도의 중앙 점 배정
        cameraOrbit_lookAtPoint_Room.x = centerPos_Room.x;
        cameraOrbit_lookAtPoint_Room.y = centerPos_Room.y;
        cameraOrbit_lookAtPoint_Room.z = centerPos_Room.z;

        // 원궤도의 위쪽 점 배정
        max_Y_Room = cameraOrbit_origin_Room.y + (cameraOrbit_origin_Room.y - centerPos_Room.y) / 8.0f;

        // 원궤도의 아래쪽 점 배정
        min_Y_Room = cameraOrbit_origin_Room.y - (cameraOrbit_origin_Room.y - centerPos_Room.y) / 1.5f;

        // 타원궤도의 장축 배정
        cameraOrbit_a_Room = (cameraOrbit_rightTop_Room.x - cameraOrbit_leftTop_Room.x) / 2.0f;

        // 타원궤도의 단축 배정
        cameraOrbit_b_Room = (cameraOrbit_leftTop_Room.z - cameraOrbit_leftBottom_Room.z) / 2.0f;

        // 원궤도 중점과 바닥 중앙의 높이 차
        cameraOrbit_c_Room = cameraOrbit_origin_Room.y - centerPos_Room.y;

        // 타원궤도 대각선 거리의 절반
        cameraOrbit_r_Room = (cameraOrbit_rightTop_Room - cameraOrbit_leftBottom_Room).magnitude / 2.0f;

        // 타원궤도의 나누기 각도
        divisionDegree_Room = Mathf.Atan(cameraOrbit_b_Room / cameraOrbit_a_Room) * Mathf.Rad2Deg;
        
        Camera.Destroy(newMainCam.gameObject);
        ///////////////////////////////////////////////////////////////////////////////////////////
        // 여기서 한번 끊고 위에 화면 계산은 공유
        Vector3 minPos_Room = leftBottomLower_Room;
        Vector3 maxPos_Room = rightTop_Room;
        centerPos_Room = (minPos_Room + maxPos_Room) / 2.0f;

        left_Room_Eye.x = minPos_Room.x;
        left_Room_Eye.y = centerPos_Room.y;
        left_Room_Eye.z = centerPos_Room.z;
        right_Room_Eye.x = maxPos_Room.x;
        right_Room_Eye.y = centerPos_Room.y;
        right_Room_Eye.z = centerPos_Room.z;
        top_Room_Eye.x = centerPos_Room.x;
        top_Room_Eye.y = centerPos_Room.y;
        top_Room_Eye.z = maxPos_Room.z;
        bottom_Room_Eye.x = centerPos_Room.x;
        bottom_Room_Eye.y = centerPos_Room.y;
        bottom_Room_Eye.z = minPos_Room.z;

        cameraOrbit_a_Room_Eye = right_Room_Eye.x - left_Room_Eye.x;
        cameraOrbit_b_Room_Eye = top_Room_Eye.z - bottom_Room_Eye.z;

        newMainCam = Camera.Instantiate(Camera.main);
        newMainCam.fieldOfView = 20; // 하드코딩 해버렸다. 뭐 카메라 한번만 바꾸면 알아서 해결되니까 나중에 카메라 바뀌면 여길 바꾸자
        Camera.Destroy(newMainCam.GetComponent<AudioListener>());
        newMainCam.gameObject.SetActive(false);
        ///////////////////////////////////////////////////////////////////////////////////////////
        // Room_Eye의 위쪽 점 배정 : 카메라 이동 동일
        tempVec = new Vector3();
        tempVec.x = 0;
        tempVec.z = top_Room_Eye.z - centerPos_Room.z;
        tempVec.y = 0;
        tempVec.Normalize();

        // offset
        offsetX = newMainCam.pixelWidth / 6.0f;
        offsetXMin = offsetX;
        offsetYMin = offsetX * newMainCam.pixelHeight / (float)newMainCam.pixelWidth;
        offsetXMax = (float)(newMainCam.pixelWidth - offsetXMin);
        offsetYMax = (float)(newMainCam.pixelHeight - offsetYMin);

        for (float i = 0; i < 500; i++)
        {
            bool isIncluded = true;

            newMainCam.transform.position = centerPos_Room + (i * tempVec);
            newMainCam.transform.LookAt(centerPos_Room);

            Vector3 rightTop_Room_Screen = newMainCam.WorldToScreenPoint(rightTop_Room);
            Vector3 leftBottom_Room_Screen = newMainCam.WorldToScreenPoint(leftBottom_Room);
            Vector3 leftTop_Room_Screen = newMainCam.WorldToScreenPoint(leftTop_Room);
            Vector3 rightBottom_Room_Screen = newMainCam.WorldToScreenPoint(rightBottom_Room);

            Vector3 rightTopLower_Room_Screen = newMainCam.WorldToScreenPoint(rightTopLower_Room);
            Vector3 leftBottomLower_Room_Screen = newMainCam.WorldToScreenPoint(leftBottomLower_Room);
            Vector3 leftTopLower_Room_Screen = newMainCam.WorldToScreenPoint(leftTopLower_Room);
            Vector3 rightBottomLower_Room_Screen = newMainCam.WorldToScreenPoint(rightBottomLower_Room);

            if (rightTop_Room_Screen.x <= offsetXMin || rightTop_Room_Screen.y <= offsetYMin || rightTop_Room_Screen.x >= offsetXMax || rightTop_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftBottom_Room_Screen.x <= offsetXMin || leftBottom_Room_Screen.y <= offsetYMin || leftBottom_Room_Screen.x >= offsetXMax || leftBottom_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftTop_Room_Screen.x <= offsetXMin || leftTop_Room_Screen.y <= offsetYMin || leftTop_Room_Screen.x >= offsetXMax || leftTop_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (rightBottom_Room_Screen.x <= offsetXMin || rightBottom_Room_Screen.y <= offsetYMin || rightBottom_Room_Screen.x >= offsetXMax || rightBottom_Room_Screen.y >= offsetYMax)
                isIncluded = false;

            if (rightTopLower_Room_Screen.x <= offsetXMin || rightTopLower_Room_Screen.y <= offsetYMin || rightTopLower_Room_Screen.x >= offsetXMax || rightTopLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftBottomLower_Room_Screen.x <= offsetXMin || leftBottomLower_Room_Screen.y <= offsetYMin || leftBottomLower_Room_Screen.x >= offsetXMax || leftBottomLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftTopLower_Room_Screen.x <= offsetXMin || leftTopLower_Room_Screen.y <= offsetYMin || leftTopLower_Room_Screen.x >= offsetXMax || leftTopLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (rightBottomLower_Room_Screen.x <= offsetXMin || rightBottomLower_Room_Screen.y <= offsetYMin || rightBottomLower_Room_Screen.x >= offsetXMax || rightBottomLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;


            if (rightTop_Room_Screen.x <= offsetXMin || rightTop_Room_Screen.y <= offsetYMin || rightTop_Room_Screen.x >= offsetXMax || rightTop_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftBottom_Room_Screen.x <= offsetXMin || leftBottom_Room_Screen.y <= offsetYMin || leftBottom_Room_Screen.x >= offsetXMax || leftBottom_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftTop_Room_Screen.x <= offsetXMin || leftTop_Room_Screen.y <= offsetYMin || leftTop_Room_Screen.x >= offsetXMax || leftTop_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (rightBottom_Room_Screen.x <= offsetXMin || rightBottom_Room_Screen.y <= offsetYMin || rightBottom_Room_Screen.x >= offsetXMax || rightBottom_Room_Screen.y >= offsetYMax)
                isIncluded = false;

            if (rightTopLower_Room_Screen.x <= offsetXMin || rightTopLower_Room_Screen.y <= offsetYMin || rightTopLower_Room_Screen.x >= offsetXMax || rightTopLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftBottomLower_Room_Screen.x <= offsetXMin || leftBottomLower_Room_Screen.y <= offsetYMin || leftBottomLower_Room_Screen.x >= offsetXMax || leftBottomLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftTopLower_Room_Screen.x <= offsetXMin || leftTopLower_Room_Screen.y <= offsetYMin || leftTopLower_Room_Screen.x >= offsetXMax || leftTopLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (rightBottomLower_Room_Screen.x <= offsetXMin || rightBottomLower_Room_Screen.y <= offsetYMin || rightBottomLower_Room_Screen.x >= offsetXMax || rightBottomLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;

            if (isIncluded == true)
                break;
        }
        cameraOrbit_top_Room_Eye.x = newMainCam.transform.position.x;
        cameraOrbit_top_Room_Eye.y = newMainCam.transform.position.y;
        cameraOrbit_top_Room_Eye.z = newMainCam.transform.position.z;

        // Room_Eye의 아래쪽 점 배정
        cameraOrbit_bottom_Room_Eye.x = cameraOrbit_top_Room_Eye.x;
        cameraOrbit_bottom_Room_Eye.y = cameraOrbit_top_Room_Eye.y;
        cameraOrbit_bottom_Room_Eye.z = cameraOrbit_top_Room_Eye.z - ((cameraOrbit_top_Room_Eye.z - centerPos_Room.z) * 2);
        ///////////////////////////////////////////////////////////////////////////////////////////
        // Room_Eye의 오른쪽 점 배정
        tempVec = new Vector3();
        tempVec.x = right_Room_Eye.x - centerPos_Room.x;
        tempVec.z = 0;
        tempVec.y = 0;
        tempVec.Normalize();

        // offset
        offsetX = newMainCam.pixelWidth / 6.0f;
        offsetXMin = offsetX;
        offsetYMin = offsetX * newMainCam.pixelHeight / (float)newMainCam.pixelWidth;
        offsetXMax = (float)(newMainCam.pixelWidth - offsetXMin);
        offsetYMax = (float)(newMainCam.pixelHeight - offsetYMin);

        for (float i = 0; i < 500; i++)
        {
            bool isIncluded = true;

            newMainCam.transform.position = centerPos_Room + (i * tempVec);
            newMainCam.transform.LookAt(centerPos_Room);

            Vector3 rightTop_Room_Screen = newMainCam.WorldToScreenPoint(rightTop_Room);
            Vector3 leftBottom_Room_Screen = newMainCam.WorldToScreenPoint(leftBottom_Room);
            Vector3 leftTop_Room_Screen = newMainCam.WorldToScreenPoint(leftTop_Room);
            Vector3 rightBottom_Room_Screen = newMainCam.WorldToScreenPoint(rightBottom_Room);

            Vector3 rightTopLower_Room_Screen = newMainCam.WorldToScreenPoint(rightTopLower_Room);
            Vector3 leftBottomLower_Room_Screen = newMainCam.WorldToScreenPoint(leftBottomLower_Room);
            Vector3 leftTopLower_Room_Screen = newMainCam.WorldToScreenPoint(leftTopLower_Room);
            Vector3 rightBottomLower_Room_Screen = newMainCam.WorldToScreenPoint(rightBottomLower_Room);

            if (rightTop_Room_Screen.x <= offsetXMin || rightTop_Room_Screen.y <= offsetYMin || rightTop_Room_Screen.x >= offsetXMax || rightTop_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftBottom_Room_Screen.x <= offsetXMin || leftBottom_Room_Screen.y <= offsetYMin || leftBottom_Room_Screen.x >= offsetXMax || leftBottom_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftTop_Room_Screen.x <= offsetXMin || leftTop_Room_Screen.y <= offsetYMin || leftTop_Room_Screen.x >= offsetXMax || leftTop_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (rightBottom_Room_Screen.x <= offsetXMin || rightBottom_Room_Screen.y <= offsetYMin || rightBottom_Room_Screen.x >= offsetXMax || rightBottom_Room_Screen.y >= offsetYMax)
                isIncluded = false;

            if (rightTopLower_Room_Screen.x <= offsetXMin || rightTopLower_Room_Screen.y <= offsetYMin || rightTopLower_Room_Screen.x >= offsetXMax || rightTopLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftBottomLower_Room_Screen.x <= offsetXMin || leftBottomLower_Room_Screen.y <= offsetYMin || leftBottomLower_Room_Screen.x >= offsetXMax || leftBottomLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftTopLower_Room_Screen.x <= offsetXMin || leftTopLower_Room_Screen.y <= offsetYMin || leftTopLower_Room_Screen.x >= offsetXMax || leftTopLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (rightBottomLower_Room_Screen.x <= offsetXMin || rightBottomLower_Room_Screen.y <= offsetYMin || rightBottomLower_Room_Screen.x >= offsetXMax || rightBottomLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;


            if (rightTop_Room_Screen.x <= offsetXMin || rightTop_Room_Screen.y <= offsetYMin || rightTop_Room_Screen.x >= offsetXMax || rightTop_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftBottom_Room_Screen.x <= offsetXMin || leftBottom_Room_Screen.y <= offsetYMin || leftBottom_Room_Screen.x >= offsetXMax || leftBottom_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftTop_Room_Screen.x <= offsetXMin || leftTop_Room_Screen.y <= offsetYMin || leftTop_Room_Screen.x >= offsetXMax || leftTop_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (rightBottom_Room_Screen.x <= offsetXMin || rightBottom_Room_Screen.y <= offsetYMin || rightBottom_Room_Screen.x >= offsetXMax || rightBottom_Room_Screen.y >= offsetYMax)
                isIncluded = false;

            if (rightTopLower_Room_Screen.x <= offsetXMin || rightTopLower_Room_Screen.y <= offsetYMin || rightTopLower_Room_Screen.x >= offsetXMax || rightTopLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftBottomLower_Room_Screen.x <= offsetXMin || leftBottomLower_Room_Screen.y <= offsetYMin || leftBottomLower_Room_Screen.x >= offsetXMax || leftBottomLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (leftTopLower_Room_Screen.x <= offsetXMin || leftTopLower_Room_Screen.y <= offsetYMin || leftTopLower_Room_Screen.x >= offsetXMax || leftTopLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;
            if (rightBottomLower_Room_Screen.x <= offsetXMin || rightBottomLower_Room_Screen.y <= offsetYMin || rightBottomLower_Room_Screen.x >= offsetXMax || rightBottomLower_Room_Screen.y >= offsetYMax)
                isIncluded = false;

            if (isIncluded == true)
                break;
        }

        // Room_Eye의 원궤도의 오른쪽 점좌표 배정
        cameraOrbit_right_Room_Eye.x = newMainCam.transform.position.x;
        cameraOrbit_right_Room_Eye.y = newMainCam.transform.position.y;
        cameraOrbit_right_Room_Eye.z = newMainCam.transform.position.z;

        // Room_Eye의 원궤도의 왼쪽 점좌표 배정
        cameraOrbit_left_Room_Eye.x = cameraOrbit_right_Room_Eye.x - ((cameraOrbit_right_Room_Eye.x - centerPos_Room.x) * 2);
        cameraOrbit_left_Room_Eye.y = cameraOrbit_right_Room_Eye.y;
        cameraOrbit_left_Room_Eye.z = cameraOrbit_right_Room_Eye.z;

        // Room_Eye의 원궤도의 중점 위치 배정
        cameraOrbit_origin_Room_Eye = centerPos_Room;

        // Room_Eye의 원궤도의 회전축 점 배정
        cameraOrbit_center_Room_Eye = centerPos_Room;

        // Room_Eye의 원궤도의 중앙 점 배정
        cameraOrbit_lookAtPoint_Room_Eye = centerPos_Room;

        ///////////////////////////////////////////////////////////////////////////////////////////
        // Room_Eye의 원궤도의 위쪽 점 배정
        max_Y_Room_Eye = cameraOrbit_origin_Room_Eye.y + (maxPos_Room.y - minPos_Room.y) * 0.1f;

        // Room_Eye의 원궤도의 아래쪽 점 배정
        min_Y_Room_Eye = cameraOrbit_origin_Room_Eye.y; // 카메라의 빌트인 Y값으로 해야함을 잘 참고!

        // Room_Eye의 원궤도 반지름 배정
        cameraOrbit_r_Room_Eye = (cameraOrbit_top_Room_Eye - cameraOrbit_origin_Room_Eye).magnitude;

        // Room_Eye의 타원궤도의 반대각 배정
        cameraOrbit_R_Room_Eye = (Mathf.Sqrt(cameraOrbit_a_Room_Eye * cameraOrbit_a_Room_Eye + cameraOrbit_b_Room_Eye * cameraOrbit_b_Room_Eye)) / 2.0f;

        // 배율 : Room_Eye의 장축 방향으로 계산
        // min zoom -> 카메라와 방 경계 사이 거리의 절반 + 장축의 절반
        // max zoom -> 카메라와 방 경계 사이 거리의 1.5배 + 장축의 절반
        if (cameraOrbit_a_Room_Eye >= cameraOrbit_b_Room_Eye)
        {
            min_Zoom_Room_Eye = (cameraOrbit_right_Room_Eye.x - right_Room_Eye.x) / 2.0f + cameraOrbit_a_Room_Eye / 2.0f;
            max_Zoom_Room_Eye = (cameraOrbit_right_Room_Eye.x - right_Room_Eye.x) * 1.5f + cameraOrbit_a_Room_Eye / 2.0f;
        }
        else
        {
            min_Zoom_Room_Eye = (cameraOrbit_top_Room_Eye.z - top_Room_Eye.z) / 2.0f + cameraOrbit_b_Room_Eye / 2.0f;
            max_Zoom_Room_Eye = (cameraOrbit_top_Room_Eye.z - top_Room_Eye.z) * 1.5f + cameraOrbit_b_Room_Eye / 2.0f;
        }

        Camera.Destroy(newMainCam.gameObject);
        ///////////////////////////////////////////////////////////////////////////////////////////
        // Room_Inner
        minPos_Room = leftBottomLower_Room;
        maxPos_Room = rightTop_Room;
        centerPos_Room = (minPos_Room + maxPos_Room) / 2.0f;
        centerPos_Room.y *= 1.5f;

        left_Room_Inner.x = minPos_Room.x;
        left_Room_Inner.y = centerPos_Room.y;
        left_Room_Inner.z = centerPos_Room.z;
        right_Room_Inner.x = maxPos_Room.x;
        right_Room_Inner.y = centerPos_Room.y;
        right_Room_Inner.z = centerPos_Room.z;
        top_Room_Inner.x = centerPos_Room.x;
        top_Room_Inner.y = centerPos_Room.y;
        top_Room_Inner.z = maxPos_Room.z;
        bottom_Room_Inner.x = centerPos_Room.x;
        bottom_Room_Inner.y = centerPos_Room.y;
        bottom_Room_Inner.z = minPos_Room.z;

        // A와 B의 길이 배정
        cameraOrbit_a_Room_Inner = right_Room_Inner.x - left_Room_Inner.x; // A라고 확정될 수 있는 것이 아니라 아래서 배정을 다시 해줌
        cameraOrbit_b_Room_Inner = top_Room_Inner.z - bottom_Room_Inner.z; // B라고 확정될 수 있는 것이 아니라 아래서 배정을 다시 해줌

        // Room_Inner의 원궤도의 중점 위치 배정
        cameraOrbit_origin_Room_Inner = centerPos_Room;

        // Room_Inner의 원궤도의 회전축 점 배정
        cameraOrbit_center_Room_Inner = centerPos_Room;

        // Room_Inner의 원궤도의 중앙 점 배정
        cameraOrbit_lookAtPoint_Room_Inner = centerPos_Room;

        if (cameraOrbit_a_Room_Inner >= cameraOrbit_b_Room_Inner)
        {
            cameraOrbit_top_Room_Inner.x = top_Room_Inner.x;
            cameraOrbit_top_Room_Inner.y = top_Room_Inner.y;
            cameraOrbit_top_Room_Inner.z = top_Room_Inner.z;

            cameraOrbit_bottom_Room_Inner.x = bottom_Room_Inner.x;
            cameraOrbit_bottom_Room_Inner.y = bottom_Room_Inner.y;
            cameraOrbit_bottom_Room_Inner.z = bottom_Room_Inner.z;

            cameraOrbit_right_Room_Inner.x = centerPos_Room.x + (cameraOrbit_a_Room_Inner / 2.0f);
            cameraOrbit_right_Room_Inner.y = centerPos_Room.y;
            cameraOrbit_right_Room_Inner.z = centerPos_Room.z;
            cameraOrbit_left_Room_Inner.x = centerPos_Room.x - (cameraOrbit_a_Room_Inner / 2.0f);
            cameraOrbit_left_Room_Inner.y = centerPos_Room.y;
            cameraOrbit_left_Room_Inner.z = centerPos_Room.z;

            // Room_Inner의 원궤도의 반지름 배정
            cameraOrbit_r_Room_Inner = (cameraOrbit_top_Room_Inner - cameraOrbit_origin_Room_Inner).magnitude;

            // Room_Inner의 타원궤도의 반대각 배정
            cameraOrbit_R_Room_Inner = (Mathf.Sqrt(cameraOrbit_a_Room_Inner * cameraOrbit_a_Room_Inner + cameraOrbit_b_Room_Inner * cameraOrbit_b_Room_Inner)) / 2.0f;
        }
        else
        {
            cameraOrbit_right_Room_Inner.x = right_Room_Inner.x;
            cameraOrbit_right_Room_Inner.y = right_Room_Inner.y;
            cameraOrbit_right_Room_Inner.z = right_Room_Inner.z;

            cameraOrbit_left_Room_Inner.x = left_Room_Inner.x;
            cameraOrbit_left_Room_Inner.y = left_Room_Inner.y;
            cameraOrbit_left_Room_Inner.z = left_Room_Inner.z;

            cameraOrbit_top_Room_Inner.x = centerPos_Room.x;
            cameraOrbit_top_Room_Inner.y = centerPos_Room.y;
            cameraOrbit_top_Room_Inner.z = centerPos_Room.z + (cameraOrbit_b_Room_Inner / 2.0f);
            cameraOrbit_bottom_Room_Inner.x = centerPos_Room.x;
            cameraOrbit_bottom_Room_Inner.y = centerPos_Room.y;
            cameraOrbit_bottom_Room_Inner.z = centerPos_Room.z - (cameraOrbit_b_Room_Inner / 2.0f);

            // Room_Inner의 원궤도의 반지름 배정
            cameraOrbit_r_Room_Inner = (cameraOrbit_right_Room_Inner - cameraOrbit_origin_Room_Inner).magnitude;

            // Room_Inner의 타원궤도의 반대각 배정
            cameraOrbit_R_Room_Inner = (Mathf.Sqrt(cameraOrbit_a_Room_Inner * cameraOrbit_a_Room_Inner + cameraOrbit_b_Room_Inner * cameraOrbit_b_Room_Inner)) / 2.0f;
        }


        // 배율 : Room_Inner의 타원궤도의 장축의 길이가 단축의 길이보다 길거나 같을 때의 배율
        if (cameraOrbit_a_Room_Inner >= cameraOrbit_b_Room_Inner)
        {
            min_Zoom_Room_Inner = 0.1f;
            max_Zoom_Room_Inner = (cameraOrbit_top_Room_Inner.z - cameraOrbit_center_Room_Inner.z);
        }
        else
        {
            min_Zoom_Room_Inner = 0.1f;
            max_Zoom_Room_Inner = (cameraOrbit_right_Room_Inner.x - cameraOrbit_center_Room_Inner.x);
        }

        Camera.Destroy(newMainCam.gameObject);
        ///////////////////////////////////////////////////////////////////////////////////////////
        // Room_Person
        minPos_Room = leftBottomLower_Room;
        maxPos_Room = rightTop_Room;
        centerPos_Room = (minPos_Room + maxPos_Room) / 2.0f;

        left_Room_Person.x = minPos_Room.x;
        left_Room_Person.y = centerPos_Room.y;
        left_Room_Person.z = centerPos_Room.z;
        right_Room_Person.x = maxPos_Room.x;
        right_Room_Person.y = centerPos_Room.y;
        right_Room_Person.z = centerPos_Room.z;
        top_Room_Person.x = centerPos_Room.x;
        top_Room_Person.y = centerPos_Room.y;
        top_Room_Person.z = maxPos_Room.z;
        bottom_Room_Person.x = centerPos_Room.x;
        bottom_Room_Person.y = centerPos_Room.y;
        bottom_Room_Person.z = minPos_Room.z;

        // Room_Person의 원궤도의 중점 위치 배정
        cameraOrbit_origin_Room_Person = centerPos_Room;

        // Room_Person의 원궤도의 회전축 점 배정
        cameraOrbit_center_Room_Person = centerPos_Room;

        // 이동 범위 경계
        max_X_Room_Person = ((right_Room_Person.x - cameraOrbit_center_Room.x) / 2.0f) + cameraOrbit_center_Room.x;
        min_X_Room_Person = ((left_Room_Person.x - cameraOrbit_center_Room.x) / 2.0f) + cameraOrbit_center_Room.x;

        max_Z_Room_Person = ((top_Room_Person.z - cameraOrbit_center_Room.z) / 2.0f) + cameraOrbit_center_Room.z;
        min_Z_Room_Person = ((bottom_Room_Person.z - cameraOrbit_center_Room.z) / 2.0f) + cameraOrbit_center_Room.z;
        
        cameraOrbit_r_Room_Person = 0;
    }
    // 전체화면을 위한 카메라 설정
    public void PanCamera_Exterior(Vector3 startPosition, Vector3 deltaPosition, float deltaTime)
    {
        if (deltaTime == 0)
            return;

        // 이전 위치의 광선 void광선 = 스크린의 이전 위치로부터 광선자취용 레이(변수)에 카메라가 포인팅하는 방향인 ScreenPointToRay()을 통해 레이를 바닥에 그린다 (이전)
        Ray void_Ray_preClick = Camera.main.ScreenPointToRay(startPosition);

        // 현재 위치의 광선
        Ray void_Ray_curPosition = Camera.main.ScreenPointToRay(startPosition + deltaPosition);

        // 평면객체/물체 생성 = new 평면(위쪽 방향벡터, 원점에서부터 평면의 수직거리)
        Plane void_Plane = new Plane(Vector3.up, -1);

        // 이전 평면위 점/벡터 저장변수
        Vector3 prePoint_onPlane = new Vector3();

        // 현재 평면위 점/벡터 저장변수
        Vector3 curPoint_onPlane = new Vector3();

        // 실수형태의 길이 저장 변수
        float enter;

        // (평면1개를 pre위치로 레이를 쳤을 때 레이가 그 평면위에 닿는다면)
        if (void_Plane.Raycast(void_Ray_preClick, out enter))
        {
            // (이전위치로부터 광선자취용 레이(변수).RAY변수형태로 GetPoint(앞에 변수로 광선의 길이를 받고 (중간의 앞에 변수로부터 닿는 점))
            prePoint_onPlane = void_Ray_preClick.GetPoint(enter);
        }

        if (void_Plane.Raycast(void_Ray_curPosition, out enter))
        {
            // (현재위치로부터 광선자취용 레이(변수).RAY변수형태로 GetPoint(앞에 변수로 광선의 길이를 받고 (중간의 앞에 변수로부터 닿는 점))
            curPoint_onPlane = void_Ray_curPosition.GetPoint(enter);
        }

        // 시점이 이전위치, 종점이 현재위치의 벡터
        Vector3 drag_line_vec = curPoint_onPlane - prePoint_onPlane;

        // 원궤도 중점과 드래그 벡터를 합한 벡터
        Vector3 target_vec = new Vector3(cameraOrbit_origin_Exterior.x + drag_line_vec.x, cameraOrbit_origin_Exterior.y + drag_line_vec.y, cameraOrbit_origin_Exterior.z + drag_line_vec.z);

        Vector2 target_vec_2D = new Vector2(target_vec.x, target_vec.z);

        // 원 함수 세팅을 위해 벡터를 평면(Y값은 무시하고 XZ평면)으로 만든 2D의 원점(벡터)
        Vector2 cameraOrbit_origin_2D = new Vector2(cameraOrbit_center_Exterior.x, cameraOrbit_center_Exterior.z);

        // 카메라 OrbitR로부터 처음 각도 배정해줘야하니깐 XZ평면 상에서 우리가 지정한 원궤도의 중점으로부터의 TargetVector(타게팅되는 벡터)
        Vector2 targetTo2PI_vec_2D = target_vec_2D - cameraOrbit_origin_2D;

        // 목표점까지의 거리의 제곱이 원궤도 반지름의 제곱 이하이면 그대로 이동
        if (targetTo2PI_vec_2D.x * targetTo2PI_vec_2D.x + targetTo2PI_vec_2D.y * targetTo2PI_vec_2D.y <= cameraOrbit_R_Exterior * cameraOrbit_R_Exterior)
        {
            // Translate이 발동되도록 카메라, 카메라 시점 배치시켜야함
            Camera.main.transform.Translate(drag_line_vec, Space.World);

            // 원궤도 중점 변경
            cameraOrbit_origin_Exterior = cameraOrbit_origin_Exterior + drag_line_vec;

            // 카메라의 시점 변경
            cameraOrbit_lookAtPoint_Exterior = cameraOrbit_lookAtPoint_Exterior + drag_line_vec;

            lastDeltaTime_Exterior = deltaTime;
            lastDeltaPosition_Exterior = deltaPosition;
        }
        else
        {
            // 내가 원하는 각도의 원을 바깥 구석에 엎어놓은 좌표
            // 원점에서 타겟벡터까지의 각을 다시 구하자 : 원궤도 중점 + 벡터로 계산
            Vector2 targetTo2PI_vec_render_2D = new Vector2(target_vec.x - cameraOrbit_center_Exterior.x, target_vec.z - cameraOrbit_center_Exterior.z);
            float targetTo2PI_vec_Angle_2D = 0.0f; // default angle
            // Vector2.Angle은 0~180도 값만 반환함(Vector2.SignedAngle이 -180~180도 값을 반환) 
            targetTo2PI_vec_Angle_2D = Vector2.Angle(Vector2.right, targetTo2PI_vec_render_2D); // origin으로부터 보는(-원점값) 벡터의 각

            if (targetTo2PI_vec_render_2D.y < 0)
                targetTo2PI_vec_Angle_2D = 360.0f - targetTo2PI_vec_Angle_2D; // 3, 4사분면이면 360도에서 빼서 목표 각도를 구함

            // Mathf.Deg2Rad : 각도를 라디안 값으로 바꾸어줌
            Vector3 d_Orbit_target_point = new Vector3(cameraOrbit_R_Exterior * 0.99f * Mathf.Cos(targetTo2PI_vec_Angle_2D * Mathf.Deg2Rad), cameraOrbit_origin_Exterior.y, cameraOrbit_R_Exterior * 0.99f * Mathf.Sin(targetTo2PI_vec_Angle_2D * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_Exterior.x, 0, cameraOrbit_center_Exterior.z);

            Vector3 d_2Orbit_switchVec = d_Orbit_target_point - cameraOrbit_origin_Exterior;

            // Translate이 발동되도록 카메라, 카메라 시점 배치시켜야함
            Camera.main.transform.Translate(d_2Orbit_switchVec, Space.World);

            // 원궤도 중점 변경
            cameraOrbit_origin_Exterior = cameraOrbit_origin_Exterior + d_2Orbit_switchVec;

            // 카메라의 시점 변경
            cameraOrbit_lookAtPoint_Exterior = cameraOrbit_lookAtPoint_Exterior + d_2Orbit_switchVec;

            lastDeltaTime_Exterior = deltaTime;
            lastDeltaPosition_Exterior = deltaPosition;
        }
    }
    ///////////////////////////////////////////////////////////
    // 전체화면에서 카메라 제어를 동심원
    public void PanCamera_Exterior_Eye(Vector3 startPosition, Vector3 deltaPosition, float deltaTime)
    {
        if (deltaTime == 0)
            return;

        // 현재 카메라의 위치좌표 기억
        Vector3 oldMainCamPos = Camera.main.transform.position;

        // 제약조건을 적용한 최종 이동 벡터
        Vector3 mustPropavationDrag = Vector3.zero;

        // 실제로 Camera를 이동시킨 벡터
        Vector3 realTimeDragVecOfEye = Vector3.zero;

        // 카메라 Y축 부분의 실제 이동
        Camera.main.transform.Translate((Camera.main.transform.up * deltaPosition.y), Space.World);
        // 카메라 X축 부분의 실제 이동
        Camera.main.transform.Translate((Camera.main.transform.right * deltaPosition.x), Space.World);

        realTimeDragVecOfEye = (Camera.main.transform.position) - (oldMainCamPos);

        // 실제 이동한 카메라 위치까지의 벡터
        Vector3 realTimeSumVecOfEye = new Vector3(cameraOrbit_origin_Exterior_Eye.x + realTimeDragVecOfEye.x, 0.0f, cameraOrbit_origin_Exterior_Eye.z + realTimeDragVecOfEye.z);

        // 원함수 세팅을 위해 벡터를 평면(Y값은 무시하고 XZ평면)으로 만든 2D의 목표점(벡터)
        Vector2 realTimeSumVecOfEye_2D = new Vector2(realTimeSumVecOfEye.x, realTimeSumVecOfEye.z);

        // 원함수 세팅을 위해 벡터를 평면(Y값은 무시하고 XZ평면)으로 만든 2D의 원점(벡터)
        Vector2 cameraOrbit_center_2D = new Vector2(cameraOrbit_center_Exterior_Eye.x, cameraOrbit_center_Exterior_Eye.z);

        // 원점으로부터 목표점까지의 벡터값
        Vector2 prevRealTimeSumVecOfEye_2D = realTimeSumVecOfEye_2D - cameraOrbit_center_2D;

        // 목표점이 원궤도 안에 있으면 XZ 이동을 그대로 적용
        if (prevRealTimeSumVecOfEye_2D.x * prevRealTimeSumVecOfEye_2D.x + prevRealTimeSumVecOfEye_2D.y * prevRealTimeSumVecOfEye_2D.y <= cameraOrbit_R_Exterior_Eye * cameraOrbit_R_Exterior_Eye)
        {
            mustPropavationDrag.x = realTimeDragVecOfEye.x;
            mustPropavationDrag.z = realTimeDragVecOfEye.z;
        }
        else
        {
            // 내가 원하는 각도의 원을 바깥 구석에 엎어놓은 좌표

            // 원점에서 타겟벡터까지의 각을 다시 구하자
            Vector2 targetTo2PI_vec_render_2D = new Vector2(realTimeSumVecOfEye.x - cameraOrbit_center_Exterior_Eye.x, realTimeSumVecOfEye.z - cameraOrbit_center_Exterior_Eye.z);

            float targetTo2PI_vec_Angle_2D = 0.0f; // default angle

            // Vector2.Angle은 0~180도 값만 반환함(Vector2.SignedAngle이 -180~180도 값을 반환) 
            targetTo2PI_vec_Angle_2D = Vector2.Angle(Vector2.right, targetTo2PI_vec_render_2D); // origin으로부터 보는(-원점값) 벡터의 각

            if (targetTo2PI_vec_render_2D.y < 0)
                targetTo2PI_vec_Angle_2D = 360.0f - targetTo2PI_vec_Angle_2D; // 3, 4사분면이면 360도에서 빼서 목표 각도를 구함

            // Mathf.Deg2Rad : 각도를 라디안 값으로 바꾸어줌
            Vector3 d_Orbit_target_point = new Vector3(cameraOrbit_R_Exterior_Eye * 0.99f * Mathf.Cos(targetTo2PI_vec_Angle_2D * Mathf.Deg2Rad), 0, cameraOrbit_R_Exterior_Eye * 0.99f * Mathf.Sin(targetTo2PI_vec_Angle_2D * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_Exterior_Eye.x, 0, cameraOrbit_center_Exterior_Eye.z);

            mustPropavationDrag = d_Orbit_target_point - cameraOrbit_origin_Exterior_Eye;
        }

        // 상하 각도에 대한 제약조건
        if (cameraOrbit_origin_Exterior_Eye.y + realTimeDragVecOfEye.y > max_Y_Exterior_Eye)
        {
            // 최대 한계값을 벗어나지 못하게 y값 세팅
            mustPropavationDrag.y = max_Y_Exterior_Eye - cameraOrbit_origin_Exterior_Eye.y;
        }
        else if (cameraOrbit_origin_Exterior_Eye.y + realTimeDragVecOfEye.y < min_Y_Exterior_Eye)
        {
            // 최소 한계값을 벗어나지 못하게 y값 세팅
            mustPropavationDrag.y = min_Y_Exterior_Eye - cameraOrbit_origin_Exterior_Eye.y;
        }
        else
        {
            // 제약에 안걸리면 그대로 y값 세팅
            mustPropavationDrag.y = realTimeDragVecOfEye.y;
        }

        // 원상복귀 후 제약조건을 적용한 벡터만큼 실제 카메라 이동
        Camera.main.transform.position = oldMainCamPos;
        Camera.main.transform.Translate(mustPropavationDrag, Space.World);

        // 원궤도 중점 변화
        cameraOrbit_origin_Exterior_Eye = cameraOrbit_origin_Exterior_Eye + mustPropavationDrag;

        // 카메라의 시점 변화
        cameraOrbit_lookAtPoint_Exterior_Eye = cameraOrbit_lookAtPoint_Exterior_Eye + mustPropavationDrag;

        lastDeltaTime_Exterior_Eye = deltaTime;
        lastDeltaPosition_Exterior_Eye = deltaPosition;
    }
}
