/*
 * Moves a laser gunner that drifts by velocity and alternates between waiting and firing a long
 * laser child, optionally behind a shield. Awake sets defaults for the public properties, so
 * values a spawner sets before Start override them. Start hooks MissileHitable to choose hit or
 * misfire for each missile, and hooks EnemyBody damage to break the shield. Update steps mainLoop
 * and then starts whatever routine nextLoop holds. LoopWait and LoopShot each hand the other to
 * nextLoop, so they alternate indefinitely.
 */
using UnityEngine;
using System.Collections;

public class EnemyGunnerLaser : GdMonoBehaviour {
	//===============================================
	[SerializeField] GameObject refShield;
	[SerializeField] GameObject pfbLaserLong;
	[SerializeField] GameObject effShieldBreak;
	[SerializeField] AudioClip seShieldBreak;
	
	float curWaitShotSec;
    Spine.Unity.SkeletonAnimation sklAnim;
    IEnumerator nextLoop;
	MissileHitable hitable;
	EnemyBody enemyBody;
	GdCoroutine mainLoop = new GdCoroutine();
	//===============================================
    public bool enableShield {
        get { return refShield.activeSelf; }
		set { refShield.SetActive(value); }
    }
    public Vector2 velocity {
        get;
		set;
    }
    public bool stopWhenShoot {
        get;
        set;
    }
    public float waitSec1st {
        get;
        set;
    }
    public float waitSec2nd {
        get;
        set;
    }
	//===============================================
	void Awake()
	{
		enableShield = false;
		velocity = -Vector2.up * 1.5f;
		stopWhenShoot = false;
		waitSec1st = 2f;
		waitSec2nd = 1f;
	}
	//-----------------------------------------------
	void Start()
	{
		sklAnim = GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
		sklAnim.state.SetAnimation(0, "idle", true);
		sklAnim.state.SetAnimation(1, "close", true);
		hitable = GetComponent<MissileHitable>();
		// With the shield up, only the main missile registers a hit, and it also plays the break
		// effect; other givers misfire. Without the shield every hit counts.
		hitable.eventOnHit += (pos, giver) => {
			if (enableShield)
            {
				if (giver == DamageGiver.MainMissile)
                {
					hitable.SetMissileHitResult(MissileHitResult.Hit);
					var go = InstantiateGameObject(effShieldBreak, transform.position);
					ParticleSystem ps = go.GetComponent<ParticleSystem>();
					// The effect object is destroyed once its particle system's duration has
					// passed.
					Destroy(go, ps.duration);
					SoundPlayer.Play(seShieldBreak, 1f);
				}
				else
                {
					hitable.SetMissileHitResult(MissileHitResult.Misfire);
				}
            }
			else
            {
				hitable.SetMissileHitResult(MissileHitResult.Hit);
			}
		};
		enemyBody = GetComponent<EnemyBody>();
		enemyBody.canOtherDamage = false;
        enemyBody.eventOnDamage += (info) => {
			if (enableShield)
            {
				enableShield = false;
				// The first damage taken while shielded drops the shield, leaves HP at 1 and
				// allows other damage from then on.
				enemyBody.SetCurHp(1);
				enemyBody.canOtherDamage = true;
			}
		};
        // The first wait uses waitSec1st, 2 by default; LoopShot switches later waits to
        // waitSec2nd, 1 by default.
        curWaitShotSec = waitSec1st;
        nextLoop = LoopWait();
    }
	//-----------------------------------------------
	void Update()
	{
		mainLoop.Update();
		if (nextLoop != null) {
			// nextLoop is read after mainLoop.Update, so a routine that sets it during this step
			// is picked up in the same frame. Clearing it stops the routine from being restarted
			// every frame.
			mainLoop.Start(nextLoop);
			nextLoop = null;
		}
		// World space keeps the drift direction independent of the enemy's rotation.
		transform.Translate(velocity * Time.deltaTime, Space.World);
	}
	//-----------------------------------------------
	IEnumerator LoopWait()
	{
		yield return curWaitShotSec;
		nextLoop = LoopShot();
	}
	//-----------------------------------------------
	IEnumerator LoopShot()
	{
		sklAnim.state.SetAnimation(1, "open", true);
		yield return 0.2f;
		Vector2 savedVelocity = Vector2.zero;
		if (stopWhenShoot)
        {
			savedVelocity = velocity;
			velocity = Vector2.zero;
		}
		var go = InstantiateGameObjectAsChild(pfbLaserLong);
		// The laser is attached as a child, shrunk to 0.8 in x and placed 0.4 below the enemy's
		// origin.
		GdTransform.SetScaleX(go.transform, 0.8f);
		GdTransform.SetLocalPosY(go.transform, -0.4f);
		// Unity objects compare equal to null once destroyed, so this waits until the laser
		// removes itself.
		while (go != null)
        {
			yield return null;
		}
		if (stopWhenShoot)
        {
			// Restores the velocity from before the shot, so any velocity set while the laser was
			// firing is overwritten.
			velocity = savedVelocity;
		}
		sklAnim.state.SetAnimation(1, "close", true);
		yield return 0.2f;
		curWaitShotSec = waitSec2nd;
		nextLoop = LoopWait();
	}
	//===============================================
}
