// Not an engine type: the geometry of the 2D physics stand-in. A world-space circle, or point paths
// (closed polygons, convex or not, or open edge chains), with exact overlap tests and exact sweeps.
using System;

namespace UnityEngine {
	internal sealed class Shape2D {
		const float Eps = 1e-5f;
		internal readonly bool circle, closed;
		internal readonly Vector2 center;
		internal readonly float radius;
		internal readonly Vector2[][] paths;
		readonly Vector2[] segA, segB, verts;
		internal Vector2 min, max;

		internal Shape2D(Vector2 c, float r) {
			circle = true; center = c; radius = r;
			min = new Vector2(c.x - r, c.y - r); max = new Vector2(c.x + r, c.y + r);
			segA = segB = verts = new Vector2[0];
		}

		// Each path's consecutive points form segments; closed paths also join last to first.
		// A path of one point is a degenerate segment (a ray's origin).
		internal Shape2D(Vector2[][] paths, bool closed) {
			this.paths = paths; this.closed = closed;
			int n = 0, v = 0;
			foreach (Vector2[] p in paths) { n += p.Length < 2 ? p.Length : p.Length - 1 + (closed && p.Length > 2 ? 1 : 0); v += p.Length; }
			segA = new Vector2[n]; segB = new Vector2[n]; verts = new Vector2[v];
			int s = 0; v = 0;
			min = new Vector2(float.MaxValue, float.MaxValue); max = -min;
			foreach (Vector2[] p in paths) {
				for (int i = 0; i < p.Length; i++) {
					verts[v++] = p[i];
					min = new Vector2(Math.Min(min.x, p[i].x), Math.Min(min.y, p[i].y));
					max = new Vector2(Math.Max(max.x, p[i].x), Math.Max(max.y, p[i].y));
					if (i + 1 < p.Length) { segA[s] = p[i]; segB[s++] = p[i + 1]; }
				}
				if (p.Length == 1) { segA[s] = segB[s++] = p[0]; }
				else if (closed && p.Length > 2) { segA[s] = p[p.Length - 1]; segB[s++] = p[0]; }
			}
		}

		// A box of the given size centred on c, turned by degrees.
		internal static Shape2D Box(Vector2 c, Vector2 size, float degrees) {
			float r = degrees * Mathf.Deg2Rad, cs = (float)Math.Cos(r), sn = (float)Math.Sin(r);
			float hx = Math.Abs(size.x) * 0.5f, hy = Math.Abs(size.y) * 0.5f;
			Vector2[] p = new Vector2[4];
			float[] sx = { -1f, 1f, 1f, -1f }, sy = { -1f, -1f, 1f, 1f };
			for (int i = 0; i < 4; i++) {
				float x = sx[i] * hx, y = sy[i] * hy;
				p[i] = new Vector2(c.x + x * cs - y * sn, c.y + x * sn + y * cs);
			}
			return new Shape2D(new[] { p }, true);
		}

		internal bool Touches(Vector2 lo, Vector2 hi) {
			return min.x <= hi.x + Eps && lo.x <= max.x + Eps && min.y <= hi.y + Eps && lo.y <= max.y + Eps;
		}

		#region Point tests
		// Inside a closed shape (even-odd over all paths) or a circle.
		internal bool Inside(Vector2 p) {
			if (circle) return (p - center).sqrMagnitude <= radius * radius;
			if (!closed) return false;
			bool inside = false;
			for (int i = 0; i < segA.Length; i++) {
				Vector2 a = segA[i], b = segB[i];
				if ((a.y > p.y) != (b.y > p.y) && p.x < a.x + (p.y - a.y) * (b.x - a.x) / (b.y - a.y)) inside = !inside;
			}
			return inside;
		}

		// The nearest point of the outline to p.
		internal Vector2 Closest(Vector2 p) {
			if (circle) return center + Dir(p - center, Vector2.up) * radius;
			Vector2 best = p;
			float bd = float.MaxValue;
			for (int i = 0; i < segA.Length; i++) {
				Vector2 q = ClosestOnSeg(p, segA[i], segB[i]);
				float d = (q - p).sqrMagnitude;
				if (d < bd) { bd = d; best = q; }
			}
			return best;
		}

		bool TouchesCircle(Vector2 c, float r) {
			if (Inside(c)) return true;
			for (int i = 0; i < segA.Length; i++) if ((ClosestOnSeg(c, segA[i], segB[i]) - c).magnitude <= r + Eps) return true;
			return false;
		}
		#endregion

		#region Overlap
		internal static bool Overlap(Shape2D a, Shape2D b) {
			if (!a.Touches(b.min, b.max)) return false;
			if (a.circle && b.circle) return (a.center - b.center).magnitude <= a.radius + b.radius + Eps;
			if (a.circle) return b.TouchesCircle(a.center, a.radius);
			if (b.circle) return a.TouchesCircle(b.center, b.radius);
			for (int i = 0; i < a.segA.Length; i++)
				for (int j = 0; j < b.segA.Length; j++)
					if (SegSegDistSq(a.segA[i], a.segB[i], b.segA[j], b.segB[j]) <= Eps * Eps) return true;
			// No crossing outlines: one lies wholly inside the other, or they are apart.
			foreach (Vector2[] p in a.paths) if (p.Length > 0 && b.Inside(p[0])) return true;
			foreach (Vector2[] p in b.paths) if (p.Length > 0 && a.Inside(p[0])) return true;
			return false;
		}
		#endregion

