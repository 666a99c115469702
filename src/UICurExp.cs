/*
 * Shows the accumulated experience through a NumController, with a button that toggles whether the
 * numbers are visible. The on/off choice is loaded from a pref bool in Start and saved back in
 * OnDestroy. While shown, LateUpdate copies PlayerProgressManager.exp to the display only when it
 * changed.
 */
using UnityEngine;
using UnityEngine.UI;

//
// 累積経験値
//
public class UICurExp : GdMonoBehaviour {

	[SerializeField]
	private NumController ctrl;

	[SerializeField]
	private GameObject goNums;

	[SerializeField]
	private Button btn;

	[SerializeField]
	private AudioClip se;



	/// <summary>
	/// Last value written to the display; it starts at 0, matching ctrl.num after Start, so an exp
	/// of 0 causes no write.
	/// </summary>
	private int preExp = 0;

	private bool enablePrint = false;
	private readonly string key = "sys_enable_print_exp";



	//-- methods -------------------------------------*/

	//
	// 表示を有効化／無効化する
	//
	private void EnablePrint( bool b ) {
		this.enablePrint = b;

		this.goNums.SetActive(b);
	}

	void Start() {
		// インスペクタのテキスト用
		this.ctrl.num = 10;
		this.ctrl.num = 0;
		
		// 表示のON/OFF設定を習得
		bool b = GdUtil.GetPrefBool(this.key);
		this.EnablePrint(b);

		// ボタンの押下時
		this.btn.onClick.AddListener(
			() => {
				// Toggles from the current field, so two presses restore the original state; the
				// new state is saved only in OnDestroy.
				bool e = !this.enablePrint;

				SoundPlayer.Play(this.se, 1f);

				this.EnablePrint(e);
			}
		);
	}

	private void OnDestroy() {
		// 表示のON/OFF設定を保存
		GdUtil.SetPrefBool(this.key, this.enablePrint);
	}

	void LateUpdate() {
		// While hidden, preExp is not updated, so after re-enabling the next frame writes the
		// current value if it differs.
		if( !this.enablePrint ) {
			return;
		}

		int exp = PlayerProgressManager.exp;

		if( this.preExp != exp ) {
			this.preExp = exp;

			this.ctrl.num = exp;
		}
	}
}
