// Stand-in for the iTween plug-in's iTween: tweens added to a GameObject as components that step each frame.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	enum Kind { Move, Scale }

	// Runtime state only; Instantiate copies none of it.
	[NonSerialized] Kind kind;
	[NonSerialized] bool ready, running;
	[NonSerialized] Vector3 from, to;
	[NonSerialized] float duration, elapsed;
	[NonSerialized] Func<float, float> ease;

	// A Hashtable from key/value pairs: Hash("time", 1f, "easetype", "linear").
	public static Hashtable Hash(params object[] args) {
		if (args.Length % 2 != 0) {
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	// Moves the object's position to "position" (a Vector3) over "time" seconds.
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, (Vector3)args["position"], args); }

	// Scales the object's localScale to "scale" (a Vector3) over "time" seconds.
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, (Vector3)args["scale"], args); }

	static void Launch(GameObject target, Kind kind, Vector3 to, Hashtable args) {
		// iTween's defaults: one second, easeOutExpo.
		float duration = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		Func<float, float> ease = Ease(args.Contains("easetype") ? (string)args["easetype"] : "easeOutExpo");
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.to = to;
		t.duration = duration;
		t.ease = ease;
		t.ready = true;
	}

	// Progress 0..1 to eased progress.
	static Func<float, float> Ease(string name) {
		switch (name) {
		case "linear": return p => p;
		case "easeInCubic": return p => p * p * p;
		case "easeOutCubic": return p => (p - 1f) * (p - 1f) * (p - 1f) + 1f;
		case "easeOutExpo": return p => 1f - Mathf.Pow(2f, -10f * p);
		default: throw new ArgumentException("iTween: unknown easetype " + name);
		}
	}

	// The tween starts from the object's value at its first frame; a newer tween of the same kind replaces an older one.
	void Start() {
		if (!ready) { Destroy(this); return; }
		foreach (iTween other in GetComponents<iTween>()) {
			if (other == this || !other.running || other.kind != kind) continue;
			other.running = false;
			Destroy(other);
		}
		from = kind == Kind.Move ? transform.position : transform.localScale;
		running = true;
	}

	void Update() {
		if (!running) return;
		elapsed += Time.deltaTime;
		bool done = elapsed >= duration;
		Apply(done ? to : from + (to - from) * ease(elapsed / duration));
		if (done) {
			running = false;
			Destroy(this);
		}
	}

	void Apply(Vector3 v) {
		if (kind == Kind.Move) transform.position = v;
		else transform.localScale = v;
	}
}
