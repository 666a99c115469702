// Stand-in for the Unity engine's Space (only what the game calls).
namespace UnityEngine {
	public enum Space {
		World = 0,
		Self = 1,
	}
}
