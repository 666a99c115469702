// Stand-in for the Unity engine's Camera: the view over the whole screen and the conversions between
// world, viewport and screen points; nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class Camera : Behaviour {
		// Enabled cameras on active objects, in the order they were enabled.
		static readonly List<Camera> live = new List<Camera>();

		// Orthographic unless set otherwise, as a 2D project's camera is.
		public bool orthographic { get; set; } = true;
		// Half the view's height in world units (orthographic).
		public float orthographicSize { get; set; } = 5f;
		// The view's vertical angle in degrees (perspective).
		public float fieldOfView { get; set; } = 60f;

		// The first enabled camera tagged "MainCamera".
		public static Camera main {
			get {
				foreach (Camera c in live) if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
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
			float h = HalfHeight(v.z);
			return new Vector3(0.5f + v.x / (2f * h * aspect), 0.5f + v.y / (2f * h), v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position) {
			float h = HalfHeight(position.z);
			Vector3 v = new Vector3((position.x - 0.5f) * 2f * h * aspect, (position.y - 0.5f) * 2f * h, position.z);
			return transform.rotation * v + transform.position;
		}
		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }
		public Vector3 ViewportToScreenPoint(Vector3 position) {
			return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
		}
		public Vector3 ScreenToViewportPoint(Vector3 position) {
			return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
		}

		// Half the height of the view at a distance.
		float HalfHeight(float distance) {
			return orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180.0);
		}
		#endregion
	}
}
