/*
 * Moves an obstacle upward, then drops it after it hits a wall. MainLoop first rushes up at 2.5 ×
 * speedY for 0.3 seconds, randomized to 0.15–0.45 s when enableRandomSpd is set, and then cruises
 * at velocity with its y scaled by 0.8–1.0. Meanwhile SwingLoop wobbles the rotation with an
 * amplitude that dies away. Until the first wall overlap, Update box-casts for walls; a hit
 * replaces MainLoop with FallLoop, which plays the impact, stops the wobble and falls at 1.1 × the
 * scroll speed.
 */
using System.Collections;
using UnityEngine;


public class FlyingObstacle : GdMonoBehaviour {



	#region Editor
	[SerializeField] float speedY;
	[SerializeField] Transform rotRoot;
	[SerializeField] AudioSource audioSource;
	[SerializeField] AudioClip seImpact;
	#endregion




	#region Properties
	public Vector2 velocity { get; set; }

	public bool enableRandomSpd { get; set; }
	#endregion



	bool hitWall;
	BoxCollider2D boxCol;
	GdCoroutine mainLoop = new GdCoroutine();
	GdCoroutine swingLoop = new GdCoroutine();





	void Awake() {
		enableRandomSpd = true;

		velocity = new Vector2( 0f, speedY );

		boxCol = GetComponent<BoxCollider2D>();

		mainLoop.Start( MainLoop() );
	}
	void Update() {
		mainLoop.Update();
		swingLoop.Update();

		if ( !hitWall ) {
			CheckWall();
		}


	}


	void CheckWall() {
		// A cast of zero distance only tests overlap at the current position.
		RaycastHit2D hit = Physics2D.BoxCast( transform.position, boxCol.size, 0, Vector2.up, 0, LayerMask.GetMask("Wall") );
		if ( hit ) {
			hitWall = true;
			// hitWall makes the switch to FallLoop happen once.
			mainLoop.Start( FallLoop() );
		}
	}



	IEnumerator MainLoop() {

		swingLoop.Start( SwingLoop() );


		float sec = 0.3f;
		if ( enableRandomSpd ) {
			sec *= Random.Range( 0.5f, 1.5f );
		}
		while ( true ) {

			sec -= Time.deltaTime;
			if ( sec <= 0f ) {
				break;
			}


			float spd = speedY * 2.5f;
			transform.Translate( Vector2.up * spd * Time.deltaTime, Space.World );

			yield return null;
		}


		Vector2 v = velocity;
		if ( enableRandomSpd ) {
			v.y *= Random.Range( 0.8f, 1f );
		}

		while ( true ) {

			transform.Translate( v*Time.deltaTime, Space.World );

			yield return null;
		}
	}





	IEnumerator

	FallLoop() {

		audioSource.loop = false;
		audioSource.clip = seImpact;
		audioSource.pitch = 1f;
		audioSource.volume = 0.3f;
		audioSource.Play();
		ExplosionManager.CreateMisfire( transform.position, false );

		Vector2 vel = velocity;
		float rate = 1.1f;
		vel.y = -GameParam.scrollSpeed * rate;
		velocity = vel;

		swingLoop.Stop();
		// Rotation is reset first, so the translation in local space that follows moves along the
		// world axes.
		transform.rotation = Quaternion.Euler( Vector3.zero );

		while ( true ) {

			Vector2 v = velocity;
			transform.Translate( v*Time.deltaTime );

			yield return null;
		}
	}




	IEnumerator SwingLoop() {

		float curAmp = 40f * Random.Range( 0.8f, 1.2f );
		float decAmp = 50f;
		float curDeg = ( Random.value > 0.5f ) ? 0f : 180f;
		float degSpd = 800f * Random.Range( 0.8f, 1.2f );

		// An amplitude of about 40° drops by 50 per second, so the wobble stops after about 0.8
		// seconds. curDeg starts at 0° or 180°, which picks the first swing's direction.
		while ( curAmp > 0f ) {

			// 角度更新
			curDeg += degSpd * Time.deltaTime;
			while ( curDeg > 360f ) {
				curDeg -= 360f;
			}


			// 振幅更新
			curAmp -= decAmp * Time.deltaTime;
			curAmp = Mathf.Max( curAmp, 0f );


			// 回転更新
			float rotZ = curAmp * Mathf.Sin( Mathf.Deg2Rad*curDeg );
			transform.rotation = Quaternion.Euler( 0, 0, rotZ );

			yield return null;
		}
	}
	
}
