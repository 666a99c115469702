using UnityEngine;

/// <summary>
/// Intersection tests.
/// </summary>
public static class GdIntersection {



	const float epsilon = 1e-5f;



	public struct Result {
		public bool hit;
	}



	// Whether the segments cross or touch, end points included; on one line, whether they overlap.
	public static Result IntersectionSegSeg( GdSegment a, GdSegment b ) {
		Result result = new Result();
		Vector2 d = b.p - a.p;
		float cross = Cross( a.v, b.v );
		if ( Mathf.Abs( cross ) < epsilon ) {
			float sqrLen = a.v.sqrMagnitude;
			if ( sqrLen < epsilon || Mathf.Abs( Cross( d, a.v ) ) >= epsilon ) {
				return result;
			}
			// Parallel on one line: b's ends as fractions along a.
			float t0 = Dot( d, a.v ) / sqrLen;
			float t1 = Dot( d + b.v, a.v ) / sqrLen;
			result.hit = Mathf.Max( t0, t1 ) >= -epsilon && Mathf.Min( t0, t1 ) <= 1f + epsilon;
			return result;
		}
		float t = Cross( d, b.v ) / cross;	// along a
		float s = Cross( d, a.v ) / cross;	// along b
		result.hit = t >= -epsilon && t <= 1f + epsilon && s >= -epsilon && s <= 1f + epsilon;
		return result;
	}

	static float Cross( Vector2 a, Vector2 b ) {
		return a.x * b.y - a.y * b.x;
	}

	static float Dot( Vector2 a, Vector2 b ) {
		return a.x * b.x + a.y * b.y;
	}
}
