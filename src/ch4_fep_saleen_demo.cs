/*
 * Interacting starts a dialogue when the current player is eria; any other character gets a
 * 2-second popup instead.
 */
using UnityEngine;
public class ch4_fep_saleen_demo : ActorScript
{
	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		if (!ScriptShadows.is_player("eria"))
		{
			ScriptShadows.add_player_popup("#5071", 2f);
		}
		else
		{
			ScriptShadows.start_dialogue("dialogue_saleen_fep_demo");
		}
	}

	public override void OnHit(float damage)
	{
	}
}
