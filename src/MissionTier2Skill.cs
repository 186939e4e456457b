/*
 * A second-tier skill mission whose generation depends on the player's progress in the
 * prerequisites of the ability named by characters 3–7 of the argument plus "000". A prerequisite
 * counts when the player is at or above its level, or one level below it and at most halfway
 * through that level's experience. The mission is generated once enough prerequisites count.
 * Unlocked stays false only when enough of them are fully met.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionTier2Skill : Mission {
	public MissionTier2Skill(MissionRow missionRow): base(missionRow){
	}
		
	public override bool GenerateMission (string tier2SkillMission) {
		Ability tier2SkillMissionAbility = ManagerScript.S.Abilities[tier2SkillMission.Substring(3, 5) + "000"];
		// The number of prerequisites that must count. With 3 prerequisites and PrereqsOptional 1,
		// two must count.
		int optionalMissionsToComplete = tier2SkillMissionAbility.PrereqsID.Count - tier2SkillMissionAbility.PrereqsOptional;
		bool generateTier2Mission = false;
		List<bool> checkedSkillLevel = new List<bool>();
		foreach (string abilityPrereq in tier2SkillMissionAbility.PrereqsID) {
			int nextLevelPosition = ManagerScript.S.UnlockedAbilities.FindIndex(x => x.Substring(0, 5) == abilityPrereq.Substring(0, 5) );
			if (nextLevelPosition < 0)
				continue;
			string currentAbilityID = ManagerScript.S.UnlockedAbilities[nextLevelPosition];
			int currentLevel = Int32.Parse(currentAbilityID.Substring(5, 3));
			int abilityPrereqLevel = Int32.Parse(abilityPrereq.Substring(5, 3));
			int nextLevel = Int32.Parse(currentAbilityID.Substring(5, 3));
			// Abilities starting with SCO or SCL skip the tier offset. For the others, tier 2 adds
			// 4 and tier 3 adds 7 to the level used to index TableLevelExp.
			if (currentAbilityID.Substring(0, 3) != "SCO" && currentAbilityID.Substring(0, 3) != "SCL") {
				switch (ManagerScript.S.Abilities[currentAbilityID].Tier) {
				case 1:
					nextLevel += 0;
					break;
				case 2:
					nextLevel += 4;
					break;
				case 3:
					nextLevel += 7;
					break;
				default:
					break;
				}
			}

			// For example, 30 stored for this ability against 100 needed gives 0.3.
			float remainingProgress = (float)ManagerScript.S.NextLevel[nextLevelPosition] / (float)ManagerScript.S.TableLevelExp[nextLevel].ExpNeeded;
			// At one level below the prerequisite, 0.3 counts and 0.6 does not.
			if (currentLevel > abilityPrereqLevel - 1 || (currentLevel == abilityPrereqLevel - 1 && remainingProgress <= 0.5f)) {
				optionalMissionsToComplete--;
				// The flag is set only at exactly zero. Later prerequisites can push the count
				// lower without clearing it.
				if (optionalMissionsToComplete == 0)
					generateTier2Mission = true;
				// True records a near-miss, one level short. False records a prerequisite that is
				// fully met.
				checkedSkillLevel.Add(currentLevel <= abilityPrereqLevel - 1);
			}
		}
		if (generateTier2Mission)
			Unlocked = checkedSkillLevel.FindAll(x => !x).Count >= tier2SkillMissionAbility.PrereqsID.Count - tier2SkillMissionAbility.PrereqsOptional  ? false : true;
		return generateTier2Mission;
	}
		
	public override bool CheckProgress(float progress, MissionManager.Triggers trigger) {
		if (Unlocked && progress <= 0 || !Unlocked) {
			SaveToMissionProgress(ID, true, string.Empty, -2);
			return true;
		}
		return false;
	}
}
