/*
 * Extends the road builder with hard blocks placed at even length intervals among normal ones,
 * with the count per zone taken from hardNum.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoadWithHard : Road {
	[SerializeField]
	protected GameObject[] pfbHardBlocks;

	[SerializeField]
	private int[] hardNum;

	protected GameObject[] blocksHard;

	protected override void HookCalcProperties() {
		blocksHard = CreateFlippedPfbs(pfbHardBlocks);
		RoadBlock.CalcProperties(blocksHard);
	}

	protected override IEnumerator HookCreateRoad() {
		var listNormal = CreateListFromPfbs(blocksNormal);
		var listHard = CreateListFromPfbs(blocksHard);

		var len = this.length * GameParam.scrollSpeedRate;

		// Zones past the array get none, and Normal difficulty divides by three with integer
		// division, so 2 becomes 0.
		var zoneHardNum = zoneNo >= hardNum.Length ? 0 : hardNum[zoneNo];
		if(GameManager.difficulty == Difficulty.Normal) {
			zoneHardNum /= 3;
		}
		// With len 300 and 2 hard blocks the interval is 100, so hard blocks are tried once actLen
		// passes 100 and again past 200.
		var addHardRate = 1f / (zoneHardNum + 1);
		var addHardLen = len * addHardRate;

		var nextHardLen = addHardLen;

		var usedNormal = new List<string>();
		var usedHard = new List<string>();

		yield return null;

		while(actLen < len) {
			var createHard = false;

			// If no unused hard block fits, a normal block is placed and nextHardLen stays the
			// same, so the next pass tries again.
			if(nextHardLen < actLen) {
				var list = FilterByLimitCenter(listHard);
				FilterByNameList(list, usedHard);

				if(list.Count > 0) {
					var block = CreateBlock(list);
					createHard = true;
					nextHardLen += addHardLen;

					usedHard.Add(block.name);
				}
			}

			if(!createHard) {
				var list = FilterByLimitCenter(listNormal);

				// Early in zone 0, steep blocks are left out.
				if(zoneNo == 0 && (actLen / len) < 0.1f) {
					list.RemoveAll(e => Mathf.Abs(e.slopeX) > 0.5f);
				}

				FilterByNameList(list, usedNormal);

				// If filtering leaves nothing, block is null and the base loop below fills the rest.
				var block = CreateBlock(list);
				if(block == null) {
					break;
				}

				if(block.useOnlyOnce) {
					usedNormal.Add(block.name);
				}
			}

			yield return null;
		}

		// After the loop actLen is at least len unless filtering ran out; then the base loop adds the rest.
		yield return base.HookCreateRoad();
	}
}
