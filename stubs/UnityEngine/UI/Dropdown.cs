// Stand-in for the Unity engine's UI Dropdown: the index of the chosen option (the option list is not kept).
namespace UnityEngine.UI {
	public class Dropdown : Selectable {
		public int value { get; set; }
	}
}
