/*
 * Holds a player's saved state: tutorial flags, login and play times, persona statistics, ad
 * counters and consultation-house progress. The implicit JSON operator writes every field under
 * its own key, converting the vector lists and renovations element by element into JSON arrays.
 * The explicit operator parses a JSON string back using the same keys and gives null if anything
 * fails. WriteJSON nests the record under a name for backups, or returns it bare under local cloud
 * storage.
 */
using System.Collections.Generic;
using UnityEngine;
using WyrmTale;

public class Profile
{
	#region Member variables
	bool doneTutorial = false;
	/// <summary>
	/// Kept as text rather than a bool; it is written and read back as a plain string.
	/// </summary>
	string houseRushTutorialDone = "false";
	ulong lastLogin = 0;
	ulong timePlayed = 0;
	string lastAppVersion = string.Empty;
	ulong lastCollectionTime = 0;
	ulong consultationRequestCooldown = 0;
	List<Vector3> availableHouses = new List<Vector3>();

	//Persona data
	ulong largestCapital = 0;
	ulong lifeTimeEarnings = 0;
	int numHousesFlipped = 0;
	int highestHouseValue = 0;
	int largestPercentProfit = 0;
	int largestProfit = 0;
	int numFriendsHelped = 0;
	int numDonationConsults = 0;
	ulong lifeTimeSoft = 0;
	//events encountered
	List<string> landmarksVisited = new List<string>();
	int pitfallsFortuneFound = 0;
	int pitfallsFortuneFixed = 0;
	int openHousesVisited = 0;
	List<string> stylesBought = new List<string>();
	int houseLvl = 0;
	int numTotalAdsWatched = 0;
	int numOfferAdsWatched = 0;
	int numConsultationRenoAdsWatched = 0;
	List<int> numRenoAdsWatched = new List<int>();

	//Consultation House
	List<ulong> deadLines = new List<ulong> ();
	List<ulong> renovationTime = new List<ulong> ();
	int lastFriendInNeighborhood = 0;
	List<Vector4> visitedSeeds = new List<Vector4> ();
	List<Vector3> saveStates = new List<Vector3>();
	List<Vector2> visitedHouses = new List<Vector2>();
	List<RenovationInProgress> renovations = new List<RenovationInProgress>();
	List<ulong> hadEvents = new List<ulong>();
	List<string> eventIDs = new List<string>();
	List<int> expEscrow = new List<int> ();
	List<int> unlockedVideos = new List<int>();
	List<int> capitalCostEscrow = new List<int>();
	string consultedTemplate = string.Empty;
	ulong consultedDeadline = 0;
	ulong consultedRenovationTime = 0;
	ulong consultedHadEvent = 0;
	/// <summary>
	/// Starts as a new RenovationInProgress rather than null, and is written as a nested object
	/// under cRenovations.
	/// </summary>
	RenovationInProgress consultedRenovation = new RenovationInProgress();
	#endregion

	#region Constructor
	public Profile()
	{
	}

	/// <summary>
	/// Copies value fields directly but only copies references for the lists and the consulted
	/// renovation. Both profiles then share those objects, so adding to a list through one profile
	/// changes the other. HouseRushTutorialDone is set through its property and the rest through
	/// fields.
	/// </summary>
	public Profile(Profile profile)
	{
		doneTutorial = profile.DoneTutorial;
		HouseRushTutorialDone = profile.HouseRushTutorialDone;
		lastLogin = profile.LastLogin;
		timePlayed = profile.TimePlayed;
		lastAppVersion = profile.LastAppVersion;
		lastCollectionTime = profile.LastCollectionTime;
		consultationRequestCooldown = profile.ConsultationRequestCooldown;
		availableHouses = profile.AvailableHouses;
		largestCapital = profile.LargestCapital;
		lifeTimeEarnings = profile.LifeTimeEarnings;
		numHousesFlipped = profile.NumHousesFlipped;
		highestHouseValue = profile.HighestHouseValue;
		largestPercentProfit = profile.LargestPercentProfit;
		largestProfit = profile.LargestProfit;
		numFriendsHelped = profile.NumFriendsHelped;
		numDonationConsults = profile.NumDonationConsults;
		lifeTimeSoft = profile.LifeTimeSoft;
		landmarksVisited = profile.LandmarksVisited;
		pitfallsFortuneFound = profile.PitfallsFortuneFound;
		pitfallsFortuneFixed = profile.PitfallsFortuneFixed;
		openHousesVisited = profile.OpenHousesVisited;
		stylesBought = profile.StylesBought;
		houseLvl = profile.HouseLvl;
		numTotalAdsWatched = profile.NumTotalAdsWatched;
		numOfferAdsWatched = profile.NumOfferAdsWatched;
		numConsultationRenoAdsWatched = profile.NumConsultationRenoAdsWatched;
		numRenoAdsWatched = profile.NumRenoAdsWatched;
		deadLines = profile.Deadlines;
		renovationTime = profile.RenovationTime;
		lastFriendInNeighborhood = profile.LastFriendInNeighborhood;
		visitedSeeds = profile.VisitedSeeds;
		saveStates = profile.SaveStates;
		visitedHouses = profile.VisitedHouses;
		renovations = profile.Renovations;
		hadEvents = profile.HadEvents;
		eventIDs = profile.EventIDs;
		expEscrow = profile.ExpEscrow;
		unlockedVideos = profile.UnlockedVideos;
		capitalCostEscrow = profile.CapitalCostEscrow;
		consultedTemplate = profile.ConsultedTemplate;
		consultedDeadline = profile.ConsultedDeadline;
		consultedRenovationTime = profile.ConsultedRenovationTime;
		consultedHadEvent = profile.ConsultedHadEvent;
		consultedRenovation = profile.ConsultedRenovation;
	}
	#endregion

