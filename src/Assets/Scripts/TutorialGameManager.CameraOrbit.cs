/*
 * Moves Camera.main for each view of the tutorial by zooming it along its forward axis or its
 * height, orbiting it around a per-view center on the XZ plane, and turning orbit angles into
 * positions and back. The zoom methods keep the camera's distance or height between per-view
 * limits. When a pull past the far limit exceeds canZoomOutThreshold_Length while the shared
 * canZoomOut flag is set, they switch to another view; most other paths clear the flag, and so do
 * large rotations. The orbit rotations also move the matching cameraOrbit_origin_* and then
 * refresh lastCameraAngel_*, which uses the same angle convention that GetCameraOrbitPosition_*
 * takes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class TutorialGameManager : MonoBehaviour
{
    /// <summary>
    /// Moves the camera along its forward axis by deltaY and keeps its distance from
    /// cameraOrbit_origin_Room_Eye within min_Zoom_Room_Eye to max_Zoom_Room_Eye.
    /// cameraOrbit_r_Room_Eye changes by the same amount the camera moves, so the orbit radius
    /// stays in step with the zoom.
    /// </summary>
    public void ZoomCamera_Room_Eye(float deltaY)
    {
        Vector3 oldPosition = Camera.main.transform.position;

        // The tentative spot one step ahead; it is compared with the current spot before anything
        // moves.
        Vector3 newPosition = Camera.main.transform.position + Camera.main.transform.forward * deltaY;

        Vector3 dir_new = newPosition - cameraOrbit_origin_Room_Eye;
        Vector3 dir_old = Camera.main.transform.position - cameraOrbit_origin_Room_Eye;

        // The camera is already at or inside the near limit and a positive deltaY would bring it
        // closer, so the call does nothing except clear the flag.
        if (dir_old.magnitude <= min_Zoom_Room_Eye && deltaY > 0)
        {
            canZoomOut = false;
            return;
        }
        // The camera is already at or beyond the far limit and is being pulled back. Only a pull
        // bigger than canZoomOutThreshold_Length, with canZoomOut already set, leaves this view. A
        // smaller pull leaves the flag untouched.
        if (dir_old.magnitude >= max_Zoom_Room_Eye && deltaY < 0)
        {
            if (canZoomOut && Mathf.Abs(deltaY) > canZoomOutThreshold_Length)
            {
                canZoomOut = false;
                Room_EyeToInterior();
            }
            return;
        }

        // The step is too close if it lands inside the near limit, or if it overshoots the origin.
        // In that case dir_new points against dir_old, so their dot product is zero or negative.
        if (dir_new.magnitude < min_Zoom_Room_Eye || Vector3.Dot(dir_new, dir_old) <= 0)
        {
            canZoomOut = false;
            Debug.DrawLine(Camera.main.transform.position, cameraOrbit_origin_Room_Eye, Color.blue);
            // Snaps to exactly the near limit along the current direction. For example, with min
            // 2, at distance 3 and deltaY 2, the raw step gives distance 1. The camera is placed
            // at distance 2 instead, and the radius drops by the 1 unit actually moved.
            newPosition = cameraOrbit_origin_Room_Eye + (Camera.main.transform.position - cameraOrbit_origin_Room_Eye).normalized * min_Zoom_Room_Eye;
            Vector3 dis = newPosition - oldPosition;
            Camera.main.transform.position = newPosition;
            cameraOrbit_r_Room_Eye -= dis.magnitude;
        }
        else if (dir_new.magnitude > max_Zoom_Room_Eye)
        {
            // Overshooting the far limit by a large enough pull switches views and returns before
            // any clamping, so the camera is not moved here.
            if (canZoomOut && Mathf.Abs(deltaY) > canZoomOutThreshold_Length)
            {
                canZoomOut = false;
                Room_EyeToInterior();
                return;
            }
            Debug.DrawLine(Camera.main.transform.position, cameraOrbit_origin_Room_Eye, Color.blue);
            // Clamps to exactly the far limit along the current direction and grows the radius by
            // the distance actually moved.
            newPosition = cameraOrbit_origin_Room_Eye + (Camera.main.transform.position - cameraOrbit_origin_Room_Eye).normalized * max_Zoom_Room_Eye;
            Vector3 dis = newPosition - oldPosition;
            Camera.main.transform.position = newPosition;
            cameraOrbit_r_Room_Eye += dis.magnitude;
        }
        else
        {
            Debug.DrawLine(Camera.main.transform.position, cameraOrbit_origin_Room_Eye, Color.red);
            // A step inside the limits moves the camera freely. The radius falls by deltaY, so a
            // positive deltaY counts as moving toward the origin.
            Camera.main.transform.position += Camera.main.transform.forward * deltaY;
            cameraOrbit_r_Room_Eye -= deltaY;
            // Any ordinary zoom disarms the view switch.
            canZoomOut = false;
        }
    }

    /// <summary>
    /// Does the same clamped forward zoom as ZoomCamera_Room_Eye, but uses the Room_Inner origin,
    /// limits and radius. It never reads or clears canZoomOut and never switches views.
    /// </summary>
    public void ZoomCamera_Room_Inner(float deltaY)
    {
        Vector3 oldPosition = Camera.main.transform.position;

        Vector3 newPosition = Camera.main.transform.position + Camera.main.transform.forward * deltaY;

        Vector3 dir_new = newPosition - cameraOrbit_origin_Room_Inner;
        Vector3 dir_old = Camera.main.transform.position - cameraOrbit_origin_Room_Inner;

        // Pushing past the near limit, or pulling past the far limit, from a spot already on that
        // limit is ignored.
        if (dir_old.magnitude <= min_Zoom_Room_Inner && deltaY > 0)
        {
            return;
        }
        if (dir_old.magnitude >= max_Zoom_Room_Inner && deltaY < 0)
        {
            return;
        }

        // Treats a step that lands too close, or that crosses over the origin (dot product zero or
        // negative), as a snap to min_Zoom_Room_Inner.
        if (dir_new.magnitude < min_Zoom_Room_Inner || Vector3.Dot(dir_new, dir_old) <= 0)
        {
            Debug.DrawLine(Camera.main.transform.position, cameraOrbit_origin_Room_Inner, Color.blue);
            newPosition = cameraOrbit_origin_Room_Inner + (Camera.main.transform.position - cameraOrbit_origin_Room_Inner).normalized * min_Zoom_Room_Inner;
            Vector3 dis = newPosition - oldPosition;
            Camera.main.transform.position = newPosition;
            cameraOrbit_r_Room_Inner -= dis.magnitude;
        }
        else if (dir_new.magnitude > max_Zoom_Room_Inner)
        {
            Debug.DrawLine(Camera.main.transform.position, cameraOrbit_origin_Room_Inner, Color.blue);
            newPosition = cameraOrbit_origin_Room_Inner + (Camera.main.transform.position - cameraOrbit_origin_Room_Inner).normalized * max_Zoom_Room_Inner;
            Vector3 dis = newPosition - oldPosition;
            Camera.main.transform.position = newPosition;
            cameraOrbit_r_Room_Inner += dis.magnitude;
        }
        else
        {
            Debug.DrawLine(Camera.main.transform.position, cameraOrbit_origin_Room_Inner, Color.red);
            Camera.main.transform.position += Camera.main.transform.forward * deltaY;
            cameraOrbit_r_Room_Inner -= deltaY;
        }
    }

    /// <summary>
    /// Zooms the top-down view by raising or lowering the camera's y by deltaY, clamped to
    /// min_Y_House_TopDown..max_Y_House_TopDown. Going above the top limit can switch to the
    /// exterior view.
    /// </summary>
    public void ZoomCamera_House_TopDown(float deltaY)
    {
        // Below the floor limit, every call is ignored, whatever the sign of deltaY.
        if (Camera.main.transform.position.y < min_Y_House_TopDown)
        {
            canZoomOut = false;
            return;
        }
        else if (Camera.main.transform.position.y > max_Y_House_TopDown && CanZoomChangeView)
        {
            // Above the ceiling with view changes allowed, a pull larger than the length threshold
            // while armed hides nothing of the exterior (HideExterior(false)) and changes view.
            // Either way the camera is not moved.
            if (canZoomOut && Mathf.Abs(deltaY) > canZoomOutThreshold_Length)
            {
                canZoomOut = false;
                HideExterior(false);
                Interior_TopDownToExterior();
            }
            return;
        }

        // Only y is changed; x and z stay as they are.
        Vector3 newPosition = Camera.main.transform.position;

        // For example, with min 5, max 20, y 18 and deltaY 4, the sum 22 fails this test and takes
        // the ceiling branch. The camera ends at exactly 20, and may also switch views.
        if (Camera.main.transform.position.y + deltaY < min_Y_House_TopDown)
        {
            canZoomOut = false;
            newPosition.y = min_Y_House_TopDown;
        }
        else if (Camera.main.transform.position.y + deltaY > max_Y_House_TopDown)
        {
            // The view switch needs all three: the flag already set, a step larger than
            // canZoomOutThreshold_Length, and CanZoomChangeView. If CanZoomChangeView is false,
            // the camera just stops at the ceiling.
            if (canZoomOut && Mathf.Abs(deltaY) > canZoomOutThreshold_Length && CanZoomChangeView)
            {
                canZoomOut = false;
                HideExterior(false);
                Interior_TopDownToExterior();
            }
            newPosition.y = max_Y_House_TopDown;
        }
        else
        {
            // A zoom that stays within range disarms the view switch.
            canZoomOut = false;
            newPosition.y += deltaY;
        }
        Camera.main.transform.position = newPosition;
    }

    /// <summary>
    /// Orbits the camera around cameraOrbit_center_Exterior on the XZ plane by degree, keeping its
    /// height and horizontal radius. The camera then yaws by -degree so it keeps its heading
    /// relative to the center. cameraOrbit_origin_Exterior is rotated the same way around the same
    /// center, and the camera's angle about that moved origin is stored.
    /// </summary>
    public void RotateCamera_Exterior(float degree)
    {
        Vector2 last = new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.z);
        Vector2 center = new Vector2(cameraOrbit_center_Exterior.x, cameraOrbit_center_Exterior.z);
        Vector2 diff = last - center;
        // Vector2.Angle is unsigned (0..180). Mirroring the cases where z lies below the center
        // gives a full 0..360 angle, measured from +x toward +z. For example, diff (0,-5) gives
        // 90, which becomes 270.
        float startAngle = Vector2.Angle(Vector2.right, diff);
        if (diff.y < 0)
            startAngle = 360 - startAngle;

        startAngle += degree;
        // In C#, % keeps the sign of the left operand, so a negative sum needs the extra 360. For
        // example, -30 % 360 is -30, which becomes 330; 270 + 100 = 370 becomes 10.
        startAngle %= 360;
        if (startAngle < 0)
            startAngle += 360;

        Vector2 diffRotate = new Vector2(Camera.main.transform.position.x - cameraOrbit_center_Exterior.x, Camera.main.transform.position.z - cameraOrbit_center_Exterior.z);
        // Rebuilds the position on the circle at the new angle, with the same radius and the
        // original y. With radius 5 and angle 10, the x,z offset is about (4.92, 0.87). At radius
        // 0 the camera stays on the center.
        Camera.main.transform.position = new Vector3(diffRotate.magnitude * Mathf.Cos(startAngle * Mathf.Deg2Rad), 0, diffRotate.magnitude * Mathf.Sin(startAngle * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_Exterior.x, Camera.main.transform.position.y, cameraOrbit_center_Exterior.z);
        // A positive Unity yaw turns +z toward +x, which is the reverse of the +x to +z angle used
        // here. Yawing by -degree therefore turns the view through the same angle as the orbit.
        Camera.main.transform.Rotate(0, -degree, 0);

        // Applies the same rotation to the origin around the center, keeping its own height. The
        // camera and the origin then keep the same relative layout.
        last = new Vector2(cameraOrbit_origin_Exterior.x, cameraOrbit_origin_Exterior.z);
        diff = last - center;
        startAngle = Vector2.Angle(Vector2.right, diff);
        if (diff.y < 0)
            startAngle = 360 - startAngle;

        startAngle += degree;
        startAngle %= 360;
        if (startAngle < 0)
            startAngle += 360;

        diffRotate = new Vector2(cameraOrbit_origin_Exterior.x - cameraOrbit_center_Exterior.x, cameraOrbit_origin_Exterior.z - cameraOrbit_center_Exterior.z);
        cameraOrbit_origin_Exterior = new Vector3(diffRotate.magnitude * Mathf.Cos(startAngle * Mathf.Deg2Rad), 0, diffRotate.magnitude * Mathf.Sin(startAngle * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_Exterior.x, cameraOrbit_origin_Exterior.y, cameraOrbit_center_Exterior.z);

        // Must come after the origin has moved, because the angle is measured about the new
        // origin.
        GetStartAngle_Exterior(Camera.main.transform.position);
    }

    /// <summary>
    /// Applies the same center orbit, yaw and origin rotation as RotateCamera_Exterior to the
    /// Exterior_Eye center, origin and stored angle.
    /// </summary>
    public void RotateCamera_Exterior_Eye(float degree)
    {
        Vector2 last = new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.z);
        Vector2 center = new Vector2(cameraOrbit_center_Exterior_Eye.x, cameraOrbit_center_Exterior_Eye.z);
        Vector2 diff = last - center;
        float startAngle = Vector2.Angle(Vector2.right, diff);
        if (diff.y < 0)
            startAngle = 360 - startAngle;

        startAngle += degree;
        startAngle %= 360;
        if (startAngle < 0)
            startAngle += 360;

        Vector2 diffRotate = new Vector2(Camera.main.transform.position.x - cameraOrbit_center_Exterior_Eye.x, Camera.main.transform.position.z - cameraOrbit_center_Exterior_Eye.z);
        Camera.main.transform.position = new Vector3(diffRotate.magnitude * Mathf.Cos(startAngle * Mathf.Deg2Rad), 0, diffRotate.magnitude * Mathf.Sin(startAngle * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_Exterior_Eye.x, Camera.main.transform.position.y, cameraOrbit_center_Exterior_Eye.z);
        Camera.main.transform.Rotate(0, -degree, 0);

        last = new Vector2(cameraOrbit_origin_Exterior_Eye.x, cameraOrbit_origin_Exterior_Eye.z);
        diff = last - center;
        startAngle = Vector2.Angle(Vector2.right, diff);
        if (diff.y < 0)
            startAngle = 360 - startAngle;

        startAngle += degree;
        startAngle %= 360;
        if (startAngle < 0)
            startAngle += 360;

        diffRotate = new Vector2(cameraOrbit_origin_Exterior_Eye.x - cameraOrbit_center_Exterior_Eye.x, cameraOrbit_origin_Exterior_Eye.z - cameraOrbit_center_Exterior_Eye.z);
        cameraOrbit_origin_Exterior_Eye = new Vector3(diffRotate.magnitude * Mathf.Cos(startAngle * Mathf.Deg2Rad), 0, diffRotate.magnitude * Mathf.Sin(startAngle * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_Exterior_Eye.x, cameraOrbit_origin_Exterior_Eye.y, cameraOrbit_center_Exterior_Eye.z);

        GetStartAngle_Exterior_Eye(Camera.main.transform.position);
    }

    public void RotateCamera_House(float degree)
    {
        // Calls HideHouseWall before every rotation, then disarms the view switch if the turn is
        // larger than canZoomOutThreshold_Angle.
        HideHouseWall();

        if (Mathf.Abs(degree) > canZoomOutThreshold_Angle)
        {
            canZoomOut = false;
        }

        // Applies the same orbit, yaw and origin rotation as RotateCamera_Exterior to the House
        // fields.
        Vector2 last = new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.z);
        Vector2 center = new Vector2(cameraOrbit_center_House.x, cameraOrbit_center_House.z);
        Vector2 diff = last - center;
        float startAngle = Vector2.Angle(Vector2.right, diff);
        if (diff.y < 0)
            startAngle = 360 - startAngle;

        startAngle += degree;
        startAngle %= 360;
        if (startAngle < 0)
            startAngle += 360;

        Vector2 diffRotate = new Vector2(Camera.main.transform.position.x - cameraOrbit_center_House.x, Camera.main.transform.position.z - cameraOrbit_center_House.z);
        Camera.main.transform.position = new Vector3(diffRotate.magnitude * Mathf.Cos(startAngle * Mathf.Deg2Rad), 0, diffRotate.magnitude * Mathf.Sin(startAngle * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_House.x, Camera.main.transform.position.y, cameraOrbit_center_House.z);
        Camera.main.transform.Rotate(0, -degree, 0);

        last = new Vector2(cameraOrbit_origin_House.x, cameraOrbit_origin_House.z);
        diff = last - center;
        startAngle = Vector2.Angle(Vector2.right, diff);
        if (diff.y < 0)
            startAngle = 360 - startAngle;

        startAngle += degree;
        startAngle %= 360;
        if (startAngle < 0)
            startAngle += 360;

        diffRotate = new Vector2(cameraOrbit_origin_House.x - cameraOrbit_center_House.x, cameraOrbit_origin_House.z - cameraOrbit_center_House.z);
        cameraOrbit_origin_House = new Vector3(diffRotate.magnitude * Mathf.Cos(startAngle * Mathf.Deg2Rad), 0, diffRotate.magnitude * Mathf.Sin(startAngle * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_House.x, cameraOrbit_origin_House.y, cameraOrbit_center_House.z);

        GetStartAngle_House(Camera.main.transform.position);
    }

    public void RotateCamera_Room(float degree)
    {
        // Calls HideRoomWall before every rotation and disarms the view switch on large turns.
        // After that it applies the same orbit and origin rotation as the Exterior version to the
        // Room fields.
        HideRoomWall();

        if (Mathf.Abs(degree) > canZoomOutThreshold_Angle)
        {
            canZoomOut = false;
        }

        Vector2 last = new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.z);
        Vector2 center = new Vector2(cameraOrbit_center_Room.x, cameraOrbit_center_Room.z);
        Vector2 diff = last - center;
        float startAngle = Vector2.Angle(Vector2.right, diff);
        if (diff.y < 0)
            startAngle = 360 - startAngle;

        startAngle += degree;
        startAngle %= 360;
        if (startAngle < 0)
            startAngle += 360;

        Vector2 diffRotate = new Vector2(Camera.main.transform.position.x - cameraOrbit_center_Room.x, Camera.main.transform.position.z - cameraOrbit_center_Room.z);
        Camera.main.transform.position = new Vector3(diffRotate.magnitude * Mathf.Cos(startAngle * Mathf.Deg2Rad), 0, diffRotate.magnitude * Mathf.Sin(startAngle * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_Room.x, Camera.main.transform.position.y, cameraOrbit_center_Room.z);
        Camera.main.transform.Rotate(0, -degree, 0);

        last = new Vector2(cameraOrbit_origin_Room.x, cameraOrbit_origin_Room.z);
        diff = last - center;
        startAngle = Vector2.Angle(Vector2.right, diff);
        if (diff.y < 0)
            startAngle = 360 - startAngle;

        startAngle += degree;
        startAngle %= 360;
        if (startAngle < 0)
            startAngle += 360;

        diffRotate = new Vector2(cameraOrbit_origin_Room.x - cameraOrbit_center_Room.x, cameraOrbit_origin_Room.z - cameraOrbit_center_Room.z);
        cameraOrbit_origin_Room = new Vector3(diffRotate.magnitude * Mathf.Cos(startAngle * Mathf.Deg2Rad), 0, diffRotate.magnitude * Mathf.Sin(startAngle * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_Room.x, cameraOrbit_origin_Room.y, cameraOrbit_center_Room.z);

        GetStartAngle_Room(Camera.main.transform.position);
    }

    /// <summary>
    /// Applies the same orbit, yaw and origin rotation as RotateCamera_Exterior to the Room_Eye
    /// fields, without touching canZoomOut.
    /// </summary>
    public void RotateCamera_Room_Eye(float degree)
    {
        Vector2 last = new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.z);
        Vector2 center = new Vector2(cameraOrbit_center_Room_Eye.x, cameraOrbit_center_Room_Eye.z);
        Vector2 diff = last - center;
        float startAngle = Vector2.Angle(Vector2.right, diff);
        if (diff.y < 0)
            startAngle = 360 - startAngle;

        startAngle += degree;
        startAngle %= 360;
        if (startAngle < 0)
            startAngle += 360;

        Vector2 diffRotate = new Vector2(Camera.main.transform.position.x - cameraOrbit_center_Room_Eye.x, Camera.main.transform.position.z - cameraOrbit_center_Room_Eye.z);
        Camera.main.transform.position = new Vector3(diffRotate.magnitude * Mathf.Cos(startAngle * Mathf.Deg2Rad), 0, diffRotate.magnitude * Mathf.Sin(startAngle * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_Room_Eye.x, Camera.main.transform.position.y, cameraOrbit_center_Room_Eye.z);
        Camera.main.transform.Rotate(0, -degree, 0);

        last = new Vector2(cameraOrbit_origin_Room_Eye.x, cameraOrbit_origin_Room_Eye.z);
        diff = last - center;
        startAngle = Vector2.Angle(Vector2.right, diff);
        if (diff.y < 0)
            startAngle = 360 - startAngle;

        startAngle += degree;
        startAngle %= 360;
        if (startAngle < 0)
            startAngle += 360;

        diffRotate = new Vector2(cameraOrbit_origin_Room_Eye.x - cameraOrbit_center_Room_Eye.x, cameraOrbit_origin_Room_Eye.z - cameraOrbit_center_Room_Eye.z);
        cameraOrbit_origin_Room_Eye = new Vector3(diffRotate.magnitude * Mathf.Cos(startAngle * Mathf.Deg2Rad), 0, diffRotate.magnitude * Mathf.Sin(startAngle * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_Room_Eye.x, cameraOrbit_origin_Room_Eye.y, cameraOrbit_center_Room_Eye.z);

        GetStartAngle_Room_Eye(Camera.main.transform.position);
    }

    /// <summary>
    /// Orbits the camera around cameraOrbit_center_Room_Inner and yaws it. Unlike the other orbits,
    /// it leaves cameraOrbit_origin_Room_Inner fixed, so the stored angle is measured about an
    /// unmoved origin.
    /// </summary>
    public void RotateCamera_Room_Inner(float degree)
    {
        if (Mathf.Abs(degree) > canZoomOutThreshold_Angle)
        {
            canZoomOut = false;
        }

        Vector2 last = new Vector2(Camera.main.transform.position.x, Camera.main.transform.position.z);
        Vector2 center = new Vector2(cameraOrbit_center_Room_Inner.x, cameraOrbit_center_Room_Inner.z);
        Vector2 diff = last - center;
        float startAngle = Vector2.Angle(Vector2.right, diff);
        if (diff.y < 0)
            startAngle = 360 - startAngle;

        startAngle += degree;
        startAngle %= 360;
        if (startAngle < 0)
            startAngle += 360;

        Vector2 diffRotate = new Vector2(Camera.main.transform.position.x - cameraOrbit_center_Room_Inner.x, Camera.main.transform.position.z - cameraOrbit_center_Room_Inner.z);
        Camera.main.transform.position = new Vector3(diffRotate.magnitude * Mathf.Cos(startAngle * Mathf.Deg2Rad), 0, diffRotate.magnitude * Mathf.Sin(startAngle * Mathf.Deg2Rad)) + new Vector3(cameraOrbit_center_Room_Inner.x, Camera.main.transform.position.y, cameraOrbit_center_Room_Inner.z);
        Camera.main.transform.Rotate(0, -degree, 0);

        GetStartAngle_Room_Inner(Camera.main.transform.position);
    }

    /// <summary>
    /// Turns the camera in place by -degree without moving it.
    /// </summary>
    public void RotateCamera_Room_Person(float degree)
    {
        Camera.main.transform.Rotate(0, -degree, 0);
    }

    /// <summary>
    /// Turns the camera in place by +degree, the opposite sign to the orbit methods. A turn larger
    /// than canZoomOutThreshold_Angle disarms the view switch.
    /// </summary>
    public void RotateCamera_House_TopDown(float degree)
    {
        if (Mathf.Abs(degree) > canZoomOutThreshold_Angle)
        {
            canZoomOut = false;
        }

        Camera.main.transform.Rotate(0, degree, 0);
    }

    /// <summary>
    /// Gives the point on the circle of radius cameraOrbit_r_Exterior around
    /// cameraOrbit_origin_Exterior, at the origin's height. The angle is in degrees from +x toward
    /// +z, the same convention that GetStartAngle_Exterior stores. For example, radius 4 at 90
    /// gives the origin plus (0, 0, 4).
    /// </summary>
    public Vector3 GetCameraOrbitPosition_Exterior(float degree)
    {
        return new Vector3(cameraOrbit_r_Exterior * Mathf.Cos(degree * Mathf.Deg2Rad) + cameraOrbit_origin_Exterior.x, cameraOrbit_origin_Exterior.y, cameraOrbit_r_Exterior * Mathf.Sin(degree * Mathf.Deg2Rad) + cameraOrbit_origin_Exterior.z);
    }

    /// <summary>
    /// Uses the same circle formula with the Exterior_Eye radius and origin.
    /// </summary>
    public Vector3 GetCameraOrbitPosition_Exterior_Eye(float degree)
    {
        return new Vector3(cameraOrbit_r_Exterior_Eye * Mathf.Cos(degree * Mathf.Deg2Rad) + cameraOrbit_origin_Exterior_Eye.x, cameraOrbit_origin_Exterior_Eye.y, cameraOrbit_r_Exterior_Eye * Mathf.Sin(degree * Mathf.Deg2Rad) + cameraOrbit_origin_Exterior_Eye.z);
    }

    /// <summary>
    /// Uses the same circle formula with the House radius and origin.
    /// </summary>
    public Vector3 GetCameraOrbitPosition_House(float degree)
    {
        return new Vector3(cameraOrbit_r_House * Mathf.Cos(degree * Mathf.Deg2Rad) + cameraOrbit_origin_House.x, cameraOrbit_origin_House.y, cameraOrbit_r_House * Mathf.Sin(degree * Mathf.Deg2Rad) + cameraOrbit_origin_House.z);
    }

    /// <summary>
    /// Uses the same circle formula with the Room radius and origin.
    /// </summary>
    public Vector3 GetCameraOrbitPosition_Room(float degree)
    {
        return new Vector3(cameraOrbit_r_Room * Mathf.Cos(degree * Mathf.Deg2Rad) + cameraOrbit_origin_Room.x, cameraOrbit_origin_Room.y, cameraOrbit_r_Room * Mathf.Sin(degree * Mathf.Deg2Rad) + cameraOrbit_origin_Room.z);
    }

    /// <summary>
    /// Uses the same circle formula with the Room_Eye radius and origin. That radius is the one the
    /// Room_Eye zoom keeps in step.
    /// </summary>
    public Vector3 GetCameraOrbitPosition_Room_Eye(float degree)
    {
        return new Vector3(cameraOrbit_r_Room_Eye * Mathf.Cos(degree * Mathf.Deg2Rad) + cameraOrbit_origin_Room_Eye.x, cameraOrbit_origin_Room_Eye.y, cameraOrbit_r_Room_Eye * Mathf.Sin(degree * Mathf.Deg2Rad) + cameraOrbit_origin_Room_Eye.z);
    }

    /// <summary>
    /// Uses the same circle formula with the Room_Inner radius and origin. That radius is the one
    /// the Room_Inner zoom keeps in step.
    /// </summary>
    public Vector3 GetCameraOrbitPosition_Room_Inner(float degree)
    {
        return new Vector3(cameraOrbit_r_Room_Inner * Mathf.Cos(degree * Mathf.Deg2Rad) + cameraOrbit_origin_Room_Inner.x, cameraOrbit_origin_Room_Inner.y, cameraOrbit_r_Room_Inner * Mathf.Sin(degree * Mathf.Deg2Rad) + cameraOrbit_origin_Room_Inner.z);
    }

    /// <summary>
    /// Uses the same circle formula with the Room_Person radius and origin.
    /// </summary>
    public Vector3 GetCameraOrbitPosition_Room_Person(float degree)
    {
        return new Vector3(cameraOrbit_r_Room_Person * Mathf.Cos(degree * Mathf.Deg2Rad) + cameraOrbit_origin_Room_Person.x, cameraOrbit_origin_Room_Person.y, cameraOrbit_r_Room_Person * Mathf.Sin(degree * Mathf.Deg2Rad) + cameraOrbit_origin_Room_Person.z);
    }

    /// <summary>
    /// Stores the 0..360 angle of startPosition about cameraOrbit_origin_Exterior on the XZ plane
    /// in lastCameraAngel_Exterior. It ignores height and uses the same mirroring as the orbit
    /// code. A position directly above the origin gives 0.
    /// </summary>
    void GetStartAngle_Exterior(Vector3 startPosition)
    {
        Vector2 last = new Vector2(startPosition.x, startPosition.z);
        Vector2 center = new Vector2(cameraOrbit_origin_Exterior.x, cameraOrbit_origin_Exterior.z);
        Vector2 diff = last - center;
        float startAngle = Vector2.Angle(Vector2.right, diff);
        if (diff.y < 0)
            startAngle = 360 - startAngle;

        lastCameraAngel_Exterior = startAngle;
    }

    /// <summary>
    /// Stores the angle of startPosition about the Exterior_Eye origin in
    /// lastCameraAngel_Exterior_Eye.
    /// </summary>
    void GetStartAngle_Exterior_Eye(Vector3 startPosition)
    {
        Vector2 last = new Vector2(startPosition.x, startPosition.z);
        Vector2 center = new Vector2(cameraOrbit_origin_Exterior_Eye.x, cameraOrbit_origin_Exterior_Eye.z);
        Vector2 diff = last - center;
        float startAngle = Vector2.Angle(Vector2.right, diff);
        if (diff.y < 0)
            startAngle = 360 - startAngle;

        lastCameraAngel_Exterior_Eye = startAngle;
    }

    /// <summary>
    /// Stores the angle of startPosition about the House origin in lastCameraAngel_House.
    /// </summary>
    void GetStartAngle_House(Vector3 startPosition)
    {
        Vector2 last = new Vector2(startPosition.x, startPosition.z);
        Vector2 center = new Vector2(cameraOrbit_origin_House.x, cameraOrbit_origin_House.z);
        Vector2 diff = last - center;
        float startAngle = Vector2.Angle(Vector2.right, diff);
        if (diff.y < 0)
            startAngle = 360 - startAngle;

        lastCameraAngel_House = startAngle;
    }

    /// <summary>
    /// Stores the angle of startPosition about the Room origin in lastCameraAngel_Room.
    /// </summary>
    void GetStartAngle_Room(Vector3 startPosition)
    {
        Vector2 last = new Vector2(startPosition.x, startPosition.z);
        Vector2 center = new Vector2(cameraOrbit_origin_Room.x, cameraOrbit_origin_Room.z);
        Vector2 diff = last - center;
        float startAngle = Vector2.Angle(Vector2.right, diff);
        if (diff.y < 0)
            startAngle = 360 - startAngle;

        lastCameraAngel_Room = startAngle;
    }

    /// <summary>
    /// Stores the angle of startPosition about the Room_Eye origin in lastCameraAngel_Room_Eye.
    /// </summary>
    void GetStartAngle_Room_Eye(Vector3 startPosition)
    {
        Vector2 last = new Vector2(startPosition.x, startPosition.z);
        Vector2 center = new Vector2(cameraOrbit_origin_Room_Eye.x, cameraOrbit_origin_Room_Eye.z);
        Vector2 diff = last - center;
        float startAngle = Vector2.Angle(Vector2.right, diff);
        if (diff.y < 0)
            startAngle = 360 - startAngle;

        lastCameraAngel_Room_Eye = startAngle;
    }

    /// <summary>
    /// Stores the angle of startPosition about the fixed Room_Inner origin in
    /// lastCameraAngel_Room_Inner.
    /// </summary>
    void GetStartAngle_Room_Inner(Vector3 startPosition)
    {
        Vector2 last = new Vector2(startPosition.x, startPosition.z);
        Vector2 center = new Vector2(cameraOrbit_origin_Room_Inner.x, cameraOrbit_origin_Room_Inner.z);
        Vector2 diff = last - center;
        float startAngle = Vector2.Angle(Vector2.right, diff);
        if (diff.y < 0)
            startAngle = 360 - startAngle;

        lastCameraAngel_Room_Inner = startAngle;
    }

    void GetStartAngle_Room_Person(Vector3 startPosition)
    {
        Vector2 last = new Vector2(startPosition.x, startPosition.z);
        Vector2 center = new Vector2(cameraOrbit_origin_Room_Person.x, cameraOrbit_origin_Room_Person.z);
        Vector2 diff = last - center;
        float startAngle = Vector2.Angle(Vector2.right, diff);
        if (diff.y < 0)
            startAngle = 360 - startAngle;
    }
}
