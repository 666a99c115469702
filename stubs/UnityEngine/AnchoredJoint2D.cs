// Stand-in for the Unity engine's AnchoredJoint2D: a joint fixed at a local point of each body.
namespace UnityEngine {
	public class AnchoredJoint2D : Joint2D {
		internal AnchoredJoint2D() { }

		// In this object's local space.
		public Vector2 anchor { get; set; }
		// In connectedBody's local space, or in world space without a connected body.
		public Vector2 connectedAnchor { get; set; }

		// World anchor points at the start of the step, as offsets from each body's position.
		[System.NonSerialized] internal Vector2 offA, offB;

		internal override void Prepare() {
			Rigidbody2D a = GetComponent<Rigidbody2D>(), b = connectedBody;
			offA = (Vector2)transform.TransformPoint(anchor) - a.start;
			offB = b != null ? (Vector2)b.transform.TransformPoint(connectedAnchor) - b.start : connectedAnchor;
		}

		// The anchors where the bodies are going this step, and where they were at its start.
		internal Vector2 anchorA { get { return GetComponent<Rigidbody2D>().next + offA; } }
		internal Vector2 anchorB { get { return connectedBody != null ? connectedBody.next + offB : offB; } }
		internal Vector2 startA { get { return GetComponent<Rigidbody2D>().start + offA; } }
		internal Vector2 startB { get { return connectedBody != null ? connectedBody.start + offB : offB; } }
	}
}
