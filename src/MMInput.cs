/*
 * Turns editor mouse and keyboard input, or device touches, into static per-frame flags: proceed,
 * shot, and one tracked move touch with its current and previous position. Update uses the PC path
 * in the editor and the touch path elsewhere, and does nothing while GdTimeManager.paused, so the
 * flags keep their last values during a pause. Player flags are produced only while
 * enableControlPlayer is true, and turning it off clears them and forgets the tracked finger.
 * moveTouchPos minus lastMoveTouchPos gives the movement since the previous update.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class MMInput : GdSingleton<MMInput> {
    public static event Action<bool> eventOnPause;
    public static bool debugPausing;

    public static bool proceed { get; private set; }
    public static bool shot { get; private set; }
    public static bool moveTouchBegan { get; private set; }
    public static bool moveTouch { get; private set; }
    public static Vector2 moveTouchPos { get; private set; }
    public static Vector2 lastMoveTouchPos { get; private set; }
    public static bool enableControlPlayer {
        get {
            return instance._enableControlPlayer;
        }
        set {
            instance._enableControlPlayer = value;

            // disable
            if (!value) {
                shot = false;
                moveTouchBegan = false;
                moveTouch = false;
                // Forgetting the finger means the next tracked touch starts fresh, so its first
                // movement is zero rather than a jump from the old position.
                instance.moveTouchFingerId = INVALID_FINGER_ID;
            }
        }
    }

    bool _enableControlPlayer;
    const int INVALID_FINGER_ID = -1;
    int moveTouchFingerId = INVALID_FINGER_ID;

    void Update () {
        if (GdTimeManager.paused) {
            return;
        }

        if (Application.isEditor) {
            UpdatePc();
        } else {
            UpdateTouch();
        }
    }

    public void SwitchDebug () {
        debugPausing = !debugPausing;
        if (eventOnPause != null) eventOnPause(debugPausing);
    }

    bool UpdateDebugPausing () {
        if (Application.isEditor) {
            return UpdateDebugPausingForPC();
        } else {
            return UpdateDebugPausingForTouch();
        }
    }

    bool UpdateDebugPausingForPC () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            SwitchDebug();
            return true;
        }
        if (EventSystem.current.IsPointerOverGameObject()) {
            return true;
        }

        return false;
    }

    bool UpdateDebugPausingForTouch () {
        if (Input.touchCount > 0) {
            if (Input.GetTouch(0).phase == TouchPhase.Began) {
                if (EventSystem.current.
                        IsPointerOverGameObject(Input.GetTouch(0).fingerId)) {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// The left mouse button stands in for the move touch, and the right button or Space fires a
    /// shot. Space and a left click also set proceed.
    /// </summary>
    void UpdatePc () {
        proceed = Input.GetKeyDown(KeyCode.Space) || 
            Input.GetMouseButtonDown(0);

        if (enableControlPlayer) {
            shot = Input.GetMouseButtonDown(1) ||
                Input.GetKeyDown(KeyCode.Space); 
            moveTouch = Input.GetMouseButton(0);
            moveTouchBegan = Input.GetMouseButtonDown(0);

            // The finger id 1 marks the mouse as tracked. The first frame sets both positions to
            // the cursor so the first movement is zero, and later frames shift the current
            // position into lastMoveTouchPos.
            if (moveTouchFingerId == INVALID_FINGER_ID) {
                moveTouchFingerId = 1;
                lastMoveTouchPos = Input.mousePosition;
                moveTouchPos = Input.mousePosition;
            } else {
                lastMoveTouchPos = moveTouchPos;
                moveTouchPos = Input.mousePosition;
            }
        }
    }

    void UpdateTouch () {
        int touchNumBegan = 0;
        foreach (var touch in Input.touches) {
            if (touch.phase == TouchPhase.Began) {
                touchNumBegan++;
            }
        }

        // proceed needs exactly one new touch this frame, so two fingers landing together do not
        // count.
        proceed = touchNumBegan == 1;

        // The flags are cleared every frame before the early return, so turning control off never
        // leaves them stuck on.
        shot = false;
        moveTouchBegan = false;
        moveTouch = false;
        if (!enableControlPlayer) return;

        foreach (var touch in Input.touches) {
            // With no tracked finger, the first touch in the list is adopted, and both positions
            // are set to it so its first movement is zero.
            if (moveTouchFingerId == INVALID_FINGER_ID) {
                moveTouchBegan = true;
                moveTouch = true;
                moveTouchFingerId = touch.fingerId;
                lastMoveTouchPos = touch.position;
                moveTouchPos = touch.position;
                break;
            }
            if (touch.fingerId == moveTouchFingerId) {
                // The tracked finger counts only while Moved or Stationary. In any other phase it
                // goes unmatched and is dropped below.
                if (touch.phase == TouchPhase.Moved ||
                        touch.phase == TouchPhase.Stationary) {
                    moveTouch = true;
                    lastMoveTouchPos = moveTouchPos;
                    moveTouchPos = touch.position;
                    break;
                }
            }
        }

        // Dropping the id lets a new touch be adopted on the next frame.
        if (!moveTouch) {
            moveTouchFingerId = INVALID_FINGER_ID;
        }

        // A shot is a new touch while at least two fingers are down, for example a second finger
        // tapping while the first one drags.
        if (Input.touchCount >= 2 && touchNumBegan >= 1) shot = true;
    }
}
