// Stand-in for the Unity engine's CircleCollider2D: a circle whose radius grows with the larger of
// the object's |x| and |y| scale.
using System;

namespace UnityEngine {
	public sealed class CircleCollider2D : Collider2D {
		float m_Radius = 0.5f;

		public float radius { get { return m_Radius; } set { m_Radius = value; dirty = true; } }

		internal override Shape2D Build(Transform t) {
			Vector3 s = t.lossyScale;
			return new Shape2D(Place(t, new[] { Vector2.zero })[0], m_Radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)));
		}
	}
}
