using UnityEngine;

/// <summary>
/// One scene object of type T, bound lazily: subclasses keep their own Awake. A scene load destroys it,
/// and the next access binds the new scene's one.
/// </summary>
public class GdSingleton<T> : GdMonoBehaviour where T : GdSingleton<T> {



	static T cached;



	#region Properties
	// The scene's T, also on an inactive object; a new object with T when the scene has none.
	public static T instance {
		get {
			if ( Find() == null ) {
				cached = new GameObject( typeof( T ).Name ).AddComponent<T>();
			}
			return cached;
		}
	}

	// Whether the scene has a T, without making one.
	public static bool hasInstance {
		get { return Find() != null; }
	}
	#endregion



	// Makes sure the instance exists.
	public static void AccessInstance() {
		_ = instance;
	}

	// A destroyed instance == null, so it is looked up again.
	static T Find() {
		if ( cached == null ) {
			cached = FindObjectOfType( typeof( T ), true ) as T;
		}
		return cached;
	}
}
