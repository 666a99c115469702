// Stand-in for the Unity engine's Joint2D: the base of the 2D joints, linking the Rigidbody2D on its
// object to connectedBody (or to a fixed world point when that is null).
namespace UnityEngine {
	public class Joint2D : Behaviour {
		internal Joint2D() { }

		public Rigidbody2D connectedBody { get; set; }

		// One pass of pulling the bodies' next positions together (called a few times per step).
		internal virtual void Solve() { }
		// Called once per step before Solve.
		internal virtual void Prepare() { }
	}
}
