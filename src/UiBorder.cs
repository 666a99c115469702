/*
 * Shows the left and right border children only when the screen aspect differs from 9:16, and
 * reports the world-space width between them. Because of ExecuteInEditMode, this also runs in the
 * editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIBorder : GdSingleton<UIBorder> {

	RectTransform	rectL;
	RectTransform	rectR;

	void Awake() {
		rectL = transform.FindChild("BorderL") as RectTransform;
		rectR = transform.FindChild("BorderR") as RectTransform;
		// check ratio ( 9:16 (0.5625) )
		float ratio = 0.5625f;
		float screenRatio = (float)Screen.width / (float)Screen.height;

		// float to int
		int int_ratio		= (int)(ratio * 100f);
		// Both ratios are truncated to hundredths, so 1080x1920 and 750x1334 both give 56, and the
		// borders stay hidden.
		int int_screenRatio	= (int)(screenRatio * 100f);

		enableBorder = int_ratio != int_screenRatio;
	}

	public static float gameScreenWidth {
		get { return instance.rectR.position.x - instance.rectL.position.x; }
	}

	public static bool enableBorder {
		get	{ return instance._enableBorder; }
		private set	{
			instance._enableBorder = value;
			instance.rectL.gameObject.SetActive(value);
			instance.rectR.gameObject.SetActive(value);
		}
	}

	bool _enableBorder;
}
