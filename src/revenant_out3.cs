/*
 * A revenant whose aggro, while ch2revenant3 is 1, sets that state to 2, shows a popup over the
 * actor and, 3.5 seconds later, a player reply. Its death plays the sub-boss-dead bark.
 */
using UnityEngine;

public class revenant_out3 : ActorScript
{
	public revenant_out3()
	{
	}
	public override void OnAgro()
	{
		base.OnAgro();
		if (Script.quest.getQuestHelperState("ch2revenant3") == 1)
		{
			Script.quest.setQuestHelperState("ch2revenant3", 2);
			
			ScriptShadows.add_actor_popup(m_actor.uniqueName, "#10726", 3.0f);
			// The reply is delayed past the 3.0 given to the actor popup.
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
		ScriptShadows.add_player_popup("#10727", 3.0f);
	}
	public override void OnInteract()
	{
	}
}
