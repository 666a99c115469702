/*
 * Fires long lasers from an eyeball and turns the eyeball to face the player. Lasers are spawned
 * under refLaserRoot and tracked in listLaser. Update prunes destroyed lasers from that list, so
 * shooting stays true only while one still exists. One coroutine slot drives rotation: when idle
 * it eases the eyeball toward the player. A shot at the player swaps in a routine that either
 * steers that laser or holds the eyeball still until the laser is gone, then returns to easing and
 * raises eventOnFinishLaser.
 */
using UnityEngine;
using System; //for Action
using System.Collections; //for IEnumerator
using System.Collections.Generic; //for List<>
using UnityEngine.UI; //Text, Image

public class Stage4Boss_eyeball : GdMonoBehaviour {
	[SerializeField] private GameObject pfbLaserLong;
	private List<GameObject> listLaser = new List<GameObject>();
	[SerializeField] private GameObject refEyeA, refEyeB;
	private MissileHitable misHitable;
	/// <summary>
	/// The one slot that the look-at, fixed-rotation and aiming routines all run in; Update steps
	/// it each frame.
	/// </summary>
	private GdCoroutine loopShootAimingPlayer = new GdCoroutine();
	[SerializeField] private Transform refLaserRoot;
	[SerializeField] private AudioClip sePain;

	public event Action eventOnFinishLaser;

	//========

	public bool shooting {
		get { return listLaser.Count > 0; }
	}

	//=============================
	// public func
	//=============================

	public void SetEyeBallShape(bool hitMissile) {
		this.refEyeA.SetActive(hitMissile);
		this.refEyeB.SetActive(!hitMissile);
	}

	public void SetEnableHitMissile(bool b) {
		// Hit keeps the eye hittable by missiles; Misfire is used while it is still growing so
		// missiles do not stay on it.
		misHitable.SetMissileHitResult(b ? MissileHitResult.Hit : MissileHitResult.Misfire);
	}

	public void ShootVertically() {
		Shoot();
	}

	public void ShootToPlayer(bool aiming = false) {
		var lookDir = GameManager.playerPos - GdTransform.GetPos2d(transform);
		GdUtil.NormalizeSafely(ref lookDir, -Vector2.up);
		// Adding 90 makes straight down equal 0°: a player directly below gives lookDir (0,-1),
		// Atan2 gives -90°, and plus 90 is 0. The zero-length fallback also points straight down.
		var angleDeg = Mathf.Atan2(lookDir.y, lookDir.x) * Mathf.Rad2Deg + 90.0f;
		// Equal bounds give exactly this angle.
		var goLaser = ShootRandomAngle(angleDeg, angleDeg);
		if(aiming) {
			loopShootAimingPlayer.Start(LoopAimingPlayer(goLaser));
		} else {
			loopShootAimingPlayer.Start(LoopFixRotation(goLaser));
		}
	}

	public GameObject ShootRandomAngle(float deg0, float deg1) {
		// Orders the bounds so Random.Range gets the smaller one first; for example (30, -10)
		// becomes (-10, 30).
		if(deg0 > deg1) {
			var deg = deg0;
			deg0 = deg1;
			deg1 = deg;
		}
		float angleDeg = UnityEngine.Random.Range(deg0, deg1);
		var goLaser = Shoot();
		// Sets the world angle, so the laser's heading does not depend on how the eyeball is
		// turned at that moment.
		goLaser.transform.eulerAngles = Vector3.forward * angleDeg;
		return goLaser;
	}

	public void RemoveAllLaser() {
		// A routine holding the eyeball still sees its laser gone on a later frame and then raises
		// eventOnFinishLaser.
		foreach(var laser in listLaser) {
			Destroy(laser);
		}
		listLaser.Clear();
	}

