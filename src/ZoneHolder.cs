using UnityEngine;

/// <summary>
/// Holds the zone driver prefab of each stage and is the parent of the running zone, so turning
/// it off stops the zone.
/// </summary>
public class ZoneHolder : GdSingleton<ZoneHolder> {
	// index: stageNo - 1
	[SerializeField] GameObject[] pfbZones;

	/// <summary>
	/// Makes the driver of the stage's zone under this object.
	/// </summary>
	public static ZoneInStage CreateZone(int stageNo, int zoneNo) {
		GameObject go = instance.InstantiateGameObjectAsChild(instance.pfbZones[stageNo - 1]);
		ZoneInStage zone = go.GetComponent<ZoneInStage>();
		zone.zoneNo = zoneNo;
		return zone;
	}
}
