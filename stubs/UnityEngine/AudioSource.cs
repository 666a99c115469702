// Stand-in for the Unity engine's AudioSource: plays clips in silence, keeping the playing state and the
// position, which runs in real (unscaled) time at the pitch's rate as in the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class AudioSource : Behaviour {
		AudioClip playClip;
		float vol = 1f, pit = 1f;
		[NonSerialized] bool playing;
		[NonSerialized] float position;
		// Clip seconds left of each one-shot still sounding.
		[NonSerialized] readonly List<float> oneShots = new List<float>();

		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
		public float pitch { get { return pit; } set { pit = Mathf.Clamp(value, -3f, 3f); } }
		public bool isPlaying { get { return playing || oneShots.Count > 0; } }

		// Changing the clip stops the one playing.
		public AudioClip clip {
			get { return playClip; }
			set {
				if (value == playClip) return;
				playClip = value;
				playing = false;
				position = 0f;
			}
		}

		// The position in the clip, in seconds; set before Play, playing starts there.
		public float time {
			get { return position; }
			set { position = playClip == null ? 0f : Mathf.Clamp(value, 0f, playClip.length); }
		}

		// Plays the clip, from the start if it was playing.
		public void Play() {
			if (!CanPlay() || playClip == null) return;
			if (playing) position = 0f;
			playing = true;
		}

		// Plays a clip over whatever this source plays, without changing its clip.
		public void PlayOneShot(AudioClip clip, float volumeScale) {
			if (!CanPlay() || clip == null) return;
			oneShots.Add(clip.length);
		}

		public void Stop() {
			playing = false;
			position = 0f;
			oneShots.Clear();
		}

		bool CanPlay() {
			if (isActiveAndEnabled) return true;
			Debug.LogWarning("Can not play a disabled audio source");
			return false;
		}

		void OnEnable() { if (playOnAwake) Play(); }
		void OnDisable() { Stop(); }

		void Update() {
			float step = Time.unscaledDeltaTime * Mathf.Abs(pit);
			for (int i = oneShots.Count - 1; i >= 0; i--) if ((oneShots[i] -= step) <= 0f) oneShots.RemoveAt(i);
			if (!playing) return;
			if (playClip == null) { Stop(); return; }
			position += step;
			float length = playClip.length;
			if (position < length) return;
			if (loop && length > 0f) position %= length;
			else { playing = false; position = 0f; }
		}
	}
}
