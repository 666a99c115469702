// Stand-in for the Unity engine's HideInInspector (only what the game calls).
using System;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}
}
