// Stand-in for the Unity engine's UI ToggleGroup: of the toggles that name it, one is on; pressing the one
// that is on leaves it on (Toggle.Press does the switching).
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public class ToggleGroup : UIBehaviour {
	}
}
