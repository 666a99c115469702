// Stand-in for the Unity engine's ColorBlock: the tints of a Selectable in its states.
using System;

namespace UnityEngine.UI {
	[Serializable]
	public struct ColorBlock {
		public Color disabledColor { get; set; }
	}
}
