/*
 * A first-tier skill mission that unlocks when its skill is not yet unlocked or is below level 2.
 * It reports progress once the mission is locked, or unlocked with progress at or below zero.
 */
using System;
using UnityEngine;

public class MissionTier1Skill : Mission {
	public MissionTier1Skill(MissionRow missionRow): base(missionRow){}

	public override bool GenerateMission (string skillMission = "") {
		// Characters 3–7 of the mission ID are matched against the first five characters of each
		// unlocked ability ID, whose characters 5–7 hold its level.
		int nextLevelPosition = ManagerScript.S.UnlockedAbilities.FindIndex(x => x.Substring(0, 5) == ID.Substring(3, 5) );
		if (nextLevelPosition > -1) {
			if (Int32.Parse(ManagerScript.S.UnlockedAbilities[nextLevelPosition].Substring(5, 3)) < 2) {
				Unlocked = true;
			}
		} else {
			Unlocked = true;
		}
		return true;
	}

	public override bool CheckProgress(float progress, MissionManager.Triggers trigger) {
		// This reads as (Unlocked and progress ≤ 0) or not Unlocked.
		if (Unlocked && progress <= 0 || !Unlocked) {
			Debug.Log("Mission " + ID + " progress updated to " + progress);
			SaveToMissionProgress(ID, true, string.Empty, -2);
			return true;
		}
		return false;
	}
}
