using WyrmTale;

// A row of the "Renovationclasses" spreadsheet: the class (2, 3, 4...) of a skill tree, keyed by its 5-letter ID.
public class RenovationClassRow
{
	public string ID { get; set; } = string.Empty;
	public int RenoClass { get; set; }

	public static explicit operator RenovationClassRow(JSON value)
	{
		return new RenovationClassRow { ID = value.ToString("ID"), RenoClass = value.ToInt("RenoClass") };
	}
}
