public class FriendData
{
	public string friendId = string.Empty;
	public string titleDisplayName = string.Empty;
	public FacebookData facebookInfo = new FacebookData();
}
