// Stand-in for the Unity engine's Assertions.Assert (only what the game calls).
namespace UnityEngine.Assertions {
	// The game imports the namespace but calls nothing in it.
	public static class Assert {
	}
}
