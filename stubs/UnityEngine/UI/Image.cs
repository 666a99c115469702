// Stand-in for the Unity engine's UI Image: a sprite on the canvas, possibly only partly filled.
namespace UnityEngine.UI {
	public class Image : Graphic {
		Sprite shown;
		float fill = 1f;

		public Sprite sprite { get { return shown; } set { shown = value; } }
		// The filled part, from 0 to 1.
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }

		// The UI layout (sizes in pixels) is not kept in this stand-in, so there is nothing to resize.
		public void SetNativeSize() { }
	}
}
