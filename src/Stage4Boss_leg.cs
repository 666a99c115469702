/*
 * Gives a whip leg an eyeball at its tip and passes shot commands through to it. SpawnEyeball
 * parents a zero-scale eyeball to the whip tip and restarts the whip's rebirth. When the whip
 * reports rebirth done, a coroutine grows the eyeball to full size, then sets its missile hits and
 * raises eventOnEyeballSpawn. The eyeball's death, or a call to RemoveLaser, explodes the whip.
 */
using UnityEngine;
using System; //for Action
using System.Collections; //for IEnumerator
using System.Collections.Generic; //for List<>
using UnityEngine.UI; //Text, Image

public class Stage4Boss_leg : GdMonoBehaviour {
	[HideInInspector] public GameObject pfbEyeball;
	[HideInInspector] public AudioClip seSpawn;
	private WhipBase whipBase;
	private Stage4Boss_eyeball eyeball = null;
	private bool eyeballBirthed;
	private bool hitMissile;

	private GdCoroutine corEyeBallSpawn = new GdCoroutine();

	public event Action eventOnEyeballDead;
	public event Action eventOnEyeballSpawn;

	//========

	public bool hasEyeball {
		get { return eyeball != null; }
	}

	public bool eyeballShooting {
		get { return hasEyeball && eyeball.shooting; }
	}

	public bool canEyeballShooting {
		// Requires full size, so an eyeball still growing after spawn cannot be told to shoot.
		get { return hasEyeball && !eyeball.shooting && eyeball.transform.localScale.x >= 1.0f; }
	}

	public Vector2 eyeballPos {
		// Falls back to the leg's own position when there is no eyeball.
		get { return hasEyeball ? eyeball.transform.position : this.transform.position; }
	}

	//=============================
	// public func
	//=============================

	public void RemoveLaser() {
		if(eyeball) {
			eyeball.RemoveAllLaser();
			Destroy(eyeball.gameObject);
		}
		corEyeBallSpawn.Stop();
		whipBase.Explode();
	}

	public void ShootToPlayer(bool aiming = false) {
		if(eyeball) {
			eyeball.ShootToPlayer(aiming);
			// Sway freezes for the shot. The handler below resumes it when the eyeball reports the
			// laser finished, then unsubscribes itself so it runs once. Declaring action first
			// lets the lambda refer to itself.
			whipBase.Pause(true);
			Action action = null;
			action = () => {
				whipBase.Pause(false);
				eyeball.eventOnFinishLaser -= action;
			};
			eyeball.eventOnFinishLaser += action;
		}
	}

	public void ShootVertically() {
		if(eyeball) {
			eyeball.ShootVertically();
		}
	}

	public void ShootRandomAngle(float deg0, float deg1) {
		if(eyeball) {
			eyeball.ShootRandomAngle(deg0, deg1);
		}
	}

	//=============================
	// private func
	//=============================

	private void Awake() {
	}

	private void Start() {
		// Must run before SpawnEyeball, because adding eventOnEyeballDead to the body copies the
		// handlers it holds at that moment.
		this.eventOnEyeballDead += OnEyeballDead;
		whipBase = GetComponent<WhipBase>();
		whipBase.eventOnFinishRebirth += () => {
			// Growth begins only after the whip has finished regrowing.
			corEyeBallSpawn.Start(CorEyeballSpawn());
		};
	}

	private void Update() {
		corEyeBallSpawn.Update();
	}

	public void SpawnEyeball(bool hitMissile = true) {
		SoundPlayer.Play(this.seSpawn, 0.2f);
		var goEyeball = InstantiateGameObject(this.pfbEyeball);
		eyeball = goEyeball.GetComponent<Stage4Boss_eyeball>();
		eyeball.SetEyeBallShape(hitMissile);
		// Missile hits stay off while the eyeball grows; CorEyeballSpawn applies the stored flag
		// once full size is reached.
		eyeball.SetEnableHitMissile(false);
		this.hitMissile = hitMissile;
		goEyeball.transform.SetParent(whipBase.GetTip());
		goEyeball.transform.localPosition = Vector2.zero;
		goEyeball.transform.localScale = Vector2.zero;

		var body = eyeball.GetComponent<EnemyBody>();
		body.eventOnDead += eventOnEyeballDead;

		whipBase.Rebirth();
	}

	private IEnumerator CorEyeballSpawn() {
		while(true) {
			var s = eyeball.transform.localScale.x;
			// Grows 5 per second, so zero to full takes 0.2 s, about 0.083 per frame at 60 fps.
			s += 5.0f * Time.deltaTime;
			s = Mathf.Min(s, 1.0f);
			eyeball.transform.localScale = Vector2.one * s;
			if(s >= 1.0f) {
				break;
			}
			yield return null;
		}
		eyeball.SetEnableHitMissile(hitMissile);
		GdUtil.Call(eventOnEyeballSpawn);
	}

	private void OnEyeballDead() {
		whipBase.Explode();
	}
}
