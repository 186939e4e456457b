using WyrmTale;

// A row of the "Sponsorship" spreadsheet: a landmark or sponsored material, its icon and its link.
public class SponsorshipRow
{
	public string ID { get; set; } = string.Empty;
	public string Sponsorship { get; set; } = string.Empty;
	public string SponsorshipIcon { get; set; } = string.Empty;
	public string Link { get; set; } = string.Empty;

	public static explicit operator SponsorshipRow(JSON value)
	{
		return new SponsorshipRow
		{
			ID = value.ToString("ID"),
			Sponsorship = value.ToString("Sponsorship"),
			SponsorshipIcon = value.ToString("SponsorshipIcon"),
			Link = value.ToString("Link")
		};
	}
}
