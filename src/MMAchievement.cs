/*
 * Models achievements that re-test a condition against live game state. The result for the current
 * run is kept in hasAchievedThisTime, apart from hasAchievedAlready, which is persisted. Load
 * reads the persisted flag by key through GdUtil, and Save writes the OR of both flags, so a
 * success in this run survives the next Load. The concrete subclasses differ only in their
 * threshold and the value they read: skill levels from PlayerSkill, or kills, max combo, shield
 * breaks or wall hits from PlayerProgressManager. Three of them instead require stage 1, zone 4
 * together with a zero condition, and they are tested only in JudgeBeforeUpdate. desc builds
 * Japanese or English text from GameManager.lang.
 */
using UnityEngine;

public abstract class MMAchievement {
	public abstract void JudgeBeforeUpdate();
	public abstract void JudgeAtGameOver();

	public abstract string desc { get; }
	/// <summary>
	/// Load and Save both use this key, so two achievements with the same key would read and
	/// overwrite one stored flag.
	/// </summary>
	public abstract string key { get; }

	// -------------------

	public bool hasAchieved { get { return hasAchievedAlready || hasAchievedThisTime; } }


	/// <summary>
	/// Set only by Load, ConvertThisTimeToAlready or the debug setter.
	/// </summary>
	public bool hasAchievedAlready { get; protected set; }
	/// <summary>
	/// Each Judge call overwrites this with the current test, so it can turn false again.
	/// MMAchievementManager stops judging an achievement once hasAchieved is true, which keeps a
	/// true result for the rest of the run.
	/// </summary>
	public bool hasAchievedThisTime { get; protected set; }

	/// <summary>
	/// Changes the flags in memory only; Save must still run for the result to persist.
	/// </summary>
	public void ConvertThisTimeToAlready() {
		if (hasAchievedThisTime) {
			hasAchievedThisTime = false;
			hasAchievedAlready = true;
		}
	}

	// -------------------
	//   Loader/Saver
	// -------------------
	public void Load() {
		// Overwrites any in-memory value; hasAchievedThisTime is left untouched.
		hasAchievedAlready = GdUtil.GetPrefBool(key);
	}

	public void Save() {
		// A run success is stored even if ConvertThisTimeToAlready was not called first.
		bool b = (hasAchievedAlready || hasAchievedThisTime);
		GdUtil.SetPrefBool(key, b);
	}


	/// <summary>
	/// Sets the flag without saving it, so a later Load clears it again unless Save runs in
	/// between.
	/// </summary>
	public void Dbg_OnHasAchievedAlready() {
		hasAchievedAlready = true;
	}
}

public class Ach_Shot1_ShotLv : MMAchievement {
	/// <summary>
	/// The shot level at which this counts as met.
	/// </summary>
	int aimLv = 7;

	// -------------------
	//   Constructors
	// -------------------
	public Ach_Shot1_ShotLv() {

	}

	// -------------------
	//   MMAchievement
	// -------------------
	public override void JudgeBeforeUpdate() {
		// Both hooks run the same test, so the result is checked during play and again at game
		// over.
		Judge();
	}

	public override void JudgeAtGameOver() {
		Judge();
	}

	public override string key { get { return "ach_shot1_shotlv"; } }

	public override string desc {
		get {
			if (GameManager.lang == Lang.JP) {
				return "ショットLV"+aimLv+"到達";
			} else {
				return "Reach Shot LV "+aimLv;
			}
		}
	}

	private void Judge() {
		// shotSpeedLv 6 gives false; 7 or more gives true.
		hasAchievedThisTime = GdSingleton<PlayerSkill>.instance.shotSpeedLv >= aimLv;
	}
}
public class Ach_Shot1_Kill : MMAchievement {

	int kill = 200;


	// -------------------
	//   Constructors
	// -------------------
	public Ach_Shot1_Kill() {

	}

	// -------------------
	//   MMAchievement
	// -------------------
	public override void JudgeBeforeUpdate() {
		Judge();
	}

	public override void JudgeAtGameOver() {
		Judge();
	}

	public override string desc {
		get {
			if (GameManager.lang == Lang.JP) {
				return kill+"キル達成";
			} else {
				return "Kill "+kill+" enemies";
			}
		}
	}

