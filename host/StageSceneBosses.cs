/*
 * Builds the three boss prefabs once, in the constructor, from the enemy and shot prefabs held by
 * the StageSceneEnemies passed in. Each builder makes a root with SceneKit.Prefab and adds
 * children with StageScene.Child or SceneKit.Obj. It then gives every part, sound clip and tuning
 * value to the boss component through one SceneKit.Set call keyed by member name. Stage4Boss also
 * calls GiganticLaser, ZodiacGen and JunkGen, which make a new prefab on each call; TestScenes
 * calls the first two on their own.
 */
using System;
using UnityEngine;

/// <summary>
/// The boss prefabs: Boss (stages 1 and 2), Stage3Boss with its parts, Stage4Boss with its
/// eyeballs, legs and lasers.
/// </summary>
public class StageSceneBosses {
	/// <summary>
	/// Each is assigned exactly once, by the constructor below.
	/// </summary>
	public readonly GameObject boss, stage3Boss, stage4Boss;

	/// <summary>
	/// The builders only read e's fields, so e must be fully constructed first; the three builders
	/// do not depend on each other.
	/// </summary>
	public StageSceneBosses(StageSceneEnemies e) {
		boss = Boss(e);
		stage3Boss = Stage3Boss(e);
		stage4Boss = Stage4Boss(e);
	}

	static GameObject Boss(StageSceneEnemies e) {
		GameObject go = SceneKit.Prefab("Boss", typeof(BoxCollider2D), typeof(Boss));
		// A 3 by 2 box around the root is the body that missiles hit.
		go.GetComponent<BoxCollider2D>().size = new Vector2(3f, 2f);
		// Its own Dead sequence removes it.
		SceneKit.Set(StageScene.MakeEnemy(go, 300, MissileHitResult.Hit), "autoDestroy", false);
		StageScene.Skeleton(go);
		// A separate prefab whose Particle child runs for 1.5 seconds; the boss only holds it as
		// pfbSuck.
		GameObject suck = SceneKit.Prefab("BossSuck");
		SceneKit.Obj("Particle", suck).AddComponent<ParticleSystem>().duration = 1.5f;
		// Mouth sits 1 unit below the root and ShotHouston at the root itself; asSuck is the audio
		// object StageScene.Audio adds to the root with se_suck.
		SceneKit.Set(go.GetComponent<Boss>(), "pfbObstacle", e.obstacle, "pfbMighty", e.mighty, "pfbSuck", suck, "pfbHouston", e.houston,
			"mouth", StageScene.Child("Mouth", go, 0f, -1f).transform, "shotHouston", StageScene.Child("ShotHouston", go, 0f, 0f).transform,
			"moveDegSpd", 90f, "seShot", SceneKit.Clip("se_boss_shot"), "seExplosion", SceneKit.Clip("se_boss_explosion"),
			"asSuck", StageScene.Audio(go, SceneKit.Clip("se_suck")));
		return go;
	}

