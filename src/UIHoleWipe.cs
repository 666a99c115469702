/*
 * Screen wipe made of a hole sprite and four curtain sprites (top, bottom, left, right) placed
 * around it according to the hole's scale. All three animations go through one GdCoroutine that
 * Update advances. BeginHole shrinks the hole from 25 to 2, CloseHole shrinks it from 2 to 0 and
 * OpenHole grows it from 0 to 25. Each sets the hole position and state and shows the curtain,
 * then LoopFade interpolates the scale through SetHoleScale, which moves the curtains. Apart from
 * Start, only LoopOpenHole hides the curtain again.
 */
using System.Collections;
using UnityEngine;

//
// 穴ワイプ制御
//

public class UIHoleWipe : GdSingleton<UIHoleWipe> {
	//-- enum ----------------------------------------*/

	public enum State {
		Cleared,	// 穴なし
		Holed,		// 穴開き中
		Closed,		// 穴閉じ中
	}


	//-- members -------------------------------------*/

	// カーテン部（画面を覆う上下左右部分の親オブジェクト）
	[SerializeField]
	private GameObject curtain;

	// 穴部スプライト
	[SerializeField]
	private SpriteRenderer sprHole;

	// 穴ワイプ部スプライト
	[SerializeField]
	private SpriteRenderer sprTop;
	[SerializeField]
	private SpriteRenderer sprBottom;
	[SerializeField]
	private SpriteRenderer sprLeft;
	[SerializeField]
	private SpriteRenderer sprRight;

	// 現在の穴スケール
	private float curHoleScale;

	// 穴の最大スケール
	private readonly float maxHoleScale = 25.0f;

	// 穴の最小（基準）スケール
	private readonly float holeScale = 2.0f;

	// 穴上下エリアの縦幅
	private readonly float updownHeight = 20.0f;

	// 穴左右エリアの横幅
	private readonly float leftrightWidth = 20.0f;

	// 更新
	private GdCoroutine corUpdate = new GdCoroutine();



	//-- property ------------------------------------*/
	//-- method --------------------------------------*/
	//-- public --------------------------------------*/

	//
	// 穴スタート
	//
	public static void BeginHole( Vector2 center ) {
		instance.corUpdate.Start(instance.UpdateBeginHole(center));
	}

	//
	// 穴を閉じる
	//
	public static void CloseHole( Vector2 center ) {
		instance.corUpdate.Start(instance.UpdateCloseHole(center));
	}

	//
	// 穴を開ける
	//
	public static void OpenHole( Vector2 center ) {
		instance.corUpdate.Start(instance.UpdateOpenHole(center));
	}

	//
	// 穴を開けるループ
	//
	public static IEnumerator LoopOpenHole(Vector2 center) {
		// Same start as OpenHole, but the caller can yield on it: it waits for the animation to
		// end and then hides the curtain.
		instance.corUpdate.Start(instance.UpdateOpenHole(center));

		while( true ) {
			yield return null;
			// Checked after yielding, so at least one frame passes before ended is read.
			if( ended ) { break; }
		}
		instance.curtain.SetActive(false);
	}

	// 穴の位置を習得
	public static Vector2 center {
		get { return instance.sprHole.transform.position; }
	}

	// 終了
	public static bool ended {
		get { return instance.corUpdate.ended; }
	}

	// 状態
	public static State state { get; private set; }


	//-- private -------------------------------------*/

	#region unity event function
	void Start () {
		// 状態初期化
		state = State.Cleared;

		curtain.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		this.corUpdate.Update();
	}
	#endregion

	//
	// 穴スケールを設定する
	//
	private void SetHoleScale(float scale) {
		this.curHoleScale = scale;

		// Scale is uniform on x and y; curHoleScale is kept so AdjustTopAndBottom can space the
		// curtains by it.
		this.sprHole.transform.localScale = Vector2.one * this.curHoleScale;
		
		AdjustTopAndBottom();
	}

	//
	// 穴の開きに合わせて上下左右エリアを調整する
	//
	private void AdjustTopAndBottom() {
		// Reads the hole's world position, so the position must be set before scaling, as each
		// Update coroutine does.
		var position = center;

		float topDown  = position.y;
		// Example: at scale 2 the top and bottom sprites sit (20 + 2) / 2 = 11 above and below the
		// hole center, and left/right 11 to each side; at scale 25 the offset is 22.5, at scale 0
		// it is 10.
		float topDownH = (this.updownHeight + this.curHoleScale) * 0.5f;

		GdTransform.SetPositionY(this.sprTop.transform, topDown + topDownH);
		GdTransform.SetPositionY(this.sprBottom.transform, topDown - topDownH);

		float leftRight  = position.x;
		float leftRightW = (this.leftrightWidth + this.curHoleScale) * 0.5f;

		GdTransform.SetPositionX(this.sprLeft.transform, leftRight - leftRightW);
		GdTransform.SetPositionX(this.sprRight.transform, leftRight + leftRightW);
	}

	//
	// 穴をスタートする
	//
	IEnumerator UpdateBeginHole(Vector2 center) {

		// 穴を設定
		this.sprHole.transform.position = center;

		// 状態変更
		state = State.Holed;

		// カーテンを表示
		curtain.SetActive(true);

		// 穴の初期スケールを設定
		SetHoleScale(this.maxHoleScale );

		// The begin scale matches the value just set, so the first frame continues smoothly from
		// 25.
		yield return LoopFade(maxHoleScale, this.holeScale, 0.4f);
	}

	//
	// 穴を閉じる
	//
	IEnumerator UpdateCloseHole(Vector2 center) {

		// 穴を設定
		this.sprHole.transform.position = center;

		// 状態変更
		state = State.Closed;

		// カーテンを表示
		curtain.SetActive(true);

		// 穴の初期スケールを設定
		SetHoleScale(this.holeScale);

		// 穴が画面から消える
		yield return LoopFade(this.holeScale, 0, 1.0f);
	}

	//
	// 穴を開ける
	//
	IEnumerator UpdateOpenHole( Vector2 center ) {

		// 穴を設定
		this.sprHole.transform.position = center;

		// 状態変更
		state = State.Cleared;

		// カーテンを表示
		curtain.SetActive(true);
		
		// 穴の初期スケールを設定
		SetHoleScale(0);

		// state becomes Cleared at the start of opening, not when the opening finishes.
		yield return LoopFade(0, this.maxHoleScale, 0.4f);
	}

	//
	// フェード
	//
	IEnumerator LoopFade(float beginScale, float endScale, float sec) {

		// 到達秒
		float curSec = 0f;

		// Uses scaled Time.deltaTime, so while Time.timeScale is 0 curSec never grows and the loop
		// never ends. A sec of 0 or less skips the body, so the scale is not set at all. Example:
		// sec 0.4 at curSec 0.2 gives r 0.5, and for BeginHole 25 + (2 - 25) * 0.5 = 13.5.
		while ( curSec < sec ) {
			curSec += Time.deltaTime;
			// The clamp makes the final frame land exactly on endScale.
			curSec = Mathf.Min(curSec, sec);

			// 到達率
			float r = curSec / sec;

			// 到達スケール
			float s = beginScale + (endScale - beginScale) * r;

			// 穴スケール設定
			SetHoleScale(s);

			yield return null;
		}
	}
}
