// Stand-in for the Unity engine's ParticleSystem: no particles, only its playing state over its
// duration (the old API's names: duration, loop, playOnAwake).
namespace UnityEngine {
	public sealed class ParticleSystem : Component {
		[System.NonSerialized] bool playing = false;
		[System.NonSerialized] float elapsed = 0f;

		// The length of one cycle in seconds of game time (settable here for the start; the engine sets it
		// through main.duration).
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;

		public bool isPlaying { get { return playing; } }

		// Starts this system and those below it, from the beginning unless already playing; inactive
		// systems do not play.
		public void Play() { Play(true); }
		public void Play(bool withChildren) {
			foreach (ParticleSystem ps in Targets(withChildren)) {
				if (ps.playing || !ps.gameObject.activeInHierarchy) continue;
				ps.playing = true;
				ps.elapsed = 0f;
			}
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) {
			foreach (ParticleSystem ps in Targets(withChildren)) ps.playing = false;
		}

		ParticleSystem[] Targets(bool withChildren) {
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
		}

		// The engine plays a system on activation if playOnAwake, and stops and clears it on deactivation.
		void OnEnable() { if (playOnAwake) Play(false); }
		void OnDisable() { playing = false; elapsed = 0f; }

		// A looping system runs until stopped; another stops at the end of its duration.
		void Update() {
			if (!playing) return;
			elapsed += Time.deltaTime;
			if (elapsed < duration) return;
			if (!loop) { elapsed = duration; playing = false; }
			else if (duration > 0f) elapsed %= duration;
		}
	}
}
