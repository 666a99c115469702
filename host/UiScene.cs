using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The main scene's UI: canvases, the title, the HUD roots and the UI singletons, the tutorial.
/// The canvases are Screen Space-Overlay: their world space is screen pixels, centred on the screen.
/// </summary>
public static class UiScene {
	// The digit sprites that every NumController shows.
	static Sprite[] digits;

	public static void Build(MainFlow flow) {
		digits = Sprites("num_", 10);
		GameObject canvas = CanvasRoot("GameCanvas", typeof(GameCanvas));
		GameObject upper = CanvasRoot("GameCanvasUpper", typeof(GameCanvasUpper));
		GameObject common = CanvasRoot("UICommonRoot", typeof(UICommonRoot));

		// The title: an Animator in children whose ToOut trigger leads to an out state that ends.
		GameObject title = Ui("TitleUI", canvas);
		title.SetActive(false);
		Anim(Ui("TitleAnim", title), Controller("Title", "Title_In:1", "Title_Out:0.5")).runtimeAnimatorController.AddTransition("Title_In", "Title_Out", "ToOut");

		// The game HUD.
		GameObject hud = Ui("GameUI", canvas);
		hud.SetActive(false);
		GameObject bonus = Ui("ComboBonus", hud);
		GameObject combo = Ui("Combo", hud);
		combo.SetActive(false);
		Anim(combo, Controller("Combo", "Combo:0.5", "Combo_disable:0.5"));
		GameObject lvUp = UiPrefab("LvUpPlate", typeof(Canvas), typeof(UIPlayerLevelUpPlate));
		Anim(Ui("Plate", lvUp), Controller("LvUp", "LevelUp:1"));
		NumController c1 = Num("Combo1", combo, 9), c10 = Num("Combo10", combo, 99), c100 = Num("Combo100", combo, 999), c1000 = Num("Combo1000", combo, 9999);
		Set(Ui("UIPlayerLv", hud).AddComponent<UIPlayerLv>(), "pfbLvUp", lvUp, "anmCombo", combo.GetComponent<Animator>(),
			"numLv", Num("Lv", hud, 99), "numSkillPt", Num("SkillPt", hud, 99), "numExpBonus", Num("ExpBonus", bonus, 999),
			"numCombo1", c1, "numCombo10", c10, "numCombo100", c100, "numCombo1000", c1000,
			"goNumCombo1", c1.gameObject, "goNumCombo10", c10.gameObject, "goNumCombo100", c100.gameObject, "goNumCombo1000", c1000.gameObject,
			"imgGauge", Ui("ExpGauge", hud, typeof(Image)).GetComponent<Image>(),
			"imgComboRate", Ui("ComboRate", bonus, typeof(Image)).GetComponent<Image>(), "seLvUp", Clip("se_lvup"));
		GameObject curExp = Ui("UICurExp", hud), nums = Ui("Nums", curExp);
		Set(curExp.AddComponent<UICurExp>(), "ctrl", Num("Exp", nums, 99999999), "goNums", nums,
			"btn", Ui("BtnExp", curExp, typeof(Button)).GetComponent<Button>(), "se", Clip("se_btn_exp"));
		GameObject route = Ui("RouteLine", hud);
		Anim(route, Controller("RouteLine", "Route_line:1"));
		Set(route.AddComponent<UIRouteLine>(), "anmLine", route.GetComponent<Animator>());
		GameObject bossLife = Ui("BossLife", hud, typeof(Slider));
		bossLife.SetActive(false);
		Set(Ui("UIBossLife", hud).AddComponent<UIBossLife>(), "sliderBossLife", bossLife.GetComponent<Slider>());
		Set(Obj("GameManager", null).AddComponent<GameManager>(), "uiComboBonus", bonus);

		// The controls overlay with the pause button, pressed down through its EventTrigger; the pause menu.
		GameObject ctrl = Ui("GameUICtrl", canvas);
		ctrl.SetActive(false);
		UiScenePause.Build(Set(Obj("PauseFlow", null).AddComponent<PauseFlow>(), "btnPause", Ui("BtnPause", ctrl, typeof(Button), typeof(EventTrigger)).GetComponent<Button>()));

		// The upper HUD (found by name by the end roll) with the upgrade screen.
		GameObject gameUpper = Ui("GameUIUpper", upper);
		UiSceneUpgrade.Build(gameUpper);
		Set(flow, "uiTitle", title, "btnStart", Ui("BtnStart", title, typeof(Button)).GetComponent<Button>(),
			"btnHowtoplay", Ui("BtnHowtoplay", title, typeof(Button)).GetComponent<Button>(),
			"pfbTutorial", UiSceneTutorial.Build(), "uiGame", hud, "uiGameUpper", gameUpper, "uiGameCtri", ctrl,
			"pfbOptionFlow", UiSceneOption.Build<OptionFlow>("OptionFlow"), "pfbGameOverFlow", UiSceneGameOver.Build());

		// Fades: the back one under the common UI, the front one over everything.
		Fader("UIFadeBack", common, typeof(UIFadeBack));
		GameObject border = Ui("UIBorder", common, typeof(UIBorder));
		Ui("BorderL", border).transform.localPosition = new Vector3(-Screen.width / 2, 0f, 0f);
		Ui("BorderR", border).transform.localPosition = new Vector3(Screen.width / 2, 0f, 0f);
		Fader("UIFadeFront", common, typeof(UIFadeFront));

		// The stage banner: world-space digits, destroying itself at the end of its animation.
		GameObject banner = Prefab("StageNo", typeof(UIPlayerLevelUpPlate));
		GameObject animRoot = Obj("StageNumAnimRoot", banner);
		Anim(animRoot, Controller("StageNo", "StageNum:2"));
		Obj("StageNum01", animRoot, typeof(SpriteRenderer));
		Obj("StageNum02", animRoot, typeof(SpriteRenderer));
		Obj("clear", animRoot, typeof(SpriteRenderer));
		Set(Obj("UIStageNoMgr", null).AddComponent<UIStageNoMgr>(), "pfbStageNo", banner, "sprNo", Sprites("stage_no_", 10));

		GameObject hole = Obj("UIHoleWipe", null);
		Set(hole.AddComponent<UIHoleWipe>(), "curtain", Obj("Curtain", hole));
		Obj("ExpManager", null, typeof(ExpManager));
		Obj("SkillTreeFlow", null, typeof(SkillTreeFlow));
		Obj("PlayerSkillTree", null, typeof(PlayerSkillTree));
		Obj("UIUnlockRoot", null, typeof(UIUnlockRoot));
	}

	// An overlay canvas at the screen's centre.
	static GameObject CanvasRoot(string name, System.Type type) {
		GameObject go = Ui(name, null, typeof(Canvas), type);
		go.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0f);
		return go;
	}

	// A fader: clear black at the start.
	static void Fader(string name, GameObject parent, System.Type type) {
		Ui(name, parent, typeof(Image), typeof(UIFader), type).GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
	}

	// A number of digit images, up to max: its own image for one digit, a child image for each rank.
	public static NumController Num(string name, GameObject parent, int max) {
		GameObject go = Ui(name, parent, typeof(Image));
		Image[] ranks = new Image[max.ToString().Length];
		for (int i = 0; i < ranks.Length; i++) ranks[i] = Ui("Digit" + i, go, typeof(Image)).GetComponent<Image>();
		return Set(go.AddComponent<NumController>(), "imageRankOnly1", go.GetComponent<Image>(), "imageRanks", ranks, "numberSprites", digits, "max", max);
	}
}
