// Stand-in for the Unity engine's Selectable: a UI control that can be made non-interactable.
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class Selectable : UIBehaviour {
		bool canInteract = true;
		ColorBlock tints = new ColorBlock { disabledColor = new Color(0.784f, 0.784f, 0.784f, 0.502f) };

		public bool interactable { get { return canInteract; } set { canInteract = value; } }
		public ColorBlock colors { get { return tints; } set { tints = value; } }
	}
}
