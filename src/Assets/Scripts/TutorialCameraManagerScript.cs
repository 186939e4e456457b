/*
 * Drives the main camera for a tutorial scene: it pans, pinches, twists and orbits the camera from
 * touch input, flies it to a target over a fixed time, and slides its viewport sideways. Input
 * code calls the Touch and Camera methods as gestures happen, and calls UpdateCamera every frame
 * to apply velocity damping and advance any running auto-fly. Update runs the viewport shift
 * animation that StartShiftCamera begins. State is shared through the cached camera in cam, which
 * is refreshed from Camera.main whenever it is null. While isAutoMove is set, most touch methods
 * return early, so a fly cannot be disturbed by gestures. The public boundary fields limit
 * panning, pinching and the clamps in FixInvalidPosition and CheckBounds.
 */
using UnityEngine;
using System;

/// <summary>
/// Tutorial camera manager script.
/// </summary>
public class TutorialCameraManagerScript : MonoBehaviour
{
    /// <summary>
    /// Fraction of the viewport width added to the camera rect's x by a full shift. It is static,
    /// so the change made in Awake applies to every instance.
    /// </summary>
    public static float MAIN_CAMERA_SHIFT = 0.3f;

    public TutorialCameraManagerScript currentCameraManagerScript;
    /// <summary>
    /// Seconds covered by the last TouchMove. TouchMoveEnd divides by it to turn the last drag into
    /// a velocity, and skips the fling while it is zero.
    /// </summary>
    private float lastDeltaTime;
    private Camera cam;
    /// <summary>
    /// True while a timed fly runs. UpdateCamera clears it, and while it is set the touch methods
    /// return early.
    /// </summary>
    private bool isAutoMove = false;
    private Vector3 autoMoveDestination;
    /// <summary>
    /// World units per second, so that moving for autoMoveTime seconds covers the whole distance to
    /// the destination.
    /// </summary>
    private Vector3 autoMoveSpeed;
    /// <summary>
    /// Degrees per second around world up. The vertical rate below is around the camera's right
    /// axis, and autoMoveFOV is field-of-view change per second.
    /// </summary>
    private float autoMoveAngle;
    private float autoMoveAngleVerticle;
    /// <summary>
    /// Seconds elapsed in the current fly. Once it reaches autoMoveTime, UpdateCamera ends the fly.
    /// </summary>
    private float autoMoveCounter;
    /// <summary>
    /// Duration of every fly. The per-second rates are divided by it, so it must not be zero.
    /// </summary>
    public float autoMoveTime = 1f;
    private float autoMoveFOV;
    
    /// <summary>
    /// Seconds elapsed in the viewport shift. The shift ends when this reaches
    /// selectionPanelShiftTime.
    /// </summary>
    private float currentShiftTime;
    private float selectionPanelShiftTime = 0.4f;
    /// <summary>
    /// Viewport fraction per second. totalCurrentShift accumulates what has been applied, and
    /// isShift marks that a shift was started, so a repeated start is ignored.
    /// </summary>
    private float panelShiftSpeed;
    private float totalCurrentShift;
    private bool isShift;
    private bool shifting;
        
    ///variables
    
    //camera position boundary
    public float xMin = -50.0f;
    public float xMax = 100.0f;
    public float yMin = 3.0f;
    public float yMax = 30.0f;
    public float zMin = -50.0f;
    public float zMax = 100.0f;

    //rotation
    private float xRotationMax = 80.0f; //min height
    private float xRotationMin = 20.0f; //max height

    /// <summary>
    /// Damping strength: AddResistance applies a force equal to velocity times this value, against
    /// the motion.
    /// </summary>
    private float moveResistanceFactor = 4.0f;
    private float zoomSpeedFactor = 0.1f;
    private float rotateSpeedFactor = 0.3f;

    /// <summary>
    /// Minimum length of the last drag delta, in screen pixels, for TouchMoveEnd to give the camera
    /// a fling velocity.
    /// </summary>
    public float touchEndThreshold = 7.0f;

    /// <summary>
    /// Position saved by the last CheckBounds call that found the camera inside the box.
    /// CheckBounds moves the camera back here when it leaves the box.
    /// </summary>
    private Vector3 lastValidPosition = new Vector3();
    
