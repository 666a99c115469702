/*
 * Runs a laser sequence as one coroutine: spawns 10 dummies, drops 16 relays into shuffled
 * columns, holds them, fires through the connector and waits until every relay reports
 * hasFiredAll. It then sets finishedLaser, clears the lasers, fades the audio pitch to zero and
 * lets the relays fall again. The sequence ends only when every relay has been destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZodiacLaserGen : GdMonoBehaviour
{
	[SerializeField]
	GameObject pfbRelay;
	[SerializeField]
	GameObject pfbDummy;

	[SerializeField]
	AudioSource			audioSource;
	[SerializeField]
	AudioClip			seFadeOutLaser;

	GdCoroutine loop = new GdCoroutine();

	List<ZodiacRelay> listRelays = new List<ZodiacRelay>();
	ZodiacLaserConnector connector;

	/// <summary>
	/// Does not remove relays left from an earlier run; Clear does that.
	/// </summary>
	public void Begin()
	{
		finishedLaser = false;
		loop.Start(Loop());
	}

	public void Clear()
	{
		listRelays.RemoveAll(e => (e == null));
		for (int i = 0; i < listRelays.Count; ++i) {
			GameObject.Destroy(listRelays[i].gameObject);
		}
		listRelays.Clear();
	}

	#region public property

	public bool finishedLaser { get; private set; }

	public bool ended { get { return loop.ended; } }

	#endregion

	#region private method

	void Start()
	{
		connector = GetComponent<ZodiacLaserConnector>();
	}

	void Update()
	{
		// Pruning destroyed relays here, before stepping the loop, is what lets the final wait in
		// Loop see the count reach zero.
		listRelays.RemoveAll(e => (e == null));
		loop.Update();
	}

	IEnumerator Loop()
	{
		for (int i = 0; i < 10; ++i) {
			InstantiateGameObject(pfbDummy, transform.position);
			yield return 0.05f;
		}

		int[]	idxArray = GdUtil.CreateOrderedIntArray(16);
		GdUtil.Shuffle(idxArray);

		for (int i = 0; i < 16; ++i) {
			Vector2 pos = GdSingleton<ObjectGenerator>.instance.transform.position;
			// Column k maps to x = -4.8 + k * 0.64, so 0 gives -4.8 and 15 gives about 4.8.
			pos.x = -4.8f + idxArray[i] * 0.64000005f;
			GameObject go = InstantiateGameObject(pfbRelay, pos);
			ZodiacRelay relay = go.GetComponent<ZodiacRelay>();
			ZodiacRelayDown down = go.GetComponent<ZodiacRelayDown>();
			down.falling = true;
			listRelays.Add(relay);
			connector.AddRelay(relay);
			yield return 0.1f;
		}

		yield return 0.65f;

		for (int i = 0; i < listRelays.Count; ++i) {
			ZodiacRelayDown down = listRelays[i].gameObject.GetComponent<ZodiacRelayDown>();
			WithinBorder border = listRelays[i].gameObject.GetComponent<WithinBorder>();
			// Relays are held in place, and WithinBorder is switched off while they are held.
			border.enabled = false;
			down.falling = false;
		}

		connector.Fire();
		audioSource.Play();

		for (;;) {
			yield return null;
			bool fired = true;
			for (int i = 0; i < listRelays.Count; ++i) {
				if (listRelays[i].hasFiredAll == false) {
					fired = false;
					break;
				}
			}
			if (fired) {
				break;
			}
		}

		finishedLaser = true;
		yield return 1.0f;

		connector.ClearLaser();

		// At 3 per second, a pitch of 1 reaches 0 after about a third of a second.
		while (audioSource.pitch > 0.0f) {
			audioSource.pitch -= 3.0f * Time.deltaTime;
			audioSource.pitch = Mathf.Max(audioSource.pitch, 0.0f);
			yield return null;
		}
		audioSource.Stop();

		for (int i = 0; i < listRelays.Count; ++i) {
			ZodiacRelayDown down = listRelays[i].gameObject.GetComponent<ZodiacRelayDown>();
			WithinBorder border = listRelays[i].gameObject.GetComponent<WithinBorder>();
			// WithinBorder is switched back on as the relays fall again.
			border.enabled = true;
			down.falling = true;
		}

		for (;;) {
			yield return null;
			if (listRelays.Count == 0) {
				break;
			}
		}
	}

	#endregion
}
