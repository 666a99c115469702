using UnityEngine;

/// <summary>
/// One wall piece made by WallGenerator: it scrolls down with the stage and removes itself once
/// it is below the view.
/// </summary>
public class WallUnit : MonoBehaviour {
	/// <summary>
	/// The end of the last wall piece: the piece, and the corridor's centre and width at its top.
	/// </summary>
	public class Desc {
		public WallUnit unit;
		public float centerX;
		public float width;

		// World y of the end; it moves down with the piece.
		public float endY { get { return unit.transform.position.y + unit.length; } }
	}

	public float length;

	void Update() {
		transform.Translate(Vector2.down * GameParam.scrollSpeed * Time.deltaTime, Space.World);
		if (transform.position.y + length < -Camera.main.orthographicSize) {
			Destroy(gameObject);
		}
	}
}
