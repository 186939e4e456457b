/*
 * Generates a daily tech mission keyed "RTH" plus the first five characters of a random unlocked
 * ability. It counts a step when a trigger's skill names that ability.
 */
using System.Collections.Generic;
using WyrmTale;
using UnityEngine;

public class MissionDailyTech : MissionDaily
{
    public MissionDailyTech() { }
    public MissionDailyTech(DailyMissionRow dailyMissionRow) : base (dailyMissionRow) {}

	public override bool GenerateMission (bool choseCityBased) {
		List<string> generatorKeys = new List<string>(ManagerScript.S.UnlockedAbilities);
		// Abilities with "00" at characters 3–4 are never candidates.
		generatorKeys.RemoveAll (x => x.Substring (3, 2) == "00");

		if (generatorKeys.Count == 0) {
			return false;
		}

		int randomIndex = Random.Range (0, generatorKeys.Count);

		string generatedKey = "RTH" + generatorKeys [randomIndex].Substring(0, 5);

		DailyMissionRow saveMissionRow = null;
		if (ManagerScript.S.TableDailyMission.TryGetValue (generatedKey, out saveMissionRow)) {
			SaveToMissionProgress (saveMissionRow, choseCityBased, false);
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
			// ID characters 3–7 hold the ability prefix added at generation. The second field of
			// the trigger's skill text must start with it, and progress2 must be 0.
			if (splitSkill [1].Substring(0, 5) == ID.Substring(3, 5) && progress2 == 0) {
				if(CityBasedIndex == -1 || CityBasedIndex == ManagerScript.S.CurrentCityID) {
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
			// Hearts include the row's Multiplier. Capital instead uses the city's
			// RenovationQuantityMultiplier, and both scale by Quantity / MinQuantity and
			// cityBonus.
			return Mathf.CeilToInt(BaseHearts * Multiplier * ((Quantity - MinQuantity) / MinQuantity + 1) * cityBonus);
		}
		else {
			return Mathf.CeilToInt(BaseCapital * ManagerScript.S.MissionCityMultipliers [cityMultiplierIndex].RenovationQuantityMultiplier * ((Quantity - MinQuantity) / MinQuantity + 1) * cityBonus);
		}
	}
}
