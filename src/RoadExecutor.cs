/*
 * Drives the life of one road. Start instantiates the road prefab, builds it, starts scrolling and
 * returns once the entrance has passed; Progress then waits for scrolling to finish and destroys
 * the road.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoadExecutor {
	private GameObject go;

	private Road _road;
	public Road road { get { return _road; } }

	/// <summary>
	/// Also true before Start runs.
	/// </summary>
	public bool ended { get { return go == null; } }
	public float progress { get { return _road.progress; } }

	public IEnumerator Start(GameObject pfbRoad, int zoneNo) {
		go = GdMonoBehaviour.InstantiateGameObject(pfbRoad);

		_road = go.GetComponent<Road>();
		_road.zoneNo = zoneNo;

		yield return _road.CreateRoad();
		_road.StartScroll();

		while(true) {
			yield return null;
			if(_road.hasPassedEntrance) {
				break;
			}
		}
	}

	public IEnumerator Progress() {
		while(true) {
			yield return null;
			if(_road.hasFinishedScrolling) {
				break;
			}
		}

		GameObject.Destroy(go);
		go = null;
	}
}
