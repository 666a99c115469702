// Stand-in for the Unity engine's RectTransformUtility: conversions between world and screen space for UI.
namespace UnityEngine {
	public static class RectTransformUtility {
		// The screen point of a world point seen by cam; with no camera, the point's x and y as they are.
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) {
			if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
			return cam.WorldToScreenPoint(worldPoint);
		}
	}
}
