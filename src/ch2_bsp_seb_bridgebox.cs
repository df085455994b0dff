/// <summary>
/// OnEnterOnce shows one popup, with no player or quest check of its own.
/// </summary>
public class ch2_bsp_seb_bridgebox : Trigger
{
	public void OnEnterOnce()
	{
		ScriptShadows.add_player_popup("#5629",2f,VoiceoverManager.Priority.High,null,true);
	}
}
