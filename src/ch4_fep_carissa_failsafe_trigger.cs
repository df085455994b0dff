/*
 * On player entry, raises helper state currentchapter to 4 if it is lower. Then, only the first
 * time and only while main4_1 is below 2, it stops, heals and revives the party, makes
 * carissa_enemy hostile, and starts a dialogue.
 */
using UnityEngine;
public class ch4_fep_carissa_failsafe_trigger : Trigger
{
	private bool m_entered = false;

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !m_entered && Script.quest.getQuestHelperState("currentchapter") < 4)
		{
			Script.quest.setQuestHelperState("currentchapter", 4);
		}
		// m_entered is set only past this check, so while main4_1 is 2 or more, the chapter check
		// above runs on every entry.
		if (!IsPlayerTag(col) || m_entered || Script.quest.getQuestState("main4_1") >= 2)
		{
			return;
		}
		Script.actor.stopPlayer();
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.heal_players();
		ScriptShadows.revive_players(false);
		if (ScriptShadows.is_dreamworld())
		{
			ScriptShadows.switch_to_main_char();
		}
		m_entered = true;
		Script.actor.makeHostile("carissa_enemy");
		ScriptShadows.start_dialogue("dialogue_fallen_start");
	}
}