	//=============================
	// private func
	//=============================
	private IEnumerator LoopAimingPlayer(GameObject goLaser) {
		var laser = goLaser.GetComponent<GunnersLaserLong>();
		// 0.08 × 60 = 4.8 per second, which at 60 fps closes 8% of the remaining angle each frame:
		// a 50° gap turns the laser 4° that frame.
		var coef = 0.08f;
		coef *= 60.0f;
		while(true) {
			yield return null;
			// Steering stops once the laser starts shooting or the laser object is gone.
			if(!laser || laser.state == GunnersLaserLong.State.Shooting) {
				break;
			}
			var lookDir = GameManager.playerPos - GdTransform.GetPos2d(transform);
			GdUtil.NormalizeSafely(ref lookDir, -Vector2.up);
			var aimDeg = Mathf.Atan2(lookDir.y, lookDir.x) * Mathf.Rad2Deg + 90.0f;
			aimDeg = GdUtil.NormalizeDegree(aimDeg);
			var curDeg = goLaser.transform.eulerAngles.z;
			curDeg = GdUtil.NormalizeDegree(curDeg);
			var dif = GdUtil.NormalizeDegree(aimDeg - curDeg);
			curDeg += dif * coef * Time.deltaTime;
			goLaser.transform.eulerAngles = Vector3.forward * curDeg;
		}
		// Then, as for a fixed shot, waits for the laser to go and tells the listeners.
		yield return LoopFixRotation(goLaser);
	}

	private IEnumerator LoopLookAtPlayer() {
		var coef = 0.08f;
		coef *= 60.0f;
		while(true) {
			var lookDir = GameManager.playerPos - GdTransform.GetPos2d(transform);
			GdUtil.NormalizeSafely(ref lookDir, -Vector2.up);
			// Unlike the laser angles, no 90° offset is added here, so the eyeball's local +x axis
			// is what turns toward the player.
			var aimDeg = Mathf.Atan2(lookDir.y, lookDir.x) * Mathf.Rad2Deg;
			aimDeg = GdUtil.NormalizeDegree(aimDeg);
			var curDeg = transform.eulerAngles.z;
			curDeg = GdUtil.NormalizeDegree(curDeg);
			var dif = GdUtil.NormalizeDegree(aimDeg - curDeg);
			curDeg += dif * coef * Time.deltaTime;
			transform.eulerAngles = Vector3.forward * curDeg;
			yield return null;
		}
	}

	private IEnumerator LoopFixRotation(GameObject goLaser) {
		var laser = goLaser.GetComponent<GunnersLaserLong>();
		// Captures the eyeball's rotation at the shot and re-applies it every frame while the
		// laser exists, so the eyeball does not turn mid-shot.
		var fixRot = transform.eulerAngles.z;
		while(true) {
			if(!laser) {
				break;
			}
			transform.rotation = Quaternion.Euler(0.0f, 0.0f, fixRot);
			yield return null;
		}
		// Once the laser is destroyed, the slot goes back to easing toward the player before
		// listeners hear that the laser ended.
		loopShootAimingPlayer.SetNext(LoopLookAtPlayer());
		if(eventOnFinishLaser != null) {
			eventOnFinishLaser();
		}
	}

	private GameObject Shoot() {
		var goLaser = InstantiateGameObject(pfbLaserLong);
		goLaser.transform.SetParent(refLaserRoot);
		// Placed at the root's origin with unit scale; rotation is left as instantiation gives it,
		// and ShootVertically sets no angle of its own.
		goLaser.transform.localPosition = Vector2.zero;
		goLaser.transform.localScale = Vector2.one;
		listLaser.Add(goLaser);
		return goLaser;
	}

	private void Awake() {
		misHitable = GetComponent<MissileHitable>();

		// The eyeball starts tracking the player as soon as it exists.
		loopShootAimingPlayer.Start(LoopLookAtPlayer());

		var body = GetComponent<EnemyBody>();
		body.eventOnDead += () => {
			SoundPlayer.Play(this.sePain, 0.5f);
			ExplosionManager.CreateBloodExplosion(transform.position);
		};
	}

	private void Update() {
		// Destroyed lasers compare equal to null in Unity, so this limits the shooting count to
		// live lasers before the slot steps.
		listLaser.RemoveAll(e => e == null);
		loopShootAimingPlayer.Update();
	}
}
