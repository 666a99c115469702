/*
 * Static front end for the foreground fade: a singleton whose members forward to the UIFader on
 * its own GameObject, fetched in Awake. Besides fading and clearing, it can switch the fader to
 * unscaled time. After that switch the fade keeps advancing while Time.timeScale is zero.
 */
using System.Collections;
using UnityEngine;

//
// 前景色フェード
//
public class UIFadeFront : GdSingleton<UIFadeFront> {
	//-- private -------------------------------------*/
	
	private UIFader fader;

	//-- property ------------------------------------*/

	public static bool ended {
		get { return instance.fader.ended; }
	}

	public static bool faded {
		get { return instance.fader.faded; }
	}

	public static bool cleared {
		get { return instance.fader.cleared; }
	}

	public static Color color {
		get { return instance.fader.color; }
		set { instance.fader.color = value; }
	}



	//-- method --------------------------------------*/
	//-- public --------------------------------------*/

	public static void Fade( float sec = UIFader.defSec ) {
		instance.fader.Fade(sec);
	}

	public static void Clear( float sec = UIFader.defSec ) {
		instance.fader.Clear(sec);
	}

	/// <summary>
	/// Defaults to UIFader.defSec (0.5 s); yielding this inside another coroutine blocks until the
	/// fader reports faded.
	/// </summary>
	public static IEnumerator WaitFaded( float sec = UIFader.defSec ) {
		yield return instance.fader.WaitFaded(sec);
	}

	public static IEnumerator WaitCleared( float sec = UIFader.defSec ) {
		yield return instance.fader.WaitCleared(sec);
	}

	/// <summary>
	/// The switch is one-way; UIFader exposes no way back to scaled time.
	/// </summary>
	public static void SetTimeUnscaled() {
		instance.fader.SetTimeUnscaled();
	}

	//-- private -------------------------------------*/

	void Awake() {
		this.fader = this.GetComponent<UIFader>();
	}
}
