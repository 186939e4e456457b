/*
 * Bundles a player id, four JSON strings (profile, offer schedule, save state, mission progress)
 * and three integer escrows into one record that converts to and from a WyrmTale JSON object.
 * WriteJSON ignores the storage type and nests the converted record under the given name. Reading
 * back yields null instead of throwing when a field lookup fails.
 */
using UnityEngine;
using WyrmTale;

public class Backup
{
	string playerId = string.Empty;
	string profileJSON = string.Empty;
	string offerScheduleJSON = string.Empty;
	string saveStateJSON = string.Empty;
	string missionProgressJSON = string.Empty;
	int sweatEscrow;
	int capitalEscrow;
	int bloodEscrow;

	public Backup()
	{
	}

	public Backup(Backup backup)
	{
		playerId = backup.playerId;
		profileJSON = backup.ProfileJSON;
		offerScheduleJSON = backup.OfferScheduleJSON;
		saveStateJSON = backup.SaveStateJSON;
		missionProgressJSON = backup.MissionProgressJSON;
		sweatEscrow = backup.SweatEscrow;
		capitalEscrow = backup.CapitalEscrow;
		bloodEscrow = backup.BloodEscrow;
	}

	/// <summary>
	/// The short keys "S", "C" and "B" hold the sweat, capital and blood escrows, and must stay in
	/// step with the keys read in the explicit conversion below.
	/// </summary>
	public static implicit operator JSON(Backup backup)
	{
		return new JSON { ["PlayerId"] = backup.PlayerId, ["Profile"] = backup.ProfileJSON,
			["Offer"] = backup.OfferScheduleJSON, ["Save"] = backup.SaveStateJSON,
			["Mission"] = backup.MissionProgressJSON, ["S"] = backup.SweatEscrow,
			["C"] = backup.CapitalEscrow, ["B"] = backup.BloodEscrow
		};
	}

	/// <summary>
	/// Any exception from a ToString or ToInt lookup is swallowed and turns into a null result, so
	/// callers must check for null before using the record.
	/// </summary>
	public static explicit operator Backup(JSON value)
	{
		try
		{
			return new Backup() { playerId = value.ToString("PlayerId"),
				ProfileJSON = value.ToString("Profile"), OfferScheduleJSON = value.ToString("Offer"),
				SaveStateJSON = value.ToString("Save"), MissionProgressJSON = value.ToString("Mission"),
				SweatEscrow = value.ToInt("S"), CapitalEscrow = value.ToInt("C"),
				BloodEscrow = value.ToInt("B")
			};
		}
		catch
		{
			return null;
		}
	}
	
	public string WriteJSON(string name)
	{
		JSON serial = new JSON();
		// The cast selects the implicit conversion above, so the output has the form {name:
		// {PlayerId, Profile, Offer, Save, Mission, S, C, B}}.
		serial[name] = (JSON)this;
		return serial.serialized;
	}

	public string PlayerId
	{
		get { return playerId; }
		set { playerId = value; }
	}

	public string ProfileJSON
	{
		get { return profileJSON; }
		set { profileJSON = value; }
	}

	public string OfferScheduleJSON
	{
		get { return offerScheduleJSON; }
		set { offerScheduleJSON = value; }
	}

	public string SaveStateJSON
	{
		get { return saveStateJSON; }
		set { saveStateJSON = value; }
	}

	public string MissionProgressJSON
	{
		get { return missionProgressJSON; }
		set { missionProgressJSON = value; }
	}

	public int SweatEscrow
	{
		get { return sweatEscrow; }
		set { sweatEscrow = value; }
	}

	public int CapitalEscrow
	{
		get { return capitalEscrow; }
		set { capitalEscrow = value; }
	}

	public int BloodEscrow
	{
		get { return bloodEscrow; }
		set { bloodEscrow = value; }
	}
}
