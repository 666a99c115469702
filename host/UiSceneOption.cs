using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The settings screen (OptionFlow from the title, SettingsFlow from the pause menu): its own
/// canvas, as it is made under a flow object, with the volume and sensitivity sliders, the
/// language toggles and the exit button.
/// </summary>
public static class UiSceneOption {
	public static GameObject Build<T>(string name) where T : OptionFlow {
		GameObject go = UiPrefab(name, typeof(Canvas));
		Set(go.AddComponent<T>(), "sldMasterVolume", Ui("SldMasterVolume", go, typeof(Slider)).GetComponent<Slider>(),
			"sldMusicVolume", Ui("SldMusicVolume", go, typeof(Slider)).GetComponent<Slider>(),
			"sldTouchSense", Ui("SldTouchSense", go, typeof(Slider)).GetComponent<Slider>(),
			"tglJp", Ui("TglJp", go, typeof(Toggle)).GetComponent<Toggle>(), "tglEn", Ui("TglEn", go, typeof(Toggle)).GetComponent<Toggle>(),
			"btnExit", Ui("BtnExit", go, typeof(Button)).GetComponent<Button>(), "seBtn", Clip("se_option_btn"));
		return go;
	}
}
