// Stand-in for the Unity engine's Input: touches and keys, set by the start each frame. A phone has no
// mouse: its buttons are never down.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get; }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }

		#region Set by the start
		public static void SetTouches(params Touch[] list) { touchList = list ?? new Touch[0]; }
		public static void SetKey(KeyCode key, bool pressed) {
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed) held.Remove(key);
		}
		// Called by the frame loop after each frame: a press lasts one frame.
		internal static void EndFrame() {
			down.Clear();
		}
		#endregion
	}
}
