/*
 * Holds one linear mission's data, copied from a MissionRow, and records its completion in the
 * shared mission state at ManagerScript.S.Mission. Subclasses override GenerateMission and
 * CheckProgress. When CheckProgress finds the goal met, it calls SaveToMissionProgress. That call
 * moves the mission out of CurrentLinearTypes and into FinishedLinearTypes and Unclaimed. The base
 * overrides return false, so a plain Mission never generates or completes.
 */
using WyrmTale;

public class Mission
{
	private string id = string.Empty;
	private bool unlocked;
	private string[] descriptions = new string[0];
	private string[] fullDescriptions = new string[0];
	private int heartsReward;
	private int capitalReward;
	private int sweatReward;
	private MissionManager.Triggers actionTrigger;

	private string threshold = string.Empty;

	public Mission () {}
	public Mission (MissionRow missionRow) {
		id = missionRow.ID;
		descriptions = missionRow.Descriptions;
		fullDescriptions = missionRow.FullDescriptions;
		heartsReward = missionRow.HeartsReward;
		capitalReward = missionRow.CapitalReward;
		sweatReward = missionRow.SweatReward;
		actionTrigger = missionRow.ActionTrigger;
		threshold = missionRow.Threshold;
	}

	public string ID { get { return id; } set { id = value; } }
	public bool Unlocked { get { return unlocked; } set { unlocked = value; } }
	public string[] Descriptions { get { return descriptions; } set { descriptions = value; } }
	public string[] FullDescriptions { get { return fullDescriptions; } set { fullDescriptions = value; } }
	public int HeartsReward { get { return heartsReward; } set { heartsReward = value; } }
	public int CapitalReward { get { return capitalReward; } set { capitalReward = value; } }
	public int SweatReward { get { return sweatReward; } set { sweatReward = value; } }
	public MissionManager.Triggers ActionTrigger { get { return actionTrigger; } set { actionTrigger = value; } }
	public string Threshold { get { return threshold; } set { threshold = value; } }

	/// <summary>
	/// Skill missions are tracked by ID plus "U" or "R", chosen from Unlocked. Other missions keep
	/// one FinishedLinearTypes entry for each 4-character prefix, such as "CAPI". An existing entry
	/// is overwritten and a new one is appended. With addLevels of -2 the entry is the mission's
	/// own ID. Otherwise the number in ID characters 4–7 is shifted by addLevels. For example,
	/// "CAPI0003" with addLevels 2 is stored as "CAPI0005". The mission must be in
	/// CurrentLinearTypes, or the final RemoveAt receives -1 and throws.
	/// </summary>
	protected void SaveToMissionProgress (string id, bool isSkillMission, string skillType = "", int addLevels = -2) {
		int incrIndex = 0;
		if(isSkillMission) {
			incrIndex = ManagerScript.S.Mission.CurrentLinearTypes.FindIndex ((string x) => x == ID + (Unlocked ? "U" : "R"));
			ManagerScript.S.Mission.FinishedLinearTypes.Add (ID);
			ManagerScript.S.Mission.Unclaimed.Add (ID + (Unlocked ? "U" : "R"));
		} else {
			incrIndex = ManagerScript.S.Mission.CurrentLinearTypes.FindIndex ((string x) => x == ID);
			// Requires an ID of at least 8 characters, with digits at positions 4–7.
			int numLevels = int.Parse (ID.Substring(4, 4));
			int findIndex = ManagerScript.S.Mission.FinishedLinearTypes.FindIndex ((string x) => x.Substring(0, 4) == skillType);
			if(findIndex > -1) {
				if(addLevels == -2) {
					ManagerScript.S.Mission.FinishedLinearTypes [findIndex] = ID;										
				} else {
					ManagerScript.S.Mission.FinishedLinearTypes [findIndex] = skillType + (addLevels + numLevels).ToString ("D4");										
				}
			} else {
				if(addLevels == -2) {
					ManagerScript.S.Mission.FinishedLinearTypes.Add (ID);					
				} else {
					ManagerScript.S.Mission.FinishedLinearTypes.Add (skillType + (addLevels + numLevels).ToString ("D4"));					
				}
			}
			AnalyticsManager.S.RegisterMissionFinish(ID);
			ManagerScript.S.Mission.Unclaimed.Add (ID);
		}
		// Removal comes last, because both branches first use the index found while the entry was
		// still present.
		ManagerScript.S.Mission.CurrentLinearTypes.RemoveAt (incrIndex);
	}
	public virtual bool GenerateMission (string skillMission = "") { return false; }
	public virtual bool CheckProgress (float progress = 0, MissionManager.Triggers trigger = MissionManager.Triggers.undefined) { return false; }
}
