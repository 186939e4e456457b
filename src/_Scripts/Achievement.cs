using WyrmTale;

// A row of an "Achievements<language>" spreadsheet; Reward comes from the "AchievementsReward" sheet.
public class Achievement
{
	public string ID { get; set; } = string.Empty;
	public string Name { get; set; } = string.Empty;
	public string Description { get; set; } = string.Empty;
	public int Amount { get; set; }
	public int Stars { get; set; }
	public int Reward { get; set; }
	public string NextAchievementId { get; set; } = string.Empty;

	public static explicit operator Achievement(JSON value)
	{
		return new Achievement
		{
			ID = value.ToString("ID"),
			Name = value.ToString("Name"),
			Description = value.ToString("Description"),
			Amount = value.ToInt("Amount"),
			Stars = value.ToInt("Stars"),
			NextAchievementId = value.ToString("NextAchievementId")
		};
	}
}
