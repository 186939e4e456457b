/*
 * Generates a daily renovation-material mission for a random unlocked ability. It counts a step
 * when a trigger names the same skill string, city permitting, up to Quantity.
 */
using System.Collections.Generic;
using WyrmTale;
using UnityEngine;

public class MissionDailyMaterial : MissionDaily
{
    public MissionDailyMaterial() { }
    public MissionDailyMaterial(DailyMissionRow dailyMissionRow) : base (dailyMissionRow) {}

	public override bool GenerateMission (bool choseCityBased) {
		List<string> generatorKeys = new List<string>(ManagerScript.S.UnlockedAbilities);
		// Drops abilities with "00" at characters 3–4 and those starting with "SCL" or "SCO".
		generatorKeys.RemoveAll (x => ((x.Substring (3, 2) == "00"    ||    x.Substring (0, 3) == "SCL")    ||    x.Substring (0, 3) == "SCO"));
		if (generatorKeys.Count == 0) {
			return false;
		}

		int randomIndex = Random.Range (0, generatorKeys.Count);
		
		// Characters 5–7 of the ability key give the upper bound, so the roll runs from 1 to that
		// number.
		int decidedCount = Random.Range (1, int.Parse(generatorKeys [randomIndex].Substring(5, 3)) + 1);
		int decidedIndex = decidedCount;

		// Tier 2 adds 4 and tier 3 adds 7 to pick the mission row, while decidedIndex keeps the
		// unshifted roll for the skill string. Suppose the roll is 2, the ability is tier 2 and
		// its group is 3. The key is then "RMA03006", and the skill ends in "002".
		switch (ManagerScript.S.Abilities [generatorKeys [randomIndex]].Tier) {
		case 1:
			decidedCount = decidedCount;
			break;
		case 2:
			decidedCount += 4;
			break;
		case 3:
			decidedCount += 7;
			break;
		}

		Debug.Log("Attempting to generate daily renovation material mission with skill " + generatorKeys [randomIndex]);
		int cityIndex = ManagerScript.S.TableDailyMissionGroup [generatorKeys [randomIndex].Substring (0, 5)].Group; 

		DailyMissionRow saveMissionRow = null;
		string missionKey = "RMA" + cityIndex.ToString ("D2") + decidedCount.ToString ("D3");
		if (ManagerScript.S.TableDailyMission.TryGetValue (missionKey, out saveMissionRow)) {
			SaveToMissionProgress (saveMissionRow, choseCityBased, false, generatorKeys [randomIndex].Substring (0, 5) + decidedIndex.ToString ("D3"));
		} else {
			return false;
		}

		return true;
	}

	public override bool CheckProgress(MissionManager.Triggers trigger, string skill, float progress, float progress2)
	{
		if (trigger == ActionTrigger)
		{
			string[] splitSkill = skill.Split (new char[]{ ',' });
			// The trigger's skill text is comma-separated. Its second field must match Skill, and
			// progress2 must be 0.
			if (splitSkill [1] == Skill && progress2 == 0) {
				// The city is compared with an offset of 1 here, unlike the style and tech checks.
				if(CityBasedIndex == -1 || CityBasedIndex + 1 == ManagerScript.S.CurrentCityID) {
					if(Progress < Quantity) {
						FullDescription = FullDescription.Replace(((Quantity - Progress)).ToString(), ((Quantity - Progress - 1)).ToString());
						Progress++;
						return true;
					}
				}
			}
		}

		return false;
	}


	public override int CalculateReward (float cityBonus, int cityMultiplierIndex, bool hearts) {
		if(hearts) {
			return Mathf.CeilToInt(BaseHearts * ((Quantity - MinQuantity) / MinQuantity + 1) * cityBonus);
		}
		else {
			// Capital also scales by the city's RenovationMaterialMultiplier.
			return Mathf.CeilToInt(BaseCapital * ManagerScript.S.MissionCityMultipliers [cityMultiplierIndex].RenovationMaterialMultiplier * ((Quantity - MinQuantity) / MinQuantity + 1) * cityBonus);
		}
	}
}
