using System.Collections.Generic;
using WyrmTale;

// The "hashcheck" bundle's list: the hash of each asset bundle, by bundle name.
public class HashCheck
{
	public Dictionary<string, string> hashes = new Dictionary<string, string>();

	public static explicit operator HashCheck(JSON value)
	{
		HashCheck result = new HashCheck();
		foreach (string key in value.fields.Keys)
		{
			result.hashes[key] = value.ToString(key);
		}
		return result;
	}
}
