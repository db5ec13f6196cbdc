/*
 * Each frame sorts touch input into a tap, swipe, pinch or two-finger swipe, and separately turns
 * mouse and WASD input into zoom, rotate and move calls on a native free camera. Both handlers
 * build a string describing the type, magnitude and normalized direction, which Update discards.
 * The two paths share macInputEnabled: any recognized touch gesture switches mouse and keyboard
 * control off, and a left click inside targetCamera's viewport switches it back on. Update runs
 * the touch handler before the mouse handler, so a touch gesture turns mouse handling off for that
 * same frame unless a click arrives.
 */
using System.Runtime.InteropServices;
using UnityEngine;

public class TouchInputHandler : MonoBehaviour
{
    /// <summary>
    /// Pixel threshold with two uses: it separates a pinch from parallel two-finger motion, and it
    /// ignores small movement on a touch's Ended frame.
    /// </summary>
    private const float PARALLEL_THRESHOLD = 15.0f;
    /// <summary>
    /// Minimum per-frame movement of the first finger, in pixels, before parallel two-finger motion
    /// counts as a double swipe.
    /// </summary>
    private const float SWIPE_THRESHOLD = 15.0f;

    /// <summary>
    /// Fixed step passed to the native move call for each held movement key on each frame.
    /// </summary>
    private const float MAC_INPUT_SPEED = 20.0f;

    public enum inputType { TAP, SWIPE, PINCH, DOUBLE_SWIPE, NONE};

    void Update()
    {
        HandleTouchInput();
        HandleMacInput();
    }

    public Camera targetCamera;
    public bool macInputEnabled = false;

    string HandleTouchInput()
    {
        Touch[] myTouches = Input.touches;
        float deltaMag = 0.0f;
        inputType type = inputType.NONE;
        Vector2 touchDir = new Vector2(0, 0);
        if (myTouches.Length == 2)
        {
            Touch touchZero = myTouches[0];
            Touch touchOne = myTouches[1];
            // Frames where either finger has just landed are left as NONE.
            if (touchZero.phase != TouchPhase.Began &&
                 touchOne.phase != TouchPhase.Began)
            {

                Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

                // Find the magnitude of the vector (the distance) between the touches in each frame.
                float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

                // Find the difference in the distances between each frame.
                float deltaMagnitudeDiff = (prevTouchDeltaMag - touchDeltaMag);

                // The difference is positive when the fingers move closer. For example, a previous
                // distance of 200 and a current one of 170 give 30, which is above 15, so the
                // result is PINCH with direction (0,1). Going from 200 to 190 gives 10, which
                // falls through to the double-swipe check.
                if (Mathf.Abs(deltaMagnitudeDiff) > PARALLEL_THRESHOLD)
                {
                    if (deltaMagnitudeDiff > 0)
                    {
                        touchDir = new Vector2(0, 1);
                    }
                    else if (deltaMagnitudeDiff < 0)
                    {
                        touchDir = new Vector2(0, -1);
                    }
                    else
                    {
                        touchDir = Vector2.zero;
                    }
                    deltaMag = deltaMagnitudeDiff;
                    type = inputType.PINCH;
                }
                else
                {
                    // Direction and magnitude come from the first finger only.
                    touchDir = getTouchDir(touchZero);
                    deltaMag = touchZero.deltaPosition.magnitude;
                    type = inputType.DOUBLE_SWIPE;
                    if (deltaMag < SWIPE_THRESHOLD)
                    {
                        deltaMag = 0.0f;
                        type = inputType.NONE;
                    }
                }
            }
        }
        else if (myTouches.Length == 1)
        {
            Touch touch = myTouches[0];
            // One finger gives TAP only on its Ended frame when getTouchDir reports no significant
            // motion, and SWIPE when it returns a direction. Stationary frames stay NONE.
            if (touch.phase != TouchPhase.Began)
            {
                touchDir = getTouchDir(touch);
                if (touchDir == Vector2.zero && touch.phase == TouchPhase.Ended)
                {
                    type = inputType.TAP;
                    deltaMag = 0.0f;
                }
                else if (touchDir != Vector2.zero)
                {
                    deltaMag = touch.deltaPosition.magnitude;
                    type = inputType.SWIPE;
                }
            }
        }

        string retStr = "TOUCH EVENT : Type = " + type.ToString() + " : delta Mag = " + deltaMag.ToString() + " : touch Dir = (" + touchDir.x.ToString() + "," + touchDir.y.ToString() + ")";
        // Any recognized touch gesture takes control away from the mouse and keyboard path.
        if (type != inputType.NONE)
        {
            macInputEnabled = false;
        }
        return retStr;
    }

