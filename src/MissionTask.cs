/*
 * A mission that is always generated and completes as soon as a trigger equal to its ActionTrigger
 * arrives.
 */
using UnityEngine;

public class MissionTask: Mission {
	public MissionTask(MissionRow missionRow): base(missionRow){}
	public override bool GenerateMission (string skillMission = "") {
		return true;
	}
	public override bool CheckProgress(float progress, MissionManager.Triggers trigger) {
		if (ActionTrigger == trigger) {
			SaveToMissionProgress(ID, false, "TASK", -2);
			return true;
		}
		return false;
	}
}
