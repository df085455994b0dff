/*
 * Taking the silk bolts gives the item, hides the chest, plays class barks, sets quest
 * silk_side2_104_3 to 4 and starts a scorpion ambush cutscene. Saving is enabled at pickup and
 * disabled again when the ambush ends.
 */
using UnityEngine;
using System.Collections;

public class ch2_can_silkbolts : ObjectScript
{
	public override void OnInteract()
	{
		ScriptShadows.add_item ("special_silkbolts");
		ScriptShadows.disable_interaction ("ch2_chest_silkbolts");
		ScriptShadows.hide_object ("ch2_chest_silkbolts");
		// The barks read the quest state before it is overwritten with 4, so they play only when
		// it was above 1.
		if (Script.quest.getQuestState("silk_side2_104_3")>1)
		{
			if (ScriptShadows.is_enabled_player("Kalig"))//bark to Kalig after the silk bolts get obtained
			{
				ScriptShadows.add_player_popup("#5207",2,VoiceoverManager.Priority.High);
			}
			if (ScriptShadows.is_enabled_player("eria"))//bark to Eria after the silk bolts get obtained
			{
				ScriptShadows.add_player_popup("#5208",2,VoiceoverManager.Priority.High);
			}
			if (ScriptShadows.is_enabled_player("archer"))//bark to Jasker after the silk bolts get obtained
			{
				ScriptShadows.add_player_popup("#5209",2,VoiceoverManager.Priority.High);
			}
		}
		Script.quest.setQuestState("silk_side2_104_3",4);
		ScriptShadows.enable_save ();

		Game.DoCoroutine (spawnScorpions(1.0f));
	}

	/// <summary>
	/// After the delay, locks controls and turns off the scorpions' poison splash and occlusion
	/// hiding, then summons all three. scorpion_trap_2 attacks first; scorpion_trap_1 attacks only
	/// once controls come back.
	/// </summary>
	private IEnumerator spawnScorpions(float delay)
	{
		yield return new WaitForSeconds(delay);
		Game.player.StopMovement(false);
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		
		yield return new WaitForSeconds(1.0f);
		Script.actor.setSkillCastChance(Script.actor.getActor("scorpion_trap_1"),"spider_poison_splash",0f);
		Script.actor.setSkillCastChance(Script.actor.getActor("scorpion_trap_2"),"spider_poison_splash",0f);
		Script.actor.setSkillCastChance(Script.actor.getActor("scorpion_trap_3"),"spider_poison_splash",0f);
		
		Script.actor.setIgnoreOcclusion("scorpion_trap_1",true);
		Script.actor.setIgnoreOcclusion("scorpion_trap_2",true);
		Script.actor.setIgnoreOcclusion("scorpion_trap_3",true);
		Script.camera.cameraTransition("summon_scorpion_position_1",1f,2f,1f,0f,true,false,true,IsometricCamera.TransitionMode.Default,IsometricCamera.TransitionFlags.HandyCamEffect); 
		yield return new WaitForSeconds(1.0f);
		
		
		Script.actor.summon("scorpion_trap_1",AIController.SummonAnimation.Animation2);
		Script.actor.summon("scorpion_trap_2",AIController.SummonAnimation.Animation1);
		Script.actor.summon("scorpion_trap_3",AIController.SummonAnimation.Animation2);
		Script.actor.setChaseRadius("scorpion_trap_2",100,100);
		Script.actor.attackPlayer("scorpion_trap_2");
		yield return new WaitForSeconds(2.0f);
		
		ScriptShadows.follow_actor("summon_scorpion_camera_2");
		
		yield return new WaitForSeconds(2.0f);
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.enable_controls();
		// Turns saving off after the ambush, undoing the enable_save call made at pickup.
		ScriptShadows.disable_save ();
		Script.actor.attackPlayer("scorpion_trap_1");
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
