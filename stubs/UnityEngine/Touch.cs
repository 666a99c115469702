// Stand-in for the Unity engine's Touch (only what the game calls).
namespace UnityEngine {
	// One finger on the screen; positions in pixels from the bottom left.
	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
		public int tapCount { get; set; }

		public Touch(int fingerId, Vector2 position, TouchPhase phase, Vector2 deltaPosition = default(Vector2), int tapCount = 1) {
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
			this.deltaPosition = deltaPosition;
			this.tapCount = tapCount;
		}
	}
}
