/*
 * Starts the fight dialogue as the main character, once, when the player enters during chapter 6
 * after kalig_meta has been learned.
 */
using UnityEngine;
using FullSerializer;

public class ch6_thd_blind_demon_fight_box : Trigger
{
	private bool m_entered;

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !m_entered && ScriptShadows.is_learned_player("kalig_meta") && Script.quest.getQuestHelperState("currentchapter") == 6)
		{
			m_entered = true;
			ScriptShadows.switch_to_main_char();
			Script.dialogue.startDialogue("dialogue_blinddemon_fight_start");
		}
	}
}
