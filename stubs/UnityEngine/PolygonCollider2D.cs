// Stand-in for the Unity engine's PolygonCollider2D: one or more closed paths (convex or not).
using System;

namespace UnityEngine {
	public sealed class PolygonCollider2D : Collider2D {
		Vector2[][] m_Paths = { new Vector2[0] };

		public int pathCount {
			get { return m_Paths.Length; }
			set { Array.Resize(ref m_Paths, Math.Max(0, value)); for (int i = 0; i < m_Paths.Length; i++) if (m_Paths[i] == null) m_Paths[i] = new Vector2[0]; dirty = true; }
		}
		// Path 0; the getter returns a copy, as the engine does.
		public Vector2[] points { get { return GetPath(0); } set { SetPath(0, value); } }

		public Vector2[] GetPath(int index) { return (Vector2[])m_Paths[index].Clone(); }
		public void SetPath(int index, Vector2[] points) {
			if (index >= m_Paths.Length) pathCount = index + 1;
			m_Paths[index] = (Vector2[])points.Clone();
			dirty = true;
		}

		internal override Shape2D Build(Transform t) {
			Vector2[][] w = new Vector2[m_Paths.Length][];
			for (int i = 0; i < w.Length; i++) w[i] = Place(t, m_Paths[i]);
			return new Shape2D(w, true);
		}
	}
}
