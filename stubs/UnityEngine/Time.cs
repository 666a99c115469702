// Stand-in for the Unity engine's Time: a fixed frame of 1/60 s, scaled by timeScale.
namespace UnityEngine {
	public static class Time {
		public const float frameSeconds = 1f / 60f;
		static float scale = 1f;
		internal static bool inFixedUpdate;

		public static float timeScale {
			get { return scale; }
			set { scale = Mathf.Max(0f, value); }
		}
		public static float deltaTime { get { return inFixedUpdate ? fixedDeltaTime : frameSeconds * scale; } }
		/// <summary>
		/// Always 1/60 s here, unlike Unity, which measures the real frame time.
		/// </summary>
		public static float unscaledDeltaTime { get { return frameSeconds; } }
		public static float fixedDeltaTime { get; set; } = frameSeconds;
		public static float time { get; private set; }
		public static int frameCount { get; private set; }

		internal static void BeginFrame() {
			frameCount++;
			time += deltaTime;
		}
	}
}
