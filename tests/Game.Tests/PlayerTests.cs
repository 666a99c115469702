using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Playing the ship in the started game, a job a test: stage 1 zone 1 with the zone's spawning
// stopped as at game over, the zone's own enemy prefabs placed where a test needs them, skills given
// as the upgrade screen gives them. Then the rules that the jobs rest on.
public class PlayerTests {
	static PlayerMissileHolder holder { get { return GameManager.missileHolder; } }
	static Transform ship { get { return GameManager.player.transform; } }

	static void Begin() {
		TestScene.LoadMain(false);
		PlayerPrefs.SetInt("played_tutorial", 1);
		TestScene.Do("lift");
		TestScene.ToStage();
		((GameObject)SceneKit.Get(MainFlow.instance, "objZoneHolder")).SetActive(false);
	}

	// One of stage 1's enemies at (x, y), held there as the zone sets a thrower's velocity; a thrown
	// obstacle's opening dash still takes it 2.25 down.
	static GameObject Place(string prefab, float x, float y) {
		GameObject zones = ((GameObject[])SceneKit.Get(ZoneHolder.instance, "pfbZones"))[0];
		GameObject go = EnemyManager.InstantiateEnemy((GameObject)SceneKit.Get(zones.GetComponent<Stage1_zone>(), prefab), new Vector2(x, y));
		FlyingObstacle fly = go.GetComponent<FlyingObstacle>();
		if (fly != null) {
			fly.enableRandomSpd = false;
			fly.velocity = Vector2.zero;
		}
		MightyBall ball = go.GetComponent<MightyBall>();
		if (ball != null) ball.velocity = Vector2.zero;
		return go;
	}


	#region The jobs
	[Fact]
	public void DragMovesTheShipRelativelyWithinItsLimitsScaledBySensitivity() {
		Begin();
		// A new touch anchors where the ship is; a drag of a tenth of the width (72 px) moves it 0.9,
		// of a tenth of the height (128 px) 1.6.
		TestScene.Do("touch 100 100\nframes 30");
		Assert.Equal(new Vector2(0f, -3f), (Vector2)ship.position);
		TestScene.Do("move 172 228\nframes 60");
		Assert.Equal(0.9f, ship.position.x, 2);
		Assert.Equal(-1.4f, ship.position.y, 2);
		// Held at the limit; a drag back moves it from there.
		TestScene.Do("move 700 228\nframes 60");
		Assert.Equal(4f, ship.position.x, 2);
		TestScene.Do("move 628 228\nframes 60\nlift");
		Assert.Equal(3.1f, ship.position.x, 2);
		// Touch sense +3 (the options' slider) scales the drag by 1.36.
		GdSingleton<MMSettings>.instance.touchSense = 3;
		TestScene.Do("touch 360 640\nmove 288 640\nframes 60\nlift");
		Assert.Equal(3.1f - 0.9f * 1.36f, ship.position.x, 2);
	}

	[Fact]
	public void TapFiresAVolleyThatDamagesAndKillsAnEnemyWhichDropsExp() {
		Begin();
		GameManager.playerMuteki = true;
		EnemyBody enemy = Place("pfbEnemyFall", 0f, 4.25f).GetComponent<EnemyBody>();
		enemy.SetNewHp(20);
		TestScene.Do("touch 360 400\nframes 20\ntap\nframes 60");
		Assert.Equal(10, enemy.curHp);
		Assert.Equal(1, PlayerProgressManager.cntShot);
		Assert.Equal(0, TestScenes.Count<GetableExp>());
		TestScene.Do("tap\nframes 60\nlift");
		Assert.True(enemy == null);
		Assert.Equal(1, Object.FindObjectOfType<GetableExp>().vol);
	}

	[Fact]
	public void HitsAddToTheComboAndItsTimer_AtAMilestoneTheNextVolleysAreARailgunAndAnArcMine() {
		Begin();
		GameManager.playerMuteki = true;
		new PlayerSkillArcMine().Apply();
		new PlayerSkillLaserShot().Apply();
		Place("pfbEnemyFall", 0f, 4.25f);
		GameManager.AddPlayerCombo(4);
		Assert.Equal(1.5f, holder.curComboSec);
		TestScene.Do("touch 360 400\nframes 20\ntap\nframes 40");
		Assert.Equal(5, holder.curCombo);
		Assert.Equal(1.5f + 1.5f - 63 / 60f, holder.curComboSec, 3);	// the hit's 1.5 added, the 63 frames gone
		Assert.Equal(PlayerShotGenerator.SpShot.Laser, PlayerShotGenerator.nextSp);

		// The railgun: its beam kills what is above.
		GameObject far = Place("pfbEnemyFall", 0f, 8f);
		TestScene.Do("frames 20\ntap\nframes 2");
		Assert.Equal(1, TestScenes.Count<PlayerLaser>());
		TestScene.Do("frames 10");
		Assert.True(far == null);
		Assert.Equal(6, holder.curCombo);
		Assert.Equal(PlayerShotGenerator.SpShot.Arc, PlayerShotGenerator.nextSp);

		// The arc mine, once the beam is gone: it hits, arms and hits again.
		TestScene.StepUntil(() => TestScenes.Count<PlayerLaser>() == 0, 60);
		GameObject near = Place("pfbEnemyFall", 0f, 4.25f);
		TestScene.Do("frames 20\ntap");
		TestScene.StepUntil(() => TestScenes.Count<ShotArcMine>() == 1, 2);
		TestScene.StepUntil(() => near == null, 60);
		Assert.Equal(8, holder.curCombo);

		// The timer runs out: the combo ends.
		TestScene.StepUntil(() => holder.curCombo == 0, 200);
		Assert.Equal(PlayerShotGenerator.SpShot.None, PlayerShotGenerator.nextSp);
		TestScene.Do("lift");
	}

