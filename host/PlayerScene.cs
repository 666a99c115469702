using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

/// <summary>
/// The main scene's player: the ship with its components and children, the lives on the HUD, the
/// player-side singletons and the prefabs that its shots, backup missiles, bombs and EXP make.
/// </summary>
public static class PlayerScene {
	public static void Build(MainFlow flow, GameObject mgrGame) {
		GameObject missile = Missile();
		GameObject exp = Exp();
		SceneKit.Set(SceneKit.Obj("PlayerSkill", mgrGame).AddComponent<PlayerSkill>(), "shotSpeed", 10f);
		SceneKit.Set(SceneKit.Obj("MissileGenerator", mgrGame).AddComponent<MissileGenerator>(), "pfbMissile", missile,
			"flyingBomb", new MissileGenerator.FlyingItemLottery(), "flyingLife", new MissileGenerator.FlyingItemLottery(),
			"flyingRecharge", new MissileGenerator.FlyingItemLottery());
		SceneKit.Set(SceneKit.Obj("GetableExpGenerator", mgrGame).AddComponent<GetableExpGenerator>(), "pfbExp", exp);
		GameObject napalm = SceneKit.Prefab("PlayerNapalm", typeof(BoxCollider2D), typeof(ScrollMove), typeof(PlayerNapalm));
		SceneKit.Set(napalm.GetComponent<PlayerNapalm>(), "seNapalm", SceneKit.Clip("se_napalm"));
		SceneKit.Set(SceneKit.Obj("BombManager", mgrGame).AddComponent<BombManager>(), "pfbNapalm", napalm);
		// InitialPooling's entries are of a private serialized class.
		Type entry = typeof(InitialPooling).GetNestedType("PoolingPfb", BindingFlags.NonPublic);
		Array pools = Array.CreateInstance(entry, 2);
		pools.SetValue(SceneKit.Set(Activator.CreateInstance(entry), "pfb", missile, "size", 10), 0);
		pools.SetValue(SceneKit.Set(Activator.CreateInstance(entry), "pfb", exp, "size", 20), 1);
		SceneKit.Set(SceneKit.Obj("InitialPooling", mgrGame).AddComponent<InitialPooling>(), "pfbForPooling", pools);

		// The ship.
		GameObject pl = SceneKit.Obj("Player", null, typeof(BoxCollider2D), typeof(Player), typeof(PlayerMove), typeof(PlayerAnim),
			typeof(PlayerMissileHolder), typeof(PlayerDamage));
		pl.tag = "Player";
		pl.layer = 8;
		pl.transform.position = new Vector3(0f, Player.startY, 0f);
		GameObject spine = SceneKit.Obj("PlayerSpineRoot", pl, typeof(MeshRenderer), typeof(SkeletonAnimation), typeof(GdBlinkRenderer));
		GameObject missileRoot = SceneKit.Obj("MissileRoot", pl);
		SceneKit.Obj("Missile", missileRoot, typeof(SpriteRenderer));
		SceneKit.Obj("Sight", SceneKit.Obj("ShotArcMine", missileRoot));
		SceneKit.Obj("Sight", SceneKit.Obj("PlayerLaserShotCannon", missileRoot));
		RuntimeAnimatorController shield = SceneKit.Controller("Shield", "effSield01*", "effSield02*", "effSieldRecharge01", "effSieldRecharge02");
		GameObject green = SceneKit.Obj("ShieldGreen", pl);
		GameObject blue = SceneKit.Obj("ShieldBlue", pl);
		SceneKit.Anim(green, shield);
		SceneKit.Anim(blue, shield);
		blue.SetActive(false);
		GameObject units = SceneKit.Prefab("Bumper");
		for (int i = -1; i <= 1; i += 2) SceneKit.Obj("Unit", units, typeof(PlayerBumperUnit), typeof(WithinBorder)).transform.localPosition = new Vector3(0.6f * i, 0f, 0f);
		PlayerBumper bumper = SceneKit.Set(SceneKit.Obj("Bumper", pl).AddComponent<PlayerBumper>(), "pfbBumper", units, "seBreak", SceneKit.Clip("se_bumper_break"));

		SceneKit.Set(pl.GetComponent<Player>(), "seEnter", SceneKit.Clip("se_enter"));
		SceneKit.Set(pl.GetComponent<PlayerMove>(), "moveXsmooth", 10f, "difXCoef", 9f, "difYCoef", 16f, "limitX", 4f, "limitY", 7f, "coef", 1f);
		SceneKit.Set(pl.GetComponent<PlayerAnim>(), "threshold", 0.1f, "mixSmooth", 10f, "seFinishReload", SceneKit.Clip("se_finish_reload"));
		SceneKit.Set(pl.GetComponent<PlayerDamage>(), "damageSec", 2f, "hitStopSec", 0.1f);
		SceneKit.Set(pl.GetComponent<PlayerMissileHolder>(), "goShieldGreen", green, "goShieldBlue", blue, "bumper", bumper,
			"blinkTarget", new[] { spine.GetComponent<GdBlinkRenderer>() }, "rechargeSec", 20f, "addComboSec", 1.5f, "maxComboSec", 3f,
			"pfbMissileGen", ShotGenerator(missile), "pfbBomb", Bomb(), "pfbShockwave", ShockWave(),
			"effGetMissile", SceneKit.Prefab("EffGetMissile", typeof(ParticleSystem)), "effShieldBreak", SceneKit.Prefab("EffShieldBreak", typeof(ParticleSystem)),
			"seGetMissile", SceneKit.Clip("se_get_missile"), "seGetExp", SceneKit.Clip("se_get_exp"), "seVoiceUgh", SceneKit.Clip("voice_ugh"),
			"seVoiceNo", SceneKit.Clip("voice_no"), "seBreakShield", SceneKit.Clip("se_break_shield"), "seRecharge", SceneKit.Clip("se_recharge"));
		SceneKit.Set(flow, "objPlayer", pl);
		Life(SceneKit.Get(flow, "uiGame") as GameObject);
	}

