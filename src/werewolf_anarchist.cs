/*
 * Each death adds one to "ch3_hidden_weranarchist_counter" and shows it as progress out of 5 on
 * quest "main3_9". Once five have died and "ch3_graa_dead" is 2, the quest finishes with 7 and
 * grants experience; a sub-boss bark plays on every death.
 */
using UnityEngine;


public class werewolf_anarchist : ActorScript
{
	public werewolf_anarchist()
	{
	}
	
	public override void OnDeath()
	{
			Script.quest.setQuestHelperState("ch3_hidden_weranarchist_counter", Script.quest.getQuestHelperState("ch3_hidden_weranarchist_counter") + 1);
			Script.quest.setQuestCounter("main3_9", Script.quest.getQuestState("main3_9"), Script.quest.getQuestHelperState("ch3_hidden_weranarchist_counter"), 5);
				if(Script.quest.getQuestHelperState("ch3_hidden_weranarchist_counter") >= 5 && Script.quest.getQuestHelperState("ch3_graa_dead") == 2)
				{
				Script.quest.setQuestFinished("main3_9", 7);
				ScriptShadows.add_exp(10000UL);
				}
		      ScriptShadows.bark(PlayerController.BarkType.BARK_SUBBOSS_DEAD);
	}
	
	public override void OnInteract(){}
	public override void OnHit(float damage){}
}
