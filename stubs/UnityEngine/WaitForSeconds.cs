// Stand-in for the Unity engine's WaitForSeconds.
namespace UnityEngine {
	// Waits the given seconds of game time.
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
