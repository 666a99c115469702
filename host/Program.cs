using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. It loads the main scene, steps the frames and plays the input
/// device and the EventSystem from commands, one a line, read from standard input or from a file.
/// </summary>
public static class Program {
	// The finger that moves the ship (id 0) and the second finger that shoots (id 1).
	static Touch? moveFinger, shotFinger;

	public static int Main(string[] args) {
		// --scene NAME starts in that scene (a test scene) instead of the main scene.
		int a = args.Length > 1 && args[0] == "--scene" ? 2 : 0;
		TextReader input = args.Length > a ? File.OpenText(args[a]) : Console.In;
		ScreenText.Begin(Console.Out);
		SceneManager.RegisterScene(MainScene.name, MainScene.Build);
		TestScenes.Register();
		SceneManager.LoadScene(a > 0 ? args[1] : MainScene.name);
		string line;
		while ((line = input.ReadLine()) != null) {
			line = line.Trim();
			if (line == "" || line.StartsWith("#")) continue;
			if (!Run(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))) break;
		}
		Quit();
		return 0;
	}

	// As the app quits: the scene's objects are destroyed (their OnDestroy saves too), then the saved data is written.
	public static void Quit() {
		EngineLoop.Quit();
		PlayerPrefs.Save();
	}

	// Carries out one command; false to quit.
	public static bool Run(string[] cmd) {
		switch (cmd[0]) {
			case "frames": Frames(int.Parse(cmd[1])); break;
			case "touch": moveFinger = Finger(0, cmd, TouchPhase.Began); Frames(1); break;
			case "move": moveFinger = Finger(0, cmd, TouchPhase.Moved); Frames(1); break;
			case "lift":
				if (moveFinger.HasValue) moveFinger = new Touch(0, moveFinger.Value.position, TouchPhase.Ended);
				Frames(1);
				break;
			case "tap":
				Vector2 at = moveFinger.HasValue ? moveFinger.Value.position + new Vector2(100f, 0f) : new Vector2(Screen.width / 2, Screen.height / 3);
				shotFinger = new Touch(1, at, TouchPhase.Began);
				Frames(1);
				shotFinger = new Touch(1, at, TouchPhase.Ended);
				Frames(1);
				break;
			case "press": Press(string.Join(" ", cmd, 1, cmd.Length - 1)); Frames(1); break;
			case "slide": Slide(cmd[1], float.Parse(cmd[2], CultureInfo.InvariantCulture)); Frames(1); break;
			case "key":
				// A key down for one frame, or held for N frames.
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), cmd[1], true);
				Input.SetKey(key, true);
				Frames(cmd.Length > 2 ? int.Parse(cmd[2]) : 1);
				Input.SetKey(key, false);
				break;
			case "scene": SceneManager.LoadScene(cmd[1]); break;
			case "quit": return false;
			default: ScreenText.Write("unknown command: " + string.Join(" ", cmd)); break;
		}
		return true;
	}

	static Touch Finger(int id, string[] cmd, TouchPhase phase) {
		return new Touch(id, new Vector2(float.Parse(cmd[1], CultureInfo.InvariantCulture), float.Parse(cmd[2], CultureInfo.InvariantCulture)), phase);
	}

	public static void Frames(int n) {
		for (int i = 0; i < n; i++) {
			List<Touch> touches = new List<Touch>();
			if (moveFinger.HasValue) touches.Add(moveFinger.Value);
			if (shotFinger.HasValue) touches.Add(shotFinger.Value);
			Input.SetTouches(touches.ToArray());
			EngineLoop.Step();
			ScreenText.Frame();
			moveFinger = Next(moveFinger);
			shotFinger = Next(shotFinger);
		}
	}

	// A finger's phase on the next frame: a began or moved finger stays still; an ended one is gone.
	static Touch? Next(Touch? t) {
		if (!t.HasValue || t.Value.phase == TouchPhase.Ended) return null;
		return new Touch(t.Value.fingerId, t.Value.position, TouchPhase.Stationary);
	}

	// A button or a toggle, named by its object's name or path, that is active and interactable; null when none.
	public static Selectable Pressable(string name) {
		foreach (Selectable b in UnityEngine.Object.FindObjectsOfType<Selectable>())
			if ((b is Button || b is Toggle) && ScreenText.Named(b.transform, name) && b.interactable && b.isActiveAndEnabled) return b;
		return null;
	}

	// Presses what Pressable finds, or else an active EventTrigger of that name.
	static void Press(string name) {
		Selectable b = Pressable(name);
		if (b != null) {
			ScreenText.Write("press " + ScreenText.PathOf(b.transform));
			EventSystem.Click(b.gameObject);
			return;
		}
		foreach (EventTrigger t in UnityEngine.Object.FindObjectsOfType<EventTrigger>()) {
			if (t.gameObject.name != name || !t.isActiveAndEnabled) continue;
			ScreenText.Write("press " + ScreenText.PathOf(t.transform));
			EventSystem.PointerDown(t.gameObject, RectTransformUtility.WorldToScreenPoint(Camera.main, t.transform.position));
			return;
		}
		ScreenText.Write("no active button " + name);
	}

	// Drags a slider, named by its object's name, that is active and interactable, to a value.
	static void Slide(string name, float value) {
		foreach (Slider s in UnityEngine.Object.FindObjectsOfType<Slider>()) {
			if (s.gameObject.name != name || !s.interactable || !s.isActiveAndEnabled) continue;
			s.value = value;
			ScreenText.Write("slide " + ScreenText.PathOf(s.transform) + " to " + s.value.ToString(CultureInfo.InvariantCulture));
			return;
		}
		ScreenText.Write("no active slider " + name);
	}
}