	static GameObject Stage3Boss(StageSceneEnemies e) {
		GameObject go = SceneKit.Prefab("Stage3Boss", typeof(Stage3Boss));
		// Loaded here but used only in the final Set.
		AudioClip seExplosion = SceneKit.Clip("se_boss_explosion");

		// The centre hangs below, between the sides, on two joints connected to them, right then left.
		GameObject center = StageScene.Child("Center", go, 0f, -1.5f, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(DistanceJoint2D), typeof(DistanceJoint2D), typeof(Stage3Boss_Center));
		// GetComponents returns the joints in the order they were added, and the loop's index 1 -
		// i relies on it: Left (i 0) takes joints[1], Right (i 1) takes joints[0].
		DistanceJoint2D[] joints = center.GetComponents<DistanceJoint2D>();
		SceneKit.Set(center.GetComponent<Stage3Boss_Center>(), "pfbShot", e.shot, "seShot", SceneKit.Clip("se_big_shot"));

		// Index 0 is Left and 1 is Right; the final Set passes them in that order as left and
		// right.
		Stage3Boss_Side[] sides = new Stage3Boss_Side[2];
		// One material shared by both chains.
		Material chainMat = SceneKit.Material("Chain");
		for (int i = 0; i < 2; i++) {
			// i 0 gives Left at x -2.5, i 1 gives Right at x 2.5, both level with the root.
			GameObject side = StageScene.Child(i == 0 ? "Left" : "Right", go, i == 0 ? -2.5f : 2.5f, 0f, typeof(Rigidbody2D), typeof(Stage3Boss_Side));
			Rigidbody2D body = side.GetComponent<Rigidbody2D>();
			// As kinematic bodies, the sides are not pulled by the joints, so the centre hangs
			// from two fixed anchors.
			body.isKinematic = true;
			joints[1 - i].connectedBody = body;
			// Its LoopDead sinks it and removes it.
			side.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
			SceneKit.Set(StageScene.MakeEnemy(side, 150, MissileHitResult.Hit), "autoDestroy", false);
			// Named ChainLeft or ChainRight and parented to the root, not the side; begin and end
			// make it span from the centre to its side.
			GameObject chain = SceneKit.Obj("Chain" + side.name, go, typeof(Stage3Boss_Chain));
			SceneKit.Set(chain.GetComponent<Stage3Boss_Chain>(), "begin", center.transform, "end", side.transform, "mat", chainMat);
			// Set returns the component it was given, so sides[i] receives the configured
			// Stage3Boss_Side.
			sides[i] = SceneKit.Set(side.GetComponent<Stage3Boss_Side>(), "sklAnim", StageScene.Skeleton(side), "chain", chain);
		}

		// A column under the remaining side, down past the fallen blade, that pushes the centre's parts on.
		GameObject effector = StageScene.Child("Effector", go, 0f, -5f, typeof(AreaEffector2D), typeof(BoxCollider2D), typeof(Stage3Boss_Effector));
		effector.GetComponent<AreaEffector2D>().forceMagnitude = 0.5f;
		BoxCollider2D zone = effector.GetComponent<BoxCollider2D>();
		zone.size = new Vector2(1f, 10f);
		zone.isTrigger = true;
		zone.usedByEffector = true;
		SceneKit.Set(effector.GetComponent<Stage3Boss_Effector>(), "rbCenter", center.GetComponent<Rigidbody2D>(), "boss", go.GetComponent<Stage3Boss>(),
			"seSwing", SceneKit.Clip("se_swing"));
		// The prefab starts with the effector inactive, so it exerts no force until something
		// activates it.
		effector.SetActive(false);

		// The blade hangs from the centre and drops to the bottom with the cannon on it.
		GameObject blade = StageScene.Child("Blade", center, 0f, 0f, typeof(BoxCollider2D), typeof(Stage3Boss_Blade));
		blade.GetComponent<BoxCollider2D>().size = new Vector2(3f, 0.5f);
		MakeHarmful(blade);
		SceneKit.Set(blade.GetComponent<Stage3Boss_Blade>(), "audioSource", StageScene.Audio(blade), "seChainDrop1st", SceneKit.Clip("se_chain_drop1"),
			"seChainDrop2nd", SceneKit.Clip("se_chain_drop2"), "seBladeImpact", SceneKit.Clip("se_blade_impact"), "seBladeRaisedImpact", SceneKit.Clip("se_blade_raised"));
		// Named Cannon: the effector plays its swing sound for it.
		GameObject cannon = StageScene.Child("Cannon", blade, 0f, 0.6f, typeof(BoxCollider2D), typeof(Stage3Boss_Cannon));
		MakeHarmful(cannon);
		GameObject flash = SceneKit.Obj("Flash", cannon);
		// muzzle is an array holding one transform.
		SceneKit.Set(cannon.GetComponent<Stage3Boss_Cannon>(), "pfbShot", e.accShot, "muzzle", new[] { StageScene.Child("Muzzle", cannon, 0f, -0.5f).transform },
			"blade", blade.GetComponent<Stage3Boss_Blade>(), "seShot", SceneKit.Clip("se_cannon"),
			"animFlash", SceneKit.Anim(flash, SceneKit.Controller("CannonFlash", "Stage3BossCannonAnim:0.3")));

		// Every part built above meets the boss component here, together with the shared enemy
		// prefabs from e.
		SceneKit.Set(go.GetComponent<Stage3Boss>(), "center", center.GetComponent<Stage3Boss_Center>(), "left", sides[0], "right", sides[1],
			"effector", effector.GetComponent<Stage3Boss_Effector>(), "blade", blade.GetComponent<Stage3Boss_Blade>(), "cannon", cannon.GetComponent<Stage3Boss_Cannon>(),
			"pfbPropeller", e.propeller, "pfbIcicle", e.icicle, "pfbLaserLong", e.laserLong, "pfbHouston", e.houston, "seExplosion", seExplosion);
		return go;
	}

	// A part that hurts the player and that missiles pass through.
	static void MakeHarmful(GameObject go) {
		// Setting the layer and the EnemyBody's attackPlayer flag is all that makes a plain
		// collider part harmful.
		go.layer = LayerMask.NameToLayer("Enemy");
		SceneKit.Set(go.AddComponent<EnemyBody>(), "attackPlayer", true);
	}

