/*
 * Gives the camera a one-shot push. Kick stores a normalized direction, an amplitude and a
 * duration, then starts Loop, which Update steps each frame to slide the local position out and
 * back.
 */
using UnityEngine;

public class CameraKick : GdSingleton<CameraKick>
{
	// ==============================
	// private
	// ==============================
	private Vector2 dir;		// カメラを移動する単位ベクトル
	private float amp;			// 揺れ幅
	private float sec;			// 時間
	private float curSec;		// 現在の時間

	private GdCoroutine loop = new GdCoroutine();




	// ==============================
	// public
	// ==============================
	/// 振動を開始
	public static void Kick( Vector2 dir, float amp, float sec )
	{
		dir.Normalize();
		instance.dir = dir;
		instance.amp = amp;
		instance.sec = sec;
		instance.curSec = sec;

		instance.loop.Start(instance.Loop());
	}
	





	// ==============================
	// private
	// ==============================
	private void Update()
	{
		loop.Update();
	}

	// 揺れ幅
	//        amp
	// ：   ～    ：
	// ： ～       ：
	// ：～         ：
	//－－－－－－－－－－
	//   ゝ         ：
	//     ゝ       ：
	//       ゝ     ：
	//         ～   ：
	//         ：～ ：
	//         ：  ～
	// ：：   ：： ：：
	//        sec
	// ループ
	private System.Collections.IEnumerator Loop()
	{
		// The push out takes 10 percent of sec and the return 90 percent, both linear. With sec 1
		// and amp 0.2, the camera reaches 0.2 units after 0.1 s and is back at 0 after 1 s. The
		// curSec value set in Kick is overwritten here.
		float goSec = this.sec * 0.1f;
		float backSec = this.sec * 0.9f;

		this.curSec = goSec;
		while (this.curSec > 0)
		{
			this.curSec -= Time.deltaTime;
			if( this.curSec <= 0 )
			{
				this.curSec = 0;
			}

			float t = this.curSec / goSec;
			t = 1.0f - t;
			transform.localPosition = this.dir * this.amp * t;
			yield return null;
		}
		this.curSec = backSec;
		while (this.curSec > 0)
		{
			this.curSec -= Time.deltaTime;
			if( this.curSec <= 0 )
			{
				this.curSec = 0;
			}
			float t = this.curSec / backSec;
			transform.localPosition = this.dir * this.amp * t;
			yield return null;
		}
	}
}
