/*
 * Moves its object down every frame at scrollSpeed times rate; setting spd stores the value as a
 * rate.
 */
using UnityEngine;

public class ScrollMove : GdMonoBehaviour {
	public float rate { get; set; }
	public float spd {
		get { return GameParam.scrollSpeed * rate; }
		set { rate = value / GameParam.scrollSpeed; }
	}
		
	void Awake() {
		rate = 1f;
	}

	void Update() {
		var pos = transform.position;
		pos.y -= spd * Time.deltaTime;
		transform.position = pos;
	}
}