	#region Conversions
	public static implicit operator JSON (Profile profile)
	{
		JSON result = new JSON ();

		// Vector lists are turned into JSON arrays one element at a time through implicit
		// conversions to JSON; an empty list gives an empty array.
		JSON [] availableHouses = new JSON [profile.AvailableHouses.Count];
		for (int i = 0; i < profile.AvailableHouses.Count; i++) 
		{
			availableHouses[i] = profile.AvailableHouses [i];
		}

		JSON [] visitedSeeds = new JSON [profile.VisitedSeeds.Count];
		for (int i = 0; i < profile.VisitedSeeds.Count; i++) 
		{
			visitedSeeds[i] = profile.VisitedSeeds [i];
		}

		JSON [] saveStates = new JSON [profile.SaveStates.Count];
		for(int i = 0; i < profile.SaveStates.Count; ++i)
		{
			saveStates[i] = profile.SaveStates[i];
		}

		JSON [] visitedHouses = new JSON [profile.VisitedHouses.Count];
		for(int i = 0; i < profile.VisitedHouses.Count; ++i)
		{
			visitedHouses[i] = profile.VisitedHouses[i];
		}

		// Each renovation goes through its own JSON conversion, so the array holds nested records
		// that the reader casts back one by one.
		JSON [] renovations = new JSON [profile.Renovations.Count];
		for(int i = 0; i < profile.Renovations.Count; ++i)
		{
			renovations[i] = profile.Renovations[i];
		}

		result ["doneTutorial"] = profile.DoneTutorial;
		result ["houseRushTutorialDone"] = profile.HouseRushTutorialDone;
		// lastLogin is written as a number but read back as text and parsed, so both sides must
		// agree on a plain decimal form.
		result ["lastLogin"] = profile.LastLogin;
		// TimePlayed is written as text; the reader parses it with ulong.TryParse, which gives 0
		// on bad input.
		result ["timePlayed"] = profile.TimePlayed.ToString();
		result ["lastAppVersion"] = profile.LastAppVersion;
		result ["houseLvl"] = profile.HouseLvl;
		result ["lastCollectionTime"] = profile.LastCollectionTime;
		// Several keys differ from their property names, for example requestCooldown, pfFound,
		// styles, CC and numOffersAdsWatched for NumOfferAdsWatched. The reader must use the exact
		// same spelling, or that field comes back at its default.
		result ["requestCooldown"] = profile.ConsultationRequestCooldown;
		result ["availableHouses"] = availableHouses;
		result ["largestCapital"] = profile.LargestCapital;
		result ["lifeTimeEarnings"] = profile.LifeTimeEarnings;
		result ["numHousesFlipped"] = profile.NumHousesFlipped;
		result ["highestHouseValue"] = profile.HighestHouseValue;
		result ["largestPercentProfit"] = profile.LargestPercentProfit;
		result ["largestProfit"] = profile.LargestProfit;
		result ["numFriendsHelped"] = profile.NumFriendsHelped;
		result ["numDonationConsults"] = profile.NumDonationConsults;
		result ["lifetimeSoft"] = profile.LifeTimeSoft;
		// Plain string, int and ulong lists are assigned directly and read back with ToArray of
		// the matching element type.
		result ["landmarksVisited"] = profile.LandmarksVisited;
		result ["pfFound"] = profile.PitfallsFortuneFound;
		result ["pfFixed"] = profile.PitfallsFortuneFixed;
		result ["visited"] = profile.OpenHousesVisited;
		result ["styles"] = profile.StylesBought;
		result ["houseLvl"] = profile.HouseLvl;
		result ["numTotalAdsWatched"] = profile.NumTotalAdsWatched;
		result ["numOffersAdsWatched"] = profile.NumOfferAdsWatched;
		result ["numConsultationRenoAdsWatched"] = profile.NumConsultationRenoAdsWatched;
		result ["numRenoAdsWatched"] = profile.NumRenoAdsWatched;
		result ["deadLines"] = profile.Deadlines;
		result ["renovationTime"] = profile.RenovationTime;
		result ["lastFriendInNeighborhood"] = profile.LastFriendInNeighborhood;
		result ["visitedSeeds"] = visitedSeeds;
		result ["saveStates"] = saveStates;
		result ["visitedHouses"] = visitedHouses;
		result ["renovations"] = renovations;
		result ["hadEvents"] = profile.HadEvents;
		result ["events"] = profile.EventIDs;
		result ["exp"] = profile.ExpEscrow;
		result ["videoUnlocks"] = profile.UnlockedVideos;
		result ["CC"] = profile.CapitalCostEscrow;
		result ["cTemplate"] = profile.ConsultedTemplate;
		result ["cDeadLines"] = profile.ConsultedDeadline;
		result ["cRenovationTime"] = profile.ConsultedRenovationTime;
		result ["cHadEvent"] = profile.ConsultedHadEvent;
		// The consulted renovation is converted explicitly so it is stored as a nested JSON
		// object, not a flat value.
		result ["cRenovations"] = (JSON)profile.ConsultedRenovation;
		return result;
	}

