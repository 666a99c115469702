/*
 * Once its coroutine resumes after yielding 1f through GdCoroutine, spawns the laser prefab at
 * this position and then removes itself.
 */
using UnityEngine;
using System.Collections;

public class EnemyLaserReady : GdMonoBehaviour
{
	[SerializeField] private GameObject pfbLaser;

	GdCoroutine corMain = new GdCoroutine();

	void Start()
	{
		corMain.Start(Laser());
	}
	void Update()
	{
		corMain.Update();
	}

	IEnumerator Laser()
	{
		yield return 1f;
		InstantiateGameObject( pfbLaser, transform.position );
		Destroy( gameObject );
	}
}
