// Stand-in for the Unity engine's AreaEffector2D: pushes the dynamic bodies inside its zone with a
// force at an angle (degrees, turned with its object unless useGlobalAngle).
using System;

namespace UnityEngine {
	public sealed class AreaEffector2D : Effector2D {
		public float forceAngle { get; set; }
		public float forceMagnitude { get; set; }
		public bool useGlobalAngle { get; set; }

		internal override Vector2 force {
			get {
				float a = (forceAngle + (useGlobalAngle ? 0f : transform.eulerAngles.z)) * Mathf.Deg2Rad;
				return new Vector2((float)Math.Cos(a), (float)Math.Sin(a)) * forceMagnitude;
			}
		}
	}
}
