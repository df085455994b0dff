/// <summary>
/// One-shot trigger. On the player's first entry it shows a popup if darius_meta is learned,
/// otherwise a bark if falon_meta is learned. The flag is set even when neither applies.
/// </summary>
public class ch5_border_barkbox_02 : Trigger
{
	private bool m_entered = false;

	public void OnTriggerEnter( UnityEngine.Collider col )
	{
		if ( IsPlayerTag( col ) && m_entered == false )
		{
			m_entered = true;
            if( ScriptShadows.is_learned_player( "darius_meta" ) )
            {
                ScriptShadows.add_player_popup( "#12978", 2f, VoiceoverManager.Priority.High );
            }
            else if( ScriptShadows.is_learned_player( "falon_meta" ) )
            {
                Script.showBark( Game.player, 12962, 2f, false, false, VoiceoverManager.Priority.High, null, true, true );
            }
		}
	}
}
