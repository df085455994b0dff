/*
 * A revenant whose aggro, while its bark helper state is 1, sets that state and the ch2revenant
 * helper state to 2. It then shows a popup over the actor and, 3.5 seconds later, a player reply;
 * its death plays the sub-boss-dead bark.
 */
using UnityEngine;

public class revenant_out1 : ActorScript
{
	public revenant_out1()
	{
	}
	public override void OnAgro()
	{
		// The base aggro handling runs before the one-shot dialogue check.
		base.OnAgro();
		if (Script.quest.getQuestHelperState("ch2_revenant_bark2_out1") == 1)
		{
			Script.quest.setQuestHelperState("ch2_revenant_bark2_out1", 2);

			Script.quest.setQuestHelperState("ch2revenant", 2);
			
			ScriptShadows.add_actor_popup(m_actor.uniqueName, "#10716", 3.0f);
			Script.CallWithDelay(3.5f, Bark2);
		}		
	}
	public override void OnHit(float damage)
	{
	}
	public override void OnDeath()
	{
		ScriptShadows.bark(PlayerController.BarkType.BARK_SUBBOSS_DEAD);

	}
	public static void Bark2()
	{
		ScriptShadows.add_player_popup("#10717", 3.0f);
	}
	public override void OnInteract()
	{
	}
}
