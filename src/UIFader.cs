/*
 * Fades a child Image's alpha toward opaque (Fade) or transparent (Clear), driven by a GdCoroutine
 * that Update advances each frame. Fade and Clear record the direction in type. They then restart
 * the coroutine, or for a duration of zero or less stop it and set alpha at once. The faded and
 * cleared properties combine type with the coroutine's ended flag, and the Wait methods poll them.
 * UpdateFade shortens the remaining time by how far alpha already is toward the target, so
 * reversing midway continues from the current alpha at the same rate.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

//
// フェード
//
public class UIFader : MonoBehaviour {
	//-- const ---------------------------------------*/

	public const float defSec = 0.5f;



	//-- enum ----------------------------------------*/

	private enum Type {
		Fade,	// フェードアウト
		Clear,	// クリア
	}

	public enum TimeScale {
		Scaled,		// Time.deltaTimeなど用
		Unscaled,	// Time.unscaledDeltaTimeなど用
	}



	//-- members -------------------------------------*/

	// フェードImage
	private Image imgFade;

	// フェード時間（カウンタ）
	private float curSec;

	// フェード時間
	private float fadeSec;

	// タイプ
	private Type type = Type.Clear;

	// メインループ
	private GdCoroutine corFade = new GdCoroutine();



	//-- property ------------------------------------*/

	// 終了
	public bool ended {
		get { return this.corFade.ended; }
	}

	// フェードアウト完了
	public bool faded {
		get {
			return this.type == Type.Fade && this.ended;
		}
	}

	// クリア完了
	public bool cleared {
		get {
			return this.type == Type.Clear && this.ended;
		}
	}

	// 色
	public Color color {
		get { return this.imgFade.color; }
		set { this.imgFade.color = value; }
	}

	// タイムスケール
	public TimeScale timeScale { get; private set; }



	//-- method --------------------------------------*/

	//
	// Time.unscaledTimeを時間基準とする
	//
	public void SetTimeUnscaled() {
		this.timeScale = TimeScale.Unscaled;
	}

	#region unity event function
	void Awake() {
		// フェードImageを習得
		this.imgFade = this.GetComponentInChildren<Image>();
	}

	void Update() {
		this.corFade.Update();
	}
	#endregion

	#region public function ----------

	//
	// フェード
	//
	public void Fade( float sec = defSec ) {
		this.type = Type.Fade;

		// A duration of zero or less stops a running fade and sets alpha at once.
		if( sec > 0f ) {
			this.fadeSec = sec;
			this.curSec = sec;

			this.corFade.Start(UpdateFade());
		}
		else {
			this.corFade.Stop();
			// アルファ不透過にする
			Color c = this.imgFade.color;
			c.a = 1f;

			this.imgFade.color = c;
		}
	}

	//
	// クリア
	//
	public void Clear( float sec = defSec ) {
		this.type = Type.Clear;

		if( sec > 0f ) {
			this.fadeSec = sec;
			this.curSec = sec;

			this.corFade.Start(UpdateFade());
		}
		else {
			this.corFade.Stop();
			// アルファ透過にする
			Color c = this.imgFade.color;
			c.a = 0f;

			this.imgFade.color = c;
		}
	}

	//
	// フェード待ち
	//
	public IEnumerator WaitFaded( float sec ) {
		this.Fade(sec);

		while( true ) {
			// Yielding before the first check means the wait always takes at least one frame, even
			// when sec is 0.
			yield return null;

			if( this.faded ) {
				break;
			}
		}
	}

	//
	//クリア待ち
	//
	public IEnumerator WaitCleared( float sec ) {
		this.Clear(sec);

		while( true ) {
			yield return null;

			if( this.cleared ) {
				break;
			}
		}
	}
	#endregion
	#region private function ---------

	//
	// フェード更新
	//
	private IEnumerator UpdateFade() {
		
		// 現在のアルファ値から残り時間を補正する
		{
			// Example: Clear with sec 0.5 while alpha is 0.6 gives curSec 0.3. The first frame
			// then starts from alpha 0.3 / 0.5 = 0.6, with no jump, and falls by 2 per second.
			float r = 0f;

			if( this.type == Type.Clear ) {
				r = this.imgFade.color.a;
			}
			else if( this.type == Type.Fade ) {
				r = 1f - this.imgFade.color.a;
			}

			this.curSec *= r;
		}

		
		// If alpha is already at the target, r was 0, so curSec is 0 and the loop does not run;
		// the coroutine ends without touching the color.
		while( this.curSec > 0f ) {
			this.curSec -= this.timeScale == TimeScale.Scaled ? Time.deltaTime : Time.unscaledDeltaTime;
			// The clamp makes the last frame's ratio exactly 0 or 1, so alpha ends fully opaque or
			// fully transparent.
			this.curSec = Mathf.Max(this.curSec, 0f);

			float r = 0f;

			if( this.type == Type.Fade ) {
				// Fade example: fadeSec 0.5 and curSec 0.2 give alpha 1 - 0.4 = 0.6.
				r = 1f - (this.curSec / this.fadeSec);
			}
			else if( this.type == Type.Clear ) {
				r = this.curSec / this.fadeSec;
			}
			
			var c = this.imgFade.color;
			c.a = r * 1f;

			this.imgFade.color = c;

			yield return null;
		}
	}
	#endregion
}
