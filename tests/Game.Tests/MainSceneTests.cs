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

	static void AssertInControl() {
		Assert.True(GameManager.player.gameObject.activeInHierarchy);
		Assert.True(MMInput.enableControlPlayer);
		float x = GameManager.player.transform.position.x;
		TestScene.Do("touch 360 900\nmove 460 900\nframes 90\nlift");
		float after = GameManager.player.transform.position.x;
		Assert.True(after > x + 0.5f);
	}
}
