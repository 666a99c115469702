using UnityEngine;

/// <summary>
/// A line segment from p to p + v.
/// </summary>
public class GdSegment {
	public Vector2 p;
	public Vector2 v;
}
