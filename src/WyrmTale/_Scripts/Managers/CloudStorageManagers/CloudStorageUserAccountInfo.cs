using System.Collections.Generic;
using WyrmTale;

// A struct: the login fills a default(CloudStorageUserAccountInfo) field by field.
public struct CloudStorageUserAccountInfo
{
	public string userName;
	public string PlayfabId;
	public string FacebookId;
	public string GameCenterId;
	public JSON userData;
	public JSON virtualCurrency;
	public List<string> userInventory;
}
