// Stand-in for the Unity engine's Screen: a portrait phone screen, 720 × 1280 pixels unless the
// start sets another size.
namespace UnityEngine {
	public static class Screen {
		public static int width { get; private set; } = 720;
		public static int height { get; private set; } = 1280;

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}
}
