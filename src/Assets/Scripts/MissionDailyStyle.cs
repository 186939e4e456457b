/*
 * Generates a daily style mission from "STY" rows whose Group does not exceed NeighborhoodLvl. It
 * counts a step when the trigger's first skill field equals Threshold, up to Quantity.
 */
using System.Collections.Generic;
using WyrmTale;
using UnityEngine;

public class MissionDailyStyle : MissionDaily
{
    public MissionDailyStyle() { }
    public MissionDailyStyle(DailyMissionRow dailyMissionRow) : base (dailyMissionRow) {}

	public override bool GenerateMission (bool choseCityBased) {
		DailyMissionRow saveMissionRow = null;
		// This compares with NeighborhoodLvl itself, not the progression row's Neighborhood that
		// the capital-gain mission uses.
		int cityGroup = ManagerScript.S.NeighborhoodLvl; 

		List<string> generatorKeys = new List<string>(ManagerScript.S.TableDailyMission.Keys);
		List<string> validGeneratorKeys = new List<string>();
		generatorKeys.RemoveAll (x => x.Substring(0, 3) != "STY");
		foreach (string key in generatorKeys)
		{
			if (ManagerScript.S.TableDailyMission [key].Group <= cityGroup)
			{
				validGeneratorKeys.Add (key);
			}
		}
		if (validGeneratorKeys.Count > 0) {
			string decidedKey = validGeneratorKeys [Random.Range (0, validGeneratorKeys.Count)];
			if (ManagerScript.S.TableDailyMission.TryGetValue (decidedKey, out saveMissionRow))
			{
				// useCityGroup is true, so a city-based mission takes its city from the row's
				// Group minus 1.
				SaveToMissionProgress (saveMissionRow, choseCityBased, true);
			} else {
				return false;
			}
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
			if (splitSkill [0] == Threshold) {
				// A city-bound mission counts only when CityBasedIndex equals CurrentCityID.
				if(CityBasedIndex == -1 || CityBasedIndex == ManagerScript.S.CurrentCityID) {
					if(Progress < Quantity) {
						// Lowers the remaining count shown in the description before Progress
						// advances.
						FullDescription = FullDescription.Replace(((Quantity - Progress)).ToString(), ((Quantity - Progress - 1)).ToString());
						Progress++;
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// The reward scales the base by Quantity / MinQuantity, then by cityBonus, rounded up.
	/// </summary>
	public override int CalculateReward (float cityBonus, int cityMultiplierIndex, bool hearts) {
		if(hearts) {
			return Mathf.CeilToInt(BaseHearts * ((Quantity - MinQuantity) / MinQuantity + 1) * cityBonus);
		}
		else {
			return Mathf.CeilToInt(BaseCapital * ((Quantity - MinQuantity) / MinQuantity + 1) * cityBonus);
		}
	}
}
