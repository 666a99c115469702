/*
 * Runs stages through the main scene with saved data kept, starting on a chosen stage. Begin picks
 * the stage, and TestScene.PlayUntil then steers the ship and answers the upgrade screens until a
 * condition holds. Some tests instead spawn a boss prefab directly and read or set private fields
 * through SceneKit. The last two tests build tiny scenes of their own.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The stages: zones 1–4 in order, the boss beaten by the ship's shots, then the next stage; after
// the last stage, the end roll. The ship is made invincible as the debug panel does.
public class StageTests {
	static void Begin(int stage) {
		TestScene.LoadMain(false);
		PlayerPrefs.SetInt("played_tutorial", 1);
		// LoadMain resets dbgStageNo to 0, so it must be set after LoadMain and before ToStage;
		// the assert below checks that the run landed on that stage.
		StageManager.dbgStageNo = stage;
		TestScene.ToStage();
		GameManager.playerMuteki = true;
		Assert.Equal(stage, StageManager.instance.stageNo);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	public void StageRunsItsZonesAndBossThenTheNextBegins(int stage) {
		Begin(stage);
		// Holds the highest zone number seen, so the drop back to zone 1 when the next stage
		// begins doesn't lower it.
		int zones = 1;
		bool boss = false;
		// routeLine stays -1 until one sample is taken, in zone 1 once progress passes half. The
		// progress from that same frame is kept to compare against.
		float routeLine = -1f, progress = 0f;
		Animator line = Object.FindObjectOfType<UIRouteLine>().GetComponentInChildren<Animator>();
		TestScene.PlayUntil(() => {
			if (StageManager.instance.zoneNo > zones) zones = StageManager.instance.zoneNo;
			if (zones == 1 && StageManager.curProgress > 0.5f && routeLine < 0f) {
				progress = StageManager.curProgress;
				routeLine = line.GetCurrentAnimatorStateInfo(0).normalizedTime;
			}
			// The flag sticks once any boss is seen. Stage 3's boss has its own type, so both
			// types are checked.
			boss |= Object.FindObjectOfType<Boss>() != null || Object.FindObjectOfType<Stage3Boss>() != null;
			return StageManager.instance.stageNo == stage + 1 && StageManager.instance.zoneNo == 1;
		}, 20000);
		Assert.Equal(4, zones);
		Assert.True(boss);
		Assert.InRange(routeLine, progress - 0.05f, progress + 0.05f);	// the route line follows the road
	}

	[Fact]
	public void AfterTheBossTheComboRunsOutAgainInTheNextStage() {
		Begin(1);
		TestScene.PlayUntil(() => StageManager.instance.stageNo == 2 && StageManager.instance.zoneNo == 1, 20000);
		// The combo is added only after the stage changes. 600 frames with no input must bring it
		// back to 0 with the combo bonus UI active.
		GameManager.AddPlayerCombo(5);
		TestScene.Step(600);
		Assert.Equal(0, GameManager.playerCombo);
		Assert.True(((GameObject)SceneKit.Get(GameManager.instance, "uiComboBonus")).activeSelf);
	}

	[Fact]
	public void Stage3BossCentreSwingsOnTheRemainingSideAfterTheOtherFalls() {
		Begin(3);
		// The third zone prefab's boss is spawned at the generator's position, without playing
		// through the zones.
		GameObject zone = ((GameObject[])SceneKit.Get(ZoneHolder.instance, "pfbZones"))[2];
		GameObject boss = EnemyManager.InstantiateEnemy((GameObject)SceneKit.Get(zone.GetComponent<Stage3_zone>(), "pfbBoss"), ObjectGenerator.instance.transform.position);
		Transform center = boss.transform.Find("Center"), left = boss.transform.Find("Left"), right = boss.transform.Find("Right");
		for (int i = 0; i < 300; i++) {
			TestScene.Step(1);
			Assert.InRange(center.position.x, left.position.x, right.position.x);
		}
		// With the left side dead, within 300 frames the centre must pass more than 1 unit beyond
		// the right side and come back more than 1 unit, and a request for the swing clip must
		// appear.
		left.GetComponent<EnemyBody>().Damage(1000, DamageGiver.MainMissile, left.position);
		object swing = SceneKit.Get(boss.GetComponentInChildren<Stage3Boss_Effector>(true), "seSwing");
		bool past = false, back = false, sound = false;
		TestScene.StepUntil(() => {
			float dx = center.position.x - right.position.x;
			past |= dx > 1f;
			back |= past && dx < -1f;
			// Both values are typed object, so == compares references: the request must hold that
			// very clip.
			sound |= ((System.Collections.IList)SceneKit.Get(SoundPlayer.instance, "listReq")).Cast<object>().Any(r => SceneKit.Get(r, "clip") == swing);
			return past && back && sound;
		}, 300);
	}

	static GameObject FinalBoss() {
		Begin(4);
		// The fourth zone's boss is placed at (0, 8).
		GameObject zone = ((GameObject[])SceneKit.Get(ZoneHolder.instance, "pfbZones"))[3];
		return EnemyManager.InstantiateEnemy((GameObject)SceneKit.Get(zone.GetComponent<Stage4_zone>(), "pfbBoss"), new Vector2(0f, 8f));
	}

	static void KillEyeball(Stage4Boss_leg leg) {
		((Component)SceneKit.Get(leg, "eyeball")).GetComponent<EnemyBody>().Damage(100, DamageGiver.MainMissile, leg.eyeballPos);
	}

	[Fact]
	public void FinalBossLegGrowsANewEyeballAfterItsEyeballDiesMidLaser() {
		GameObject boss = FinalBoss();
		Stage4Boss_leg[] legs = boss.GetComponentsInChildren<Stage4Boss_leg>();
		Stage4Boss_leg shooting = null;
		TestScene.StepUntil(() => (shooting = System.Array.Find(legs, l => l.eyeballShooting)) != null, 1200);
		// Its eyeball is shot dead while the whip is paused for the laser, then the others.
		foreach (Stage4Boss_leg leg in System.Array.FindAll(legs, l => l.hasEyeball).OrderBy(l => l != shooting))
			KillEyeball(leg);
		// The OrderBy on a bool sorts false first, so the shooting leg's eyeball died before the
		// others. That leg must then regain canEyeballShooting.
		TestScene.StepUntil(() => shooting.canEyeballShooting, 900);
	}

	// An aimed eye laser, once gone, lets its whip sway again.
	[Fact]
	public void FinalBossWhipMovesAgainAfterAnAimedEyeLaser() {
		Stage4Boss_leg[] legs = FinalBoss().GetComponentsInChildren<Stage4Boss_leg>();
		Stage4Boss_leg leg = null;
		TestScene.StepUntil(() => (leg = System.Array.Find(legs, l => l.canEyeballShooting)) != null, 1200);
		leg.ShootToPlayer(true);
		// The whip's sway coroutine, reached through whipBase and its root. It must unpause within
		// 60 frames of the laser ending.
		GdCoroutine sway = (GdCoroutine)SceneKit.Get(SceneKit.Get(SceneKit.Get(leg, "whipBase"), "root"), "whipMove");
		TestScene.StepUntil(() => !leg.eyeballShooting, 1200);
		TestScene.StepUntil(() => !sway.paused, 60);
	}

	// After the first defeat, the eyeballs regrown at 80% dying bring back no shield window.
	[Fact]
	public void FinalBossSecondPhaseHasNoShieldWindowWhenItsNewEyeballsDie() {
		GameObject go = FinalBoss();
		Stage4Boss boss = go.GetComponent<Stage4Boss>();
		Stage4Boss_leg[] legs = go.GetComponentsInChildren<Stage4Boss_leg>();
		// Waits until the boss's eyeball count equals grown, then kills every eyeball still
		// present.
		void KillEyeballs(int grown) {
			TestScene.StepUntil(() => (int)SceneKit.Get(boss, "curNumEyeballs") == grown, 1200);
			foreach (Stage4Boss_leg l in System.Array.FindAll(legs, l => l.hasEyeball)) KillEyeball(l);
		}
		KillEyeballs(6);
		go.GetComponent<EnemyBody>().Damage(200, DamageGiver.MainMissile, go.transform.position);
		TestScene.StepUntil(() => ((GameObject)SceneKit.Get(boss, "refEye")).activeSelf, 600);
		// After refEye shows, another 80 damage. Then the two regrown eyeballs are killed, and two
		// frames later loopNoEyeballs must have ended.
		go.GetComponent<EnemyBody>().Damage(80, DamageGiver.MainMissile, go.transform.position);
		KillEyeballs(2);
		TestScene.Step(2);
		Assert.True(((GdCoroutine)SceneKit.Get(boss, "loopNoEyeballs")).ended);
	}

	[Fact]
	public void LastStageEndsInTheEndRollThenGameOver() {
		Begin(4);
		TestScene.PlayUntil(() => Object.FindObjectOfType<EndrollFlow>() != null, 20000);
		Assert.True(StageManager.allStageCleared);
		TestScene.StepUntil(() => GameObject.Find("Endroll/Page0") != null, 600);
		// The touch at (360, 640) is followed by a lift and 30 frames.
		TestScene.Do("touch 360 640\nlift\nframes 30");
		Assert.True(TestScene.Pressable("Button"));	// a tap shows the exit button
		TestScene.Do("press Button");
		TestScene.StepUntil(() => Object.FindObjectOfType<GameOverFlow>() != null, 300);
	}

	// An enemy destroyed at the end of a frame no longer counts as a target before the manager prunes it.
	[Fact]
	public void ADestroyedEnemyIsNoLongerATarget() {
		TestScene.Load(() => new GameObject("EnemyManager", typeof(EnemyManager)));
		GameObject pfb = SceneKit.Prefab("Enemy", typeof(CircleCollider2D), typeof(EnemyBody));
		SceneKit.Set(pfb.GetComponent<EnemyBody>(), "hitByMissile", true);
		GameObject enemy = EnemyManager.InstantiateEnemy(pfb, Vector2.zero);
		TestScene.Step(1);
		Assert.True(EnemyManager.isExistEnemy);
		// Destroy takes effect at the end of the frame, so a single step is enough for
		// isExistEnemy to turn false.
		Object.Destroy(enemy);
		TestScene.Step(1);
		Assert.False(EnemyManager.isExistEnemy);
	}

	[Fact]
	public void SpawnRangeIsTheGapBetweenTheWallsNarrowedOnBothSides() {
		// Only a generator and two walls exist. Worked example: the gap is 9 wide, 30% of it is
		// 2.7, so the range is about -1.8..1.8.
		TestScene.Load(() => {
			new GameObject("ObjectGenerator", typeof(ObjectGenerator));
			foreach (float x in new[] { -5f, 5f }) {
				GameObject wall = new GameObject("Wall", typeof(BoxCollider2D));
				wall.layer = LayerMask.NameToLayer("Wall");
				wall.transform.position = new Vector3(x, 0f, 0f);
			}
		});
		// min and max start at 0, so the bounds hold only if the 300 reads, taken without stepping
		// frames, fall on both sides of 0.
		float min = 0f, max = 0f;
		for (int i = 0; i < 300; i++) {
			float x = ObjectGenerator.objPos.x;
			min = Mathf.Min(min, x);
			max = Mathf.Max(max, x);
		}
		// The gap -4.5..4.5 narrowed by 30% of its width from each side.
		Assert.InRange(min, -1.81f, -1.5f);
		Assert.InRange(max, 1.5f, 1.81f);
	}
}
