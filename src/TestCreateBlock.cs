/*
 * Instantiates a road prefab and rebuilds its road whenever Space is pressed, running CreateRoad
 * through a GdCoroutine that is advanced from Update each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TestCreateBlock : GdMonoBehaviour {
	[SerializeField]
	GameObject pfbCreator;

	Road road;

	GdCoroutine loopCreate = new GdCoroutine();

	void Start() {
		var go = GdMonoBehaviour.InstantiateGameObject(pfbCreator);
		road = go.GetComponent<Road>();
	}

	void Update() {
		loopCreate.Update();

		if(Input.GetKeyDown(KeyCode.Space)) {
			loopCreate.Start(LoopCreate());
		}
	}

	IEnumerator LoopCreate() {
		yield return road.CreateRoad();
	}
}
