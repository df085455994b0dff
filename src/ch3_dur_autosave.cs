/*
 * Autosaves once, the first time the player enters this trigger while helper state ch3windlass is
 * 2.
 */
using UnityEngine;

public class ch3_dur_autosave : Trigger {

	private bool m_entered = false;
		
	public void OnTriggerEnter (Collider col)
	{
		if (IsPlayerTag(col) && !m_entered && Script.quest.getQuestHelperState("ch3windlass") == 2)
		{
			m_entered = true;
			ScriptShadows.autosave(false);
		}
	}
}
