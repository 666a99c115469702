// Stand-in for the Unity engine's UI Toggle: an on/off switch.
namespace UnityEngine.UI {
	public class Toggle : Selectable {
		bool on;
		ToggleGroup toggleGroup;

		public bool isOn { get { return on; } set { on = value; } }
		public ToggleGroup group { get { return toggleGroup; } set { toggleGroup = value; } }

		// A click (the EventSystem sends it to active toggles) flips it, if it is interactable; in a group it
		// turns on, and the group's others off.
		internal bool Press() {
			if (!interactable) return false;
			if (toggleGroup != null)
				foreach (Toggle t in FindObjectsOfType<Toggle>()) if (t.toggleGroup == toggleGroup) t.on = false;
			on = toggleGroup != null || !on;
			return true;
		}
	}
}
