using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The screens through the started scene: the upgrade between zones, the pause menu, the options,
// the results after a run with their achievements and unlocks.
public class ScreenTests {
	// Options from the title: the volumes, the touch sensitivity and the language apply at once
	// (MMSettings' LateUpdate), are saved on Exit and are read back on the next start.
	[Fact]
	public void OptionsApplyAtOnceAndAreThereOnTheNextStart() {
		TestScene.LoadMain(true);
		TestScene.Do("frames 60\npress BtnHowtoplay");
		TestScene.StepUntil(() => Shown("OptionFlow(Clone)"), 120);
		TestScene.Do("frames 2\nslide SldMasterVolume 0.5\nslide SldMusicVolume 0.25\nslide SldTouchSense 3\npress TglJp\nframes 2");
		AssertSettings();
		TestScene.Do("press BtnExit");
		TestScene.StepUntil(() => Shown("TitleUI") && !Shown("OptionFlow(Clone)"), 120);

		// A new start reads them from the saved file.
		AudioListener.volume = BgmPlayer.masterVol = 1f;
		GameManager.lang = Lang.EN;
		PlayerPrefs.Reload();
		TestScene.LoadMain(false);
		TestScene.Step(2);
		AssertSettings();
	}

	static void AssertSettings() {
		Assert.Equal(0.5f, AudioListener.volume);
		Assert.Equal(0.25f, BgmPlayer.masterVol);
		Assert.Equal(Lang.JP, GameManager.lang);
		Assert.Equal(0.36f, MMSettings.instance.touchSenseRate, 3);
	}

	// The language toggles are one pair: EN pressed with JP on gives EN only, pressed again it stays
	// on; the pause menu's texts are then in English.
	[Fact]
	public void LanguageTogglesAreOnePair() {
		ToStage1();
		TestScene.Do("press BtnPause\nframes 30\npress BtnSettings\nframes 2\npress TglJp\nframes 2");
		Assert.Equal(Lang.JP, GameManager.lang);
		TestScene.Do("press TglEn\nframes 2\npress TglEn\nframes 2");
		Assert.True(!Find("TglJp").GetComponent<Toggle>().isOn && Find("TglEn").GetComponent<Toggle>().isOn);
		TestScene.Do("press BtnExit\nframes 2\npress Btn_retry\nframes 2");
		Assert.Equal(Lang.EN, GameManager.lang);
		Assert.Equal("Restart the game\nAre you sure?", Text("Confirm/text"));
	}

	// Quitting destroys the scene before saving: the HUD's EXP toggle, saved in its OnDestroy, is in
	// the saved file that the next start reads.
	[Fact]
	public void QuitSavesWhatTheSceneSavesOnDestroy() {
		ToStage1();
		string key = (string)SceneKit.Get(UnityEngine.Object.FindObjectOfType<UICurExp>(), "key");
		TestScene.Do("press BtnExp");
		Program.Quit();
		PlayerPrefs.Reload();
		Assert.True(GdUtil.GetPrefBool(key));
	}

	// The pause menu: Continue resumes, Settings opens over it and comes back; Retry, No (the
	// question's Yes goes with it), Title, Yes goes to the title (the confirm's Yes listeners no
	// longer stack to a retry). The HUD's EXP toggle is remembered through the reload.
	[Fact]
	public void PauseResumesOpensSettingsAndItsTitleReachesTheTitle() {
		ToStage1();
		TestScene.Do("press BtnExp\npress BtnPause\nframes 30");
		Assert.Equal(0f, Time.timeScale);
		TestScene.Do("press BtnSettings\nframes 2");
		Assert.True(Shown("SettingsFlow(Clone)") && !Shown("UIPause(Clone)"));
		TestScene.Do("press BtnExit\nframes 2");
		Assert.True(!Shown("SettingsFlow(Clone)") && Shown("UIPause(Clone)"));
		TestScene.Do("press Btn_continue\nframes 2");
		Assert.True(Time.timeScale == 1f && Shown("BtnPause") && !Shown("UIPause(Clone)"));

		TestScene.Do("press BtnPause\nframes 30\npress Btn_retry\nframes 30\npress Btn_no\nframes 30");
		Assert.False(TestScene.Pressable("Btn_yes"));
		TestScene.Do("press Btn_title\nframes 30\npress Btn_yes");
		TestScene.StepUntil(() => Shown("TitleUI"), 300);
		Assert.Equal(1f, Time.timeScale);
		TestScene.ToStage();
		Assert.True(Shown("UICurExp/Nums"));
	}

