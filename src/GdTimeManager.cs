using UnityEngine;
using System.Collections;

/// <summary>
/// Game time: the pause and slow motion, through Time.timeScale. Slow motion runs in unscaled time.
/// A scene load ends both, as it destroys this object.
/// </summary>
public class GdTimeManager : GdSingleton<GdTimeManager> {



	static bool isPaused;
	static float slowScale = 1f;	// the speed of the current or last slow motion
	static float holdSec;			// unscaled seconds left at slowScale
	static float fadeSec;			// unscaled seconds left of the way back to normal speed
	static float fadeLength;



	#region Properties
	// Stops game time, and gives it back as it was.
	public static bool paused {
		get { return isPaused; }
		set {
			AccessInstance();
			isPaused = value;
			Apply();
		}
	}
	#endregion



	#region Slow motion
	// Game time runs at scale for sec seconds, then at normal speed again.
	public static void BeginSlowMotion( float scale, float sec ) {
		AccessInstance();
		slowScale = scale;
		holdSec = sec;
		fadeSec = 0f;
		Apply();
	}

	// Game time goes from the last slow motion's speed back to normal over sec seconds.
	public static void BeginFadeSlowMotion( float sec ) {
		AccessInstance();
		holdSec = 0f;
		fadeSec = fadeLength = sec;
		Apply();
	}

	// Waits until the slow motion has ended; for GdCoroutine and engine coroutines alike.
	public static IEnumerator WaitSlowmotion() {
		while ( holdSec > 0f || fadeSec > 0f ) {
			yield return null;
		}
	}
	#endregion



	void Update() {
		// Time.timeScale is left alone when nothing of this runs.
		if ( isPaused || ( holdSec <= 0f && fadeSec <= 0f ) ) {
			return;
		}
		if ( holdSec > 0f ) {
			holdSec = Countdown( holdSec );
		} else {
			fadeSec = Countdown( fadeSec );
		}
		Apply();
	}

	void OnDestroy() {
		if ( isPaused || holdSec > 0f || fadeSec > 0f ) {
			isPaused = false;
			holdSec = fadeSec = 0f;
			Apply();
		}
	}

	static float Countdown( float sec ) {
		sec -= Time.unscaledDeltaTime;
		return sec > 1e-4f ? sec : 0f;
	}

	static void Apply() {
		float scale = 1f;
		if ( holdSec > 0f ) {
			scale = slowScale;
		} else if ( fadeSec > 0f ) {
			scale = Mathf.Lerp( 1f, slowScale, fadeSec / fadeLength );
		}
		Time.timeScale = isPaused ? 0f : scale;
	}
}
