/*
 * Starts the Evanger dialogue the first time the player enters while "ch4_sew2_evanger_start" is
 * 1, and sets that state to 2. It disables saving first, and in the dreamworld it switches to the
 * main character and waits half a second.
 */
using System.Collections;
using UnityEngine;

public class ch4_sew2_evanger_startbox : Trigger
{
	/// <summary>
	/// Only the player entering the box fires it.
	/// </summary>
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ch4_sew2_evanger_start") == 1)
		{
			Script.quest.setQuestHelperState("ch4_sew2_evanger_start", 2);
			Game.DoCoroutine(startDialogue());
		}
	}

	static IEnumerator startDialogue(float delay = 0f)
	{
		yield return new WaitForSeconds(delay);

		ScriptShadows.set_owner("evanger_enemy_oasis", "evanger_devourer_oasis", 1);
		ScriptShadows.disable_save();
		if (ScriptShadows.is_dreamworld())
		{
			ScriptShadows.switch_to_main_char();
			yield return new WaitForSeconds(0.5f);
		}

		ScriptShadows.start_dialogue("dialogue_sewers_evangerstart", true);
		yield break;
	}
}
