/*
 * On player entry, starts dialogue_kiri_flag and enables the fef travel point and marker. This
 * happens only while main6_3C is exactly 2 and jasker_meta is learned.
 */
using UnityEngine;

public class ch6_fep_jasker_kiri_trigger : Trigger
{
	public ch6_fep_jasker_kiri_trigger()
	{
	}

	public void OnTriggerEnter(Collider col)
	{
		// There is no one-shot flag; only the quest state and the jasker check limit repeats.
		if (IsPlayerTag(col) && Script.quest.getQuestState("main6_3C") < 3 && Script.quest.getQuestState("main6_3C") > 1 && ScriptShadows.is_learned_player("jasker_meta"))
		{
			Script.dialogue.startDialogue("dialogue_kiri_flag", true, true);
			Script.obj.makeInteractable("ch6_fep_travelpoint_fef", true);
			Script.enableHelper("travelpoint_marker_fef", true);
		}
	}
}
