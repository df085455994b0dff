/*
 * Shows a player popup once and advances a quest helper state. It fires only when the player
 * enters while "ch3_duratyr_lavabark" is at state 1, then sets it to 2, so neither this trigger
 * nor a repeat entry fires again.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////////
public class ch3_dur_lavabox : Trigger
{
	private bool m_entered = false;

	////////////////////////////////////////////////////////////////////
	public void OnTriggerEnter( Collider col )
	{
		// All three conditions must hold; entering at any other quest state leaves m_entered
		// false, so a later entry at state 1 still fires.
		if (IsPlayerTag( col ) && !m_entered && Script.quest.getQuestHelperState("ch3_duratyr_lavabark") == 1 )
		{
			m_entered = true;
			// Popup shows the given text key for 3 seconds at high voiceover priority.
			ScriptShadows.add_player_popup( "#11557", 3.0f, VoiceoverManager.Priority.High );
			Script.quest.setQuestHelperState("ch3_duratyr_lavabark", 2);
		}
	}
}
