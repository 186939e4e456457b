using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WyrmTale;

// The work on the player's house. Each worker is a slot of ManagerScript's parallel lists (Renovations, Deadlines ms,
// RenovationTime ms, HadEvents, EventIDs, ExpEscrow, CapitalCostEscrow, NumRenoAdsWatched); slot -1 is the
// ConsultedRenovation (Consulted* fields). HadEvents: 0 none yet, 1 pitfall/fortune waiting for the player, 2 handled or
// finished. A finished slot has Deadline 0 and stays until collected (HadEvents back to 0), then frees and pays its exp; a
// broken wall's slot frees when it is done (its rooms are closed while the wall comes down: it has no timer to collect from).
// ManagerScript adds one to its own GameObject as RenovationManagerInstance and forwards its RenovationManagerX calls.
public class RenovationManager : MonoBehaviour
{
	public const float MID_RENOVATION_EVENT_TIME = 0.5f;	// share of the time after which a renovation's event turns up
	const int MAX_MULTIPLIER = 64;
	const float CHECK_INTERVAL = 1f;
	const float TRANSITION_TIME = 1f;

	// The Type values of Renovation and RenovationInProgress.
	public enum RenovationType { Furniture = 1, Wall = 2, Floor = 3 }

	public bool ShowVideo;	// true while a finished renovation is shown in the house: queued UI actions wait

	float checkTimer;

	void Update()
	{
		checkTimer += Time.deltaTime;
		if (checkTimer >= CHECK_INTERVAL)
		{
			checkTimer = 0;
			RenovationsCheck();
		}
	}

	public void SetRenovation(int room, CollectionToolUIScript.CollectionType type, int set, int id, int cost, int softCost, int timer, int consultationIndex, int consultationCollectionIndex, bool isBonus, int overrideSlot, bool isStaging)
	{
		ManagerScript ms = ManagerScript.S;
		int slot = overrideSlot > -1 ? overrideSlot : ms.Renovations.FindIndex(x => x.Neighborhood == -1);
		if (slot == -1)
		{
			Guide("Workers", 0);
			return;
		}
		if (ms.CapitalCurrency < cost)
		{
			Guide("Capital", cost - ms.CapitalCurrency);
			return;
		}
		if (ms.Sweat < softCost)
		{
			Guide("Sweat", softCost - ms.Sweat);
			return;
		}

		Slot previous = new Slot(slot);
		RenovationInProgress renovation = new RenovationInProgress(ms.CurrentNeighborhoodID, ms.CurrentHouseID, room, (int)type, set, id, false, 1, cost, timer, -1);
		string requiredID = RequiredID(ms.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, ms.SaveState.Template, false), renovation);
		renovation.Tree = requiredID.Length >= 5 ? requiredID.Substring(0, 5) : requiredID;
		bool replacing = overrideSlot > -1 && ms.Renovations[slot].Neighborhood > -1;
		if (replacing)
		{
			// a fortune's pick takes the place of the renovation it turned up in, for the time that was left
			ms.Deadlines[slot] = ms.CurrentTime + ms.RenovationTime[slot];
			ms.HadEvents[slot] = 2;
			ms.ExpEscrow[slot] += cost;
			ms.CapitalCostEscrow[slot] += cost;
		}
		else
		{
			ms.Deadlines[slot] = ms.CurrentTime + (ulong)timer * 1000ul;
			ms.RenovationTime[slot] = (ulong)timer * 1000ul;
			ms.HadEvents[slot] = 0;
			ms.EventIDs[slot] = PickEvent(ms.SaveState, renovation.Tree);
			ms.ExpEscrow[slot] = cost;
			ms.CapitalCostEscrow[slot] = cost;
			if (slot < ms.NumRenoAdsWatched.Count)
			{
				ms.NumRenoAdsWatched[slot] = 0;
			}
		}
		ms.Renovations[slot] = renovation;
		ms.CapitalCurrency -= cost;
		ms.Sweat -= softCost;
		Renovation houseRenovation = FindRenovation(ms.SaveState, renovation);
		if (isBonus && houseRenovation != null)
		{
			houseRenovation.HasBonus = true;
		}
		if (NotificationScript.S != null)
		{
			NotificationScript.S.ScheduleNotification((isStaging ? "StagingDone" : "RenovationDone") + slot,
				isStaging ? "Your staging is done! Put on the final touches!" : "Your renovation is complete! Finish your inspection!", ms.Deadlines[slot] - ms.CurrentTime, true);
		}
		ShowCurrencies();
		if (GameUIScript.S != null && GameManagerScript.S != null)
		{
			GameUIScript.S.ResetRenovationIcons();	// the new job's timer in the house
		}

