using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using static SceneKit;

/// <summary>
/// The developer's test scenes, next to the main scene: each holds one dev script with what it reaches
/// (camera, generator, the prefabs it makes), and gives the screen text a line of its result.
/// PlayerDamage (Return) and SkillTreeFlow (U) run in the main scene.
/// </summary>
public static class TestScenes {
	// Each test scene's line of its result, by scene name.
	public static readonly Dictionary<string, Func<string>> status = new Dictionary<string, Func<string>>();

	public static void Register() {
		Add("TestCreateBlock", CreateBlock, RoadLine);
		Add("TestCreateAsteroid", CreateAsteroid, AsteroidLine);
		Add("TestLaser", Laser, LaserLine);
		Add("ZodiacTest", Zodiac, () => "zodiac " + Count<ZodiacRelay>() + " relays, " + Count<ZodiacLaser>() + " lasers");
		Add("SpawnMeteor", Meteor, MeteorLine);
		Add("CollisionTest", Collision, BoxLine);
		Add("LinkedLaserGenerator", Linked, () => "linked " + Count<LinkedLaserRelay>() + " relays, " + Count<LinkedLaser>() + " lasers");
		Add("CameraShake", Shake, () => Format("camera ({0:0.00}, {1:0.00})", Camera.main.transform.position.x, Camera.main.transform.position.y));
		Add("MMScreenShot", ScreenShot, ScreenShotLine);
	}

	static void Add(string name, Action build, Func<string> line) {
		SceneManager.RegisterScene(name, build);
		status[name] = line;
	}

	public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
	public static int Count<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>().Length; }
	static string Format(string f, params object[] args) { return string.Format(CultureInfo.InvariantCulture, f, args); }

	// The layers, a camera over the play area (under a CameraShake when asked), the scroll speed when asked.
	static void Base(bool shake = false, bool scroll = false) {
		MainScene.Layers();
		MainScene.MainCamera(shake);
		if (scroll) StageScene.ScrollSpeeds(null);
	}

	#region The scenes
	// Space builds the road again (it does not scroll).
	public static void CreateBlock() {
		Base(scroll: true);
		Set(Obj("TestCreateBlock", null).AddComponent<TestCreateBlock>(), "pfbCreator", StageSceneEnemies.Road("Stage1_Road", typeof(Stage1_Road)));
	}
	static string RoadLine() {
		Road r = Find<Road>();
		if (r == null) return "no road";
		return Format("road {0} blocks, {1:0.0} long, seed {2}", ((System.Collections.IList)Get(r, "blocks")).Count, Get(r, "actLen"), Get(r, "seed"));
	}

	// Space builds a new asteroid wall in place of the last.
	public static void CreateAsteroid() {
		Base(scroll: true);
		Set(Obj("TestCreateAsteroid", null).AddComponent<TestCreateAsteroid>(), "pfbAsteroidWall", StageSceneEnemies.NewAsteroidWall());
	}
	static string AsteroidLine() {
		AsteroidWall w = Find<AsteroidWall>();
		return w == null ? "no asteroid wall" : "asteroid wall " + Count<Asteroid>() + " asteroids, seed " + Get(w, "seed");
	}

	// Space fires the gigantic laser down from the top, with a flash above.
	public static void Laser() {
		Base(shake: true);
		GameObject go = Obj("TestLaser", null);
		go.transform.position = new Vector3(0f, 6f, 0f);
		ParticleSystem flash = Prefab("LaserFlash", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		flash.duration = 0.5f;
		flash.loop = false;
		Set(go.AddComponent<TestLaser>(), "laser", StageSceneBosses.GiganticLaser(), "eff", flash.gameObject);
	}
	// The laser's active parts, and the effects playing.
	static string LaserLine() {
		string s = "laser";
		AsteroidLaser l = Find<AsteroidLaser>();
		if (l == null) s += " none";
		else foreach (Transform t in l.transform) if (t.gameObject.activeSelf) s += " " + t.gameObject.name;
		return s + " | effects " + Count<ParticleSystem>();
	}

	// A starts the zodiac web from the generator's line.
	public static void Zodiac() {
		Base();
		Obj("ObjectGenerator", null, typeof(ObjectGenerator)).transform.position = new Vector3(0f, 6.5f, 0f);
		GameObject gen = UnityEngine.Object.Instantiate(StageSceneBosses.ZodiacGen());
		gen.AddComponent<ZodiacTest>();
	}

	// Return drops a meteor.
	public static void Meteor() {
		Base();
		GameObject meteor = Prefab("Meteor", typeof(SpriteRenderer), typeof(EnemyMeteor));
		Set(meteor.GetComponent<EnemyMeteor>(), "spd", 2f, "deadY", 9f, "g", 4f);
		Set(Obj("SpawnMeteor", null).AddComponent<SpawnMeteor>(), "pfbMeteor", meteor);
	}
	static string MeteorLine() {
		string s = "meteors " + Count<EnemyMeteor>();
		foreach (EnemyMeteor m in UnityEngine.Object.FindObjectsOfType<EnemyMeteor>()) s += Format(" (x {0:0.00})", m.transform.position.x);
		return s;
	}

	// A box drifts down onto a band of wall; in the wall it is moved on with the scroll.
	public static void Collision() {
		Base(scroll: true);
		Obj("Box", null, typeof(BoxCollider2D), typeof(CollisionTest)).transform.position = new Vector3(0f, 3f, 0f);
		GameObject wall = Obj("Wall", null, typeof(BoxCollider2D));
		wall.layer = LayerMask.NameToLayer("Wall");
		wall.tag = "Wall";
		wall.transform.position = new Vector3(0f, -2f, 0f);
		wall.GetComponent<BoxCollider2D>().size = new Vector2(10f, 2f);
	}
	static string BoxLine() {
		Transform box = Find<CollisionTest>().transform;
		bool wall = Physics2D.BoxCast(box.position, Vector2.one, 0f, Vector2.up, 0f, LayerMask.GetMask("Wall"));
		return Format("box ({0:0.0}, {1:0.0})", box.position.x, box.position.y) + (wall ? " in the wall" : "");
	}

	// A places 16 relays at random; one fires at its nearest and the lasers chain on.
	public static void Linked() {
		Base();
		GameObject laser = Prefab("LinkedLaser", typeof(SpriteRenderer), typeof(LinkedLaser));
		Set(laser.GetComponent<LinkedLaser>(), "laserSpd", 12f);
		GameObject relay = Prefab("LinkedLaserRelay", typeof(SpriteRenderer), typeof(LinkedLaserRelay));
		Set(relay.GetComponent<LinkedLaserRelay>(), "pfbLaser", laser);
		Set(Obj("LinkedLaserGenerator", null).AddComponent<LinkedLaserGenerator>(), "pfbLaserRelay", relay, "maxLinkDistance", 4f);
	}

	// A shakes the camera in a wave (the debug flag is on here only).
	public static void Shake() {
		Base(shake: true);
		Set(CameraShake.instance, "dbgTestWave", true, "waveAmp", 0.5f, "waveDir", Vector2.right, "waveDegSpd", 720f, "waveSec", 1f);
	}

	// Escape stops and restarts time; S saves a screenshot each frame it is held.
	public static void ScreenShot() {
		Base();
		Set(Obj("MMScreenShot", null).AddComponent<MMScreenShot>(), "size", 1);
	}
	// The time scale, and the screenshots in the working folder.
	static string ScreenShotLine() {
		return "time scale " + Time.timeScale + " | screenshots " + Directory.GetFiles(".", "mm_ss_*.png").Length;
	}
	#endregion
}
