/*
 * Holds one dialog line (id, characters, speaker, emoji and copy text) and converts it to and from
 * a WyrmTale JSON object whose keys match the property names. The copy constructor duplicates
 * another line. WriteJSON serializes the converted object only when the shared cloud storage type
 * is OriginalJSON.
 */
using UnityEngine;

public class Dialog
{
	string id = string.Empty;
	string characters = string.Empty;
	string speaker = string.Empty;
	string emoji = string.Empty;
	string copy = string.Empty;

	public Dialog()
	{
	}
	
	/// <summary>
	/// Copying the string references is enough to give an independent copy, because strings are
	/// immutable.
	/// </summary>
	public Dialog(Dialog dialog)
	{
		id = dialog.ID;
		characters = dialog.Characters;
		speaker = dialog.Speaker;
		emoji = dialog.Emoji;
		copy = dialog.Copy;
	}
	
	public static implicit operator WyrmTale.JSON(Dialog dialog)
	{
		return new WyrmTale.JSON { ["ID"] = dialog.ID, ["Characters"] = dialog.Characters, ["Speaker"] = dialog.Speaker,
			["Emoji"] = dialog.Emoji, ["Copy"] = dialog.Copy
		};
	}
	
	/// <summary>
	/// Each field comes straight from ToString on the key of the same name, so the keys written by
	/// the implicit conversion must match these.
	/// </summary>
	public static explicit operator Dialog(WyrmTale.JSON value)
	{
		return new Dialog() { ID = value.ToString("ID"), Characters = value.ToString("Characters"), Speaker = value.ToString("Speaker"),
			Emoji = value.ToString("Emoji"), Copy = value.ToString("Copy")
		};
	}
	
	public string WriteJSON(string name)
	{
		WyrmTale.JSON serial = new WyrmTale.JSON();
		// Any other storage type leaves serial untouched, so only the freshly constructed JSON is
		// serialized; name is ignored.
		switch(CloudStorageDataManager.usingCouldStorageType)
		{
		case CloudStorageType.OriginalJSON:
			serial = this;
			break;
		}
		return serial.serialized;
	}

	public string Copy
	{
		get { return copy; }
		set { copy = value; }
	}

	public string Emoji
	{
		get { return emoji; }
		set { emoji = value; }
	}

	public string Speaker
	{
		get { return speaker; }
		set { speaker = value; }
	}

	public string Characters
	{
		get { return characters; }
		set { characters = value; }
	}

	public string ID
	{
		get { return id; }
		set { id = value; }
	}
}
