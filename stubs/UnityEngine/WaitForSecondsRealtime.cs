// Stand-in for the Unity engine's WaitForSecondsRealtime.
namespace UnityEngine {
	// Waits the given seconds of unscaled time.
	public class WaitForSecondsRealtime : YieldInstruction {
		internal readonly float seconds;
		public WaitForSecondsRealtime(float time) { seconds = time; }
	}
}
