/*
 * Holds every registered achievement for bulk Load and Save, and a separate list of the ones
 * currently judged. Judge calls the chosen hook on each judged achievement that is not yet
 * achieved.
 */
using System.Collections.Generic;
using UnityEngine;

public class MMAchievementManager : GdSingleton<MMAchievementManager> {

	List<MMAchievement> listAchievement = new List<MMAchievement>();
	/// <summary>
	/// Only achievements added here are evaluated; registering with AddAchievement alone never
	/// judges one.
	/// </summary>
	List<MMAchievement> listJudging = new List<MMAchievement>();

	// -------------------
	//   Public
	// -------------------
	public void AddAchievement(MMAchievement achievement) {
		listAchievement.Add(achievement);
	}

	public void AddJudging(MMAchievement ach) {
		listJudging.Add(ach);
	}

	public void JudgeBeforeUpdate() {
		Judge(JudgeType.BeforeUpdate);

	}

	public void JudgeAtGameOver() {
		Judge(JudgeType.AtGameOver);
	}

	enum JudgeType : int {
		BeforeUpdate,
		AtGameOver,
	}



	// -------------------
	//   Loader/Saver
	// -------------------
	public void Save() {
		for (int i = 0; i < listAchievement.Count; ++i) {
			listAchievement[i].Save();
		}
	}
	public void Load() {
		for (int i = 0; i < listAchievement.Count; ++i) {
			listAchievement[i].Load();
		}
	}


	void Judge(JudgeType t) {
		for (int i = 0; i < listJudging.Count; ++i) {
			MMAchievement itmAchievement = listJudging[i];
			// Skipping achieved entries freezes a true result, so a later failure in the same run
			// cannot clear it.
			if (itmAchievement.hasAchieved) continue;

			switch (t) {
				case JudgeType.BeforeUpdate: listJudging[i].JudgeBeforeUpdate(); break;
				case JudgeType.AtGameOver: listJudging[i].JudgeAtGameOver(); break;
			}
		}

	}
}
