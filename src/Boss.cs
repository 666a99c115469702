/*
 * Drives a boss enemy through its whole life: a descent into place, an endless attack loop and a
 * scripted death. Enter lowers the boss to its resting height and then starts MainLoop. MainLoop
 * alternates Move, sideways sweeps while Spread fires and, below half health, Houston launches
 * extra enemies, with Shot, an aim-and-charge followed by a ten-ball burst. Each routine is a
 * coroutine stepped through GdCoroutine objects, either from Update or from the loop of the
 * routine that owns it. Body and wing animations play on two separate Spine tracks. When EnemyBody
 * reports death, Dead is started on the same GdCoroutine as MainLoop and ends by destroying the
 * object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class Boss : GdMonoBehaviour
{
	[SerializeField]
	private bool dbgInfinitHp;


	[Space(10)]
	[SerializeField]
	private GameObject pfbObstacle;
	[SerializeField]
	private GameObject pfbMighty;
	[SerializeField]
	private GameObject pfbSuck;
	[SerializeField]
	private GameObject pfbHouston;

	[SerializeField]
	private Transform mouth;
	[SerializeField]
	private Transform shotHouston;
	

	[Space(10)]
	[SerializeField]
	private float moveDegSpd;		// 左右移動量

    [Space(10)]
    [SerializeField] AudioClip seShot;
	[SerializeField] AudioClip seExplosion;
	
	[SerializeField] AudioSource asSuck;

	private enum TrackNo
	{
		Body,
		Wing,
	}
	private SkeletonAnimation sklAnim;
	private string bodyAnimName = string.Empty;
	private string wingAnimName = string.Empty;
	private EnemyBody enemyBody;
	/// <summary>
	/// Chance that the next Spread shot is a MightyBall instead of an obstacle; it grows with each
	/// obstacle and resets on a MightyBall.
	/// </summary>
	private float mightyRate = 0;


	private GdCoroutine corEnter = new GdCoroutine();
	private GdCoroutine corMainLoop = new GdCoroutine();
	

	private void OnDead()
	{
		corMainLoop.Start( Dead() );
	}
	
	private void PlayBodyAnim( string name, bool loop=true )
	{
		// Skipping a repeat keeps a looping animation from restarting on every call. Only this
		// method and PlayWingAnim update the cached names; the direct SetAnimation calls elsewhere
		// bypass them.
		if (name == bodyAnimName)
		{
			return;	// 同じのは無視
		}
		
		bodyAnimName = name;
		sklAnim.state.SetAnimation((int)TrackNo.Body, bodyAnimName, loop);
	}

	private void PlayWingAnim( string name, bool loop=true )
	{
		if (name == wingAnimName)
		{
			return;	// 同じのは無視
		}
		
		wingAnimName = name;
		sklAnim.state.SetAnimation((int)TrackNo.Wing, wingAnimName, loop);
	}
	
	void Awake()
	{
		corEnter.Start( Enter() );
		sklAnim = GetComponentInChildren<SkeletonAnimation>();
	}
	
	void Start()
	{
		PlayWingAnim( "move_center", true );
		
 		enemyBody = GetComponent<EnemyBody>();
		// Death is handled through this event; OnDead switches corMainLoop over to Dead.
		enemyBody.eventOnDead += OnDead;

		UIBossLife.visible = true;
		UIBossLife.rate = 1.0f;
    }
    
    void Update()
    {
	    corEnter.Update();
	    corMainLoop.Update();
	    // Copies the remaining HP fraction to the shared boss life bar every frame.
	    UIBossLife.rate = enemyBody.curHpRate;
    }
    
    
    IEnumerator Enter()
    {
	    // Experience drops stay off during the fight and are turned back on in Dead.
	    GetableExpGenerator.canGen = false;
	    
	    for (;;)
	    {
		    // The resting height is y = 3.5. The boss drops at 5 units per second until it reaches
		    // or passes that height, then is snapped exactly onto it.
		    float ymin = ( 2.5f + 1.0f );
		    Vector2 pos = transform.position;
		    pos.y -= Time.deltaTime * 5.0f;
		    if( pos.y <= ymin )
		    {
			    pos.y = ymin;
			    transform.position = pos;
			    break;
		    }
			transform.position = pos;
		    yield return null;
	    }

	    corMainLoop.Start( MainLoop() );
    }


	IEnumerator Dead()
	{
		asSuck.Stop();
		BgmPlayer.PlayJingleBeatBoss();
		GetableExpGenerator.canGen = true;

		// Damages every enemy with a bomb and halts the player's combo timer before the death
		// animation starts.
		EnemyManager.BombDamageAllEnemy();
		GameManager.StopPlayerComboSecForBoss();

		enemyBody.enableAttackPlayer(false);
		sklAnim.state.SetAnimation((int)TrackNo.Body, "die", true);
		sklAnim.state.SetAnimation((int)TrackNo.Wing, "die", true);

		{
			GdCoroutine corExplosion = new GdCoroutine();
			corExplosion.Start( DeadExplosion( 0.5f, 0.2f ) );

			// First phase: for about three seconds the boss sinks at one unit per second.
			// Meanwhile DeadExplosion, which is stepped only inside this loop, places explosions
			// of scale 0.2 with interval 0.5.
			for (float sec=3.0f;  0 < sec;  )
			{
				sec-=Time.deltaTime;
				corExplosion.Update();
				Vector2 pos = transform.position;
				pos.y -= 1.0f * Time.deltaTime;
				transform.position = pos;
				yield return null;
			}

			corExplosion.Stop();
		}

		// Drops experience equal to the player's maximum at the boss position.
		GetableExpGenerator.Create( transform.position, GameManager.GetPlayerMaxExp(), false );

		// Once ScrollMove is added, the loop below keeps stepping a second explosion routine,
		// scale 0.4 with interval 0.2, until the boss's y is -10 or lower.
		gameObject.AddComponent<ScrollMove>();
		{
			GdCoroutine corExplosion = new GdCoroutine();
			corExplosion.Start( DeadExplosion( 0.2f, 0.4f ) );

			for (;;)
			{
				corExplosion.Update();
				if( transform.position.y <= -10.0f )
				{
					break;
				}
				yield return null;
			}
		}

		yield return 1.0f;
		
		{
			float sec = 0.2f;
			CameraShake.RandomShake( 0.8f, sec );
			SoundPlayer.Play( seExplosion, 1.0f );
			yield return sec;
		}

		yield return 1.5f;
		// Hides the shared boss life bar just before the object is destroyed.
		UIBossLife.visible = false;

		// 消滅
        Destroy(gameObject);
	}
	
	IEnumerator DeadExplosion( float interval, float scale )
	{
		for (;;)
		{
			Vector2 pos = transform.position;
			// Each explosion is jittered up to one unit on each axis, but the 5-point experience
			// drop spawns at the unjittered boss position.
			pos.x += UnityEngine.Random.Range(-1f, 1f);
			pos.y += UnityEngine.Random.Range(-1f, 1f);
			
			ExplosionManager.Create(pos, scale, ExplosionManager.Size.Big, 1.0f, false);
			GetableExpGenerator.Create(transform.position, 5, false);
			yield return interval;
		}
	}
	
	
	IEnumerator MainLoop()
	{
		for (;;)
		{
			yield return Move();
			yield return Shot();
		}
	}
	
	
	void LookAtPlayerSpeed( float spd )
	{
		Vector2 dir = GameManager.playerPos - (Vector2)transform.position;
		// Adding 90 degrees to the atan2 angle turns the object so that its local down axis points
		// toward the player.
		float aimRotate = Mathf.Atan2( dir.y, dir.x ) * Mathf.Rad2Deg + 90.0f;
		float rotate = transform.eulerAngles.z;
		
		float difRot = Mathf.DeltaAngle( aimRotate, rotate );
		// Inside a one-degree dead zone the angle is left as it is. Otherwise it turns toward the
		// aim at spd degrees per second; for example, 130 gives about 2.2 degrees per frame at 60
		// fps.
		if( Mathf.Abs(difRot) < 1.0f )
		{
		}
		else if( 0 < difRot )
		{
			rotate -= spd * Time.deltaTime;
		}
		else
		{
			rotate += spd * Time.deltaTime;
		}

		transform.eulerAngles = new Vector3( 0, 0, rotate );
	}

	void LookAtPlayer( float t )
	{
		Vector2 dir = GameManager.playerPos - (Vector2)transform.position;
		float aimRotate = Mathf.Atan2( dir.y, dir.x ) * Mathf.Rad2Deg + 90.0f;
		float rotate = transform.eulerAngles.z;

		// Callers pass a t that rises with elapsed time, so the turn closes in and lands exactly
		// on the aim when t reaches 1.
		rotate = Mathf.LerpAngle( rotate, aimRotate, t );
		
		transform.eulerAngles = new Vector3( 0, 0, rotate );
	}

	IEnumerator Shot()
	{
		sklAnim.state.SetAnimation((int)TrackNo.Wing, "move_center", true);

		yield return 1.0f;
		asSuck.Play();
		sklAnim.state.SetAnimation((int)TrackNo.Body, "predict_01", true);
		sklAnim.state.SetAnimation((int)TrackNo.Wing, "predict_01", true);

		GameObject obj = InstantiateGameObjectAsChild(pfbSuck);
		obj.transform.position = mouth.position;

		{
			float sec = obj.GetComponentInChildren<ParticleSystem>().duration;
			// The suction effect is destroyed after its full particle duration, even when the
			// charge below ends early.
			Destroy(obj, sec);
			// The charge lasts a random 50 to 100 percent of the particle duration, but t is
			// measured against the full duration. With a 2 s effect and a factor of 0.6, the loop
			// runs 1.2 s and t climbs from 0.4 to 1, so aiming still ends exactly on the player.
			for (float curSec=sec*UnityEngine.Random.Range(0.5f, 1.0f);  0 < curSec;  )
			{
				curSec-=Time.deltaTime;
				if( curSec <= 0.0f )
				{
					curSec = 0.0f;
				}
				float t = 1.0f-(curSec/sec);
				LookAtPlayer( t );
				yield return null;
			}
		}
		
		asSuck.Stop();
		sklAnim.state.ClearTrack((int)TrackNo.Body);


        yield return 0.15f;
        
        sklAnim.state.SetAnimation((int)TrackNo.Wing, "shot_hard", true);

        // This is the position before the burst; recoil pushes the boss away from it and the
        // recovery loop below lerps it back.
        Vector3 orgPos = transform.position;
		
		Vector2 shotVel = Vector2.up * -22.0f;
		// Ten MightyBalls leave the mouth with the boss's rotation plus up to 2 degrees of random
		// spread. They are about 0.05 s apart, and the aim keeps tracking the player at 130
		// degrees per second between shots.
		for (int i=0;  i<10;  i++)
		{
			GameObject mightyObj = EnemyManager.InstantiateEnemy(pfbMighty, mouth.position);
			MightyBall mighty = mightyObj.GetComponent<MightyBall>();
			mightyObj.transform.rotation = transform.rotation;
			
			Vector3 rot = mightyObj.transform.rotation.eulerAngles;
			rot.z += UnityEngine.Random.Range(-2f, 2f);
			mightyObj.transform.rotation = Quaternion.Euler(rot);
			
			
			mighty.velocity = shotVel;
			
			Vector3 pos = transform.position;
			// Ten shots at 0.05 units each add up to 0.5 units of recoil along the boss's up axis.
			pos += transform.up * 0.05f;	// 反動
			transform.position = pos;
			CameraShake.RandomShake(0.03f, 0.08f);
			
			SoundPlayer.Play( seShot, 0.2f );

			for (float sec=0.05f;  0 < sec;  )
			{
				LookAtPlayerSpeed( 130.0f );
				sec-=Time.deltaTime;
				yield return null;
			}
		}

		yield return 0.3f;
        
        sklAnim.state.SetAnimation((int)TrackNo.Wing, "move_center", true);

		float moveSec = 0.5f;
		for (float curSec=moveSec;  0 < curSec;  )
		{
			curSec-=Time.deltaTime;
			if( curSec <= 0.0f )
			{
				curSec = 0.0f;
			}
			// curSec is clamped to 0, so t reaches exactly 1 on the last frame and the lerps end
			// on rotation 0 and on orgPos rather than only approaching them.
			float t = 1.0f-(curSec/moveSec);

			float deg = transform.eulerAngles.z;
			deg = Mathf.LerpAngle(deg, 0, t);
			transform.eulerAngles = new Vector3( 0, 0, deg );

			Vector3 pos = Vector3.Lerp( transform.position, orgPos, t );
			transform.position = pos;
		
			yield return null;
		}
	}
	
	IEnumerator Move()
	{
		float max = 1.5f;
		float min = 0.5f;
		
		// 移動回数
		int moveNum = UnityEngine.Random.Range(3, 5);
		// A fresh Houston routine is made for each Move call and stepped only inside the sweep
		// loop below, so its waits pause while the boss idles or runs Shot.
		GdCoroutine corHouston = new GdCoroutine();
		corHouston.Start( Houston() );
		// With int arguments Random.Range excludes the maximum, so each Move makes 3 or 4 sweeps.
		for (int i=0;  i<moveNum;  i++)
		{
			// About 70 percent of sweeps begin with the centre wing pose and a yielded pause of
			// 0.8 to 1.0.
			if( UnityEngine.Random.value > 0.3f )
			{
				PlayWingAnim("move_center", true);
				yield return UnityEngine.Random.Range(0.8f, 1.0f);
			}
			
			float orgX = transform.position.x;
			float aimX = UnityEngine.Random.Range(min, max);
			// Each sweep targets 0.5 to 1.5 units on the side of x = 0 opposite to where the boss
			// is now; from exactly 0 the side is a coin flip.
			if( orgX == 0 )
			{
				if( 0.5f < UnityEngine.Random.value )
				{
					aimX *= -1;
				}
			}
			else
			{
				if( 0 < Mathf.Sign( orgX ) )
				{
					aimX *= -1;
				}
			}
		
			if (0 < aimX)
			{
				PlayWingAnim("move_right", true);
			}
			else
			{
				PlayWingAnim("move_left", true);
			}
		
			// A new Spread is made for each sweep and updated only in this loop, so it fires only
			// while the boss moves sideways.
			GdCoroutine corSpread = new GdCoroutine();
			corSpread.Start(Spread());
			
			// The sweep eases out along a quarter sine wave: progress is sin(deg) as deg goes from
			// 0 to 90 at moveDegSpd per second. For example, a speed of 90 gives a one-second
			// sweep that slows as it nears aimX.
			for( float deg=0;  deg < 90.0f;  )
			{
				corSpread.Update();
				corHouston.Update();
				deg += moveDegSpd * Time.deltaTime;
				if( 90.0f <= deg )
				{
					deg = 90.0f;
				}
				
				float s = Mathf.Sin( deg * Mathf.Deg2Rad );
				float x = orgX + ((aimX-orgX) * s);
				transform.SetPositionX(x);
				
				yield return null;
			}
		}
		
		
	}
	
	IEnumerator Spread()
	{
		for (;;)
		{
			sklAnim.state.SetAnimation((int)TrackNo.Body, "shot_normal", false);
			yield return 0.13f;
			// Starting from 0, the rate after each obstacle is 0.44, then 0.88, then 1.32.
			// Random.value is at most 1, so a MightyBall is certain by the fourth shot, and the
			// reset to 0 forces at least one obstacle before the next one.
			if( UnityEngine.Random.value < mightyRate )	// マイティが両側から来ないように
			{
				mightyRate = 0;
				EnemyManager.InstantiateEnemy(pfbMighty, mouth.position);
			}
			else
			{
				mightyRate += 0.44f;
				GameObject obj = EnemyManager.InstantiateEnemy(pfbObstacle, mouth.position);
				FlyingObstacle ob = obj.GetComponent<FlyingObstacle>();
				ob.velocity = new Vector2( 0, -2.0f );
			}
			SoundPlayer.Play( seShot, 0.4f );
			yield return 0.4f;
		}
	}
	
	IEnumerator Houston()
	{
		for (;;)
		{
			// Idles until HP falls to half or below. The check repeats on every cycle, so launches
			// keep coming once that has happened.
			while (0.5f < enemyBody.curHpRate)
			{
				yield return null;
			}

			// 難易度で回数を決める
			int num = (GameManager.difficulty == Difficulty.Hard) ? 3 : 1;

			for (int i=0; i<num; i++)
			{
				GameObject houstonObj = EnemyManager.InstantiateEnemy(pfbHouston, shotHouston.position);
				EnemyHouston houston = houstonObj.GetComponent<EnemyHouston>();
				houston.curVelocity = new Vector2(UnityEngine.Random.Range(-1f, 1f), 5);
				yield return 0.4f;
			}
			
			yield return 2.0f;
		}
	}
}
