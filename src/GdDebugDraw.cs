using UnityEngine;

/// <summary>
/// Debug drawing. There is no screen to draw on, so a label goes to the log.
/// </summary>
public static class GdDebugDraw {
	public static void DrawLabelOnScreen( Vector2 screenPos, string text ) {
		Debug.Log( "(" + screenPos.x + ", " + screenPos.y + ") " + text );
	}
}
