// Stand-in for the Spine runtime's TrackEntry: one animation playing on one track of an AnimationState.
namespace Spine {
	public class TrackEntry {
		// The skeletons' data is art, not here, so every animation lasts this long.
		public const float DefaultDuration = 1f;

		public string AnimationName { get; private set; }
		public bool Loop { get; private set; }
		// Seconds played so far, already scaled; not wrapped by loops.
		public float Time { get; internal set; }
		// When a non-looping entry ends.
		public float EndTime { get { return DefaultDuration; } }
		// Speed of this entry, multiplied with the state's delta.
		public float timeScale = 1f;
		// How much of this track is mixed over the tracks below it, 0 to 1.
		public float Mix { get; set; } = 1f;

		internal TrackEntry(string animationName, bool loop) {
			AnimationName = animationName;
			Loop = loop;
		}

		public override string ToString() { return AnimationName; }
	}
}
