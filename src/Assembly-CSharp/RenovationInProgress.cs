using WyrmTale;

// A renovation a worker is doing (a slot of the profile's Renovations, or a consultation).
// Neighborhood == -1 marks a free slot; Collection is encoded as in Renovation.
public class RenovationInProgress
{
	public int Neighborhood = -1;
	public int House = -1;
	public int Room = -1;
	public int Type = -1;
	public int Set = -1;
	public int Collection = -1;
	public int Collection2 = -1; //a second (staging) collection index, -1 = none
	public bool IsRushed = false;
	public int Multiplier = 1; //speed-up from House Rush; > 1 while rushed
	public int Cost = 0;
	public int Timer = 0;
	public string Tree = string.Empty; //tech-tree ID of the renovation
	public int GamesPlayed = 0;
	public int HouseRushLosses = 0;

	public RenovationInProgress()
	{
	}

	public RenovationInProgress(int neighborhood, int house, int room, int type, int set, int collection, bool isRushed, int multiplier, int cost, int timer, int collection2)
	{
		Neighborhood = neighborhood;
		House = house;
		Room = room;
		Type = type;
		Set = set;
		Collection = collection;
		IsRushed = isRushed;
		Multiplier = multiplier;
		Cost = cost;
		Timer = timer;
		Collection2 = collection2;
	}

	public static implicit operator JSON(RenovationInProgress renovation)
	{
		JSON result = new JSON();
		result["neighborhood"] = renovation.Neighborhood;
		result["house"] = renovation.House;
		result["room"] = renovation.Room;
		result["type"] = renovation.Type;
		result["set"] = renovation.Set;
		result["collection"] = renovation.Collection;
		result["collection2"] = renovation.Collection2;
		result["isRushed"] = renovation.IsRushed;
		result["multiplier"] = renovation.Multiplier;
		result["cost"] = renovation.Cost;
		result["timer"] = renovation.Timer;
		result["tree"] = renovation.Tree;
		result["gamesPlayed"] = renovation.GamesPlayed;
		result["houseRushLosses"] = renovation.HouseRushLosses;
		return result;
	}

	// Missing keys keep the free-slot defaults, so an empty object reads as a free slot.
	public static explicit operator RenovationInProgress(JSON value)
	{
		RenovationInProgress result = new RenovationInProgress();
		result.Neighborhood = Int(value, "neighborhood", -1);
		result.House = Int(value, "house", -1);
		result.Room = Int(value, "room", -1);
		result.Type = Int(value, "type", -1);
		result.Set = Int(value, "set", -1);
		result.Collection = Int(value, "collection", -1);
		result.Collection2 = Int(value, "collection2", -1);
		result.IsRushed = value.ToBoolean("isRushed");
		result.Multiplier = Int(value, "multiplier", 1);
		result.Cost = value.ToInt("cost");
		result.Timer = value.ToInt("timer");
		result.Tree = value.ToString("tree");
		result.GamesPlayed = value.ToInt("gamesPlayed");
		result.HouseRushLosses = value.ToInt("houseRushLosses");
		return result;
	}

	static int Int(JSON value, string key, int missing)
	{
		return value[key] != null ? value.ToInt(key) : missing;
	}
}
