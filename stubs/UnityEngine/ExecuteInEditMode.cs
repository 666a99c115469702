// Stand-in for the Unity engine's ExecuteInEditMode (only what the game calls).
using System;

namespace UnityEngine {
	// There is no editor here, so this changes nothing.
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute {
	}
}
