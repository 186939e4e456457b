public class FacebookData
{
	public string facebookId = string.Empty;
	public string fullName = string.Empty;
}
