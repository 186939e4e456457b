/*
 * Generates a daily capital mission from "CAP" rows whose Group does not exceed the current
 * neighborhood. It counts a step when the relevant value from the trigger exceeds the row's
 * Threshold.
 */
using System.Collections.Generic;
using WyrmTale;
using UnityEngine;

public class MissionDailyCapitalGain : MissionDaily
{
    public MissionDailyCapitalGain() { }
    public MissionDailyCapitalGain(DailyMissionRow dailyMissionRow) : base (dailyMissionRow) {}

	public override bool GenerateMission (bool choseCityBased) {
		DailyMissionRow saveMissionRow = null;

		int cityGroup = ManagerScript.S.TableProgression [ManagerScript.S.NeighborhoodLvl - 1].Neighborhood;


		List<string> generatorKeys = new List<string>(ManagerScript.S.TableDailyMission.Keys);
		List<string> validGeneratorKeys = new List<string>();
		generatorKeys.RemoveAll(x => x.Substring(0, 3) != "CAP");
		foreach (string key in generatorKeys)
		{
			if (ManagerScript.S.TableDailyMission [key].Group <= cityGroup)
			{
				validGeneratorKeys.Add (key);
			}
		}
		// The city, when requested, comes from the row's Group (useCityGroup true).
		if (validGeneratorKeys.Count > 0) {
			string decidedKey = validGeneratorKeys [Random.Range (0, validGeneratorKeys.Count)];
			if (ManagerScript.S.TableDailyMission.TryGetValue (decidedKey, out saveMissionRow))
			{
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
			string missionType = ID.Substring(0, 4);
			// "CAPO" rows test progress2 and "CAPP" rows test progress. Both need a value strictly
			// above Threshold. No Quantity cap is checked here.
			if (missionType == "CAPO") {
				if ((int)progress2 > int.Parse (Threshold)) {
					Progress++;
					return true;
				}
			} else if (missionType == "CAPP") {
				if ((int)progress > int.Parse (Threshold)) {
					Progress++;
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Rounds up the base times cityBonus alone. For example, BaseCapital 100 with a bonus of 1.234
	/// gives 124.
	/// </summary>
	public override int CalculateReward (float cityBonus, int cityMultiplierIndex, bool hearts) {
		if(hearts) {
			return Mathf.CeilToInt(BaseHearts * cityBonus);
		}
		else {
			return Mathf.CeilToInt(BaseCapital * cityBonus);
		}
	}
}
