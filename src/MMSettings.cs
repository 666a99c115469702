/*
 * Holds audio, touch-sensitivity and language settings, loads them from PlayerPrefs on Awake, and
 * writes them back on Save. Each LateUpdate passes on any value that changed since the last pass:
 * master volume to AudioListener, music volume to BgmPlayer, and language to GameManager. The pre*
 * fields start at −1, outside the volume ranges, so the first LateUpdate applies the loaded
 * values.
 */
using UnityEngine;
using System;

public class MMSettings : GdSingleton<MMSettings> {
    [Range(0f, 1f)] public float masterVolume = 1f;
    [Range(0f, 1f)] public float musicVolume = 1f;
    [Range(-4, 4)] public int touchSense = 0;
    public Lang lang = Lang.EN;

    public readonly int touchSenseMin = -6;
    public readonly int touchSenseMax = 6;
    /// <summary>
    /// Scales linearly by 0.12 per step. For example, touchSense 3 gives 0.36 and −4 gives −0.48.
    /// </summary>
    public float touchSenseRate { get {
        return touchSense * touchSenseRateStep; } }
    readonly int defSense = 0;

    float preMasterVolume = -1f, preMusicVolume = -1f,
        preTouchSense = -1f;
    /// <summary>
    /// Load never stores −1, so the first SetupLang always passes on the language.
    /// </summary>
    Lang preLang = (Lang)(-1);
    readonly float touchSenseRateStep = 0.12f;

    readonly string key_MasterVolume = "setting_mastervolume";
    readonly string key_MusicVolume = "setting_musicvolume";
    readonly string key_TouchSense = "setting_touchsense";
    readonly string key_Lang = "setting_lang";

    readonly float defMasterVol = 1f;
    readonly float defMusciVol = 1f;
    /// <summary>
    /// A Japanese system language defaults to JP, and any other to EN.
    /// </summary>
    Lang defLang { get { return Application.systemLanguage == SystemLanguage.Japanese ? Lang.JP : Lang.EN; } }

    /// <summary>
    /// Values are only written into PlayerPrefs; this method does not call PlayerPrefs.Save.
    /// </summary>
    public void Save () {
        PlayerPrefs.SetFloat(key_MasterVolume, masterVolume);
        PlayerPrefs.SetFloat(key_MusicVolume, musicVolume);
        PlayerPrefs.SetInt(key_TouchSense, touchSense);
        PlayerPrefs.SetInt(key_Lang, (int)lang);
    }

    public void SetDefault () {
        masterVolume = defMasterVol;
        musicVolume = defMusciVol;
        touchSense = defSense;
        lang = defLang;

        Save();
    }

    void Awake () {
        Load();
    }

    void Load () {
        masterVolume = PlayerPrefs.GetFloat(key_MasterVolume, defMasterVol);
        musicVolume = PlayerPrefs.GetFloat(key_MusicVolume, defMusciVol);
        touchSense = PlayerPrefs.GetInt(key_TouchSense, defSense);
        // −1 marks a missing key, so on a first run the language comes from the system rather than
        // a fixed value.
        int tmpLang = PlayerPrefs.GetInt(key_Lang, -1);
        lang = tmpLang == -1 ? defLang : (Lang)tmpLang;
    }

    void SetupMasterVolume () {
        if (masterVolume != preMasterVolume) {
            preMasterVolume = masterVolume;
            AudioListener.volume = masterVolume;
        }
    }

    void SetupMusicVolume () {
        if (musicVolume != preMusicVolume) {
            preMusicVolume = musicVolume;
            BgmPlayer.masterVol = musicVolume;
        }
    }

    void SetupTouchSense () {
        if (touchSense != preTouchSense) {
            preTouchSense = touchSense;
        }
    }

    void SetupLang () {
        if (lang != preLang) {
            preLang = lang;
            GameManager.lang = lang;
        }
    }

    /// <summary>
    /// Runs after the frame's Update calls, so a value changed anywhere during the frame is passed
    /// on in that same frame.
    /// </summary>
    void LateUpdate () {
        SetupMasterVolume();
        SetupMusicVolume();
        SetupTouchSense();
        SetupLang();
    }
}