    private Vector2 lastDeltaPosition = new Vector2();
    private Vector3 lastPos = new Vector3(0.0f, 0.0f, 0.0f);
    /// <summary>
    /// Point on the plane y = 1 under the screen centre. TouchTwist and TouchRotateVertical
    /// recompute it and use it as the orbit pivot.
    /// </summary>
    private Vector3 focusPos = new Vector3(0.0f, 0.0f, 0.0f);
    
    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        // When the screen width is exactly 2436 pixels, the shift fraction becomes 0.35.
        if(Screen.width == 2436) {
            MAIN_CAMERA_SHIFT = 0.35f;
        }
    }

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
        ResetCamera();

    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update()
    {
        if (cam == null)
        {
            // Recovers the camera reference if it was lost, for example after the main camera was
            // replaced.
            ResetCamera();
        }

        // Animates the viewport shift. Each frame moves rect.x by speed times delta, and the last
        // frame's delta is cut so that elapsed time stops exactly at selectionPanelShiftTime.
        if (shifting)
        {
            Rect camRect = Camera.main.rect;
            if (currentShiftTime >= selectionPanelShiftTime)
            {
                shifting = false;
            }
            else
            {
                float deltaTime = Time.deltaTime;
                if (currentShiftTime + deltaTime > selectionPanelShiftTime)
                {
                    // Example: with 0.35 elapsed and a 0.1 frame, the delta becomes 0.05, so
                    // elapsed time lands exactly on 0.4.
                    deltaTime = selectionPanelShiftTime - currentShiftTime;
                }
                // On the first frame currentShiftTime is 0, so that frame only advances the timer
                // and does not move the rect.
                if (currentShiftTime > 0)
                {
                    totalCurrentShift += panelShiftSpeed * deltaTime;
                    camRect.x += panelShiftSpeed * deltaTime;
                    Camera.main.rect = camRect;
                }
                currentShiftTime += deltaTime;
            }
        }
    }

    ///methods

    /// <summary>
    /// Shared methods for touch control and mouse control
    /// </summary>
    public void UpdateCamera()
    {
        // Damping runs every call, whether or not a fly is active.
        AddResistance();
        if (isAutoMove)
        {
            if (autoMoveCounter < autoMoveTime)
            {
                // Normal step: position, yaw, pitch and field of view all advance by their
                // per-second rates times this frame's delta.
                if (autoMoveCounter + Time.deltaTime <= autoMoveTime)
                {
                    Camera.main.transform.position += autoMoveSpeed  * Time.deltaTime;
                    Camera.main.transform.RotateAround(Camera.main.transform.position, Vector3.up, autoMoveAngle * Time.deltaTime);
                    Camera.main.transform.RotateAround(Camera.main.transform.position, Camera.main.transform.right, autoMoveAngleVerticle * Time.deltaTime);
                    Camera.main.fieldOfView += autoMoveFOV * Time.deltaTime;
                    autoMoveCounter += Time.deltaTime;
                }
                else
                {
                    // Final partial step: only the remaining time is applied, so the totals match
                    // the requested offsets. The counter then equals autoMoveTime, and the next
                    // call ends the fly.
                    Camera.main.transform.position += autoMoveSpeed * (autoMoveTime - autoMoveCounter) ;
                    Camera.main.transform.RotateAround(Camera.main.transform.position, Vector3.up, autoMoveAngle * (autoMoveTime - autoMoveCounter));
                    Camera.main.transform.RotateAround(Camera.main.transform.position, Camera.main.transform.right, autoMoveAngleVerticle * (autoMoveTime - autoMoveCounter));
                    Camera.main.fieldOfView += autoMoveFOV * (autoMoveTime - autoMoveCounter);
                    autoMoveCounter += autoMoveTime - autoMoveCounter;
                }
            }
            else
            {
                isAutoMove = false;
                // Marks the fly as finished until a new fly resets the counter to 0.
                autoMoveCounter = float.MaxValue;
            }
        }
    }

    public void StartShiftCamera()
    {
        if (!isShift)
        {
            // Example: 0.3 / 0.4 gives 0.75 of the viewport width per second.
            panelShiftSpeed = MAIN_CAMERA_SHIFT / selectionPanelShiftTime;
            currentShiftTime = 0;
            isShift = true;
            shifting = true;
        }
    }
    public void StartUnshiftCamera()
    {
        // Cancels any running shift at once and snaps the viewport back to x = 0, without
        // animating.
        isShift = false;
        shifting = false;
        Rect camRect = Camera.main.rect;
        camRect.x = 0;
        Camera.main.rect = camRect;
        totalCurrentShift = 0;
    }

    public void ResetCamera()
    {
        cam = Camera.main;
    }

    public void CameraAutoFlyToPoint(Vector3 targetPosition, float RotatingAngle, float RotatingAngleVerticle = 0, float FOV  = 0)
    {
        // A fly already in progress wins, so the new request is dropped.
        if(isAutoMove)
        {
            return;
        }
        isAutoMove = true;
        autoMoveDestination = targetPosition;
        // Example: from (0,10,0) to (10,10,0) with autoMoveTime 1 gives 10 units per second along
        // x. RotatingAngle, RotatingAngleVerticle and FOV are likewise turned into per-second
        // rates and applied in UpdateCamera.
        autoMoveSpeed = (autoMoveDestination - Camera.main.transform.position) / autoMoveTime;
        autoMoveAngle = RotatingAngle / autoMoveTime;
        autoMoveAngleVerticle = RotatingAngleVerticle / autoMoveTime;
        autoMoveFOV = FOV / autoMoveTime;
        autoMoveCounter = 0.0f;
        
    }

    /// <summary>
    /// Returns the angle from a to b in degrees, made negative when a cross b points away from n,
    /// the reference normal.
    /// </summary>
    private float SignedAngleBetween(Vector3 a, Vector3 b, Vector3 n)
    {
        // angle in [0,180]
        float angle = Vector3.Angle(a, b);
        // Mathf.Sign returns 1 for zero, so parallel vectors keep a positive sign.
        float sign = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(a, b)));

        // angle in [-179,180]
        float signed_angle = angle * sign;

        return signed_angle;
    }


    /// <summary>
    /// Cameras the auto fly to.
    /// </summary>
    /// <param name="LookAtPoint">Look at point.</param>
    public void CameraAutoFlyTo(Vector3 LookAtPoint, float Y)
    {
        if(cam == null)
        {
            ResetCamera();
        }
        if(isAutoMove)
        {
            return;
        }
        // This fly only moves the camera: rotation and field-of-view rates are zeroed.
        isAutoMove = true;
        autoMoveAngle = 0f;
        autoMoveAngleVerticle = 0f;
        autoMoveFOV = 0f;
        // The destination lies where the line through LookAtPoint along the camera's forward
        // direction meets the horizontal plane y = Y. Because the rotation is unchanged,
        // LookAtPoint ends up on the camera's view axis line.
        Ray ray = new Ray(LookAtPoint, cam.transform.forward);
        Plane p = new Plane(Vector3.up, -Y);
        Vector3 point = new Vector3();
        float distance;
        
        p.Raycast(ray, out distance);
        point = ray.GetPoint(distance);
        autoMoveDestination = point;
        autoMoveSpeed = (autoMoveDestination - Camera.main.transform.position) / autoMoveTime;
        autoMoveCounter = 0.0f;
    }


    public void CameraMoveTo(Vector3 position)
    {
        if (cam == null)
        {
            ResetCamera();
        }
        // Intersects the camera's forward ray with a plane through position, facing along forward.
        // Shifting the camera by the offset between the hit point and position puts position on
        // the view axis while keeping the same depth along forward.
        Ray ray = new Ray(cam.transform.position, cam.transform.forward);
        Plane p = new Plane(cam.transform.forward, position);
        float distance = 0;
        p.Raycast(ray, out distance);
        Vector3 point = ray.GetPoint(distance);
        Vector3 diff = point - position;
        
        cam.transform.position -= diff;
    }


    /// <summary>
    /// Adds the resistance.
    /// </summary>
    public void AddResistance()
    {
        if (cam == null)
        {
            ResetCamera();
        }
        // Requires a Rigidbody on the camera object. Example: with velocity (2,0,0) and factor 4,
        // the force is (-8,0,0).
        Vector3 speed = cam.GetComponent<Rigidbody>().velocity;
        Vector3 resistance = speed * moveResistanceFactor;

        cam.GetComponent<Rigidbody>().AddForce(-resistance);
    }

    /// <summary>
    /// Simples the move.
    /// </summary>
    /// <param name="distance">Distance.</param>
    public void SimpleMove(Vector3 distance)
    {
        // Moves in world axes, so the camera's rotation does not affect the direction. Unlike
        // TouchMove, it applies no bounds check.
        cam.transform.Translate(distance, Space.World);
    }

    /// <summary>
    /// Simples the move end.
    /// </summary>
    /// <param name="speed">Speed.</param>
    public void SimpleMoveEnd(Vector3 speed)
    {
        // Sets the velocity directly, and AddResistance then slows it over the following frames.
        cam.GetComponent<Rigidbody>().velocity = speed;
    }


    /// <summary>
    /// touch stop
    /// </summary>
    public void TouchStop()
    {
        if(isAutoMove)
        {
            return;
        }
        // A tap stops any fling, but is ignored during a fly, so the fly's movement is not
        // disturbed.
        cam.GetComponent<Rigidbody>().velocity = Vector3.zero;
    }



    /// <summary>
    /// Touchs the move.
    /// Screen speed to game speed
    /// </summary>
    /// <param name="startPosition">Start position.</param>
    /// <param name="deltaPosition">Delta position.</param>
    public void TouchMove(Vector2 startPosition, Vector2 deltaPosition, float deltaTime)
    {
        // A zero delta time would make TouchMoveEnd divide by zero, so the drag is not recorded.
        if (deltaTime == 0.0f)
        {
            return;
        }

        if(isAutoMove)
        {
            return;
        }
        //last frame raycast
        Ray ray = Camera.main.ScreenPointToRay(startPosition);
        Ray ray2 = Camera.main.ScreenPointToRay(startPosition + deltaPosition);
        
        Plane p = new Plane(Vector3.up, -1);
        Vector3 point = new Vector3();
        Vector3 point2 = new Vector3();
        float distance;
        if (p.Raycast(ray, out distance))
        {
            point = ray.GetPoint(distance);
        }
        else
        {
            return;
        }
        if (p.Raycast(ray2, out distance))
        {
            point2 = ray2.GetPoint(distance);
        }
        else
        {
            return;
        }

        // World displacement between the two hits, applied to the camera in the same direction.
        Vector3 diff = point2 - point;

        //Check bounds first
        Vector3 nextPosition = new Vector3(cam.transform.position.x + diff.x, cam.transform.position.y+ diff.y, 
            cam.transform.position.z + diff.z);
        // Each axis is checked and zeroed on its own, so a drag against one border still slides
        // along the others.
        if (nextPosition.x < xMin || nextPosition.x > xMax)
        {
            diff.x = 0;
        }
        if (nextPosition.y < yMin || nextPosition.y > yMax)
        {
            diff.y = 0;
        }
        if (nextPosition.z < zMin || nextPosition.z > zMax)
        {
            diff.z = 0;
        }

        cam.transform.Translate(diff, Space.World);

        //store info for touch end
        lastDeltaPosition = deltaPosition;
        lastDeltaTime = deltaTime;
        
    }

    /// <summary>
    /// Touchs the move end.
    /// </summary>
    public void TouchMoveEnd(Vector2 startPosition)
    {
        if(lastDeltaTime == 0.0f)
        {
            return;
        }

        if(isAutoMove)
        {
            return;
        }

        Ray ray = Camera.main.ScreenPointToRay(startPosition);
        Ray ray2 = Camera.main.ScreenPointToRay(startPosition + lastDeltaPosition);
        // Short final drags are ignored, so the camera keeps whatever velocity it already has.
        if (lastDeltaPosition.magnitude < touchEndThreshold)
        {
            return;
        }

        Plane p = new Plane(Vector3.up, -1);
        Vector3 point = new Vector3();
        Vector3 point2 = new Vector3();
        float distance;
        if (p.Raycast(ray, out distance))
        {
            point = ray.GetPoint(distance);
        }
        else
        {
            return;
        }
        if (p.Raycast(ray2, out distance))
        {
            point2 = ray2.GetPoint(distance);
        }
        else
        {
            return;
        }
        Vector3 diff = point2 - point;
        // Example: 0.5 world units over 0.02 seconds gives a velocity of 25 units per second,
        // which AddResistance then damps.
        Vector3 speed = diff/lastDeltaTime;
        cam.GetComponent<Rigidbody>().velocity = speed;
    }


    /// <summary>
    /// Touchs the twist.
    /// </summary>
    /// <param name="degree">Degree to twist</param>
    public void TouchTwist(float degree)
    {
        if(isAutoMove)
        {
            return;
        }

        //compute the domino focus point
        Plane p = new Plane(Vector3.up, -1);
        // The pivot is the ground point at the centre of the screen, so the view turns around what
        // the player is looking at.
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 2f));

        float distance;
        distance = 0;
        p.Raycast(ray, out distance);
        focusPos = ray.GetPoint(distance);

        // The input degree is scaled by rotateSpeedFactor, 0.3 by default. LookAt then re-aims the
        // camera exactly at the pivot.
        cam.transform.RotateAround(focusPos, Vector3.up, degree* rotateSpeedFactor);
        
        cam.transform.LookAt(focusPos);
    }

    /// <summary>
    /// Touchs the rotate.
    /// </summary>
    /// <param name="degree">Degree.</param>
    public void TouchRotateVertical(float degree)
    {
        if(isAutoMove)
        {
            return;
        }
        //compute the domino focus point
        Plane p = new Plane(Vector3.up, -1);
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2f, Screen.height / 2f));

        float distance;

        distance = 0;
        p.Raycast(ray, out distance);
        focusPos = ray.GetPoint(distance);

        // Elevation of the view line: acos of the horizontal length over the full length. Example:
        // an offset of (0,-1,1) gives acos(1/1.414), which is 45 degrees.
        Vector3 pos = focusPos - cam.transform.position;
        Vector3 vproject = new Vector3(pos.x, 0, pos.z);
        float currentDegree_radian = Mathf.Acos(vproject.magnitude / pos.magnitude);
        float currentDegree = Mathf.Rad2Deg * currentDegree_radian;

        //check the bounds of the rotation
        if (currentDegree + degree >= xRotationMin && currentDegree + degree <= xRotationMax)
        {
            cam.transform.RotateAround(focusPos, cam.transform.right, degree);
            cam.transform.LookAt(focusPos);
        }
    }

    /// <summary>
    /// Touchs the pinch.
    /// </summary>
    /// <param name="moveSpeed">Move speed (meter per second).</param>
    public void TouchPinch(float moveSpeed)
    {
        if(isAutoMove)
        {
            return;
        }
        // Moves along the view direction. A positive moveSpeed moves forward, and the step is
        // scaled by zoomSpeedFactor, 0.1 by default.
        Vector3 diff = cam.transform.forward * moveSpeed * zoomSpeedFactor;
        Vector3 nnewCamPos = cam.transform.position + diff; ;
        // If any axis would leave the box, the whole step is cancelled, so a pinch never drifts
        // sideways at a border.
        if (nnewCamPos.x < xMin || nnewCamPos.x > xMax)
        {
            diff.x = 0;
            diff.y = 0;
            diff.z = 0;
        }
        if (nnewCamPos.y < yMin || nnewCamPos.y > yMax)
        {
            diff.x = 0;
            diff.y = 0;
            diff.z = 0;
        }
        if (nnewCamPos.z < zMin || nnewCamPos.z > zMax)
        {
            diff.x = 0;
            diff.y = 0;
            diff.z = 0;
        }

        cam.transform.position += diff;
    }

    /// <summary>
    /// Touchs the pinch end.
    /// </summary>
    public void TouchPinchEnd(float moveSpeed)
    {
        if(isAutoMove)
        {
            return;
        }
        Vector3 diff = cam.transform.forward * moveSpeed;
        // The pinch amount is taken as this frame's displacement and converted to a velocity, so
        // the zoom continues as a damped glide.
        Vector3 speed = diff / Time.deltaTime;

        cam.GetComponent<Rigidbody>().velocity = speed;
    }

    /// <summary>
    /// Cameras the move.
    /// </summary>
    /// <param name="vertical">vertical</param>
    /// <param name="moveSpeed">Move speed.</param>
    public void CameraMoveWorldSpace(bool vertical, float moveSpeed)
    {
        if (cam == null)
        {
            ResetCamera();
        }

        if (vertical)
        {
            // The step is flattened onto the horizontal plane and normalized, so every call moves
            // exactly 0.1 units. moveSpeed only chooses the direction, and a vector that projects
            // to zero gives no movement.
            Vector3 diff = Vector3.ProjectOnPlane(cam.transform.forward * moveSpeed, Vector3.up);
            diff.Normalize();
            cam.transform.position += diff * 0.1f;
        }
        else
        {
            Vector3 diff = Vector3.ProjectOnPlane(cam.transform.right * moveSpeed, Vector3.up);
            diff.Normalize();
            cam.transform.position += diff * 0.1f;
        }
    }

    public void CameraMove(bool vertical, float moveSpeed)
    {
        if (cam == null)
        {
            ResetCamera();
        }
        if (vertical)
        {
            // After moving, CheckBounds reverts the camera to its last valid position if it left
            // the box.
            cam.transform.position += cam.transform.forward * moveSpeed;
        }
        else
        {
            cam.transform.position += cam.transform.right * moveSpeed;
        }
        CheckBounds();
    }

    public void CameraZoom(float zoomSpeed)
    {
        if (cam == null)
        {
            ResetCamera();
        }
        // Moves along the camera's up axis. The x clamp runs before CheckBounds, so only a y or z
        // violation reverts the position.
        cam.transform.position += cam.transform.up * zoomSpeed;
        if(cam.transform.position.x < xMin)
        {
            cam.transform.position = new Vector3(xMin, cam.transform.position.y, cam.transform.position.z);
        }
        else if(cam.transform.position.x > xMax)
        {
            cam.transform.position = new Vector3(xMax, cam.transform.position.y, cam.transform.position.z);
        }
        CheckBounds();
    }

    public void CameraTilt()
    {
        if (cam == null)
        {
            ResetCamera();
        }
        // Mouse movement since the previous call, or since the last LastPos set. Half of each
        // pixel of movement becomes a degree of pitch or yaw around the point one unit in front of
        // the viewport centre.
        Vector3 diff = lastPos - Input.mousePosition;
        Vector3 midPoint = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 1));
        cam.transform.RotateAround(midPoint, cam.transform.right, diff.y / 2);
        cam.transform.RotateAround(midPoint, cam.transform.up, -diff.x / 2);
        // Removes any roll that the two orbits introduced, keeping the horizon level.
        cam.transform.rotation = Quaternion.Euler(cam.transform.rotation.eulerAngles.x, cam.transform.rotation.eulerAngles.y, 0);
        lastPos = Input.mousePosition;
    }


    /// <summary>
    /// Check if the camera is in valid position and make the adjustment
    /// </summary>
    public void FixInvalidPosition()
    {
        // Clamps each position axis into the box and the pitch into 20 to 80. The flag is set by
        // any clamp, and position and rotation are both written only when something changed.
        bool rotated = false;
        Vector3 newPos = new Vector3(cam.transform.position.x, cam.transform.position.y, cam.transform.position.z);
        Vector3 newRotation = new Vector3(cam.transform.rotation.eulerAngles.x, cam.transform.rotation.eulerAngles.y, cam.transform.rotation.eulerAngles.z);
        if (cam.transform.position.x < xMin)
        {
            newPos.x = xMin;
            rotated = true;
        }
        else if (cam.transform.position.x > xMax)
        {
            newPos.x = xMax;
            rotated = true;
        }
        if (cam.transform.position.y < yMin)
        {
            newPos.y = yMin;
            rotated = true;
        }
        else if(cam.transform.position.y > yMax)
        {
            newPos.y = yMax;
            rotated = true;
        }
        if (cam.transform.position.z < zMin)
        {
            newPos.z = zMin;
            rotated = true;
        }
        else if (cam.transform.position.z > zMax)
        {
            newPos.z = zMax;
            rotated = true;
        }
        // eulerAngles.x lies in 0 to 360, so a camera tilted above the horizon reads near 360 and
        // is clamped to 80.
        if (cam.transform.rotation.eulerAngles.x < xRotationMin)
        {
            newRotation.x = xRotationMin;
            rotated = true;
        }
        else if (cam.transform.rotation.eulerAngles.x > xRotationMax)
        {
            newRotation.x = xRotationMax;
            rotated = true;
        }
        
        if (rotated)
        {
            cam.transform.position = newPos;
            cam.transform.rotation = Quaternion.Euler(newRotation);
        }
    }

    /// <summary>
    /// Checks the bounds.
    /// </summary>
    /// <returns><c>true</c>, if bounds was checked, <c>false</c> otherwise.</returns>
    public bool CheckBounds()
    {
        // Returns true when the camera is outside the box, and in that case moves it back to
        // lastValidPosition. Otherwise it records the current position as the new valid one.
        bool rotated = false;
        if (cam.transform.position.x < xMin)
        {
            rotated = true;
        }
        else if (cam.transform.position.x > xMax)
        {
            rotated = true;
        }
        if (cam.transform.position.y < yMin)
        {
            rotated = true;
        }
        else if (cam.transform.position.y > yMax)
        {
            rotated = true;
        }
        if (cam.transform.position.z < zMin)
        {
            rotated = true;
        }
        else if (cam.transform.position.z > zMax)
        {
            rotated = true;
        }
        if (!rotated)
        {
            lastValidPosition = cam.transform.position;
        }
        else
        {
            cam.transform.position = lastValidPosition;
        }
        return rotated;
    }

    private void CheckBoundsRotation()
    {
        // Nudges the pitch to 21 or 79, just inside the 20 to 80 range, rather than onto the
        // limit.
        Vector3 newRotation = cam.transform.rotation.eulerAngles;
        if (newRotation.x < 20)
        {
            cam.transform.rotation = Quaternion.Euler(new Vector3(21, newRotation.y, newRotation.z));
        }
        else if (newRotation.x > 80)
        {
            cam.transform.rotation = Quaternion.Euler(new Vector3(79, newRotation.y, newRotation.z));
        }
    }

    ///<summary>
    ///Check if the rotation will be out of the bounds
    /// Return false:　valid, will not be out of bounds or current out of bounds
    /// Return true: current degree is ok, and next degree will be out of bounds
    /// Will change the rotiation of the camera 
    /// </summary>
    private bool CheckBoundsRotation(Vector3 cameraPosition, Vector3 focusPosition, float degree)
    {
        // Uses the same elevation formula as TouchRotateVertical. It returns true and writes a
        // rotation when the current angle is already outside 20 to 80, and returns true without
        // changes when adding degree would leave the range.
        Vector3 pos = focusPosition - cameraPosition;
        Vector3 vproject = new Vector3(pos.x, 0, pos.z);
        float currentDegree_radian = Mathf.Acos(vproject.magnitude / pos.magnitude);
        float currentDegree = Mathf.Rad2Deg * currentDegree_radian;
        if(currentDegree < 20)
        {
            cam.transform.rotation = Quaternion.Euler(new Vector3(20, cam.transform.rotation.y, cam.transform.rotation.z));
            return true;
        }
        else if(currentDegree > 80)
        {
            cam.transform.rotation = Quaternion.Euler(new Vector3(80, cam.transform.rotation.y, cam.transform.rotation.z));
            return true;
        }

        currentDegree = Mathf.Rad2Deg * currentDegree_radian + degree;
        if (currentDegree < 20 || currentDegree > 80)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Write-only. CameraTilt measures mouse movement from this value, so input code sets it when a
    /// tilt drag begins.
    /// </summary>
    public Vector3 LastPos
    {
        set
        {
            lastPos = value;
        }
    }

    public float XMin
    {
        get
        {
            return xMin;
        }
        set
        {
            xMin = value;
        }
    }


    public float XMax
    {
        get
        {
            return xMax;
        }
        set
        {
            xMax = value;
        }
    }


    public float YMax
    {
        get
        {
            return yMax;
        }
        set
        {
            yMax = value;
        }
    }

    public float YMin
    {
        get
        {
            return yMin;
        }
        set
        {
            yMin = value;
        }
    }

    public float ZMin
    {
        get
        {
            return zMin;
        }
        set
        {
            zMin = value;
        }
    }

    public float ZMax
    {
        get
        {
            return zMax;
        }
        set
        {
            zMax = value;
        }
    }

    /// <summary>
    /// Write-only tuning setters for the damping, pinch scale and twist scale used above.
    /// </summary>
    public float MoveResistanceFactor
    {
        set
        {
            moveResistanceFactor = value;
        }
    }
    public float ZoomSpeedFactor
    {
        set
        {
            zoomSpeedFactor = value;
        }
    }

    public float RotateSpeedFactor
    {
        set
        {
            rotateSpeedFactor = value;
        }
    }

    /// <summary>
    /// Lets input code see whether a fly is running, during which touch gestures are ignored.
    /// </summary>
    public bool IsAutoMove
    {
        get
        {
            return isAutoMove;
        }
    }


}