	// The upgrade between zones: the points go on Shot, whose level 2 draws three new skills; the one
	// picked takes effect, Exit comes only with the last point and play goes on in zone 2.
	[Fact]
	public void UpgradeBetweenZonesSpendsThePointsAndGivesANewSkill() {
		ToStage1();
		GameManager.playerMuteki = true;
		GameManager.missileHolder.AddLv(2);
		TestScene.StepUntil(() => Shown("BtnShot") && Button("BtnShot").interactable, 3000);
		Assert.False(TestScene.Pressable("BtnUpgExit"));
		TestScene.Do("press BtnShot\nframes 30\npress BtnShot");
		TestScene.StepUntil(() => Shown("SkillRoot"), 120);
		TestScene.Do("frames 60\npress Skill1\npress BtnOk");
		PlayerSkillElement picked = ((PlayerSkillElement[])SceneKit.Get(UIPlayerGetSkill.instance, "lotSkills"))[1];
		TestScene.StepUntil(() => TestScene.Pressable("BtnUpgExit"), 300);
		TestScene.Do("press BtnUpgExit");
		TestScene.StepUntil(() => StageManager.instance.zoneNo == 2, 300);

		PlayerSkill s = PlayerSkill.instance;
		Assert.Equal(2, s.shotSpeedLv);
		Assert.Equal(0, s.skillPoint);
		var inPlay = new Dictionary<string, bool> { ["Double"] = s.canDoubleShot, ["Penetrate"] = s.canPassThroughShot,
			["JunkAttack"] = s.canJunkAttack, ["Boost"] = s.canBoost, ["Rapier"] = s.canRapier, ["ComboMania"] = s.canEasyCombo };
		foreach (var e in inPlay) Assert.Equal(e.Key == picked.spriteName, e.Value);
		Assert.True(Shown("BtnPause") && MMInput.enableControlPlayer);
	}

	// A run that meets every goal of tier 1: at game over they are judged and saved, the Unlock
	// prompt leads to the achievements panel, whose checks play and whose Get buttons show the new
	// skills; Retry starts a new run at stage 1 whose draw holds the tier's skills.
	[Fact]
	public void GameOverSavesTheAchievementsAndTheNextRunDrawsTheUnlockedSkills() {
		ToStage1();
		PlayerSkill.instance.AddLv(PlayerSkill.SkillType.Shot, 7);
		PlayerSkill.instance.AddLv(PlayerSkill.SkillType.Backup, 7);
		PlayerSkill.instance.AddLv(PlayerSkill.SkillType.Shield, 4);
		PlayerProgressManager.AddKills(200);
		PlayerProgressManager.SetMaxCombo(50);
		for (int i = 0; i < 6; i++) PlayerProgressManager.AddCntShieldBreak();
		ToGameOver();
		foreach (string key in new[] { "ach_shot1_shotlv", "ach_shot1_kill", "ach_backup1_backuplv", "ach_backup1_combo", "ach_shield1_shieldlv", "ach_shield1_shieldbreak" })
			Assert.True(GdUtil.GetPrefBool(key), key);
		Assert.True(Shown("Unlock") && !Shown("Btn_retry"));

		TestScene.Do("press BtnAchievement");
		TestScene.StepUntil(() => Shown("Sield/Btn_get"), 900);
		var names = new List<string>();
		for (int i = 0; i < 3; i++) {
			TestScene.Do("frames 60\npress Btn_get");
			TestScene.StepUntil(() => Shown("NewSkillUI(Clone)"), 120);
			TestScene.Do("frames 60");
			names.Add(Text("Text_Skill_Name"));
			TestScene.Do("press NewSkillUI(Clone)/Btn_exit");
		}
		Assert.Equal(new[] { "Railgun", "Napalm", "Extra Life" }, names);
		// The panel starts over on the goals of tier 2.
		TestScene.StepUntil(() => Shown("EXIT/Btn_exit"), 900);
		GameObject panel = (GameObject)SceneKit.Get(UnityEngine.Object.FindObjectOfType<AchievementFlow>(), "goUi");
		Assert.Equal("Reach Shot LV 10", panel.transform.Find("Shot/check_01/Text").GetComponent<Text>().text);
		TestScene.Do("press EXIT/Btn_exit");
		TestScene.StepUntil(() => Shown("Btn_retry"), 300);
		TestScene.Do("press Btn_retry");
		TestScene.StepUntil(() => UnityEngine.Object.FindObjectOfType<GameOverFlow>() == null, 120);
		TestScene.StepUntil(() => StageManager.instance.zoneNo == 1, 600);
		Assert.True(!Shown("TitleUI") && MMInput.enableControlPlayer);
		Assert.Equal(1, StageManager.instance.stageNo);
		Assert.Contains(Pool("listShotSkill"), x => x is PlayerSkillLaserShot);
		Assert.Contains(Pool("listBackupSkill"), x => x is PlayerSkillNapalm);
		Assert.Contains(Pool("listShieldSkill"), x => x is PlayerSkillExtraLife);
	}

