using UnityEngine;

/// <summary>
/// An object that GdPoolManager reuses: inactive while free in its pool.
/// </summary>
public class GdPoolObject : GdMonoBehaviour {



	[System.NonSerialized] internal bool pooled;	// made by GdPoolManager



	// Called by the pool after it has placed and activated this object for a new use.
	public virtual void ReuseObject() {
	}

	// Gives this object back to its pool.
	public void FinishPoolObj() {
		gameObject.SetActive( false );
	}

	// Ends this object: back to its pool, or destroyed when no pool made it.
	public void DestroyObject() {
		if ( pooled ) {
			FinishPoolObj();
		} else {
			Destroy( gameObject );
		}
	}
}
