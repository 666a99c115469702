using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stage-3 guillotine: a blade held up by its engines (EnemyGuillotineEngine children), sinking at
/// spd. Each engine lost tips the blade down on that side; with none left it falls.
/// </summary>
public class EnemyGuillotine : GdMonoBehaviour {
	/// <summary>
	/// Width the guillotine needs between the walls.
	/// </summary>
	public static float width { get { return 3f; } }

	[SerializeField] float spd = 2f;
	[SerializeField] float gravity = 20f;
	[SerializeField] float tiltDeg = 30f;
	[SerializeField] float tiltDegSpd = 120f;

	List<EnemyGuillotineEngine> engines;
	float angle;
	float aimAngle;

	void Start() {
		engines = new List<EnemyGuillotineEngine>(GetComponentsInChildren<EnemyGuillotineEngine>());
		foreach (var engine in engines) {
			engine.eventOnDestroyEngine += OnDestroyEngine;
		}
	}

	void OnDestroyEngine(EnemyGuillotineEngine engine) {
		// An engine reports its loss both when hit and when its body dies; the first report counts.
		if (!engines.Remove(engine)) {
			return;
		}
		aimAngle += (engine.side == EnemyGuillotineEngine.Side.L) ? tiltDeg : -tiltDeg;
	}

	void Update() {
		if (engines.Count == 0) {
			spd += gravity * Time.deltaTime;
		}
		transform.Translate(Vector2.down * spd * Time.deltaTime, Space.World);

		float step = tiltDegSpd * Time.deltaTime;
		angle += Mathf.Clamp(aimAngle - angle, -step, step);
		transform.rotation = Quaternion.Euler(0f, 0f, angle);
	}
}
