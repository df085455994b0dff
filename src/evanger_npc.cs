/*
 * Interacting starts the imprison dialogue once ch4_council_end is 2. Before that, it autosaves,
 * waits for the save to finish, disables saving and starts the Evanger intro dialogue.
 */
using UnityEngine;
using System.Collections;

public class evanger_npc : ActorScript {
	public evanger_npc()
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
		if(Script.quest.getQuestHelperState("ch4_council_end") == 2)				
			ScriptShadows.start_dialogue("dialogue_kyallisar_cmv_imprison.lua", true);
		else
			Game.DoCoroutine(SaveAndDisableSaveStartDialogue());
	}

	IEnumerator SaveAndDisableSaveStartDialogue()
	{
		Script.autosave();
		GuiMain.Instance.disableMenuOpening  = true;
		// Polled at each frame end, so menu opening stays blocked until saving reports done.
		while (!VikingSerialization.IsSavingDone())
		{
			yield return new WaitForEndOfFrame();
		}
		ScriptShadows.disable_save();
		GuiMain.Instance.disableMenuOpening  = false;

		ScriptShadows.start_dialogue("dialogue_kyallisar_cmv_evanger_init.lua", true);
	}
}