    /// <summary>
    /// Returns a unit direction. It returns zero when the phase is neither Moved nor Ended, or when
    /// an Ended touch moved less than the threshold on its last frame.
    /// </summary>
    Vector2 getTouchDir(Touch touch)
    {
        Vector2 ret;
        switch (touch.phase)
        {
            case TouchPhase.Moved:
                ret = touch.deltaPosition;
                break;
            case TouchPhase.Ended:
                {
                    if (touch.deltaPosition.magnitude < PARALLEL_THRESHOLD)
                    {
                        ret = Vector2.zero;
                    }
                    else
                    {
                        ret = touch.deltaPosition;
                    }
                    break;
                }
            default:
                ret = Vector2.zero;
                break;
        }
        return ret.normalized;
    }

    /// <summary>
    /// Updated only when HandleMacInput gets past its early return, so mouseDiff measures from the
    /// last frame that was handled.
    /// </summary>
    Vector2 prev_mousePos = Vector2.zero;
    public string HandleMacInput()
    {
        float deltaMag = 0.0f;
        inputType type = inputType.NONE;
        Vector2 touchDir = new Vector2(0, 0);

        bool tapped = Input.GetMouseButtonDown(0);

        // Does nothing until mouse input is enabled. A left click is still processed, because that
        // click is what enables it.
        if (!macInputEnabled && !tapped)
        {
            return "TOUCH EVENT : Type = " + type.ToString() + " : delta Mag = " + deltaMag.ToString() + " : touch Dir = (" + touchDir.x.ToString() + "," + touchDir.y.ToString() + ")";
        }

        Vector2 mousePos = new Vector2(
            Input.mousePosition.x,
            Input.mousePosition.y);
        Vector2 mouseDiff = mousePos - prev_mousePos;
        float mouseScroll = Input.mouseScrollDelta.y;

        bool rotate = Input.GetMouseButton(1);

        bool forwards = Input.GetKey(KeyCode.W);
        bool left = Input.GetKey(KeyCode.A);
        bool backwards = Input.GetKey(KeyCode.S);
        bool right = Input.GetKey(KeyCode.D);

        // Scroll becomes zoom. deltaMag is twice the scroll delta and its negation is sent, so
        // scrolling up by 1 sends -2.
        if (mouseScroll != 0.0f)
        {
            type = inputType.PINCH;
            deltaMag = mouseScroll * 2.0f;
            if (deltaMag > 0)
            {
                touchDir = new Vector2(0, 1);
            }
            else if (deltaMag < 0)
            {
                touchDir = new Vector2(0, -1);
            }
            else
            {
                touchDir = Vector2.zero;
            }

            UnityWorldVizFreeCameraZoom(-deltaMag);
        }
        // Scroll, rotate and keys are checked in that order. A later match overwrites type,
        // deltaMag and touchDir in the returned string, while each one still makes its own camera
        // call.
        if (rotate)
        {
            type = inputType.DOUBLE_SWIPE;
            deltaMag = mouseDiff.magnitude;
            touchDir = mouseDiff.normalized;

            // For example, a 250-pixel horizontal drag gives a yaw of (250/500)*π, which is π/2.
            float divideThisForLessSensitive = 500.0f;
            float yaw = (mouseDiff.x / divideThisForLessSensitive) * Mathf.PI;
            float pitch = (mouseDiff.y / divideThisForLessSensitive) * Mathf.PI;

            UnityWorldVizFreeCameraRotate(yaw, pitch);
        }
        if (forwards || backwards || left || right)
        {
            type = inputType.SWIPE;
            deltaMag = MAC_INPUT_SPEED;

            // When opposite keys are both held, both moves are sent and cancel out, and the later
            // key decides touchDir.
            if (forwards)
            {
                touchDir.y = 1;
                UnityWorldVizFreeCameraMove(deltaMag, 0, 0);
            }
            if (backwards)
            {
                touchDir.y = -1;
                UnityWorldVizFreeCameraMove(-deltaMag, 0, 0);
            }
            if (left)
            {
                touchDir.x = -1;
                UnityWorldVizFreeCameraMove(0, -deltaMag, 0);
            }
            if (right)
            {
                touchDir.x = 1;
                UnityWorldVizFreeCameraMove(0, deltaMag, 0);
            }
        }
        else if (tapped)
        {
            if (targetCamera.pixelRect.Contains(mousePos))
            {
                type = inputType.TAP;
                macInputEnabled = true;
            }
            else
            {
                macInputEnabled = false;
            }

        }

        string retStr = "TOUCH EVENT : Type = " + type.ToString() + " : delta Mag = " + deltaMag.ToString() + " : touch Dir = (" + touchDir.x.ToString() + "," + touchDir.y.ToString() + ")";

        prev_mousePos = mousePos;

        return retStr;
    }

    [DllImport("DriveEngine")]
    private static extern void UnityWorldVizFreeCameraZoom(float zoom);
    [DllImport("DriveEngine")]
    private static extern void UnityWorldVizFreeCameraMove(float forwardBackward, float rightLeft, float upDown);
    [DllImport("DriveEngine")]
    private static extern void UnityWorldVizFreeCameraRotate(float yaw, float pitch);
}
