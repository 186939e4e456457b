public class CloudStorageCurrencyInformation
{
	public string currencyName = string.Empty;
	public int currentBalance;
	public int currencyChanging;
}
