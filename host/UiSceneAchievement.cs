using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The achievements panel (AchievementFlow): a row of goals for each of Shot, Backup and Shield
/// with their checks, the reward icon and the Get button, the exit, and the new skill's view.
/// </summary>
public static class UiSceneAchievement {
	public static GameObject Build() {
		GameObject ui = UiPrefab("AchievementUI");
		Anim(ui, Controller("Achievement", "Achievement_Root_In:0.5", "Achievement_Root_Out:0.5"));
		RuntimeAnimatorController get = Controller("AchievementGet", "Achievement_Get_In:0.3", "Achievement_Get_Idle*");
		foreach (string type in new[] { "Shot", "Backup", "Sield" }) {
			GameObject row = Ui(type, ui);
			for (int i = 1; i <= 3; i++) Ui("Text", Ui("check_0" + i, row), typeof(Text));
			Ui("SkillIcon", row, typeof(Image));
			Ui("Reward", row);
			Anim(Ui("Btn_get", row, typeof(Button)), get);
		}
		GameObject exit = Ui("EXIT", ui);
		Anim(exit, Controller("AchievementExit", "Achievement_Exit_In:0.3", "Achievement_Exit_Out:0.3"));
		Ui("Btn_exit", exit, typeof(Button));
		exit.SetActive(false);

		GameObject skill = UiPrefab("NewSkillUI");
		Anim(skill, Controller("NewSkill", "NewSkill_In:0.5", "NewSkill_Out:0.5"));
		Ui("SkillIcon", skill, typeof(Image));
		Ui("Text_Skill_Name", skill, typeof(Text));
		Ui("Text_Skill_Explane", skill, typeof(Text));
		Ui("Btn_exit", skill, typeof(Button));
		// A check plays when it is turned on; one met on an earlier run sits in its idle state.
		GameObject check = UiPrefab("Check");
		Anim(check, Controller("Check", "Achievement_Check:0.3", "Achievement_Checl_Idle*"));

		GameObject flow = Prefab("AchievementFlow");
		Set(flow.AddComponent<AchievementFlow>(), "pfbUi", ui, "pfbUiNewSkill", skill, "pfbCheck", check,
			"seOpen", Clip("se_ach_open"), "seClose", Clip("se_ach_close"), "seCheck", Clip("se_ach_check"),
			"seBtnGetEnter", Clip("se_ach_get_in"), "sePressBtn", Clip("se_ach_btn"), "seEnterExit", Clip("se_ach_exit_in"),
			"seCheer", Clip("se_cheer"), "seFanfare", Clip("se_fanfare"));
		return flow;
	}
}
