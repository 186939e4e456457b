using System;
using System.Collections.Generic;
using UnityEngine;
using WyrmTale;

// The state of one owned (or generated) house: its renovations, problem areas, listing and offers.
public class SaveState
{
	public Vector2 HouseOwned = new Vector2(-1, -1); //neighborhoodID, houseID; x == -1 means no house
	public string Template = string.Empty;
	public string HouseName = string.Empty;
	public bool IsSelling = false;
	public int ListedTimes = 0;
	public ulong ListExpiration = 0;
	public List<Offer> Offers = new List<Offer>();
	public int Investment = 0;
	public int OriginalPrice = 0;
	public int OriginalSeed = 0;
	public List<Renovation> Renovations = new List<Renovation>();
	public List<Vector4> ProblemAreas = new List<Vector4>(); //room, set, type, w
	public List<Vector4> NeedsImprovements = new List<Vector4>();
	public List<Vector2> ConvertedRoom = new List<Vector2>(); //room, converted-to room
	public float AverageBudget = 0;
	public string StagingStyle = string.Empty;
	public Offer.FamilySizeCharacteristic FamilyStyle = Offer.FamilySizeCharacteristic.Single;
	public List<string> PitfallsSkillIDs = new List<string>();
	public List<string> FortunesSkillIDs = new List<string>();
	public int TotalRenoBlood = 0;
	public int PredictedGain = 0;

	public SaveState()
	{
	}

	public SaveState(SaveState saveState)
	{
		HouseOwned = saveState.HouseOwned;
		Template = saveState.Template;
		HouseName = saveState.HouseName;
		IsSelling = saveState.IsSelling;
		ListedTimes = saveState.ListedTimes;
		ListExpiration = saveState.ListExpiration;
		Offers = new List<Offer>(saveState.Offers);
		Investment = saveState.Investment;
		OriginalPrice = saveState.OriginalPrice;
		OriginalSeed = saveState.OriginalSeed;
		Renovations = new List<Renovation>(saveState.Renovations);
		ProblemAreas = new List<Vector4>(saveState.ProblemAreas);
		NeedsImprovements = new List<Vector4>(saveState.NeedsImprovements);
		ConvertedRoom = new List<Vector2>(saveState.ConvertedRoom);
		AverageBudget = saveState.AverageBudget;
		StagingStyle = saveState.StagingStyle;
		FamilyStyle = saveState.FamilyStyle;
		PitfallsSkillIDs = new List<string>(saveState.PitfallsSkillIDs);
		FortunesSkillIDs = new List<string>(saveState.FortunesSkillIDs);
		TotalRenoBlood = saveState.TotalRenoBlood;
		PredictedGain = saveState.PredictedGain;
	}

	// True once any of the house's renovations has been done.
	public bool Renovated
	{
		get { return Renovations.Exists(x => x.Renovated); }
	}

	public static implicit operator JSON(SaveState saveState)
	{
		JSON result = new JSON();
		result["houseOwned"] = (JSON)saveState.HouseOwned;
		result["template"] = saveState.Template;
		result["houseName"] = saveState.HouseName;
		result["isSelling"] = saveState.IsSelling;
		result["listedTimes"] = saveState.ListedTimes;
		result["listExpiration"] = saveState.ListExpiration;
		result["offers"] = saveState.Offers.ConvertAll(x => (JSON)x).ToArray();
		result["investment"] = saveState.Investment;
		result["originalPrice"] = saveState.OriginalPrice;
		result["originalSeed"] = saveState.OriginalSeed;
		result["renovations"] = saveState.Renovations.ConvertAll(x => (JSON)x).ToArray();
		result["problemAreas"] = saveState.ProblemAreas.ConvertAll(x => (JSON)x).ToArray();
		result["needsImprovements"] = saveState.NeedsImprovements.ConvertAll(x => (JSON)x).ToArray();
		result["convertedRoom"] = saveState.ConvertedRoom.ConvertAll(x => (JSON)x).ToArray();
		result["averageBudget"] = saveState.AverageBudget;
		result["stagingStyle"] = saveState.StagingStyle;
		result["familyStyle"] = (int)saveState.FamilyStyle;
		result["pitfalls"] = saveState.PitfallsSkillIDs;
		result["fortunes"] = saveState.FortunesSkillIDs;
		result["totalRenoBlood"] = saveState.TotalRenoBlood;
		result["predictedGain"] = saveState.PredictedGain;
		return result;
	}

	public static explicit operator SaveState(JSON value)
	{
		SaveState result = new SaveState();
		if (value["houseOwned"] != null)
		{
			result.HouseOwned = (Vector2)value.ToJSON("houseOwned");
		}
		result.Template = value.ToString("template");
		result.HouseName = value.ToString("houseName");
		result.IsSelling = value.ToBoolean("isSelling");
		result.ListedTimes = value.ToInt("listedTimes");
		result.ListExpiration = value.ToULong("listExpiration");
		result.Offers = new List<Offer>(Array.ConvertAll(value.ToArray<JSON>("offers"), x => (Offer)x));
		result.Investment = value.ToInt("investment");
		result.OriginalPrice = value.ToInt("originalPrice");
		result.OriginalSeed = value.ToInt("originalSeed");
		result.Renovations = new List<Renovation>(Array.ConvertAll(value.ToArray<JSON>("renovations"), x => (Renovation)x));
		result.ProblemAreas = new List<Vector4>(value.ToArray<Vector4>("problemAreas"));
		result.NeedsImprovements = new List<Vector4>(value.ToArray<Vector4>("needsImprovements"));
		result.ConvertedRoom = new List<Vector2>(value.ToArray<Vector2>("convertedRoom"));
		result.AverageBudget = value.ToFloat("averageBudget");
		result.StagingStyle = value.ToString("stagingStyle");
		result.FamilyStyle = (Offer.FamilySizeCharacteristic)value.ToInt("familyStyle");
		result.PitfallsSkillIDs = new List<string>(value.ToArray<string>("pitfalls"));
		result.FortunesSkillIDs = new List<string>(value.ToArray<string>("fortunes"));
		result.TotalRenoBlood = value.ToInt("totalRenoBlood");
		result.PredictedGain = value.ToInt("predictedGain");
		return result;
	}

	// The saved text (as stored under "SaveState" + slot); an empty text gives a state with no house.
	public static explicit operator SaveState(string jsonString)
	{
		try
		{
			JSON value = new JSON();
			value.serialized = jsonString;
			return (SaveState)value;
		}
		catch
		{
			return null;
		}
	}

	public string WriteJSON(string name, bool backup = false)
	{
		JSON result = new JSON();
		if (backup)
		{
			result[name] = (JSON)this;
		}
		else
		{
			if (CloudStorageDataManager.usingCouldStorageType == CloudStorageType.Local)
			{
				result = (JSON)this;
			}
		}
		return result.serialized;
	}
}
