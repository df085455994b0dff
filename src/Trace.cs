using UnityEngine;

/// <summary>
/// Debug trace lines; the colour tags the line in rich-text logs.
/// </summary>
public static class Trace
{
	public static void Log(Color color, string message)
	{
		Debug.Log(Utils.Color(message, color));
	}
}
