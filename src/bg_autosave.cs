/*
 * When the player enters while the helper state is 1, the game autosaves once and the state moves
 * to 2, so later entries do nothing.
 */
using UnityEngine;

public class bg_autosave : Trigger
{
	public virtual void OnTriggerEnter(Collider col)
	{
		if (this.IsPlayerTag(col) && Script.quest.getQuestHelperState("autosave_bg_dream_bridge") == 1)
		{
			ScriptShadows.autosave(false);
			Script.quest.setQuestHelperState("autosave_bg_dream_bridge", 2);
		}
	}
}