		CloudStorageDataManager.HF_InitiateRenovation(ms.Profile, ((JSON)ms.SaveState).serializedCompact, SkillLevel(renovation.Tree), renovation.Tree, cost, softCost,
			() =>
			{
				if (consultationIndex > -1 && consultationCollectionIndex > -1)
				{
					// a friend's donated choice: the consultation is done
					ms.NumDonationConsults++;
					ms.EndConsultation(consultationIndex, consultationCollectionIndex);
				}
				Save();
			},
			(error) =>
			{
				Debug.LogError("Renovation not started: " + error);
				previous.Restore();
				ms.CapitalCurrency += cost;
				ms.Sweat += softCost;
				ShowCurrencies();
			});
	}

	// Frees a slot (-1: the consulted renovation) without finishing it; the capital held for it comes back.
	public void CancelRenovation(int index)
	{
		ManagerScript ms = ManagerScript.S;
		int refund = 0;
		if (index == -1)
		{
			ClearConsulted();
		}
		else
		{
			refund = ms.CapitalCostEscrow[index];
			ms.CapitalCurrency += refund;
			ClearSlot(index);
			ShowCurrencies();
		}
		ms.UpdateUserData(true, false, false, false, refund, 0, 0, updateRenovations: true);	// the server gives the capital back too
	}

	// Finishes a renovation now for its hearts (none when free).
	public void RushRenovation(int index, bool free)
	{
		ManagerScript ms = ManagerScript.S;
		ulong deadline = index > -1 ? ms.Deadlines[index] : ms.ConsultedDeadline;
		if (deadline <= ms.CurrentTime)
		{
			return;
		}
		RenovationInProgress renovation = index > -1 ? ms.Renovations[index] : ms.ConsultedRenovation;
		int cost = free ? 0 : ms.AppraiseManagerGetRenoBlood(deadline) * Mathf.Max(1, index > -1 ? renovation.Multiplier : 1);
		if (ms.Blood < cost)
		{
			Guide("Blood", cost - ms.Blood);
			return;
		}

		SetDeadline(index, ms.CurrentTime);
		ms.Blood -= cost;
		SaveState saveState = OwnedSaveState(renovation);
		if (saveState != null)
		{
			saveState.TotalRenoBlood += cost;
		}
		ShowCurrencies();
		CloudStorageDataManager.HF_RushRenovation(ms.Profile, ((JSON)ms.SaveState).serializedCompact, SkillLevel(renovation.Tree), renovation.Tree, cost,
			() => RenovationsCheck(),
			(error) =>
			{
				Debug.LogError("Renovation not rushed: " + error);
				SetDeadline(index, deadline);
				ms.Blood += cost;
				if (saveState != null)
				{
					saveState.TotalRenoBlood -= cost;
				}
				ShowCurrencies();
			});
	}

	// A watched ad takes the city's ad time (TableAdRushRenovation, ms, times the progression's handicap) off the renovation.
	public void AdRushRenovation(int index)
	{
		ManagerScript ms = ManagerScript.S;
		CloudStorageDataManager.HF_AdRushRenovation(index, ms.CurrentCityID, (isSuccess) =>
		{
			if (isSuccess.ToLower() != "true")
			{
				return;
			}
			float adTime;
			ms.TableAdRushRenovation.TryGetValue(ms.CurrentCityID + 1, out adTime);
			ulong reduction = (ulong)Mathf.RoundToInt(adTime * ms.TableProgression[ms.HouseLvl].RenovationHandicap);
			ulong deadline = index > -1 ? ms.Deadlines[index] : ms.ConsultedDeadline;
			if (deadline > ms.CurrentTime)
			{
				SetDeadline(index, deadline - ms.CurrentTime > reduction ? deadline - reduction : ms.CurrentTime);
				Save();
			}
		}, (error) => Debug.LogError("Ad rush failed: " + error));
	}

	// One House Rush win doubles the renovation's speed: what is left takes half the time.
	public void MiniGameRushRenovation(int index)
	{
		ManagerScript ms = ManagerScript.S;
		RenovationInProgress renovation = ms.Renovations[index];
		if (ms.Deadlines[index] > ms.CurrentTime && renovation.Multiplier < MAX_MULTIPLIER)
		{
			renovation.Multiplier = Mathf.Max(1, renovation.Multiplier) * 2;
			ms.Deadlines[index] = ms.CurrentTime + (ms.Deadlines[index] - ms.CurrentTime) / 2;
		}
		Save();	// HouseRushController reported the game's end (reward/houseRushMiniGameComplete) when it was over
	}

	// Two House Rush wins finish the renovation.
	public void HouseRushRenovationRush(int index)
	{
		ManagerScript ms = ManagerScript.S;
		if (ms.Deadlines[index] > ms.CurrentTime)
		{
			ms.Deadlines[index] = ms.CurrentTime;
		}
		Save();
	}

	// The experience the player has in the skill of abilityID ("CAR02003": tree and level), and what its level needs in all.
	public int GetRequiredExp(string abilityID, out int levelNeeded)
	{
		ManagerScript ms = ManagerScript.S;
		string tree = abilityID.Substring(0, 5);
		int required = int.Parse(abilityID.Substring(5, 3));
		int index = ms.UnlockedAbilities.FindIndex(x => x.Substring(0, 5) == tree);
		int level = index > -1 ? int.Parse(ms.UnlockedAbilities[index].Substring(5, 3)) : 0;
		int offset = TierOffset(tree);
		levelNeeded = 0;
		int earned = 0;
		for (int l = 1; l < required; l++)
		{
			levelNeeded += LevelExp(l + offset);
			if (l < level)
			{
				earned += LevelExp(l + offset);
			}
		}
		if (index > -1 && level < required && level > 0)
		{
			earned += LevelExp(level + offset) - ms.NextLevel[index];
		}
		return Mathf.Clamp(earned, 0, levelNeeded);
	}

	// Raises the waiting events, finishes what is due and frees what was collected.
	public void RenovationsCheck()
	{
		ManagerScript ms = ManagerScript.S;
		if (ms == null || ms.Renovations == null || ms.SaveState == null)
		{
			return;
		}
		bool changed = false;
		int slots = Mathf.Min(ms.Renovations.Count, ms.Deadlines.Count, ms.RenovationTime.Count, ms.HadEvents.Count, ms.EventIDs.Count, ms.ExpEscrow.Count, ms.CapitalCostEscrow.Count);
		for (int i = 0; i < slots; i++)
		{
			RenovationInProgress renovation = ms.Renovations[i];
			if (renovation.Neighborhood == -1)
			{
				if (ms.ExpEscrow[i] > 0)
				{
					FreeSlot(i);
					changed = true;
				}
			}
			else if (ms.Deadlines[i] == 0)
			{
				if (ms.HadEvents[i] == 0)
				{
					FreeSlot(i);
					changed = true;
				}
			}
			else if (ms.HadEvents[i] == 0 && ms.EventIDs[i] != string.Empty && ms.Deadlines[i] > ms.CurrentTime &&
				ms.Deadlines[i] - ms.CurrentTime <= (ulong)(ms.RenovationTime[i] * (1f - MID_RENOVATION_EVENT_TIME)))
			{
				ms.HadEvents[i] = 1;
				ms.PitfallsFortuneFound++;
				changed = true;
			}
			else if (ms.HadEvents[i] != 1 && ms.Deadlines[i] <= ms.CurrentTime)
			{
				if (ms.EventIDs[i] != string.Empty && ms.HadEvents[i] == 2)
				{
					ms.PitfallsFortuneFixed++;
				}
				SaveState saveState = OwnedSaveState(renovation);
				if (saveState != null)
				{
					saveState.Investment += ms.CapitalCostEscrow[i];
					ms.CapitalCostEscrow[i] = 0;
				}
				ms.Deadlines[i] = 0;
				ms.HadEvents[i] = 2;
				ms.EventIDs[i] = string.Empty;
				changed = true;
				Finish(renovation);
				if (renovation.Type == 4)
				{
					FreeSlot(i);
				}
			}
		}

		RenovationInProgress consulted = ms.ConsultedRenovation;
		if (consulted != null && consulted.Neighborhood > -1)
		{
			if (ms.ConsultedDeadline == 0)
			{
				if (ms.ConsultedHadEvent == 0)
				{
					ClearConsulted();
					changed = true;
				}
			}
			else if (ms.ConsultedHadEvent != 1 && ms.ConsultedDeadline <= ms.CurrentTime)
			{
				ms.ConsultedDeadline = 0;
				ms.ConsultedHadEvent = 2;
				changed = true;
				Finish(consulted);
			}
		}

		if (changed)
		{
			Save();
		}
	}

	// Puts a finished renovation into its house's save state and shows it when the player is there (a house still loading
	// builds it from the save state).
	void Finish(RenovationInProgress renovation)
	{
		ManagerScript ms = ManagerScript.S;
		SaveState saveState = OwnedSaveState(renovation);
		if (saveState == null)
		{
			return;
		}
		Template template = ms.Load(ManagerScript.SAVE_TEMPLATE_FOLDER_PATH, saveState.Template, false);
		if (renovation.Type == 4)
		{
			if (template == null || template.Rooms[renovation.Room].BreakableWallID < 0)
			{
				return;
			}
			// the rooms on both sides of the broken wall become the rooms they convert to
			Vector4 walls = template.WallConnectedRooms[template.Rooms[renovation.Room].BreakableWallID];
			foreach (float connected in new float[] { walls.x, walls.y, walls.z, walls.w })
			{
				if (connected > 0)
				{
					saveState.ConvertedRoom.Add(new Vector2(connected, template.RoomTypes[(int)connected - 1].CanConvertToRoomID[renovation.Collection]));
				}
			}
		}
		else
		{
			Renovation houseRenovation = FindRenovation(saveState, renovation);
			if (houseRenovation != null)
			{
				houseRenovation.Collection = renovation.Collection;
				houseRenovation.Renovated = true;
			}
		}
		Fix(saveState.ProblemAreas, renovation);
		Fix(saveState.NeedsImprovements, renovation);

		string requiredID = RequiredID(template, renovation);
		if (requiredID.Length >= 8)
		{
			ms.MissionManagerCheckMissionProgress(MissionManager.Triggers.renovation, requiredID + "," + requiredID, 1f, 0f);
		}

		if (renovation.Type != 4 && GameManagerScript.S != null && GameManagerScript.S.doneLoading && !ms.VisitingFriend &&
			renovation.Neighborhood == ms.CurrentNeighborhoodID && renovation.House == ms.CurrentHouseID)
		{
			StartCoroutine(ShowFinished(renovation));
		}
	}

	IEnumerator ShowFinished(RenovationInProgress renovation)
	{
		ShowVideo = true;
		GameManagerScript.S.LoadCollections(renovation, false, transition: true);
		yield return new WaitForSeconds(TRANSITION_TIME);
		ShowVideo = false;
	}

	// Marks the problem area or needed improvement the renovation fixed (its type turns negative).
	void Fix(List<Vector4> areas, RenovationInProgress renovation)
	{
		for (int i = 0; i < areas.Count; i++)
		{
			Vector4 area = areas[i];
			if ((int)area.x == renovation.Room && (int)area.y == renovation.Set && (int)area.z == renovation.Type)
			{
				areas[i] = new Vector4(area.x, area.y, -area.z, area.w);
			}
		}
	}

	// After collection: the exp held for the renovation goes to its skill and the worker is free again.
	void FreeSlot(int index)
	{
		AddExperience(ManagerScript.S.Renovations[index].Tree, ManagerScript.S.ExpEscrow[index]);
		ClearSlot(index);
	}

	void ClearSlot(int index)
	{
		ManagerScript ms = ManagerScript.S;
		if (NotificationScript.S != null)
		{
			NotificationScript.S.UnscheduleNotification("RenovationDone" + index);
			NotificationScript.S.UnscheduleNotification("StagingDone" + index);
		}
		ms.Renovations[index] = new RenovationInProgress();
		ms.Deadlines[index] = 0;
		ms.RenovationTime[index] = 0;
		ms.HadEvents[index] = 0;
		ms.EventIDs[index] = string.Empty;
		ms.ExpEscrow[index] = 0;
		ms.CapitalCostEscrow[index] = 0;
		if (index < ms.NumRenoAdsWatched.Count)
		{
			ms.NumRenoAdsWatched[index] = 0;
		}
	}

	void ClearConsulted()
	{
		ManagerScript ms = ManagerScript.S;
		ms.ConsultedRenovation = new RenovationInProgress();
		ms.ConsultedDeadline = 0;
		ms.ConsultedRenovationTime = 0;
		ms.ConsultedHadEvent = 0;
		ms.ConsultedTemplate = string.Empty;
	}

	// Spends exp on a skill: each level reached needs the next Levelexp row (shifted 3 per tier); a new level unlocks its children.
	void AddExperience(string tree, int exp)
	{
		ManagerScript ms = ManagerScript.S;
		int index = ms.UnlockedAbilities.FindIndex(x => x.Substring(0, 5) == tree);
		if (index == -1 || exp <= 0)
		{
			return;
		}
		ms.NextLevel[index] -= exp;
		while (ms.NextLevel[index] <= 0)
		{
			Ability next;
			int level = int.Parse(ms.UnlockedAbilities[index].Substring(5, 3)) + 1;
			string nextID = tree + level.ToString("D3");
			if (!ms.Abilities.TryGetValue(nextID, out next))
			{
				ms.NextLevel[index] = 0;
				break;
			}
			ms.UnlockedAbilities[index] = nextID;
			ms.NextLevel[index] += LevelExp(level + TierOffset(tree));
			foreach (string child in next.UnlocksID)
			{
				string childTree = child.Substring(0, 5);
				if (childTree != tree && !ms.UnlockedAbilities.Exists(x => x.Substring(0, 5) == childTree) && ms.Abilities.ContainsKey(childTree + "001"))
				{
					ms.UnlockedAbilities.Add(childTree + "001");
					ms.NextLevel.Add(LevelExp(1 + TierOffset(childTree)));
				}
			}
		}
	}

	int LevelExp(int row)
	{
		LevelExpRow levelExp;
		return ManagerScript.S.TableLevelExp.TryGetValue(row, out levelExp) ? levelExp.ExpNeeded : 0;
	}

	// Levelexp rows of tier 2 and 3 skills start 3 and 6 rows further; staging skills (SCL, SCO) always use the first.
	int TierOffset(string tree)
	{
		Ability ability;
		if (tree.StartsWith("SCL") || tree.StartsWith("SCO") || !ManagerScript.S.Abilities.TryGetValue(tree + "001", out ability))
		{
			return 0;
		}
		return 3 * (ability.Tier - 1);
	}

	int SkillLevel(string tree)
	{
		string unlocked = ManagerScript.S.UnlockedAbilities.Find(x => x.Substring(0, 5) == tree);
		return unlocked != null ? int.Parse(unlocked.Substring(5, 3)) : 0;
	}

	// A pitfall ("P_TIL01") or fortune ("F_TIL01") of the house's skill lists (used once) for the renovation's skill; "" when none
	// (ConfirmRenovationUIScript tells them apart by the first letter and shows it for the renovation's own skill).
	string PickEvent(SaveState saveState, string tree)
	{
		if (saveState.PitfallsSkillIDs.Remove(tree))
		{
			return PickID(new List<string>(ManagerScript.S.TablePitfall.Keys), tree);
		}
		if (saveState.FortunesSkillIDs.Remove(tree))
		{
			return PickID(new List<string>(ManagerScript.S.TableFortune.Keys), tree);
		}
		return string.Empty;
	}

	string PickID(List<string> ids, string tree)
	{
		ids = ids.FindAll(x => x.Contains(tree));
		return ids.Count > 0 ? ids[Random.Range(0, ids.Count)] : string.Empty;
	}

	// The skill ID ("CAR02003") the renovation's material needs, as the template's metadata tells.
	string RequiredID(Template template, RenovationInProgress renovation)
	{
		if (renovation.Type == 4)
		{
			return "SPE03000";
		}
		if (template == null)
		{
			return string.Empty;
		}
		int collection = renovation.Collection >= 10000 ? renovation.Collection / 10000 : 0;
		int material = renovation.Collection >= 100 ? renovation.Collection % 10000 / 100 : 0;
		try
		{
			RoomData room = template.Rooms[renovation.Room];
			string metaID = renovation.Type == 1 ? room.Props[renovation.Set].Collections[collection].FurnitureIndex
				: (renovation.Type == 2 ? room.WallCollection : room.FloorCollection)[collection].StructureIndex;
			MetaData metaData;
			MetaDataType metaDataType;
			int skip = 0;
			if (!ManagerScript.S.GetMetaData(metaID, out metaData))
			{
				return string.Empty;
			}
			if (ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out metaDataType, collection, metaData.size, ref skip) &&
				material < metaDataType.requiredIDs.Count && metaDataType.requiredIDs[material] != string.Empty)
			{
				return metaDataType.requiredIDs[material];
			}
			return metaData.requiredUnlockedID;
		}
		catch (System.ArgumentOutOfRangeException)
		{
			return string.Empty;
		}
	}

	Renovation FindRenovation(SaveState saveState, RenovationInProgress renovation)
	{
		return saveState.Renovations.Find(x => x.Room == renovation.Room && x.Type == renovation.Type && (renovation.Type != 1 || x.Set == renovation.Set));
	}

	SaveState OwnedSaveState(RenovationInProgress renovation)
	{
		SaveState saveState = ManagerScript.S.SaveState;
		return saveState != null && (int)saveState.HouseOwned.x == renovation.Neighborhood && (int)saveState.HouseOwned.y == renovation.House ? saveState : null;
	}

	void SetDeadline(int index, ulong deadline)
	{
		if (index > -1)
		{
			ManagerScript.S.Deadlines[index] = deadline;
		}
		else
		{
			ManagerScript.S.ConsultedDeadline = deadline;
		}
	}

	void Guide(string panel, int missing)
	{
		if (ManagerUIScript.S != null)
		{
			ManagerUIScript.S.ShowGuidePurchasePanel(panel, string.Empty, ManagerUIScript.GuidePanelAdditionalAction.none, missing);
		}
	}

	void ShowCurrencies()
	{
		if (ManagerUIScript.S != null)
		{
			ManagerUIScript.S.SetDisplayCapital(ManagerScript.S.CapitalCurrency, true);
			ManagerUIScript.S.SetDisplaySweat(ManagerScript.S.Sweat, true);
			ManagerUIScript.S.SetDisplayBlood(ManagerScript.S.Blood, true);
			ManagerUIScript.S.UpdateDisplayWorkers();
		}
	}

	void Save()
	{
		ManagerScript.S.UpdateUserData(true, false, false, false, 0, 0, 0, updateRenovations: true);
	}

	// A copy of one slot's values, put back when the server refuses the renovation.
	class Slot
	{
		readonly int index;
		readonly RenovationInProgress renovation;
		readonly ulong deadline, time, hadEvent;
		readonly string eventID;
		readonly int exp, capital;

		public Slot(int index)
		{
			ManagerScript ms = ManagerScript.S;
			this.index = index;
			renovation = ms.Renovations[index];
			deadline = ms.Deadlines[index];
			time = ms.RenovationTime[index];
			hadEvent = ms.HadEvents[index];
			eventID = ms.EventIDs[index];
			exp = ms.ExpEscrow[index];
			capital = ms.CapitalCostEscrow[index];
		}

		public void Restore()
		{
			ManagerScript ms = ManagerScript.S;
			ms.Renovations[index] = renovation;
			ms.Deadlines[index] = deadline;
			ms.RenovationTime[index] = time;
			ms.HadEvents[index] = hadEvent;
			ms.EventIDs[index] = eventID;
			ms.ExpEscrow[index] = exp;
			ms.CapitalCostEscrow[index] = capital;
		}
	}
}
