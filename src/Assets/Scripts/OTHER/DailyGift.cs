// One day of the hearts landmark's weekly gifts, as the server's heartLandmarkJson.giftsList gives it.
public class DailyGift
{
	public enum DailyGiftState
	{
		ready,
		collected
	}

	public ulong startTime;
	public ulong endTime;
	public DailyGiftState state;
	public int giftAmount;
}
