/*
 * Holds one progression row of per-neighborhood values, ints for workers, cap, storage maximum and
 * houses needed, and floats for collection time and renovation handicap. Each field maps to a
 * one-letter JSON key. Both operators must use the same letters for a row to read back what was
 * written.
 */
using UnityEngine;
using WyrmTale;

public class ProgressionRow
{
	int neighborhood = 0;
	int workers = 0;
	int cap = 0;
	int storageMax = 0;
	float collectionTime = 0;
	/// <summary>
	/// Defaults to 1, not 0, for rows built with the parameterless constructor.
	/// </summary>
	float renovationHandicap = 1f;
	int housesNeeded = 0;

	public static implicit operator JSON (ProgressionRow progressionRow)
	{
		return new JSON(){
			["N"] = progressionRow.Neighborhood,
			["W"] = progressionRow.Workers,
			["C"] = progressionRow.Cap,
			["M"] = progressionRow.StorageMax,
			["T"] = progressionRow.CollectionTime,
			["G"] = progressionRow.RenovationHandicap,
			["H"] = progressionRow.HousesNeeded
		};
	}

	public static explicit operator ProgressionRow(JSON value)
	{
		return new ProgressionRow(){
			Neighborhood = value.ToInt ("N"),
			Workers = value.ToInt ("W"),
			Cap = value.ToInt ("C"),
			StorageMax = value.ToInt ("M"),
			CollectionTime = value.ToFloat ("T"),
			RenovationHandicap = value.ToFloat ("G"),
			HousesNeeded = value.ToInt ("H")
		};
	}

	/// <summary>
	/// Returns the serialized row only under local cloud storage; any other storage type yields the
	/// serialization of an empty JSON object.
	/// </summary>
	public string WriteJSON(string name)
	{
		JSON result = new JSON ();
		if (CloudStorageDataManager.usingCouldStorageType == CloudStorageType.Local) 
		{
			result = (JSON)this;
		}
		return result.serialized;
	}


	#region Getters and Setters
	public int Neighborhood
	{
		get {return neighborhood;}
		set {neighborhood = value;}
	}
	public int Workers
	{
		get {return workers;}
		set {workers = value;}
	}
	public int Cap
	{
		get {return cap;}
		set {cap = value;}
	}
	public int StorageMax
	{
		get {return storageMax;}
		set {storageMax = value;}
	}
	public float CollectionTime
	{
		get {return collectionTime;}
		set {collectionTime = value;}
	}
	public float RenovationHandicap
	{
		get {return renovationHandicap;}
		set {renovationHandicap = value;}
	}
	public int HousesNeeded
	{
		get {return housesNeeded;}
		set {housesNeeded = value;}
	}
	#endregion
}
