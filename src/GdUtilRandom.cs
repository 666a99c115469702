using System.Collections.Generic;

/// <summary>
/// Random helpers over the engine's Random.
/// </summary>
public static class GdUtilRandom {
	// Shuffles list in place.
	public static void Shuffle<T>( IList<T> list ) {
		for ( int i = list.Count - 1; i > 0; i-- ) {
			int j = UnityEngine.Random.Range( 0, i + 1 );
			T t = list[i];
			list[i] = list[j];
			list[j] = t;
		}
	}
}
