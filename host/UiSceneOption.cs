using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The settings screen (OptionFlow from the title, SettingsFlow from the pause menu): its own
/// canvas, as it is made under a flow object, with the volume and sensitivity sliders, the
/// language toggles (one group) and the exit button.
/// </summary>
public static class UiSceneOption {
	public static GameObject Build<T>(string name) where T : OptionFlow {
		GameObject go = UiPrefab(name, typeof(Canvas), typeof(ToggleGroup));
		// The language toggles are one pair.
		Toggle jp = Ui("TglJp", go, typeof(Toggle)).GetComponent<Toggle>(), en = Ui("TglEn", go, typeof(Toggle)).GetComponent<Toggle>();
		jp.group = en.group = go.GetComponent<ToggleGroup>();
		Set(go.AddComponent<T>(), "sldMasterVolume", Ui("SldMasterVolume", go, typeof(Slider)).GetComponent<Slider>(),
			"sldMusicVolume", Ui("SldMusicVolume", go, typeof(Slider)).GetComponent<Slider>(),
			"sldTouchSense", Ui("SldTouchSense", go, typeof(Slider)).GetComponent<Slider>(),
			"tglJp", jp, "tglEn", en,
			"btnExit", Ui("BtnExit", go, typeof(Button)).GetComponent<Button>(), "seBtn", Clip("se_option_btn"));
		return go;
	}
}
