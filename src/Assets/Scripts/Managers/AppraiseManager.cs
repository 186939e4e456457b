using System.Collections.Generic;
using UnityEngine;

// The game's appraiser: what a renovation costs in capital, elbow grease, time and rush hearts, what it is worth
// to a buyer, and the market heat of a neighborhood, read from the spreadsheet tables ManagerScript holds.
// ManagerScript owns one (new AppraiseManager()) and forwards its AppraiseManagerX calls to it.
public class AppraiseManager
{
	const float SKILL_SAVING_PER_LEVEL = 0.1f;	// each skill level above the one required saves 10% of elbow grease and time
	const float MAX_SKILL_SAVING = 0.5f;
	const float STAGING_SOFT_RATE = 0.5f;		// staging takes half the elbow grease of construction
	const float BONUS_VALUE = 1.25f;			// a fortune's bonus renovation is worth a quarter more

	// Capital price: the RCtoBC price of the material for that size, times the Renovationtimers modifier of the neighborhood's level;
	// none (0) for a material the table lacks, as the offer simulator's material lists expect.
	public float GetRenoPrice(string requiredUnlockedID, RenovationType.Size size, string renoCapability, string material)
	{
		RCToBCRow row = GetRenoPreferences(size, renoCapability, material);
		return row != null ? row.CapitalCurrency * NeighborhoodLevel(ManagerScript.S.CurrentNeighborhoodID).Modifier : 0f;
	}

	// The RCtoBC row (name, price, buyers' liking) of a material; null when the table lacks it (GameManagerScript.CurrentCollectionInRoom
	// and GetRoomValue leave it out, Offer's appraisal logs it).
	public RCToBCRow GetRenoPreferences(RenovationType.Size size, string renoCapability, string material)
	{
		RCToBCRow row;
		ManagerScript.S.TableRCToBC.TryGetValue(size.ToString() + renoCapability + material, out row);
		return row;
	}

	// The rows of the base collections of a room type a breakable wall can make (furniture sets, wall, floor), and which are staging.
	public List<RCToBCRow> GetRenoPreferencesForRoom(int roomTypeID, out List<bool> highlighted)
	{
		List<RCToBCRow> rows = new List<RCToBCRow>();
		highlighted = new List<bool>();
		RoomData room = GameManagerScript.S.CurrentTemplate.Rooms[roomTypeID + 1];
		foreach (FurnitureTypeSet set in room.Props)
		{
			if (set.Collections.Count > 0)
			{
				AddPreference(set.Collections[0].FurnitureIndex, rows, highlighted);
			}
		}
		if (room.WallCollection.Count > 0)
		{
			AddPreference(room.WallCollection[0].StructureIndex, rows, highlighted);
		}
		if (room.FloorCollection.Count > 0)
		{
			AddPreference(room.FloorCollection[0].StructureIndex, rows, highlighted);
		}
		return rows;
	}

	void AddPreference(string metaID, List<RCToBCRow> rows, List<bool> staging)
	{
		MetaData metaData;
		MetaDataType metaDataType;
		int skip = 0;
		if (metaID != string.Empty && ManagerScript.S.GetMetaData(metaID, out metaData) &&
			ManagerScript.S.GetMetaDataType(metaData.metaTypeID, out metaDataType, 0, metaData.size, ref skip))
		{
			rows.Add(GetRenoPreferences(metaData.size, metaData.renovationCapability, metaDataType.materialTypes[0]));
			staging.Add(metaData.isStaging);
		}
	}

	// Elbow grease: the hourly elbow grease of the player's progression (Progression C) for the hours the size takes,
	// less the saving of the skill of whoever does it (the player's when unlockedAbilities is null).
	public void GetRenoSoftPrice(RenovationType.Size size, string requiredUnlockedID, out int softPrice, out int softBasePrice, bool isStaging = false, List<string> unlockedAbilities = null)
	{
		float basePrice = Progression().Cap * SizeTimer(size) / 3600f * (isStaging ? STAGING_SOFT_RATE : 1f);
		softBasePrice = Mathf.CeilToInt(basePrice);
		softPrice = Mathf.CeilToInt(basePrice * SkillFactor(requiredUnlockedID, unlockedAbilities));
	}

	// Seconds of work: the Renovationtimers time of the size, times the progression's handicap, less the skill saving.
	public void GetRenoTime(RenovationType.Size size, string requiredUnlockedID, out int timer, List<string> unlockedAbilities = null)
	{
		timer = Mathf.Max(1, Mathf.RoundToInt(SizeTimer(size) * Progression().RenovationHandicap * SkillFactor(requiredUnlockedID, unlockedAbilities)));
	}

	// Hearts to finish now whatever is left until the deadline (ms), priced as rushing an offer is.
	public int GetRenoBlood(ulong deadline)
	{
		if (deadline <= ManagerScript.S.CurrentTime)
		{
			return 0;
		}
		int seconds = (int)((deadline - ManagerScript.S.CurrentTime) / 1000);
		return Mathf.Max(1, (seconds - 60) / 182);
	}

	// What the collections of a room add to the house: their prices, construction and staging weighed by the neighborhood's Problemareasscaling P.
	public void GetRoomValue(List<RCToBCRow> collections, List<bool> staging, out int value)
	{
		int neighborhood = ManagerScript.S.CurrentNeighborhoodID;
		float sum = 0;
		for (int i = 0; i < collections.Count; i++)
		{
			if (collections[i] != null)
			{
				sum += collections[i].CapitalCurrency * NeighborhoodLevel(neighborhood).Modifier * ValueFactor(neighborhood, i < staging.Count && staging[i]);
			}
		}
		value = Mathf.RoundToInt(sum);
	}

