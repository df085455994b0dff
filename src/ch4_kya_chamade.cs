/*
 * Each interaction steps the ch4_chamade_counter helper from 1 to 2, from 2 to 3 and from 3 back
 * to 1, and the last step also summons ch4_jebel through a coroutine. Every step sets
 * ch4_chamade_timerreset to 2. The static Secret01GongTimer sets it back to 1 and re-enables
 * interaction outside the dreamworld. A counter value other than 1, 2 or 3 makes an interaction do
 * nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch4_kya_chamade : ObjectScript
{
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
	
	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("ch4_chamade_counter") == 1)
		{
			Script.quest.setQuestHelperState("ch4_chamade_counter", 2);
			Script.quest.setQuestHelperState("ch4_chamade_timerreset", 2);
		}
		else if (Script.quest.getQuestHelperState("ch4_chamade_counter") == 2) 
		{
			Script.quest.setQuestHelperState("ch4_chamade_counter", 3);
			Script.quest.setQuestHelperState("ch4_chamade_timerreset", 2);
		} 
		else if (Script.quest.getQuestHelperState("ch4_chamade_counter") == 3) 
		{
			Script.quest.setQuestHelperState("ch4_chamade_counter", 1);
			Script.quest.setQuestHelperState("ch4_chamade_timerreset", 2);
			Game.DoCoroutine(SummonJebel());
		}
	}
	
	/// <summary>
	/// Waits 0.5 s, then enables ch4_jebel, fades it in over 1 s and spawns the summon fx on it.
	/// One second later it starts the dialogue, about 1.5 s after the third strike.
	/// </summary>
	public IEnumerator SummonJebel()
	{
		yield return new WaitForSeconds(0.5f);
		Script.actor.enableActor(true, "ch4_jebel");
		Script.actor.fadeIn("ch4_jebel", 1.0f);
		Script.fx.spawnFXOnActor("fx_jebel_summon_spawner", "ch4_jebel", false);
		yield return new WaitForSeconds(1.0f);
		ScriptShadows.start_dialogue("dialogue_kyallisar_jebel", true);
	}
	
	public static void Secret01GongTimer()
	{
		if (!ScriptShadows.is_dreamworld()) 
		{
			ScriptShadows.enable_interaction("ch4_kya_chamade");
		}
		Script.quest.setQuestHelperState("ch4_chamade_timerreset", 1);
	}
}
