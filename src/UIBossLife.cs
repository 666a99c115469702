/*
 * Static accessors for the singleton's boss life slider: visible toggles the slider's GameObject,
 * and rate reads or writes the slider's value.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBossLife : GdSingleton<UIBossLife> {

	[SerializeField] Slider sliderBossLife;

	public static bool visible {
		get { return instance.sliderBossLife.gameObject.activeSelf; }
		set { instance.sliderBossLife.gameObject.SetActive(value); }
	}

	public static float rate {
		get { return instance.sliderBossLife.value; }
		set { instance.sliderBossLife.value = value; }
	}
}
