/*
 * Switches the Monitor and bloom effects on and off. While they are on, it animates the Monitor's
 * jitter and glitch line at random through three GdCoroutine loops that its own Update steps each
 * frame. Both effects start disabled. BeginMonitor starts the loops and enables the effects;
 * EndMonitor stops them and restores the default jitter and a zero glitch line.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class MonitorCtrl : MonoBehaviour
{
	[SerializeField]
	private Monitor monitor;
	[SerializeField]
	private BloomOptimized bloom;


	private GdCoroutine mainLoop = new GdCoroutine();
	private GdCoroutine loopJitterHorizontal = new GdCoroutine();
	private GdCoroutine loopGlitchLine = new GdCoroutine();


	// loopJitterHorizontal
	private readonly float defJitterHorizontalAmount = 1E-3f;//val = 0.001


	public void BeginMonitor()
	{
		mainLoop.Start(MainLoop());
		loopJitterHorizontal.Start(LoopJitterHorizontal());
		loopGlitchLine.Start(LoopGlitchLine());
		monitor.enabled = true;
		bloom.enabled = true;
	}

	public void EndMonitor()
	{
		mainLoop.Stop();
		loopJitterHorizontal.Stop();
		loopGlitchLine.Stop();
		monitor.enabled = false;
		bloom.enabled = false;

		monitor._jitterHorizontalAmount = defJitterHorizontalAmount;
		monitor._glitchLineY = 0;
	}

	private void Start()
	{
		monitor._jitterHorizontalAmount = defJitterHorizontalAmount;
		monitor.enabled = false;
		bloom.enabled = false;

	}

	private void Update()
	{
		mainLoop.Update();
		loopJitterHorizontal.Update();
		loopGlitchLine.Update();
	}

	private IEnumerator MainLoop()
	{
		for(;;)
		{
			yield return null;
		}
	}

	private IEnumerator LoopJitterHorizontal()
	{
		monitor._jitterHorizontalAmount = defJitterHorizontalAmount;
		for(;;)
		{
			yield return UnityEngine.Random.Range(0.5f, 4.0f);
			// Jitter jumps to a random amount from 0 to 0.05 before returning to 0.001.
			var aim = 0.05f * UnityEngine.Random.value;
			monitor._jitterHorizontalAmount = aim;
			yield return 0.05f * UnityEngine.Random.value;
			monitor._jitterHorizontalAmount = defJitterHorizontalAmount;
		}
	}

	private IEnumerator LoopGlitchLine()
	{
		for(;;)
		{
			yield return UnityEngine.Random.Range(12.0f, 15.0f);
			var sec = 0.6f;
			var curSec = sec;
			while(curSec > 0)
			{
				curSec -= Time.deltaTime;
				curSec = Mathf.Max(curSec, 0.0f);
				// Sweeps the glitch line from 0 to 1 over 0.6 s. With 0.15 s elapsed, curSec is
				// 0.45 and y is 0.25, and the clamp makes the last value exactly 1.
				var y = 1.0f - curSec / sec;
				monitor._glitchLineY = y;
				yield return null;
			}
		}
	}
}
