/*
 * Builds the upgrade screen's two UI trees under parent and hands their parts to the upgrade
 * components. Build first registers the skill icons, then makes UIPlayerUpgrade's hidden parts,
 * gauge prefabs and buttons and sets them on UIPlayerUpgrade, then makes UIPlayerGetSkill's three
 * skill panels and sets their arrays on UIPlayerGetSkill. The Button and Text helpers create a
 * named child with that component and return the component, so a field can take it directly.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The upgrade screen between zones, under the upper HUD: UIPlayerUpgrade with its gauges and
/// UIPlayerGetSkill with its three skill panels, and the skill icons that they load by name.
/// </summary>
public static class UiSceneUpgrade {
	// Every spriteName of src/PlayerSkill*.cs.
	static readonly string[] skillSprites = { "Double", "Penetrate", "JunkAttack", "Boost", "Rapier", "ComboMania", "ArcMine", "RailGun",
		"Bumper", "CounterBomb", "MissilePayback", "DoubleSield", "Electromagnet", "ExtraLife", "FloatingBurner", "GiantPeas",
		"MissileCurtain", "Napalm", "PaleSkin", "SuckExp", "SuckRecharge", "ShockWave", "ComboGuard", "SieldRecharger" };

	public static void Build(GameObject parent) {
		// Each name becomes a Sprite, cast to Object for the array, and all of them are registered
		// together under one resource path.
		Resources.Register("Textures/UI/UI_Skill", System.Array.ConvertAll(skillSprites, n => (Object)Sprite(n)));

		// UIPlayerUpgrade: its parts are hidden until it opens; SP_reduce is shorter than the 0.5 s before UPG_Switch_Out.
		// The exit's button comes with Exit_In and goes with the screen.
		GameObject upg = Ui("UIPlayerUpgrade", parent);
		GameObject upgBase = Ui("UpgBase", upg), root = Ui("UpgRoot", upg), exit = Ui("UpgExit", root);
		foreach (GameObject go in new[] { upgBase, root, exit }) go.SetActive(false);
		// The path is relative to root, this Animator's object: UpgExit is root's child, and
		// BtnUpgExit is made under it further down.
		Anim(root, Controller("Upgrade", "UPG_In:0.5", "UPG_Out:0.5", "Exit_In:0.3", "SP_reduce:0.3", "SP_full:0.3", "UPG_Switch_Out:0.3", "UPG_Switch_In:0.3")
			.AddActive("UPG_In", "UpgExit/BtnUpgExit", false).AddActive("Exit_In", "UpgExit/BtnUpgExit", true).AddActive("UPG_Out", "UpgExit/BtnUpgExit", false));
		GameObject getNormal = UiPrefab("GaugeGetNormal");
		Anim(getNormal, Controller("GaugeGetNormal", "UPG_GetNormal:0.3"));
		GameObject getSkill = UiPrefab("GaugeGetSkill");
		Anim(getSkill, Controller("GaugeGetSkill", "UPG_SkillGetBefore:0.5*", "UPG_Skill_Get:0.5"));
		// The finisher only watches UPG_Skill_Get, so the UPG_SkillGetBefore state that leads into
		// it never raises eventOnFinish.
		Set(getSkill.AddComponent<GdOneShotAnimFinisher>(), "stateName", "UPG_Skill_Get");
		// The buttons are made before Set so their Text children can be made and passed as
		// txtShot, txtBackup and txtShield.
		Button shot = Button("BtnShot", root), backup = Button("BtnBackup", root), shield = Button("BtnShield", root);
		Set(upg.AddComponent<UIPlayerUpgrade>(), "upgBase", upgBase, "upgRoot", root, "upgExit", exit, "upgSkill", Ui("UpgSkill", root),
			"pfbGaugeUnit", UiPrefab("GaugeUnit", typeof(Image)), "pfbGaugeSkill", UiPrefab("GaugeSkill", typeof(Image)),
			"pfbGaugeGetNormal", getNormal, "pfbGaugeGetSkill", getSkill,
			"btnUpgExit", Button("BtnUpgExit", exit), "btnUpgShot", shot, "btnUpgBackup", backup,
			"btnUpgShield", shield, "animUpg", root.GetComponent<Animator>(),
			"numCtrlSkillpt", UiScene.Num("SkillPt", root, 99), "txtShot", Text("Text", shot.gameObject), "txtBackup", Text("Text", backup.gameObject),
			"txtShield", Text("Text", shield.gameObject), "imgGear1", Ui("Gear", root, typeof(Image)).GetComponent<Image>(),
			"seAppearUpg", Clip("se_upg_in"), "seDisappearUpg", Clip("se_upg_out"), "seGaugeOn", Clip("se_gauge_on"),
			"seAppearExit", Clip("se_exit_in"), "seAppearSkill", Clip("se_skill_in"), "seDisappearSkill", Clip("se_skill_out"),
			"seGetSkill", Clip("se_get_skill"));

		// UIPlayerGetSkill: three panels (image, button, animator), the texts and OK.
		GameObject get = Ui("UIPlayerGetSkill", parent), skillRoot = Ui("SkillRoot", get);
		skillRoot.SetActive(false);
		Anim(skillRoot, Controller("GetSkill", "Skill_In:0.5", "Skill_Out:0.5"));
		// All three panels share this controller, but each gets its own Animator, so each panel's
		// selected state plays on its own.
		RuntimeAnimatorController panel = Controller("SkillPanel", "SkillIconNotSelect:0.3", "SkillIconSelect:0.3");
		Image[] images = new Image[3];
		Animator[] anims = new Animator[3];
		Button[] buttons = new Button[3];
		// The panels are Skill0 to Skill2, and index i is the same panel in images, anims and
		// buttons.
		for (int i = 0; i < 3; i++) {
			GameObject go = Ui("Skill" + i, skillRoot, typeof(Image), typeof(Button));
			images[i] = go.GetComponent<Image>();
			anims[i] = Anim(go, panel);
			buttons[i] = go.GetComponent<Button>();
		}
		Set(get.AddComponent<UIPlayerGetSkill>(), "root", skillRoot, "anim", skillRoot.GetComponent<Animator>(), "imgPanles", images,
			"animPanel", anims, "btnSkill", buttons, "txtHead", Text("TxtHead", skillRoot), "txtName", Text("TxtName", skillRoot),
			"txtDesc", Text("TxtDesc", skillRoot), "btnOk", Button("BtnOk", skillRoot), "seSelect", Clip("se_select"));
	}

	/// <summary>
	/// Returns the new Button component rather than its object, so callers that need the object use
	/// its gameObject.
	/// </summary>
	static Button Button(string name, GameObject parent) { return Ui(name, parent, typeof(Button)).GetComponent<Button>(); }

	static Text Text(string name, GameObject parent) { return Ui(name, parent, typeof(Text)).GetComponent<Text>(); }
}
