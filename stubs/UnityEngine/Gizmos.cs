// Stand-in for the Unity engine's Gizmos (only what the game calls).
namespace UnityEngine {
	// Editor drawing; nothing is drawn here.
	public static class Gizmos {
		public static Color color { get; set; } = Color.white;

		public static void DrawSphere(Vector3 center, float radius) { }
	}
}
