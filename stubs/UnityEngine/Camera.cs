// Stand-in for the Unity engine's Camera: an orthographic view over the whole screen and the conversions
// from world to viewport and screen points; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class Camera : Behaviour {
		// Enabled cameras on active objects, in the order they were enabled.
		static readonly List<Camera> live = new List<Camera>();

		// Half the view's height in world units.
		public float orthographicSize { get; set; } = 5f;

		// The first enabled camera tagged "MainCamera".
		public static Camera main {
			get {
				foreach (Camera c in live) if (c.isActiveAndEnabled && c.tag == "MainCamera") return c;
				return null;
			}
		}

		void OnEnable() { live.Add(this); }
		void OnDisable() { live.Remove(this); }

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }

		#region Conversions
		// Viewport points run from (0,0) at the bottom left to (1,1) at the top right; screen points are
		// in pixels; z is the distance in front of the camera in world units.
		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = orthographicSize;
			return new Vector3(0.5f + v.x / (2f * h * aspect), 0.5f + v.y / (2f * h), v.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ViewportToScreenPoint(Vector3 position) {
			return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
		}
		#endregion
	}
}
