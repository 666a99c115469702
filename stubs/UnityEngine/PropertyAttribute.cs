// Stand-in for the Unity engine's PropertyAttribute (only what the game calls).
using System;

namespace UnityEngine {
	// Base of the inspector attributes; the inspector is not here, so they only carry their values.
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class PropertyAttribute : Attribute {
		protected PropertyAttribute() { }
	}
}
