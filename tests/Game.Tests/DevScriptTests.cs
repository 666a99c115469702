using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestScenes;

// The developer's test and dev scripts, each in its test scene as the start builds it (PlayerDamage and
// SkillTreeFlow in the main scene), started by their keys.
public class DevScriptTests {
	[Fact]
	public void SpaceBuildsTheRoadAgain() {
		TestScene.Load(TestScenes.CreateBlock);
		TestScene.Do("key Space\nframes 10");
		Road road = Find<Road>();
		var blocks = (System.Collections.Generic.List<RoadBlock>)SceneKit.Get(road, "blocks");
		RoadBlock first = blocks[0];
		Mesh wall = first.GetComponentInChildren<MeshFilter>().sharedMesh;
		Assert.True(blocks.Count > 2);
		TestScene.Do("key Space\nframes 10");
		Assert.True(first == null && wall == null);	// the old walls' meshes go too
		Assert.True(blocks.Count > 2 && blocks[0] != null);
	}

	// The only block slants 6 to the right, past the limit of 2.5 from the centre: the road ends at
	// its exit. The entrance's right edge is longer than its left: both walls end at its length.
	[Fact]
	public void ARoadWithNoBlockInTheLimitEndsAndWallsEndAtTheBlockLength() {
		TestScene.Load(TestScenes.CreateBlock);
		TestScene.Step(1);
		Road road = Find<Road>();
		SceneKit.Set(road, "pfbBlocks", new[] { Block("Steep", 6f, 8f, 8f) }, "pfbEntranceBlocks", new[] { Block("Uneven", 0f, 6f, 9f) });
		TestScene.Do("key Space\nframes 10");
		var blocks = (System.Collections.Generic.List<RoadBlock>)SceneKit.Get(road, "blocks");
		Assert.Equal(new[] { "Uneven", "Exit" }, blocks.ConvertAll(b => b.name));
		foreach (PolygonCollider2D wall in blocks[0].GetComponentsInChildren<PolygonCollider2D>())
			Assert.Equal(6f, wall.GetPath(0).Max(p => p.y));
	}

