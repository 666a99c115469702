// Stand-in for the Unity engine's Canvas: the root of a UI. Nothing is drawn here, so it only keeps its settings.
namespace UnityEngine {
	public sealed class Canvas : Behaviour {
		public Camera worldCamera { get; set; }
		public string sortingLayerName { get; set; } = "Default";
	}
}
