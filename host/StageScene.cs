using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main scene's stages: ZoneHolder with each stage's zone driver and what it spawns, the
/// background, the music, the scroll and the enemy managers, and the end roll.
/// </summary>
public static class StageScene {
	// GameParam with the scroll speeds.
	public static void ScrollSpeeds(GameObject parent) {
		SceneKit.Set(SceneKit.Obj("GameParam", parent).AddComponent<GameParam>(), "_scrollSpeed", 4f, "_scrollSpeedForNormal", 3f);
	}

	public static void Build(MainFlow flow, GameObject mgrGame) {
		// The in-game managers; MainFlow turns them off for the end roll.
		ScrollSpeeds(mgrGame);
		GameObject gen = SceneKit.Obj("ObjectGenerator", mgrGame);
		// The spawn line, inside the band where road walls are on (RoadBlock: ±7).
		gen.transform.position = new Vector3(0f, 6.5f, 0f);
		// The rare spawn point, below the screen: backup missiles rise from there.
		GameObject rare = SceneKit.Obj("Rare", gen);
		rare.transform.position = new Vector3(0f, -8.5f, 0f);
		SceneKit.Set(gen.AddComponent<ObjectGenerator>(), "rare", rare.transform);
		SceneKit.Obj("EnemyManager", mgrGame, typeof(EnemyManager));
		SceneKit.Obj("WallGenerator", mgrGame, typeof(WallGenerator));
		SceneKit.Obj("StageManager", mgrGame, typeof(StageManager));
		BuildExplosions(mgrGame);

		StageSceneEnemies e = new StageSceneEnemies();
		StageSceneBosses b = new StageSceneBosses(e);
		GameObject holder = SceneKit.Obj("ZoneHolder", mgrGame);
		GameObject zone1 = SceneKit.Prefab("Stage1_zone", typeof(Stage1_zone));
		SceneKit.Set(zone1.GetComponent<Stage1_zone>(), "pfbRoad", StageSceneEnemies.Road("Stage1_Road", typeof(Stage1_Road)), "pfbEnemyFall", e.obstacle,
			"pfbEnemyZigzag", e.zigzag, "pfbEnemyHouston", e.houston, "pfbMightyBall", e.mighty, "pfbBoss", b.boss);
		GameObject zone2 = SceneKit.Prefab("Stage2_zone", typeof(Stage2_zone));
		SceneKit.Set(zone2.GetComponent<Stage2_zone>(), "pfbRoad", StageSceneEnemies.Road("Stage2_Road", typeof(Stage2_Road)), "pfbEnemyObstacle", e.obstacle,
			"pfbEnemyIronBall", e.ironBall, "pfbEnemyGunner", e.gunner, "pfbEnemyZigzag", e.zigzag, "pfbBoss", b.boss);
		GameObject zone3 = SceneKit.Prefab("Stage3_zone", typeof(Stage3_zone));
		SceneKit.Set(zone3.GetComponent<Stage3_zone>(), "pfbRoad", StageSceneEnemies.Road("Stage3_Road", typeof(Stage3_Road)), "pfbEnemyIcicle", e.icicle,
			"pfbEnemyGuillotine", e.guillotine, "pfbEnemyHouston", e.houston, "pfbEnemyGunnerLaser", e.gunnerLaser, "pfbBoss", b.stage3Boss);
		GameObject zone4 = SceneKit.Prefab("Stage4_zone", typeof(Stage4_zone));
		SceneKit.Set(zone4.GetComponent<Stage4_zone>(), "pfbAsteroidWall", StageSceneEnemies.NewAsteroidWall(), "pfbBoss", b.stage4Boss);
		SceneKit.Set(holder.AddComponent<ZoneHolder>(), "pfbZones", new[] { zone1, zone2, zone3, zone4 });

		BuildBg();
		BuildBgm();
		SceneKit.Set(flow, "mgrGame", mgrGame, "objZoneHolder", holder, "pfbEndrollFlow", BuildEndroll());
	}

	#region Enemy prefabs
	// An enemy: a box collider on the Enemy layer, an EnemyBody that hurts the player and is hit by
	// missiles, a MissileHitable answering res, and WithinBorder, which removes it off screen.
	public static GameObject Enemy(string name, int hp, MissileHitResult res, params Type[] types) {
		GameObject go = SceneKit.Prefab(name, types);
		MakeEnemy(go, hp, res);
		go.AddComponent<WithinBorder>();
		return go;
	}

