/*
 * Holds scroll tuning and a fixed horizontal limit, exposed as static properties read through the
 * singleton instance.
 */
using UnityEngine;

public class GameParam : GdSingleton<GameParam> {
    [SerializeField] private bool _dbgStopScroll;
    [SerializeField] private float _scrollSpeed;
    [SerializeField] private float _scrollSpeedForNormal;

    public static float scrollSpeed {
        get {
            return !instance._dbgStopScroll ? (GameManager.difficulty == Difficulty.Normal ?
                 instance._scrollSpeedForNormal : instance._scrollSpeed) : 0f;
        }
    }

    /// <summary>
    /// Current speed over the base speed: Normal at 2 with base 4 gives 0.5, and a stopped scroll
    /// gives 0.
    /// </summary>
    public static float scrollSpeedRate {
        get {
            return scrollSpeed / instance._scrollSpeed;
        }
    }

    public static float xLimit {
        get {
            return 4.8f;
        }
    }
}
