/*
 * Completes a capital mission once CapitalCurrency reaches the threshold, skipping ahead past any
 * later "CAPI" levels that are already met.
 */
using WyrmTale;
using UnityEngine;

public class MissionCapital : Mission
{
	public MissionCapital(MissionRow missionRow) : base (missionRow) {}

	public override bool GenerateMission (string skillMission = "") { return true; }
	public override bool CheckProgress (float progress, MissionManager.Triggers trigger) {
		if (ManagerScript.S.CapitalCurrency >= int.Parse (Threshold)) {
			Mission mission = new MissionCapital (ManagerScript.S.TableMission [ID]);
			int addLevels = -1;
			// Counts the met levels past the current one. If ID is CAPI0002 and capital meets the
			// thresholds of 0002 and 0003 but not 0004, addLevels ends at 1. Progress is then
			// saved as CAPI0003. The loop also stops when the next level is missing from
			// TableMission.
			while (true) {
				if (ManagerScript.S.CapitalCurrency >= int.Parse (mission.Threshold)) {
					addLevels++;
					int numLevels = int.Parse (mission.ID.Substring(4, 4)) + 1;
					if (ManagerScript.S.TableMission.ContainsKey ("CAPI" + numLevels.ToString ("D4"))) {
						mission = new MissionCapital (ManagerScript.S.TableMission ["CAPI" + numLevels.ToString ("D4")]);
					} else {
						break;
					}
				} else {
					break;
				}
			}
			Debug.Log (DebugInfo.ColorString ("Finished mission " + ID + " with add level set to " + addLevels, Color.red));
			SaveToMissionProgress (ID, false, "CAPI", addLevels);
			return true;
		}
		return false;
	}
}