	// After the last stage: the all-clear text with Retry hidden. The score pages turn with the
	// arrows, the third one is the upgrade screen to look at; Title goes back to the title.
	[Fact]
	public void AllClearResultsTurnTheirPagesAndTitleGoesBack() {
		ToStage1();
		SceneKit.Set(StageManager.instance, "_allStageCleared", true);
		ToGameOver();
		Assert.True(Shown("AllClear_text") && !Shown("GameOver/text") && !Shown("Btn_retry") && Shown("Btn_title"));
		Assert.Equal(": 1-1", Text("Zone/value"));
		TestScene.Do("press arrowR\nframes 30");
		Assert.True(Shown("Score02") && !Shown("Score01"));
		TestScene.Do("press arrowR");
		TestScene.StepUntil(() => Playing("UpgRoot", "Exit_In"), 300);
		Assert.False(Button("BtnShot").interactable);
		TestScene.Do("press BtnUpgExit");
		TestScene.StepUntil(() => Shown("arrowL"), 300);
		Assert.True(Shown("Score02"));
		TestScene.Do("frames 60\npress Btn_title");
		TestScene.StepUntil(() => Shown("TitleUI"), 300);
	}

	// Stage 1 zone 1 of a run with fresh saved data and the tutorial seen.
	static void ToStage1() {
		TestScene.LoadMain(true);
		PlayerPrefs.SetInt("played_tutorial", 1);
		TestScene.ToStage();
	}

	// The ship sits still until stage 1's obstacles break it; then the results come in.
	static void ToGameOver() {
		TestScene.StepUntil(() => UnityEngine.Object.FindObjectOfType<GameOverFlow>() != null, 6000);
		TestScene.StepUntil(() => Shown("arrow"), 300);
	}

	// An active object by its name or the end of its path.
	static GameObject Find(string path) {
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (ScreenText.Named(t, path)) return t.gameObject;
		return null;
	}
	static bool Shown(string path) { return Find(path) != null; }
	static bool Playing(string path, string state) {
		GameObject go = Find(path);
		return go != null && TestScene.Playing(go.GetComponent<Animator>(), state);
	}
	static Button Button(string path) { return Find(path).GetComponent<Button>(); }
	static string Text(string path) { return Find(path).GetComponent<Text>().text; }
	static List<PlayerSkillElement> Pool(string list) { return (List<PlayerSkillElement>)SceneKit.Get(PlayerSkill.instance, list); }
}
