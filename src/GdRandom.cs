/// <summary>
/// A random source of its own, repeatable from its seed. Ranges as the engine's Random.Range: the int
/// one excludes max, the float one includes it.
/// </summary>
public class GdRandom {



	readonly System.Random rnd;



	public int seed { get; private set; }



	// Seeded from the engine's Random.
	public GdRandom() : this( UnityEngine.Random.Range( 0, int.MaxValue ) ) {
	}

	public GdRandom( int seed ) {
		this.seed = seed;
		rnd = new System.Random( seed );
	}

	// In [min, max); min when they are equal; in (max, min] when min > max.
	public int Range( int min, int max ) {
		if ( min < max ) return (int)( min + rnd.NextInt64( (long)max - min ) );
		if ( min > max ) return (int)( min - rnd.NextInt64( (long)min - max ) );
		return min;
	}

	// In [min, max], both ends included.
	public float Range( float min, float max ) {
		return min + ( max - min ) * ( rnd.Next( 0x1000001 ) / 16777216f );
	}
}