	/// <summary>
	/// Parses a whole profile from a JSON string. Any exception, such as a malformed string or a
	/// failing nested renovation conversion, makes it return null rather than a partly filled
	/// profile, so callers must check for null.
	/// </summary>
	public static explicit operator Profile(string jsonString)
	{
		try
		{
			JSON value = new JSON ();
			value.serialized = jsonString;
			Profile result = new Profile ();
			// Receives the parsed timePlayed value.
			ulong i = 0;
			result.DoneTutorial = value.ToBoolean ("doneTutorial");
			result.HouseRushTutorialDone = value.ToString ("houseRushTutorialDone");
			// lastLogin is read as text and parsed, so a missing or non-numeric value falls back
			// to 0 instead of throwing.
			string lastLogin = value.ToString ("lastLogin");
			ulong test = 0;
			if (!ulong.TryParse (lastLogin, out test)) 
			{
				test = 0;
			}
			result.LastLogin = test;
			// TryParse leaves i at 0 when the text is not a valid ulong, so an unparseable
			// timePlayed becomes 0. The field is set directly, not through the property.
			ulong.TryParse (value.ToString ("timePlayed"), out i);
			result.timePlayed = i;
			result.LastAppVersion = value.ToString ("lastAppVersion");
			result.LastCollectionTime = value.ToULong ("lastCollectionTime");
			result.ConsultationRequestCooldown = value.ToULong ("requestCooldown");
			// Each array is copied into a new List, so the parsed profile owns lists that are
			// separate from the JSON object.
			result.AvailableHouses = new List<Vector3> (value.ToArray<Vector3> ("availableHouses"));
			result.LargestCapital = value.ToULong ("largestCapital");
			result.LifeTimeEarnings = value.ToULong ("lifeTimeEarnings");
			result.NumHousesFlipped = value.ToInt ("numHousesFlipped");
			result.HighestHouseValue = value.ToInt ("highestHouseValue");
			result.LargestPercentProfit = value.ToInt ("largestPercentProfit");
			result.LargestProfit = value.ToInt ("largestProfit");
			result.NumFriendsHelped = value.ToInt ("numFriendsHelped");
			result.NumDonationConsults = value.ToInt ("numDonationConsults");
			result.LifeTimeSoft = value.ToULong ("lifetimeSoft");
			result.LandmarksVisited = new List<string> (value.ToArray<string> ("landmarksVisited"));
			result.PitfallsFortuneFound = value.ToInt ("pfFound");
			result.PitfallsFortuneFixed = value.ToInt ("pfFixed");
			result.OpenHousesVisited = value.ToInt ("visited");
			result.StylesBought = new List<string> (value.ToArray<string> ("styles"));
			result.HouseLvl = value.ToInt ("houseLvl");
			result.NumTotalAdsWatched = value.ToInt ("numTotalAdsWatched");
			result.NumOfferAdsWatched = value.ToInt ("numOffersAdsWatched");
			result.NumConsultationRenoAdsWatched = value.ToInt ("numConsultationRenoAdsWatched");
			result.NumRenoAdsWatched = new List<int> (value.ToArray<int> ("numRenoAdsWatched"));
			result.Deadlines = new List<ulong> (value.ToArray<ulong> ("deadLines"));
			result.RenovationTime = new List<ulong> (value.ToArray<ulong> ("renovationTime"));
			result.LastFriendInNeighborhood = value.ToInt ("lastFriendInNeighborhood");
			result.VisitedSeeds = new List<Vector4> (value.ToArray<Vector4> ("visitedSeeds"));
			result.SaveStates = new List<Vector3> (value.ToArray<Vector3> ("saveStates"));
			result.VisitedHouses = new List<Vector2> (value.ToArray<Vector2> ("visitedHouses"));
			result.HadEvents = new List<ulong> (value.ToArray<ulong> ("hadEvents"));
			result.EventIDs = new List<string> (value.ToArray<string> ("events"));
			result.ExpEscrow = new List<int> (value.ToArray<int> ("exp"));
			result.UnlockedVideos = new List<int> (value.ToArray<int> ("videoUnlocks"));
			result.CapitalCostEscrow = new List<int> (value.ToArray<int> ("CC"));
			result.ConsultedTemplate = value.ToString ("cTemplate");
			result.ConsultedDeadline = value.ToULong ("cDeadLines");
			result.ConsultedRenovationTime = value.ToULong ("cRenovationTime");
			result.ConsultedHadEvent = value.ToULong ("cHadEvent");
			// cRenovations is read as a nested JSON object and converted with
			// RenovationInProgress's explicit operator; a failure there reaches the catch and
			// yields null.
			result.ConsultedRenovation = (RenovationInProgress)value.ToJSON ("cRenovations");
			// Renovations are rebuilt one nested record at a time; an empty array leaves an empty
			// list.
			List<RenovationInProgress> renovations = new List<RenovationInProgress> ();
			foreach(JSON eachDictionary in value.ToArray<JSON>("renovations"))
			{
				renovations.Add ((RenovationInProgress)eachDictionary);
			}
			result.Renovations = renovations;

			return result;
		}
		catch
		{
			return null;
		}
	}

