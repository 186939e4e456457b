using System.Collections.Generic;
using WyrmTale;

// A list of JSON texts, e.g. the "techTree" sheet: one serialized Ability each.
public class ListJson
{
	public List<string> List = new List<string>();

	public static implicit operator JSON(ListJson listJson)
	{
		return new JSON { ["List"] = listJson.List };
	}

	public static explicit operator ListJson(JSON value)
	{
		return new ListJson { List = new List<string>(value.ToArray<string>("List")) };
	}
}
