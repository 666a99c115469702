/*
 * Aims a cannon at the player and fires bursts of accelerating shots from every muzzle. LoopShoot
 * checks each frame for enabledShoot, the player within 2.5 units sideways and above the blade,
 * then runs CorShoot, which turns toward the player, plays the flash animation and fires. Update
 * drives the loop and applies the turn rate in tLookAt every frame.
 */
using UnityEngine;
using System.Collections;

public class Stage3Boss_Cannon : GdMonoBehaviour {
	[SerializeField]
	private GameObject	pfbShot;
	[SerializeField]
	private Transform[] muzzle;
	[SerializeField]
	private Stage3Boss_Blade blade;
	[SerializeField]
	private AudioClip	seShot;
	[SerializeField]
	private Animator	animFlash;

	public bool enabledShoot { get; set; }
	public void Dead() {
		loopShoot.Stop();
		GetComponent<EnemyBody>().enableAttackPlayer(false);
	}

	void Start() {
		animFlash.gameObject.SetActive(false);

		loopShoot.Start(LoopShoot());
	}

	void Update() {
		loopShoot.Update();
		LookAtPlayer(tLookAt);
	}

	void LookAtPlayer(float t) {
		Vector2 dif = GameManager.playerPos - (Vector2)transform.position;
		// The +90 matches a sprite that points down; ShootUnit undoes it with -90.
		float deg = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg + 90;
		float curDeg = transform.eulerAngles.z;
		curDeg = Mathf.LerpAngle(curDeg, deg, t);
		transform.eulerAngles = new Vector3(0f, 0f, curDeg);
	}

	void OnGUI() {
	}

	IEnumerator LoopShoot() {
		while(true) {
			yield return null;

			if (!enabledShoot) {
				continue;
			}

			if (Mathf.Abs(transform.position.x - GameManager.playerPos.x) > 2.5f) {
				continue;
			}

			if (GameManager.playerPos.y <= blade.transform.position.y) {
				continue;
			}

			yield return CorShoot();

			yield return Random.Range(0f, 0.5f);
		}
	}

	IEnumerator CorShoot() {

		float sec = Random.Range(1f, 2f);
		float curSec = sec;
		while (curSec > 0f) {
			curSec -= Time.deltaTime;
			curSec = Mathf.Max(curSec, 0f);
			// tLookAt rises from 0 to 1 over the wait, so the cannon turns slowly at first and
			// locks onto the player by the end.
			tLookAt = 1f - (curSec / sec);

			if (!enabledShoot) {
				yield break;
			}
			yield return null;
		}

		animFlash.gameObject.SetActive(true);
		animFlash.Play("Stage3BossCannonAnim");
		yield return GdUtil.WaitEndOfAnim(animFlash);
		animFlash.gameObject.SetActive(false);

		SoundPlayer.Play(seShot);

		float spd = 1f;
		float acc = 30f;
		// Ten shots per muzzle share a direction and differ only in top speed, 10 to 15.4, so they
		// stretch into a line as they travel.
		for (int i = 0; i < 10; ++i) {
			ShootUnit(spd, 10f + i * 0.6f, acc);
		}

		// Zero leaves LerpAngle at the current angle, so the cannon holds still until the next
		// aim.
		tLookAt = 0f;
	}

	void ShootUnit(float spd, float maxSpd, float acc) {

		float rad = (transform.eulerAngles.z - 90) * Mathf.Deg2Rad;
		Vector2 dir = new Vector2(Mathf.Cos(rad), Mathf.Sin(rad));

		for (int i = 0; i < muzzle.Length; ++i) {
			var shot = EnemyManager.InstantiateEnemyWithPool(
				pfbShot, muzzle[i].position);
			var ctrl = shot.GetComponent<EnemyAccShot>();
			ctrl.dir = dir;
			ctrl.spd = spd;
			ctrl.maxSpd = maxSpd;
			ctrl.acc = acc;
		}
	}

	private GdCoroutine loopShoot = new GdCoroutine();

	private float intervalShoot;

	private float tLookAt;
}
