// Stand-in for the Unity engine's UIBehaviour: the base of the UI components.
namespace UnityEngine.EventSystems {
	public abstract class UIBehaviour : MonoBehaviour {
		// True while the component is enabled on an object that is active in the hierarchy.
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}
}
