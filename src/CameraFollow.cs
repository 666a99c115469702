/*
 * Keeps the camera's local X following a target's world X, scaled by rate and clamped to plus or
 * minus limitX; rate 0.5 and limit 1 turn a target x of 3 into a camera x of 1.
 */
using UnityEngine;

public class CameraFollow : GdSingleton<CameraFollow>
{
	[SerializeField]
	private float limitX;
	[SerializeField]
	private float rate;
	[SerializeField]
	private Transform target;

	public static void ResetX()
	{
		instance.transform.SetLocalPosX(0);
	}

	// Use this for initialization
	void Awake () {
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if( target == null ) return;

		float x = target.position.x;
		x *= rate;
		x = Mathf.Min(x, limitX);
		x = Mathf.Max(x, -limitX);
		
		Vector3 pos = transform.localPosition;
		pos.x = x;
		transform.localPosition = pos;
	}
}
