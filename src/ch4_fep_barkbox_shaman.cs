/*
 * Starts a dialogue on each player entry while helper state ch4blockedpass equals 1.
 */
using UnityEngine;
public class ch4_fep_barkbox_shaman : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ch4blockedpass") == 1)
		{
			ScriptShadows.start_dialogue("dialogue_fallen_shaman");
		}
	}
}
