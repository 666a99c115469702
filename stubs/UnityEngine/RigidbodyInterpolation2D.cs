// Stand-in for the Unity engine's RigidbodyInterpolation2D (only what the game calls).
namespace UnityEngine {
	public enum RigidbodyInterpolation2D {
		None = 0,
		Interpolate = 1,
		Extrapolate = 2,
	}
}
