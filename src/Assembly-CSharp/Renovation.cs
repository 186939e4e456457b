using WyrmTale;

// One renovation slot of a house's SaveState: a floor (Type 3), wall (2), furniture set (1) or breakable wall (4).
// Collection encodes the choice: >= 10000 collection*10000 + material*100 + color; >= 100 material*100 + color; else color.
public class Renovation
{
	public int Room = 0;
	public int Set = -1; //-1 for floors and walls
	public int Type = 0;
	public int Collection = 0;
	public int OriginalCollection = 0;
	public bool Renovated = false;
	public bool HasBonus = false;

	public Renovation() { }

	public Renovation(Renovation other)
	{
		Room = other.Room; Set = other.Set; Type = other.Type; Collection = other.Collection;
		OriginalCollection = other.OriginalCollection; Renovated = other.Renovated; HasBonus = other.HasBonus;
	}

	public static implicit operator JSON(Renovation renovation)
	{
		JSON result = new JSON();
		result["room"] = renovation.Room;
		result["set"] = renovation.Set;
		result["type"] = renovation.Type;
		result["collection"] = renovation.Collection;
		result["originalCollection"] = renovation.OriginalCollection;
		result["renovated"] = renovation.Renovated;
		result["hasBonus"] = renovation.HasBonus;
		return result;
	}

	public static explicit operator Renovation(JSON value)
	{
		Renovation result = new Renovation();
		result.Room = value.ToInt("room");
		result.Set = value["set"] != null ? value.ToInt("set") : -1;
		result.Type = value.ToInt("type");
		result.Collection = value.ToInt("collection");
		result.OriginalCollection = value.ToInt("originalCollection");
		result.Renovated = value.ToBoolean("renovated");
		result.HasBonus = value.ToBoolean("hasBonus");
		return result;
	}
}
