// Stand-in for the Unity engine's Touch (only what the game calls).
namespace UnityEngine {
	// One finger on the screen; positions in pixels from the bottom left.
	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }

		public Touch(int fingerId, Vector2 position, TouchPhase phase) {
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
		}
	}
}