	// The pooled missile: the main shot and the backup missile.
	static GameObject Missile() {
		GameObject m = SceneKit.Prefab("FlyingMissile", typeof(BoxCollider2D), typeof(WithinBorder), typeof(FlyingMissile));
		m.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.6f);
		GameObject smoke = SceneKit.Obj("Smoke", m, typeof(SpriteRenderer), typeof(ParticleSystem));
		SceneKit.Set(m.GetComponent<FlyingMissile>(), "effSmoke", smoke, "effFlare", SceneKit.Obj("Flare", m), "particleSmoke", smoke.GetComponent<ParticleSystem>(),
			"seShotByPlayer", SceneKit.Clip("se_shot"), "seShot", SceneKit.Clip("se_backup_shot"),
			"suckRad", 1.5f, "suckSpd", 5f, "minVelY", -3f, "floatingVelY", -1f);
		return m;
	}

	// One volley: missiles, or the arc mine or the railgun at a combo milestone.
	static GameObject ShotGenerator(GameObject missile) {
		GameObject arc = SceneKit.Prefab("ShotArcMine", typeof(AudioSource), typeof(WithinBorder), typeof(ShotArcMine));
		GameObject eff = SceneKit.Obj("Eff", arc);
		eff.transform.localScale = Vector3.zero;
		eff.SetActive(false);
		SceneKit.Set(arc.GetComponent<ShotArcMine>(), "refEff", eff, "trnsArcmine", SceneKit.Obj("ArcMine", arc).transform,
			"trnsField", SceneKit.Obj("Field", eff).transform, "audioSource", arc.GetComponent<AudioSource>(), "beforeRad", 0.3f, "afterRad", 1.5f,
			"fallingSpd", 0.5f, "fallingAcc", 2f, "seShot", SceneKit.Clip("se_arcmine_shot"), "seActive", SceneKit.Clip("se_arcmine_active"));

		GameObject garbage = SceneKit.Prefab("PlayerLaserGunGarbage", typeof(WithinBorder), typeof(PlayerLaserGunGarbage));
		SceneKit.Set(garbage.GetComponent<PlayerLaserGunGarbage>(), "refEffFlare", SceneKit.Obj("Flare", garbage),
			"refEffEnergy", SceneKit.Obj("Energy", garbage), "rootRot", SceneKit.Obj("Rot", garbage).transform);
		GameObject laser = SceneKit.Prefab("PlayerLaser", typeof(PlayerLaser));
		SceneKit.Anim(laser, SceneKit.Controller("PlayerLaser", "Laser:0.5"));
		SceneKit.Set(laser.GetComponent<PlayerLaser>(), "eff", SceneKit.Prefab("EffPlayerLaser"), "pfbGarbage", garbage, "se", SceneKit.Clip("se_laser"));

		GameObject gen = SceneKit.Prefab("PlayerShotGenerator", typeof(PlayerShotGenerator));
		SceneKit.Set(gen.GetComponent<PlayerShotGenerator>(), "pfbMissile", missile, "pfbArcMine", arc, "pfbLaser", laser);
		return gen;
	}

	// The counter bomb: thrown up, it sets off the blast on a wall or an enemy.
	static GameObject Bomb() {
		GameObject blast = SceneKit.Prefab("PlayerBomb", typeof(PlayerBomb));
		SceneKit.Anim(blast, SceneKit.Controller("PlayerBomb", "Bomb:1"));
		SceneKit.Set(blast.GetComponent<PlayerBomb>(), "seCharge", SceneKit.Clip("se_bomb_charge"));
		GameObject bomb = SceneKit.Prefab("Bomb", typeof(BoxCollider2D), typeof(WithinBorder), typeof(Bomb));
		SceneKit.Set(bomb.GetComponent<Bomb>(), "pfbPlayerBomb", blast, "effSmoke", SceneKit.Obj("Smoke", bomb));
		return bomb;
	}

	static GameObject ShockWave() {
		GameObject wave = SceneKit.Prefab("PlayerShockWave", typeof(PlayerShockWave));
		SceneKit.Set(wave.GetComponent<PlayerShockWave>(), "aimScale", 3f, "scaleSpd", 6f, "se", SceneKit.Clip("se_shockwave"));
		return wave;
	}

	// The pooled EXP pickup: collected by the ship's own cast (layer Exp, tag Exp).
	static GameObject Exp() {
		GameObject exp = SceneKit.Prefab("GetableExp", typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(GdBlinkRenderer), typeof(GetableExp));
		exp.tag = "Exp";
		exp.layer = 10;
		exp.GetComponent<Rigidbody2D>().isKinematic = true;
		SceneKit.Set(exp.GetComponent<GetableExp>(), "blinker", exp.GetComponent<GdBlinkRenderer>(), "suckRad", 2f, "suckAcc", 12f,
			"g", 15f, "boundNum", 2, "boundSpd", 5f, "popYSpd", 8f, "popXSpd", 2f);
		return exp;
	}

	// The lives on the game HUD: hearts, their plate and the shield's recharge bar.
	// The damage popup: its animation plays once, then the plate removes it.
	static GameObject UiDamage() {
		GameObject go = SceneKit.UiPrefab("UiDamage", typeof(UIPlayerLevelUpPlate));
		SceneKit.Anim(go, SceneKit.Controller("UiDamage", "UiDamage:0.5"));
		return go;
	}

	static void Life(GameObject hud) {
		GameObject life = SceneKit.Ui("PlayerLife", hud, typeof(PlayerLife));
		RuntimeAnimatorController heart = SceneKit.Controller("Heart", "Life_heart_on", "Life_heart_off", "Life_heart_last*");
		Animator[] hearts = new Animator[4];
		for (int i = 0; i < hearts.Length; i++) hearts[i] = SceneKit.Anim(SceneKit.Ui("Heart" + i, life), heart);
		hearts[3].gameObject.SetActive(false);
		GameObject plate = SceneKit.Ui("Plate", life, typeof(Image));
		// The recharge bar is a gauge, not a control.
		Slider recharge = SceneKit.Ui("ShieldRecharge", life, typeof(Slider)).GetComponent<Slider>();
		recharge.interactable = false;
		SceneKit.Set(life.GetComponent<PlayerLife>(), "anmLife", hearts,
			"animPanel", SceneKit.Anim(plate, SceneKit.Controller("Plate", "Life_plate_3", "Life_plate_4")), "imgPanel", plate.GetComponent<Image>(),
			"sprPanel", SceneKit.Sprites("life_plate", 2), "shieldRecharge", recharge,
			"dangerFrame", SceneKit.Ui("DangerFrame", life), "pfbUiDamage", UiDamage());
	}
}
