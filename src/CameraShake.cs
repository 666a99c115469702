/*
 * Offsets the camera's local position with two independent decaying shakes, each a coroutine that
 * Update steps: a random jitter and a cosine wave along a direction. Both shrink their amplitude
 * linearly to zero over their duration, wait while Time.timeScale is not 1, and reset the position
 * to zero at the end. A debug flag lets the A key fire a wave shake with the inspector values.
 */
using UnityEngine;

public class CameraShake : GdSingleton<CameraShake>
{
	/// <summary>
	/// Amplitude of the random shake now running, or 0 when none is running; RandomShake uses it to
	/// drop weaker requests.
	/// </summary>
	private float amp;
	

	// デバッグ用 =================================
	[Header("Wave")]
	[SerializeField]
	private bool dbgTestWave;
	[SerializeField]
	private float waveAmp;
	[SerializeField]
	private Vector2 waveDir;
	[SerializeField]
	private float waveDegSpd;
	[SerializeField]
	private float waveSec;
	// ==========================================
	
	
	private GdCoroutine loopRandomShake = new GdCoroutine();
	private GdCoroutine loopWaveShake = new GdCoroutine();

	void Update()
	{
		// TEST ==================================
		if( dbgTestWave )
		{
			if( Input.GetKeyDown(KeyCode.A) )
			{
				waveDir.Normalize();
				WaveShake(waveAmp, waveDir, waveDegSpd, waveSec);
			}
		}
		// ==========================================
		
		loopRandomShake.Update();
		loopWaveShake.Update();
	}
	
	
	// 波状に揺らす
	private System.Collections.IEnumerator LoopWaveShake( float amp, Vector2 dir, float degSpd, float sec )
	{
		float curAmp = amp;
		float curSec = sec;
		float curDeg = 0;
		for (;;)
		{
			// The phase advances degSpd degrees per second, so 720 gives two full swings per
			// second.
			float c = Mathf.Cos( curDeg * Mathf.Deg2Rad );
			Vector2 pos = dir * curAmp * c;
			transform.localPosition = pos;
			
			curDeg += degSpd * Time.deltaTime;
			while( 360 <= curDeg )
			{
				curDeg -= 360;
			}
			
			curSec -= Time.deltaTime;
			if( curSec <= 0 )
			{
				break;
			}
			
			float t = curSec / sec;
			curAmp = amp * t;
			
			yield return null;
			
			// 時々止まるとそのまま止まってしまうので...
			while( Time.timeScale != 1.0f )
			{
				yield return null;
			}
		}
		transform.localPosition = Vector2.zero;
	}

	// ランダムに揺らす
	private System.Collections.IEnumerator LoopRandomShake( float amp, float sec )
	{
		this.amp = amp;
		
		float curSec = sec;
		float curAmp = amp;
		for (;;)
		{
			// Each axis is uniform in the range -curAmp to curAmp; with amp 0.8 over 0.2 s,
			// halfway through the offsets stay within ±0.4.
			float x = UnityEngine.Random.value * curAmp * 2.0f - curAmp;
			float y = UnityEngine.Random.value * curAmp * 2.0f - curAmp;
			
			transform.localPosition = new Vector2(x, y);
			
			curSec -= Time.deltaTime;
			if( curSec <= 0 )
			{
				break;
			}
			
			float t = curSec / sec;
			curAmp = amp * t;
			
			yield return null;

			// 時々止まるとそのまま止まってしまうので...
			while( Time.timeScale != 1.0f )
			{
				yield return null;
			}
		}
		
		transform.localPosition = Vector2.zero;
		this.amp = 0;
	}

	/// 波状に揺らす */
	public static void WaveShake( float amp, Vector2 dir, float degSpd, float sec )
	{
		instance.loopWaveShake.Start(instance.LoopWaveShake(amp, dir, degSpd, sec));
	}
	
	/// ランダムに揺らす */
	public static void RandomShake( float amp, float sec )
	{
		// A request weaker than the running shake is ignored; an equal or stronger one starts the
		// random shake with the new values.
		if(instance.amp > amp)
		{
			return;
		}
		
		instance.loopRandomShake.Start(instance.LoopRandomShake(amp, sec));
	}
}
