using UnityEngine;

/// <summary>
/// Makes wall pieces (layer and tag Wall) that scroll down, each joined to the end of the one
/// before and returning its own end.
/// </summary>
public class WallGenerator : GdSingleton<WallGenerator> {
	/// <summary>
	/// A corridor piece of the given length whose opening goes from prev's to width wide around
	/// centerX. With no prev it starts at the top of the view.
	/// </summary>
	public static WallUnit.Desc CreateCorridor(WallUnit.Desc prev, float width, float length, float centerX) {
		float y = (prev != null) ? prev.endY : Camera.main.orthographicSize;
		float prevCenter = (prev != null) ? prev.centerX : centerX;
		float prevWidth = (prev != null) ? prev.width : width;

		var go = new GameObject("WallUnit");
		go.layer = LayerMask.NameToLayer("Wall");
		go.tag = "Wall";
		go.transform.position = new Vector2(0f, y);
		WallUnit unit = go.AddComponent<WallUnit>();
		unit.length = length;

		// One collider per side, from the opening out to the back of the wall.
		float back = RoadBlockWall.backsideLimitX;
		for (int side = -1; side <= 1; side += 2) {
			var col = go.AddComponent<PolygonCollider2D>();
			col.SetPath(0, new Vector2[] {
				new Vector2(side * back, 0f),
				new Vector2(prevCenter + side * prevWidth * 0.5f, 0f),
				new Vector2(centerX + side * width * 0.5f, length),
				new Vector2(side * back, length),
			});
		}

		return new WallUnit.Desc { unit = unit, centerX = centerX, width = width };
	}

	/// <summary>
	/// A mountain rising from side leftRight (+1 right, -1 left): over rise the corridor is pushed
	/// to the other side, its centre width from the middle, then it runs on straight for length.
	/// </summary>
	public static WallUnit.Desc CreateMountain(WallUnit.Desc prev, float rise, float leftRight, float width, float length) {
		float w = (prev != null) ? prev.width : width;
		WallUnit.Desc top = CreateCorridor(prev, w, rise, -leftRight * width);
		return CreateCorridor(top, w, length, top.centerX);
	}
}
