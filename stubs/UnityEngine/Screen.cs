// Stand-in for the Unity engine's Screen: a portrait phone screen, 720 × 1280 pixels.
namespace UnityEngine {
	public static class Screen {
		public static int width { get; } = 720;
		public static int height { get; } = 1280;
	}
}
