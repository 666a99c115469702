// Stand-in for the Unity engine's Physics2D: ray and shape casts over the live colliders, and the
// physics step run after each fixed step (bodies, effectors, joints and trigger contacts).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class Physics2D {
		static readonly List<Collider2D> colliders = new List<Collider2D>();
		static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		static HashSet<long> touching = new HashSet<long>();

		static Physics2D() { EngineLoop.afterFixedStep += Step; }

		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

		internal static void Register(Collider2D c) { colliders.Add(c); }
		internal static void Register(Rigidbody2D rb) { bodies.Add(rb); }

		#region Queries
		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask) {
			RaycastHit2D[] hits = BoxCastAll(origin, size, angle, direction, distance, layerMask);
			return hits.Length > 0 ? hits[0] : default(RaycastHit2D);
		}
		public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask) {
			return Cast(Shape2D.Box(origin, size, angle), origin, direction, distance, layerMask);
		}
		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask) {
			return Cast(new Shape2D(origin, Math.Abs(radius)), origin, direction, distance, layerMask);
		}
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			return Cast(new Shape2D(new[] { new[] { origin } }, false), origin, direction, distance, layerMask);
		}

		// Sweeps the query shape along direction; every collider hit once, nearest first. Colliders it
		// starts in come at distance 0. A zero or negative distance tests only the start.
		static RaycastHit2D[] Cast(Shape2D q, Vector2 origin, Vector2 direction, float distance, int layerMask) {
			float len = direction.magnitude;
			Vector2 d = len > 0f ? direction / len : Vector2.zero;
			if (len == 0f || !(distance > 0f)) distance = 0f;
			Vector2 reach = d * Math.Min(distance, 1e7f);
			Vector2 lo = new Vector2(q.min.x + Math.Min(0f, reach.x), q.min.y + Math.Min(0f, reach.y));
			Vector2 hi = new Vector2(q.max.x + Math.Max(0f, reach.x), q.max.y + Math.Max(0f, reach.y));
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			for (int i = 0; i < colliders.Count; i++) {
				Collider2D c = colliders[i];
				if (!c.live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Shape2D s = c.shape;
				if (!s.Touches(lo, hi)) continue;
				if (Shape2D.Sweep(q, origin, d, distance, s, out float t, out Vector2 p, out Vector2 n))
					hits.Add(new RaycastHit2D(c, p, n, t));
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
		#endregion

		#region Step
		// Runs after the FixedUpdates of a fixed step, as the engine's simulation does.
		static void Step() {
			float dt = Time.fixedDeltaTime;
			if (!(dt > 0f)) return;
			colliders.RemoveAll(c => c.destroyed);
			bodies.RemoveAll(b => b.destroyed);
			Collider2D[] cols = colliders.Where(c => c.live).ToArray();
			Rigidbody2D[] owners = cols.Select(c => c.body).ToArray();
			Rigidbody2D[] live = bodies.Where(b => b.live).ToArray();

			ApplyEffectors(cols, owners);
			foreach (Rigidbody2D b in live) b.Integrate(dt);
			List<Joint2D> joints = new List<Joint2D>();
			foreach (Rigidbody2D b in live)
				foreach (Joint2D j in b.GetComponents<Joint2D>())
					if (j.enabled && (ReferenceEquals(j.connectedBody, null) || j.connectedBody.live)) { j.Prepare(); joints.Add(j); }
			for (int i = 0; i < 10 && joints.Count > 0; i++) foreach (Joint2D j in joints) j.Solve();
			foreach (Rigidbody2D b in live) b.Finish(dt);
			Contacts(cols, owners);
		}

		// Each effector pushes every dynamic body with a collider in its zone, once per step.
		static void ApplyEffectors(Collider2D[] cols, Rigidbody2D[] owners) {
			for (int i = 0; i < cols.Length; i++) {
				if (!cols[i].usedByEffector) continue;
				Effector2D e = cols[i].GetComponent<Effector2D>();
				if (e == null || !e.enabled) continue;
				HashSet<Rigidbody2D> pushed = new HashSet<Rigidbody2D>();
				for (int k = 0; k < cols.Length; k++) {
					Rigidbody2D b = owners[k];
					if (b == null || b.isKinematic || b == owners[i] || pushed.Contains(b)) continue;
					if (!Shape2D.Overlap(cols[i].shape, cols[k].shape)) continue;
					pushed.Add(b);
					b.force += e.force;
				}
			}
		}

		// OnTriggerEnter2D when a trigger starts to touch another collider, one of them on a body.
		static void Contacts(Collider2D[] cols, Rigidbody2D[] owners) {
			HashSet<long> now = new HashSet<long>();
			List<int[]> entered = new List<int[]>();
			Shape2D[] shapes = Array.ConvertAll(cols, c => c.shape);
			for (int i = 0; i < cols.Length; i++) {
				if (!cols[i].isTrigger) continue;
				for (int k = 0; k < cols.Length; k++) {
					if (k == i || owners[i] == null && owners[k] == null || owners[i] == owners[k]) continue;
					int a = cols[i].GetInstanceID(), b = cols[k].GetInstanceID();
					long key = (long)Math.Min(a, b) << 32 | (uint)Math.Max(a, b);
					if (now.Contains(key) || !Shape2D.Overlap(shapes[i], shapes[k])) continue;
					now.Add(key);
					if (!touching.Contains(key)) entered.Add(new[] { i, k });
				}
			}
			touching = now;
			foreach (int[] p in entered) {
				Notify(cols[p[0]], owners[p[0]], cols[p[1]]);
				Notify(cols[p[1]], owners[p[1]], cols[p[0]]);
			}
		}

		// The message goes to a trigger's own object and its body's, or to a plain collider's body
		// (its own object when it has none); disabled scripts get it too.
		static void Notify(Collider2D c, Rigidbody2D body, Collider2D other) {
			if (c.destroyed || other.destroyed) return;
			if (c.isTrigger || body == null) Send(c.gameObject, other);
			if (body != null && !body.destroyed && (body.gameObject != c.gameObject || !c.isTrigger)) Send(body.gameObject, other);
		}

		static void Send(GameObject go, Collider2D other) {
			foreach (Component m in go.components.ToArray())
				if (m is MonoBehaviour && !m.destroyed) EngineLoop.Send(m, "OnTriggerEnter2D", other);
		}
		#endregion
	}
}
