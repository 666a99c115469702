using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The results after a run: GameOverFlow's panel (put under UICommonRoot) with its two score pages,
/// the unlock prompt and the buttons, the ship's picture, and the achievements panel that it opens.
/// </summary>
public static class UiSceneGameOver {
	public static GameObject Build() {
		// The panel's animation events: 0 game over, 1 score, 2 achievement button, 3 buttons enter.
		GameObject ui = UiPrefab("GameOverUI", typeof(GameOverAnimEvent));
		RuntimeAnimatorController c = Controller("GameOver", "GameOver_In:2", "GameOver_Ach_Idle*", "GameOver_Out:0.5", "GameOver_In_02:0.5");
		for (int i = 0; i < 4; i++) c.AddEvent("GameOver_In", 0.5f * i, "Event", i);
		Anim(ui, c);
		// The titles and the prompt carry their words as placeholder text.
		GameObject title = Ui("GameOver", ui);
		Ui("text", title, typeof(Text)).GetComponent<Text>().text = "GAME OVER";
		GameObject clear = Ui("AllClear_text", title, typeof(Text));
		clear.GetComponent<Text>().text = "ALL CLEAR";
		clear.SetActive(false);

		GameObject score = Ui("Score", ui), arrow = Ui("arrow", score);
		Anim(arrow, Controller("Arrow", "Arrow_In:0.3"));
		arrow.SetActive(false);
		Ui("arrowL", arrow, typeof(Button));
		Ui("arrowR", arrow, typeof(Button));
		GameObject indicator = Ui("Indicator", score), scores = Ui("Scores", score);
		Ui("IndicatorL", indicator, typeof(Image));
		Ui("IndicatorR", indicator, typeof(Image));
		Page(Ui("Score01", scores), "Zone", "Kills", "MaxCombo", "Exp");
		GameObject page2 = Page(Ui("Score02", scores), "ShotLv", "BackupLv", "SieldLv", "SieldBreak");
		page2.SetActive(false);
		Ui("Unlock", ui, typeof(Text)).GetComponent<Text>().text = "UNLOCK";
		GameObject btn = Ui("Btn", ui);
		Ui("Btn_retry", btn, typeof(Button));
		Ui("Btn_title", btn, typeof(Button));
		Ui("BtnAchievement", ui, typeof(Button));

		// The ship's picture, placed from the camera.
		GameObject player = Prefab("GameOverPlayer");
		Anim(player, Controller("GameOverPlayer", "GameOver_Player_In:0.5", "GameOver_Player_Out:0.5"));
		GameObject flow = Prefab("GameOverFlow");
		Set(flow.AddComponent<GameOverFlow>(), "pfbUi", ui, "pfbPlayer", player, "pfbAchievementFlow", UiSceneAchievement.Build(),
			"sprIndicatorOn", Sprite("indicator_on"), "sprIndicatorOff", Sprite("indicator_off"),
			"seChangeScorePage", Clip("se_score_page"), "sePressButton", Clip("se_gameover_btn"), "seGameOver", Clip("se_gameover"),
			"seScore", Clip("se_score"), "seAchieveBtn", Clip("se_achieve_btn"), "seUnlocked", Clip("se_unlocked"), "seEnterBtn", Clip("se_enter_btn"));
		return flow;
	}

	// A score page: a value Text under each named row.
	static GameObject Page(GameObject page, params string[] rows) {
		foreach (string row in rows) Ui("value", Ui(row, page), typeof(Text));
		return page;
	}
}
