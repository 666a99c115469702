// Stand-in for the Unity engine's AudioListener: the ears of the scene, with the master volume.
namespace UnityEngine {
	public sealed class AudioListener : Behaviour {
		static float master = 1f;

		// From 0 to 1.
		public static float volume { get { return master; } set { master = Mathf.Clamp01(value); } }
	}
}
