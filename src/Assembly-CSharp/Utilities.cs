using System;
using System.Collections.Generic;
using System.Globalization;

public static class Utilities
{
	// A field of a parsed reply as T: false when it is missing, null or not convertible.
	public static bool TryGetValue<T>(Dictionary<string, object> dictionary, string key, out T value)
	{
		value = default(T);
		object raw;
		if (dictionary == null || !dictionary.TryGetValue(key, out raw) || raw == null)
			return false;
		if (raw is T)
		{
			value = (T)raw;
			return true;
		}
		try
		{
			if (typeof(T) == typeof(string))
				value = (T)(object)Convert.ToString(raw, CultureInfo.InvariantCulture);
			else
				value = (T)Convert.ChangeType(raw, typeof(T), CultureInfo.InvariantCulture);
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}
}
