using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Small helpers: animation waits, null-safe calls, PlayerPrefs flags, one-shot effects, random and
/// number helpers.
/// </summary>
public static class GdUtil {



	const float epsilon = 1e-5f;



	#region Animation
	// Waits at least one frame, so that a state just played or triggered has begun, then until the
	// current state has played to its end with no transition pending.
	public static IEnumerator WaitEndOfAnim( Animator anim ) {
		do {
			yield return null;
		} while ( !IsEndOfAnim( anim ) );
	}

	// Whether the current state has played to its end with no transition pending.
	public static bool IsEndOfAnim( Animator anim ) {
		return !anim.IsInTransition( 0 ) && anim.GetCurrentAnimatorStateInfo( 0 ).normalizedTime >= 1f;
	}
	#endregion



	#region Calls
	// Invokes a delegate that may be null.
	public static void Call( Action action ) {
		if ( action != null ) action();
	}
	public static void Call<T>( Action<T> action, T p ) {
		if ( action != null ) action( p );
	}
	public static void Call<T0, T1, T2>( Action<T0, T1, T2> action, T0 p0, T1 p1, T2 p2 ) {
		if ( action != null ) action( p0, p1, p2 );
	}
	#endregion



	#region PlayerPrefs
	// A missing key reads as false.
	public static bool GetPrefBool( string key ) {
		return PlayerPrefs.GetInt( key, 0 ) != 0;
	}
	public static void SetPrefBool( string key, bool value ) {
		PlayerPrefs.SetInt( key, value ? 1 : 0 );
	}
	#endregion



	#region Effects
	// Makes the effect at position; it removes itself when its particles and animations are done.
	public static GameObject CreateOneShotEffect( GameObject prefab, Vector3 position ) {
		GameObject go = GdMonoBehaviour.InstantiateGameObject( prefab, position );
		go.AddComponent<OneShotEffect>();
		return go;
	}

	class OneShotEffect : MonoBehaviour {
		int frames;

		void Update() {
			// The first frame lets the particles and animations begin.
			if ( frames++ == 0 ) return;
			foreach ( ParticleSystem ps in GetComponentsInChildren<ParticleSystem>() ) {
				if ( ps.isPlaying ) return;
			}
			foreach ( Animator anim in GetComponentsInChildren<Animator>() ) {
				if ( !IsEndOfAnim( anim ) ) return;
			}
			Destroy( gameObject );
		}
	}
	#endregion



	#region Random
	// In -range..range.
	public static float RndRange( float range ) {
		return UnityEngine.Random.Range( -range, range );
	}
	public static float RndRange( GdRandom random, float range ) {
		return random.Range( -range, range );
	}

	public static void Shuffle<T>( IList<T> list ) {
		GdUtilRandom.Shuffle( list );
	}
	#endregion



	#region Numbers
	// The same angle in -180..180.
	public static float NormalizeDegree( float deg ) {
		deg %= 360f;
		if ( deg > 180f ) deg -= 360f;
		else if ( deg < -180f ) deg += 360f;
		return deg;
	}

	// Makes v a unit vector, or fallback when v has no length.
	public static void NormalizeSafely( ref Vector2 v, Vector2 fallback ) {
		float len = v.magnitude;
		v = len > epsilon ? v / len : fallback;
	}

	public static bool IsZero( float f ) {
		return Mathf.Abs( f ) < epsilon;
	}

	public static bool IsEqual( Vector2 a, Vector2 b ) {
		return ( a - b ).sqrMagnitude < epsilon * epsilon;
	}

	// The item with the greatest value; default when there are none.
	public static T FindMax<T>( IEnumerable<T> items, Func<T, float> value ) {
		T best = default( T );
		float max = 0f;
		bool first = true;
		foreach ( T item in items ) {
			float v = value( item );
			if ( first || v > max ) {
				best = item;
				max = v;
				first = false;
			}
		}
		return best;
	}

	// { 0, 1, ..., num - 1 }
	public static int[] CreateOrderedIntArray( int num ) {
		int[] array = new int[num];
		for ( int i = 0; i < num; i++ ) array[i] = i;
		return array;
	}

	public static bool IsNullOrEmpty<T>( this T[] array ) {
		return array == null || array.Length == 0;
	}
	#endregion
}
