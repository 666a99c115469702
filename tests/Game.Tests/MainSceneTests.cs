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

	static void AssertInControl() {
		Assert.True(GameManager.player.gameObject.activeInHierarchy);
		Assert.True(MMInput.enableControlPlayer);
		float x = GameManager.player.transform.position.x;
		TestScene.Do("touch 360 900\nmove 460 900\nframes 90\nlift");
		float after = GameManager.player.transform.position.x;
		Assert.True(after > x + 0.5f);
	}
}