	public override string key { get { return "ach_shot1_kill"; } }

	private void Judge() {
		// The test reads PlayerProgressManager.kills directly: 199 fails and 200 passes.
		hasAchievedThisTime = PlayerProgressManager.kills >= kill;
	}
}
public class Ach_Backup1_BackupLv : MMAchievement {
	int aimLv = 7;

	// -------------------
	//   Constructors
	// -------------------
	public Ach_Backup1_BackupLv() {

	}

	// -------------------
	//   MMAchievement
	// -------------------
	public override void JudgeBeforeUpdate() {
		Judge();
	}

	public override void JudgeAtGameOver() {
		Judge();
	}

	public override string key { get { return "ach_backup1_backuplv"; } }

	public override string desc {
		get {
			if (GameManager.lang == Lang.JP) {
				return "援護ミサイルLV"+aimLv+"到達";
			} else {
				return "Reach Backup Missile LV "+aimLv;
			}
		}
	}

	private void Judge() {
		// The same test as the shot-level achievement, on backupMissileLv with threshold 7.
		hasAchievedThisTime =  GdSingleton<PlayerSkill>.instance.backupMissileLv >= aimLv;
	}
}
public class Ach_Backup1_Combo : MMAchievement {
	int combo = 50;

	// -------------------
	//   Constructors
	// -------------------
	public Ach_Backup1_Combo() {

	}

	// -------------------
	//   MMAchievement
	// -------------------
	public override void JudgeBeforeUpdate() {
		Judge();
	}

	public override void JudgeAtGameOver() {
		Judge();
	}

	public override string key { get { return "ach_backup1_combo"; } }
	
	public override string desc {
		get {
			if (GameManager.lang == Lang.JP) {
				return combo+"コンボ達成";
			} else {
				return "Chain "+combo+" combo";
			}
		}
	}

	private void Judge() {
		// maxCombo of 50 or more passes.
		hasAchievedThisTime = PlayerProgressManager.maxCombo >= combo;
	}
}
public class Ach_Shield1_ShieldLv : MMAchievement {
	int aimLv = 4;

	// -------------------
	//   Constructors
	// -------------------
	public Ach_Shield1_ShieldLv() {

	}

	// -------------------
	//   MMAchievement
	// -------------------
	public override void JudgeBeforeUpdate() {
		Judge();
	}

	public override void JudgeAtGameOver() {
		Judge();
	}

	public override string key { get { return "ach_shield1_shieldlv"; } }

	public override string desc {
		get {
			if (GameManager.lang == Lang.JP) {
				return "シールドLV"+aimLv+"到達";
			} else {
				return "Reach Shield LV "+aimLv;
			}
		}
	}

	private void Judge() {
		// A shield level of 4 or more passes.
		hasAchievedThisTime = GdSingleton<PlayerSkill>.instance.shieldLv >= aimLv;
	}
}
public class Ach_Shield1_ShieldBreak : MMAchievement {
	int cnt = 6;

	// -------------------
	//   Constructors
	// -------------------
	public Ach_Shield1_ShieldBreak() {

	}

	// -------------------
	//   MMAchievement
	// -------------------
	public override void JudgeBeforeUpdate() {
		Judge();
	}

	public override void JudgeAtGameOver() {
		Judge();
	}

	public override string key { get { return "ach_shield1_shieldbreak"; } }
	
	public override string desc {
		get {
			if (GameManager.lang == Lang.JP) {
				return "シールドで"+cnt+"回ダメージを防ぐ";
			} else {
				return "Absorb damage "+cnt+" times with shield";
			}
		}
	}

	private void Judge() {
		// Passes at six shield breaks as counted by PlayerProgressManager.cntShieldBreak.
		hasAchievedThisTime = PlayerProgressManager.cntShieldBreak >= cnt;
	}
}
public class Ach_Shot2_ShotLv : MMAchievement {
	int aimLv = 10;

	// -------------------
	//   Constructors
	// -------------------
	public Ach_Shot2_ShotLv() {
	}

	// -------------------
	//   MMAchievement
	// -------------------
	public override void JudgeBeforeUpdate() {
		Judge();
	}

	public override void JudgeAtGameOver() {
		Judge();
	}

