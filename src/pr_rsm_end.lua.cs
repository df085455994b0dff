using UnityEngine;

/// <summary>
/// When the player enters, this finishes main0_1 at 21 without a message and stops the player. It
/// turns both NPCs toward the player and starts dialogue_prologue_end.
/// </summary>
public class pr_rsm_end : Trigger {
	

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
            Script.quest.setQuestFinishedNoMessage("main0_1", 21);
			// Deactivating the trigger at once prevents a second entry from restarting the ending.
			this.gameObject.SetActive(false);
            Script.actor.stopPlayer();
            ScriptShadows.look_at_player("evanger_npc");
            ScriptShadows.look_at_player("valkarin_npc");
            ScriptShadows.start_dialogue("dialogue_prologue_end.lua", true);
        }
	}
	
}
