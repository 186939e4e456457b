using UnityEngine;
using WyrmTale;

// A lot of a city map and the house template placed on it.
public class House
{
	public int NeighborhoodID { get; set; } = -1;
	public string HouseName { get; set; } = string.Empty;
	public string HouseTemplateFileName { get; set; } = string.Empty;
	public string LotTypeID { get; set; } = string.Empty;
	public Vector3 MapPosition { get; set; }
	public Quaternion MapRotation { get; set; } = Quaternion.identity;

	public static implicit operator JSON(House house)
	{
		Quaternion r = house.MapRotation;
		return new JSON
		{
			["neighborhoodID"] = house.NeighborhoodID,
			["houseName"] = house.HouseName,
			["houseTemplateFileName"] = house.HouseTemplateFileName,
			["lotTypeID"] = house.LotTypeID,
			["mapPosition"] = (JSON)house.MapPosition,
			["mapRotation"] = (JSON)new Vector4(r.x, r.y, r.z, r.w)
		};
	}

	public static explicit operator House(JSON value)
	{
		Vector4 r = (Vector4)value.ToJSON("mapRotation");
		return new House
		{
			NeighborhoodID = value.ToInt("neighborhoodID"),
			HouseName = value.ToString("houseName"),
			HouseTemplateFileName = value.ToString("houseTemplateFileName"),
			LotTypeID = value.ToString("lotTypeID"),
			MapPosition = (Vector3)value.ToJSON("mapPosition"),
			MapRotation = new Quaternion(r.x, r.y, r.z, r.w)
		};
	}
}
