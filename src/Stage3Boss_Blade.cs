/*
 * Raises and drops a blade through four states, Uprised, Falling, Falled and Uprising, with each
 * move running on one mainLoop that Update steps. Fall and Uprise only start a move, while CorFall
 * and CorUprise also wait until the state flips, so a boss coroutine can yield on them. Dead stops
 * the current move and turns off the blade's contact damage.
 */
using UnityEngine;
using System.Collections;

public class Stage3Boss_Blade : GdMonoBehaviour {

	[SerializeField][Space(10f)]
	private AudioSource	audioSource;
	[SerializeField][Space(10f)]
	private AudioClip	seChainDrop1st;
	[SerializeField]
	private AudioClip	seChainDrop2nd;
	[SerializeField]
	private AudioClip	seBladeImpact;
	[SerializeField]
	private AudioClip	seBladeRaisedImpact;

	[SerializeField]
	private GameObject	pfbIcicle;

	public bool falled {
		get{ return state == State.Falled; }
	}
	public bool uprised {
		get{ return state == State.Uprised; }
	}

	private State state;
	public void Fall() {
		mainLoop.Start(LoopFall());
	}
	public  void Uprise() {
		mainLoop.Start(LoopUprise());
	}

	/// <summary>
	/// Checks the state only after yielding a frame, so it never finishes on the frame the fall
	/// begins.
	/// </summary>
	public IEnumerator CorFall() {
		Fall();
		while (true) {
			yield return null;
			if (falled) {
				break;
			}
		}
	}
	public IEnumerator CorUprise() {
		Uprise();
		while (true) {
			yield return null;
			if (uprised) {
				break;
			}
		}
	}

	public void Dead() {
		mainLoop.Stop();
		GetComponent<EnemyBody>().enableAttackPlayer(false);
	}

	void Start() {
		state = State.Uprised;
	}

	void Update() {
		mainLoop.Update();
	}

	IEnumerator LoopFall() {
		state = State.Falling;

		// 音鳴らす
		audioSource.clip = seChainDrop1st;
		audioSource.pitch = 0.8f;
		audioSource.volume = 3f;
		audioSource.Play();

		// 0.5秒の間にわずかに下がる
		float spd = 1f;
		// The short creep moves in local space, before the free fall in world space.
		float sec = 0.5f;
		while (sec > 0) {
			sec -= Time.deltaTime;
			float y = transform.localPosition.y;
			y -= spd * Time.deltaTime;
			GdTransform.SetLocalPosY(transform, y);
			yield return null;
		}

		// 少し余韻
		audioSource.Stop();
		yield return 0.18f;

		// 音鳴らす
		audioSource.clip = seChainDrop2nd;
		audioSource.pitch = 0.8f;
		audioSource.volume = 1f;
		audioSource.Play();

		float maxSpd = 35f;
		float g = 40f;
		float curSpd = 0f;

		// Accelerates at 40 units/s² up to 35, reached after 0.875 s, and clamps y to limitY so
		// the blade never passes it.
		while (true) {
			curSpd += g * Time.deltaTime;
			curSpd = Mathf.Min(curSpd, maxSpd);
			
			float y = transform.position.y;
			y -= curSpd * Time.deltaTime;
			y = Mathf.Max(y, limitY);

			GdTransform.SetPositionY(transform, y);

			if (y <= limitY) {
				break;
			}

			yield return null;
		}

		// 音とめる
		audioSource.Stop();

		state = State.Falled;

		// 衝撃波
		Vector2 camShakeAngle = Vector2.up;
		float camShakePower = 3000f;
		float camShakeSec = 0.2f;
		CameraShake.WaveShake(0.7f, camShakeAngle, camShakePower, camShakeSec);

		audioSource.clip = seBladeImpact;
		audioSource.volume = 3f;
		audioSource.pitch = 1f;
		audioSource.Play();

		// Holds the blade at limitY every frame until mainLoop is given another coroutine or
		// stopped.
		while (true) {
			GdTransform.SetPositionY(transform, limitY);
			yield return null;
		}
	}

	IEnumerator LoopUprise() {
		state = State.Uprising;

		audioSource.clip = seChainDrop2nd;
		audioSource.volume = 1f;
		audioSource.pitch = 1f;
		audioSource.Play();

		// Rises at 4 units/s in local space and stops at local y 0, the rest height.
		float spd = 4f;

		while (true) {
			Vector2 pos = transform.localPosition;
			pos.y += spd * Time.deltaTime;
			pos.y = Mathf.Min(pos.y, 0f);
			transform.localPosition = pos;
			if (pos.y >= 0f) {
				break;
			}
			yield return null;
		}

		// 帰ってきたときのサウンド
		audioSource.Stop();
		audioSource.clip = seBladeRaisedImpact;
		audioSource.volume = 3f;
		audioSource.pitch = 1f;
		audioSource.Play();

		// 震え
		CameraShake.WaveShake(0.1f, Vector2.up, 3000f, 0.1f);

		// The state reads Uprised only 0.5 s after the blade arrives, so CorUprise also waits out
		// this pause.
		yield return 0.5f;
		state = State.Uprised;
	}

	private enum State {
		Uprised,
		Falling,
		Falled,
		Uprising,
	}

	private readonly float limitY = -6.5f;

	private GdCoroutine mainLoop = new GdCoroutine();
}
