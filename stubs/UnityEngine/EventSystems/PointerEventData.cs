// Stand-in for the Unity engine's PointerEventData: the data of a pointer (touch or mouse) event.
namespace UnityEngine.EventSystems {
	public class PointerEventData : BaseEventData {
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position { get; set; }
	}
}
