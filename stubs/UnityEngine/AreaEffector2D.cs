// Stand-in for the Unity engine's AreaEffector2D: pushes the dynamic bodies inside its zone with a
// force at an angle (degrees, turned with its object).
using System;

namespace UnityEngine {
	public sealed class AreaEffector2D : Effector2D {
		public float forceAngle { get; set; }
		public float forceMagnitude { get; set; }

		internal override Vector2 force {
			get {
				float a = (forceAngle + transform.eulerAngles.z) * Mathf.Deg2Rad;
				return new Vector2((float)Math.Cos(a), (float)Math.Sin(a)) * forceMagnitude;
			}
		}
	}
}