	// What a renovated material is worth to a buyer; adds the buyer's liking (RCtoBC persona columns F, J, L, A + index,
	// 1 = neutral) for family, job, lifestyle and aesthetics to score.
	public int Appraise(float[] score, RenovationType.Size size, string renoCapability, string material, SaveState saveState,
		Offer.FamilySizeCharacteristic familySize, Offer.JobCharacteristic job, Offer.LifeStyleCharacteristic lifeStyle1,
		Offer.LifeStyleCharacteristic lifeStyle2, Offer.AestheticsCharacteristic aesthetics, bool hasBonus, bool isStaging)
	{
		RCToBCRow row = GetRenoPreferences(size, renoCapability, material);
		float[] liking = { Liking(row, "F", (int)familySize), Liking(row, "J", (int)job),
			(Liking(row, "L", (int)lifeStyle1) + Liking(row, "L", (int)lifeStyle2)) / 2f, Liking(row, "A", (int)aesthetics) };
		float average = 0;
		for (int i = 0; i < liking.Length; i++)
		{
			if (score != null && i < score.Length)
			{
				score[i] += liking[i];
			}
			average += liking[i] / liking.Length;
		}
		int neighborhood = saveState != null ? (int)saveState.HouseOwned.x : ManagerScript.S.CurrentNeighborhoodID;
		return Mathf.RoundToInt(row.CapitalCurrency * NeighborhoodLevel(neighborhood).Modifier * ValueFactor(neighborhood, isStaging) * average * (hasBonus ? BONUS_VALUE : 1f));
	}

	// The heat index: this hour's market frequency eased towards the next hour's.
	public float GetCurrentMarketIndex(int neighborhoodID)
	{
		float[] frequencies = MarketFrequencies(neighborhoodID);
		ulong msInDay = ManagerScript.S.CurrentTime % 86400000ul;
		int hour = (int)(msInDay / 3600000ul);
		return Mathf.Lerp(frequencies[hour], frequencies[(hour + 1) % frequencies.Length], (msInDay % 3600000ul) / 3600000f);
	}

	// This hour's market frequency (0.8 to 1.2), as OfferSchedule records it.
	public float GetCurrentMarketFrequency(int neighborhoodID)
	{
		return MarketFrequencies(neighborhoodID)[(int)(ManagerScript.S.CurrentTime % 86400000ul / 3600000ul)];
	}

	float[] MarketFrequencies(int neighborhoodID)
	{
		MarketIndexGroup group = ManagerScript.S.MarketIndexGroupList.Find(x => x.NeighborhoodIndexString == neighborhoodID.ToString());
		return (group ?? new MarketIndexGroup()).CurrentMarketFrequencies;
	}

	float Liking(RCToBCRow row, string persona, int index)
	{
		float liking;
		return row.Persona.TryGetValue(persona + index, out liking) ? liking : 1f;
	}

	float ValueFactor(int neighborhoodID, bool isStaging)
	{
		ProblemAreasScalingRow scaling;
		if (!ManagerScript.S.TableProblemAreasScaling.TryGetValue(neighborhoodID, out scaling))
		{
			return 1f;
		}
		return isStaging ? scaling.StagingPenalty : scaling.ConstructionPenalty;
	}

	float SkillFactor(string requiredUnlockedID, List<string> unlockedAbilities)
	{
		int required;
		if (requiredUnlockedID == null || requiredUnlockedID.Length < 8 || !int.TryParse(requiredUnlockedID.Substring(5, 3), out required))
		{
			return 1f;
		}
		string tree = requiredUnlockedID.Substring(0, 5);
		string unlocked = (unlockedAbilities ?? ManagerScript.S.UnlockedAbilities).Find(x => x.StartsWith(tree));
		int level;
		if (unlocked == null || !int.TryParse(unlocked.Substring(5, 3), out level))
		{
			return 1f;
		}
		return 1f - Mathf.Clamp((level - required) * SKILL_SAVING_PER_LEVEL, 0f, MAX_SKILL_SAVING);
	}

	float SizeTimer(RenovationType.Size size)
	{
		NeighborhoodLevelRow row = NeighborhoodLevel(ManagerScript.S.CurrentNeighborhoodID);
		switch (size)
		{
			case RenovationType.Size.Medium: return row.MediumRenoTimer;
			case RenovationType.Size.Large: return row.LargeRenoTimer;
			case RenovationType.Size.XLarge: return row.XLargeRenoTimer;
			default: return row.SmallRenoTimer;
		}
	}

	NeighborhoodLevelRow NeighborhoodLevel(int neighborhoodID)
	{
		Neighborhood neighborhood;
		NeighborhoodLevelRow row;
		if (ManagerScript.S.Neighborhoods.TryGetValue(neighborhoodID, out neighborhood) &&
			ManagerScript.S.TableNeighborhoodLevels.TryGetValue(neighborhood.Level, out row))
		{
			return row;
		}
		return new NeighborhoodLevelRow();
	}

	ProgressionRow Progression()
	{
		ProgressionRow row;
		return ManagerScript.S.TableProgression.TryGetValue(ManagerScript.S.HouseLvl, out row) ? row : new ProgressionRow();
	}
}
