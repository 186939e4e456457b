using System.Collections.Generic;
using UnityEngine;
using WyrmTale;

// A city: its map, the level that unlocks it, its neighborhoods' files and every lot's house.
// Saved like Neighborhood, under its file name: {"<name>": {...}}.
public class City
{
	public string CityName { get; set; } = string.Empty;
	public string MapID { get; set; } = string.Empty;
	public Vector3 MapPosition { get; set; }
	public string Level { get; set; } = "1";
	public List<string> Neighborhoods { get; set; } = new List<string>();
	public List<House> Houses { get; set; } = new List<House>();

	public static implicit operator JSON(City city)
	{
		return new JSON
		{
			["cityName"] = city.CityName,
			["mapID"] = city.MapID,
			["mapPosition"] = (JSON)city.MapPosition,
			["level"] = city.Level,
			["neighborhoods"] = city.Neighborhoods,
			["houses"] = city.Houses.ConvertAll(x => (JSON)x)
		};
	}

	public static explicit operator City(JSON value)
	{
		City result = new City
		{
			CityName = value.ToString("cityName"),
			MapID = value.ToString("mapID"),
			MapPosition = (Vector3)value.ToJSON("mapPosition"),
			Level = value.ToString("level"),
			Neighborhoods = new List<string>(value.ToArray<string>("neighborhoods"))
		};
		foreach (JSON house in value.ToArray<JSON>("houses"))
		{
			result.Houses.Add((House)house);
		}
		return result;
	}

	public string WriteJSON(string name)
	{
		JSON cityData = new JSON();
		cityData[name] = (JSON)this;
		return cityData.serialized;
	}
}
