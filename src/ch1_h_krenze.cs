/*
 * Starts the Krenze dialogue on interaction unless quest main1_6 is in state 2; hits and death do
 * nothing.
 */
using UnityEngine;

public class ch1_h_krenze : ActorScript {

	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
		if(Script.quest.getQuestState("main1_6") != 2)
			ScriptShadows.start_dialogue("dialogue_krenze_start4.lua", true);
	}
}
