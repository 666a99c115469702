/*
 * Checks the yes/no confirmation dialog by clicking its buttons between frame steps. Build
 * assembles the event system, sound player, UI root and a dialog prefab with yes and no buttons
 * and half-second in and out clips. It then adds the ConfirmFlow, counts its yes events and takes
 * the UI root's first child as the dialog.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The yes/no dialog: a GdCoroutine with nested waits for its animations, buttons and ended.
public class ConfirmFlowTests {
	ConfirmFlow flow;
	GameObject ui;
	int yes;

	void Build() {
		TestScene.Load(() => {
			new GameObject("EventSystem", typeof(EventSystem));
			new GameObject("SoundPlayer", typeof(AudioSource), typeof(SoundPlayer));
			new GameObject("UICommonRoot", typeof(RectTransform), typeof(UICommonRoot));
			GameObject pfb = SceneKit.Prefab("UIConfirm", typeof(RectTransform), typeof(Animator));
			SceneKit.Ui("Btn_yes", pfb, typeof(Button));
			SceneKit.Ui("Btn_no", pfb, typeof(Button));
			SceneKit.Ui("text", pfb, typeof(Text));
			pfb.GetComponent<Animator>().runtimeAnimatorController = SceneKit.Controller("Confirm", "Confirm_In:0.5", "Confirm_Out:0.5");
			GameObject go = new GameObject("Confirm");
			// Kept inactive while the prefab and clips are set, so the flow starts only at
			// SetActive(true), with them already in place.
			go.SetActive(false);
			flow = go.AddComponent<ConfirmFlow>();
			SceneKit.Set(flow, "pfbUiConfirm", pfb);
			foreach (string se in new[] { "seIn", "seOut", "seBtn" }) SceneKit.Set(flow, se, new AudioClip(se, 0.2f));
			go.SetActive(true);
		});
		flow.eventOnYes += () => yes++;
		ui = UICommonRoot.instance.transform.GetChild(0).gameObject;
	}

	[Fact]
	public void YesAfterTheInAnimationRaisesYesAndCloses() {
		Build();
		EventSystem.Click(ui.transform.Find("Btn_yes").gameObject);
		TestScene.Step(40);
		Assert.False(flow.ended);
		Assert.Equal(0, yes);	// pressed during the in animation: no listener yet

		EventSystem.Click(ui.transform.Find("Btn_yes").gameObject);
		Assert.Equal(1, yes);
		TestScene.Step(5);
		EventSystem.Click(ui.transform.Find("Btn_yes").gameObject);
		Assert.Equal(1, yes);	// pressed again during the out animation: no second yes
		TestScene.StepUntil(() => flow.ended, 60);
		// Unity's == is true for a destroyed object, so this checks that closing destroyed the
		// dialog.
		Assert.True(ui == null);
	}

	[Fact]
	public void NoClosesWithoutYes() {
		Build();
		// Waits out the in animation first, so the no press is taken and closes the dialog.
		TestScene.Step(40);
		EventSystem.Click(ui.transform.Find("Btn_no").gameObject);
		TestScene.StepUntil(() => flow.ended, 60);
		Assert.Equal(0, yes);
	}
}
