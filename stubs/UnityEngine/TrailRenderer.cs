// Stand-in for the Unity engine's TrailRenderer: its settings only; no trail is recorded.
namespace UnityEngine {
	public sealed class TrailRenderer : Renderer {
		// How long a trail point lives, in seconds.
		public float time { get; set; } = 5f;
	}
}
