// Stand-in for the Unity engine's AbstractEventData: the base of the data sent with a UI event.
namespace UnityEngine.EventSystems {
	public abstract class AbstractEventData {
	}
}
