using System.Collections.Generic;
using UnityEngine;
using WyrmTale;

// A skill of the tech tree. ID is the 5-letter tree plus a 3-digit level ("CAR02001"); Level is the depth of
// the node in the tree tool, Tier (1-3) the skill's tier.
public class Ability
{
	public string ID { get; set; } = string.Empty;
	public string AbilityName { get; set; } = string.Empty;
	public string CategoryID { get; set; } = string.Empty;
	public string ParentID { get; set; } = string.Empty;
	public int Level { get; set; }
	public int Tier { get; set; } = 1;
	public int PrereqTier { get; set; }
	public int PrereqsOptional { get; set; }
	public List<string> PrereqsID { get; set; } = new List<string>();
	public List<string> UnlocksID { get; set; } = new List<string>();
	public Vector2 Position { get; set; }

	public Ability() { }

	public Ability(Ability ability)
	{
		ID = ability.ID;
		AbilityName = ability.AbilityName;
		CategoryID = ability.CategoryID;
		ParentID = ability.ParentID;
		Level = ability.Level;
		Tier = ability.Tier;
		PrereqTier = ability.PrereqTier;
		PrereqsOptional = ability.PrereqsOptional;
		PrereqsID = new List<string>(ability.PrereqsID);
		UnlocksID = new List<string>(ability.UnlocksID);
		Position = ability.Position;
	}

	public static implicit operator JSON(Ability ability)
	{
		return new JSON
		{
			["ID"] = ability.ID,
			["AbilityName"] = ability.AbilityName,
			["CategoryID"] = ability.CategoryID,
			["ParentID"] = ability.ParentID,
			["Level"] = ability.Level,
			["Tier"] = ability.Tier,
			["PrereqTier"] = ability.PrereqTier,
			["PrereqsOptional"] = ability.PrereqsOptional,
			["PrereqsID"] = ability.PrereqsID,
			["UnlocksID"] = ability.UnlocksID,
			["Position"] = (JSON)ability.Position
		};
	}

	public static explicit operator Ability(JSON value)
	{
		return new Ability
		{
			ID = value.ToString("ID"),
			AbilityName = value.ToString("AbilityName"),
			CategoryID = value.ToString("CategoryID"),
			ParentID = value.ToString("ParentID"),
			Level = value.ToInt("Level"),
			Tier = value.ToInt("Tier"),
			PrereqTier = value.ToInt("PrereqTier"),
			PrereqsOptional = value.ToInt("PrereqsOptional"),
			PrereqsID = new List<string>(value.ToArray<string>("PrereqsID")),
			UnlocksID = new List<string>(value.ToArray<string>("UnlocksID")),
			Position = (Vector2)value.ToJSON("Position")
		};
	}
}
