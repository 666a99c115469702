// Stand-in for the Unity engine's AudioClip: a blank sound with a name and a length (there is no art here).
namespace UnityEngine {
	public sealed class AudioClip : Object {
		// For the start, which makes the clips of its scenes.
		public AudioClip(string name, float length) {
			this.name = name;
			this.length = Mathf.Max(0f, length);
		}

		// Seconds.
		public float length { get; private set; }
		public bool preloadAudioData { get; } = true;

		// A blank clip holds no sample data, so there is nothing to free.
		public bool UnloadAudioData() { return true; }
	}
}
