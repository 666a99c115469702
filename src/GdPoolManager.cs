using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools of copies of prefabs: a copy is free while inactive. The copies are scene objects, so a scene
/// load ends them together with this manager.
/// </summary>
public class GdPoolManager : GdSingleton<GdPoolManager> {



	readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();



	// Adds size inactive copies of prefab to its pool.
	public static void CreatePool( GameObject prefab, int size ) {
		List<GameObject> pool = instance.PoolOf( prefab );
		for ( int i = 0; i < size; i++ ) {
			GameObject go = NewCopy( prefab, prefab.transform.position );
			go.SetActive( false );
			pool.Add( go );
		}
	}

	// Takes a free copy of prefab (a new one when none is free), places and activates it, then lets it
	// reset itself.
	public static GameObject ReuseObject( GameObject prefab, Vector2 position ) {
		List<GameObject> pool = instance.PoolOf( prefab );
		pool.RemoveAll( go => go == null );
		Vector3 pos = new Vector3( position.x, position.y, prefab.transform.position.z );
		GameObject obj = pool.Find( go => !go.activeSelf );
		if ( obj == null ) {
			pool.Add( obj = NewCopy( prefab, pos ) );
		}
		obj.transform.position = pos;
		obj.SetActive( true );
		GdPoolObject po = obj.GetComponent<GdPoolObject>();
		if ( po != null ) {
			po.ReuseObject();
		}
		return obj;
	}



	List<GameObject> PoolOf( GameObject prefab ) {
		List<GameObject> pool;
		if ( !pools.TryGetValue( prefab, out pool ) ) {
			pools[prefab] = pool = new List<GameObject>();
		}
		return pool;
	}

	static GameObject NewCopy( GameObject prefab, Vector3 position ) {
		GameObject go = InstantiateGameObject( prefab, position );
		GdPoolObject po = go.GetComponent<GdPoolObject>();
		if ( po != null ) {
			po.pooled = true;
		}
		return go;
	}
}
