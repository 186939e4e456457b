using WyrmTale;

// A row of the "VideoURLTable" spreadsheet: the video of a skill.
public class VideosRow
{
	public string Skill { get; set; } = string.Empty;
	public string Url { get; set; } = string.Empty;

	public static explicit operator VideosRow(JSON value)
	{
		return new VideosRow { Skill = value.ToString("Skill"), Url = value.ToString("Url") };
	}
}
