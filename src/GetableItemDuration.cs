/*
 * Removes an item 10 seconds after it appears and makes its child renderer blink for the last 3
 * seconds (duration 10 × blinkRate 0.3). While the static canCountDown is false, the timer is held
 * at full, so the countdown restarts from 10 when it is turned back on.
 */
using UnityEngine;

public class GetableItemDuration : MonoBehaviour {
    public static bool canCountDown = true;

    float curDur;
    GdBlinkRenderer blink;

    readonly float duration = 10f;
    readonly float blinkRate = 0.3f;

    void Awake () {
        curDur = duration;
        blink = GetComponentInChildren<GdBlinkRenderer>();
    }

    void Update () {
        // countdown
        if (canCountDown) {
            curDur -= Time.deltaTime;
            if (curDur <= 0f) {
                Destroy(gameObject);
            }
        } else {
            curDur = duration;
        }

        // blink
        bool enableBlink = curDur <= duration * blinkRate;
        // Writing the flag only when its state changes avoids setting it every frame.
        if (!blink.blink && enableBlink) {
            blink.blink = true;
        } else if (blink.blink && !enableBlink) {
            blink.blink = false;
        }
    }
}