	[Fact]
	public void BackupMissilesRiseFallAndHit_SuckedOnesGiveExpRechargeAndAShockWave() {
		Begin();
		GameManager.playerMuteki = true;
		GdSingleton<PlayerSkill>.instance.AddLv(PlayerSkill.SkillType.Backup, 3);
		GdSingleton<PlayerSkill>.instance.AddLv(PlayerSkill.SkillType.Shield, 1);
		new PlayerSkillSuckMissileExp().Apply();
		new PlayerSkillSuckMissileRecharge().Apply();
		new PlayerSkillSuckMissileShockwave().Apply();
		// The shield down (as broken) and no EXP drops (as bosses turn them off): what is sucked shows.
		holder.SetShield(false);
		float start = Time.time;
		GetableExpGenerator.canGen = false;
		// A kill at combo 3 launches three; the first that rises kills the one behind.
		Place("pfbEnemyFall", 0f, 3.25f);
		EnemyBody behind = Place("pfbEnemyFall", 0f, 5.25f).GetComponent<EnemyBody>();
		behind.SetNewHp(2);
		GameManager.AddPlayerCombo(2);
		TestScene.Do("touch 360 400\nframes 20\ntap\nlift");
		TestScene.StepUntil(() => behind == null, 120);
		Assert.Equal(4, holder.curCombo);
		int shockWaves = 0;
		TestScene.StepUntil(() => { shockWaves += TestScenes.Count<PlayerShockWave>() > 0 ? 1 : 0; return TestScenes.Count<FlyingMissile>() == 0; }, 600);
		Assert.True(shockWaves > 0);
		Assert.Equal(2, (int)SceneKit.Get(holder, "curExp"));
		// Two sucked: the recharge is 4% ahead of the time.
		Assert.InRange(holder.shieldRechargeRate - (Time.time - start) / holder.actualRechargeSec, 0.035f, 0.045f);
	}

	[Fact]
	public void AMissileThatThePoolGivesOutAgainStartsAfresh() {
		Begin();
		GameManager.playerMuteki = true;
		// Its first use homes (with the inspector's homing values), is watched for a miss (as
		// MissileHitChecker watches) and hits.
		Place("pfbEnemyFall", 0f, 4.25f);
		TestScene.Do("touch 360 400\nframes 20\ntap\nframes 2");
		FlyingMissile m = Object.FindObjectOfType<FlyingMissile>();
		SceneKit.Set(m, "homingRange", new Vector2(4f, 10f), "maxHomingRate", 1f, "addHomingRate", 10f);
		m.StartHoming();
		int misses = 0;
		m.eventOnMiss += () => misses++;
		TestScene.StepUntil(() => !m.gameObject.activeSelf, 60);
		// The next volley takes it again as a plain shot: it flies straight past an enemy beside its way.
		GameObject beside = Place("pfbEnemyFall", 1.5f, 3f);
		TestScene.Do("tap\nframes 2");
		Assert.True(m.gameObject.activeSelf);
		TestScene.StepUntil(() => !m.gameObject.activeSelf, 300);
		Assert.True(beside != null);
		// And the next, glancing off a fireball, tells no old watcher.
		Place("pfbMightyBall", 0f, 5f);
		TestScene.Do("tap\nframes 2");
		Assert.True(m.gameObject.activeSelf);
		TestScene.Do("frames 60\nlift");
		Assert.Equal(0, misses);
	}

