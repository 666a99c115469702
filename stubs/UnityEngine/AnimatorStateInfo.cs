// Stand-in for the Unity engine's AnimatorStateInfo: where one layer of an Animator is in its current state.
namespace UnityEngine {
	public struct AnimatorStateInfo {
		internal string name;
		internal int layer;
		internal float length, time;
		internal bool loop, fresh;

		// The hash of "Layer.State"; layer 0 is named "Base Layer" as in the engine. 0 when there is no state.
		public int fullPathHash {
			get { return name == null ? 0 : Animator.StringToHash((layer == 0 ? "Base Layer" : "Layer " + layer) + "." + name); }
		}

		// The time in the state in lengths: 1 at the end of a one-shot state and beyond after it, the count of
		// loops done in a looping one.
		public float normalizedTime {
			get { return name == null ? 0f : length > 0f ? time / length : 1f; }
		}
	}
}
