// Stand-in for the Unity engine's RectTransform: the Transform of a UI object. Its anchors sit at the
// parent's pivot (the engine's centred default), so the anchored position is the local position's x and y.
namespace UnityEngine {
	public sealed class RectTransform : Transform {
		public Vector2 anchoredPosition {
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}
	}
}
