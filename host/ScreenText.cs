using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The renderer's stand-in: writes what a player would see, as text. Each line begins with the frame.
/// Screen changes (a UI root, or an object that an Animator state turns on or off, shown or hidden; an
/// Animator state played on the UI), each text that a Text shows, each value of a slider or toggle
/// that the player sets, a scene load, and once a second a status line (in a test scene, the line of
/// its result, when it changes).
/// </summary>
public static class ScreenText {
	static TextWriter output;
	static readonly Dictionary<Transform, bool> shown = new Dictionary<Transform, bool>();
	static readonly Dictionary<int, string> texts = new Dictionary<int, string>();

	public static void Begin(TextWriter writer) {
		output = writer;
		SceneManager.sceneLoaded += (scene, mode) => {
			shown.Clear();
			texts.Clear();
			lastTest = null;
			Write("scene " + scene.name + " loaded");
		};
		Animator.statePlayed += (animator, state) => {
			if (animator.GetComponentInParent<Canvas>() != null) Write("anim " + PathOf(animator.transform) + ": " + state);
		};
		Animator.activeSet += go => Show(go.transform);
	}

	public static void Write(string line) {
		if (output != null) output.WriteLine("[" + Time.frameCount.ToString("D5") + "] " + line);
	}

	public static string PathOf(Transform t) {
		return t.parent == null ? t.gameObject.name : PathOf(t.parent) + "/" + t.gameObject.name;
	}

	// Whether t is named so, by its name or the end of its path.
	public static bool Named(Transform t, string name) {
		return t.gameObject.name == name || PathOf(t).EndsWith("/" + name);
	}

	// Called after each frame.
	public static void Frame() {
		if (output == null) return;
		// UI roots: the canvases and their children.
		foreach (Canvas canvas in Object.FindObjectsOfType<Canvas>(true)) {
			Show(canvas.transform);
			foreach (Transform child in canvas.transform) Show(child);
		}
		// A UI root destroyed while shown is hidden.
		foreach (Transform gone in new List<Transform>(shown.Keys)) {
			if (gone != null) continue;
			if (shown[gone]) Write("hide " + gone.gameObject.name);
			shown.Remove(gone);
		}
		foreach (Text text in Object.FindObjectsOfType<Text>()) {
			int id = text.GetInstanceID();
			if (texts.TryGetValue(id, out string last) && last == text.text) continue;
			texts[id] = text.text;
			if (!string.IsNullOrEmpty(text.text)) Write("text " + PathOf(text.transform) + ": " + text.text.Replace("\n", " / "));
		}
		// The sliders and toggles that the player sets: their value, as the knob or the check shows it.
		foreach (Selectable s in Object.FindObjectsOfType<Selectable>()) {
			string v = !s.interactable ? null : s is Slider sl ? sl.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) : s is Toggle tg ? (tg.isOn ? "on" : "off") : null;
			int id = s.GetInstanceID();
			if (v == null || texts.TryGetValue(id, out string last) && last == v) continue;
			texts[id] = v;
			Write("value " + PathOf(s.transform) + ": " + v);
		}
		if (TestScenes.status.TryGetValue(SceneManager.GetActiveScene().name, out System.Func<string> test)) {
			// A test scene: its result's line, every 10 frames when it changed.
			if (Time.frameCount % 10 == 0) {
				string line = "status " + test();
				if (line != lastTest) Write(lastTest = line);
			}
		} else if (Time.frameCount % 60 == 0) Write(Status());
	}
	static string lastTest;

	static void Show(Transform t) {
		bool now = t.gameObject.activeInHierarchy;
		if (shown.TryGetValue(t, out bool was) && was == now) return;
		if (was || now) Write((now ? "show " : "hide ") + PathOf(t));
		shown[t] = now;
	}

	// Stage and zone, the player's position, HP, level, skill points, EXP and combo, the enemies alive.
	public static string Status() {
		string s = "status stage " + StageManager.instance.stageNo + "-" + StageManager.instance.zoneNo;
		if (GameManager.player != null && GameManager.player.gameObject.activeInHierarchy) {
			PlayerMissileHolder h = GameManager.missileHolder;
			Vector3 p = GameManager.player.transform.position;
			s += string.Format(System.Globalization.CultureInfo.InvariantCulture, " | ship ({0:0.00}, {1:0.00}) HP {2}/{3} Lv {4}{8} EXP {5}/{6} combo {7}",
				p.x, p.y, h.curHp, h.maxHp, h.curLv, SceneKit.Get(h, "curExp"), h.maxExp, h.curCombo, SkillPoints());
		} else s += " | no ship";
		return s + " | enemies " + EnemyManager.enemyNum;
	}

	// The skill points that the HUD shows.
	static string SkillPoints() {
		UIPlayerLv lv = Object.FindObjectOfType<UIPlayerLv>(true);
		return lv == null ? "" : " SP " + ((NumController)SceneKit.Get(lv, "numSkillPt")).num;
	}
}
