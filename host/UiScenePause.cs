using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The pause menu: PauseFlow's menu prefab (its own canvas, as it is made at the root) with the
/// confirm dialog, and the settings screen that it opens.
/// </summary>
public static class UiScenePause {
	public static void Build(PauseFlow pause) {
		// The first Animator is the dialog's (its default state the menu's entry); it runs in unscaled
		// time, as the pause stops game time.
		GameObject menu = UiPrefab("UIPause", typeof(Canvas)), root = Ui("PauseAnimRoot", menu);
		// The confirm dialog is away in the menu's entry, until Confirm_In shows it and Confirm_Out takes it away.
		Anim(root, Controller("Pause", "Pause_In:0.3", "Confirm_In:0.3", "Confirm_Out:0.3").AddActive("Pause_In", "Confirm", false)
			.AddActive("Confirm_In", "Confirm", true).AddActive("Confirm_Out", "Confirm", false)).updateMode = AnimatorUpdateMode.UnscaledTime;
		Ui("Btn_continue", root, typeof(Button));
		Ui("BtnSettings", root, typeof(Button));
		GameObject btn = Ui("Btn", root), confirm = Ui("Confirm", root);
		Ui("Btn_retry", btn, typeof(Button));
		Ui("Btn_title", btn, typeof(Button));
		Ui("Btn_yes", confirm, typeof(Button));
		Ui("Btn_no", confirm, typeof(Button));
		Ui("text", confirm, typeof(Text));
		Set(pause, "pfbUiPause", menu, "pfbSettingsFlow", UiSceneOption.Build<SettingsFlow>("SettingsFlow"),
			"seIn", Clip("se_pause_in"), "seOut", Clip("se_pause_out"), "seBtn", Clip("se_pause_btn"));
	}
}
