using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

// The gunner's GdCoroutine: it comes down, waits, and fires two clouds through nested routines; the
// shots are pooled enemies that go back to the pool and are reused.
public class EnemyGunnerTests {
	[Fact]
	public void GunnerStopsFiresTwoCloudsAndShotsAreReused() {
		EnemyGunner gunner = null;
		TestScene.Load(() => {
			new GameObject("EnemyManager", typeof(EnemyManager));
			new GameObject("GdPoolManager", typeof(GdPoolManager));
			GameObject shot = SceneKit.Prefab("AccShot", typeof(CircleCollider2D), typeof(EnemyBody), typeof(EnemyAccShot));
			GameObject go = new GameObject("Gunner");
			go.transform.position = new Vector3(0f, 5f, 0f);
			go.AddComponent<BoxCollider2D>();
			SceneKit.Obj("Spine", go, typeof(MeshRenderer), typeof(SkeletonAnimation));
			gunner = go.AddComponent<EnemyGunner>();
			SceneKit.Set(gunner, "pfbAccShot", shot);
			SceneKit.Set(gunner, "seShot", new AudioClip("shot", 0.2f));
			SceneKit.Set(gunner, "audioSource", go.AddComponent<AudioSource>());
			SceneKit.Set(gunner, "shotFactory", go.AddComponent<EnemyShotFactory>());
		});
		EnemyAccShot[] Shots() { return Object.FindObjectsOfType<EnemyAccShot>(true); }

		TestScene.StepUntil(() => Shots().Length > 0, 120);
		Assert.InRange(gunner.transform.position.y, 0.9f, 1.5f);	// stopped at its random height
		Assert.Equal(5, Shots().Length);	// one cloud
		float y = gunner.transform.position.y;
		TestScene.Step(2);
		Assert.Equal(y, gunner.transform.position.y);	// waits while firing
		Assert.True(Shots().All(s => s.spd > 1f));	// accelerating

		foreach (EnemyAccShot s in Shots()) s.Destroy();	// back to the pool
		TestScene.StepUntil(() => Shots().Any(s => s.gameObject.activeSelf), 30);
		Assert.Equal(5, Shots().Length);	// the second cloud reused them

		TestScene.Step(90);
		Assert.True(gunner.transform.position.y < y);	// leaves by falling
	}
}