	// Makes go a hittable enemy part (no WithinBorder).
	public static EnemyBody MakeEnemy(GameObject go, int hp, MissileHitResult res) {
		go.layer = LayerMask.NameToLayer("Enemy");
		go.tag = "Enemy";
		if (go.GetComponent<Collider2D>() == null) go.AddComponent<BoxCollider2D>();
		SceneKit.Set(go.AddComponent<MissileHitable>(), "canHit", res);
		return SceneKit.Set(go.AddComponent<EnemyBody>(), "hp", hp, "attackPlayer", true, "hitByMissile", true);
	}

	// A pooled bullet on the EnemyShot layer; autoDestroy off, as the pool keeps it.
	public static GameObject Shot(string name, Type type) {
		GameObject go = SceneKit.Prefab(name, type, typeof(CircleCollider2D), typeof(WithinBorder));
		go.layer = LayerMask.NameToLayer("EnemyShot");
		go.tag = "EnemyShot";
		go.GetComponent<CircleCollider2D>().radius = 0.15f;
		SceneKit.Set(go.AddComponent<EnemyBody>(), "autoDestroy", false, "attackPlayer", true);
		return go;
	}

	// A harmful collider with no missile response (beams): EnemyShot layer, attacking EnemyBody.
	public static GameObject Beam(string name, GameObject parent, Vector2 pos, Vector2 scale) {
		GameObject go = SceneKit.Obj(name, parent, typeof(BoxCollider2D));
		go.layer = LayerMask.NameToLayer("EnemyShot");
		go.transform.localPosition = pos;
		go.transform.localScale = scale;
		SceneKit.Set(go.AddComponent<EnemyBody>(), "attackPlayer", true);
		return go;
	}

	// A Spine skeleton child, drawn by its MeshRenderer.
	public static Spine.Unity.SkeletonAnimation Skeleton(GameObject parent) {
		return SceneKit.Obj("Skeleton", parent, typeof(MeshRenderer), typeof(Spine.Unity.SkeletonAnimation)).GetComponent<Spine.Unity.SkeletonAnimation>();
	}

	// An AudioSource that plays only when told.
	public static AudioSource Audio(GameObject go, AudioClip clip = null) {
		AudioSource a = go.GetComponent<AudioSource>() ?? go.AddComponent<AudioSource>();
		a.playOnAwake = false;
		a.clip = clip;
		return a;
	}

	public static GameObject Child(string name, GameObject parent, float x, float y, params Type[] types) {
		GameObject go = SceneKit.Obj(name, parent, types);
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}
	#endregion

	// ExplosionManager: pooled effects that give themselves back at the end of their animation.
	static void BuildExplosions(GameObject mgrGame) {
		GameObject go = SceneKit.Obj("ExplosionManager", mgrGame);
		Audio(go, SceneKit.Clip("se_explosion"));
		RuntimeAnimatorController boom = SceneKit.Controller("Effect", "Effect:0.5").AddEvent("Effect", 0.5f, "FinishPoolObj");
		Func<string, Type[], GameObject> pool = (name, types) => {
			GameObject p = SceneKit.Prefab(name, types);
			SceneKit.Anim(p, boom);
			return p;
		};
		SceneKit.Set(go.AddComponent<ExplosionManager>(),
			"pfbPoolExplosion", pool("Explosion", new[] { typeof(GdPoolObject), typeof(ScrollMove) }),
			"pfbPoolExplosionSmall", pool("ExplosionSmall", new[] { typeof(GdPoolObject), typeof(ScrollMove) }),
			"pfbPoolDebri", pool("Debri", new[] { typeof(GdPoolObject) }), "pfbPoolMisfire", pool("Misfire", new[] { typeof(GdPoolObject) }),
			"pfbBloodExplosion", SceneKit.Prefab("BloodExplosion"), "pfbMisfire", SceneKit.Prefab("PassThrough"),
			"seMisfire", SceneKit.Clip("se_misfire"), "sePassTrough", SceneKit.Clip("se_pass_through"),
			"shakeAmp", 0.2f, "shakeSec", 0.2f, "normalScale", 1f);
	}

