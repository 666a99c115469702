using System.Collections;
using UnityEngine;

/// <summary>
/// Zone driver for stage 4: zones 0 to 2 run an asteroid wall until it has passed, zone 3 is the
/// final boss fight.
/// </summary>
public class Stage4_zone : ZoneInStage {
	// inspector member
	[SerializeField] GameObject pfbAsteroidWall;
	[SerializeField] GameObject pfbBoss;
	// member
	GdCoroutine loopZone = new GdCoroutine();

	protected override void HookStart() {
		loopZone.Start(LoopZone());
	}

	protected override void HookUpdate() {
		loopZone.Update();
	}

	IEnumerator LoopZone() {
		if (zoneNo == 3) {
			yield return LoopBoss();
		}
		else {
			AsteroidWall wall = InstantiateGameObject(pfbAsteroidWall).GetComponent<AsteroidWall>();
			yield return wall.Create(zoneNo);
			wall.StartScroll();
			while (!wall.ended) {
				yield return null;
			}
			Destroy(wall.gameObject);
		}
		zoneEnded = true;
	}

	IEnumerator LoopBoss() {
		BgManager.ScrollSpeedUp();

		yield return 2.0f;

		var goBoss = EnemyManager.InstantiateEnemy(pfbBoss, GdSingleton<ObjectGenerator>.instance.transform.position);

		while (goBoss != null) {
			yield return null;
		}
	}
}
