// Stand-in for the Unity engine's Effector2D: the base of the effectors, which act on what touches
// the colliders of their object that are marked usedByEffector.
namespace UnityEngine {
	public class Effector2D : Behaviour {
		internal Effector2D() { }

		// The force on each body in the zone this step (world space).
		internal virtual Vector2 force { get { return Vector2.zero; } }
	}
}
