/*
 * Moves a laser straight down in world space with speed rising by acc each second, while its Y
 * scale grows from 0 to 1 over 0.1 s.
 */
using UnityEngine;

public class GunnersLaser : GdMonoBehaviour {

	[SerializeField]
	private float spd;
	[SerializeField]
	private float acc;

	private float curSpd;

	void Start() {
		curSpd = spd;
		GdTransform.SetScaleY(transform, 0f);
	}

	void Update() {
		float y = transform.localScale.y;
		if (y < 1f) {
			y += 10f * Time.deltaTime;
			y = Mathf.Min(y, 1f);
			GdTransform.SetScaleY(transform, y);
		}

		transform.Translate(-Vector2.up * curSpd * Time.deltaTime, Space.World);
		curSpd += acc * Time.deltaTime;
	}
}
