using System.Collections;

/// <summary>
/// Runs the current stage: zones 0 to 3 in order, each a zone driver from ZoneHolder, with the
/// stage's background, music, banners and the upgrade screen between zones. cleared turns true
/// when the boss zone has ended.
/// </summary>
public class StageManager : GdSingleton<StageManager> {
	#region static
	/// <summary>
	/// Debug start stage of a new run; 0 starts at stage 1.
	/// </summary>
	public static int dbgStageNo { get; set; }
	public static bool cleared { get { return instance._cleared; } }
	/// <summary>
	/// True once the last stage has been cleared.
	/// </summary>
	public static bool allStageCleared { get { return instance._allStageCleared; } }
	/// <summary>
	/// Progress of the running zone, 0 to 1.
	/// </summary>
	public static float curProgress {
		get { return instance.curZone != null ? instance.curZone.curProgress : 0f; }
	}

	/// <summary>
	/// Starts the current stage and returns at once; Update runs it.
	/// </summary>
	public static void SetupStage() {
		instance._SetupStage();
	}
	#endregion

	/// <summary>
	/// 1-based stage number.
	/// </summary>
	public int stageNo { get; set; }
	/// <summary>
	/// Zone as shown to the player: 1 to 4, 4 the boss; it holds the zone just ended until the
	/// next one begins.
	/// </summary>
	public int zoneNo { get; private set; }

	readonly int lastStageNo = 4;
	readonly int zoneNum = 4;
	bool _cleared;
	bool _allStageCleared;
	bool hasStarted;
	ZoneInStage curZone;
	GdCoroutine loopStage = new GdCoroutine();

	public void GoToNextStage() {
		stageNo++;
		_cleared = false;
	}

	void _SetupStage() {
		// The first stage of a run may be replaced by the debug start stage.
		if (!hasStarted && dbgStageNo > 0) {
			stageNo = dbgStageNo;
		}
		loopStage.Start(LoopStage(hasStarted));
		hasStarted = true;
	}

	void Update() {
		loopStage.Update();
	}

	IEnumerator LoopStage(bool comeFromStageBefore) {
		BgManager.dbgBgNo = stageNo;
		BgManager.SetupBg();
		BgmPlayer.PlayStageBgm(stageNo);

		// After the stage before, the player flew off the top; it comes back in from below.
		if (comeFromStageBefore) {
			GameManager.BeginPlayerActing_GoInside();
			while (!GameManager.playerActingEnded) {
				yield return null;
			}
		}
		GameManager.enablePlayerControl = true;

		for (int i = 0; i < zoneNum; i++) {
			zoneNo = i + 1;
			if (i == zoneNum - 1) {
				// Stage 4's boss has its own music before it switches to the final one itself.
				if (stageNo == lastStageNo) {
					BgmPlayer.PlayPreFinalBoss();
				}
				else {
					BgmPlayer.PlayBoss();
				}
			}
			UIStageNoMgr.StartStage(stageNo, zoneNo);

			curZone = ZoneHolder.CreateZone(stageNo, i);
			while (!curZone.zoneEnded) {
				yield return null;
			}
			Destroy(curZone.gameObject);

			// Between zones, the upgrade screen when there are points to spend.
			if (PlayerSkill.instance.skillPoint > 0) {
				PlayerUpgradeFlow flow = new PlayerUpgradeFlow(false);
				while (!flow.Update()) {
					yield return null;
				}
			}
		}

		UIStageNoMgr.ClearStage(stageNo, zoneNo);
		_allStageCleared = stageNo >= lastStageNo;

		// Between stages the player leaves through the top. The boss stopped the combo; the next
		// stage starts with it running (the final boss resets it itself).
		if (!_allStageCleared) {
			GameManager.ResetPlayerCombo();
			GameManager.enablePlayerControl = false;
			GameManager.BeginPlayerActing_GoOutside();
			while (!GameManager.playerActingEnded) {
				yield return null;
			}
		}

		_cleared = true;
	}
}
