/*
 * Generates a daily house-flip mission from "FLP" rows, drawing from the highest city group
 * reached and all lower groups. It counts a step only in the city that matches the row's Group, up
 * to Quantity.
 */
using System.Collections.Generic;
using WyrmTale;
using UnityEngine;

public class MissionDailyHouseFlip : MissionDaily
{
    public MissionDailyHouseFlip() { }
    public MissionDailyHouseFlip(DailyMissionRow dailyMissionRow) : base (dailyMissionRow) {}

	public override bool GenerateMission (bool choseCityBased) {
		DailyMissionRow saveMissionRow = null;

		// Generate mission on highest location unlocked
		int highestCityUnlocked = ManagerScript.S.TableProgression [ManagerScript.S.NeighborhoodLvl - 1].Neighborhood;

		List<string> generatorKeys = new List<string>(ManagerScript.S.TableDailyMission.Keys);
		// Each entry pairs x, a running count of FLP keys through the end of a group, with y, that
		// group's number.
		List<Vector2> cityGroups = new List<Vector2> ();

		// Filter out only the needed mission types and their correct cities
		generatorKeys.RemoveAll (x => x.Substring (0, 3) != "FLP");
		// Assumes the FLP keys come out of the dictionary grouped by Group in ascending order.
		// Groups 1,1,2,2,2 give (2,1) and (5,2). With no FLP keys, cityGroups is empty and the
		// indexing below throws.
		int lastGroup = -1, localCount = 0;
		foreach (string key in generatorKeys) {
			if (ManagerScript.S.TableDailyMission [key].Group != lastGroup) {
				lastGroup = ManagerScript.S.TableDailyMission [key].Group;
				cityGroups.Add (new Vector2(localCount, lastGroup));
			}
			localCount++;
			cityGroups [cityGroups.Count - 1] = new Vector2(localCount, lastGroup);
		}

		// Caps the unlocked city at the last group that has rows.
		if (highestCityUnlocked > cityGroups [cityGroups.Count - 1].y) {
			highestCityUnlocked = (int)cityGroups [cityGroups.Count - 1].y;
		}

		int cityIndex = cityGroups.FindLastIndex (x => (int)x.y <= highestCityUnlocked);
		if(cityIndex > -1) {
			// Picks from the first x keys, which covers the chosen group and every group listed
			// before it.
			string generatedKey = generatorKeys [Random.Range (0, (int)cityGroups [cityIndex].x)];
			if (ManagerScript.S.TableDailyMission.TryGetValue (generatedKey, out saveMissionRow)) {
				SaveToMissionProgress (saveMissionRow, choseCityBased, false);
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
			// Counts only when Group equals CurrentCityID + 2.
			if (ManagerScript.S.TableDailyMission[ID].Group - 1 == ManagerScript.S.CurrentCityID + 1) {
				if(Progress < Quantity) {
					// Decrements the remaining-count number written into the description by
					// SaveToMissionProgress.
					FullDescription = FullDescription.Replace(((Quantity - Progress)).ToString(), ((Quantity - Progress - 1)).ToString());
					Progress++;
					return true;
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
			return Mathf.CeilToInt(BaseCapital * ((Quantity - MinQuantity) / MinQuantity + 1) * cityBonus);
		}
	}
}
