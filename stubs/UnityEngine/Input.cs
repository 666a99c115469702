// Stand-in for the Unity engine's Input: touches, mouse and keys, set by the start each frame.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3];
		static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get; set; }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int button) { return mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }

		#region Set by the start
		public static void SetTouches(params Touch[] list) { touchList = list ?? new Touch[0]; }
		public static void SetKey(KeyCode key, bool pressed) {
			if (pressed && held.Add(key)) down.Add(key);
			if (!pressed) held.Remove(key);
		}
		public static void SetMouseButton(int button, bool pressed) {
			if (pressed && !mouseHeld[button]) mouseDown[button] = true;
			mouseHeld[button] = pressed;
		}
		// Called by the frame loop after each frame: a press lasts one frame.
		internal static void EndFrame() {
			down.Clear();
			for (int i = 0; i < 3; i++) mouseDown[i] = false;
		}
		#endregion
	}
}
