/*
 * Holds one renovation row: size, capability, material, name, capital currency and a map of named
 * persona weights. Persona weights are written as extra top-level JSON keys beside the five fixed
 * ones. The reader learns which keys are persona fields from the first row it parses and keeps
 * them in ManagerScript.S.PersonaFields for every later row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WyrmTale;

public class RCToBCRow : object 
{
	int capitalCurrency = 0;
	string size = string.Empty;
	string renoCapability = string.Empty;
	string material = string.Empty;
	string renoName = string.Empty;
	Dictionary<string, float> persona = new Dictionary<string, float>();

	public static implicit operator JSON (RCToBCRow rcToBCRow)
	{
		JSON result = new JSON ();
		result ["S"] = rcToBCRow.Size;
		result ["RC"] = rcToBCRow.RenoCapability;
		result ["M"] = rcToBCRow.Material;
		result ["N"] = rcToBCRow.Name;
		result ["CC"] = rcToBCRow.CapitalCurrency;
		string[] personaKeys = new string [rcToBCRow.Persona.Keys.Count];
		rcToBCRow.Persona.Keys.CopyTo (personaKeys, 0);
		for (int i = 0; i < rcToBCRow.Persona.Count; i++) 
		{
			result [personaKeys[i]] = rcToBCRow.Persona [personaKeys [i]];
		}
		return result;
	}

	public static explicit operator RCToBCRow(JSON value)
	{
		RCToBCRow result = new RCToBCRow ();
		// Only the first parsed row fills PersonaFields. Every key after the first five, in the
		// order fields.Keys enumerates them, is taken as a persona field, so that row needs at
		// least five keys with the fixed keys first.
		if(ManagerScript.S.PersonaFields.Length == 0)
		{
			Dictionary<string, object> fields = value.fields;
			string[] wholeKeyList = new string [fields.Keys.Count];
			string [] personalityFields = new string [fields.Keys.Count - 5];
			fields.Keys.CopyTo (wholeKeyList, 0);
			for (int i = 5; i < fields.Keys.Count; i++) 
			{
				personalityFields [i - 5] = wholeKeyList [i];
			}
			ManagerScript.S.PersonaFields = personalityFields;
		}
		// Hyphens are dropped from the size, so "2-3" is read as "23".
		result.Size = value.ToString ("S").Replace("-", string.Empty);
		result.RenoCapability= value.ToString ("RC");
		result.Material = value.ToString ("M");
		result.Name = value.ToString ("N");
		string capitalCurrentyString = value.ToString ("CC");
		// An empty CC means zero; any other text must parse as an int or int.Parse throws.
		if (capitalCurrentyString == string.Empty) 
		{
			result.CapitalCurrency = 0;
		} 
		else 
		{
			result.CapitalCurrency= int.Parse (value.ToString ("CC"));
		}
		foreach (string personaField in ManagerScript.S.PersonaFields) 
		{
			// Each persona key is read with ToFloat; Add throws if PersonaFields names the same
			// key twice.
			result.Persona.Add (personaField, value.ToFloat (personaField));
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
		return result.serialized;
	}

	#region Getters and Setters
	public string Size
	{
		get {return size;}
		set {size = value;}
	}

	public string RenoCapability
	{
		get {return renoCapability;}
		set {renoCapability = value;}
	}

	public string Material
	{
		get {return material;}
		set {material = value;}
	}

	public string Name
	{
		// Returns localized text, looked up with the stored name minus its spaces as the key,
		// along with the raw name. The JSON writer above therefore stores this looked-up text, not
		// the raw name.
		get {return GameTextManager._instance.GetText (renoName.Replace (" ", string.Empty),  GameTextManager.GameTextType.renovation, renoName);} 
		set {renoName = value;}
	}

	public int CapitalCurrency
	{
		get {return capitalCurrency;}
		set {capitalCurrency = value;}
	}
	public Dictionary<string, float> Persona
	{
		get {return persona;}
		set {persona = value;}
	}
	#endregion
}
