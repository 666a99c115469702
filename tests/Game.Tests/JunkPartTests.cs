using UnityEngine;
using Xunit;

// A junk part's GdCoroutine switches with SetNext to its ending routine once it has fallen off screen.
public class JunkPartTests {
	[Fact]
	public void JunkFallsOffScreenAndIsRemoved() {
		JunkPart junk = null;
		TestScene.Load(() => junk = new GameObject("Junk").AddComponent<JunkPart>());
		int frames = TestScene.StepUntil(() => junk == null, 300);
		Assert.True(frames > 30);	// it flew and fell first
	}
}
