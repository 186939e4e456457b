using WyrmTale;

// A row of the "Sizemodifier" spreadsheet, keyed by its size.
public class SizeModifierRow
{
	public string Size { get; set; } = string.Empty;

	public static explicit operator SizeModifierRow(JSON value)
	{
		return new SizeModifierRow { Size = value.ToString("Size") };
	}
}
