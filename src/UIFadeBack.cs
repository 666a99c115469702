/*
 * Static front end for the background fade: a singleton whose members forward to the UIFader on
 * its own GameObject, fetched in Awake. None of them can work before that Awake has run. It adds
 * helpers that set the fade color's alpha to 0.8 or 1 directly, leaving the RGB untouched.
 */
using System.Collections;
using UnityEngine;

//
// 背景色フェード
//
public class UIFadeBack : GdSingleton<UIFadeBack> {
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

	public static void SetTransparent() {
		// Color is a struct, so the read, change and write back are all needed for the alpha
		// change to reach the fader's image.
		var c = UIFadeBack.color;
		// This does not stop a running fade, which overwrites alpha again on its next frame.
		c.a = 0.8f;
		UIFadeBack.color = c;
	}

	public static void ResetTransparent() {
		var c = UIFadeBack.color;
		c.a = 1f;
		UIFadeBack.color = c;
	}

	public static void Fade( float sec = UIFader.defSec ) {
		instance.fader.Fade(sec);
	}

	public static void Clear( float sec = UIFader.defSec ) {
		instance.fader.Clear(sec);
	}

	/// <summary>
	/// Unlike the foreground version, sec has no default here, so callers must pass a duration.
	/// </summary>
	public static IEnumerator WaitFaded( float sec ) {
		yield return instance.fader.WaitFaded(sec);
	}

	public static IEnumerator WaitCleared( float sec ) {
		yield return instance.fader.WaitCleared(sec);
	}

	//-- private -------------------------------------*/

	void Awake() {
		this.fader = this.GetComponent<UIFader>();
	}
}
