/*
 * Completes the city-unlock mission when the current progression neighborhood, minus 2, reaches
 * CurrentCityID.
 */
using WyrmTale;
using UnityEngine;

public class MissionCityUnlock : Mission
{
	public MissionCityUnlock(MissionRow missionRow) : base (missionRow) {}

	public override bool GenerateMission(string skillMission = "") { return true; }
	public override bool CheckProgress (float progress, MissionManager.Triggers trigger) {
		// NeighborhoodLvl is 1-based, hence the -1 when indexing TableProgression.
		int level = ManagerScript.S.TableProgression [ManagerScript.S.NeighborhoodLvl - 1].Neighborhood - 2;
		if (level >= ManagerScript.S.CurrentCityID) {
			SaveToMissionProgress (ID, false, "CITY", -2);
			return true;
		}
		return false;
	}
}
