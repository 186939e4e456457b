using WyrmTale;

// A row of the "DailyMissionGroupTable" spreadsheet: the city group of a skill tree.
public class DailyMissionGroupRow
{
	public string ID { get; set; } = string.Empty;
	public int Group { get; set; }

	public static explicit operator DailyMissionGroupRow(JSON value)
	{
		return new DailyMissionGroupRow { ID = value.ToString("ID"), Group = value.ToInt("Group") };
	}
}