	// BgManager (outside mgrGame: the end roll uses it): ambient sound, speed lines, a background per stage.
	static void BuildBg() {
		GameObject go = SceneKit.Obj("BgManager", null);
		AudioSource ambient = go.AddComponent<AudioSource>();
		ambient.clip = SceneKit.Clip("amb_wind", 10f);
		ambient.loop = true;
		SceneKit.Obj("Speed_line", go, typeof(SpriteRenderer));
		GameObject[] bgs = new GameObject[4];
		for (int i = 0; i < bgs.Length; i++) {
			bgs[i] = SceneKit.Prefab("Bg" + (i + 1));
			BGScroll scroll = bgs[i].AddComponent<BGScroll>();
			scroll.spd = 1f;
			// Three strips, one screen height apart.
			scroll.sprites = new GameObject[3];
			for (int k = 0; k < 3; k++) {
				scroll.sprites[k] = Child("Strip" + k, bgs[i], 0f, 16f * k, typeof(SpriteRenderer));
				scroll.sprites[k].GetComponent<SpriteRenderer>().sprite = SceneKit.Sprite("bg" + (i + 1));
			}
		}
		SceneKit.Set(go.AddComponent<BgManager>(), "bgs", bgs);
	}

	// BgmPlayer (outside mgrGame: the end roll plays its music): a clip for each BgmParam.
	static void BuildBgm() {
		GameObject go = SceneKit.Obj("BgmPlayer", null);
		Type param = typeof(BgmPlayer).Assembly.GetType("BgmParam");
		Func<string, bool, object> bgm = (name, loop) => SceneKit.Set(Activator.CreateInstance(param), "clip", SceneKit.Clip(name, 60f), "volume", 1f, "loop", loop);
		Array stages = Array.CreateInstance(param, 4);
		for (int i = 0; i < 4; i++) stages.SetValue(bgm("bgm_stage" + (i + 1), true), i);
		SceneKit.Set(go.AddComponent<BgmPlayer>(), "audioSource", Audio(go), "bgmStage", stages, "bgmBoss", bgm("bgm_boss", true),
			"bgmPreFinalBoss", bgm("bgm_pre_final_boss", true), "bgmFinalBoss", bgm("bgm_final_boss", true),
			"jingleBeatBoss", bgm("bgm_jingle_beat_boss", false), "bgmEndroll", bgm("bgm_endroll", true));
	}

	// The end roll: the scene's Endroll pages and the EndrollFlow prefab.
	static GameObject BuildEndroll() {
		GameObject root = SceneKit.Ui("Endroll", null, typeof(Canvas));
		RuntimeAnimatorController part = SceneKit.Controller("EndrollPart", "EndrollPartIn:0.5", "EndrollPartOut:0.5");
		string[][] pages = {
			new[] { "Game or Die", "CreditMember1", "CreditMember2", "CreditMember3" },
			new[] { "Staff", "Programmer", "Designer" },
			new[] { "Special Thanks", "Player" },
			new string[0],
		};
		for (int i = 0; i < pages.Length; i++) {
			GameObject page = SceneKit.Ui("Page" + i, root);
			page.SetActive(false);
			foreach (string name in pages[i]) {
				GameObject e = SceneKit.Ui(name, page, typeof(Text), typeof(EndrollRoot));
				e.GetComponent<Text>().text = name;
				// EndrollRoot turns it on to play the in-animation.
				SceneKit.Anim(e, part).enabled = false;
			}
			if (i == 3) SceneKit.Ui("ThankYou", page, typeof(Text)).GetComponent<Text>().text = "Thank you for playing";
		}

		GameObject exit = SceneKit.UiPrefab("BtnExit");
		SceneKit.Anim(exit, SceneKit.Controller("BtnExit", "Option_Exit_In:0.3", "Option_Exit_Out:0.3"));
		SceneKit.Ui("Button", exit, typeof(Image), typeof(Button));
		GameObject falling = SceneKit.Prefab("FallingPlayer", typeof(Animator));
		SceneKit.Obj("Sprite", falling, typeof(SpriteRenderer));
		GameObject debri = SceneKit.Prefab("SpaceDebri");
		SceneKit.Obj("Sprite", debri, typeof(SpriteRenderer));
		SceneKit.Set(debri.AddComponent<SpaceDebri>(), "sprites", SceneKit.Sprites("debri", 2));
		GameObject flow = SceneKit.Prefab("EndrollFlow");
		SceneKit.Set(flow.AddComponent<EndrollFlow>(), "pfbFallingPlayer", falling, "pfbSpaceDebri", debri, "pfbBtnExit", exit);
		return flow;
	}
}
