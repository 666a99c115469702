/*
 * Scrubs the Route_line animation to stage progress: Awake stops the animator, and Update sets its
 * normalized time each frame.
 */
using UnityEngine;

/// <summary>
/// RoutePlate
/// </summary>
public class UIRouteLine : MonoBehaviour {
    [SerializeField, Range(0f, 1f)]     float    t;

    [SerializeField]     Animator anmLine;

	// Use this for initialization
	void Awake () {
        anmLine.speed = 0f;
    }

	void Update () {
        float ft = Mathf.Clamp(StageManager.curProgress, 0f, 1f);
        anmLine.Play("Route_line", -1, ft);
	}
}
