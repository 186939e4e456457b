/*
 * Holds an id, a short description and a full description, and converts them to and from a
 * WyrmTale JSON object under the keys "ID", "Description" and "FullDescription". WriteJSON fills
 * that object only when the shared cloud storage type is OriginalJSON.
 */
using UnityEngine;

public class CapitalProgressionRow
{
	/// <summary>
	/// These fields start as null, not as empty strings, so an unset row writes null values.
	/// </summary>
	string id;
	string description;
	string fullDescription;
	
	public CapitalProgressionRow()
	{
	}

	public string Id
	{
		get { return id; }
		set { id = value; }
	}

	public string Description
	{
		get { return description; }
		set { description = value; }
	}

	public string FullDescription
	{
		get { return fullDescription; }
		set { fullDescription = value; }
	}

	public static implicit operator WyrmTale.JSON(CapitalProgressionRow progressionRow)
	{
		return new WyrmTale.JSON { ["ID"] = progressionRow.Id, ["Description"] = progressionRow.Description,
			["FullDescription"] = progressionRow.FullDescription
		};
	}
	
	public static explicit operator CapitalProgressionRow(WyrmTale.JSON value)
	{
		return new CapitalProgressionRow() { Id = value.ToString("ID"), Description = value.ToString("Description"),
			FullDescription = value.ToString("FullDescription")
		};
	}
	
	public string WriteJSON(string name)
	{
		WyrmTale.JSON serial = new WyrmTale.JSON();
		// Any other storage type leaves serial as newly constructed, and the name argument is
		// unused.
		switch(CloudStorageDataManager.usingCouldStorageType)
		{
		case CloudStorageType.OriginalJSON:
			serial = this;
			break;
		}
		return serial.serialized;
	}
}
