/*
 * Runs a two-phase boss fight as a set of coroutine slots (GdCoroutine), each stepped once per
 * frame from Update. In phase one the boss descends, spawns eyeballs on its six legs and stays
 * shielded while any eyeball lives. When the last eyeball dies the shield drops for a while, then
 * the eyeballs respawn. The first death plays an explosion sequence and switches to rage with new
 * hp, weapons and a gigantic laser tied to hp thresholds. The second death ends the fight. Changes
 * to the main and eyeball-laser slots are queued in fields and applied at the end of Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Stage4Boss : GdMonoBehaviour {
	/// <summary>
	/// Lets the weapon tables hold method groups, so invoking an entry builds a fresh iterator each
	/// time it is picked.
	/// </summary>
	delegate IEnumerator Coroutine();

	// Loop
	IEnumerator nextLoopMain = null;
	/// <summary>
	/// Pending routines for loopMain and loopEyeballLaser. Update starts each one after all slots
	/// have stepped and then clears it.
	/// </summary>
	IEnumerator nextLoopEyeballLaser = null;
	/// <summary>
	/// Independent slots. Each runs one routine at a time, and starting a new routine in a slot
	/// replaces the old one.
	/// </summary>
	GdCoroutine loopMain = new GdCoroutine();
	GdCoroutine loopDamage = new GdCoroutine();
	GdCoroutine loopMove = new GdCoroutine();
	GdCoroutine loopNoEyeballs = new GdCoroutine();
	GdCoroutine loopEyeballLaser = new GdCoroutine();
	GdCoroutine loopMainWeapon = new GdCoroutine();
	GdCoroutine loopPropeller = new GdCoroutine();
	GdCoroutine loopGiganticLaser = new GdCoroutine();

	[SerializeField, Header("pfb")]
	GameObject pfbLaser;
	[SerializeField]
	GameObject pfbEyeball;
	[SerializeField]
	GameObject pfbAnnounceFireball;
	[SerializeField]
	GameObject pfbFireball;
	[SerializeField]
	GameObject pfbIronball;
	[SerializeField]
	GameObject pfbHouston;
	[SerializeField]
	GameObject pfbMeteor;
	[SerializeField]
	GameObject pfbIcicle;
	[SerializeField]
	GameObject pfbPropeller;
	[SerializeField]
	GameObject pfbAccShot;
	[SerializeField]
	GameObject pfbGiganticLaser;
	[SerializeField]
	GameObject pfbZodiacGen;
	[SerializeField]
	GameObject pfbJunkGen;
	[SerializeField, Space(10)]
	Transform muzzle;
	[SerializeField]
	Transform muzzleUp;
	[SerializeField]
	Transform muzzleL;
	[SerializeField]
	Transform muzzleR;

	[SerializeField, Space(10)]
	Stage4Boss_leg[] legLeft;
	[SerializeField]
	Stage4Boss_leg[] legRight;
	[SerializeField]
	SpriteRenderer rendSprite;

	[SerializeField, Space(10)]
	float shieldRadius;
	[SerializeField]
	float bodyRadius;

	[SerializeField, Space(10)]
	bool dbgStart2nd;
	[SerializeField]
	int hp1st;
	[SerializeField]
	int hp2nd;

	[SerializeField, Space(10)]
	GameObject refShield;
	[SerializeField]
	GameObject refArmor;
	[SerializeField]
	GameObject refEye;
	[SerializeField]
	CircleCollider2D circleCollider;
	[SerializeField]
	EnemyShotFactory shotFactory;
	[SerializeField]
	Renderer rendArmor;
	[SerializeField]
	Renderer rendEye;
	[SerializeField]
	Spine.Unity.SkeletonAnimation sklAnimEye;

	[SerializeField, Space(10)]
	AudioSource asSuck;
	[SerializeField]
	AudioClip seDamage;
	[SerializeField]
	AudioClip seDead;

	[SerializeField]
	AudioClip seShotPropeller;
	[SerializeField]
	AudioClip seShot;
	[SerializeField]
	AudioClip seSpawn;

	EnemyBody enemyBody;
	MissileHitable missileHitable;
	Stage4Boss_leg[] legs;
	readonly int legsnum = 6;
	/// <summary>
	/// Live eyeball count, kept by the legs' spawn and death events.
	/// </summary>
	int curNumEyeballs;
	/// <summary>
	/// The current gigantic laser. It compares equal to null once its object is destroyed, which
	/// CorGiganticLaser waits for.
	/// </summary>
	AsteroidLaser giganticLaser = null;
	/// <summary>
	/// Kept so LoopDead2nd can clear and destroy a zodiac laser that is still running.
	/// </summary>
	ZodiacLaserGen zodiacLaserGen = null;

	/// <summary>
	/// Set only when phase two begins. It picks which death routine runs and stops eyeball deaths
	/// from dropping the shield.
	/// </summary>
	bool rage {
		get;
		set;
	}

	void Awake() {
		// Left legs fill indices 0 to 2 and right legs fill 3 to 5, in array order. Each leg gets
		// the eyeball prefab, spawn sound and both event handlers.
		this.legs = new Stage4Boss_leg[this.legsnum];

		int idx = 0;
		for (int i = 0; i < this.legLeft.Length; i++) {
			this.legs[idx++] = this.legLeft[i];

			this.legLeft[i].pfbEyeball = this.pfbEyeball;
			this.legLeft[i].seSpawn = this.seSpawn;
			this.legLeft[i].eventOnEyeballDead += this.OnEyeballDead;
			this.legLeft[i].eventOnEyeballSpawn += OnEyeballSpawn;
		}
		for (int i = 0; i < this.legRight.Length; i++) {
			this.legs[idx++] = this.legRight[i];

			this.legRight[i].pfbEyeball = this.pfbEyeball;
			this.legRight[i].seSpawn = this.seSpawn;
			this.legRight[i].eventOnEyeballDead += this.OnEyeballDead;
			this.legRight[i].eventOnEyeballSpawn += OnEyeballSpawn;
		}
	}

	void Start() {
		UIBossLife.visible = true;
		UIBossLife.rate = 1;

		this.enemyBody = this.GetComponent<EnemyBody>();
		this.missileHitable = this.GetComponent<MissileHitable>();

		// The same death event serves both phases, and the rage flag decides between the two death
		// routines. Queuing through nextLoopMain lets the death routine replace whatever loopMain
		// is running.
		this.enemyBody.eventOnDead += () => {
			if (this.rage) {
				this.nextLoopMain = LoopDead2nd();
			}
			else {
				this.nextLoopMain = LoopDead1st();
			}
		};

		// Phase one starts shielded, and missiles only hit once the eyeballs are gone.
		this.SetEnableHitMissile(false);

		if (this.dbgStart2nd) {
			this.SetEnableHitMissile(true);
			this.enemyBody.SetNewHp(1);
		}
		else {
			this.enemyBody.SetNewHp(this.hp1st);
		}

		this.nextLoopMain = LoopEnter();
	}

	/// <summary>
	/// Skips the effect on a killing hit. Otherwise it plays the hit sound and runs the eye's
	/// current track 20 times faster for 0.4 seconds of frame time. With no current track it stops
	/// after the sound.
	/// </summary>
	IEnumerator LoopDamage(DamageInfo info) {
		if (info.dead) {
			yield break;
		}

		SoundPlayer.Play(this.seDamage, 1);

		var entry = this.sklAnimEye.state.GetCurrent(0);
		if (entry == null) {
			yield break;
		}

		entry.timeScale = 20;

		float sec = 0.4f;
		while (sec > 0) {
			sec -= Time.deltaTime;
			yield return null;
		}

		entry.timeScale = 1;
	}

	void Update() {
		// Slots are stepped first and queued starts are applied after. A routine queued during
		// this frame, including by loopMain itself, therefore never replaces a slot while the
		// slots are being stepped.
		UIBossLife.rate = this.enemyBody.curHpRate;

		this.loopMain.Update();
		this.loopDamage.Update();
		this.loopMove.Update();
		this.loopMainWeapon.Update();
		this.loopNoEyeballs.Update();
		this.loopEyeballLaser.Update();
		this.loopPropeller.Update();
		this.loopGiganticLaser.Update();

		if (this.nextLoopMain != null) {
			this.loopMain.Start(this.nextLoopMain);
			this.nextLoopMain = null;
		}
		if (this.nextLoopEyeballLaser != null) {
			this.loopEyeballLaser.Start(this.nextLoopEyeballLaser);
			this.nextLoopEyeballLaser = null;
		}
	}

	void OnEyeballSpawn() {
		curNumEyeballs++;
	}

	/// <summary>
	/// When the count reaches zero in the first phase the shield drops. The count relies on every
	/// spawn and death event being raised exactly once per eyeball.
	/// </summary>
	void OnEyeballDead() {
		curNumEyeballs--;
		// The check is `<=` rather than `==`, so a count already below zero still triggers the
		// shield drop.
		if (curNumEyeballs <= 0 && !this.rage) {
			this.loopNoEyeballs.Start(LoopNoEyeballs()); 
		}
	}

	/// <summary>
	/// Picks the left or right muzzle with equal odds.
	/// </summary>
	Transform LotMuzzleLR() {
		if (Random.value > 0.5f) {
			return muzzleL;
		}

		return muzzleR;
	}

	/// <summary>
	/// true makes the boss vulnerable: blue tint, missiles hit, body-sized collider, shield hidden.
	/// false restores red tint, no missile hits, shield-sized collider and visible shield.
	/// </summary>
	void SetEnableHitMissile(bool enable) {
		this.rendSprite.color = enable ? Color.blue : Color.red;
		this.missileHitable.SetMissileHitResult(enable ? MissileHitResult.Hit : MissileHitResult.None);
		this.circleCollider.radius = enable ? this.bodyRadius : this.shieldRadius;
		this.refShield.SetActive(!enable);
	}

	/// <summary>
	/// Bridges phase one to phase two. It stops movement, weapons and propellers (the eyeball laser
	/// keeps running) and plays two 3-second explosion stages. It then sets hp2nd and rage and
	/// starts the phase-two slots.
	/// </summary>
	IEnumerator LoopDead1st() {
		GameManager.StopPlayerComboSec();

		// Subscribed only here, so the eye damage effect applies only in phase two.
		this.enemyBody.eventOnDamage += (DamageInfo info) => {
			this.loopDamage.Start(LoopDamage(info)); 
		};

		var damageFlasher = this.GetComponent<DamageFlasher>();
		damageFlasher.SetColor(Color.red);
		damageFlasher.SetDamageAlpha(0.2f);

		int orgLayer = this.gameObject.layer;
		// The object sits on the Default layer during the transition, and the saved layer is
		// restored at the end.
		this.gameObject.layer = LayerMask.NameToLayer("Default");

		this.loopNoEyeballs.Stop();
		this.loopPropeller.Stop();
		this.loopMainWeapon.Stop();
		this.loopMove.Stop();

		BgmPlayer.FadeStop(1f);

		var corExplosion = new GdCoroutine();
		// corExplosion is a local slot that only advances while this loop calls Update on it.
		// Starting it again with new timing replaces the first pattern.
		corExplosion.Start(CorDeadExplosion(0.5f, 0.2f));

		float sec = 3;
		while (sec > 0) {
			corExplosion.Update();
			sec -= Time.deltaTime;
			yield return null;
		}

		corExplosion.Start(CorDeadExplosion(0.2f, 0.4f));

		sec = 3;
		while (sec > 0) {
			corExplosion.Update();
			sec -= Time.deltaTime;
			yield return null;
		}

		BgmPlayer.PlayFinalBoss();

		this.rendSprite.enabled = false;
		SetEnableHitMissile(true);

		this.loopNoEyeballs.Stop();
		this.loopPropeller.Stop();

		this.loopMainWeapon.Start(LoopMainWeapon2());
		this.loopMove.Start(LoopMove());

		var flash = this.GetComponent<GdSpineFlash>();
		flash.SetRenderer(this.rendEye);

		// New hp is set before rage is raised and before the phase-two attacks start.
		this.enemyBody.SetNewHp(this.hp2nd);
		this.rage = true;

		this.loopGiganticLaser.Start(LoopGiganticLaser());
		this.loopPropeller.Start(LoopBigEyePropeller());
		this.loopEyeballLaser.Start(LoopEyeballLaser2());
		this.refArmor.SetActive(false);
		this.refEye.SetActive(true);

		// The junk generator is only needed for its one Generate call, so its object is destroyed
		// right away.
		var go = InstantiateGameObject(this.pfbJunkGen, this.transform.position);
		var junkGen = go.GetComponent<JunkGen>();
		junkGen.Generate(DamageGiver.Other);
		Destroy(go);

		this.gameObject.layer = orgLayer;

		GameManager.ResumePlayerComboSec();
	}

	/// <summary>
	/// Never ends by itself. Each step places an explosion at a random offset of up to 1 unit on
	/// each axis from the boss, plus a blood explosion when asked.
	/// </summary>
	IEnumerator CorDeadExplosion(float interval, float scale, bool blood = false) {
		while (true) {
			var pos = (Vector2)this.transform.position;
			pos.x += Random.Range(-1f, 1f);
			pos.y += Random.Range(-1f, 1f);
			ExplosionManager.Create(pos, scale, ExplosionManager.Size.Big, 1);
			if (blood) {
				ExplosionManager.CreateBloodExplosion(pos);
			}
			yield return interval;
		}
	}

	/// <summary>
	/// Final death. The player becomes invulnerable and pausing is blocked. Every attack slot is
	/// stopped and live lasers are removed, then every enemy is bombed before the shake, white fade
	/// and explosions. loopMain, which runs this routine, is not stopped.
	/// </summary>
	IEnumerator LoopDead2nd() {
		GameManager.playerMuteki = true;
		PauseFlow.EnablePauseButton(false);
		GameManager.StopPlayerComboSecForBoss();

		foreach (var l in this.legs) {
			l.RemoveLaser();
		}

		BgmPlayer.FadeStop(1f);
		this.loopMove.Stop();
		this.loopNoEyeballs.Stop();
		this.loopEyeballLaser.Stop();
		this.loopMainWeapon.Stop();
		this.loopPropeller.Stop();
		this.loopGiganticLaser.Stop();

		if (this.giganticLaser != null) {
			Destroy(this.giganticLaser.gameObject);
		}
		if (this.zodiacLaserGen != null) {
			this.zodiacLaserGen.Clear();
			Destroy(this.zodiacLaserGen.gameObject);
		}

		EnemyManager.BombDamageAllEnemy();

		CameraShake.RandomShake(0.3f, 1f);
		yield return 1.2f;
		CameraShake.RandomShake(1f, 3f);
		yield return null;

		var c = Color.white;
		c.a = 0;
		UIFadeFront.color = c;
		UIFadeFront.Fade(3);

		var corExplosion = new GdCoroutine();
		corExplosion.Start(CorDeadExplosion(0.05f, 0.1f, true));

		float explosionSec = 0.6f;
		while (explosionSec > 0) {
			corExplosion.Update();
			explosionSec -= Time.deltaTime;
			yield return null;
		}

		SoundPlayer.Play(this.seDead, 1);

		// About 0.6 + 2.7 = 3.3 seconds of blood explosions in total, with the death sound placed
		// between the two stages.
		explosionSec = 2.6999998f;
		while (explosionSec > 0) {
			corExplosion.Update();
			explosionSec -= Time.deltaTime;
			yield return null;
		}

		GameManager.ResetPlayerCombo();

		yield return 0.5f;

		// The boss object is destroyed last, after combo reset and a final yield.
		Destroy(this.gameObject);
	}

	#region weapons
	// Gigantic Laser
	void ShootGiganticLaser() {
		// Created as a child of the boss, which is added to its ignore list.
		var go = InstantiateGameObjectAsChild(this.pfbGiganticLaser);
		this.giganticLaser = go.GetComponent<AsteroidLaser>();
		this.giganticLaser.AddIgnoreTarget(this.gameObject);
	}

	/// <summary>
	/// Fires a laser and then holds until that laser object is destroyed.
	/// </summary>
	IEnumerator CorGiganticLaser() {
		ShootGiganticLaser();
		while (this.giganticLaser != null) {
			yield return null;
		}
	}

	/// <summary>
	/// Fires one laser at once without waiting for it. When hp drops to 0.8, then 0.5, each leg
	/// pair at the next index spawns an eyeball and another laser is waited out. At 0.25 the laser
	/// comes first and the third pair spawns after it.
	/// </summary>
	IEnumerator LoopGiganticLaser() {
		int legIdx = 0;
		ShootGiganticLaser();
		while (this.enemyBody.curHpRate > 0.8f) {
			yield return null;
		}

		this.legLeft[legIdx].SpawnEyeball(false);
		this.legRight[legIdx].SpawnEyeball(false);
		legIdx++;

		yield return CorGiganticLaser();

		while (this.enemyBody.curHpRate > 0.5f) {
			yield return null;
		}

		this.legLeft[legIdx].SpawnEyeball(false);
		this.legRight[legIdx].SpawnEyeball(false);
		legIdx++;

		yield return CorGiganticLaser();

		while (this.enemyBody.curHpRate > 0.25f) {
			yield return null;
		}

		yield return CorGiganticLaser();

		this.legLeft[legIdx].SpawnEyeball(false);
		this.legRight[legIdx].SpawnEyeball(false);
		legIdx++;
	}
	#endregion

	#region enemy main

	// Common

	IEnumerator SpawnAllEyeballs() {
		// Visits the six legs in shuffled order, skipping inactive leg objects, and yields 0.1f
		// between spawns.
		int[] idx = new int[] { 0, 1, 2, 3, 4, 5 };
		GdUtil.Shuffle(idx);

		for (int i = 0; i < this.legsnum; i++) {
			if (!this.legs[idx[i]].gameObject.activeSelf) {
				continue;
			}

			this.legs[idx[i]].SpawnEyeball(true);
			yield return 0.1f;
		}
	}

	/// <summary>
	/// The shield stays down until the 8f yield ends, while the propeller slot runs a denser
	/// pattern. The shield then returns, all eyeballs respawn, and the normal move, weapon and
	/// propeller loops restart.
	/// </summary>
	IEnumerator LoopNoEyeballs() {
		SetEnableHitMissile(true);
		this.loopMainWeapon.Stop();
		this.loopMove.Stop();

		this.loopPropeller.Start(LoopNoEyeballsPropeller());

		yield return 8f;

		SetEnableHitMissile(false);
		yield return SpawnAllEyeballs();

		this.loopMainWeapon.Start(LoopMainWeapon());
		this.loopMove.Start(LoopMove());

		this.loopPropeller.Start(LoopPropeller());
	}

	IEnumerator LoopEnter() {
		// Disables the exp generator through its static flag.
		GetableExpGenerator.canGen = false;

		while (true) {
			float ymin = 3.5f;

			var pos = (Vector2)this.transform.position;
			// Descends 5 units per second and clamps at y = 3.5. For example, from y = 6 it takes
			// about half a second.
			pos.y -= Time.deltaTime * 5;
			if (pos.y <= ymin) {
				pos.y = ymin;
				this.transform.position = pos;
				break;
			}

			this.transform.position = pos;

			yield return null;
		}

		if (!this.dbgStart2nd) {
			yield return SpawnAllEyeballs();
		}

		this.nextLoopMain = MainLoop();
	}

	// EyeBall laser
	Stage4Boss_leg GetNoLaserLegRandomly(Stage4Boss_leg[] legsArray) {
		// Starts at a random index and walks forward with wraparound, testing each leg once. It
		// returns the first leg that has an eyeball and is not shooting, or null when none do. For
		// example, with length 3 starting at 2 it checks 2, 0, 1 and then returns null.
		int idx = Random.Range(0, legsArray.Length);
		int checkedIdx = 0;
		while (true) {
			if (legsArray[idx].hasEyeball && !legsArray[idx].eyeballShooting) {
				return legsArray[idx];
			}

			idx++;
			if (idx >= legsArray.Length) {
				idx = 0;
			}

			checkedIdx++;
			if (checkedIdx >= legsArray.Length) {
				return null;
			}
		}
	}

	IEnumerator LoopEyeballLaser() {
		while (true) {
			yield return 1f;
			yield return CorEyeballLaserAllToPlayerTimerag();
		}
	}

	IEnumerator LoopEyeballLaser2() {
		while (true) {
			yield return 1f;
			yield return CorEyeballLaserAllToPlayerTimerag();
		}
	}

	IEnumerator Cor2EyeballLaserToPlayer() {
		var l = GetNoLaserLegRandomly(this.legLeft);
		var r = GetNoLaserLegRandomly(this.legRight);

		if (l) {
			l.ShootToPlayer(false);
		}
		if (r) {
			r.ShootToPlayer(false);
		}

		yield return WaitShooting(this.legs);
	}

	IEnumerator CorAllEyeballLaserToPlayer() {
		foreach (var leg in this.legs) {
			leg.ShootToPlayer(false);
		}

		yield return WaitShooting(this.legs);
	}

	/// <summary>
	/// Visits index pairs 0 to 2 in shuffled order, firing the left leg and then the right leg at
	/// each. Only legs that report canEyeballShooting fire, and 0.5f is yielded after each shot. It
	/// then waits until all shots end.
	/// </summary>
	IEnumerator CorEyeballLaserAllToPlayerTimerag() {
		var idxArray = new int[] { 0, 1, 2 };
		GdUtil.Shuffle(idxArray);

		float wait = 0.5f;
		foreach (var idx in idxArray) {
			if (this.legLeft[idx].canEyeballShooting) {
				this.legLeft[idx].ShootToPlayer(false);
				yield return wait;
			}
			if (this.legRight[idx].canEyeballShooting) {
				this.legRight[idx].ShootToPlayer(false);
				yield return wait;
			}
		}

		yield return WaitShooting(this.legs);
	}

	IEnumerator CorAllEyeballLaserVertically() {
		foreach (var leg in this.legs) {
			leg.ShootVertically();
		}

		yield return WaitShooting(this.legs);
	}

	IEnumerator CorEyeballLaser2aimOtherRandomAngle() {
		var leftAim = GetNoLaserLegRandomly(this.legLeft);
		var rightAim = GetNoLaserLegRandomly(this.legRight);

		if (leftAim) {
			leftAim.ShootToPlayer(false);
		}
		if (rightAim) {
			rightAim.ShootToPlayer(false);
		}

		// Left legs other than the aimed one get the range -10 to -40. Right legs get -10 to 20.
		float baseDeg = -10;
		float gap = 30;

		foreach (var leg in this.legLeft) {
			if (leftAim == leg) {
				continue;
			}
			float deg0 = baseDeg;
			float deg1 = deg0 - gap;
			leg.ShootRandomAngle(deg0, deg1);
		}
		foreach (var leg in this.legRight) {
			if (rightAim == leg) {
				continue;
			}
			float deg0 = baseDeg;
			float deg1 = deg0 + gap;
			leg.ShootRandomAngle(deg0, deg1);
		}

		yield return WaitShooting(this.legs);
	}

	IEnumerator CorEyeballLaser2aimOtherVertically() {
		var leftAim = GetNoLaserLegRandomly(this.legLeft);
		var rightAim = GetNoLaserLegRandomly(this.legRight);

		if (leftAim) {
			leftAim.ShootToPlayer(false);
		}
		if (rightAim) {
			rightAim.ShootToPlayer(false);
		}

		foreach (var leg in this.legLeft) {
			if (leg == leftAim) {
				continue;
			}
			leg.ShootVertically();
		}
		foreach (var leg in this.legRight) {
			if (leg == rightAim) {
				continue;
			}
			leg.ShootVertically();
		}

		yield return WaitShooting(this.legs);
	}

	/// <summary>
	/// Always yields at least one frame. It ends on the first frame when no leg in this.legs
	/// reports eyeballShooting.
	/// </summary>
	IEnumerator WaitShooting(Stage4Boss_leg[] legsArray) {
		while (true) {
			yield return null;

			bool shooting = false;
			foreach (var leg in this.legs) {
				if (leg.eyeballShooting) {
					shooting = true;
					break;
				}
			}

			if (!shooting) {
				break;
			}
		}
	}
	#endregion

	// Movement
	IEnumerator LoopMove() {
		float moveXmin = -1.5f;
		float moveXmax = 1.5f;
		float moveYmin = 1.5f;
		float moveYmax = 3f;
		float moveSpd = 0.5f;

		while (true) {
			var aim = Vector2.zero;

			// The first move from exactly x = 0 picks any x in range. Later moves head to the
			// opposite side: from x = 0.7, midX is 0, so the target is -1.5 times a value from 0.9
			// to 1, giving x between -1.5 and -1.35.
			if (this.transform.position.x == 0) {
				aim.x = Random.Range(moveXmin, moveXmax);
			}
			else {
				float midX = (moveXmin + moveXmax) * 0.5f;
				float xLimit = this.transform.position.x > midX ? moveXmin : moveXmax;
				aim.x = Random.Range(0.9f, 1) * xLimit;
			}

			aim.y = Random.Range(moveYmin, moveYmax);

			var dir = aim - this.transform.GetPos2d();
			float dis = dir.magnitude;
			// Travel time is distance over speed. For example, a 2-unit move at 0.5 takes 4
			// seconds of frame time.
			float sec = dis / moveSpd;

			dir /= dis;

			while (sec > 0) {
				sec -= Time.deltaTime;
				this.transform.Translate(dir * moveSpd * Time.deltaTime);
				yield return null;
			}

			yield return Random.Range(2f, 3f);
		}
	}

	// Main Weapon
	// Fireball 
	void ShootFireballToPlayer(float deg) {
		var go = EnemyManager.InstantiateEnemy(this.pfbFireball, this.muzzle.position);
		// The atan2 angle plus 90 turns the object so its local down axis points along dir.
		go.transform.eulerAngles = Vector3.forward * deg;

		var ball = go.GetComponent<MightyBall>();
		ball.velocity = -Vector2.up * 30;
	}

	IEnumerator CorFireball() {
		// Movement is paused during the whole fireball attack and resumed at its end.
		this.loopMove.paused = true;

		asSuck.Play();

		float sec = 0.5f;
		var go = InstantiateGameObjectAsChild(this.pfbAnnounceFireball);
		go.transform.position = this.muzzle.position;
		Destroy(go, sec);

		yield return 0.5f;
		asSuck.Stop();

		for (int i = 0; i < 3; i++) {
			// The player position is sampled once per volley, so each volley of three fireballs
			// shares one aim.
			var dir = GameManager.playerPos - this.muzzle.GetPos2d();
			GdUtil.NormalizeSafely(ref dir, -Vector2.up);
			float deg = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg + 90;

			for (int j = 0; j < 3; j++) {
				ShootFireballToPlayer(deg);
				yield return 0.05f;
			}

			yield return 0.5f;
		}

		this.loopMove.paused = false;
	}

	// Iron Ball
	IEnumerator CorIronball() {
		for (int i = 0; i < 10; i++) {
			var go = EnemyManager.InstantiateEnemy(this.pfbIronball, this.muzzleUp.position);
			var iron = go.GetComponent<EnemyIronBall>();
			var up = go.GetComponent<EnemyIronBallUp>();
			// The first ten balls use the upward behaviour instead of the normal one.
			iron.enabled = false;
			up.enabled = true;
			yield return 0.05f;
		}

		yield return 1f;

		int num = 20;
		float curAddX = 1.5f;
		if (Random.value > 0.5f) {
			curAddX *= -1;
		}

		var pos = (Vector2)GdSingleton<ObjectGenerator>.instance.transform.position;
		pos.x = this.transform.position.x;

		for (int i = 0; i < num; i++) {
			EnemyManager.InstantiateEnemy(this.pfbIronball, pos);

			// Spawns zigzag from the boss's x in 1.5 steps and turn back when |x| reaches 5. For
			// example, from 4 the next x would be 5.5, so the step flips and x becomes 5.5 - 1.5 -
			// 0.75 = 3.25... wait, it becomes 5.5 - 0.75 = 4.75 for the next spawn.
			pos.x += curAddX;

			if (Mathf.Abs(pos.x) >= 5) {
				curAddX *= -1;
				pos.x += curAddX * 0.5f;
			}

			yield return 0.1f;
		}
	}

	// Houston
	IEnumerator CorBunchHouston() {
		int num = 10;

		var idx = new int[num];
		for (int i = 0; i < num; i++) {
			idx[i] = i;
		}
		GdUtil.Shuffle(idx);

		var houstonList = new List<GameObject>();

		float minx = -4;
		float addx = 8.0f / num;
		var pos = (Vector2)GdSingleton<ObjectGenerator>.instance.transform.position;
		for (int i = 0; i < num; i++) {
			// The ten slots run from -4 to 3.2 in 0.8 steps and are taken in shuffled order. For
			// example, idx 5 gives x = 0. Every even spawn count also drops an icicle at the same
			// spot.
			pos.x = minx + addx * idx[i];

			var go = EnemyManager.InstantiateEnemy(this.pfbHouston, pos);
			houstonList.Add(go);

			if (i % 2 == 0) {
				EnemyManager.InstantiateEnemy(this.pfbIcicle, pos);
			}

			yield return 0.25f;
		}

		while (true) {
			// Destroyed houstons compare equal to null, so the attack ends once all ten are gone.
			houstonList.RemoveAll((e) => { return e == null; });
			if (houstonList.Count <= 0) {
				break;
			}
			yield return null;
		}
	}

	// Icicle
	IEnumerator CorIcicle() {
		while (true) {
			yield return null;
		}
	}

	// Zodiac Laser
	IEnumerator CorZodiacLaser() {
		// Movement stays paused until the generator reports finishedLaser and then ended.
		loopMove.paused = true;

		var go = InstantiateGameObject(this.pfbZodiacGen);
		go.transform.SetParent(this.muzzleUp);
		go.transform.localPosition = Vector2.zero;

		this.zodiacLaserGen = go.GetComponent<ZodiacLaserGen>();
		this.zodiacLaserGen.Begin();

		while (true) {
			yield return null;
			if (this.zodiacLaserGen.finishedLaser) {
				break;
			}
		}
		while (true) {
			yield return null;
			if (this.zodiacLaserGen.ended) {
				break;
			}
		}

		Destroy(go);

		loopMove.paused = false;
	}

	IEnumerator CorMeteor() {
		yield break;
	}

	IEnumerator LoopMainWeapon() {
		// Each pass shuffles the order, so every attack runs once per round with 2f before each
		// one.
		var corMainWeapon = new Coroutine[] {
			CorBunchHouston,
			CorIronball,
			CorFireball,
			CorShoot,
		};

		var idxArray = new int[corMainWeapon.Length];
		for (int i = 0; i < idxArray.Length; i++) {
			idxArray[i] = i;
		}

		while (true) {
			GdUtil.Shuffle(idxArray);

			for (int i = 0; i < idxArray.Length; i++) {
				yield return 2f;
				yield return corMainWeapon[idxArray[i]]();
			}
		}
	}

	IEnumerator LoopMainWeapon2() {
		// Phase-two rotation: the zodiac laser replaces the ironball and the lead-in is 1f.
		var corMainWeapon = new Coroutine[] {
			CorBunchHouston,
			CorZodiacLaser,
			CorFireball,
			CorShoot,
		};

		var idxArray = new int[corMainWeapon.Length];
		for (int i = 0; i < idxArray.Length; i++) {
			idxArray[i] = i;
		}

		while (true) {
			GdUtil.Shuffle(idxArray);

			for (int i = 0; i < idxArray.Length; i++) {
				yield return 1f;
				yield return corMainWeapon[idxArray[i]]();
			}
		}
	}

	IEnumerator CorShoot() {
		var descCloud = new EnemyShotFactory.DescCloud();
		descCloud.pfbAccShot = this.pfbAccShot;
		descCloud.aim = GameManager.playerPos;
		descCloud.num = 10;
		descCloud.initSpd = 0;
		descCloud.maxSpd = 5;
		descCloud.xGap = 0.3f;
		descCloud.acc = 10;
		descCloud.minSpdRate = 0.9f;

		for (int i = 0; i < 3; i++) {
			SoundPlayer.Play(this.seShot, 1);

			// Each burst sweeps ten aim points around the boss at radius 10, rotating -20 degrees
			// per shot from 0 to -180. The second burst starts at +10 and ends at -170.
			var rot = Quaternion.AngleAxis(-20, Vector3.forward);
			var v = Vector2.right * 10;
			if (i == 1) {
				var rot1 = Quaternion.AngleAxis(10, Vector3.forward);
				v = rot1 * v;
			}

			for (int j = 0; j < 10; j++) {
				// Overwrites the player aim set above for every shot in the sweep.
				descCloud.aim = this.transform.GetPos2d() + v;
				yield return this.shotFactory.Cloud(descCloud);
				v = rot * v;
			}

			yield return 0.3f;
		}
	}

	// Propeller
	void SpawnPropeller(Vector3 position) {
		EnemyManager.InstantiateEnemy(this.pfbPropeller, position);
		SoundPlayer.Play(this.seShotPropeller, 1);
	}

	IEnumerator LoopPropeller() {
		while (true) {
			yield return Random.Range(1f, 2f);

			var muzzle = LotMuzzleLR();
			SpawnPropeller(muzzle.position);
		}
	}

	/// <summary>
	/// Fires bursts of four propellers with 0.8f between shots, after a 1f start delay.
	/// </summary>
	IEnumerator LoopNoEyeballsPropeller() {
		yield return 1f;
		while (true) {
			for (int i = 0; i < 4; i++) {
				SpawnPropeller(LotMuzzleLR().position);
				yield return 0.8f;
			}

			yield return Random.Range(1f, 2f);
		}
	}

	IEnumerator LoopBigEyePropeller() {
		while (true) {
			yield return Random.Range(2f, 3f);

			var legsWithEye = new List<Stage4Boss_leg>();
			foreach (var l in this.legs) {
				if (l.hasEyeball) {
					legsWithEye.Add(l);
				}
			}

			if (legsWithEye.Count > 0) {
				// After the shuffle, element 0 is a random leg that still has an eyeball.
				GdUtil.Shuffle(legsWithEye);
				SpawnPropeller(legsWithEye[0].eyeballPos);
			}
		}
	}

	/// <summary>
	/// Starts the phase-one loops and then idles. It only leaves loopMain when the death handler
	/// queues a replacement.
	/// </summary>
	IEnumerator MainLoop() {
		this.loopEyeballLaser.Start(LoopEyeballLaser());
		this.loopMove.Start(LoopMove());
		this.loopMainWeapon.Start(LoopMainWeapon());

		this.loopPropeller.Start(LoopPropeller());

		while (true) {
			yield return 3f;
		}
	}
}
