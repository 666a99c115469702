// Stand-in for the Unity engine's UI Toggle: an on/off switch.
namespace UnityEngine.UI {
	public class Toggle : Selectable {
		bool on;

		public bool isOn { get { return on; } set { on = value; } }

		// A click flips it, if it is active and interactable.
		internal bool Press() {
			if (!IsActive() || !interactable) return false;
			on = !on;
			return true;
		}
	}
}
