// Stand-in for the Unity engine's BaseEventData: UI event data that knows its EventSystem.
namespace UnityEngine.EventSystems {
	public class BaseEventData : AbstractEventData {
		public BaseEventData(EventSystem eventSystem) { this.eventSystem = eventSystem; }
		public EventSystem eventSystem { get; private set; }
	}
}
