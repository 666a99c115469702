/*
 * Pressing Return instantiates the meteor prefab at a random x from -2 to 2, at y 6.5.
 */
using System;
using UnityEngine;

public class SpawnMeteor : GdMonoBehaviour
{
	public GameObject pfbMeteor;

	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Return))
		{
			Vector2 pos = new Vector2(UnityEngine.Random.Range(-2f, 2f), 6.5f);

			var go = GdMonoBehaviour.InstantiateGameObject(pfbMeteor, pos);
		}
	}
}
