/*
 * Runs one side part of the stage 3 boss. While alive, it bobs vertically around its start offset
 * and, once attacking, spawns a long laser on its barrel over and over. When its EnemyBody dies,
 * OnDead stops all of that and queues LoopDead. That sequence sinks and explodes the part, scrolls
 * it off the screen, shakes the camera and then destroys it. Update steps both coroutines and
 * starts any queued loop afterwards.
 */
using UnityEngine;
using System;
using System.Collections;

public class Stage3Boss_Side : GdMonoBehaviour {

	[SerializeField]
	Spine.Unity.SkeletonAnimation	sklAnim;
	[SerializeField]
	Transform					barrel;
	[SerializeField]
	GameObject					chain;

	[NonSerialized]
	public GameObject	pfbPropeller;
	[NonSerialized]
	public GameObject	pfbIcicle;
	[NonSerialized]
	public GameObject	pfbLaserLong;
	[NonSerialized]
	public AudioClip	seExplosion;

	Vector2			defOfs;
	int				_maxHp;
	/// <summary>
	/// Starting at 360 makes the first UpdateWave wrap at once and pick an amplitude.
	/// </summary>
	float			waveDeg = 360f;
	float			curWaveAmp;

	IEnumerator		nextLoop;
	EnemyBody		enemyBody;
	GameObject		goLaserLong;
	bool			enableWave = true;
	GdCoroutine		mainLoop = new GdCoroutine();
	GdCoroutine		laserLoop = new GdCoroutine();

	public event Action<Stage3Boss_Side>	eventOnStartDead = delegate { };

	public bool 			canGenExp { get; set; }
	public bool 			spreeingIcicle { get; set; }
	public bool 			alive { get; set; }

	public void StartAttacking() {
		laserLoop.Start( LoopLaser() );
	}

	public void StopAttacking() {
		laserLoop.Stop();
	}

	void Start() {
		canGenExp = false;
		defOfs = transform.localPosition;
		enemyBody = GetComponent<EnemyBody>();
		enemyBody.eventOnDead += OnDead;
		alive = true;
		sklAnim.state.SetAnimation( 0, "idle", true );
	}

	void Update () {
		mainLoop.Update();
		laserLoop.Update();
		if ( enableWave ) {
			UpdateWave();
		}
		if ( nextLoop != null ) {
			mainLoop.Start( nextLoop );
			nextLoop = null;
		}
	}

	void UpdateWave() {
		float	degSpeed = 120f;

		// At 120 degrees per second, one bob cycle takes 3 seconds.
		waveDeg += degSpeed * Time.deltaTime;
		if ( waveDeg >= 360f ) {
			while ( waveDeg >= 360f ) {
				waveDeg -= 360f;
			}
			float maxAmp = 1f;
			// A new amplitude between 0.1 and 1 is chosen at each cycle wrap, so every bob can
			// have a different height.
			curWaveAmp = UnityEngine.Random.Range( 0.1f, 1f ) * maxAmp;
		}
		float		scalar = curWaveAmp * Mathf.Sin( Mathf.Deg2Rad * waveDeg );
		transform.localPosition = defOfs + Vector2.up * scalar;
	}

	void OnDead() {
		chain.SetActive( false );
		laserLoop.Stop();
		enemyBody.enableAttackPlayer( false );
		enableWave = false;
		eventOnStartDead( this );
		if ( goLaserLong != null ) {
			UnityEngine.Object.Destroy( goLaserLong );
			goLaserLong = null;
		}
		alive = false;
		// Queued, not started directly, so Update starts it after the current step.
		nextLoop = LoopDead();
	}

	IEnumerator LoopLaser() {
		for ( ; ; ) {
			yield return UnityEngine.Random.Range( 1f, 3f );
			
			goLaserLong = InstantiateGameObjectAsChild( pfbLaserLong );
			if ( barrel != null ) {
				goLaserLong.transform.SetParent( barrel );
				// When a barrel exists, the laser is moved under it and offset 0.314 along the
				// barrel's local x. Otherwise it stays under this object.
				goLaserLong.transform.localPosition = Vector2.right * 0.314f;
			}
			
			// A destroyed Unity object compares equal to null, so the loop waits until the laser
			// is gone or OnDead clears the reference.
			while ( goLaserLong != null ) {
				yield return null;
			}
		}
	}

	IEnumerator	LoopDead() {
		{
			GdCoroutine loopExplosion = new GdCoroutine();
			loopExplosion.Start( DeadExplosion( 0.5f, 0.2f ) );
			// For 3 seconds the part sinks at 1 unit per second. This loop steps its own explosion
			// coroutine, which spawns an explosion of scale 0.2 every 0.5.
			for ( float sec = 3f ; sec > 0f ; ) {
				sec -= Time.deltaTime;
				loopExplosion.Update();
				Vector2 pos = transform.position;
				pos.y -= 1f * Time.deltaTime;
				transform.position = pos;
				yield return null;
			}
		}
		if ( canGenExp ) {
			GetableExpGenerator.Create( transform.position, GameManager.GetPlayerMaxExp(), false );
		}
		// After this, ScrollMove moves the part; the next loop waits for it to fall to y -10 or
		// below.
		gameObject.AddComponent<ScrollMove>();
		{
			GdCoroutine loopExplosion = new GdCoroutine();
			// A denser explosion stream runs here, one of scale 0.4 every 0.2.
			loopExplosion.Start( DeadExplosion( 0.2f, 0.4f ) );
			for ( ; ; ) {
				loopExplosion.Update();
				if ( transform.position.y <= -10f ) {
					break;
				}
				yield return null;
			}
		}
		yield return 1f;
		{
			float sec = 0.2f;
			CameraShake.RandomShake( 0.8f, sec );
			SoundPlayer.Play( seExplosion, 1f );
			yield return sec;
		}
		yield return 1.5f;

		Destroy( gameObject );
		
	}

	IEnumerator DeadExplosion( float interval, float scale ) {
		for ( ; ; ) {
			Vector2 pos = transform.position;
			// Each explosion lands at a random offset of up to 1 unit on each axis.
			pos.x += UnityEngine.Random.Range( -1f, 1f );
			pos.y += UnityEngine.Random.Range( -1f, 1f );
			ExplosionManager.Create( pos, scale
				, ExplosionManager.Size.Big, 1f, false
			);
			if ( canGenExp ) {
				// When canGenExp is set, every explosion also drops 5 experience at the part's
				// position.
				GetableExpGenerator.Create( transform.position, 5, false );
			}
			yield return interval;
		}
	}

}
