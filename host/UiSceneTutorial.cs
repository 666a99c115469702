using UnityEngine;
using static SceneKit;

/// <summary>
/// The first-run tutorial: HowToPlay with its canvas of two pages and its Spine picture, and
/// MainFlow's tutorial prefab.
/// </summary>
public static class UiSceneTutorial {
	// Builds HowToPlay; returns the prefab with TutorialFlow.
	public static GameObject Build() {
		// The canvas's first Animator is on itself, the pages under it (hidden until shown).
		GameObject canvas = UiPrefab("CanvasTutorial", typeof(Canvas));
		Anim(canvas, Controller("Tutorial", "TutorialIn:0.5", "TutorialOut:0.5"));
		Ui("Tutorial01", canvas).SetActive(false);
		Ui("Tutorial02", canvas).SetActive(false);
		GameObject pict = Prefab("SpinePict", typeof(MeshRenderer), typeof(Spine.Unity.SkeletonAnimation));
		Anim(pict, Controller("TutorialPict", "TutorialPictIn:0.5", "TutorialPict02In:0.5", "TutorialPict01Out:0.5", "TutorialPict02Out:0.5"));
		Set(Obj("HowToPlay", null).AddComponent<HowToPlay>(), "pfbCanvasTutorial", canvas, "pfbSpinePict", pict,
			"seIn", Clip("se_tutorial_in"), "seOut", Clip("se_tutorial_out"));
		return Prefab("Tutorial", typeof(TutorialFlow));
	}
}
