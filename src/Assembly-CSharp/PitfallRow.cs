/*
 * Holds one pitfall entry (an ID and a description) and converts it to and from the WyrmTale JSON
 * type. WriteJSON serializes the entry only when local cloud storage is in use.
 */
using UnityEngine;
using WyrmTale;

public class PitfallRow
{
	string id = string.Empty;
	string description = string.Empty;

	public static implicit operator JSON (PitfallRow pitfallRow)
	{
		return new JSON(){
			["ID"] = pitfallRow.ID,
			["Description"] = pitfallRow.Description
		};
	}

	public static explicit operator PitfallRow(JSON value)
	{
		PitfallRow result = new PitfallRow();
		result.ID = value.ToString("ID");
		// The description is read only when an ID was found, so an entry without an ID keeps an
		// empty description too.
		if(result.ID != string.Empty)
		{
			result.Description = value.ToString("Description");
		}
		return result;
	}

	public string WriteJSON(string name)
	{
		JSON result = new JSON ();
		if (CloudStorageDataManager.usingCouldStorageType == CloudStorageType.Local) 
		{
			result = (JSON)this;
		}
		// Under any storage type other than Local, this returns the serialization of an empty JSON
		// object.
		return result.serialized;
	}

	public string ID
	{
		set {id = value;}
		get {return id;}
	}
	public string Description
	{
		set {description = value;}
		get {return description;}
	}
}
