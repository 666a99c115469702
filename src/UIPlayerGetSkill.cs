/*
 * Skill choice screen: Open stores the skill type and starts MainLoop on the singleton's
 * GdCoroutine, which Update advances. MainLoop plays the intro and draws skills from PlayerSkill.
 * It shows a panel for each drawn skill in three slots and waits for OK after a panel was picked
 * through Select. It then applies the chosen skill, removes it from PlayerSkill's list and raises
 * eventOnBeginFinishing with its sprite name. Last it plays the exit animation, hides the root and
 * raises eventOnFinish.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

//
// スキル入手画面
//
public class UIPlayerGetSkill : GdSingleton<UIPlayerGetSkill> {

	[SerializeField]
	private GameObject root;

	[SerializeField]
	private Animator anim;

	[SerializeField]
	private Image[] imgPanles;

	[SerializeField]
	private Animator[] animPanel;

	[SerializeField]
	private Text txtHead;

	[SerializeField]
	private Text txtName;

	[SerializeField]
	private Text txtDesc;

	[SerializeField]
	private Button[] btnSkill; // 0:free 1:atk 2:def

	[SerializeField]
	private Button btnOk;

	[SerializeField]
	[Header("SE")]
	private AudioClip seSelect;

	//--

	private PlayerSkill.SkillType type;

	/// <summary>
	/// Skills drawn for the current Open; Select and the OK handler index it by panel number, so a
	/// selected panel must be within its length.
	/// </summary>
	private PlayerSkillElement[] lotSkills;

	/// <summary>
	/// Loaded once in Start; GetSkillSprite searches it by name and returns null when no sprite
	/// matches.
	/// </summary>
	private Sprite[] sprSkill; // リソースフォルダから

	// 選択している番号
	private int selectNo;

	private GdCoroutine mainLoop = new GdCoroutine();

	// 完了時
	public event System.Action<string> eventOnBeginFinishing;
	// 後始末終了時
	public event System.Action eventOnFinish;

	public static void Open( PlayerSkill.SkillType type ) {
		instance.type = type;
		instance.mainLoop.Start(instance.MainLoop());
	}
	#region unity event function
	void Start() {
		this.sprSkill = Resources.LoadAll<Sprite>("Textures/UI/UI_Skill");

		this.root.SetActive(false);

		this.btnSkill[0].onClick.AddListener(() => Select(0));
		this.btnSkill[1].onClick.AddListener(() => Select(1));
		this.btnSkill[2].onClick.AddListener(() => Select(2));
	}
	#endregion

	// スキルスプライトを習得する
	public static Sprite GetSkillSprite( string name ) {
		return System.Array.Find(instance.sprSkill, (s) => s.name.Equals(name));
	}

	void Update() {
		this.mainLoop.Update();
	}

	IEnumerator MainLoop() {
		// 演出開始
		this.root.SetActive(true);
		this.anim.Play("Skill_In");

		// スキルを抽選
		this.lotSkills = GdSingleton<PlayerSkill>.instance.LotSkill(this.type);

		// パネルを準備中＋スキル抽選数分表示
		for( int i = 0; i < 3; ++i ) {
			this.animPanel[i].Play("SkillIconNotSelect");
			this.imgPanles[i].gameObject.SetActive(i < this.lotSkills.Length);
		}

		// スキルの画像設定
		for( int i = 0; i < this.lotSkills.Length; ++i ) {
			this.imgPanles[i].sprite = GetSkillSprite(this.lotSkills[i].spriteName);
		}

		// 初期値
		this.selectNo = -1;
		this.btnOk.interactable = false;
		this.txtHead.gameObject.SetActive(true);
		this.txtName.gameObject.SetActive(false);
		this.txtDesc.gameObject.SetActive(false);

		if( GameManager.lang == Lang.JP ) {
			this.txtHead.text = "新しいスキルを選択";
		}
		else {
			this.txtHead.text = "Select 1 skill";
		}

		// 完了までループ
		bool ended = false;
		// Added for this run and removed after the wait, so repeated Opens do not stack handlers
		// on the OK button.
		UnityEngine.Events.UnityAction onClickOk = () => {
			this.lotSkills[this.selectNo].Apply();
			GdSingleton<PlayerSkill>.instance.RemoveSkillFromList(this.type, this.lotSkills[this.selectNo]);
			ended = true;
		};

		this.btnOk.onClick.AddListener(onClickOk);

		while( !ended ) {
			yield return null;
		}
		this.btnOk.onClick.RemoveListener(onClickOk);

		// 終了開始時
		if( this.eventOnBeginFinishing != null ) {
			// Raised before the exit animation, while eventOnFinish comes only after the root is
			// hidden.
			this.eventOnBeginFinishing(this.lotSkills[this.selectNo].spriteName);
		}

		// 消滅演出
		this.anim.Play("Skill_Out");

		while( true ) {
			yield return null;

			// Checked after a yield, giving the Animator a frame to enter Skill_Out before the end
			// test.
			if( GdUtil.IsEndOfAnim(this.anim) ) {
				break;
			}
		}

		// 後始末
		this.root.SetActive(false);
		// 後始末終了時
		if( this.eventOnFinish != null ) {
			this.eventOnFinish();
		}
	}

	// 選択時
	private void Select( int n, bool se = true) {
		
		// The previous panel is reset only when moving to a different one; picking the same panel
		// again replays its select animation without the sound.
		if( this.selectNo != -1 && this.selectNo != n ) {
			this.animPanel[this.selectNo].Play("SkillIconNotSelect");
		}

		if( this.selectNo != n && se ) {
			SoundPlayer.Play(this.seSelect, 1f);
		}
		this.selectNo = n;

		this.animPanel[this.selectNo].Play("SkillIconSelect");

		this.btnOk.interactable = true;
		this.txtHead.gameObject.SetActive(false);
		this.txtName.gameObject.SetActive(true);
		this.txtDesc.gameObject.SetActive(true);

		// Name and description come from the drawn skill at the same index as the button pressed.
		txtName.text = this.lotSkills[n].entryName;
		txtDesc.text = this.lotSkills[n].description;
	}
}
