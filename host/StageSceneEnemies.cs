/*
 * Builds the shared enemy, shot and laser prefabs once, in the constructor, in an order where each
 * prefab exists before another refers to it. Examples: accShot before gunner, the icicle piece
 * before the icicle, laserLong before gunnerLaser. StageSceneBosses reads the public fields. The
 * static NewAsteroidWall and Road make new prefabs on every call and keep no reference.
 */
using System;
using UnityEngine;

/// <summary>
/// The enemy, shot and road prefabs that the zone drivers and the bosses spawn.
/// </summary>
public class StageSceneEnemies {
	/// <summary>
	/// Set once in the constructor and never replaced.
	/// </summary>
	public readonly GameObject shot, accShot, obstacle, propeller, zigzag, houston, mighty, ironBall, gunner;
	public readonly GameObject icicle, guillotine, laserLong, gunnerLaser;

	public StageSceneEnemies() {
		// Built first because gunner, the Stage 3 boss and the Stage 4 boss all take accShot or
		// shot.
		shot = StageScene.Shot("EnemyShot", typeof(EnemyShot));
		accShot = StageScene.Shot("EnemyAccShot", typeof(EnemyAccShot));
		// Obstacle and Propeller differ only in their names.
		obstacle = Obstacle("Obstacle");
		propeller = Obstacle("Propeller");

		zigzag = StageScene.Enemy("Zigzag", 10, MissileHitResult.Hit, typeof(TrailRenderer), typeof(EnemyZigzag));
		SceneKit.Set(zigzag.GetComponent<EnemyZigzag>(), "audioSource", StageScene.Audio(zigzag), "seCharge", SceneKit.Clip("se_charge"));

		houston = StageScene.Enemy("Houston", 10, MissileHitResult.Hit, typeof(EnemyHouston));
		// The return values are dropped, so nothing is wired to the audio object or skeleton here.
		StageScene.Audio(houston);
		StageScene.Skeleton(houston);
		SceneKit.Set(houston.GetComponent<EnemyHouston>(), "gravity", 10f, "seBlade", SceneKit.Clip("se_blade"), "seRound", SceneKit.Clip("se_round"));

		// Missiles glance off the fireball; a bomb still breaks it.
		mighty = StageScene.Enemy("MightyBall", 10, MissileHitResult.Misfire, typeof(MightyBall));
		SceneKit.Set(mighty.GetComponent<MightyBall>(), "effFireball", SceneKit.Prefab("Fireball", typeof(SpriteRenderer)));

		// Stage 4's boss lifts a row of these with the Up part, which starts off.
		ironBall = StageScene.Enemy("IronBall", 30, MissileHitResult.Hit, typeof(EnemyIronBall), typeof(EnemyIronBallUp));
		ironBall.GetComponent<EnemyIronBallUp>().enabled = false;
		Animator shield = SceneKit.Anim(SceneKit.Obj("Shield", ironBall), SceneKit.Controller("IronBallShield", "Enemy06Sield_normal*", "Enemy06Sield_mutate"));
		StageScene.Skeleton(ironBall);
		// The speeds and gravity change after a hit: 6 and 4 before it, 2 and 1 after.
		SceneKit.Set(ironBall.GetComponent<EnemyIronBall>(), "initSpd", 6f, "spdAfterHit", 2f, "g", 4f, "gAfterHit", 1f, "animShield", shield);

		gunner = StageScene.Enemy("Gunner", 20, MissileHitResult.Hit, typeof(EnemyShotFactory), typeof(EnemyGunner));
		StageScene.Skeleton(gunner);
		SceneKit.Set(gunner.GetComponent<EnemyGunner>(), "pfbAccShot", accShot, "seShot", SceneKit.Clip("se_gunner_shot"),
			"audioSource", StageScene.Audio(gunner), "shotFactory", gunner.GetComponent<EnemyShotFactory>());

		// The same piece prefab fills all three pfbPiece entries.
		GameObject piece = StageScene.Enemy("IciclePiece", 10, MissileHitResult.Hit, typeof(EnemyIciclePiece));
		SceneKit.Set(piece.GetComponent<EnemyIciclePiece>(), "g", 10f, "limitYspd", 8f);
		icicle = StageScene.Enemy("Icicle", 10, MissileHitResult.Hit, typeof(EnemyIcicle));
		SceneKit.Set(icicle.GetComponent<EnemyIcicle>(), "initSpd", 1f, "g", 6f, "pfbPiece", new[] { piece, piece, piece },
			"seBegin", SceneKit.Clip("se_icicle"), "seShutter", SceneKit.Clip("se_icicle_shutter"));

		// A blade that missiles glance off, held by two engines that they break.
		guillotine = StageScene.Enemy("Guillotine", 10, MissileHitResult.Misfire, typeof(EnemyGuillotine));
		// 3 by 0.5, the same size as the Stage 3 boss's blade.
		guillotine.GetComponent<BoxCollider2D>().size = new Vector2(3f, 0.5f);
		// EngineL sits at (-1.2, 0.5) and EngineR at (1.2, 0.5); each is its own enemy.
		foreach (EnemyGuillotineEngine.Side side in new[] { EnemyGuillotineEngine.Side.L, EnemyGuillotineEngine.Side.R }) {
			GameObject engine = StageScene.Child("Engine" + side, guillotine, side == EnemyGuillotineEngine.Side.L ? -1.2f : 1.2f, 0.5f);
			engine.AddComponent<EnemyGuillotineEngine>()._side = side;
			StageScene.MakeEnemy(engine, 10, MissileHitResult.Hit);
		}

		// A plain prefab, not made with StageScene.Enemy, so the long laser itself takes no hits.
		laserLong = SceneKit.Prefab("GunnersLaserLong", typeof(GunnersLaserLong));
		GameObject sight = SceneKit.Obj("Sight", laserLong, typeof(SpriteRenderer));
		SceneKit.Anim(sight, SceneKit.Controller("Sight", "Sight:0.5"));
		GameObject beamAnim = SceneKit.Obj("LaserAnim", laserLong);
		SceneKit.Anim(beamAnim, SceneKit.Controller("Laser", "Laser:0.3"));
		beamAnim.SetActive(false);
		// The beam box is 16 long, centred 8 below, so it runs from the origin down to y -16, 0.3
		// wide.
		SceneKit.Set(laserLong.GetComponent<GunnersLaserLong>(), "sight", sight, "laser", StageScene.Beam("Laser", laserLong, new Vector2(0f, -8f), new Vector2(0.3f, 16f)),
			"anmSight", sight.GetComponent<Animator>(), "anmLaser", beamAnim.GetComponent<Animator>(), "audioSource", StageScene.Audio(laserLong),
			"seSight", SceneKit.Clip("se_sight"), "seLaser", SceneKit.Clip("se_laser"), "laserSec", 1f);

		gunnerLaser = StageScene.Enemy("GunnerLaser", 10, MissileHitResult.Hit, typeof(EnemyGunnerLaser));
		// Rows enter from beyond the screen's side.
		SceneKit.Set(gunnerLaser.GetComponent<WithinBorder>(), "limitXMin", 4f, "limitXMax", 4f);
		StageScene.Skeleton(gunnerLaser);
		SceneKit.Set(gunnerLaser.GetComponent<EnemyGunnerLaser>(), "refShield", SceneKit.Obj("Shield", gunnerLaser), "pfbLaserLong", laserLong,
			"effShieldBreak", SceneKit.Prefab("ShieldBreak", typeof(ParticleSystem)), "seShieldBreak", SceneKit.Clip("se_shield_break"));
	}

