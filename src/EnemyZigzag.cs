/*
 * Drives an enemy that sways sideways on a sine wave while drifting down, then may switch to a
 * homing dash at the player. MainLoop runs from Awake on mainLoop; when enableCharge is true and
 * the player is close below, it stores LoopCharge in nextLoop, and Update starts that once
 * mainLoop.Update has returned. LookAt and Rotation both assume a sprite whose rest facing is
 * down-left, hence the 135-degree offset and the (-1, -1) reference.
 */
using UnityEngine;
using System.Collections;

public class EnemyZigzag : GdMonoBehaviour {

	[SerializeField]
	private AudioSource audioSource;
	[SerializeField]
	private AudioClip seCharge;

	/// <summary>
	/// Pending coroutine that Update starts on mainLoop and then clears.
	/// </summary>
	IEnumerator nextLoop;

	public bool enableCharge { get; set; }

	private GdCoroutine mainLoop = new GdCoroutine();

	private TrailRenderer trail;

	public static readonly float ampX = 1.6f;





	void Awake() {
		mainLoop.Start(MainLoop());

		enableCharge = false;
		trail = GetComponent<TrailRenderer>();
		trail.sortingLayerName = "EnemyBack";
		trail.time = -1f;
		trail.enabled = false;
	}

	void Start() {}

	void Rotation(Vector2 to) {
		transform.rotation = Quaternion.FromToRotation(new Vector2(-1f, -1f), to);
	}

	void LookAt(float t, Vector2 aim) {
		Vector2 dif = aim - GdTransform.GetPos2d(transform);
		float deg = Mathf.Atan2(dif.y, dif.x) * Mathf.Rad2Deg + 135;
		float curDeg = transform.eulerAngles.z;
		curDeg = Mathf.LerpAngle(curDeg, deg, t);
		transform.eulerAngles = new Vector3(0f, 0f, curDeg);
	}

	IEnumerator MainLoop() {
		float limitX = GameParam.xLimit - ampX;
		float centerX = GameManager.playerPos.x;
		// Keeps the swing centre far enough in that centerX ± ampX stays inside ±xLimit; e.g. with
		// an xLimit of 4, limitX is 2.4.
		centerX = Mathf.Clamp(centerX, -limitX, limitX);

		float curDeg = 0f;
		float spdDeg = 90f;

		float speedY = -1.8f;

		// Starting at 0 or 180 degrees picks whether the first swing heads right or left; at 90
		// degrees per second one full sway takes 4 s.
		if (Random.value > 0.5f) {
			curDeg = 180f;
		}

		while(true) {
			curDeg += spdDeg * Time.deltaTime;
			while (curDeg > 360f) {
				curDeg -= 360f;
			}
			Vector2 orgPos = transform.position;
			//オークスステージのザコと同じように、ゆらゆらさせる
			float x = (centerX + ampX * Mathf.Sin(curDeg * Mathf.Deg2Rad));
			float xLimit = GameParam.xLimit;
			float y = orgPos.y;
			y += speedY * Time.deltaTime;
			Vector2 newPos = new Vector2(x, y);

			LookAt(1f, newPos);

			newPos.x = Mathf.Clamp(x, -xLimit, xLimit);
			transform.position = newPos;

			if (enableCharge) {
				Vector2 limit = new Vector2(2f, 8f);	// 自機座標との差分の許容量
				Vector2 dif = GdTransform.GetPos2d(transform) - GameManager.playerPos;
				if (transform.position.y <= 4f && dif.y > 0f
					&& Mathf.Abs(dif.x) <= limit.x && Mathf.Abs(dif.y) <= limit.y) {
					nextLoop = LoopCharge();
				}
			}

			yield return null;
		}
	}

	IEnumerator LoopCharge() {
		trail.enabled = true;
		trail.time = 0.3f;

		audioSource.clip = seCharge;
		audioSource.loop = false;
		audioSource.Play();

		float sec = 0.3f;
		float curSec = sec;
		while (curSec > 0f) {
			curSec -= Time.deltaTime;
			float t = curSec / sec;
			LookAt(1f - t, GameManager.playerPos);
			yield return null;
		}

		bool canHoming = true;
		Vector2 dir = (GameManager.playerPos - GdTransform.GetPos2d(transform)).normalized;
		// Full speed is reached after 0.85 s at 20 units/s²; normal difficulty halves the cap to
		// 8.5.
		float maxSpd = 17f;
		float curSpd = 0f;
		float acc = 20f;

		if (GameManager.isNormal) {
			maxSpd *= 0.5f;
		}

		while(true) {
			curSpd += acc * Time.deltaTime;
			curSpd = Mathf.Min(curSpd, maxSpd);

			Vector2 dif = GameManager.playerPos - GdTransform.GetPos2d(transform);
			float dist = dif.magnitude;
			// Homing ends for good once the player is within 3 units or no longer below the enemy,
			// after which dir stays fixed.
			if (canHoming && dist >= 3f && dif.y < 0f) {
				dir = dif / dist;
			} else {
				canHoming = false;
			}

			Rotation(dir);

			transform.Translate(curSpd * dir * Time.deltaTime, Space.World);
			yield return null;
		}
	}

	void Update() {
		mainLoop.Update();

		if (nextLoop != null) {
			mainLoop.Start(nextLoop);
			nextLoop = null;
		}
	}
}
