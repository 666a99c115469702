// Stand-in for the Unity engine's RaycastHit2D: one result of a 2D ray or shape cast.
namespace UnityEngine {
	public struct RaycastHit2D {
		Collider2D m_Collider;
		Vector2 m_Point, m_Normal;
		float m_Distance;

		internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance) {
			m_Collider = collider; m_Point = point; m_Normal = normal; m_Distance = distance;
		}

		public Collider2D collider { get { return m_Collider; } }
		// Where the cast shape touches the collider (the start point for one that starts inside).
		public Vector2 point { get { return m_Point; } }
		public Vector2 normal { get { return m_Normal; } }
		public float distance { get { return m_Distance; } }
		public Transform transform { get { return m_Collider != null ? m_Collider.transform : null; } }

		public static implicit operator bool(RaycastHit2D hit) { return hit.m_Collider != null; }
	}
}
