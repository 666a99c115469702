// Stand-in for the Unity engine's AbstractEventData: the base of the data sent with a UI event.
namespace UnityEngine.EventSystems {
	public abstract class AbstractEventData {
		public bool used { get; private set; }
		public void Use() { used = true; }
	}
}
