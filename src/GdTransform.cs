/*
 * Transform helpers that read the world position as a 2D vector, or replace one axis of the world
 * position, local position or local scale while keeping the others. Each setter reads the Vector3
 * property as a copy, changes one component and assigns the whole vector back.
 */
using UnityEngine;

/// <summary>
/// Transform helpers, called as extension methods or as GdTransform.X(t, ...).
/// </summary>
public static class GdTransform {
	/// <summary>
	/// The implicit conversion from Vector3 to Vector2 drops z.
	/// </summary>
	public static Vector2 GetPos2d( this Transform t ) {
		return t.position;
	}

	public static void SetPositionX( this Transform t, float x ) {
		Vector3 p = t.position;
		p.x = x;
		t.position = p;
	}
	public static void SetPositionY( this Transform t, float y ) {
		Vector3 p = t.position;
		p.y = y;
		t.position = p;
	}

	public static void SetLocalPosX( this Transform t, float x ) {
		Vector3 p = t.localPosition;
		p.x = x;
		t.localPosition = p;
	}
	public static void SetLocalPosY( this Transform t, float y ) {
		Vector3 p = t.localPosition;
		p.y = y;
		t.localPosition = p;
	}

	public static void SetScaleX( this Transform t, float x ) {
		Vector3 s = t.localScale;
		s.x = x;
		t.localScale = s;
	}
	public static void SetScaleY( this Transform t, float y ) {
		Vector3 s = t.localScale;
		s.y = y;
		t.localScale = s;
	}
}