		#region Sweep
		// Moves query q from its place along the unit direction d by up to maxDist and finds the first
		// contact with target t. A query that starts overlapping hits at 0 with the normal -d.
		internal static bool Sweep(Shape2D q, Vector2 origin, Vector2 d, float maxDist, Shape2D t,
				out float dist, out Vector2 point, out Vector2 normal) {
			if (Overlap(q, t)) {
				dist = 0f; normal = -d;
				point = t.Inside(origin) ? origin : t.Closest(origin);
				return true;
			}
			dist = float.PositiveInfinity; point = normal = Vector2.zero;
			if (!(maxDist > 0f)) return false;
			if (q.circle && t.circle) {
				dist = RayCircle(q.center, d, t.center, q.radius + t.radius);
				if (float.IsInfinity(dist)) return false;
				normal = Dir(q.center + d * dist - t.center, -d);
				point = t.center + normal * t.radius;
			} else if (q.circle) {
				for (int i = 0; i < t.segA.Length; i++) dist = Math.Min(dist, RayCapsule(q.center, d, t.segA[i], t.segB[i], q.radius));
				if (float.IsInfinity(dist)) return false;
				Vector2 h = q.center + d * dist;
				point = t.Closest(h);
				normal = Dir(h - point, -d);
			} else if (t.circle) {
				for (int i = 0; i < q.segA.Length; i++) dist = Math.Min(dist, RayCapsule(t.center, -d, q.segA[i], q.segB[i], t.radius));
				if (float.IsInfinity(dist)) return false;
				point = q.Closest(t.center - d * dist) + d * dist;
				normal = Dir(point - t.center, -d);
			} else {
				// Polygons first touch where a corner of one meets a side of the other.
				foreach (Vector2 v in q.verts)
					for (int i = 0; i < t.segA.Length; i++) {
						float s = RaySeg(v, d, t.segA[i], t.segB[i]);
						if (s < dist) { dist = s; point = v + d * s; normal = SideNormal(t.segA[i], t.segB[i], d); }
					}
				foreach (Vector2 w in t.verts)
					for (int i = 0; i < q.segA.Length; i++) {
						float s = RaySeg(w, -d, q.segA[i], q.segB[i]);
						if (s < dist) { dist = s; point = w; normal = SideNormal(q.segA[i], q.segB[i], d); }
					}
			}
			return dist <= maxDist;
		}

		// First t >= 0 where o + d*t lies on segment ab.
		static float RaySeg(Vector2 o, Vector2 d, Vector2 a, Vector2 b) {
			Vector2 e = b - a, ao = a - o;
			float den = Cross(d, e);
			if (Math.Abs(den) < 1e-12f) {
				if (e.sqrMagnitude == 0f || Math.Abs(Cross(ao, d)) > Eps) return float.PositiveInfinity;
				float ta = Vector2.Dot(ao, d), tb = Vector2.Dot(b - o, d);
				return Math.Max(ta, tb) < 0f ? float.PositiveInfinity : Math.Max(0f, Math.Min(ta, tb));
			}
			float t = Cross(ao, e) / den, s = Cross(ao, d) / den;
			return t < 0f || s < -Eps || s > 1f + Eps ? float.PositiveInfinity : t;
		}

		static float RayCircle(Vector2 o, Vector2 d, Vector2 c, float r) {
			Vector2 m = o - c;
			float b = Vector2.Dot(m, d), cc = m.sqrMagnitude - r * r;
			if (cc > 0f && b > 0f) return float.PositiveInfinity;
			float disc = b * b - cc;
			if (disc < 0f) return float.PositiveInfinity;
			return Math.Max(0f, -b - (float)Math.Sqrt(disc));
		}

		// The segment ab grown by r: two end circles and two sides.
		static float RayCapsule(Vector2 o, Vector2 d, Vector2 a, Vector2 b, float r) {
			float t = Math.Min(RayCircle(o, d, a, r), RayCircle(o, d, b, r));
			Vector2 e = b - a;
			float len = e.magnitude;
			if (len < 1e-9f || r <= 0f) return r <= 0f ? Math.Min(t, RaySeg(o, d, a, b)) : t;
			Vector2 n = new Vector2(-e.y, e.x) * (r / len);
			return Math.Min(t, Math.Min(RaySeg(o, d, a + n, b + n), RaySeg(o, d, a - n, b - n)));
		}
		#endregion

		#region Helpers
		static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

		static Vector2 Dir(Vector2 v, Vector2 fallback) {
			float m = v.magnitude;
			return m > 1e-7f ? v / m : fallback;
		}

		// The side's normal turned against the direction of travel.
		static Vector2 SideNormal(Vector2 a, Vector2 b, Vector2 d) {
			Vector2 n = Dir(new Vector2(a.y - b.y, b.x - a.x), -d);
			return Vector2.Dot(n, d) > 0f ? -n : n;
		}

		static Vector2 ClosestOnSeg(Vector2 p, Vector2 a, Vector2 b) {
			Vector2 e = b - a;
			float l2 = e.sqrMagnitude;
			if (l2 == 0f) return a;
			float t = Math.Max(0f, Math.Min(1f, Vector2.Dot(p - a, e) / l2));
			return a + e * t;
		}

		static float SegSegDistSq(Vector2 a, Vector2 b, Vector2 c, Vector2 d) {
			float d1 = Cross(b - a, c - a), d2 = Cross(b - a, d - a), d3 = Cross(d - c, a - c), d4 = Cross(d - c, b - c);
			if ((d1 > 0f) != (d2 > 0f) && d1 != 0f && d2 != 0f && (d3 > 0f) != (d4 > 0f) && d3 != 0f && d4 != 0f) return 0f;
			return Math.Min(Math.Min((ClosestOnSeg(a, c, d) - a).sqrMagnitude, (ClosestOnSeg(b, c, d) - b).sqrMagnitude),
				Math.Min((ClosestOnSeg(c, a, b) - c).sqrMagnitude, (ClosestOnSeg(d, a, b) - d).sqrMagnitude));
		}
		#endregion
	}
}
