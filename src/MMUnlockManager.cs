/*
 * Groups achievements into six unlock items, three per tier: shot, backup and shield. An item
 * counts as unlocked only when every one of its achievements has hasAchievedAlready set.
 * MMUnlockManager.Awake builds the items, registers every achievement with MMAchievementManager,
 * loads the saved flags, and only then reads unlockLv to register the current tier's achievements
 * for judging. The tier accessors and ConvertThisTimeToAlready use tier-1 items at level 0 and
 * tier-2 items at any higher level.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class MMUnlockItem {
	protected List<MMAchievement> achievement = new List<MMAchievement>();

	public MMAchievement GetAchievement(int i) {
		return achievement[i];
	}

	/// <summary>
	/// 実績をとった状態をきれいにしてから撮ろう！
	/// </summary>
	public void ConvertThisTimeToAlready() {
		for (int i = 0; i < achievement.Count; ++i) {
			achievement[i].ConvertThisTimeToAlready();
		}
	}

	public int achievementNum { get { return achievement.Count; } }

	public bool hasAchievedAnyway { get { return hasAchievedAlready || hasAchievedThisTime; } }

	public bool hasAchievedAlready {
		get {
			// An item with no achievements would count as unlocked.
			for (int i = 0; i < achievement.Count; ++i) {
				if (!achievement[i].hasAchievedAlready)
					return false;
			}
			return true;
		}
	}

	/// <summary>
	/// True only if every achievement is done now or earlier and at least one is done now. A
	/// already and B now gives true; both already gives false; A now and B not done gives false.
	/// </summary>
	public bool hasAchievedThisTime {
		get {
			bool flag = false;
			for (int i = 0; i < achievement.Count; ++i) {
				if (achievement[i].hasAchievedThisTime) {
					flag = true;
					continue;
				}
				if (achievement[i].hasAchievedAlready) continue;
				return false;
			}
			return flag;
		}
	}



	public void Dbg_OnHasAchievedAlready() {
		int n = achievement.Count;
		for (int i = 0; i < n; ++i) {
			achievement[i].Dbg_OnHasAchievedAlready();
		}
	}
}



public class Unlock_Shot1 : MMUnlockItem {
	// -------------------
	//   Constructors
	// -------------------
	public Unlock_Shot1() {
		achievement.Add(new Ach_Shot1_ShotLv());
		achievement.Add(new Ach_Shot1_Kill());
	}
}

public class Unlock_Backup1 : MMUnlockItem {
	// -------------------
	//   Constructors
	// -------------------
	public Unlock_Backup1() {
		achievement.Add(new Ach_Backup1_BackupLv());
		achievement.Add(new Ach_Backup1_Combo());
	}
}

public class Unlock_Shield1 : MMUnlockItem {
	// -------------------
	//   Constructors
	// -------------------
	public Unlock_Shield1() {
		achievement.Add(new Ach_Shield1_ShieldLv());
		achievement.Add(new Ach_Shield1_ShieldBreak());
	}
}

public class Unlock_Shot2 : MMUnlockItem {
	// -------------------
	//   Constructors
	// -------------------
	public Unlock_Shot2() {
		achievement.Add(new Ach_Shot2_ShotLv());
		achievement.Add(new Ach_Shot2_Kill());
		achievement.Add(new Ach_Shot2_ShotLv0());
	}
}

public class Unlock_Backup2 : MMUnlockItem {
	// -------------------
	//   Constructors
	// -------------------
	public Unlock_Backup2() {
		achievement.Add(new Ach_Backup2_BackupLv());
		achievement.Add(new Ach_Backup2_Combo());
		achievement.Add(new Ach_Backup2_NoHitWall());
	}
}

public class Unlock_Shield2 : MMUnlockItem {
	// -------------------
	//   Constructors
	// -------------------
	public Unlock_Shield2() {
		achievement.Add(new Ach_Shield2_ShieldLv());
		achievement.Add(new Ach_Shield2_ShieldBreak());
		achievement.Add(new Ach_Shield2_ShieldLv0());
	}
}



public partial class MMUnlockManager : GdSingleton<MMUnlockManager> {

	MMUnlockItem unlock_shot1;
	MMUnlockItem unlock_backup1;
	MMUnlockItem unlock_shield1;

	MMUnlockItem unlock_shot2;
	MMUnlockItem unlock_backup2;
	MMUnlockItem unlock_shield2;

	List<MMUnlockItem> listUnlockItem = new List<MMUnlockItem>();

	public bool unlocked_shot1 { get { return unlock_shot1.hasAchievedAlready; } }
	public bool unlocked_backup1 { get { return unlock_backup1.hasAchievedAlready; } }
	public bool unlocked_shield1 { get { return unlock_shield1.hasAchievedAlready; } }

	public bool unlocked_shot2 { get { return unlock_shot2.hasAchievedAlready; } }
	public bool unlocked_backup2 { get { return unlock_backup2.hasAchievedAlready; } }
	public bool unlocked_shield2 { get { return unlock_shield2.hasAchievedAlready; } }

	/// <summary>
	/// The tier-2 items alone decide unlockLv 2, whatever the tier-1 state.
	/// </summary>
	public bool hasUnlockedAll { get { return unlockLv == 2; } }

	public bool hasAchievedThisTime {
		get {
			for (int i = 0; i < listUnlockItem.Count; ++i) {
				MMUnlockItem item = listUnlockItem[i];
				for (int j = 0; j < item.achievementNum; ++j) {
					if (item.GetAchievement(j).hasAchievedThisTime)
						return true;
				}
			}
			return false;
		}
	}



	/// <summary>
	/// Tier 2 is tested first, so its items decide level 2 even if a tier-1 item is still locked.
	/// </summary>
	public int unlockLv {
		get {
			if (unlocked_shot2 && unlocked_backup2 && unlocked_shield2) {
				return 2;
			}
			if (unlocked_shot1 && unlocked_backup1 && unlocked_shield1) {
				return 1;
			}
			return 0;
		}
	}

	/// <summary>
	/// Levels 1 and 2 both check the tier-2 items.
	/// </summary>
	public bool hasAchievedThisLevel {
		get {
			int lv = unlockLv;
			switch ( lv ) {
				case 0: {
					return unlock_shot1.hasAchievedAnyway && unlock_backup1.hasAchievedAnyway && unlock_shield1.hasAchievedAnyway;
				}
				default: {
					return unlock_shot2.hasAchievedAnyway && unlock_backup2.hasAchievedAnyway && unlock_shield2.hasAchievedAnyway;
				}
			}
		}
	}

	public MMUnlockItem unlockItem_shot {
		get {
			int lv = unlockLv;
			switch (lv) {
				case 0: return unlock_shot1;
				default: return unlock_shot2;
			}
		}
	}
	public MMUnlockItem unlockItem_backup {
		get {
			int lv = unlockLv;
			switch (lv) {
				case 0: return unlock_backup1;
				default: return unlock_backup2;
			}
		}
	}
	public MMUnlockItem unlockItem_shield {
		get {
			int lv = unlockLv;
			switch (lv) {
				case 0: return unlock_shield1;
				default: return unlock_shield2;
			}
		}
	}




	public void ConvertThisTimeToAlready() {
		// The level is read once, so converting the first item cannot switch the remaining two
		// calls to the other tier.
		int lv = unlockLv;
		switch (lv) {
			case 0: 
				unlock_shot1.ConvertThisTimeToAlready();
				unlock_backup1.ConvertThisTimeToAlready();
				unlock_shield1.ConvertThisTimeToAlready();
			break;
			default:
				unlock_shot2.ConvertThisTimeToAlready();
				unlock_backup2.ConvertThisTimeToAlready();
				unlock_shield2.ConvertThisTimeToAlready();
			break;
		}
	}


	public void Dbg_AllOnHasAchievedAlready() {
		int n = listUnlockItem.Count;
		for (int i = 0; i < n; ++i) {
			MMUnlockItem item = listUnlockItem[i];
			item.Dbg_OnHasAchievedAlready();
		}
	}
}

public partial class MMUnlockManager : GdSingleton<MMUnlockManager> {
	// -------------------
	//   MonoBehaviour
	// -------------------
	void Awake() {
		unlock_shot1 = new Unlock_Shot1();
		unlock_backup1 = new Unlock_Backup1();
		unlock_shield1 = new Unlock_Shield1();

		unlock_shot2 = new Unlock_Shot2();
		unlock_backup2 = new Unlock_Backup2();
		unlock_shield2 = new Unlock_Shield2();

		listUnlockItem.Add(unlock_shot1);
		listUnlockItem.Add(unlock_backup1);
		listUnlockItem.Add(unlock_shield1);
		listUnlockItem.Add(unlock_shot2);
		listUnlockItem.Add(unlock_backup2);
		listUnlockItem.Add(unlock_shield2);

		// All six items are registered whatever the level, so Save and Load cover both tiers.
		for (int i = 0; i < listUnlockItem.Count; ++i) {
			MMUnlockItem it = listUnlockItem[i];
			int n = it.achievementNum;
			for (int j = 0; j < n; ++j) {
				MMAchievementManager.instance.AddAchievement(it.GetAchievement(j));
			}
		}
		// This must run after registration and before unlockLv, because unlockLv reads the loaded
		// hasAchievedAlready flags.
		MMAchievementManager.instance.Load();

		// At level 2 nothing is added, so no achievement is judged.
		switch (unlockLv) {
			case 0:
				AddJudgingItem(unlock_shot1);
				AddJudgingItem(unlock_backup1);
				AddJudgingItem(unlock_shield1);
			break;
			case 1:
				AddJudgingItem(unlock_shot2);
				AddJudgingItem(unlock_backup2);
				AddJudgingItem(unlock_shield2);
			break;
		}
	}

	void AddJudgingItem(MMUnlockItem item) {
		int n = item.achievementNum;
		for (int i = 0; i < n; ++i) {
			MMAchievementManager.instance.AddJudging(item.GetAchievement(i));
		}
	}
}
