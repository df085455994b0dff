using UnityEngine;

/// <summary>
/// Puts the game window into normal (framed) or borderless mode at a size. The window frame is
/// the operating system's; here both are a window of that size.
/// </summary>
public static class AppWindowController
{
	public static void ForceNormal(int width, int height)
	{
		Screen.SetResolution(width, height, false);
	}

	public static void ForceBorderless(int width, int height)
	{
		Screen.SetResolution(width, height, false);
	}

	/// <summary>
	/// Borderless at the current window size.
	/// </summary>
	public static void ForceBorderless()
	{
		ForceBorderless(Screen.width, Screen.height);
	}
}
