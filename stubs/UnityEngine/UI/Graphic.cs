// Stand-in for the Unity engine's Graphic: a UI element drawn with a colour (nothing is drawn here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI {
	public abstract class Graphic : UIBehaviour {
		Color tint = Color.white;

		public virtual Color color { get { return tint; } set { tint = value; } }
	}
}
