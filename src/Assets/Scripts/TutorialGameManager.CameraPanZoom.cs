/*
 * Moves the main camera for several view modes: drags pan it, releasing a drag hands it a
 * Rigidbody velocity, and zoom deltas raise or lower it or dolly it. Most pans project the drag's
 * start and end screen points onto the horizontal plane y = 1. The camera then moves by the ground
 * offset between them, and the per-mode orbit origin and look-at point shift with it, clamped to a
 * circle or box. The house, room and top-down pans store the drag's screen delta and interval in
 * lastDelta fields, which the matching PanCameraEnd method reads to compute the release velocity.
 * Zoom methods change the orbit origin's height within bounds, rederive the orbit radius from
 * cameraAngle, and re-place and re-aim the camera. The house and room zooms can instead switch to
 * another view when pushed past their top bound.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

public partial class TutorialGameManager : MonoBehaviour
{
    //---------------------------------------------------------------------
    /// <summary>
    /// 房屋内部左右平移相机（以地面为平面），使用物理速度模拟，传入参数为这次拖动开始位置，拖动向量，时间间隔
    /// </summary>
    public void PanCamera_House(Vector3 startPosition, Vector3 deltaPosition, float deltaTime)
    {
        // A zero interval returns before any state changes, so this call never stores a zero
        // interval for PanCameraEnd_House to divide by.
        if (deltaTime == 0)
        {
            return;
        }

        Ray ray_start = Camera.main.ScreenPointToRay(startPosition);
        Ray ray_target = Camera.main.ScreenPointToRay(startPosition + deltaPosition);
        // Unity's Plane(normal, d) holds the points where dot(normal, p) + d = 0, so this is the
        // horizontal plane y = 1. Projecting both screen points onto it turns the drag into a
        // world-space ground offset.
        Plane plane = new Plane(Vector3.up, -1 * 1f);
        Vector3 pos_start = new Vector3();
        Vector3 pos_target = new Vector3();
        float enter;
        // If a ray misses the plane because it is parallel to it or points away from it, that
        // point keeps the zero vector, and the offset is then measured from or to the world
        // origin.
        if (plane.Raycast(ray_start, out enter))
        {
            pos_start = ray_start.GetPoint(enter);
        }
        if (plane.Raycast(ray_target, out enter))
        {
            pos_target = ray_target.GetPoint(enter);
        }
        // Both hit points lie at y = 1, so deltaVec has no vertical part whenever both rays hit;
        // the camera later moves by this same vector.
        Vector3 deltaVec = pos_target - pos_start;

        //判断是否出界

        Vector3 target_origin = new Vector3(cameraOrbit_origin_House.x + deltaVec.x, cameraOrbit_origin_House.y + deltaVec.y, cameraOrbit_origin_House.z + deltaVec.z);
        // The bound test uses the XZ plane only. The proposed orbit origin is accepted if its
        // squared distance from cameraOrbit_center_House is at most cameraOrbit_R_House squared,
        // which avoids a square root.
        Vector2 target_origin_2 = new Vector2(target_origin.x, target_origin.z);
        Vector2 r_origin_2 = new Vector2(cameraOrbit_center_House.x, cameraOrbit_center_House.z);
        Vector2 isOut_vec = target_origin_2 - r_origin_2;
        if (isOut_vec.x * isOut_vec.x + isOut_vec.y * isOut_vec.y <= cameraOrbit_R_House * cameraOrbit_R_House)
        {//没有出界

            // The camera, orbit origin and look-at point shift together, so zoom calls that
            // rebuild the camera from these fields start from where it actually is; the drag's
            // screen delta and interval are kept for PanCameraEnd_House.
            Camera.main.transform.Translate(deltaVec, Space.World);
            cameraOrbit_origin_House += deltaVec;
            cameraOrbit_lookAtPoint_House += deltaVec;
            lastDeltaTime_House = deltaTime;
            lastDeltaPosition_House = deltaPosition;
        }
        else
        {//出界了

            // 求出 目标点的方位角
            Vector2 vecAngle = new Vector2(target_origin.x - cameraOrbit_center_House.x, target_origin.z - cameraOrbit_center_House.z);
            float angle = 0;
            // Vector2.Angle gives an unsigned 0 to 180 degrees, so a negative z offset is mirrored
            // to 360 minus the angle to get a full bearing. Example: centre (0,0), R 10 and target
            // (12, -5) give 22.6 degrees, mirrored to 337.4, so the origin is placed at about
            // (9.14, -3.81).
            angle = Vector2.Angle(Vector2.right, vecAngle);
            if (vecAngle.y < 0)
            {
                angle = 360 - angle;
            }

            // 求出改进后的目标点，他的范围限定在房屋内
            Vector3 newTarget_origin = new Vector3(
                cameraOrbit_R_House * 0.99f * Mathf.Cos(angle * Mathf.Deg2Rad),
                cameraOrbit_origin_House.y,
                cameraOrbit_R_House * 0.99f * Mathf.Sin(angle * Mathf.Deg2Rad)
                ) + new Vector3(cameraOrbit_center_House.x, 0, cameraOrbit_center_House.z);

            //平移的向量
            Vector3 newdeltaVec = newTarget_origin - cameraOrbit_origin_House;

            // The replacement point sits at 0.99 of the radius, just inside the circle, so the
            // next drag starts within bounds. Its y equals the current origin y, so this move has
            // no vertical part, and it replaces the whole drag rather than shortening it along its
            // own direction.
            Camera.main.transform.Translate(newdeltaVec, Space.World);
            cameraOrbit_origin_House += newdeltaVec;
            cameraOrbit_lookAtPoint_House += newdeltaVec;
            lastDeltaTime_House = deltaTime;
            lastDeltaPosition_House = deltaPosition;
        }
        return;
    }

    /// <summary>
    /// The same ground-plane pan as PanCamera_House, using the _Room orbit fields and radius and
    /// storing the drag step for PanCameraEnd_Room.
    /// </summary>
    public void PanCamera_Room(Vector3 startPosition, Vector3 deltaPosition, float deltaTime)
    {
        if (deltaTime == 0)
        {
            return;
        }

        Ray ray_start = Camera.main.ScreenPointToRay(startPosition);
        Ray ray_target = Camera.main.ScreenPointToRay(startPosition + deltaPosition);
        Plane plane = new Plane(Vector3.up, -1 * 1f);
        Vector3 pos_start = new Vector3();
        Vector3 pos_target = new Vector3();
        float enter;
        if (plane.Raycast(ray_start, out enter))
        {
            pos_start = ray_start.GetPoint(enter);
        }
        if (plane.Raycast(ray_target, out enter))
        {
            pos_target = ray_target.GetPoint(enter);
        }
        Vector3 deltaVec = pos_target - pos_start;

        //判断是否出界

        Vector3 target_origin = new Vector3(cameraOrbit_origin_Room.x + deltaVec.x, cameraOrbit_origin_Room.y + deltaVec.y, cameraOrbit_origin_Room.z + deltaVec.z);
        Vector2 target_origin_2 = new Vector2(target_origin.x, target_origin.z);
        Vector2 r_origin_2 = new Vector2(cameraOrbit_center_Room.x, cameraOrbit_center_Room.z);
        Vector2 isOut_vec = target_origin_2 - r_origin_2;
        // This is an inside-or-on-circle test in XZ against cameraOrbit_R_Room; a target outside
        // it is put back on the circle at 0.99 of the radius along the same bearing.
        if (isOut_vec.x * isOut_vec.x + isOut_vec.y * isOut_vec.y <= cameraOrbit_R_Room * cameraOrbit_R_Room)
        {//没有出界

            Camera.main.transform.Translate(deltaVec, Space.World);
            cameraOrbit_origin_Room += deltaVec;
            cameraOrbit_lookAtPoint_Room += deltaVec;
            lastDeltaTime_Room = deltaTime;
            lastDeltaPosition_Room = deltaPosition;
        }
        else
        {//出界了

            // 求出 目标点的方位角
            Vector2 vecAngle = new Vector2(target_origin.x - cameraOrbit_center_Room.x, target_origin.z - cameraOrbit_center_Room.z);
            float angle = 0;
            angle = Vector2.Angle(Vector2.right, vecAngle);
            if (vecAngle.y < 0)
            {
                angle = 360 - angle;
            }

            // 求出改进后的目标点，他的范围限定在房屋内
            Vector3 newTarget_origin = new Vector3(
                cameraOrbit_R_Room * 0.99f * Mathf.Cos(angle * Mathf.Deg2Rad),
                cameraOrbit_origin_Room.y,
                cameraOrbit_R_Room * 0.99f * Mathf.Sin(angle * Mathf.Deg2Rad)
                ) + new Vector3(cameraOrbit_center_Room.x, 0, cameraOrbit_center_Room.z);

            //平移的向量
            Vector3 newdeltaVec = newTarget_origin - cameraOrbit_origin_Room;

            Camera.main.transform.Translate(newdeltaVec, Space.World);
            cameraOrbit_origin_Room += newdeltaVec;
            cameraOrbit_lookAtPoint_Room += newdeltaVec;
            lastDeltaTime_Room = deltaTime;
            lastDeltaPosition_Room = deltaPosition;
        }
    }

    /// <summary>
    /// Moves the camera sideways along its own right axis by the drag's screen x, taken directly as
    /// a world distance; the screen y and startPosition are not read.
    /// </summary>
    public void PanCamera_Room_Eye(Vector3 startPosition, Vector3 deltaPosition, float deltaTime)
    {
        if (deltaTime == 0)
        {
            return;
        }
        Vector3 former = Camera.main.transform.position;
        // 变换后摄像机的位置
        Vector3 modified = Vector3.zero;
        // 移动的偏移量
        Vector3 deltaOffset = Vector3.zero;

        // The camera is moved first only to measure the actual world offset; it is put back at
        // former before the clamped offset is applied.
        Camera.main.transform.Translate(Camera.main.transform.right * deltaPosition.x, Space.World);

        deltaOffset = Camera.main.transform.position - former;
        // 尝试去掉 y 分量
        Vector3 target_origin = new Vector3(cameraOrbit_origin_Room_Eye.x + deltaOffset.x, 0, cameraOrbit_origin_Room_Eye.z + deltaOffset.z);
        Vector2 target_origin_2 = new Vector2(target_origin.x, target_origin.z);
        Vector2 r_origin_2 = new Vector2(cameraOrbit_center_Room_Eye.x, cameraOrbit_center_Room_Eye.z);
        Vector2 isOut_vec = target_origin_2 - r_origin_2;
        // 先判断水平方向
        bool isOutHorizonal = (isOut_vec.x * isOut_vec.x + isOut_vec.y * isOut_vec.y <= cameraOrbit_R_Room_Eye * cameraOrbit_R_Room_Eye);
        if (isOutHorizonal)
        {// 没有超出水平边界
            modified.x = deltaOffset.x;
            modified.z = deltaOffset.z;
        }
        else
        {
            // 求出 目标点的方位角
            Vector2 vecAngle = new Vector2(target_origin.x - cameraOrbit_center_Room_Eye.x, target_origin.z - cameraOrbit_center_Room_Eye.z);
            float angle = 0;
            angle = Vector2.Angle(Vector2.right, vecAngle);
            if (vecAngle.y < 0)
            {
                angle = 360 - angle;
            }

            // 求出改进后的目标点，他的范围限定在房屋内
            Vector3 newTarget_origin = new Vector3(
                cameraOrbit_R_Room_Eye * 0.99f * Mathf.Cos(angle * Mathf.Deg2Rad),
                0,
                cameraOrbit_R_Room_Eye * 0.99f * Mathf.Sin(angle * Mathf.Deg2Rad)
                ) + new Vector3(cameraOrbit_center_Room_Eye.x, 0, cameraOrbit_center_Room_Eye.z);

            //平移的向量
            modified = newTarget_origin - cameraOrbit_origin_Room_Eye;
        }

        // The vertical part is clamped on its own to [min_Y_Room_Eye, max_Y_Room_Eye] and always
        // overwrites modified.y, including the value left by the circle branch, whose points are
        // built at y 0. Example: origin y 2.8, max 3 and offset y 0.5 give modified.y 0.2.
        if (cameraOrbit_origin_Room_Eye.y + deltaOffset.y > max_Y_Room_Eye)
        {
            modified.y = max_Y_Room_Eye - cameraOrbit_origin_Room_Eye.y;
        }
        else if (cameraOrbit_origin_Room_Eye.y + deltaOffset.y < min_Y_Room_Eye)
        {
            modified.y = min_Y_Room_Eye - cameraOrbit_origin_Room_Eye.y;
        }
        else
        {
            modified.y = deltaOffset.y;
        }

        // 让前面的改变恢复
        Camera.main.transform.position = former;
        // 将改变应用于相机，并修正理论点
        Camera.main.transform.Translate(modified, Space.World);
        // The orbit origin and look-at point take the same final offset as the camera; only the
        // interval is stored for this mode, and no screen delta is kept.
        cameraOrbit_origin_Room_Eye += modified;
        cameraOrbit_lookAtPoint_Room_Eye += modified;
        lastDeltaTime_Room_Eye = deltaTime;
    }

    public void PanCamera_Room_Inner(Vector3 startPosition, Vector3 deltaPosition, float deltaTime) { }

    /// <summary>
    /// A walk-style move: the drag's screen x and y become local x and z, meaning sideways and
    /// forward in the camera's own space. The resulting world x and z are then clamped to the box,
    /// and world y is left as the translation made it.
    /// </summary>
    public void PanCamera_Room_Person(Vector3 startPosition, Vector3 deltaPosition, float deltaTime)
    {
        if (deltaTime == 0)
        {
            return;
        }
        Vector3 trans = new Vector3(deltaPosition.x, 0, deltaPosition.y);
        Camera.main.transform.Translate(trans, Space.Self);
        // Clamping reads the already-moved position and writes the corrected copy back, so a move
        // past an edge stops at the edge instead of being refused. Example: x 9.5 with
        // max_X_Room_Person 9 ends at 9.
        Vector3 camTargetPos = Camera.main.transform.position;
        //超出边界时的状态
        if (Camera.main.transform.position.x > max_X_Room_Person)
        {
            camTargetPos.x = max_X_Room_Person;
        }
        if (Camera.main.transform.position.x < min_X_Room_Person)
        {
            camTargetPos.x = min_X_Room_Person;
        }
        if (Camera.main.transform.position.z > max_Z_Room_Person)
        {
            camTargetPos.z = max_Z_Room_Person;
        }
        if (Camera.main.transform.position.z < min_Z_Room_Person)
        {
            camTargetPos.z = min_Z_Room_Person;
        }
        Camera.main.transform.position = camTargetPos;
    }


    //---------------------------------------------------------------------
    /// <summary>
    /// 房屋鸟瞰时左右平移相机（以地面为平面），使用物理速度模拟，传入参数为这次拖动开始位置，拖动向量，时间间隔
    /// </summary>
    public void PanCamera_House_TopDown(Vector3 startPosition, Vector3 deltaPosition, float deltaTime)
    {
        if (deltaTime == 0)
        {
            return;
        }

        Ray ray_start = Camera.main.ScreenPointToRay(startPosition);
        Ray ray_target = Camera.main.ScreenPointToRay(startPosition + deltaPosition);
        Plane plane = new Plane(Vector3.up, -1 * 1f);
        Vector3 pos_start = new Vector3();
        Vector3 pos_target = new Vector3();
        float enter;
        if (plane.Raycast(ray_start, out enter))
        {
            pos_start = ray_start.GetPoint(enter);
        }
        if (plane.Raycast(ray_target, out enter))
        {
            pos_target = ray_target.GetPoint(enter);
        }
        Vector3 deltaVec = pos_target - pos_start;

        //判断是否出界
        Vector3 target_origin = new Vector3(Camera.main.transform.position.x + deltaVec.x, Camera.main.transform.position.y + deltaVec.y, Camera.main.transform.position.z + deltaVec.z);

        // Bounds are tested per axis against the camera's own position rather than an orbit
        // origin. Each axis of the offset is cut so the camera lands exactly on the box face.
        // Example: camera x 8, max 10 and deltaVec.x 3 give a target of 11 and a trimmed
        // deltaVec.x of 2.
        if (target_origin.x < min_X_House_TopDown)
        {
            deltaVec.x = min_X_House_TopDown - Camera.main.transform.position.x;
        }
        else if (target_origin.x > max_X_House_TopDown)
        {
            deltaVec.x = max_X_House_TopDown - Camera.main.transform.position.x;
        }
        if (target_origin.y < min_Y_House_TopDown)
        {
            deltaVec.y = min_Y_House_TopDown - Camera.main.transform.position.y;
        }
        else if (target_origin.y > max_Y_House_TopDown)
        {
            deltaVec.y = max_Y_House_TopDown - Camera.main.transform.position.y;
        }
        if (target_origin.z < min_Z_House_TopDown)
        {
            deltaVec.z = min_Z_House_TopDown - Camera.main.transform.position.z;
        }
        else if (target_origin.z > max_Z_House_TopDown)
        {
            deltaVec.z = max_Z_House_TopDown - Camera.main.transform.position.z;
        }
        // Only the camera moves; no orbit fields are updated for this mode. The screen delta and
        // interval are kept for PanCameraEnd_House_TopDown.
        Camera.main.transform.Translate(deltaVec, Space.World);
        lastDeltaTime_House_TopDown = deltaTime;
        lastDeltaPosition_House_TopDown = deltaPosition;

        return;
    }

    //--------------------------------------------
    /// <summary>
    /// 戏台外部左右平移相机，使用物理速度模拟
    /// </summary>
    public void PanCameraEnd_Exterior(Vector2 startPosition)
    {
        // Re-projects the last stored drag step from the release point onto plane y = 1 and
        // divides the ground offset by that step's interval. A 0.5 unit offset over 0.02 s gives
        // 25 units per second, and the zero check avoids that division.
        if (lastDeltaTime_Exterior == 0)
            return;
        Ray ray_start = Camera.main.ScreenPointToRay(startPosition);
        Ray ray_target = Camera.main.ScreenPointToRay(startPosition + lastDeltaPosition_Exterior);
        Plane plane = new Plane(Vector3.up, -1 * 1f);
        Vector3 pos_start = new Vector3();
        Vector3 pos_target = new Vector3();
        float enter;
        if (plane.Raycast(ray_start, out enter))
        {
            pos_start = ray_start.GetPoint(enter);
        }
        if (plane.Raycast(ray_target, out enter))
        {
            pos_target = ray_target.GetPoint(enter);
        }

        Vector3 deltaVec = pos_target - pos_start;
        Vector3 vel = deltaVec / lastDeltaTime_Exterior;
        // The camera needs a Rigidbody: GetComponent returns null otherwise and setting velocity
        // throws. Physics then carries the camera on after release, and no bound is checked here.
        Camera.main.gameObject.GetComponent<Rigidbody>().velocity = vel;
    }

    public void PanCameraEnd_Exterior_Eye(Vector2 startPosition)
    {
        if (lastDeltaTime_Exterior_Eye == 0)
            return;
        // 只保留水平方向
        lastDeltaPosition_Exterior_Eye.y = 0;

        Vector3 former = Camera.main.transform.position;
        // 移动的偏移量
        Vector3 deltaOffset = Vector3.zero;

        // The release offset is measured the same way as in the eye pan: move along the right
        // axis, take the world offset, divide it by the stored interval, then restore the position
        // so only the velocity moves the camera.
        Camera.main.transform.Translate(Camera.main.transform.right * lastDeltaPosition_Exterior_Eye.x, Space.World);
        deltaOffset = Camera.main.transform.position - former;

        Vector3 vel = deltaOffset / lastDeltaTime_Exterior_Eye;
        // 让前面的改变恢复
        Camera.main.transform.position = former;
        // 将改变应用于相机
        Camera.main.gameObject.GetComponent<Rigidbody>().velocity = vel;
    }

    //------------------------------------------------
    /// <summary>
    /// 房屋内部外部平移镜头
    /// </summary>
    public void PanCameraEnd_House(Vector2 startPosition)
    {
        if (lastDeltaTime_House == 0)
            return;
        // The same release step as PanCameraEnd_Exterior, fed by the drag step that
        // PanCamera_House stored; the resulting velocity is not held to the house circle.
        Ray ray_start = Camera.main.ScreenPointToRay(startPosition);
        Ray ray_target = Camera.main.ScreenPointToRay(startPosition + lastDeltaPosition_House);
        Plane plane = new Plane(Vector3.up, -1 * 1f);
        Vector3 pos_start = new Vector3();
        Vector3 pos_target = new Vector3();
        float enter;
        if (plane.Raycast(ray_start, out enter))
        {
            pos_start = ray_start.GetPoint(enter);
        }
        if (plane.Raycast(ray_target, out enter))
        {
            pos_target = ray_target.GetPoint(enter);
        }

        Vector3 deltaVec = pos_target - pos_start;
        Vector3 vel = deltaVec / lastDeltaTime_House;

        Camera.main.gameObject.GetComponent<Rigidbody>().velocity = vel;
    }

    public void PanCameraEnd_Room(Vector2 startPosition)
    {
        if (lastDeltaTime_Room == 0)
            return;
        // Uses the drag step that PanCamera_Room stored, re-projected from the release point.
        Ray ray_start = Camera.main.ScreenPointToRay(startPosition);
        Ray ray_target = Camera.main.ScreenPointToRay(startPosition + lastDeltaPosition_Room);
        Plane plane = new Plane(Vector3.up, -1 * 1f);
        Vector3 pos_start = new Vector3();
        Vector3 pos_target = new Vector3();
        float enter;
        if (plane.Raycast(ray_start, out enter))
        {
            pos_start = ray_start.GetPoint(enter);
        }
        if (plane.Raycast(ray_target, out enter))
        {
            pos_target = ray_target.GetPoint(enter);
        }

        Vector3 deltaVec = pos_target - pos_start;
        Vector3 vel = deltaVec / lastDeltaTime_Room;

        Camera.main.gameObject.GetComponent<Rigidbody>().velocity = vel;
    }

    public void PanCameraEnd_Room_Eye(Vector2 startPosition)
    {
        if (lastDeltaTime_Room_Eye == 0)
            return;
    }

    public void PanCameraEnd_Room_Inner(Vector2 startPosition) { }

    public void PanCameraEnd_Room_Person(Vector2 startPosition) { }

    public void PanCameraEnd_House_TopDown(Vector2 startPosition)
    {
        if (lastDeltaTime_House_TopDown == 0)
            return;
        // Uses the step that PanCamera_House_TopDown stored; the velocity is not limited by the
        // top-down box.
        Ray ray_start = Camera.main.ScreenPointToRay(startPosition);
        Ray ray_target = Camera.main.ScreenPointToRay(startPosition + lastDeltaPosition_House_TopDown);
        Plane plane = new Plane(Vector3.up, -1 * 1f);
        Vector3 pos_start = new Vector3();
        Vector3 pos_target = new Vector3();
        float enter;
        if (plane.Raycast(ray_start, out enter))
        {
            pos_start = ray_start.GetPoint(enter);
        }
        if (plane.Raycast(ray_target, out enter))
        {
            pos_target = ray_target.GetPoint(enter);
        }

        Vector3 deltaVec = pos_target - pos_start;
        Vector3 vel = deltaVec / lastDeltaTime_House_TopDown;

        Camera.main.gameObject.GetComponent<Rigidbody>().velocity = vel;
    }

    //-------------------------------------------------

    public void ZoomCamera_Exterior(float deltaY)
    {
        // Zooming changes the orbit origin's height. If the height is already outside
        // [min_Y_Exterior, max_Y_Exterior] the call does nothing; otherwise the step is trimmed so
        // the height lands exactly on a bound. Example: y 8, max 10 and deltaY 3 give deltaY_new 2
        // and y 10.
        if (cameraOrbit_origin_Exterior.y < min_Y_Exterior || cameraOrbit_origin_Exterior.y > max_Y_Exterior)
        {
            return;
        }
        if (cameraOrbit_origin_Exterior.y + deltaY < min_Y_Exterior)
        {
            //已超出边界，将其拉回
            float deltaY_new = min_Y_Exterior - cameraOrbit_origin_Exterior.y;
            cameraOrbit_origin_Exterior.y += deltaY_new;
            cameraOrbit_c_Exterior += deltaY_new;
            // cameraOrbit_c_Exterior follows the height change, and the radius is rederived as c /
            // tan(cameraAngle); a cameraAngle of 0 makes the tangent 0. Example: cameraAngle 45
            // and c 5 give r 5.
            cameraOrbit_r_Exterior = cameraOrbit_c_Exterior / Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
            Camera.main.transform.position = GetCameraOrbitPosition_Exterior(lastCameraAngel_Exterior);

            // r * tan(cameraAngle) equals c, so the camera looks at the point c below the orbit
            // origin; its position is rebuilt from lastCameraAngel_Exterior and the updated
            // fields.
            Camera.main.transform.LookAt(cameraOrbit_origin_Exterior - new Vector3(0, cameraOrbit_r_Exterior * Mathf.Tan(cameraAngle * Mathf.Deg2Rad), 0));
        }
        else if (cameraOrbit_origin_Exterior.y + deltaY > max_Y_Exterior)
        {
            //已超出边界，将其拉回
            float deltaY_new = max_Y_Exterior - cameraOrbit_origin_Exterior.y;
            cameraOrbit_origin_Exterior.y += deltaY_new;
            cameraOrbit_c_Exterior += deltaY_new;
            cameraOrbit_r_Exterior = cameraOrbit_c_Exterior / Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
            Camera.main.transform.position = GetCameraOrbitPosition_Exterior(lastCameraAngel_Exterior);

            Camera.main.transform.LookAt(cameraOrbit_origin_Exterior - new Vector3(0, cameraOrbit_r_Exterior * Mathf.Tan(cameraAngle * Mathf.Deg2Rad), 0));
        }
        else
        {
            cameraOrbit_origin_Exterior.y += deltaY;
            cameraOrbit_c_Exterior += deltaY;
            cameraOrbit_r_Exterior = cameraOrbit_c_Exterior / Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
            Camera.main.transform.position = GetCameraOrbitPosition_Exterior(lastCameraAngel_Exterior);
            Camera.main.transform.LookAt(cameraOrbit_origin_Exterior - new Vector3(0, cameraOrbit_r_Exterior * Mathf.Tan(cameraAngle * Mathf.Deg2Rad), 0));
        }
    }

    public void ZoomCamera_Exterior_Eye(float deltaY)
    {
        Vector3 former = Camera.main.transform.position;
        // A positive deltaY moves forward. temp_forRndBig is the current offset from the orbit
        // origin, and temp_forRndSmall is the offset after moving deltaY along forward.
        Vector3 temp_after = Camera.main.transform.position + Camera.main.transform.forward * deltaY;
        Vector3 temp_forRndSmall = temp_after - cameraOrbit_origin_Exterior_Eye;
        Vector3 temp_forRndBig = Camera.main.transform.position - cameraOrbit_origin_Exterior_Eye;
        // Nothing happens when the camera is already at or inside the minimum distance and moving
        // in, or at or beyond the maximum and moving out.
        if (temp_forRndBig.magnitude <= min_Zoom_Exterior_Eye && deltaY > 0)
        {
            return;
        }
        if (temp_forRndBig.magnitude >= max_Zoom_Exterior_Eye && deltaY < 0)
        {
            return;
        }
        // A dot product of zero or less means the move would reach or pass the orbit origin. In
        // that case the camera is placed at min_Zoom_Exterior_Eye from the origin along its
        // current direction from it, not along forward. Example: distance 6, min 5, facing the
        // origin and deltaY 3 would leave 3, so the camera goes to 5 and the radius drops by 1.
        if (temp_forRndSmall.magnitude < min_Zoom_Exterior_Eye
        || Vector3.Dot(temp_forRndSmall, temp_forRndBig) <= 0)
        {
            Debug.DrawLine(Camera.main.transform.position, cameraOrbit_origin_Exterior_Eye, Color.blue);
            // 将点拉回
            // 当 deltaY 会使得距离超小时，限制其过小
            temp_after = cameraOrbit_origin_Exterior_Eye + (Camera.main.transform.position - cameraOrbit_origin_Exterior_Eye)
            .normalized * min_Zoom_Exterior_Eye;
            Vector3 temp_forDelta = temp_after - former;
            Camera.main.transform.position = temp_after;
            // The radius shrinks by the length the camera actually moved, not by deltaY.
            cameraOrbit_r_Exterior_Eye -= temp_forDelta.magnitude;
        }
        else if (temp_forRndSmall.magnitude > max_Zoom_Exterior_Eye)
        {
            Debug.DrawLine(Camera.main.transform.position, cameraOrbit_origin_Exterior_Eye, Color.blue);

            // 将点拉回
            temp_after = cameraOrbit_origin_Exterior_Eye + (Camera.main.transform.position - cameraOrbit_origin_Exterior_Eye)
            .normalized * max_Zoom_Exterior_Eye;
            Vector3 temp_forDelta = temp_after - former;
            Camera.main.transform.position = temp_after;
            cameraOrbit_r_Exterior_Eye += temp_forDelta.magnitude;
        }
        else
        {
            // Debug lines are blue when a bound was applied and red on a free move, in which the
            // camera advances deltaY along forward and the radius drops by deltaY.
            Debug.DrawLine(Camera.main.transform.position, cameraOrbit_origin_Exterior_Eye, Color.red);
            Camera.main.transform.position += Camera.main.transform.forward * deltaY;
            cameraOrbit_r_Exterior_Eye -= deltaY;
        }
    }


    //---------------------------------------------------
    /// <summary>
    /// 房屋内部缩放特殊行为，位于 相机最大有效缩放值 max_Y_House 与 相机显示屋内外的视角临界值 Mathf.Tan(cameraAngle * Mathf.Deg2Rad) * cameraOrbit_R_House 之间
    /// 特殊在于原本如果继续拉就是切视图，加了个确认键
    /// </summary>
    /// <param name="deltaY"></param>
    public void ZoomCamera_House(float deltaY)
    {
        // Below min_Y_House nothing moves and canZoomOut is cleared. Above max_Y_House with
        // CanZoomChangeView set, the camera never moves: a step larger in size than
        // canZoomOutThreshold_Length switches to the exterior view while canZoomOut is true, and
        // any other step is ignored.
        if (cameraOrbit_origin_House.y < min_Y_House)
        {
            canZoomOut = false;
            return;
        }
        else if (cameraOrbit_origin_House.y > max_Y_House && CanZoomChangeView)
        {
            if (canZoomOut == true && Mathf.Abs(deltaY) > canZoomOutThreshold_Length)
            {
                canZoomOut = false;
                HideExterior(false);
                InteriorToExterior();
            }
            return;
        }
        else if (cameraOrbit_origin_House.y + deltaY < min_Y_House)
        {
            //已超出边界，将其拉回
            canZoomOut = false;
            // The step is trimmed to land on min_Y_House, and canZoomOut is cleared, so a later
            // push past the top needs it set again.
            float deltaY_new = min_Y_House - cameraOrbit_origin_House.y;
            cameraOrbit_origin_House.y += deltaY_new;
            cameraOrbit_c_House += deltaY_new;
            cameraOrbit_r_House = cameraOrbit_c_House / Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
            Camera.main.transform.position = GetCameraOrbitPosition_House(lastCameraAngel_House);
            Camera.main.transform.LookAt(cameraOrbit_origin_House - new Vector3(0, cameraOrbit_r_House * Mathf.Tan(cameraAngle * Mathf.Deg2Rad), 0));
        }
        else if (cameraOrbit_origin_House.y + deltaY > max_Y_House)
        {
            //已超出边界，将其拉回
            if (canZoomOut == true && Mathf.Abs(deltaY) > canZoomOutThreshold_Length && CanZoomChangeView)
            {
                // Past the top, the view changes only when canZoomOut is true, the size of deltaY
                // exceeds canZoomOutThreshold_Length and CanZoomChangeView is set. Example:
                // threshold 0.5 with deltaY 0.8 switches, while 0.3 clamps; this method only ever
                // clears canZoomOut.
                canZoomOut = false;
                HideExterior(false);
                InteriorToExterior();
                return;
            }
            else
            {
                // This clamp leaves canZoomOut as it was, unlike the other moving branches, so
                // reaching max does not cancel a pending view change. When CanZoomChangeView is
                // false and the height is already above max, a positive step lands here and pulls
                // the height back down to max_Y_House.
                float deltaY_new = max_Y_House - cameraOrbit_origin_House.y;
                cameraOrbit_origin_House.y += deltaY_new;
                cameraOrbit_c_House += deltaY_new;
                cameraOrbit_r_House = cameraOrbit_c_House / Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
                Camera.main.transform.position = GetCameraOrbitPosition_House(lastCameraAngel_House);

                Camera.main.transform.LookAt(cameraOrbit_origin_House - new Vector3(0, cameraOrbit_r_House * Mathf.Tan(cameraAngle * Mathf.Deg2Rad), 0));
            }
        }
        else
        {
            // An ordinary in-range zoom clears canZoomOut and moves the height, c, radius and
            // camera as the other branches do.
            canZoomOut = false;
            cameraOrbit_origin_House.y += deltaY;
            cameraOrbit_c_House += deltaY;
            cameraOrbit_r_House = cameraOrbit_c_House / Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
            Camera.main.transform.position = GetCameraOrbitPosition_House(lastCameraAngel_House);
            Camera.main.transform.LookAt(cameraOrbit_origin_House - new Vector3(0, cameraOrbit_r_House * Mathf.Tan(cameraAngle * Mathf.Deg2Rad), 0));
        }
    }

    public void ZoomCamera_Room(float deltaY)
    {
        // Heights already outside [min_Y_Room, max_Y_Room] are ignored without touching
        // canZoomOut, so the room view can switch only when a step pushes past max from inside the
        // range.
        if (cameraOrbit_origin_Room.y < min_Y_Room || cameraOrbit_origin_Room.y > max_Y_Room)
        {
            return;
        }
        else if (cameraOrbit_origin_Room.y + deltaY < min_Y_Room)
        {
            //已超出边界，将其拉回
            canZoomOut = false;
            float deltaY_new = min_Y_Room - cameraOrbit_origin_Room.y;
            cameraOrbit_origin_Room.y += deltaY_new;
            cameraOrbit_c_Room += deltaY_new;
            cameraOrbit_r_Room = cameraOrbit_c_Room / Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
            Camera.main.transform.position = GetCameraOrbitPosition_Room(lastCameraAngel_Room);
            Camera.main.transform.LookAt(cameraOrbit_origin_Room - new Vector3(0, cameraOrbit_r_Room * Mathf.Tan(cameraAngle * Mathf.Deg2Rad), 0));
        }
        else if (cameraOrbit_origin_Room.y + deltaY > max_Y_Room)
        {
            //已超出边界，将其拉回
            if (canZoomOut == true && Mathf.Abs(deltaY) > canZoomOutThreshold_Length && CanZoomChangeView)
            {
                // The hand-off to the interior view calls RoomToInterior, then ShowAllRoom and
                // HideHouseWall; the camera is not moved here.
                canZoomOut = false;
                RoomToInterior();
                ShowAllRoom();
                HideHouseWall();
                return;
            }
            else
            {
                // Without the switch, the height is trimmed to max_Y_Room and canZoomOut keeps its
                // value.
                float deltaY_new = max_Y_Room - cameraOrbit_origin_Room.y;
                cameraOrbit_origin_Room.y += deltaY_new;
                cameraOrbit_c_Room += deltaY_new;
                cameraOrbit_r_Room = cameraOrbit_c_Room / Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
                Camera.main.transform.position = GetCameraOrbitPosition_Room(lastCameraAngel_Room);

                Camera.main.transform.LookAt(cameraOrbit_origin_Room - new Vector3(0, cameraOrbit_r_Room * Mathf.Tan(cameraAngle * Mathf.Deg2Rad), 0));
            }
        }
        else
        {
            canZoomOut = false;
            cameraOrbit_origin_Room.y += deltaY;
            cameraOrbit_c_Room += deltaY;
            cameraOrbit_r_Room = cameraOrbit_c_Room / Mathf.Tan(cameraAngle * Mathf.Deg2Rad);
            Camera.main.transform.position = GetCameraOrbitPosition_Room(lastCameraAngel_Room);
            Camera.main.transform.LookAt(cameraOrbit_origin_Room - new Vector3(0, cameraOrbit_r_Room * Mathf.Tan(cameraAngle * Mathf.Deg2Rad), 0));
        }
    }
}