	/// <summary>
	/// With backup set, the record is nested under name whatever the storage type, so
	/// WriteJSON("p", true) gives an object whose one key p holds the profile. Otherwise the record
	/// is returned bare only under local cloud storage; any other storage type yields the
	/// serialization of an empty JSON object.
	/// </summary>
	public string WriteJSON(string name, bool backup = false)
	{
		JSON result = new JSON ();
		if (backup) 
		{
			result [name] = (JSON)this;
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
	#endregion

	#region Getters and Setters
	public bool DoneTutorial
	{
		get {return doneTutorial;}
		set {doneTutorial = value;}
	}

	public string HouseRushTutorialDone
	{
		get {return houseRushTutorialDone;}
		set {houseRushTutorialDone = value;}
	}

	public ulong LastLogin
	{
		get {return lastLogin;}
		set {lastLogin = value;}
	}

	public ulong TimePlayed
	{
		get {return timePlayed;}
		set {timePlayed = value;}
	}

	public string LastAppVersion
	{
		get {return lastAppVersion;}
		set {lastAppVersion = value;}
	}

	public ulong LastCollectionTime
	{
		get {return lastCollectionTime;}
		set {lastCollectionTime = value;}
	}

	public ulong ConsultationRequestCooldown
	{
		get {return consultationRequestCooldown;}
		set {consultationRequestCooldown = value;}
	}

	/// <summary>
	/// Returns the live list, not a copy; changes made through it are kept and appear in the next
	/// serialization.
	/// </summary>
	public List<Vector3> AvailableHouses
	{
		get {return availableHouses;}
		set {availableHouses = value;}
	}

	#region PersonaData
	public ulong LargestCapital
	{
		get {return largestCapital;}
		set {largestCapital = value;}
	}

	public ulong LifeTimeEarnings
	{
		get {return lifeTimeEarnings;}
		set {lifeTimeEarnings = value;}
	}

	public int NumHousesFlipped
	{
		get {return numHousesFlipped;}
		set {numHousesFlipped = value;}
	}

	public int HighestHouseValue
	{
		get {return highestHouseValue;}
		set {highestHouseValue = value;}
	}

	public int LargestPercentProfit
	{
		get {return largestPercentProfit;}
		set {largestPercentProfit = value;}
	}

	public int LargestProfit
	{
		get {return largestProfit;}
		set {largestProfit = value;}
	}
	public int NumFriendsHelped
	{
		get {return numFriendsHelped;}
		set {numFriendsHelped = value;}
	}
	public int NumDonationConsults
	{
		get {return numDonationConsults;}
		set {numDonationConsults = value;}
	}
	public ulong LifeTimeSoft
	{
		get {return lifeTimeSoft;}
		set {lifeTimeSoft = value;}
	}
	public List<string> LandmarksVisited
	{
		get {return landmarksVisited;}
		set {landmarksVisited = value;}
	}
	public int PitfallsFortuneFound
	{
		get {return pitfallsFortuneFound;}
		set {pitfallsFortuneFound = value;}
	}
	public int PitfallsFortuneFixed
	{
		get {return pitfallsFortuneFixed;}
		set {pitfallsFortuneFixed = value;}
	}
	public int OpenHousesVisited
	{
		get {return openHousesVisited;}
		set {openHousesVisited = value;}
	}
	public List<string> StylesBought
	{
		get {return stylesBought;}
		set {stylesBought = value;}
	}
	public int HouseLvl
	{
		get {return houseLvl;}
		set {houseLvl = value;}
	}
	public int NumTotalAdsWatched
	{
		get {return numTotalAdsWatched;}
		set {numTotalAdsWatched = value;}
	}
	public int NumOfferAdsWatched
	{
		get {return numOfferAdsWatched;}
		set {numOfferAdsWatched = value;}
	}
	public int NumConsultationRenoAdsWatched
	{
		get {return numConsultationRenoAdsWatched;}
		set {numConsultationRenoAdsWatched = value;}
	}
	public List<int> NumRenoAdsWatched
	{
		get {return numRenoAdsWatched;}
		set {numRenoAdsWatched = value;}
	}
	#endregion

	#region Consultation House
	/// <summary>
	/// Returns the live list; like the other consultation lists, it is serialized as an array and
	/// rebuilt as a new list on each parse.
	/// </summary>
	public List<ulong> Deadlines
	{
		get {return deadLines;}
		set {deadLines = value;}
	}
	public List<ulong> RenovationTime
	{
		get {return renovationTime;}
		set {renovationTime = value;}
	}
	public int LastFriendInNeighborhood
	{
		get {return lastFriendInNeighborhood;}
		set {lastFriendInNeighborhood = value;}
	}
	public List<Vector4> VisitedSeeds
	{
		get {return visitedSeeds;}
		set {visitedSeeds = value;}
	}
	public List<Vector3> SaveStates
	{
		get {return saveStates;}
		set {saveStates = value;}
	}
	public List<Vector2> VisitedHouses
	{
		get {return visitedHouses;}
		set {visitedHouses = value;}
	}
	/// <summary>
	/// Replaced wholesale on each parse; each entry round-trips through RenovationInProgress's JSON
	/// operators.
	/// </summary>
	public List<RenovationInProgress> Renovations
	{
		get {return renovations;}
		set {renovations = value;}
	}
	public List<ulong> HadEvents
	{
		get {return hadEvents;}
		set {hadEvents = value;}
	}
	public List<string> EventIDs
	{
		get {return eventIDs;}
		set {eventIDs = value;}
	}
	public List<int> ExpEscrow
	{
		get {return expEscrow;}
		set {expEscrow = value;}
	}
	public List<int> UnlockedVideos
	{
		get {return unlockedVideos;}
		set {unlockedVideos = value;}
	}
	public List<int> CapitalCostEscrow
	{
		get {return capitalCostEscrow;}
		set {capitalCostEscrow = value;}
	}
	public string ConsultedTemplate
	{
		get {return consultedTemplate;}
		set {consultedTemplate = value;}
	}
	public ulong ConsultedDeadline
	{
		get {return consultedDeadline;}
		set {consultedDeadline = value;}
	}
	public ulong ConsultedRenovationTime
	{
		get {return consultedRenovationTime;}
		set {consultedRenovationTime = value;}
	}
	public ulong ConsultedHadEvent
	{
		get {return consultedHadEvent;}
		set {consultedHadEvent = value;}
	}
	/// <summary>
	/// Written under cRenovations and restored by casting that nested object; copies of a profile
	/// share the same instance.
	/// </summary>
	public RenovationInProgress ConsultedRenovation
	{
		get {return consultedRenovation;}
		set {consultedRenovation = value;}
	}
	#endregion
	#endregion
}