	public override string key { get { return "ach_shot2_shotlv"; } }

	public override string desc {
		get {
			if (GameManager.lang == Lang.JP) {
				return "ショットLV"+aimLv+"到達";
			} else {
				return "Reach Shot LV "+aimLv;
			}
		}
	}

	private void Judge() {
		// Same rule as Ach_Shot1_ShotLv with threshold 10, under its own key.
		hasAchievedThisTime = GdSingleton<PlayerSkill>.instance.shotSpeedLv >= aimLv;
	}
}
public class Ach_Shot2_ShotLv0 : MMAchievement {


	int stageNo = 1;
	int zoneNo = 4;

	// -------------------
	//   Constructors
	// -------------------
	public Ach_Shot2_ShotLv0() {
	}

	// -------------------
	//   MMAchievement
	// -------------------
	public override void JudgeBeforeUpdate() {
		// True only at a judge call made while the stage is 1, the zone is 4 and shotSpeedLv is 0;
		// since judging stops once it is true, one such call is enough.
		hasAchievedThisTime =
			GdSingleton<StageManager>.instance.stageNo == stageNo &&
			GdSingleton<StageManager>.instance.zoneNo == zoneNo &&
			GdSingleton<PlayerSkill>.instance.shotSpeedLv == 0;
	}

	/// <summary>
	/// Empty, so game over never sets or clears this achievement.
	/// </summary>
	public override void JudgeAtGameOver() {
		
	}

	public override string key { get { return "ach_shot2_shotlv0"; } }

	public override string desc {
		get {
			if (GameManager.lang == Lang.JP) {
				// With these fields the text reads stage 1, zone 4 as "1-4".
				return "ショットLV0で"+stageNo+"-"+zoneNo+"クリア";
			} else {
				return "Beat "+stageNo+"-"+zoneNo+" with Shot LV 0";
			}
		}
	}
}
public class Ach_Shot2_Kill : MMAchievement {

	int kill = 500;


	// -------------------
	//   Constructors
	// -------------------
	public Ach_Shot2_Kill() {

	}

	// -------------------
	//   MMAchievement
	// -------------------
	public override void JudgeBeforeUpdate() {
		Judge();
	}

	public override void JudgeAtGameOver() {
		Judge();
	}

	public override string desc {
		get {
			if (GameManager.lang == Lang.JP) {
				return kill+"キル達成";
			} else {
				return "Kill "+kill+" enemies";
			}
		}
	}

	public override string key { get { return "ach_shot2_kill"; } }

	private void Judge() {
		// Threshold 500 against the same kills counter as Ach_Shot1_Kill.
		hasAchievedThisTime = PlayerProgressManager.kills >= kill;
	}
}
public class Ach_Backup2_BackupLv : MMAchievement {
	int aimLv = 10;

	// -------------------
	//   Constructors
	// -------------------
	public Ach_Backup2_BackupLv() {

	}

	// -------------------
	//   MMAchievement
	// -------------------
	public override void JudgeBeforeUpdate() {
		Judge();
	}

	public override void JudgeAtGameOver() {
		Judge();
	}

	public override string key { get { return "ach_backup2_backuplv"; } }

	public override string desc {
		get {
			if (GameManager.lang == Lang.JP) {
				return "援護ミサイルLV"+aimLv+"到達";
			} else {
				return "Reach Backup Missile LV "+aimLv;
			}
		}
	}

	private void Judge() {
		// backupMissileLv 10 or more passes.
		hasAchievedThisTime =  GdSingleton<PlayerSkill>.instance.backupMissileLv >= aimLv;
	}
}
public class Ach_Backup2_Combo : MMAchievement {
	int combo = 100;

	// -------------------
	//   Constructors
	// -------------------
	public Ach_Backup2_Combo() {

	}

	// -------------------
	//   MMAchievement
	// -------------------
	public override void JudgeBeforeUpdate() {
		Judge();
	}

	public override void JudgeAtGameOver() {
		Judge();
	}

	public override string key { get { return "ach_backup2_combo"; } }
	
	public override string desc {
		get {
			if (GameManager.lang == Lang.JP) {
				return combo+"コンボ達成";
			} else {
				return "Chain "+combo+" combo";
			}
		}
	}

