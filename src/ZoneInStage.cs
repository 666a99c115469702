using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the zone drivers (StageN_zone): owns the Unity messages and calls the hooks; a driver
/// sets zoneEnded when its zone is done.
/// </summary>
public class ZoneInStage : GdMonoBehaviour {
	/// <summary>
	/// 0 to 2 for road zones, 3 for the boss zone; set by StageManager before the first update.
	/// </summary>
	public int zoneNo { get; set; }
	public bool zoneEnded { get; protected set; }
	/// <summary>
	/// Progress of the running road, 0 to 1; it keeps its last value once the road is gone.
	/// </summary>
	public float curProgress { get; private set; }
	/// <summary>
	/// End of the last wall piece made with WallGenerator; null before the first.
	/// </summary>
	protected WallUnit.Desc curDesc { get; set; }

	Road road;

	void Start() {
		HookStart();
	}

	void Update() {
		// The driver's RoadExecutor makes the road, so it is looked up until it exists.
		if (road == null) {
			road = FindObjectOfType<Road>();
		}
		if (road != null) {
			curProgress = road.progress;
		}
		HookUpdate();
	}

	protected virtual void HookStart() {
	}

	protected virtual void HookUpdate() {
	}

	/// <summary>
	/// Waits until the end of the last wall piece has scrolled into view.
	/// </summary>
	protected IEnumerator Wait() {
		while (curDesc.endY > Camera.main.orthographicSize) {
			yield return null;
		}
	}
}