	static GameObject Stage4Boss(StageSceneEnemies e) {
		GameObject go = SceneKit.Prefab("Stage4Boss", typeof(CircleCollider2D), typeof(EnemyShotFactory), typeof(GdSpineFlash), typeof(Stage4Boss));
		// Both defeats run its own sequences; the first must not move it to the Default layer.
		SceneKit.Set(StageScene.MakeEnemy(go, 1, MissileHitResult.None), "autoDestroy", false);
		// Read alongside the comment above, the flasher is kept from stopping at death.
		SceneKit.Set(go.AddComponent<DamageFlasher>(), "_deadStop", false);
		// Inactive at first; it is handed over three ways below, as refEye, rendEye and
		// sklAnimEye.
		GameObject eye = SceneKit.Obj("Eye", go, typeof(MeshRenderer), typeof(Spine.Unity.SkeletonAnimation));
		eye.SetActive(false);

		// One joint prefab serves as pfbJoint for all six legs.
		GameObject joint = SceneKit.Prefab("WhipJoint", typeof(WhipJoint));
		SceneKit.Obj("Sprite", joint, typeof(SpriteRenderer));
		SceneKit.Set(joint.GetComponent<WhipJoint>(), "seGore", SceneKit.Clip("se_gore"));
		Stage4Boss_leg[][] legs = { new Stage4Boss_leg[3], new Stage4Boss_leg[3] };
		for (int s = 0; s < 2; s++) {
			for (int i = 0; i < 3; i++) {
				// For example, s 0 gives LegL0 at (-1.2, 0.6), LegL1 at (-1.2, 0) and LegL2 at
				// (-1.2, -0.6); s 1 mirrors them at x 1.2 as LegR0 to LegR2.
				GameObject leg = StageScene.Child("Leg" + (s == 0 ? "L" : "R") + i, go, s == 0 ? -1.2f : 1.2f, 0.6f - 0.6f * i, typeof(WhipBase), typeof(Stage4Boss_leg));
				SceneKit.Set(leg.GetComponent<WhipBase>(), "pfbJoint", joint, "side", s == 0 ? WhipBase.Side.L : WhipBase.Side.R);
				// legs[0] becomes legLeft and legs[1] legRight.
				legs[s][i] = leg.GetComponent<Stage4Boss_leg>();
			}
		}

		GameObject eyeball = SceneKit.Prefab("Eyeball", typeof(CircleCollider2D), typeof(AsteroidLaserIgnore), typeof(Stage4Boss_eyeball));
		eyeball.GetComponent<CircleCollider2D>().radius = 0.4f;
		// Unlike the other MakeEnemy calls in this file, autoDestroy is left as MakeEnemy sets it.
		StageScene.MakeEnemy(eyeball, 10, MissileHitResult.Hit);
		SceneKit.Set(eyeball.GetComponent<Stage4Boss_eyeball>(), "pfbLaserLong", e.laserLong, "refEyeA", SceneKit.Obj("EyeA", eyeball),
			"refEyeB", SceneKit.Obj("EyeB", eyeball), "refLaserRoot", SceneKit.Obj("LaserRoot", eyeball).transform, "sePain", SceneKit.Clip("se_pain"));

		// pfbFireball is the shared MightyBall. The four muzzles sit 1 below, 1 above, and at (-1,
		// -0.5) and (1, -0.5) from the centre.
		SceneKit.Set(go.GetComponent<Stage4Boss>(), "pfbEyeball", eyeball, "pfbAnnounceFireball", SceneKit.Prefab("AnnounceFireball"),
			"pfbFireball", e.mighty, "pfbIronball", e.ironBall, "pfbHouston", e.houston, "pfbIcicle", e.icicle, "pfbPropeller", e.propeller,
			"pfbAccShot", e.accShot, "pfbGiganticLaser", GiganticLaser(), "pfbZodiacGen", ZodiacGen(), "pfbJunkGen", JunkGen(),
			"muzzle", StageScene.Child("Muzzle", go, 0f, -1f).transform, "muzzleUp", StageScene.Child("MuzzleUp", go, 0f, 1f).transform,
			"muzzleL", StageScene.Child("MuzzleL", go, -1f, -0.5f).transform, "muzzleR", StageScene.Child("MuzzleR", go, 1f, -0.5f).transform,
			"legLeft", legs[0], "legRight", legs[1], "rendSprite", SceneKit.Obj("Sprite", go, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>(),
			"shieldRadius", 1.5f, "bodyRadius", 1f, "hp1st", 200, "hp2nd", 300,
			"refShield", SceneKit.Obj("Shield", go), "refArmor", SceneKit.Obj("Armor", go), "refEye", eye,
			"circleCollider", go.GetComponent<CircleCollider2D>(), "shotFactory", go.GetComponent<EnemyShotFactory>(),
			"rendEye", eye.GetComponent<MeshRenderer>(), "sklAnimEye", eye.GetComponent<Spine.Unity.SkeletonAnimation>(),
			"asSuck", StageScene.Audio(go, SceneKit.Clip("se_suck")), "seDamage", SceneKit.Clip("se_damage"), "seDead", SceneKit.Clip("se_dead"),
			"seShotPropeller", SceneKit.Clip("se_propeller"), "seShot", SceneKit.Clip("se_shot"), "seSpawn", SceneKit.Clip("se_spawn"));
		return go;
	}

	// The gigantic laser: a warning, then a beam straight down from the boss.
	internal static GameObject GiganticLaser() {
		// Predict and LaserAnim each carry their own Animator and start inactive; the
		// AsteroidLaser receives both animators.
		GameObject go = SceneKit.Prefab("GiganticLaser", typeof(AsteroidLaser));
		GameObject predict = SceneKit.Obj("Predict", go);
		SceneKit.Anim(predict, SceneKit.Controller("GiganticPredict", "Predict:1"));
		predict.SetActive(false);
		GameObject beam = SceneKit.Obj("LaserAnim", go);
		SceneKit.Anim(beam, SceneKit.Controller("GiganticLaser", "Laser:0.5"));
		beam.SetActive(false);
		// The beam is off until it fires, as the laser's Start sets it.
		GameObject laser = StageScene.Beam("Laser", go, new Vector2(0f, -10f), new Vector2(1.5f, 20f));
		laser.SetActive(false);
		// laserSec is 2, twice the gunner's long laser.
		SceneKit.Set(go.GetComponent<AsteroidLaser>(), "sight", SceneKit.Obj("Sight", go, typeof(SpriteRenderer)),
			"laser", laser, "animPredict", predict.GetComponent<Animator>(),
			"animLaser", beam.GetComponent<Animator>(), "audioSource", StageScene.Audio(go), "laserSec", 2f,
			"sePredict", SceneKit.Clip("se_predict"), "seLaser", SceneKit.Clip("se_gigantic_laser"));
		return go;
	}

	// The zodiac web: relays drop, stop, beams link them, then they fall off the screen.
	internal static GameObject ZodiacGen() {
		GameObject laser = SceneKit.Prefab("ZodiacLaser", typeof(ZodiacLaser));
		// mats is an array with one material.
		SceneKit.Set(laser.GetComponent<ZodiacLaser>(), "spd", 15f, "mats", new[] { SceneKit.Material("ZodiacLaser") });
		// A beam along +x, one unit long before the laser stretches it.
		StageScene.Beam("Hit", laser, new Vector2(0.5f, 0f), new Vector2(1f, 0.2f));
		GameObject relay = SceneKit.Prefab("ZodiacRelay", typeof(SpriteRenderer), typeof(ZodiacRelay), typeof(ZodiacRelayDown), typeof(WithinBorder));
		SceneKit.Set(relay.GetComponent<ZodiacRelay>(), "pfbLaser", laser);
		// Slow enough that all 16 are still on the upper part of the screen when they stop.
		SceneKit.Set(relay.GetComponent<ZodiacRelayDown>(), "initSpd", 0.5f, "g", 2f);
		// The generator drops relays from pfbRelay and ZodiacDummy objects that carry
		// ZodiacRelayUp instead.
		GameObject go = SceneKit.Prefab("ZodiacGen", typeof(ZodiacLaserConnector), typeof(ZodiacLaserGen));
		SceneKit.Set(go.GetComponent<ZodiacLaserGen>(), "pfbRelay", relay, "pfbDummy", SceneKit.Prefab("ZodiacDummy", typeof(ZodiacRelayUp), typeof(WithinBorder)),
			"audioSource", StageScene.Audio(go, SceneKit.Clip("se_zodiac")));
		return go;
	}

	// Junk thrown off at the first defeat.
	static GameObject JunkGen() {
		// Each part carries its own smoke prefab; the generator gets only the part and the sprite
		// array.
		GameObject part = SceneKit.Prefab("JunkPart", typeof(SpriteRenderer), typeof(JunkPart));
		SceneKit.Set(part.GetComponent<JunkPart>(), "pfbJunkSmoke", SceneKit.Prefab("JunkSmoke"));
		GameObject go = SceneKit.Prefab("JunkGen", typeof(JunkGen));
		SceneKit.Set(go.GetComponent<JunkGen>(), "sprites", SceneKit.Sprites("junk", 3), "pfbPart", part);
		return go;
	}
}
