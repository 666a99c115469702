using UnityEngine;
using Xunit;

// The start: the title's Start button leads to stage 1 with the ship active and under control; the
// tutorial runs on the first run only.
public class MainSceneTests {
	[Fact]
	public void StartLeadsToStage1ThroughTheTutorialOnce() {
		TestScene.LoadMain(true);
		Assert.False(TutorialFlow.hasPlayed);
		Assert.True(TestScene.ToStage());
		Assert.True(TutorialFlow.hasPlayed);
		AssertInControl();

		// A new start: the tutorial is remembered as played.
		TestScene.LoadMain(false);
		Assert.False(TestScene.ToStage());
		AssertInControl();
	}

	// A shake moves the camera, and it comes back.
	[Fact]
	public void ShakeMovesTheCameraAndItComesBack() {
		TestScene.LoadMain(false);
		Vector3 at = Camera.main.transform.position;
		CameraShake.RandomShake(0.5f, 0.5f);
		TestScene.Step(5);
		Assert.NotEqual(at, Camera.main.transform.position);
		TestScene.StepUntil(() => Camera.main.transform.position == at, 60);
	}

	// The hole wipe closes from the hole it began, shrinking to nothing.
	[Fact]
	public void HoleWipeClosesFromTheBegunHole() {
		TestScene.LoadMain(false);
		foreach (string spr in new[] { "sprHole", "sprTop", "sprBottom", "sprLeft", "sprRight" })
			SceneKit.Set(UIHoleWipe.instance, spr, SceneKit.Obj(spr, UIHoleWipe.instance.gameObject, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
		Transform hole = UIHoleWipe.instance.transform.Find("sprHole");
		UIHoleWipe.BeginHole(Vector2.zero);
		TestScene.StepUntil(() => UIHoleWipe.ended, 60);
		Assert.Equal(2f, hole.localScale.x);
		UIHoleWipe.CloseHole(Vector2.zero);
		TestScene.Step();
		Assert.True(hole.localScale.x < 2f);
		TestScene.StepUntil(() => UIHoleWipe.ended, 90);
		Assert.Equal(0f, hole.localScale.x);
	}

	static void AssertInControl() {
		Assert.True(GameManager.player.gameObject.activeInHierarchy);
		Assert.True(MMInput.enableControlPlayer);
		float x = GameManager.player.transform.position.x;
		TestScene.Do("touch 360 900\nmove 460 900\nframes 90\nlift");
		float after = GameManager.player.transform.position.x;
		Assert.True(after > x + 0.5f);
	}
}
