/*
 * Tracks a player's story-line and daily missions: it rebuilds them from saved progress, generates
 * new ones, advances them on gameplay triggers and claims their rewards. Setup turns the saved
 * MissionProgress entries into Mission objects and then fills any empty slot through the Generate
 * methods, while CheckMissionProgress routes each game event to the sell, renovation, task and
 * daily checks. Changes to missions are written back into missionProgress (CurrentLinearTypes,
 * FinishedLinearTypes, Unclaimed, DailyMission) and saved through ManagerScript.S.UpdateUserData.
 * Reward claims go to CloudStorageDataManager asynchronously, and RewardingMission raises a UI
 * blocker until the callbacks return. Mission kinds are told apart by ID prefixes such as SK0,
 * SK1, CAP, CIT and TAS.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// Relies on the ManagerScript.S and ManagerUIScript.S singletons for player data, abilities and UI
/// notifications, so those must exist before Setup or any trigger runs.
/// </summary>
public class MissionManager : MonoBehaviour {

	/// <summary>
	/// Game events passed to CheckMissionProgress. Only sellHouse and renovation have dedicated
	/// handlers, but every value, including undefined, is also forwarded to the task and daily
	/// checks.
	/// </summary>
	public enum Triggers{
		undefined,
		buyHouse,
		renovation,
		sellHouse,
		clearProblems,
		clearNeedsImprovements,
		clearStaging,
		consultationRequest,
		consultationDonation
	}

	/// <summary>
	/// Number of daily missions a normal rollover creates: GenerateDailyMissions loops until that
	/// many skills are recorded, and the test routine uses it as its batch size per round.
	/// </summary>
	public static readonly int MAX_DAILY_MISSIONS = 3;
	/// <summary>
	/// Used as the day length when GenerateDailyMissions rounds a rollover time up to the next
	/// deadline.
	/// </summary>
	public static readonly ulong DAILY_MISSION_TIME = 86400000; // 86400000 = 1 day in milliseconds

	/// <summary>
	/// Saved progress for this player. It must be assigned through the Mission property before
	/// Setup, since Setup and the generators read it without a null check.
	/// </summary>
	private MissionProgress missionProgress;
	/// <summary>
	/// Mission definitions keyed by an eight-character ID; the first three characters select the
	/// mission kind, and for CAPI, CITY and TASK rows the last four are a zero-padded level number.
	/// </summary>
	private Dictionary<string,MissionRow> tableMission = new Dictionary<string, MissionRow>();
	/// <summary>
	/// Daily mission definitions keyed by ID; both daily generation routines wait frame by frame
	/// until it holds at least one row.
	/// </summary>
	private Dictionary<string,DailyMissionRow> tableDailyMission = new Dictionary<string, DailyMissionRow>();
	private Dictionary<string,DailyMissionGroupRow> tableDailyMissionGroup = new Dictionary<string, DailyMissionGroupRow>();
	private List<MissionCityMultiplierRow> missionCityMultipliers = new List<MissionCityMultiplierRow>();
	/// <summary>
	/// Pools of tier 1 (SK0) and tier 2 (SK1) mission IDs not yet handed out. Setup fills them from
	/// tableMission and takes out current and finished IDs, and generation removes each ID it uses.
	/// </summary>
	private List<string> tier1SkillMissions = new List<string>();
	private List<string> tier2SkillMissions = new List<string>();
	/// <summary>
	/// Linear mission slots, where null means the slot is empty and the next Generate call may fill
	/// it; tier 2 allows several missions at once.
	/// </summary>
	private Mission currentTier1SkillMission = null;
	private List<Mission> currentTier2SkillMissions = new List<Mission>();
	private Mission currentCapitalMission = null;
	private Mission currentCityUnlockMission = null;
	private Mission currentTaskMission = null;
	/// <summary>
	/// Categories rolled for daily missions. The roll passes Count - 1 as the exclusive upper bound
	/// of Random.Range, so the last entry is never picked directly; with this initial list that is
	/// City Based. Entries removed at run time stay removed, since nothing in this class adds them
	/// back.
	/// </summary>
	public List<string> dailyMissionCategories = new List<string>(){"Renovation Tech", "House Style", "Capital Gain", "House Flip", "City Based"};
	/// <summary>
	/// Runtime daily missions kept in the same order as
	/// missionProgress.DailyMission.DailyMissionProgress, because DailyTriggers pairs the two lists
	/// by index.
	/// </summary>
	private List<MissionDaily> currentDailyMissions = new List<MissionDaily>();
	/// <summary>
	/// Skill of each current daily mission, added alongside it in AddDailyMission and Setup. Its
	/// Count is what ends the generation loop, and the material generator checks it for duplicates.
	/// </summary>
	private List<string> currentDailyMissionSkill = new List<string>();

	// TEST STUFF
	Dictionary<string,int> chosenMissions = new Dictionary<string, int>();
	/// <summary>
	/// Counts how often each mission description was picked by the test generators, for the summary
	/// that GenerateDailyMissionsTest logs.
	/// </summary>
	void UpdateChosenTracker(string chosen){
		if(chosenMissions.ContainsKey(chosen)){
			chosenMissions[chosen] = chosenMissions[chosen] + 1;
		}else{
			chosenMissions[chosen] = 1;
		}
	}

	#region ACCESSORS
	/// <summary>
	/// Setting this replaces the saved progress object; Setup then has to run to rebuild the
	/// runtime missions from it.
	/// </summary>
	public MissionProgress Mission{ get{ return missionProgress; } set{ missionProgress = value; } }
	public Dictionary<string,MissionRow> TableMission{ get{ return tableMission; } set{ tableMission = value; } }
	public Dictionary<string,DailyMissionRow> TableDailyMission{ get{ return tableDailyMission; } set{ tableDailyMission = value; } }
	public Dictionary<string,DailyMissionGroupRow> TableDailyMissionGroup{ get{ return tableDailyMissionGroup; } set{ tableDailyMissionGroup = value; } }
	public List<MissionCityMultiplierRow> MissionCityMultipliers{ get{ return missionCityMultipliers; } set{ missionCityMultipliers = value; } }
	public Mission CurrentTier1SkillMission { get{ return currentTier1SkillMission; } set{ currentTier1SkillMission = value; } }
	public List<Mission> CurrentTier2SkillMissions { get{ return currentTier2SkillMissions; } set{ currentTier2SkillMissions = value; } }
	public Mission CurrentCapitalMission { get{ return currentCapitalMission; } set{ currentCapitalMission = value; } }
	public Mission CurrentCityUnlockMission { get{ return currentCityUnlockMission; } set{ currentCityUnlockMission = value; } }
	public Mission CurrentTaskMission{ get{ return currentTaskMission; } set{ currentTaskMission = value; } }
	public List<MissionDaily> CurrentDailyMissions{ get{ return currentDailyMissions; } set{ currentDailyMissions = value; } }
	public List<string> CurrentDailyMissionSkill{ get{ return currentDailyMissionSkill; } set{ currentDailyMissionSkill = value; } }
	#endregion

	// Use this for initialization

	public MissionManager(){
		missionProgress = null;
		tableMission = new Dictionary<string, MissionRow> ();
		tier1SkillMissions = new List<string>();
		tier2SkillMissions = new List<string>();
		currentTier1SkillMission = null;
		currentTier2SkillMissions = new List<Mission>();
		currentCapitalMission = null;
		currentCityUnlockMission = null;
		currentTaskMission = null;
		currentDailyMissions = new List<MissionDaily>();
		currentDailyMissionSkill = new List<string>();
		// Goes through the property setter, which touches the UI blocker only when
		// ManagerUIScript.S already exists.
		RewardingMission = false;
	}

	/// <summary>
	/// Rebuilds runtime missions from missionProgress and then tops up every empty slot. Saved SK0
	/// and SK1 entries carry an eight-character ID plus a U or R suffix recording Unlocked, while
	/// CAP, CIT and TAS entries are the bare ID. Lookups that miss in tableMission or
	/// tableDailyMission are only logged and skipped, so both tables must be loaded first.
	/// </summary>
	public void Setup(){
		List<string> currentMissions = new List<string>(missionProgress.CurrentLinearTypes);
		List<DailyMissionProgress> currentDailyMissions = new List<DailyMissionProgress>(missionProgress.DailyMission.DailyMissionProgress);
		List<string> finishedMissions = new List<string>(missionProgress.FinishedLinearTypes);

		// Both pools start as every table key and are then filtered to their own prefix; for
		// example, a key starting with SK1 stays only in tier2SkillMissions.
		tier1SkillMissions = new List<string>(tableMission.Keys);
		tier2SkillMissions = new List<string>(tableMission.Keys);
		tier1SkillMissions.RemoveAll ((x) => {
			return x.Substring (0, 3) != "SK0";
		});
		tier2SkillMissions.RemoveAll ((x) => {
			return x.Substring (0, 3) != "SK1";
		});

		finishedMissions.Sort ();
		MissionRow tempRow = null;
		foreach (string id in currentMissions) {
			string missionType = id.Substring (0, 3);
			if (id.Substring (0, 3) == "SK0") {
				// The first eight characters are the table key and the final character is the U/R
				// flag written at generation time. The ID is taken out of the pool so it is not
				// handed out again.
				if (tableMission.TryGetValue (id.Substring (0, 8), out tempRow)) {
					currentTier1SkillMission = new MissionTier1Skill (tempRow);
					currentTier1SkillMission.Unlocked = (id.Substring (id.Length - 1, 1) == "U");
					tier1SkillMissions.Remove (id.Substring (0, 8));
				} else {
					Debug.LogError ("Couldn't find mission with ID " + id);
				}
				continue;
			} else if (id.Substring (0, 3) == "SK1") {
				if (tableMission.TryGetValue (id.Substring (0, 8), out tempRow)) {
					MissionTier2Skill tempMT2S = new MissionTier2Skill (tempRow);
					tempMT2S.Unlocked = (id.Substring (id.Length - 1, 1) == "U");
					currentTier2SkillMissions.Add (tempMT2S);
					tier2SkillMissions.Remove (id.Substring (0, 8));
				} else {
					Debug.LogError ("Couldn't find mission with ID " + id);
				}
				continue;
			} else {
				// TryGetValue sets tempRow to null on a miss, so the null check below catches
				// unknown IDs instead of reusing the previous row.
				tableMission.TryGetValue (id, out tempRow);
				if (tempRow == null) {
					Debug.LogWarning (DebugInfo.ColorString ("Couldn't find mission with ID " + id, Color.red));
					continue;
				}

				// Only the first three characters choose the slot, so a TAS entry becomes
				// currentTaskMission, and a later entry of the same type replaces an earlier one.
				switch (missionType) {
				case "CAP":
					currentCapitalMission = new MissionCapital (tempRow);
					break;
				case "CIT":
					currentCityUnlockMission = new MissionCityUnlock (tempRow);
					break;
				case "TAS":
					currentTaskMission = new MissionTask (tempRow);
					break;
				default:
					Debug.LogError ("Couldn't find mission with ID " + id);
					break;
				}
			}
		}

		// Rebuilds each stored daily mission in saved order, which DailyTriggers relies on when it
		// pairs the lists by index. The three-letter ID prefix picks the MissionDaily subclass.
		foreach (DailyMissionProgress dailyMissionProgress in currentDailyMissions) {
			DailyMissionRow tempDMR = null;
			if (tableDailyMission.TryGetValue (dailyMissionProgress.ID, out tempDMR)) {
				MissionDaily tempDM = null;
				switch (dailyMissionProgress.ID.Substring (0, 3)) {
				case "RTH":
					tempDM = new MissionDailyTech (tempDMR);
					break;
				case "RMA":
					tempDM = new MissionDailyMaterial (tempDMR);
					break;
				case "STY":
					tempDM = new MissionDailyStyle (tempDMR);
					break;
				case "CAP":
					tempDM = new MissionDailyCapitalGain (tempDMR);
					break;
				case "CON":
					tempDM = new MissionDailyConsultation (tempDMR);
					break;
				case "FLP":
					tempDM = new MissionDailyHouseFlip (tempDMR);
					break;
				}
				tempDM.Quantity = dailyMissionProgress.Target;
				tempDM.Progress = dailyMissionProgress.Progress;
				tempDM.Skill = dailyMissionProgress.Skill;
				tempDM.CityBasedIndex = dailyMissionProgress.CitySelect;
				string tempFD = tempDMR.FullDescription;
				// The description shows what is left: Target 5 with Progress 2 fills {0} with 3.
				if (tempFD.Contains ("{0}")) {
					tempFD = tempFD.Replace ("{0}", (dailyMissionProgress.Target - dailyMissionProgress.Progress).ToString ());
				}
				tempDM.FullDescription = tempFD;
				currentDailyMissionSkill.Add (dailyMissionProgress.Skill);
				this.currentDailyMissions.Add (tempDM);
				// A finished but unclaimed daily mission shows the mission notification again
				// after a reload.
				if (dailyMissionProgress.Unclaimed) {
					ManagerUIScript.S.HideMissionNotification (false);
				}
			} else {
				Debug.LogError ("Couldn't find mission with ID " + dailyMissionProgress);
			}
		}

        // Check FinishedMissions and remove the gived missions to the player
		foreach (string id in finishedMissions) {
			// Finished SK IDs are stored bare by GenerateTier2SkillMissions, so they match pool
			// keys directly.
			if (id.Substring (0, 3) == "SK0") {
				tier1SkillMissions.Remove (id);
			} else if (id.Substring (0, 3) == "SK1") {
				tier2SkillMissions.Remove (id);
			}
		}

		// Story missions still waiting to be claimed also show the notification again.
		if (missionProgress.Unclaimed.Count > 0) {
			ManagerUIScript.S.HideMissionNotification (false);
		}

		// Each generator runs whatever the others returned, and a single save is made if any of
		// them reports a change.
		bool showNotification = false;
		if (GenerateTier1SkillMission ()) {
			showNotification = true;
		}
		if (GenerateTier2SkillMissions ()) {
			showNotification = true;
		}
		if (GenerateLinearProgressMission ("capital")) {
			showNotification = true;
		}
		if (GenerateLinearProgressMission ("cityUnlock")) {
			showNotification = true;
		}
		if (GenerateLinearProgressMission ("task")) {
			showNotification = true;
		}
		if (showNotification) {
			ManagerScript.S.UpdateUserData (false, true, false, false, 0, 0, 0);
		}
    }

	/**
	 * Generates a new Tier 1 Skill Mission if the player is at Tier 1 and there is none generated and misssions are available.
	 * If there are no missions to generate, then update progression to Tier 2 if needed.
	 */
	private bool GenerateTier1SkillMission(){
		if (missionProgress.TierUnlocked < 1) {
			return false;
		}
		// Picks one remaining tier 1 ID at random; with three IDs left, Random.Range(0, 3) yields
		// 0, 1 or 2. The ID is recorded with its U/R suffix so Setup can restore it.
		if (currentTier1SkillMission == null && tier1SkillMissions.Count > 0) {
			int rand = UnityEngine.Random.Range(0, tier1SkillMissions.Count);
			currentTier1SkillMission = new MissionTier1Skill(tableMission[tier1SkillMissions[rand]]);
			currentTier1SkillMission.GenerateMission (string.Empty);
			this.tier1SkillMissions.Remove(tier1SkillMissions[rand]);
			missionProgress.CurrentLinearTypes.Add (currentTier1SkillMission.ID + (currentTier1SkillMission.Unlocked ? "U" : "R"));
			ManagerUIScript.S.HideMissionNotification (false);
			return true;
		} else if (tier1SkillMissions.Count == 0 && currentTier1SkillMission == null && missionProgress.TierUnlocked == 1) {
			missionProgress.TierUnlocked = 2;
			ManagerScript.S.MissionManagerGenerateDailyMissions (ManagerScript.S.CurrentTime, false);
			GenerateLinearProgressMission ("capital");
			ManagerUIScript.S.HideMissionNotification (false);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Creates tier 2 skill missions once tier 2 is reached. With no skill, as in Setup, it walks
	/// the whole pool: IDs already current leave the pool, IDs whose ability key the player already
	/// has are recorded as finished, and the rest go to CheckAndGenerateTier2SkillMission. With a
	/// renovated skill it looks up that skill's 004 ability and tries only the pool entries for the
	/// techs that ability unlocks.
	/// </summary>
	private bool GenerateTier2SkillMissions(string skill = ""){
		bool updated = false;
		if (tier2SkillMissions.Count > 0 && missionProgress.TierUnlocked >= 2) {
			List<string> idsToRemove = new List<string>();
			if (skill == string.Empty) { // Generate all that it can generate, do it on startup
				// Removals are collected and applied after the loop because a List cannot change
				// while foreach enumerates it.
				List<string> missionsToRemove = new List<string>();
				foreach (string tier2SkillMission in tier2SkillMissions) {
					int index = currentTier2SkillMissions.FindIndex ((x) => {
						return x.ID == tier2SkillMission;
					});
					if (index == -1) {
						// Characters 3 to 7 of the mission ID are the skill code, so SK1 plus a
						// five-character code gives that code followed by 000 as the ability key.
						string skillUnlock = tier2SkillMission.Substring (3, 5) + "000";
						if (ManagerScript.S.UnlockedAbilities.Contains (skillUnlock)) {
							missionProgress.FinishedLinearTypes.Add (tier2SkillMission);
							updated = true;
							idsToRemove.Add (tier2SkillMission);
						} else {
							updated = CheckAndGenerateTier2SkillMission (tier2SkillMission, string.Empty);
							if (updated) {
								ManagerUIScript.S.HideMissionNotification (false);
								missionsToRemove.Add (tier2SkillMission);
							}
						}
					} else {
						missionsToRemove.Add (tier2SkillMission);
					}
				}
				foreach (string missionToRemove in missionsToRemove) {
					this.tier2SkillMissions.Remove (missionToRemove);
				}
			} else { // different from default since learning from skill
				// The skill's first five characters plus 004 name the ability whose UnlocksID
				// lists the techs that can follow; each tech is matched to a pool ID by its first
				// five characters.
				string finishedSkill = skill.Substring (0, 5) + "004";
				Ability finishedAbility = null;
				if (ManagerScript.S.Abilities.TryGetValue (finishedSkill, out finishedAbility)) {
					foreach (var nextTech in finishedAbility.UnlocksID) {
						int index = tier2SkillMissions.FindIndex ((x) => {
							return x.Substring (3, 5) == nextTech.Substring (0, 5);
						});
						if (index > -1) {
							updated = CheckAndGenerateTier2SkillMission (tier2SkillMissions[index], finishedSkill);
							if (updated) {
								ManagerUIScript.S.HideMissionNotification (false);
								// RemoveAt is allowed inside this foreach because the loop
								// enumerates the ability's UnlocksID, not tier2SkillMissions.
								this.tier2SkillMissions.RemoveAt (index);
							}
						}
					}
				}
			}
			foreach (string id in idsToRemove) {
				tier2SkillMissions.Remove (id);
			}
		}
		return updated;
	}
	/// <summary>
	/// Builds a tier 2 mission from its table row and keeps it only if its GenerateMission accepts
	/// the ID. An accepted mission is added to the current list and stored with its U/R suffix.
	/// </summary>
	private bool CheckAndGenerateTier2SkillMission(string tier2SkillMission, string skill){
		MissionTier2Skill tempMission = new MissionTier2Skill (tableMission [tier2SkillMission]);
		if (tempMission.GenerateMission (tier2SkillMission)) {
			currentTier2SkillMissions.Add (tempMission);
			missionProgress.CurrentLinearTypes.Add (tempMission.ID + (tempMission.Unlocked ? "U" : "R"));
			return true;
		}
		return false;
	}

	/// <summary>
	/// Fills one linear slot of the given type (capital, cityUnlock or task) when it is empty,
	/// working out the next level from the first matching FinishedLinearTypes entry. addLevels
	/// affects only the capital level. A true result also shows the mission notification again.
	/// </summary>
	private bool GenerateLinearProgressMission(string type, int addLevels = 0){
		bool generated = false;
		switch (type) {
		case "capital":
			// Don't allow generation until Tier 2 is reached.
			if (missionProgress.TierUnlocked < 2) {
				return false;
			}
			if (currentCapitalMission == null) {
				int thisLevel = addLevels;
				// For a finished entry CAPI0003 with addLevels 0, the level is 3 + 0 + 1 = 4, so
				// CAPI0004 is generated; with no finished entry the level is addLevels itself,
				// giving CAPI0000 by default.
				int currentLevelIndex = missionProgress.FinishedLinearTypes.FindIndex ((x) => {
					return x.Substring(0,4) == "CAPI";
				});
				if (currentLevelIndex > -1) {
					thisLevel = int.Parse (missionProgress.FinishedLinearTypes [currentLevelIndex].Substring (4, 4)) + addLevels + 1;
				}
				if (tableMission.ContainsKey ("CAPI" + thisLevel.ToString("D4"))) {
					missionProgress.CurrentLinearTypes.Add ("CAPI" + thisLevel.ToString ("D4"));
					currentCapitalMission = new MissionCapital (tableMission ["CAPI" + thisLevel.ToString ("D4")]);
				}
				// generated is set even when the table has no row for that level, so the caller
				// still saves and the notification still shows.
				generated = true;
			}
			break;
		case "cityUnlock":
			if (currentCityUnlockMission == null) {
				int requiredHF = 0;
				int thisLevel = -1;
				// Zero-based neighbourhood number from the progression row of the current
				// neighbourhood level. It selects the sold-house ID range and, plus one, the key
				// for the required flip count.
				int requiredSoldID = ManagerScript.S.TableProgression [ManagerScript.S.NeighborhoodLvl-1].Neighborhood - 1;
				if (ManagerScript.S.NeighborhoodLvl-1 == ManagerScript.S.CurrentCityID &&
				    ManagerScript.S.ReqHFforNeighborhood.TryGetValue (requiredSoldID + 1, out requiredHF)) {
					
					// Each neighbourhood covers three sold IDs: for requiredSoldID 2 the range
					// runs from 7 up to but not including 10, and thisLevel becomes the number of
					// SoldList entries whose x falls in it.
					int soldID_Min = 1 + requiredSoldID * 3;
					int soldID_Max = 1 + (requiredSoldID+1) * 3;

					List<Vector2> tempSoldList = ManagerScript.S.SoldList.FindAll ((x) => {
						return x.x >= soldID_Min && x.x < soldID_Max;
					});

					thisLevel = tempSoldList.Count;
               	}

				// The mission is offered only near the goal: with requiredHF 5 it appears once 3
				// or 4 houses in the range are sold, but not at 5 or more. thisLevel stays -1 when
				// NeighborhoodLvl - 1 differs from CurrentCityID or no flip requirement is found.
				if (thisLevel != -1 && thisLevel >= requiredHF - 2 && thisLevel < requiredHF) {
					int currentCity = 0;
					// The first city mission is CITY0000; once any CITY mission is finished, the
					// level comes from HouseLvl instead.
					if (missionProgress.FinishedLinearTypes.FindIndex ((x) => {
						return x.Substring(0,4) == "CITY";
					}) > -1) {
						currentCity = ManagerScript.S.HouseLvl;
					}
					if (tableMission.ContainsKey ("CITY" + currentCity.ToString("D4"))) {
						missionProgress.CurrentLinearTypes.Add ("CITY" + currentCity.ToString ("D4"));
						currentCityUnlockMission = new MissionCityUnlock (tableMission ["CITY" + currentCity.ToString ("D4")]);
					}
					generated = true;
				}
			}
			break;
		case "task":
			if (currentTaskMission == null) {
				// Tasks are generated only while exactly one house has been flipped. The next task
				// number is the first finished TASK entry's number plus one, so a finished
				// TASK0001 leads to TASK0002.
				if (ManagerScript.S.NumHousesFlipped == 1) {
					int currentTask = 0;
					int lastTaskFinishedIndex = missionProgress.FinishedLinearTypes.FindIndex ((x) => {
						return x.Substring(0,4) == "TASK";
					});
					if (lastTaskFinishedIndex > -1) {
						currentTask = int.Parse (missionProgress.FinishedLinearTypes [lastTaskFinishedIndex].Substring (4, 4)) + 1;
					}
					if (tableMission.ContainsKey ("TASK" + currentTask.ToString ("D4"))) {
						missionProgress.CurrentLinearTypes.Add ("TASK" + currentTask.ToString ("D4"));
						currentTaskMission = new MissionTask (tableMission ["TASK" + currentTask.ToString ("D4")]);
					} else if (missionProgress.TierUnlocked == 0) {
						missionProgress.TierUnlocked = 1;
						GenerateTier1SkillMission ();
						GenerateLinearProgressMission ("cityUnlock");
						return true;
					}
					generated = true;
				} else if (missionProgress.TierUnlocked == 0) {
					missionProgress.TierUnlocked = 1;
					GenerateTier1SkillMission ();
					GenerateLinearProgressMission ("cityUnlock");
					generated = true;
				}
			}
			break;
		}
		if (generated) {
			ManagerUIScript.S.HideMissionNotification (false);
		}
		return generated;
	}

	/// <summary>
	/// Starts the tally coroutine, which only counts picks and never calls AddDailyMission.
	/// </summary>
	public void TestMissionGeneration(){
		StartCoroutine (GenerateDailyMissionsTest ());
	}

	/*
	 * Generates daily missions repeatedly and tallies the chosen types
	 */ 
	public IEnumerator GenerateDailyMissionsTest(){
		// Reset Random
		UnityEngine.Random.InitState(DateTime.Now.Second);
		// wait while we get the tables pulled and ready
		while(tableDailyMission.Count == 0){
			yield return new WaitForEndOfFrame ();
		}

		// List.Remove returns false when the entry is absent, so this has no effect on the default
		// list.
		dailyMissionCategories.Remove ("Consultation");

		bool genMissions = true;
		bool choseCityBased = false;
		// Rolls batches of MAX_DAILY_MISSIONS until the tally across all descriptions reaches
		// 1000, then logs each count. Removals made here change the shared dailyMissionCategories
		// list that GenerateDailyMissions also uses.
		while (genMissions) {
			for (int j = 0; j < MAX_DAILY_MISSIONS; j++) {
				// Remove last option as we know it will always succeed
				int rand1 = UnityEngine.Random.Range (0, dailyMissionCategories.Count - 1);
				string tempMission = dailyMissionCategories [rand1];
				switch (tempMission) {
				case "City Based":
					dailyMissionCategories.Remove ("City Based");
					List<string> cityBased = new List<string> () { "Renovation Tech", "House Style" };
					rand1 = UnityEngine.Random.Range (0, cityBased.Count);
					tempMission = cityBased [rand1];
					UpdateChosenTracker (tempMission);
					choseCityBased = true;
					continue; // Back to top
				case "Renovation Tech":
					GenerateDailyMissionRenovationTech (choseCityBased, true);
					break;
				case "Renovation Material":
					GenerateDailyMissionRenovationMaterial (choseCityBased, true);
					break;
				case "House Style":
					if (!GenerateDailyMissionHouseStyle (choseCityBased, true)) {
						dailyMissionCategories.Remove ("House Style");
						continue;
					}
					break;
				case "Capital Gain":
					GenerateDailyMissionCapitalGain (true);
					break;
				case "Consultation":
					GenerateDailyMissionConsultation (true);
					break;
				case "House Flip":
					GenerateDailyMissionHouseFlip (true);
					break;
				}
			}
			int checkCount = 0;
			foreach (KeyValuePair<string,int> them in chosenMissions) {
				checkCount += them.Value;
			}
			if (checkCount >= 1000) {
				genMissions = false;
			}
		}

		Debug.Log (DebugInfo.ColorString("Missions Generated:", Color.cyan));
		foreach (KeyValuePair<string,int> them in chosenMissions) {
			Debug.Log (DebugInfo.ColorString(them.Key + " " + them.Value, Color.cyan));
		}
	}

	/// <summary>
	/// Rolls a fresh set of daily missions once tier 2 is unlocked and the stored deadline is
	/// earlier than rollOver, or when rollOver is 0. It clears the runtime and stored daily lists,
	/// sets the next deadline, then keeps rolling categories until enough skills are recorded,
	/// yielding one frame per attempt; testing asks for 10 instead of 3. ResettingDailyMissions is
	/// cleared at the end whether or not anything changed.
	/// </summary>
	public IEnumerator GenerateDailyMissions(ulong rollOver, bool testing = false){
		bool changed = false;
		Debug.Log("Checking daily mission rollover with deadline set at " + missionProgress.DailyMission.DailyDeadline + " and next rollover time at " + rollOver);
		// Reset Random
		if (missionProgress.TierUnlocked >= 2) {
			if (missionProgress.DailyMission.DailyDeadline < rollOver || rollOver == 0) {
				Debug.Log ("Refreshing daily missions...");
				UnityEngine.Random.InitState (DateTime.Now.Second);
				// wait while we get the tables pulled and ready
				while (tableDailyMission.Count == 0) {
					yield return new WaitForEndOfFrame ();
				}
				// Both runtime lists are cleared together so they stay in step. The deadline below
				// rounds rollOver up to the next whole day: 216000000 (2.5 days) gives (2 + 1) *
				// 86400000 = 259200000, and a rollOver of 0 gives 86400000.
				currentDailyMissions.Clear ();
				currentDailyMissionSkill.Clear ();
				// Set new rollover
				missionProgress.DailyMission.DailyDeadline = (rollOver / DAILY_MISSION_TIME + 1) * DAILY_MISSION_TIME;

				// Reset stored daily mission progress
				missionProgress.DailyMission.DailyMissionProgress = new List<DailyMissionProgress> ();

				// Generate a list of the missions we are going to do by category
				bool choseCityBased = false;
				int numberOfMissions = testing ? 10 : MAX_DAILY_MISSIONS;
				// Generators that fail or roll a duplicate add nothing, so the loop just rolls
				// again; only AddDailyMission grows currentDailyMissionSkill toward the target.
				while (currentDailyMissionSkill.Count < numberOfMissions) {
					int rand1 = UnityEngine.Random.Range (0, dailyMissionCategories.Count - 1);
					string tempMission = dailyMissionCategories [rand1];
					switch (tempMission) {
					case "City Based":
						choseCityBased = GenerateDailyMissionCityBased ();
						break;
					case "Renovation Tech":
						GenerateDailyMissionRenovationTech (choseCityBased);
						break;
					case "Renovation Material":
						GenerateDailyMissionRenovationMaterial (choseCityBased);
						break;
					case "House Style":
						// A failed House Style generation drops that category for all later rolls,
						// since the list is not refilled here.
						if (!GenerateDailyMissionHouseStyle (choseCityBased)) {
							dailyMissionCategories.Remove ("House Style");
						}
						break;
					case "Capital Gain":
						GenerateDailyMissionCapitalGain ();
						break;
					case "Consultation":
						GenerateDailyMissionConsultation ();
						break;
					case "House Flip":
						GenerateDailyMissionHouseFlip ();
						break;
					}
					Debug.Log (DebugInfo.ColorString ("Try to get mission of type = " + tempMission, Color.magenta));
					yield return null;
				}
				changed = true;
			}
		}
		if (changed) {
			ManagerUIScript.S.HideMissionNotification (false);
			ManagerScript.S.UpdateUserData (false, true, false, false, 0, 0, 0);
		}
		ManagerScript.S.ResettingDailyMissions = false;
	}

	#region GENERATORS
	/**
	 * Generate City Based mission
	 * - Must do 1:1 filters
	 */
	private bool GenerateDailyMissionCityBased() {
		// Remove option for future generations
		dailyMissionCategories.Remove ("City Based");
		// Choose a random type
		List<string> cityBased = new List<string> { "Renovation Tech", "House Style" };
		// Picks one of two kinds with equal chance and passes true as choseCityBased. The method
		// returns true in every case, so GenerateDailyMissions sets choseCityBased even when
		// nothing was added.
		int rand = UnityEngine.Random.Range (0, cityBased.Count);
		string missionChoice = cityBased[rand];
		switch (missionChoice) {
		case "Renovation Tech":
			GenerateDailyMissionRenovationMaterial (true);
			break;
		case "House Style":
			GenerateDailyMissionHouseStyle (true);
			break;
		}
		Debug.Log (DebugInfo.ColorString ("Try to get a city based mission of type = " + missionChoice, Color.magenta));
		return true;
	}
	/// <summary>
	/// Shared pattern of the daily generators: the new mission object rolls itself via
	/// GenerateMission, and a duplicate of a current mission is rejected after dropping the last
	/// stored progress entry. In test mode only the tally is updated; otherwise AddDailyMission
	/// records the mission. Returns GenerateMission's result, or false on a duplicate.
	/// </summary>
	private bool GenerateDailyMissionRenovationTech(bool choseCityBased, bool test = false){
		MissionDailyTech tempMission = new MissionDailyTech ();
		bool success = tempMission.GenerateMission (choseCityBased);
		if (success) {
			// Tech IDs are compared on their first eight characters, and existing IDs shorter than
			// the new one are skipped.
			if (currentDailyMissions.FindIndex ((x) => {
				return x.ID.Length >= tempMission.ID.Length && x.ID.Substring (0, 8) == tempMission.ID;
			}) > -1) {
				missionProgress.DailyMission.DailyMissionProgress.RemoveAt (missionProgress.DailyMission.DailyMissionProgress.Count - 1);
				return false;
			}
			if (test) {
				UpdateChosenTracker (tempMission.Description);
				return true;
			}
			AddDailyMission (tempMission);
		}
		return success;
	}
	private bool GenerateDailyMissionRenovationMaterial(bool choseCityBased, bool test = false){
		MissionDailyMaterial tempMission = new MissionDailyMaterial ();
		bool success = tempMission.GenerateMission (choseCityBased);
		if (success) {
			// Material missions are checked against the skills list rather than the missions list,
			// and empty skills are skipped before their first eight characters are taken.
			if (currentDailyMissionSkill.FindIndex ((x)=> {
				return x.Length > 0 && x.Substring (0,8) == tempMission.ID;
			}) > -1) {
				missionProgress.DailyMission.DailyMissionProgress.RemoveAt (missionProgress.DailyMission.DailyMissionProgress.Count - 1);
				return false;
			}
			if (test) {
				UpdateChosenTracker (tempMission.Description);
				return true;
			}
			AddDailyMission (tempMission);
		}
		return success;
	}
	private bool GenerateDailyMissionHouseStyle(bool choseCityBased, bool test = false){
		MissionDailyStyle tempMission = new MissionDailyStyle ();
		bool success = tempMission.GenerateMission (choseCityBased);
		if (success) {
			if (currentDailyMissions.FindIndex ((x) => {
				return x.ID == tempMission.ID;
			}) > -1) {
				missionProgress.DailyMission.DailyMissionProgress.RemoveAt (missionProgress.DailyMission.DailyMissionProgress.Count - 1);
				return false;
			}
			if (test) {
				UpdateChosenTracker (tempMission.Description);
				return true;
			}
			AddDailyMission (tempMission);
		}
		return success;
	}
	/// <summary>
	/// Capital gain, consultation and house flip missions are generated with choseCityBased false,
	/// and duplicates are exact ID matches.
	/// </summary>
	private bool GenerateDailyMissionCapitalGain(bool test = false){
		MissionDailyCapitalGain tempMission = new MissionDailyCapitalGain ();
		bool success = tempMission.GenerateMission (false);
		if (success) {
			if (currentDailyMissions.FindIndex ((x) => {
				return x.ID == tempMission.ID;
			}) > -1) {
				missionProgress.DailyMission.DailyMissionProgress.RemoveAt (missionProgress.DailyMission.DailyMissionProgress.Count - 1);
				return false;
			}
			if (test) {
				UpdateChosenTracker (tempMission.Description);
				return true;
			}
			AddDailyMission (tempMission);
		}
		return success;
	}
	private bool GenerateDailyMissionConsultation(bool test = false){
		MissionDailyConsultation tempMission = new MissionDailyConsultation ();
		bool success = tempMission.GenerateMission (false);
		if (success) {
			if (currentDailyMissions.FindIndex ((x) => {
				return x.ID == tempMission.ID;
			}) > -1) {
				missionProgress.DailyMission.DailyMissionProgress.RemoveAt (missionProgress.DailyMission.DailyMissionProgress.Count - 1);
				return false;
			}
			if (test) {
				UpdateChosenTracker (tempMission.Description);
				return true;
			}
			AddDailyMission (tempMission);
		}
		return success;
	}
	private bool GenerateDailyMissionHouseFlip(bool test = false){
		MissionDailyHouseFlip tempMission = new MissionDailyHouseFlip ();
		bool success = tempMission.GenerateMission (false);
		if (success) {
			if (currentDailyMissions.FindIndex ((x) => {
				return x.ID == tempMission.ID;
			}) > -1) {
				missionProgress.DailyMission.DailyMissionProgress.RemoveAt (missionProgress.DailyMission.DailyMissionProgress.Count - 1);
				return false;
			}
			if (test) {
				UpdateChosenTracker (tempMission.Description);
				return true;
			}
			AddDailyMission (tempMission);
		}
		return success;
	}
	/// <summary>
	/// Adds to both runtime lists together, as Setup does, so they keep the same length and order.
	/// </summary>
	private void AddDailyMission(MissionDaily dm){
		currentDailyMissionSkill.Add(dm.Skill);
		currentDailyMissions.Add(dm);
		ManagerUIScript.S.HideMissionNotification (false);
	}
	#endregion
	#region TEST METHODS FOR GENERATORS
	/// <summary>
	/// Expose the private generators so they can be driven from outside this class.
	/// </summary>
	public bool TestGenerateDailyMissionCityBased(){
		return GenerateDailyMissionCityBased ();
	}
	public bool TestGenerateDailyMissionRenovationTech(bool choseCityBased){
		return GenerateDailyMissionRenovationTech (choseCityBased);
	}
	public bool TestGenerateDailyMissionHouseStyle(bool choseCityBased){
		return GenerateDailyMissionHouseStyle (choseCityBased);
	}
	public bool TestGenerateDailyMissionCapitalGain(bool choseCityBased){
		return GenerateDailyMissionCapitalGain (choseCityBased);
	}
	public bool TestGenerateDailyMissionConsultation(bool choseCityBased){
		return GenerateDailyMissionConsultation ();
	}
	public bool TestGenerateDailyMissionHouseFlip(){
		return GenerateDailyMissionHouseFlip ();
	}
	#endregion

	/**
	 * Internal triggers
	 */
	public IEnumerator CheckMissionProgress(Triggers trigger,
		                                    string skill, float progress, float progress2)
	{
		// Runs the trigger-specific handler first, then always the task check and the daily check.
		// yield return StartCoroutine waits for each nested coroutine to finish before the next
		// one starts, so they run in this order.
		switch(trigger){
		case Triggers.buyHouse:
			break;
		case Triggers.sellHouse:
			yield return StartCoroutine (SellHouseTrigger (skill, progress));
			break;
		case Triggers.renovation:
			yield return StartCoroutine (RenovationTrigger (skill, progress));
			break;
		case Triggers.clearProblems:
			break;
		case Triggers.clearNeedsImprovements:
			break;
		case Triggers.clearStaging:
			break;
		}
		yield return StartCoroutine(TaskTriggers(trigger, skill, progress));
		yield return StartCoroutine(DailyTriggers(trigger, skill, progress, progress2));
	}
		
	/// <summary>
	/// On a sale, the capital mission is checked from tier 2 onward with 0 as progress, and the
	/// city-unlock mission is checked with the sale value. An empty slot gets a generation attempt
	/// instead, and any change is saved.
	/// </summary>
	public IEnumerator SellHouseTrigger(string skill, float progress){
		if (missionProgress.TierUnlocked >= 2) {
			if (currentCapitalMission != null) {
				if (currentCapitalMission.CheckProgress (0, Triggers.undefined)) {
					currentCapitalMission = null;
					ManagerUIScript.S.HideMissionNotification (false);
					GenerateLinearProgressMission ("capital");
					ManagerScript.S.UpdateUserData (false, true, false, false, 0, 0, 0);
				}
			} else {
				if (GenerateLinearProgressMission ("capital")) {
					ManagerScript.S.UpdateUserData (false, true, false, false, 0, 0, 0);
				}
			}
		}
		if (currentCityUnlockMission != null) {
			if (currentCityUnlockMission.CheckProgress (progress, Triggers.undefined)) {
				Debug.Log ("Finished mission " + currentCityUnlockMission.ID);
				currentCityUnlockMission = null;
				ManagerUIScript.S.HideMissionNotification (false);
				ManagerScript.S.UpdateUserData (false, true, false, false, 0, 0, 0);
            }
        } else {
			if (GenerateLinearProgressMission ("cityUnlock")) {
				ManagerScript.S.UpdateUserData (false, true, false, false, 0, 0, 0);
			}
		}
		yield return new WaitForEndOfFrame ();
	}

	/**
	 * Checks Tier 1 and Tier 2 Skill missions for progress and updates to latest if need
	 */
	public IEnumerator RenovationTrigger(string skills, float progress){
		// skills is a comma-separated pair: the first part is a renovation code whose first five
		// characters name the skill and next three its level, and the second part is only logged.
		// A code ending in 002 reads as level 2, which is turned into progress -1 below. An empty
		// first part skips all checks.
		string[] skillSplit = skills.Split (',');
		if (skillSplit [0] != string.Empty) {
			Debug.Log (DebugInfo.ColorString("Check mission for :" + skillSplit[0], Color.magenta));
			Debug.Log (DebugInfo.ColorString("architecture for :" + skillSplit[1], Color.magenta));
			string skill = skillSplit[0].Substring(0,5);
			// Tier 1
			if (currentTier1SkillMission != null && skill == currentTier1SkillMission.ID.Substring (3, 5)) {
				int skillLevel = int.Parse (skillSplit [0].Substring (5, 3));
				if (skillLevel >= 2) { // Only count level 1 renovations
					progress = -1f;
				}
				if (currentTier1SkillMission.CheckProgress (progress, Triggers.undefined)) {
					Debug.Log (DebugInfo.ColorString("Finished mission " + currentTier1SkillMission.ID, Color.green));
					Debug.Log (DebugInfo.ColorString("Finished mission skill: " + skill, Color.green));
					// Play video
					VideoPlayback.Instance.PlayVideo (skill, false);
					
					// The slot is cleared first so that GenerateTier1SkillMission can pick a new
					// mission.
					currentTier1SkillMission = null;
					GenerateTier1SkillMission ();
					int removeIndex = tier1SkillMissions.FindIndex((x) => {
						return x == currentTier1SkillMission.ID;
					});
					if (removeIndex > -1) {
						tier1SkillMissions.RemoveAt (removeIndex);
					}
					ManagerUIScript.S.HideMissionNotification (false);
					ManagerScript.S.UpdateUserData (false, true, false, false, 0, 0, 0);
				}
			}
			// Tier 2
			bool completedTier2 = false;
			if (currentTier2SkillMissions.Count > 0) {
				// The full renovation code is looked up as an ability key, and its UnlocksID
				// decides which tier 2 mission the renovation can finish.
				Ability ability = ManagerScript.S.Abilities [skillSplit [0]];
				int index = -1;
				if (ability.UnlocksID.Count == 0) { // no next mission, complete
					index = currentTier2SkillMissions.FindIndex ((x) => {
						return x.ID.Substring (3, 5) == ability.ID.Substring (0, 5);
					});
					if (index > -1 && !currentTier2SkillMissions [index].Unlocked) {
						Debug.Log (DebugInfo.ColorString("Finished mission " + currentTier2SkillMissions [index].ID, Color.green));
						Debug.Log (DebugInfo.ColorString("Finished mission skill: " + ability.ID.Substring (0, 5).Substring (0, 5), Color.green));
						// Play video
						VideoPlayback.Instance.PlayVideo (ability.ID.Substring (0, 5).Substring (0, 5), false);
						currentTier2SkillMissions [index].CheckProgress (progress, Triggers.undefined);
						completedTier2 = true;
					}
				} else {
					// An unlocked tier 2 mission is finished by renovating toward one of the techs
					// this ability unlocks; the first one completed ends the loop.
					foreach (var nextTech in ability.UnlocksID) {
						index = currentTier2SkillMissions.FindIndex ((x) => {
							return x.ID.Substring (3, 5) == nextTech.Substring (0, 5);
						});
						if (index > -1 && currentTier2SkillMissions [index].Unlocked && currentTier2SkillMissions [index].CheckProgress (progress, Triggers.undefined)) {
							Debug.Log (DebugInfo.ColorString("Finished mission " + currentTier2SkillMissions [index].ID, Color.green));
							Debug.Log (DebugInfo.ColorString("Finished mission skill: " + nextTech.Substring(0,5), Color.green));
							// Play video
							VideoPlayback.Instance.PlayVideo (nextTech.Substring (0, 5), false);
							completedTier2 = true;
							break;
						}
					}
					// Failing that, a locked mission whose own skill matches the renovation may be
					// completed.
					if (!completedTier2) {
						index = currentTier2SkillMissions.FindIndex ((x) => {
							return x.ID.Substring (3, 5) == skillSplit [0].Substring (0, 5);
						});
						if (index > -1 && !currentTier2SkillMissions [index].Unlocked && currentTier2SkillMissions [index].CheckProgress (progress, Triggers.undefined)) {
							Debug.Log (DebugInfo.ColorString("Finished mission " + currentTier2SkillMissions [index].ID, Color.green));
							Debug.Log (DebugInfo.ColorString("Finished mission skill: " + skillSplit[0].Substring(0,5), Color.green));
							// Play video
							VideoPlayback.Instance.PlayVideo (skillSplit [0].Substring (0, 5), false);
							completedTier2 = true;
						}
					}
				}
				// index still holds the completed mission's position, so that mission is removed
				// from the current list here.
				if (completedTier2) {
					currentTier2SkillMissions.RemoveAt (index);
					ManagerUIScript.S.HideMissionNotification (false);
					ManagerScript.S.UpdateUserData (false, true, false, false, 0, 0, 0);
				}
			}
			// Only when nothing was completed can the renovation open new tier 2 missions for the
			// techs its skill unlocks.
			if (!completedTier2 && GenerateTier2SkillMissions (skillSplit [0])) {
				ManagerScript.S.UpdateUserData (false, true, false, false, 0, 0, 0);
			}
			yield return new WaitForEndOfFrame ();
		}
	}

	/**
	 * Checks Task progress and update as needed
	 */
	public IEnumerator TaskTriggers(Triggers trigger, string skill, float progress){
		if (currentTaskMission != null) {
			// The trigger is passed through so the task decides which events count, and on
			// completion the next task is generated at once.
			if (currentTaskMission.CheckProgress (progress, trigger)) {
				Debug.Log(DebugInfo.ColorString("Finished mission " + currentTaskMission.ID, Color.green));
				Debug.Log(DebugInfo.ColorString("Finished mission skill: " + skill, Color.green));
				currentTaskMission = null;
				GenerateLinearProgressMission ("task");
				ManagerUIScript.S.HideMissionNotification (false);
				ManagerScript.S.UpdateUserData (false, true, false, false, 0, 0, 0);
			}
			yield return new WaitForEndOfFrame ();
		}
	}

	/**
	 * Checks Daily progress and update as needed
	 */
	public IEnumerator DailyTriggers(Triggers trigger, string skill, float progress, float progress2){
		// Pairs runtime mission i with stored progress i, so both lists must be in the same order,
		// and claimed missions (Completed) are skipped. A finished mission is marked Unclaimed
		// only once, so analytics and the save run only on its first completion. Partial progress
		// is copied to storage and saved whenever CheckProgress reports a change.
		for (int i = 0; i < currentDailyMissions.Count; i++) {
			DailyMissionProgress dmp = missionProgress.DailyMission.DailyMissionProgress [i];
			if (dmp.Completed) {
				continue;
			}
			MissionDaily missionDaily = currentDailyMissions [i];
			if (missionDaily.CheckProgress (trigger, skill, progress, progress2)) {
				if (missionDaily.Progress >= missionDaily.Quantity) {
					Debug.Log (DebugInfo.ColorString("Finished mission " + missionDaily.ID, Color.green));
					// For renovation triggers, skill is the comma-separated renovation code, and
					// its first five characters pick the video.
					if (trigger == Triggers.renovation) {
						string[] split = skill.Split (',');
						Debug.Log (DebugInfo.ColorString("Finished mission " + split [0].Substring(0,5), Color.green));
						// Play video
						VideoPlayback.Instance.PlayVideo (split [0].Substring (0, 5), false);
					}
					if (!missionProgress.DailyMission.DailyMissionProgress [i].Unclaimed) {
						missionProgress.DailyMission.DailyMissionProgress [i].Progress = missionDaily.Progress;
						missionProgress.DailyMission.DailyMissionProgress [i].Unclaimed = true;
						AnalyticsManager.S.RegisterMissionFinish(missionProgress.DailyMission.DailyMissionProgress [i].ID);
						ManagerUIScript.S.HideMissionNotification (false);
						ManagerScript.S.UpdateUserData (false, true, false, false, 0, 0, 0);
					}
				} else {
					missionProgress.DailyMission.DailyMissionProgress[i].Progress = missionDaily.Progress;
					ManagerScript.S.UpdateUserData (false, true, false, false, 0, 0, 0);
				}
			}
		}
		yield return new WaitForEndOfFrame ();
	}

	/**
	 * Public Methods for accepting mission rewards
	 */
	private void FinishMission(){}

	/// <summary>
	/// Sets the backing field directly before the claim starts; ClaimDailyMission then sets it
	/// again through the property, which raises the UI blocker.
	/// </summary>
	public void DoClaimDailyMission(int index){
		rewardingMission = true;
		StartCoroutine(ClaimDailyMission(index));
	}

	/// <summary>
	/// Number of reward requests still waiting for a server callback; WaitForAllClaimAnimations
	/// keeps RewardingMission set until it returns to zero.
	/// </summary>
	private int processingMissionRewards = 0;
	/// <summary>
	/// Claims a finished story mission according to its ID prefix. The ID leaves
	/// missionProgress.Unclaimed before the request and each error callback adds it back, so a
	/// failed claim can be tried again.
	/// </summary>
	public void ClaimMission(string id){
		rewardingMission = true;
		string type = id.Substring(0, 3);
		missionProgress.Unclaimed.Remove (id);
        switch (type) {
        case "CAP":
			// We can get multiple capital rewards at a time, so we need to pass the correct number of capital and blood
			MissionRow tempRow = tableMission [id];
			// Get number of times this version of mission can be rewarded
			int numReward = -1;
			// Walks up the capital chain while CapitalCurrency meets each row's Threshold.
			// Claiming CAPI0002 with enough currency for 0002 and 0003 but not for 0004 goes -1,
			// 0, 1, so numReward is 1. With too little for 0002 it stays -1, and reaching the last
			// row adds one and stops.
			while (true) {
				if (ManagerScript.S.CapitalCurrency >= int.Parse (tempRow.Threshold)) {
					int thisLevel = int.Parse (tempRow.ID.Substring (4, 4)) + 1;
					if (tableMission.ContainsKey ("CAPI" + thisLevel.ToString ("D4"))) {
						tempRow = tableMission ["CAPI" + thisLevel.ToString ("D4")];
						numReward++;
					} else {
						numReward++;
						break;
					}
				} else {
					break;
				}
			}
			processingMissionRewards++;
			CloudStorageDataManager.HF_GrantMissionReward (id, (result) => {
				UpdateCurrencies (result, false);
				processingMissionRewards--;
			}, (error)=>{
				Debug.Log("Failed to complete mission");
				missionProgress.Unclaimed.Add (id);
				processingMissionRewards--;
			}, numReward);
            break;
        case "CIT":
			processingMissionRewards++;
			CloudStorageDataManager.HF_GrantMissionReward (id, (result) => {
				UpdateCurrencies (result, false);
				processingMissionRewards--;
			}, (error) => {
				Debug.Log ("Failed to complete mission");
				missionProgress.Unclaimed.Add (id);
				processingMissionRewards--;
			}, 0);
            break;
        case "SK0":
			processingMissionRewards++;
			CloudStorageDataManager.HF_GrantMissionReward (id, (result) => {
				UpdateCurrencies (result, false);
				VideoPlayback.Instance.PlayVideo (id.Substring (3, 5), false);
				processingMissionRewards--;
			}, (error) => {
				Debug.Log ("Failed to complete mission");
				missionProgress.Unclaimed.Add (id);
				processingMissionRewards--;
			}, 0);
            break;
        case "SK1":
			processingMissionRewards++;
			CloudStorageDataManager.HF_GrantMissionReward (id, (result) => {
				UpdateCurrencies (result, false);
				Debug.Log ("Play video for unlock " + id.Substring(3,5));
				VideoPlayback.Instance.PlayVideo (id.Substring (3, 5), false);
				processingMissionRewards--;
			}, (error) => {
				Debug.Log ("Failed to complete mission");
				missionProgress.Unclaimed.Add (id);
				processingMissionRewards--;
			}, 0);
            break;
        case "TAS":
			processingMissionRewards++;
			CloudStorageDataManager.HF_GrantMissionReward (id, (result) => {
				UpdateCurrencies (result, false);
				processingMissionRewards--;
			}, (error) => {
				Debug.LogError ("Failed to complete mission");
				Debug.LogError (error);
				missionProgress.Unclaimed.Add (id);
				processingMissionRewards--;
			}, 0);
            break;
        default:
            break;
        }
		// Restarts the wait on each claim. Stopping by name only affects coroutines started by
		// name, so both calls use the string form.
		StopCoroutine ("WaitForAllClaimAnimations");
		StartCoroutine ("WaitForAllClaimAnimations");
    }

	/// <summary>
	/// Waits until every outstanding reward request has called back, then two more seconds, before
	/// lowering the blocker.
	/// </summary>
	private IEnumerator WaitForAllClaimAnimations(){
		while (processingMissionRewards > 0) {
			yield return new WaitForEndOfFrame ();
		}
		yield return new WaitForSeconds (2f);
		RewardingMission = false;
	}

	/// <summary>
	/// Claims daily mission index through the server. The success callback marks it Completed so
	/// DailyTriggers skips it, and applies the returned blood and capital. Either callback clears
	/// RewardingMission, which ends the wait loop.
	/// </summary>
	private IEnumerator ClaimDailyMission(int index){
		// This will block
		RewardingMission = true;
		CloudStorageDataManager.HF_GrantDailyMissionReward (missionProgress.DailyMission.DailyMissionProgress[index].ID, (result) => {
			missionProgress.DailyMission.DailyMissionProgress[index].Unclaimed = false;
			missionProgress.DailyMission.DailyMissionProgress [index].Completed = true;
			ManagerScript.S.Blood = result [0];
			ManagerScript.S.CapitalCurrency = result [1];
			ManagerUIScript.S.SetDisplayBlood (result [0], true);
			ManagerUIScript.S.SetDisplayCapital (result [1], true);
			RewardingMission = false;
		}, (error) => {
			Debug.Log("Failed to complete mission");
			RewardingMission = false;
		});
		while (rewardingMission) {
			yield return new WaitForEndOfFrame ();
		}
	}

	/**
	 * Public accessors
	 */
	public List<Mission> GetAllCurrentMission(){
		List<Mission> ret = new List<Mission> ();
		if (currentTier1SkillMission != null) {
			ret.Add (currentTier1SkillMission);
		}
		foreach (Mission tier2 in currentTier2SkillMissions) {
			ret.Add (tier2);
		}
		if (currentCapitalMission != null) {
			ret.Add (currentCapitalMission);
		}
		if (currentCityUnlockMission != null) {
			ret.Add (currentCityUnlockMission);
		}
		if (currentTaskMission != null) {
			ret.Add (currentTaskMission);
		}
		return ret;
	}

	/// <summary>
	/// One flag per stored daily mission, in the index order that DoClaimDailyMission expects.
	/// </summary>
	public List<bool> GetAllUnclaimedDailyMissions(){
		List<bool> b = new List<bool> ();
		foreach (DailyMissionProgress dmp in missionProgress.DailyMission.DailyMissionProgress) {
			b.Add (dmp.Unclaimed);
		}
		return b;
	}

	/// <summary>
	/// Returns the live Unclaimed list itself, so changes the caller makes reach missionProgress.
	/// </summary>
	public List<string> GetAllUnclaimedMissions{
		get{
			return missionProgress.Unclaimed;
		}
	}

	private bool rewardingMission;
	/// <summary>
	/// Setting true shows the mission blocker and setting false hides it. DoClaimDailyMission and
	/// ClaimMission write the backing field directly, which skips this UI update.
	/// </summary>
	public bool RewardingMission {
		get{
			return rewardingMission;
		}
		set{
			rewardingMission = value;
			if (ManagerUIScript.S != null) {
				if (value) {
					ManagerUIScript.S.HideMissionBlocker (false);
				} else {
					ManagerUIScript.S.HideMissionBlocker (true);
				}
			}
		}
	}

	#region OTHER
	/// <summary>
	/// Deadline in the same millisecond unit as the rollOver passed to GenerateDailyMissions.
	/// </summary>
	public ulong DailyMissionDeadline{
		get{
			return missionProgress.DailyMission.DailyDeadline;
		}
	}
	/// <summary>
	/// Applies a reward result laid out as blood, capital and sweat to both the player data and the
	/// display; ClaimMission passes false, so no save happens here.
	/// </summary>
	private void UpdateCurrencies(int[] result, bool updateUserData = true){
		ManagerScript.S.Blood = result[0];
		ManagerScript.S.CapitalCurrency = result [1];
		ManagerScript.S.Sweat = result[2];
		ManagerUIScript.S.SetDisplayBlood (result [0], true);
		ManagerUIScript.S.SetDisplayCapital (result [1], true);
		ManagerUIScript.S.SetDisplaySweat (result [2], true);
		if(updateUserData){
			ManagerScript.S.UpdateUserData (false, true, false, false, 0, 0, 0);
		}
	}
	#endregion
}
