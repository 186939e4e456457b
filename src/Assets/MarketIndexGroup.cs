// The market of one neighborhood: its frequency (0.8 to 1.2) for each hour of the day.
public class MarketIndexGroup
{
	public string NeighborhoodIndexString = string.Empty;
	public float[] CurrentMarketFrequencies = { 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f, 1f };
}
