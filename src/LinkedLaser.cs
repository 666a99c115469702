/*
 * Draws a laser beam that grows from this object toward a target relay. Fire stores the target and
 * starts MainLoop, and Update steps that loop each frame. The beam turns so its local Y axis
 * points at the target, then its Y scale grows linearly up to the distance. When it arrives, it
 * raises eventOnReachRelay with that target.
 */
using UnityEngine;
using System;
using System.Collections;

public class LinkedLaser : GdMonoBehaviour {

	[SerializeField]
	float		laserSpd;

	LinkedLaserRelay	target;
	GdCoroutine			mainLoop = new GdCoroutine();

	public event Action<LinkedLaserRelay>	eventOnReachRelay;

	public void Fire( LinkedLaserRelay target ) {
		this.target = target;
		mainLoop.Start( MainLoop() );
	}

	void Start() {
		// Start hides the beam, so nothing shows before the first loop step sets a scale.
		transform.SetScaleY( 0 );
	}

	void Update() {
		mainLoop.Update();
	}

	IEnumerator MainLoop() {
		// Direction and length are taken once when the loop starts, so a target that moves
		// afterwards is not followed.
		Vector2 toTarget = target.transform.GetPos2d() - transform.GetPos2d();
		float	aimScale = toTarget.magnitude;

		toTarget /= aimScale;
		// Growth time is distance over speed. For example, a distance of 4 at laserSpd 8 gives 0.5
		// seconds, and after 0.25 seconds the Y scale is 4 * (1 - 0.25/0.5) = 2.
		float sec = aimScale / laserSpd;
		float curSec = sec;
		transform.rotation = Quaternion.FromToRotation( Vector2.up, toTarget );
		while ( curSec > 0f ) {
			curSec -= Time.deltaTime;
			// Clamping at zero makes the last step land exactly on the full length.
			curSec = Mathf.Max( curSec, 0f );
			float s = aimScale * (1f - curSec/sec);
			transform.SetScaleY( s );
			yield return null;
		}
		GdUtil.Call( eventOnReachRelay, target );
	}

}
