using UnityEngine;

public static class DebugInfo
{
	public static readonly Color Orange = new Color(1f, 0.5f, 0f);
	public static readonly Color Gold = new Color(1f, 0.84f, 0f);
	public static readonly Color Greenish = new Color(0.5f, 0.9f, 0.4f);
	public static readonly Color CornflowerBlue = new Color(0.39f, 0.58f, 0.93f);

	// Rich-text colouring, as the console shows it.
	public static string ColorString(string text, Color color)
	{
		Color32 c = color;
		return "<color=#" + c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2") + ">" + text + "</color>";
	}

	public static void LogError(string message)
	{
		Debug.LogError(message);
	}

	public static void LogError(string message, Color color)
	{
		Debug.LogError(ColorString(message, color));
	}

	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}
}
