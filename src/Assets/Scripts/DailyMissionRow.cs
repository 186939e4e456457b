using System;
using WyrmTale;

// A row of a "DailyMissionTable<language>" spreadsheet; keys as in MissionRow's table plus the daily ones.
public class DailyMissionRow
{
	public string ID { get; set; } = string.Empty;
	public string Description { get; set; } = string.Empty;
	public string FullDescription { get; set; } = string.Empty;
	public int BaseHearts { get; set; }
	public int BaseCapital { get; set; }
	public MissionManager.Triggers ActionTrigger { get; set; }
	public int Group { get; set; }
	public float Multiplier { get; set; } = 1f;
	public float MinQuantity { get; set; }
	public float MaxQuantity { get; set; }
	public string Threshold { get; set; } = string.Empty;
	public string SkillName { get; set; } = string.Empty;

	public static explicit operator DailyMissionRow(JSON value)
	{
		return new DailyMissionRow
		{
			ID = value.ToString("ID"),
			Description = value.ToString("Description"),
			FullDescription = value.ToString("FullDescription"),
			BaseHearts = value.ToInt("Hearts"),
			BaseCapital = value.ToInt("Capital"),
			ActionTrigger = (MissionManager.Triggers)Enum.Parse(typeof(MissionManager.Triggers), value.ToString("Action")),
			Group = value.ToInt("Group"),
			Multiplier = value.ToFloat("Multiplier"),
			MinQuantity = value.ToFloat("MinQuantity"),
			MaxQuantity = value.ToFloat("MaxQuantity"),
			Threshold = value.ToString("Threshold"),
			SkillName = value.ToString("SkillName")
		};
	}
}
