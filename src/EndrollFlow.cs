/*
 * Runs the ending credits. It fades over the game screen, removes the game UI and player, scatters
 * space debris and starts the ending music. It then plays four pages in order; each fades in,
 * animates its EndrollRoot elements in and out on timed waits, and fades out. Update steps four
 * GdCoroutines: mainLoop for the pages, debriLoop for spawning debris, playerLoop for the falling
 * player on the last page, and loopExit. loopExit, started on page 0, shows an exit button after a
 * tap; if the button is pressed within five seconds, everything is torn down. ended mirrors
 * mainLoop's ended flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class EndrollFlow : GdMonoBehaviour {
	public bool ended {
		get {
			return mainLoop.ended;
		}
	}

	void Start() {
		// Looked up by name, so the Endroll object and its Page0 to Page3 children must exist when
		// Start runs.
		goEndroll = GameObject.Find("Endroll");
		page0 = goEndroll.transform.Find("Page0").gameObject;
		page1 = goEndroll.transform.Find("Page1").gameObject;
		page2 = goEndroll.transform.Find("Page2").gameObject;
		page3 = goEndroll.transform.Find("Page3").gameObject;

		{
			var go = InstantiateGameObjectAsChildUI(pfbBtnExit, UICommonRoot.instance.gameObject);
			animExit = go.GetComponent<Animator>();
			btnExit = go.transform.Find("Button").GetComponent<Button>();
			// Created hidden under the common UI root; LoopExit shows it after a tap.
			go.SetActive(false);
		}

		mainLoop.Start(MainLoop());
	}

	void Update() {
		//自分でnullにした物はリストから自動で外す
		listDebri.RemoveAll(e => e == null);

		mainLoop.Update();
		playerLoop.Update();
		debriLoop.Update();
		loopExit.Update();
	}

	IEnumerator LoopExit() {
		while (true) {
			//タップ待ち
			bool exit = false;
			while (true) {
				yield return null;
				if(MMInput.proceed) {
					animExit.gameObject.SetActive(true);
					animExit.Play("Option_Exit_In");

					//ボタンが使えるように
					btnExit.onClick.AddListener(() => {
						// Each tap adds a listener bound to that round's own exit flag.
						exit = true;
					});
					break;
				}
			}

			//ボタン待ち
			float sec = 5f;
			while (true) {
				yield return null;
				sec -= Time.deltaTime;
				if (sec <= 0f) break;
				if (exit) {
					//ボタン押下中
					mainLoop.Stop();
					StopDebri();
					if(goPlayer) Destroy(goPlayer);
					page0.SetActive(false);
					page1.SetActive(false);
					page2.SetActive(false);
					page3.SetActive(false);
					Destroy(animExit.gameObject);

					//UI
					UIFadeFront.Clear(0f);
					UIFadeBack.Clear(0f);
					//BGM停止
					BgmPlayer.Stop();
					//この間に消してね
					while (true) { yield return null; }
				}
			}
			//タップの結果を取り消し
			btnExit.onClick.RemoveAllListeners();

			//アニメ再生
			animExit.Play("Option_Exit_Out");
			yield return GdUtil.WaitEndOfAnim(animExit);
		}
	}

	SpaceDebri CreateSpaceDebri() {
		SpaceDebri spaceDebri = InstantiateGameObject(pfbSpaceDebri).GetComponent<SpaceDebri>();
		listDebri.Add(spaceDebri.gameObject);
		//サイズもランダムに
		float size = UnityEngine.Random.Range(0.5f, 1f);
		spaceDebri.transform.localScale = Vector3.one * size;
		return spaceDebri;
	}

	IEnumerator SpaceDebriLoop() {
		while (true) {
			//0.5～1.0秒おきに生成
			yield return UnityEngine.Random.Range(0.5f, 1.0f);
			CreateSpaceDebri();
		}
	}

	IEnumerator DebriLoop() {
		// Ends at once, so pages 1 and 2 run with no debris spawning.
		yield break;
	}

	void StopDebri() {
		debriLoop.Stop();
		foreach (var debri in listDebri) Destroy(debri);
		listDebri.Clear();
	}

	IEnumerator MainLoop() {
		yield return 1f;

		//1ページ目

		Color c = Color.white;

		// When the front fade layer is clear, it is set to transparent white and faded over one
		// second to cover the game screen.
		if (UIFadeFront.cleared) {
			//フェードアウト
			c.a = 0f;
			UIFadeFront.color = c;
			yield return UIFadeFront.WaitFaded(1f);
		}

		GameCanvas.instance.gameObject.SetActive(false);
		//プレイヤー消しとく
		Destroy(GameManager.player.gameObject);

		//少し待つ
		yield return 1.5f;

		//カメラリセット
		GdTransform.SetPositionX(Camera.main.transform, 0f);

		//プレイヤーが居たらいまいち見づらいので消しとく
		GameObject uiGameUpper = GameObject.Find("GameUIUpper");
		uiGameUpper.SetActive(false);

		//スペースデブリちょい持たせてから生成開始
		for (int i = 0; i < 15; ++i) {
			SpaceDebri spaceDebri = CreateSpaceDebri();
			spaceDebri.SetInScreen();
		}

		yield return UIFadeFront.WaitCleared(1f);

		//UI見せて言っていいよ
		c = Color.black;
		c.a = 0f;
		UIFadeFront.color = c;

		BgmPlayer.PlayEndroll();
		yield return BgmPlayer.WaitForPlaying();

		//本編へ
		yield return FlowPage0();
		yield return FlowPage1();
		yield return FlowPage2();
		yield return FlowPage3();
	}

	//座標を上へ上げる
	void RaiseAllElements(GameObject root) {
		EndrollRoot[] roorArray = root.GetComponentsInChildren<EndrollRoot>(true);
		foreach (EndrollRoot er in roorArray) {
			RectTransform rect = er.transform as RectTransform;
			Vector2 pos = rect.anchoredPosition;
			// Each element moves up by addy, 1334 units.
			pos.y += addy;
			rect.anchoredPosition = pos;
		}
	}

	//どれも見えないようにしておく
	void InactivateAllElements(GameObject root) {
		// Passing true includes inactive children, so elements that are already hidden are still
		// found.
		EndrollRoot[] roorArray = root.GetComponentsInChildren<EndrollRoot>(true);
		foreach (EndrollRoot er in roorArray) {
			er.gameObject.SetActive(false);
		}
	}
	
	//ページ0
	IEnumerator FlowPage0() {
		debriLoop.Start(SpaceDebriLoop());

		InactivateAllElements(page0);
		//ロゴ
		EndrollRoot imgLogo = page0.transform.Find("Game or Die").GetComponent<EndrollRoot>();
		List<EndrollRoot> textName = new List<EndrollRoot>();
		textName.Add(page0.transform.Find("CreditMember1").GetComponentInChildren<EndrollRoot>(true));
		textName.Add(page0.transform.Find("CreditMember2").GetComponentInChildren<EndrollRoot>(true));
		textName.Add(page0.transform.Find("CreditMember3").GetComponentInChildren<EndrollRoot>(true));

		//スペースデブリちょい持たせてから生成開始
		yield return 1.0f;

		//本編
		page0.SetActive(true);

		//終了待ちループに移行
		loopExit.Start(LoopExit());

		//ロゴ出現
		yield return imgLogo.StartAndWaitInAnim();
		//ちょっとだけ間を置いて
		yield return 0.6f;
		//クレジット名が出現開始したら中央に停止させてまた消す
		for(int i=0;i<textName.Count;++i) {
			// Each name animates in, holds for 2.5 seconds and starts its out animation; the next
			// name begins waitNextSec (1.5 s) later.
			yield return textName[i].StartAndWaitInAnim();
			yield return 2.5f;
			textName[i].StartOutAnim();
			yield return waitNextSec;
		}

		//ロゴ消す
		yield return 0.1f;
		imgLogo.StartOutAnim();

		yield return 1.0f;
		yield return UIFadeFront.WaitFaded(1f);

		page0.SetActive(false);
		StopDebri();
	}
	
	//ページ1
	IEnumerator FlowPage1() {
		debriLoop.Start(DebriLoop());

		InactivateAllElements(page1);

		//スクロールを停めてスペースに
		BgManager.SetScrollSpeedRate(scrollSpdRate);
		// The scroll rate is scrollSpdRate (-0.1) before switching to background 2.
		BgManager.SetupBg(2);

		yield return UIFadeFront.WaitCleared(1f);

		//本編
		page1.SetActive(true);
		//それぞれ出現させる
		EndrollRoot[] roots = page1.GetComponentsInChildren<EndrollRoot>(true);
		//1個目はタイトルだからフェードアウトは効かない
		EndrollRoot title = roots[0];
		// Child order decides roots, so the page's first EndrollRoot is treated as the title and
		// stays until all the others are done; a page with no EndrollRoot throws here.
		yield return title.StartAndWaitInAnim();
		yield return 0.6f;
		for (int i = 1; i < roots.Length; ++i) {
			yield return roots[i].StartAndWaitInAnim();
			// Each entry holds for 4.6 seconds here, compared with 4.3 on page 2.
			yield return 4.6f;
			roots[i].StartOutAnim();
			yield return waitNextSec;
		}

		yield return 0.1f;
		title.StartOutAnim();

		yield return 1.0f;
		yield return UIFadeFront.WaitFaded(1f);

		page1.SetActive(false);
		StopDebri();
	}
	
	//ページ2
	IEnumerator FlowPage2() {
		debriLoop.Start(DebriLoop());

		InactivateAllElements(page2);

		//背景を森ステージに
		BgManager.SetupBg(1);

		yield return UIFadeFront.WaitCleared(1f);

		//本編
		page2.SetActive(true);
		//それぞれ出現させる
		EndrollRoot[] roots = page2.GetComponentsInChildren<EndrollRoot>(true);
		//1個目はタイトルだからフェードアウトは効かない
		EndrollRoot title = roots[0];
		yield return title.StartAndWaitInAnim();
		yield return 0.6f;

		for (int i = 1; i < roots.Length; ++i) {
			yield return roots[i].StartAndWaitInAnim();
			yield return 4.3f;
			roots[i].StartOutAnim();
			yield return waitNextSec;
		}

		yield return 0.1f;
		title.StartOutAnim();

		yield return 1.0f;
		yield return UIFadeFront.WaitFaded(1f);

		page2.SetActive(false);
		StopDebri();
	}

	//ページ3
	IEnumerator FlowPage3() {
		//プレイヤー
		goPlayer = InstantiateGameObject(pfbFallingPlayer);
		var animPlayer = goPlayer.GetComponent<Animator>();
		var rendPlayer = goPlayer.GetComponentInChildren<Renderer>();
		// The animator and the object stay off until PlayerLoop activates the player four seconds
		// after the fade-in.
		animPlayer.enabled = false;
		goPlayer.SetActive(false);
		// Draws the falling player on the Player sorting layer.
		rendPlayer.sortingLayerID = SortingLayer.NameToID("Player");
		
		InactivateAllElements(page3);

		//スクロールを停めて落下する星に
		BgManager.SetScrollSpeedRate(scrollSpdRate);
		BgManager.SetupBg(0);

		yield return UIFadeFront.WaitCleared(1f);

		yield return 4.0f;

		//プレイヤー開始
		playerLoop.Start(PlayerLoop(goPlayer));

		//本編
		page3.SetActive(true);

		yield return 8.0f;
		//本編
		var thankyou = page3.GetComponentInChildren<Text>();
		//あ...ありがとう...って書いてるImageをフェードアウトさせる
		float sec = 2.0f;
		float curSec = sec;
		UIFadeBack.Fade(sec);
		while (curSec > 0f) {
			curSec -= Time.deltaTime;
			curSec = Mathf.Max(curSec, 0f);
			// t falls from 1 to 0 over 2 seconds, so the text alpha rises from 0 to 1; after 0.5
			// seconds it is 0.25.
			float t = curSec / sec;
			Color col = thankyou.color;
			col.a = 1f - t;
			thankyou.color = col;
			yield return null;
		}

		yield return 2.0f;
		//落下中の自機削除
		Destroy(goPlayer);

		yield return UIFadeFront.WaitFaded(2f);

		//ボタン削除
		Destroy(animExit.gameObject);

		page3.SetActive(false);

		//キャンバスおわり
		UIFadeFront.Clear(0f);
	}
	

	IEnumerator PlayerLoop(GameObject player) {
		player.SetActive(true);
		player.transform.localScale = Vector2.one;
		player.transform.position = new Vector2(0f, 6f);

		float spd = 0.8f;
		// Moves down 0.8 units per second from y 6. Unity's null check ends the loop once the
		// player is destroyed.
		while (player != null) {
			player.transform.Translate(Vector2.up * -spd * Time.deltaTime);
			yield return null;
		}
	}

	[SerializeField] GameObject pfbFallingPlayer;
	[SerializeField] GameObject pfbSpaceDebri;
	[SerializeField] GameObject pfbDebri;
	[SerializeField] GameObject pfbBtnExit;

	GameObject goEndroll;
	GameObject page0;
	GameObject page1;
	GameObject page2;
	GameObject page3;

	GameObject goPlayer;

	Animator animExit;
	Button btnExit;

	GdCoroutine mainLoop = new GdCoroutine();
	GdCoroutine playerLoop = new GdCoroutine();
	GdCoroutine debriLoop = new GdCoroutine();
	GdCoroutine loopExit = new GdCoroutine();

	List<GameObject> listDebri = new List<GameObject>();
	readonly float addy = 1334f;
	readonly float scrollSpdRate = -0.1f;
	/// <summary>
	/// The gap between one element starting its out animation and the next one starting its in
	/// animation.
	/// </summary>
	readonly float waitNextSec = 1.5f;
}
