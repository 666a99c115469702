/*
 * Shows a debug panel while MMInput's pause event is on and applies its edits when it turns off.
 * Opening copies the current stage, background, skill points, language, playerMuteki flag, info
 * printing and difficulty into the controls. Closing parses them back into those settings and
 * rebuilds the background. The subscription is made in Start and removed in OnDestroy, and the two
 * buttons are wired in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class MMDebug : GdMonoBehaviour
{
	[SerializeField]
	private GameObject uiCanvas;
	
	[SerializeField] [Space(10)]
	private InputField inputStageNo;
	[SerializeField]
	private InputField inputBgNo;
	[SerializeField]
	private InputField inputSkillPt;
	[SerializeField]
	private Toggle tglJp;
	[SerializeField]
	private Toggle tglEn;
	[SerializeField]
	private Toggle tglMuteki;
	[SerializeField]
	private Toggle tglPrintInfo;
	[SerializeField]
	private Button btnResetAllData;
	[SerializeField]
	private Button btnEnableAllSkills;
    [SerializeField]
    private Dropdown ddDifficulty;


    public void OnDebugPause( bool enable )
	{
		uiCanvas.SetActive(enable);	// 本当は Activeじゃなくて Show あたりに出来たらいいのだけれど

		if( enable )	// polling
		{
			// ここに IsShowing() みたいな関数があればいいのだよね…
			inputStageNo.text = StageManager.dbgStageNo.ToString();
			inputBgNo.text = BgManager.dbgBgNo.ToString();
			inputSkillPt.text = PlayerSkill.instance.dbgSkillPoint.ToString();
			bool isJp = GameManager.lang == Lang.JP;
			tglJp.isOn = isJp;
			tglEn.isOn = !isJp;
			tglMuteki.isOn = GameManager.playerMuteki;
			tglPrintInfo.isOn = PlayerProgressManager.printInfo;
            // The dropdown's option order must match the order of the Difficulty enum, since the
            // index is cast directly in both directions.
            ddDifficulty.value = (int)GameManager.difficulty;
        }
        else
		{
			// The fields must hold integer text; int.Parse throws otherwise, and the settings
			// after it are not applied.
			int stageNo = int.Parse(inputStageNo.text);
			StageManager.dbgStageNo = stageNo;

			int bgNo = int.Parse(inputBgNo.text);
			BgManager.dbgBgNo = bgNo;
			BgManager.SetupBg();

			int skillPoint = int.Parse(inputSkillPt.text);
			PlayerSkill.instance.dbgSkillPoint = skillPoint;
			// A positive skill point count also turns dbgStartSkill on; zero or less turns it off.
			PlayerSkill.instance.dbgStartSkill = (0 < skillPoint);

			// Only tglJp is read back; tglEn just shows the opposite state.
			GameManager.lang = tglJp.isOn ? Lang.JP : Lang.EN;
			GameManager.playerMuteki = tglMuteki.isOn;
			PlayerProgressManager.printInfo = tglPrintInfo.isOn;
            GameManager.difficulty = (Difficulty)ddDifficulty.value;
        }
	}
	
	
	void OnDestroy()
	{
		MMInput.eventOnPause -= OnDebugPause;
	}

	void Awake()
	{
		btnResetAllData.onClick.AddListener(
			()=>
			{
				MMPlayerPrefsManager.instance.ResetPrefs();
			}
		);
		btnEnableAllSkills.onClick.AddListener(
			()=>
			{
				MMUnlockManager.instance.Dbg_AllOnHasAchievedAlready();

				MMAchievementManager.instance.Save();
			}
		);
	}

	// Use this for initialization
	void Start () {
		// Subscribe
		MMInput.eventOnPause += OnDebugPause;
		
		uiCanvas.SetActive(false);
	}
}
