using WyrmTale;

public class HFUserAccountInfo
{
	public JSON UserAccountInfo = new JSON();

	public static explicit operator HFUserAccountInfo(JSON value)
	{
		return new HFUserAccountInfo { UserAccountInfo = value.ToJSON("accountInfo") };
	}
}
