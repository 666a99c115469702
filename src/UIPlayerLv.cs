/*
 * HUD for the player's missile holder. Start subscribes to its level-up, combo and combo-end
 * events, and Update copies level, skill points and the experience gauge every frame. Combo rate
 * and exp bonus refresh only while onCombo is set. OnCombo sets it, and OnFinishCombo or OnDisable
 * clears it. The combo count appears in one of four NumControllers chosen by digit count.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerLv : GdMonoBehaviour {
	
	[SerializeField]
	private GameObject pfbLvUp;

	[SerializeField]
	private Animator anmCombo;

	[SerializeField]
	private NumController numLv;

	[SerializeField]
	private NumController numCombo1;

	[SerializeField]
	private NumController numCombo10;

	[SerializeField]
	private NumController numCombo100;

	[SerializeField]
	private NumController numCombo1000;

	[SerializeField]
	private NumController numExpBonus;

	[SerializeField]
	private NumController numSkillPt;

	[SerializeField]
	private GameObject goNumCombo1;

	[SerializeField]
	private GameObject goNumCombo10;

	[SerializeField]
	private GameObject goNumCombo100;

	[SerializeField]
	private GameObject goNumCombo1000;

	[SerializeField]
	private Image imgGauge;

	[SerializeField]
	private Image imgComboRate;


	[SerializeField]
	[Space(10)]
	private AudioClip seLvUp;


	//--

	private PlayerMissileHolder playerMissile;

	private bool onCombo = false;

	private Animator anmLvUp;

	private string anmNamePlayCombo = "Combo";
	private string anmNameStopCombo = "Combo_disable";


	#region unity event function
	void Start() {
		// GameManager.player must already exist with a PlayerMissileHolder when this Start runs.
		this.playerMissile = GameManager.player.GetComponent<PlayerMissileHolder>();
		this.playerMissile.eventOnLvUp += OnLvUp;
		this.playerMissile.eventOnCombo += OnCombo;
		this.playerMissile.eventOnFinishCombo += OnFinishCombo;
	}
	void OnDisable() {
		// After re-enabling, the combo gauge and bonus stay frozen until the next combo event.
		this.onCombo = false;
	}

	void Update() {
		this.numLv.num = this.playerMissile.curLv;
		this.numSkillPt.num = PlayerSkill.instance.skillPoint;
		this.imgGauge.fillAmount = this.playerMissile.expRate;

		if( this.onCombo ) {
			this.imgComboRate.fillAmount = this.playerMissile.curComboRate;

			// Converts to a whole percentage, rounding half up for non-negative values: expBonus
			// 0.237 gives 23.7 + 0.5 = 24.2, shown as 24.
			int bonus = (int)(this.playerMissile.expBonus * 100.0f + 0.5f);
			this.numExpBonus.num = bonus;
		}
	}
	#endregion

	//
	// レベルアップ時
	//
	void OnLvUp( int lv ) {

		// エフェクト生成
		InstantiateGameObject(this.pfbLvUp);

		// SE
		SoundPlayer.Play(this.seLvUp, 0.5f);
	}

	//
	// コンボが起きた時
	//
	void OnCombo( int combo, int add ) {

		// コンボ開始
		this.onCombo = true;

		// コンボ表示開始
		this.anmCombo.gameObject.SetActive(true);

		// 再生
		// fullPathHash is the hash of the state's path: layer and name.
		if( this.anmCombo.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer." + this.anmNamePlayCombo) ) {
			this.anmCombo.Play(this.anmNamePlayCombo);
		}

		// 桁数表示
		if( combo < 10 ) {
			this.goNumCombo1.SetActive(true);
			this.goNumCombo10.SetActive(false);
			this.goNumCombo100.SetActive(false);
			this.goNumCombo1000.SetActive(false);

			this.numCombo1.num = combo;
		}
		else if( combo < 100 ) {
			this.goNumCombo1.SetActive(false);
			this.goNumCombo10.SetActive(true);
			this.goNumCombo100.SetActive(false);
			this.goNumCombo1000.SetActive(false);

			this.numCombo10.num = combo;
		}
		else if( combo < 1000 ) {
			this.goNumCombo1.SetActive(false);
			this.goNumCombo10.SetActive(false);
			this.goNumCombo100.SetActive(true);
			this.goNumCombo1000.SetActive(false);

			this.numCombo100.num = combo;
		}
		else {
			this.goNumCombo1.SetActive(false);
			this.goNumCombo10.SetActive(false);
			this.goNumCombo100.SetActive(false);
			this.goNumCombo1000.SetActive(true);

			this.numCombo1000.num = combo;
		}
	}

	//
	// コンボ終了時
	//
	void OnFinishCombo() {

		// Stops Update refreshing the combo rate and bonus, leaving their last values on screen.
		this.onCombo = false;

		// コンボ停止演出開始
		if( this.anmCombo != null ) {
			// The combo object stays active; only its animation switches to the disabled state.
			this.anmCombo.Play(this.anmNameStopCombo);
		}
	}
}
