// Stand-in for the Unity engine's BoxCollider2D: a box of size (scaled and turned with its object).
namespace UnityEngine {
	public sealed class BoxCollider2D : Collider2D {
		Vector2 m_Size = Vector2.one;

		public Vector2 size { get { return m_Size; } set { m_Size = value; dirty = true; } }

		internal override Shape2D Build(Transform t) {
			float x = m_Size.x * 0.5f, y = m_Size.y * 0.5f;
			Vector2[] corners = { new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y) };
			return new Shape2D(new[] { Place(t, corners) }, true);
		}
	}
}
