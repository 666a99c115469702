/*
 * Plays a one-shot laser attack: Start hides the sight and laser objects, plays the sight sound
 * and starts Main on mainLoop, which Update advances every frame. Main runs the sight animation to
 * its end, switches the audio to the laser clip, shows the laser for laserSec, waits out the laser
 * animation and then the sound, and destroys the object. The public state reads Aiming until the
 * sight animation ends and Shooting from then on.
 */
using UnityEngine;
using System.Collections;


public class GunnersLaserLong : GdMonoBehaviour {
	[SerializeField]
	private float chargeSec;
	[SerializeField]
	private float waitSec;
	[SerializeField]
	private float laserSec;

	[SerializeField]
	private GameObject sight;
	[SerializeField]
	private GameObject laser;
	[SerializeField]
	private Animator anmSight;
	[SerializeField]
	private Animator anmLaser;
	[SerializeField]
	private AudioSource audioSource;
	[SerializeField]
	private AudioClip seSight;
	[SerializeField]
	private AudioClip seLaser;

	public	State state { get; private set; }

	private SpriteRenderer rendSight;
	private float defScaleX;

	private GdCoroutine mainLoop = new GdCoroutine();

	void Start() {
		sight.SetActive(false);
		laser.SetActive(false);
		rendSight = sight.GetComponent<SpriteRenderer>();

		mainLoop.Start(Main());

		audioSource.clip = seSight;
		audioSource.volume = 0.3f;
		audioSource.pitch = 1.8f;
		audioSource.loop = false;
		audioSource.Play();
	}

	void Update() {
		mainLoop.Update();
	}

	IEnumerator Main() {
		state = State.Aiming;
		anmSight.gameObject.SetActive(true);
		yield return GdUtil.WaitEndOfAnim(anmSight);
		anmSight.gameObject.SetActive(false);

		// Stopped before the clip swap because the sight sound may still be playing.
		audioSource.Stop();
		audioSource.clip = seLaser;
		audioSource.volume = 0.4f;
		audioSource.time = 0.08f;
		audioSource.pitch = 1f;
		audioSource.loop = false;
		audioSource.Play();


		state = State.Shooting;
		anmLaser.gameObject.SetActive(true);
		laser.SetActive(true);
		yield return laserSec;
		laser.SetActive(false);
		yield return GdUtil.WaitEndOfAnim(anmLaser);
		anmLaser.gameObject.SetActive(false);

		// Polls once per frame and destroys only after the laser sound stops, so the clip is not
		// cut off when the object goes away.
		while (true) {
			yield return null;
			if (!audioSource.isPlaying) {
				break;
			}
		}

		Destroy(gameObject);
	}

	IEnumerator MainLoop() {
		state = State.Aiming;

		defScaleX = sight.transform.localScale.x;
		float defAlpha = rendSight.color.a;

		sight.SetActive(true);
		float sec = chargeSec;
		while (sec > 0) {
			sec -= Time.deltaTime;
			sec = Mathf.Max(sec, 0f);

			float scaleT = sec / chargeSec;
			float alphaT = scaleT;

			scaleT = Mathf.Max(scaleT, 0.1f);
			GdTransform.SetScaleX(sight.transform, defScaleX * scaleT);

			Color col = rendSight.color;
			col.a = Mathf.Lerp(1f, defAlpha, alphaT);
			rendSight.color = col;

			yield return null;
		}

		yield return waitSec;

		state = State.Shooting;
		sight.SetActive(false);
		laser.SetActive(true);
		yield return laserSec;
		Destroy(gameObject);
	}

	public enum State {
		Aiming,
		Shooting,
	}
}
