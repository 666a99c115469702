using UnityEngine;

/// <summary>
/// Base of the game's scripts: creating objects from prefabs.
/// </summary>
public class GdMonoBehaviour : MonoBehaviour {



	#region Instantiate
	// A copy of prefab at the root, where the prefab stands.
	public static GameObject InstantiateGameObject( GameObject prefab ) {
		return Instantiate( prefab );
	}

	// A copy of prefab at the root, at position.
	public static GameObject InstantiateGameObject( GameObject prefab, Vector3 position ) {
		return Instantiate( prefab, position, prefab.transform.rotation );
	}

	// A copy of prefab under this object, keeping the prefab's local transform.
	public GameObject InstantiateGameObjectAsChild( GameObject prefab ) {
		return Instantiate( prefab, transform, false );
	}

	// A UI copy of prefab under parent: its layout is kept and its local scale is 1.
	public GameObject InstantiateGameObjectAsChildUI( GameObject prefab, GameObject parent ) {
		GameObject go = Instantiate( prefab, parent.transform, false );
		go.transform.localScale = Vector3.one;
		return go;
	}
	#endregion
}
