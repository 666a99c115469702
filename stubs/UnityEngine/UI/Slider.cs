// Stand-in for the Unity engine's UI Slider: a value kept between minValue and maxValue.
namespace UnityEngine.UI {
	public class Slider : Selectable {
		float min = 0f, max = 1f, current;

		public float minValue { get { return min; } set { min = value; current = Mathf.Clamp(current, min, max); } }
		public float maxValue { get { return max; } set { max = value; current = Mathf.Clamp(current, min, max); } }
		public float value { get { return current; } set { current = Mathf.Clamp(value, min, max); } }
	}
}
