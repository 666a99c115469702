// Stand-in for the Unity engine's DistanceJoint2D: keeps the two anchors at a distance.
using System;

namespace UnityEngine {
	public sealed class DistanceJoint2D : AnchoredJoint2D {
		public float distance { get; set; } = 1f;
		// The distance is taken from the anchors' placement at the joint's first step.
		[NonSerialized] bool configured;

		internal override void Prepare() {
			base.Prepare();
			if (!configured) distance = (startA - startB).magnitude;
			configured = true;
		}

		internal override void Solve() {
			Rigidbody2D a = GetComponent<Rigidbody2D>(), b = connectedBody;
			Vector2 d = anchorA - anchorB;
			float len = d.magnitude, err = len - distance;
			float wa = a.inverseMass, wb = b != null ? b.inverseMass : 0f;
			if (len < 1e-6f || wa + wb == 0f) return;
			Vector2 corr = d * (err / len / (wa + wb));
			a.next -= corr * wa;
			if (b != null) b.next += corr * wb;
		}
	}
}
