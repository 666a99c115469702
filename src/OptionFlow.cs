using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings screen: shows and edits MMSettings (volumes, touch sensitivity, language) and saves
/// them when closed; ended then turns true and the owner destroys it.
/// </summary>
public class OptionFlow : GdMonoBehaviour {
	#region inspector
	[SerializeField] Slider sldMasterVolume = null;
	[SerializeField] Slider sldMusicVolume = null;
	[SerializeField] Slider sldTouchSense = null;
	[SerializeField] Toggle tglJp = null;
	[SerializeField] Toggle tglEn = null;
	[SerializeField] Button btnExit = null;
	[SerializeField] AudioClip seBtn = null;
	#endregion

	GdCoroutine mainFlow = new GdCoroutine();

	public bool ended { get { return mainFlow.ended; } }

	void Awake() {
		mainFlow.Start(MainFlow());
	}

	void Update() {
		mainFlow.Update();
	}

	IEnumerator MainFlow() {
		MMSettings settings = MMSettings.instance;

		// The view starts from the current settings.
		sldMasterVolume.value = settings.masterVolume;
		sldMusicVolume.value = settings.musicVolume;
		sldTouchSense.minValue = settings.touchSenseMin;
		sldTouchSense.maxValue = settings.touchSenseMax;
		sldTouchSense.value = settings.touchSense;
		tglJp.isOn = settings.lang == Lang.JP;
		tglEn.isOn = !tglJp.isOn;

		bool exit = false;
		btnExit.onClick.AddListener(() => {
			exit = true;
			SoundPlayer.Play(seBtn);
		});

		// The view is read every frame; MMSettings applies changes in its LateUpdate, so they take
		// effect while the screen is open.
		while (true) {
			yield return null;
			settings.masterVolume = sldMasterVolume.value;
			settings.musicVolume = sldMusicVolume.value;
			settings.touchSense = Mathf.RoundToInt(sldTouchSense.value);
			settings.lang = tglJp.isOn ? Lang.JP : Lang.EN;
			if (exit) {
				break;
			}
		}

		settings.Save();
		PlayerPrefs.Save();
	}
}