	private void Judge() {
		// maxCombo 100 or more passes.
		hasAchievedThisTime = PlayerProgressManager.maxCombo >= combo;
	}
}
public class Ach_Backup2_NoHitWall : MMAchievement {
	

	int stageNo = 1;
	int zoneNo = 4;

	// -------------------
	//   Constructors
	// -------------------
	public Ach_Backup2_NoHitWall() {
	}

	// -------------------
	//   MMAchievement
	// -------------------
	public override void JudgeBeforeUpdate() {
		// Holds while in stage 1, zone 4 with cntHitToWall still 0; any wall hit before that point
		// keeps it false.
		hasAchievedThisTime =
			GdSingleton<StageManager>.instance.stageNo == stageNo &&
			GdSingleton<StageManager>.instance.zoneNo == zoneNo &&
			PlayerProgressManager.cntHitToWall == 0;
	}

	public override void JudgeAtGameOver() {
		
	}

	public override string key { get { return "ach_backup2_nohitwall"; } }

	public override string desc {
		get {
			if (GameManager.lang == Lang.JP) {
				return "壁に衝突しないで"+stageNo+"-"+zoneNo+"クリア";
			} else {
				return "Beat "+stageNo+"-"+zoneNo+" without hitting a wall";
			}
		}
	}
}
public class Ach_Shield2_ShieldLv : MMAchievement {
	int aimLv = 7;

	// -------------------
	//   Constructors
	// -------------------
	public Ach_Shield2_ShieldLv() {
	}

	// -------------------
	//   MMAchievement
	// -------------------
	public override void JudgeBeforeUpdate() {
		Judge();
	}

	public override void JudgeAtGameOver() {
		Judge();
	}

	public override string key { get { return "ach_shield2_shieldlv"; } }

	public override string desc {
		get {
			if (GameManager.lang == Lang.JP) {
				return "シールドLV"+aimLv+"到達";
			} else {
				return "Reach Shield LV "+aimLv;
			}
		}
	}

	private void Judge() {
		// shieldLv 7 or more passes.
		hasAchievedThisTime = GdSingleton<PlayerSkill>.instance.shieldLv >= aimLv;
	}
}
public class Ach_Shield2_ShieldBreak : MMAchievement {
	int cnt = 12;

	// -------------------
	//   Constructors
	// -------------------
	public Ach_Shield2_ShieldBreak() {

	}

	// -------------------
	//   MMAchievement
	// -------------------
	public override void JudgeBeforeUpdate() {
		Judge();
	}

	public override void JudgeAtGameOver() {
		Judge();
	}

	public override string key { get { return "ach_shield2_shieldbreak"; } }
	
	public override string desc {
		get {
			if (GameManager.lang == Lang.JP) {
				return "シールドで"+cnt+"回ダメージを防ぐ";
			} else {
				return "Absorb damage "+cnt+" times with shield";
			}
		}
	}

	private void Judge() {
		// Twelve or more shield breaks pass.
		hasAchievedThisTime = PlayerProgressManager.cntShieldBreak >= cnt;
	}
}


public class Ach_Shield2_ShieldLv0 : MMAchievement {
	

	int stageNo = 1;
	int zoneNo = 4;

	// -------------------
	//   Constructors
	// -------------------
	public Ach_Shield2_ShieldLv0() {
	}

	// -------------------
	//   MMAchievement
	// -------------------
	public override void JudgeBeforeUpdate() {
		// Like Ach_Shot2_ShotLv0, but with shieldLv 0 in place of shotSpeedLv 0.
		hasAchievedThisTime =
			GdSingleton<StageManager>.instance.stageNo == stageNo &&
			GdSingleton<StageManager>.instance.zoneNo == zoneNo &&
			GdSingleton<PlayerSkill>.instance.shieldLv == 0;
	}

	public override void JudgeAtGameOver() {
		
	}

	public override string key { get { return "ach_shield2_shieldlv0"; } }

	public override string desc {
		get {
			if (GameManager.lang == Lang.JP) {
				return "シールドLV0で"+stageNo+"-"+zoneNo+"クリア";
			} else {
				return "Beat "+stageNo+"-"+zoneNo+" with Shield LV 0";
			}
		}
	}
}
