/// <summary>
/// Guards against platform error prompts. This build shows no gamepad-connection prompt, so there
/// is no check to switch off.
/// </summary>
public static class ErrorGuard
{
	public static void DeactiveCheckGamepadConnectError()
	{
	}
}