	[Fact]
	public void ShieldTakesAHitAndRecharges_BumperTakesOneWallHit() {
		Begin();
		GdSingleton<PlayerSkill>.instance.AddLv(PlayerSkill.SkillType.Shield, 1);
		new PlayerSkillBumper().Apply();
		GameManager.RechargePlayerShield();
		Assert.True(holder.hasShield && holder.hasBumper);
		// A short wall piece comes down onto the ship: the bumper breaks.
		WallGenerator.CreateCorridor(null, 0.5f, 1f, 0f);
		TestScene.StepUntil(() => !holder.hasBumper, 300);
		Assert.True(holder.hasShield);
		Assert.Equal(3, holder.curHp);
		// The next breaks the shield; its bar shows the recharge.
		TestScene.Step(60);
		WallGenerator.CreateCorridor(null, 0.5f, 1f, 0f);
		TestScene.StepUntil(() => !holder.hasShield, 300);
		Assert.Equal(3, holder.curHp);
		Slider bar = (Slider)SceneKit.Get(Object.FindObjectOfType<PlayerLife>(), "shieldRecharge");
		TestScene.Step(60);
		Assert.True(bar.gameObject.activeSelf);
		Assert.InRange(bar.value, 0.04f, 0.05f);	// 0.9 s (a second less the hit-stop) of 19
		// Back after 19 s (20 s, 5% less at shield level 1), and the hit-stop.
		int frames = 60 + TestScene.StepUntil(() => holder.hasShield, 1500);
		Assert.InRange(frames, 19 * 60, 19 * 60 + 8);
		Assert.False(bar.gameObject.activeSelf);
	}

	[Fact]
	public void DamageCostsHpWithHitStopAndInvulnerability_LivesShowOnTheHud_AtZeroTheShipDies() {
		Begin();
		GameManager.AddPlayerCombo(3);
		Animator[] hearts = (Animator[])SceneKit.Get(Object.FindObjectOfType<PlayerLife>(), "anmLife");
		GdBlinkRenderer blink = GameManager.player.GetComponentInChildren<GdBlinkRenderer>();
		// A fireball held on the ship: a hit, then one each time the invulnerability ends.
		Place("pfbMightyBall", 0f, -3f);
		TestScene.Step(1);
		Assert.Equal(2, holder.curHp);
		Assert.Equal(0, holder.curCombo);
		Assert.Equal(0f, Time.timeScale);	// the hit-stop
		TestScene.Step(1);
		Assert.True(TestScene.Playing(hearts[2], "Life_heart_off"));
		TestScene.Step(10);
		Assert.True(blink.blink);
		// The next after the 0.1 s hit-stop and 2 s of invulnerability.
		int frames = 12 + TestScene.StepUntil(() => holder.curHp == 1, 300);
		Assert.InRange(frames, 126, 128);
		TestScene.Step(1);
		Assert.True(TestScene.Playing(hearts[0], "Life_heart_last"));
		Assert.True(((GameObject)SceneKit.Get(Object.FindObjectOfType<PlayerLife>(), "dangerFrame")).activeSelf);
		TestScene.StepUntil(() => holder.curHp == 0, 300);
		// The ship sinks and is gone, which ends MainFlow's stage loop (the game-over screen is the UI's).
		TestScene.StepUntil(() => GameManager.player == null, 600);
	}

	[Fact]
	public void CounterBombBlastsEveryEnemy_NapalmBurnsWhereABackupMissileMisfires() {
		Begin();
		new PlayerSkillCounterBomb().Apply();
		// A gunner's bullet held on the ship: the hit throws the bomb up, it goes off on the first
		// enemy and the blast takes them all.
		GameObject gunner = (GameObject)SceneKit.Get(((GameObject[])SceneKit.Get(ZoneHolder.instance, "pfbZones"))[1].GetComponent<Stage2_zone>(), "pfbEnemyGunner");
		GameObject shot = EnemyManager.InstantiateEnemyWithPool((GameObject)SceneKit.Get(gunner.GetComponent<EnemyGunner>(), "pfbAccShot"), ship.position);
		GameObject[] enemies = { Place("pfbEnemyFall", 0f, 4.25f), Place("pfbEnemyFall", -3f, 4.25f), Place("pfbEnemyFall", 3f, 6f), shot };
		TestScene.StepUntil(() => TestScenes.Count<Bomb>() > 0, 30);
		Assert.Equal(2, holder.curHp);
		TestScene.StepUntil(() => TestScenes.Count<PlayerBomb>() > 0, 60);
		Assert.InRange(Object.FindObjectOfType<PlayerBomb>().transform.position.y, 0.5f, 1.5f);
		TestScene.Step(1);
		Assert.True(GameManager.playerMuteki);
		TestScene.StepUntil(() => enemies.All(e => e == null || !e.activeSelf), 120);
		Assert.Equal(4, holder.curCombo);	// the kills, the bullet's too
		Assert.False(GameManager.playerMuteki);

		// Napalm: a backup missile glancing off a fireball burns the enemy beside it.
		GameManager.playerMuteki = true;
		new PlayerSkillNapalm().Apply();
		GdSingleton<PlayerSkill>.instance.AddLv(PlayerSkill.SkillType.Backup, 1);
		Place("pfbMightyBall", 0f, 2f);
		EnemyBody beside = Place("pfbEnemyFall", 0.9f, 4.25f).GetComponent<EnemyBody>();
		Place("pfbEnemyFall", 0f, 0.25f);
		TestScene.Do("touch 360 400\nframes 20\ntap\nlift");
		TestScene.StepUntil(() => TestScenes.Count<PlayerNapalm>() > 0, 180);
		TestScene.Step(40);
		Assert.Equal(9, beside.curHp);
	}

