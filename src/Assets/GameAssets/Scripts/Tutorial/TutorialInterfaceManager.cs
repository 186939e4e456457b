/*
 * Turns EasyTouch gestures into camera actions for the tutorial scene. Each gesture handler picks
 * an action from the input mode: one-finger drags and swipes pan or rotate, pinches zoom, twists
 * rotate only in Normal mode, two-finger drags and swipes pan only in TwoFingered mode, and a long
 * tap switches views. Rotate, Pan and Zoom then dispatch on the UI manager's current state to the
 * matching camera method of the game manager, and do nothing while the camera manager is moving
 * automatically. Two flags, exposed as properties, let other scripts block view switching or
 * rotating and panning.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;
using System.Collections;

public class TutorialInterfaceManager : MonoBehaviour {
    public TutorialGameUIManager currentTGameUIManager;
    public TutorialGameManager currentTGameManagerScript;
    public TutorialCameraManagerScript currentTCameraManagerScript;

    /// <summary>
    /// Default mode: one-finger drags rotate the camera and two-finger drags pan it.
    /// </summary>
    public InputMode currenctInputMode = InputMode.TwoFingered;

    /// <summary>
    /// Set once a long tap has switched views, so holding the finger cannot trigger a second
    /// switch; FingerTouchStart clears it on the next touch.
    /// </summary>
    private bool isLongTouching;
    /// <summary>
    /// Set at touch start by CheckCanRotate when the finger lands on a Foundation-tagged object; in
    /// Foundation mode it makes one-finger drags rotate instead of pan.
    /// </summary>
    private bool isRotating;
    /// <summary>
    /// When true, LongTap returns early, so no view switching happens.
    /// </summary>
    private bool lockPlayerViewState = false;
    /// <summary>
    /// When true, Rotate and Pan return at once; zooming is not affected.
    /// </summary>
    private bool disableMovement = false;

    /// <summary>
    /// Lazy singleton: the first access searches the scene for an active instance and caches it; a
    /// missing instance leaves it null and the search repeats on the next access.
    /// </summary>
    public static TutorialInterfaceManager S
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(TutorialInterfaceManager)) as TutorialInterfaceManager;
                return instance;
            }

            return instance;
        }
    }
    private static TutorialInterfaceManager instance;

    void Start()
    {
        // A touch counts as a long tap after being held for 0.4 seconds.
        EasyTouch.SetLongTapTime(0.4f);
    }

    #region EVENT
    /// <summary>
    /// The game manager's canZoomOut flag is true only while two fingers are down; DoubleTouchEnd
    /// clears it.
    /// </summary>
    public void DoubleTouchStart(Gesture newGesture)
    {
        currentTGameManagerScript.canZoomOut = true;
    }

    public void DoubleTouchEnd(Gesture newGesture)
    {
        currentTGameManagerScript.canZoomOut = false;
    }

    /// <summary>
    /// Each new touch halts the camera manager's touch-driven movement, re-arms long-tap view
    /// switching, and decides from what lies under the finger whether Foundation-mode drags will
    /// rotate.
    /// </summary>
    public void FingerTouchStart(Gesture newGesture)
    {
        currentTCameraManagerScript.TouchStop();
        isLongTouching = false;

        switch (currentTGameUIManager.CurrentUIState)
        {
            case TutorialGameUIManager.UIState.Exterior:
            {
                break;
            }
            case TutorialGameUIManager.UIState.Interior:
            {
                break;
            }
            case TutorialGameUIManager.UIState.Room:
            {
                break;
            }
        }

        CheckCanRotate(newGesture.position);
    }

    public void SimpleTap(Gesture newGesture)
    {
        
    }

    /// <summary>
    /// One-finger drag: Normal pans, Foundation rotates only when the touch began on a foundation
    /// and pans otherwise, and TwoFingered rotates.
    /// </summary>
    public void Drag(Gesture newGesture)
    {
        if (newGesture.touchCount == 1)
        {
            switch (currenctInputMode)
            {
                case InputMode.Normal:
                {
                    Pan(newGesture);
                    break;
                }
                case InputMode.Foundation:
                {
                    if (isRotating)
                    {
                        Rotate(newGesture);
                    }
                    else
                    {
                        Pan(newGesture);
                    }
                    break;
                }
                case InputMode.TwoFingered:
                {
                    Rotate(newGesture);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Same routing as Drag, so a one-finger swipe moves the camera the same way as a drag.
    /// </summary>
    public void Swipe(Gesture newGesture)
    {
        if (newGesture.touchCount == 1)
        {
            switch (currenctInputMode)
            {
                case InputMode.Normal:
                {
                    Pan(newGesture);
                    break;
                }
                case InputMode.Foundation:
                {
                    if (isRotating)
                    {
                        Rotate(newGesture);
                    }
                    else
                    {
                        Pan(newGesture);
                    }
                    break;
                }
                case InputMode.TwoFingered:
                {
                    Rotate(newGesture);
                    break;
                }
            }
        }
    }

    public void DragEnd(Gesture newGesture)
    {
        
    }

    public void SwipeEnd(Gesture newGesture)
    {
        
    }

    /// <summary>
    /// All three modes zoom on a two-finger pinch.
    /// </summary>
    public void Pinch(Gesture newGesture)
    {
        if (newGesture.touchCount == 2)
        {
            switch (currenctInputMode)
            {
                case InputMode.Normal:
                {
                    Zoom(newGesture);
                    break;
                }
                case InputMode.Foundation:
                {
                    Zoom(newGesture);
                    break;
                }
                case InputMode.TwoFingered:
                {
                    Zoom(newGesture);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// A two-finger twist rotates only in Normal mode; Foundation and TwoFingered ignore it.
    /// </summary>
    public void Twist(Gesture newGesture)
    {
        if (newGesture.touchCount == 2)
        {
            switch (currenctInputMode)
            {
                case InputMode.Normal:
                {
                    Rotate(newGesture);
                    break;
                }
                case InputMode.Foundation:
                {
                    break;
                }
                case InputMode.TwoFingered:
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Two-finger drags pan only in TwoFingered mode, pairing with one-finger rotation there;
    /// SwipeTwoFinger routes the same way.
    /// </summary>
    public void DragTwoFinger(Gesture newGesture)
    {
        if (newGesture.touchCount == 2)
        {
            switch (currenctInputMode)
            {
                case InputMode.Normal:
                {
                    break;
                }
                case InputMode.Foundation:
                {
                    break;
                }
                case InputMode.TwoFingered:
                {
                    Pan(newGesture);
                    break;
                }
            }
        }
    }

    public void SwipeTwoFinger(Gesture newGesture)
    {
        if (newGesture.touchCount == 2)
        {
            switch (currenctInputMode)
            {
                case InputMode.Normal:
                {
                    break;
                }
                case InputMode.Foundation:
                {
                    break;
                }
                case InputMode.TwoFingered:
                {
                    Pan(newGesture);
                    break;
                }
            }
        }
    }

    public void DragTwoFingerEnd(Gesture newGesture)
    {

    }

    public void SwipeTwoFingerEnd(Gesture newGesture)
    {

    }

    public void PinchEnd(Gesture newGesture)
    {

    }

    public void TwistEnd(Gesture newGesture)
    {

    }

    /// <summary>
    /// Every mode tries a view switch on a long tap unless LockPlayerViewState is set;
    /// ViewSwitching applies further checks.
    /// </summary>
    public void LongTap(Gesture newGesture)
    {
        if (lockPlayerViewState)
            return;
        switch (currenctInputMode)
        {
            case InputMode.Normal:
            {
                    ViewSwitching(newGesture);
                break;
            }
            case InputMode.Foundation:
            {
                    ViewSwitching(newGesture);
                break;
            }
            case InputMode.TwoFingered:
            {
                    ViewSwitching(newGesture);
                break;
            }
        }
    }

    public void DoubleTap(Gesture newGesture)
    {

    }
    #endregion

    #region FUNCTION
    IEnumerator LateHideRoof(bool isHide)
    {
        yield return new WaitForSeconds(currentTCameraManagerScript.autoMoveTime / 2);
    }

    /// <summary>
    /// Casts a ray from the main camera through the touch point with no distance limit; isRotating
    /// becomes true only when the nearest hit carries the Foundation tag, and with no hit the
    /// default RaycastHit has a null collider, so it becomes false.
    /// </summary>
    public void CheckCanRotate(Vector3 touchPosition)
    {
        RaycastHit hit = new RaycastHit();
        Ray ray = Camera.main.ScreenPointToRay(touchPosition);

        Physics.Raycast(ray, out hit);

        if (hit.collider != null && hit.collider.gameObject.tag == "Foundation")
        {
            isRotating = true;
        }
        else
        {
            isRotating = false;
        }
    }

    /// <summary>
    /// Turns the gesture into a rotation angle scaled for the mode and hands it to the rotate
    /// method of the current UI state; skipped when movement is disabled, while the camera moves
    /// automatically, or when the gesture is over the UI.
    /// </summary>
    void Rotate(Gesture newGesture)
    {
        if (disableMovement)
            return;
        float angle = 0;

        // Normal uses the negated twist angle divided by 20; Foundation and TwoFingered use the
        // negated horizontal finger movement divided by 10 and 3, so dragging right gives a
        // negative angle; for example a 30 px rightward drag in TwoFingered gives -10.
        switch (currenctInputMode)
        {
            case InputMode.Normal:
            {
                angle = (-newGesture.twistAngle) / 20;

                break;
            }
            case InputMode.Foundation:
            {
                angle = -newGesture.deltaPosition.x / 10;
                break;
            }
            case InputMode.TwoFingered:
            {
                angle = -newGesture.deltaPosition.x / 3;
                break;
            }
        }

        if (!currentTCameraManagerScript.IsAutoMove && !newGesture.isOverGui)
        {
            switch (currentTGameUIManager.CurrentUIState)
            {
                case TutorialGameUIManager.UIState.Exterior:
                    {
                        currentTGameManagerScript.RotateCamera_Exterior(angle);
                        break;
                    }
                case TutorialGameUIManager.UIState.Interior:
                    {
                        currentTGameManagerScript.RotateCamera_House(angle);
                        break;
                    }
                case TutorialGameUIManager.UIState.Room:
                    {
                        currentTGameManagerScript.RotateCamera_Room(angle);
                        break;
                    }
                case TutorialGameUIManager.UIState.Interior_TopDown:
                {
                    // In the top-down view, TwoFingered mode replaces the scaled angle with how
                    // far the finger turned around the screen centre between its previous and
                    // current positions, so circling the finger spins the view.
                    if (currenctInputMode == InputMode.TwoFingered)    
                    {
                        Vector2 screenCenter = new Vector2(Screen.width / 2, Screen.height / 2);
                        Vector2 prevVector = (newGesture.position - newGesture.deltaPosition) - screenCenter;
                        // Vector2.Angle is unsigned (0 to 180), so points below the centre are
                        // mirrored into 180 to 360 to give a full bearing.
                        float prevAngle = Vector2.Angle(Vector2.right, prevVector);
                        if (prevVector.y < 0) { prevAngle = 360 - prevAngle;}
                    
                        Vector2 currentVector = newGesture.position - screenCenter;
                        float currentAngle = Vector2.Angle(Vector2.right, currentVector);
                        if (currentVector.y < 0) { currentAngle = 360 - currentAngle;}
                    
                        // Wraps the difference into -180 to 180 so crossing the 0/360 seam gives a
                        // small turn: for example a previous bearing of 350 and a current one of
                        // 10 give -340, which becomes 20.
                        angle = currentAngle - prevAngle;
                        angle = angle % 360;
                        if (angle > 180) { angle -= 360; }
                        else if (angle < -180) { angle = 360 + angle; }

                        // Limits one update to 20 degrees either way, so a large jump between
                        // frames turns the view at most 20 degrees.
                        float maxAngle = 20;
                        if (angle >= 0)
                        {
                            angle = Mathf.Min(maxAngle, angle);
                            currentTGameManagerScript.RotateCamera_House_TopDown(angle);
                        }
                        else
                        {
                            angle = Mathf.Max(-maxAngle, angle);
                            currentTGameManagerScript.RotateCamera_House_TopDown(angle);
                        }
                    }
                    else
                    {
                            // Other modes pass the mode-scaled angle through unchanged.
                            currentTGameManagerScript.RotateCamera_House_TopDown(angle);
                    }
                    break;
                }
                case TutorialGameUIManager.UIState.Exterior_Eye:
                {
                    currentTGameManagerScript.RotateCamera_Exterior_Eye(angle);
                    break;
                }
                case TutorialGameUIManager.UIState.Room_Eye:
                {
                    currentTGameManagerScript.RotateCamera_Room_Eye(angle);
                    break;
                }
                case TutorialGameUIManager.UIState.Room_Inner:
                    {
                        currentTGameManagerScript.RotateCamera_Room_Inner(angle);
                        break;
                    }
                case TutorialGameUIManager.UIState.Room_Person:
                {
                    currentTGameManagerScript.RotateCamera_Room_Person(angle);
                    break;
                }
            }

        }
    }

    /// <summary>
    /// Pans the camera of the current UI state with the gesture's start position, negated movement
    /// and time step; skipped when movement is disabled or while the camera moves automatically,
    /// and Room_Inner has no case, so panning does nothing there.
    /// </summary>
    void Pan(Gesture newGesture)
    {
        if (disableMovement)
            return;
        switch (currenctInputMode)
        {
            case InputMode.Normal:
            {
                break;
            }
            case InputMode.Foundation:
            {
                break;
            }
            case InputMode.TwoFingered:
            {
                break;
            }
        }

        if (!currentTCameraManagerScript.IsAutoMove)
        {
            switch (currentTGameUIManager.CurrentUIState)
            {
                case TutorialGameUIManager.UIState.Exterior:
                    {
                        currentTGameManagerScript.PanCamera_Exterior(newGesture.startPosition, -newGesture.deltaPosition, newGesture.deltaTime);
                        break;
                    }
                case TutorialGameUIManager.UIState.Interior:
                    {
                        currentTGameManagerScript.PanCamera_House(newGesture.startPosition, -newGesture.deltaPosition, newGesture.deltaTime);
                        break;
                    }
                case TutorialGameUIManager.UIState.Room:
                    {
                        currentTGameManagerScript.PanCamera_Room(newGesture.startPosition, -newGesture.deltaPosition, newGesture.deltaTime);
                        break;
                    }
                // The eye views divide the movement by 20 and the person view by 80, so the same
                // drag moves those cameras far less than the orbit views.
                case TutorialGameUIManager.UIState.Room_Eye:
                {
                    currentTGameManagerScript.PanCamera_Room_Eye(newGesture.startPosition, -newGesture.deltaPosition/20, newGesture.deltaTime);
                    break;
                }
                    case TutorialGameUIManager.UIState.Interior_TopDown:
                    {
                        currentTGameManagerScript.PanCamera_House_TopDown(newGesture.startPosition, -newGesture.deltaPosition, newGesture.deltaTime);
                        break;
                    }
                    case TutorialGameUIManager.UIState.Exterior_Eye:
                    {
                        currentTGameManagerScript.PanCamera_Exterior_Eye(newGesture.startPosition, -newGesture.deltaPosition/20, newGesture.deltaTime);
                        break;
                    }
                case TutorialGameUIManager.UIState.Room_Person:
                    {
                        currentTGameManagerScript.PanCamera_Room_Person(newGesture.startPosition, -newGesture.deltaPosition/80, newGesture.deltaTime);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Only automatic camera movement blocks zooming; DisableMovement does not.
    /// </summary>
    void Zoom(Gesture newGesture)
    {
        switch (currenctInputMode)
        {
            case InputMode.Normal:
            {
                break;
            }
            case InputMode.Foundation:
            {
                break;
            }
            case InputMode.TwoFingered:
            {
                break;
            }
        }

        if (!currentTCameraManagerScript.IsAutoMove)
        {
            switch (currentTGameUIManager.CurrentUIState)
            {
                // The orbit views negate the pinch change (Exterior divides by 25, Interior, Room
                // and the top-down view by 50), while the eye and inner views keep its sign
                // (Exterior_Eye by 15, the others by 50); for example a pinch change of 50 gives
                // -2 in Exterior and +1 in Room_Eye. Room_Person does not zoom.
                case TutorialGameUIManager.UIState.Exterior:
                    currentTGameManagerScript.ZoomCamera_Exterior(-newGesture.deltaPinch / 25);
                    break;
                case TutorialGameUIManager.UIState.Interior:
                    currentTGameManagerScript.ZoomCamera_House(-newGesture.deltaPinch / 50);
                    break;
                case TutorialGameUIManager.UIState.Room:
                    currentTGameManagerScript.ZoomCamera_Room(-newGesture.deltaPinch / 50);
                    break;
                case TutorialGameUIManager.UIState.Interior_TopDown:
                    currentTGameManagerScript.ZoomCamera_House_TopDown(-newGesture.deltaPinch / 50);
                    break;
                    case TutorialGameUIManager.UIState.Exterior_Eye:
                    {
                        currentTGameManagerScript.ZoomCamera_Exterior_Eye(newGesture.deltaPinch / 15);
                        break;
                    }
                case TutorialGameUIManager.UIState.Room_Eye:
                {
                    currentTGameManagerScript.ZoomCamera_Room_Eye(newGesture.deltaPinch / 50);
                    break;
                }
                    case TutorialGameUIManager.UIState.Room_Inner:
                {
                        currentTGameManagerScript.ZoomCamera_Room_Inner(newGesture.deltaPinch / 50);
                        break;
                    }
                case TutorialGameUIManager.UIState.Room_Person:
                    break;
            }
        }
    }

    /// <summary>
    /// Switches the view one level inward, only for a single finger not over the UI, with no
    /// automatic camera movement and no switch yet during this touch: Interior and the top-down
    /// view enter the room under the touch point, the two exterior views go to the interior, and
    /// the room views do nothing.
    /// </summary>
    void ViewSwitching(Gesture newGesture)
    {
        switch (currenctInputMode)
        {
            case InputMode.Normal:
            {
                break;
            }
            case InputMode.Foundation:
            {
                break;
            }
            case InputMode.TwoFingered:
            {
                break;
            }
        }

        if (!newGesture.isOverGui && newGesture.touchCount < 2 && !currentTCameraManagerScript.IsAutoMove && !isLongTouching)
        {
            // Set before dispatching, so a second long tap during the same touch is ignored.
            isLongTouching = true;
            switch (currentTGameUIManager.CurrentUIState)
            {
                case TutorialGameUIManager.UIState.Interior:
                {
                    currentTGameManagerScript.InteriorToRoom(newGesture.position);
                    break;
                }
                    case TutorialGameUIManager.UIState.Interior_TopDown:
                    {
                        currentTGameManagerScript.Interior_TopDownToRoom(newGesture.position);
                        break;
                    }
                case TutorialGameUIManager.UIState.Room:
                {
                    break;
                }
                case TutorialGameUIManager.UIState.Room_Eye:
                {
                    break;
                }
                case TutorialGameUIManager.UIState.Room_Inner:
                {
                    break;
                }
                    case TutorialGameUIManager.UIState.Exterior_Eye:
                        {
                            currentTGameManagerScript.Exterior_EyeToInterior();
                            break;
                        }
                case TutorialGameUIManager.UIState.Exterior:
                {
                    currentTGameManagerScript.ExteriorToInterior();
                    break;
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Other scripts set this to block long-tap view switching.
    /// </summary>
    public bool LockPlayerViewState
    {
        get { return lockPlayerViewState; }
        set { lockPlayerViewState = value; }
    }

    /// <summary>
    /// Other scripts set this to block Rotate and Pan.
    /// </summary>
    public bool DisableMovement
    {
        get{ return disableMovement; }
        set {disableMovement = value;}
    }

    /// <summary>
    /// Selects how Drag, Swipe, Pinch, Twist and the two-finger handlers route gestures.
    /// </summary>
    public enum InputMode 
    {
        Normal,
        Foundation,
        TwoFingered
    }
}
