using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds a small scene of the game's classes in the engine stand-in and steps it, as the start does.
/// </summary>
static class TestScene {
	static TestScene() {
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".prefs");
		MainScene.Layers();
		// An exception in the game's code fails the test, as it would stop the job.
		Application.logMessageReceived += (message, stack, type) => {
			if (type == LogType.Exception || type == LogType.Error) error = error ?? message + "\n" + stack;
		};
	}
	static string error;

	static void Check() {
		string e = error;
		error = null;
		if (e != null) throw new Xunit.Sdk.XunitException(e);
	}

	// A new scene: every object of the last one is destroyed, and the scene is built by build.
	public static void Load(Action build) { Load("Test", build); }
	static void Load(string name, Action build) {
		Time.timeScale = 1f;
		SceneManager.RegisterScene(name, build);
		error = null;
		SceneManager.LoadScene(name);
		Check();
	}

	// Whether the Animator plays that state on its base layer.
	public static bool Playing(Animator a, string state) {
		return a.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer." + state);
	}

	// Frames go through the start, which gives the input device's state to each.
	public static void Step(int frames = 1) {
		for (int i = 0; i < frames; i++) { Program.Frames(1); Check(); }
	}

	// Steps until done() holds; fails after max frames.
	public static int StepUntil(Func<bool> done, int max = 600) {
		for (int i = 1; i <= max; i++) {
			Program.Frames(1);
			Check();
			if (done()) return i;
		}
		throw new Xunit.Sdk.XunitException("not done after " + max + " frames");
	}

	#region The main scene, as the start builds it
	// A start of the app: statics as a new process has them, saved data kept or, for a first run, none.
	public static void LoadMain(bool firstRun) {
		if (firstRun) {
			File.Delete(PlayerPrefs.path);
			PlayerPrefs.Reload();
		}
		foreach (string flag in new[] { "retry", "gotoTitle" })
			typeof(MainFlow).GetField(flag, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		StageManager.dbgStageNo = 0;
		Load(MainScene.name, MainScene.Build);
	}

	// Runs the start's commands, one a line.
	public static void Do(string commands) {
		foreach (string line in commands.Split('\n')) {
			string l = line.Trim();
			if (l != "") Program.Run(l.Split(' '));
			Check();
		}
	}

	// From the title: Start → (the tutorial, when it shows) → stage 1 zone 1.
	public static bool ToStage() {
		bool tutorial = false;
		Do("frames 60\npress BtnStart");
		StepUntil(() => UnityEngine.Object.FindObjectOfType<TutorialFlow>() != null || StageManager.instance.zoneNo == 1, 900);
		if (UnityEngine.Object.FindObjectOfType<TutorialFlow>() != null) {
			tutorial = true;
			Do("touch 360 900");
			for (int i = 0; i < 10; i++) Do("move 420 880\nframes 15\nmove 300 860\nframes 15");
			Do("lift\nframes 60\ntouch 360 900");
			for (int i = 0; i < 5; i++) Do("tap\nframes 20");
			Do("lift");
		}
		StepUntil(() => StageManager.instance.zoneNo == 1, 900);
		return tutorial;
	}

	public static bool Pressable(string name) { return Program.Pressable(name) != null; }

	// Plays until done(): the ship follows the lowest enemy and shoots; the upgrade screen between
	// zones is answered (points on Shot, the first new skill, Exit).
	public static int PlayUntil(Func<bool> done, int max) {
		for (int f = 0; f < max; f += 12) {
			if (done()) return f;
			foreach (string b in new[] { "BtnUpgExit", "BtnOk", "Skill0", "BtnShot" })
				if (Pressable(b)) { Do("press " + b); break; }
			Transform target = null;
			foreach (EnemyBody e in UnityEngine.Object.FindObjectsOfType<EnemyBody>())
				if (target == null || e.transform.position.y < target.position.y) target = e.transform;
			Player ship = GameManager.player;
			if (ship == null) { Step(12); continue; }
			float dx = target == null ? -ship.transform.position.x : target.position.x - ship.transform.position.x;
			Do("touch 360 400\nmove " + (360 + Mathf.Clamp(dx, -2f, 2f) * 80f).ToString(System.Globalization.CultureInfo.InvariantCulture) + " 400\ntap\nframes 8\nlift");
		}
		throw new Xunit.Sdk.XunitException("not done after " + max + " frames");
	}
	#endregion
}