	static GameObject Block(string name, float shift, float lengthL, float lengthR) {
		GameObject go = SceneKit.Prefab(name, typeof(RoadBlock));
		go.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(-2.5f, 0f), new Vector2(-2.5f + shift, lengthL) };
		go.AddComponent<EdgeCollider2D>().points = new[] { new Vector2(2.5f, 0f), new Vector2(2.5f + shift, lengthR) };
		return go;
	}

	[Fact]
	public void SpaceBuildsAnAsteroidWallAgain() {
		TestScene.Load(TestScenes.CreateAsteroid);
		GameObject pfb = (GameObject)SceneKit.Get(Find<TestCreateAsteroid>(), "pfbAsteroidWall");
		SceneKit.Set(pfb.GetComponent<AsteroidWall>(), "useSpecifiedSeed", true, "seed", 6);
		TestScene.Do("key Space\nframes 30");
		AsteroidWall wall = Find<AsteroidWall>();
		Assert.True(Count<Asteroid>() > 5);
		// The second asteroid lies from the first at an angle in zone 0's slope range.
		var list = (System.Collections.Generic.List<Asteroid>)SceneKit.Get(wall, "listAsteroid");
		Vector2 d = list[1].transform.position - list[0].transform.position;
		Assert.InRange(Mathf.Atan2(d.y, Mathf.Abs(d.x)) * Mathf.Rad2Deg, 14.99f, 60.01f);
		TestScene.Do("key Space\nframes 30");
		Assert.True(wall == null);
		Assert.True(Find<AsteroidWall>().GetComponentsInChildren<Asteroid>().Length > 5);
	}

	[Fact]
	public void SpaceFiresTheLaser() {
		TestScene.Load(TestScenes.Laser);
		TestScene.Do("key Space");
		AsteroidLaser laser = Find<AsteroidLaser>();
		Assert.Equal(1, Count<ParticleSystem>());
		TestScene.StepUntil(() => ((GameObject)SceneKit.Get(laser, "laser")).activeSelf, 120);
		// Space again while it fires: the old laser goes and the new one fires in its place.
		TestScene.Do("key Space\nframes 2");
		Assert.True(laser == null);
		TestScene.StepUntil(() => ((GameObject)SceneKit.Get(Find<AsteroidLaser>(), "laser")).activeSelf, 120);
	}

	// All 16 relays are still there when they are linked; the first chain from the topmost is 10 links or more.
	[Fact]
	public void AStartsTheZodiacWeb() {
		TestScene.Load(TestScenes.Zodiac);
		TestScene.Do("key A");
		ZodiacLaserGen gen = Find<ZodiacLaserGen>();
		TestScene.StepUntil(() => gen.finishedLaser, 600);
		ZodiacRelay[] relays = Object.FindObjectsOfType<ZodiacRelay>();
		Assert.Equal(16, relays.Length);
		Assert.All(relays, r => Assert.True(r.hasConnected));
		ZodiacRelay top = relays[0];
		foreach (ZodiacRelay r in relays) if (r.transform.position.y > top.transform.position.y) top = r;
		Assert.True(LongestPath(top, new System.Collections.Generic.HashSet<ZodiacRelay>()) >= 10);
	}

	static int LongestPath(ZodiacRelay from, System.Collections.Generic.HashSet<ZodiacRelay> path) {
		path.Add(from);
		int longest = 0;
		foreach (ZodiacRelay r in (System.Collections.Generic.List<ZodiacRelay>)SceneKit.Get(from, "listConnectedRelays"))
			if (!path.Contains(r)) longest = Mathf.Max(longest, 1 + LongestPath(r, path));
		path.Remove(from);
		return longest;
	}

	[Fact]
	public void ReturnDropsAMeteor() {
		TestScene.Load(TestScenes.Meteor);
		TestScene.Do("key Return");
		EnemyMeteor meteor = Find<EnemyMeteor>();
		Assert.True(Mathf.Abs(meteor.transform.position.x) <= 2f && meteor.transform.position.y > 6f);
		TestScene.StepUntil(() => meteor == null, 300);
		// A speed rate set at once holds from the first frame: rate 3 of 2/s falls 0.1 a frame.
		GameObject pfb = (GameObject)SceneKit.Get(Find<SpawnMeteor>(), "pfbMeteor");
		GdMonoBehaviour.InstantiateGameObject(pfb, Vector3.zero).GetComponent<EnemyMeteor>().SetSpeedRate(3f);
		TestScene.Step(1);
		Assert.InRange(-Find<EnemyMeteor>().transform.position.y, 0.09f, 0.11f);
	}

	[Fact]
	public void TheBoxIsCarriedOnInTheWall() {
		TestScene.Load(TestScenes.Collision);
		Transform box = Find<CollisionTest>().transform;
		TestScene.StepUntil(() => box.position.y < -1.5f, 200);
		float y = box.position.y;
		TestScene.Step(6);
		Assert.True(y - box.position.y > 0.5f);	// 6/s in the wall against 2/s outside
	}

	[Fact]
	public void ALinksRelaysWithChainingLasers() {
		TestScene.Load(TestScenes.Linked);
		Random.InitState(1);	// a layout where the first relay has neighbours in reach
		TestScene.Do("key A");
		Assert.Equal(16, Count<LinkedLaserRelay>());
		int first = Count<LinkedLaser>();
		TestScene.StepUntil(() => Count<LinkedLaser>() > first, 120);
	}

	[Fact]
	public void AShakesTheCamera() {
		TestScene.Load(TestScenes.Shake);
		TestScene.Do("key A\nframes 10");
		Assert.NotEqual(0f, Camera.main.transform.position.x);
		TestScene.StepUntil(() => Camera.main.transform.position.x == 0f, 70);
	}

	[Fact]
	public void EscapeStopsTimeAndSSavesScreenshots() {
		string dir = Directory.CreateTempSubdirectory().FullName, cwd = Directory.GetCurrentDirectory();
		try {
			Directory.SetCurrentDirectory(dir);
			TestScene.Load(TestScenes.ScreenShot);
			TestScene.Do("key Escape");
			Assert.Equal(0f, Time.timeScale);
			TestScene.Do("key S 3\nkey Escape");
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(3, Directory.GetFiles(dir, "mm_ss_*.png").Length);
		} finally {
			Directory.SetCurrentDirectory(cwd);
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void ReturnHitsTheShipAsAWall() {
		TestScene.LoadMain(false);
		TestScene.ToStage();
		PlayerMissileHolder ship = GameManager.missileHolder;
		int hp = ship.curHp;
		PlayerDamage.DamageSource? source = null;
		GameManager.player.GetComponent<PlayerDamage>().eventOnDamage += s => source = s;
		TestScene.Do("key Return\nframes 30");
		Assert.Equal(PlayerDamage.DamageSource.Wall, source);
		Assert.Equal(hp - 1, ship.curHp);
		// None while invulnerable after the hit, nor with hits off (a bomb, death).
		TestScene.Do("key Return\nframes 120");
		GameManager.playerMuteki = true;
		TestScene.Do("key Return");
		Assert.Equal(hp - 1, ship.curHp);
	}

	[Fact]
	public void UShowsASkillPointOnTheHud() {
		TestScene.LoadMain(false);
		TestScene.ToStage();
		NumController hud = (NumController)SceneKit.Get(Find<UIPlayerLv>(), "numSkillPt");
		int sp = hud.num;
		TestScene.Do("key U\nframes 2");
		Assert.Equal(sp + 1, hud.num);
	}
}
