using WyrmTale;

// A row of the "Levelexp" spreadsheet: the experience a skill level needs.
public class LevelExpRow
{
	public int ExpNeeded { get; set; }

	public static explicit operator LevelExpRow(JSON value)
	{
		return new LevelExpRow { ExpNeeded = value.ToInt("ExpNeeded") };
	}
}
