/*
 * Each Space press destroys the previous laser instance, spawns a new one as a child, and plays a
 * one-shot effect 10 units above this object.
 */
using UnityEngine;

public class TestLaser : GdMonoBehaviour
{
	[SerializeField]
	private GameObject laser;
	[SerializeField]
	private GameObject eff;
	private GameObject go;

	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Space))
		{
			if(go != null)
			{
				Destroy(go);
			}
			Vector2 pos = transform.position;
			go = InstantiateGameObjectAsChild(laser);

			GdUtil.CreateOneShotEffect(eff, pos + Vector2.up * 10);
		}
	}
}
