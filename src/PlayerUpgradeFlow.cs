/*
 * Runs the player upgrade screen as a coroutine. The constructor turns off the pause button, runs
 * the achievement check and starts Loop. The owner must then call Update each frame until it
 * returns true. Loop blocks missiles, opens the screen and waits for its finish event. It then
 * recharges the shield and turns missiles and the pause button back on.
 */
using System;
using System.Collections;

//
// プレイヤーレベルアップフロー
//
public class PlayerUpgradeFlow {

	private GdCoroutine loop = new GdCoroutine();

	public PlayerUpgradeFlow( bool forceExit ) {
		PauseFlow.EnablePauseButton(false);
		MMAchievementManager.instance.JudgeBeforeUpdate();
		this.loop.Start(Loop(forceExit));
	}

	/// <summary>
	/// Call once per frame; returns true once Loop has run to its end, which happens only after the
	/// upgrade screen raised its finish event.
	/// </summary>
	public bool Update() {
		this.loop.Update();
		return this.loop.ended;
	}

	IEnumerator Loop( bool forceExit ) {
		//-- プレイヤー変身実施ループ ---------*/
		bool ended = false;
		// The captured flag lets the screen's finish event end the wait below; keeping the
		// delegate in a variable allows the same instance to be unsubscribed later.
		Action onFinish = () => {
			ended = true;
		};


		// ミサイル発射を禁止
		GameManager.enablePlayerMissileHolder = false;

		// アップグレード画面開始
		UIPlayerUpgrade.eventOnFinish += onFinish;
		UIPlayerUpgrade.Open(forceExit);

		while( !ended ) {
			yield return null;
		}

		// シールドへ補充
		GameManager.RechargePlayerShield();

		// ミサイル発射の許可
		GameManager.enablePlayerMissileHolder = true;

		// アップグレード画面完了
		UIPlayerUpgrade.eventOnFinish -= onFinish;
		//-------- おわり --- */

		PauseFlow.EnablePauseButton(true);
	}
}
