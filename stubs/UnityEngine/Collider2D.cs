// Stand-in for the Unity engine's Collider2D: the base of the 2D shapes, placed in the world by its
// object's position, z rotation and scale.
using System;

namespace UnityEngine {
	public class Collider2D : Behaviour {
		Vector2 m_Offset;
		[NonSerialized] Shape2D cache;
		[NonSerialized] Vector3 cPos, cScale;
		[NonSerialized] Quaternion cRot;
		[NonSerialized] internal bool dirty = true;

		internal Collider2D() { Physics2D.Register(this); }

		public Vector2 offset { get { return m_Offset; } set { m_Offset = value; dirty = true; } }
		public bool isTrigger { get; set; }
		// Only colliders that are used by an effector on their object feel its force zone.
		public bool usedByEffector { get; set; }

		// The world axis-aligned box around the shape.
		public Bounds bounds {
			get {
				Shape2D s = shape;
				Vector2 c = (s.min + s.max) * 0.5f, size = s.max - s.min;
				return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(size.x, size.y, 0f));
			}
		}

		// The Rigidbody2D on this object or the nearest parent that has one.
		internal Rigidbody2D body {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		// Takes part in queries and contacts: enabled and in the active scene.
		internal bool live { get { return !destroyed && enabled && gameObject.activeInHierarchy; } }

		// The world-space shape, rebuilt when the transform or the shape changes.
		internal Shape2D shape {
			get {
				Transform t = transform;
				Vector3 p = t.position, s = t.lossyScale;
				Quaternion r = t.rotation;
				if (cache == null || dirty || !Same(p, cPos) || !Same(s, cScale) || r.x != cRot.x || r.y != cRot.y || r.z != cRot.z || r.w != cRot.w) {
					cache = Build(t);
					cPos = p; cScale = s; cRot = r; dirty = false;
				}
				return cache;
			}
		}
		static bool Same(Vector3 a, Vector3 b) { return a.x == b.x && a.y == b.y && a.z == b.z; }

		internal virtual Shape2D Build(Transform t) { return new Shape2D(new Vector2[0][], false); }

		// Local points (offset added) placed in the world.
		internal Vector2[] Place(Transform t, Vector2[] local) {
			Vector2[] w = new Vector2[local.Length];
			for (int i = 0; i < local.Length; i++) w[i] = t.TransformPoint(local[i] + m_Offset);
			return w;
		}
	}
}