	[Fact]
	public void ExpPickupsAreDrawnInAndFillTheGauge_ALevelUpGivesASkillPointAndItsPlate() {
		Begin();
		Image gauge = (Image)SceneKit.Get(Object.FindObjectOfType<UIPlayerLv>(), "imgGauge");
		GetableExpGenerator.Create(new Vector2(0f, -1.5f), 30);
		Assert.Equal(11, TestScenes.Count<GetableExp>());
		TestScene.StepUntil(() => TestScenes.Count<GetableExp>() == 0, 300);
		Assert.Equal(30, (int)SceneKit.Get(holder, "curExp"));
		TestScene.Step(1);
		Assert.Equal(0.6f, gauge.fillAmount, 3);

		GetableExpGenerator.Create(new Vector2(0f, -1.5f), 25);
		TestScene.StepUntil(() => TestScenes.Count<GetableExp>() == 0, 300);
		Assert.Equal(2, holder.curLv);
		Assert.Equal(1, GdSingleton<PlayerSkill>.instance.skillPoint);
		Assert.Equal(5, (int)SceneKit.Get(holder, "curExp"));
		Assert.Equal(260, holder.maxExp);
		Assert.NotNull(GameObject.Find("LvUpPlate(Clone)"));
		// From there each level needs 130 a level and gives a point.
		GameManager.AddPlayerExp(255);
		Assert.Equal(3, holder.curLv);
		Assert.Equal(2, GdSingleton<PlayerSkill>.instance.skillPoint);
		Assert.Equal(390, holder.maxExp);
	}

	[Fact]
	public void ExpPickupsOutOfReachBounceTwiceBlinkingOnTheLast_AlsoWhenThePoolGivesThemOutAgain() {
		Begin();
		TestScene.Do("touch 360 400\nmove 700 400\nframes 60\nlift");	// the ship aside
		GetableExpGenerator.Create(new Vector2(-4f, -5f), 1, 1);
		GetableExp exp = Object.FindObjectOfType<GetableExp>();
		GdBlinkRenderer blink = exp.GetComponent<GdBlinkRenderer>();
		TestScene.StepUntil(() => blink.blink, 300);
		exp.DestroyObject();	// taken in, as the ship takes it
		GetableExpGenerator.Create(new Vector2(-4f, -5f), 1, 1);
		Assert.True(exp.gameObject.activeSelf);
		TestScene.StepUntil(() => blink.blink, 300);
	}
	#endregion

	#region The rules
	[Fact]
	public void CooldownFiresOneQueuedPressAtItsEnd() {
		Begin();
		GameManager.playerMuteki = true;
		List<int> volleys = new List<int>();
		GameManager.AddEventOnShoot(sec => volleys.Add(Time.frameCount));
		// Three taps within the 0.1 s cooldown: the first fires, one more waits for its end.
		TestScene.Do("touch 360 400\nframes 10\ntap\ntap\ntap\nframes 30");
		Assert.Equal(2, volleys.Count);
		Assert.InRange(volleys[1] - volleys[0], 6, 8);
		TestScene.Do("tap\nframes 10\nlift");
		Assert.Equal(3, volleys.Count);
	}

	[Fact]
	public void SpecialShotAtCombo5_10_20AndEvery10After_AlsoWhenAJumpPassesOne() {
		TestScene.Load(() => new GameObject("PlayerSkill", typeof(PlayerSkill)));
		new PlayerSkillLaserShot().Apply();
		bool Pushed(int from, int to) {
			PlayerShotGenerator.ResetSpShot();
			PlayerShotGenerator.OnCombo(to, to - from);
			return PlayerShotGenerator.nextSp == PlayerShotGenerator.SpShot.Laser;
		}
		List<int> at = new List<int>();
		for (int c = 1; c <= 41; c++) if (Pushed(c - 1, c)) at.Add(c);
		Assert.Equal(new[] { 5, 10, 20, 30, 40 }, at);
		// Several at once, as a bomb's kills add them.
		Assert.True(Pushed(3, 7) && Pushed(8, 12) && Pushed(18, 23) && Pushed(28, 31));
		Assert.False(Pushed(11, 19) || Pushed(21, 29));
	}
	#endregion
}
