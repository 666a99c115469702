/*
 * On each Space press, destroys the previous wall object, instantiates a fresh wall prefab and
 * runs its zone 0 generation as a coroutine on this component; StartScroll is never called here.
 */
using System.Collections;
using UnityEngine;

public class TestCreateAsteroid : GdMonoBehaviour
{
	[SerializeField]
	private GameObject pfbAsteroidWall;

	private GameObject goAsteroidWall;
	
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Space))
		{
			StartCoroutine(LoopCreateAsteroidWall());
		}
	}

	private IEnumerator LoopCreateAsteroidWall()
	{
		if(goAsteroidWall != null)
		{
			Destroy(goAsteroidWall);
		}
		goAsteroidWall = GdMonoBehaviour.InstantiateGameObject(pfbAsteroidWall);
		var wall = goAsteroidWall.GetComponent<AsteroidWall>();
		yield return wall.Create(0);
	}
}
