// Stand-in for the Unity engine's AnimatorUpdateMode: which clock an Animator runs on.
namespace UnityEngine {
	public enum AnimatorUpdateMode {
		Normal = 0,
		AnimatePhysics = 1,
		// Runs on real time, so it goes on while Time.timeScale is 0.
		UnscaledTime = 2
	}
}
