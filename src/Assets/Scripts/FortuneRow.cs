using WyrmTale;

// A row of the "FortuneTable" spreadsheet: the renovation level a found fortune offers.
public class FortuneRow
{
	public string ID { get; set; } = string.Empty;
	public int Level { get; set; }

	public static explicit operator FortuneRow(JSON value)
	{
		return new FortuneRow { ID = value.ToString("ID"), Level = value.ToInt("Level") };
	}
}