	// Stage 4's wall of asteroids.
	public static GameObject NewAsteroidWall() {
		// Asteroids are walls: a polygon of radius 0.5, scaled to their size.
		GameObject asteroid = SceneKit.Prefab("Asteroid", typeof(PolygonCollider2D), typeof(Asteroid));
		asteroid.layer = LayerMask.NameToLayer("Wall");
		asteroid.tag = "Wall";
		Vector2[] ring = new Vector2[8];
		// Eight points, 45 degrees apart at radius 0.5: i 0 is (0.5, 0), i 1 about (0.354, 0.354),
		// i 2 (0, 0.5).
		for (int i = 0; i < ring.Length; i++) ring[i] = Quaternion.Euler(0f, 0f, 45f * i) * Vector2.right * 0.5f;
		asteroid.GetComponent<PolygonCollider2D>().SetPath(0, ring);
		SceneKit.Obj("Sprite", asteroid, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().sprite = SceneKit.Sprite("asteroid");
		SceneKit.Set(asteroid.GetComponent<Asteroid>(), "explosionRad", 0.3f);
		GameObject wall = SceneKit.Prefab("AsteroidWall", typeof(AsteroidWall));
		// An array with one asteroid prefab.
		SceneKit.Set(wall.GetComponent<AsteroidWall>(), "pfbAsteroid", new[] { asteroid });
		return wall;
	}

	// A thing thrown down that sinks with the scroll once it touches a wall.
	static GameObject Obstacle(string name) {
		// Obstacles fall at speedY -3.
		GameObject go = StageScene.Enemy(name, 10, MissileHitResult.Hit, typeof(FlyingObstacle));
		SceneKit.Set(go.GetComponent<FlyingObstacle>(), "speedY", -3f, "audioSource", StageScene.Audio(go), "seImpact", SceneKit.Clip("se_impact"));
		return go;
	}

	// A road of straight blocks: entrance and exit, a plain and a slanting one (also mirrored), a
	// narrow hard one. Each block has two walls (EdgeCollider2D) from y 0 to its length.
	public static GameObject Road(string name, Type type) {
		// type must be a Road or a subclass, because the Set below looks up the Road component it
		// adds.
		GameObject road = SceneKit.Prefab(name, type);
		SceneKit.Set(road.GetComponent<Road>(), "width", 5f, "length", 60f,
			"pfbEntranceBlocks", new[] { Block("Entrance", 2.5f, 0f, 6f, false) }, "pfbExitBlocks", new[] { Block("Exit", 2.5f, 0f, 6f, false) },
			"pfbBlocks", new[] { Block("Straight", 2.5f, 0f, 8f, false), Block("Slant", 2.5f, 1f, 8f, true) },
			"pfbHardBlocks", new[] { Block("Narrow", 1.6f, 0f, 8f, false) }, "hardNum", new[] { 0, 3, 6 });
		return road;
	}

	/// <summary>
	/// Example: Slant, half width 2.5, shift 1, length 8, gives a left wall from (-2.5, 0) to
	/// (-1.5, 8) and a right wall from (2.5, 0) to (3.5, 8); Narrow puts straight walls at x -1.6
	/// and 1.6.
	/// </summary>
	static GameObject Block(string name, float halfWidth, float shift, float length, bool flip) {
		GameObject go = SceneKit.Prefab(name, typeof(RoadBlock));
		// Only Slant passes true here.
		SceneKit.Set(go.GetComponent<RoadBlock>(), "_flip", flip);
		go.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(-halfWidth, 0f), new Vector2(-halfWidth + shift, length) };
		go.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(halfWidth, 0f), new Vector2(halfWidth + shift, length) };
		return go;
	}
}
