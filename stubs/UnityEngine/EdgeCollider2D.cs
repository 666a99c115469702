// Stand-in for the Unity engine's EdgeCollider2D: an open chain of line segments.
namespace UnityEngine {
	public sealed class EdgeCollider2D : Collider2D {
		Vector2[] m_Points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

		// The getter returns a copy, as the engine does: changing it leaves the collider alone.
		public Vector2[] points {
			get { return (Vector2[])m_Points.Clone(); }
			set { m_Points = (Vector2[])value.Clone(); dirty = true; }
		}

		internal override Shape2D Build(Transform t) { return new Shape2D(new[] { Place(t, m_Points) }, false); }
	}
}
