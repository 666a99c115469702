// Stand-in for the Unity engine's SerializeField (only what the game calls).
using System;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {
	}
}
