/*
 * Map-level hooks for the canyon. At map end it re-arms the enemy-spawn trigger by turning helper
 * state canyon_enemyspawn_01 from 2 back to 1. Picking up the silk bolts plays the class barks,
 * sets the quest to 4 and starts a two-scorpion ambush.
 */
using UnityEngine;
using System.Collections;

public class ch2_canyon_mapscript : MapScript
{
	public override void MapEnd()
	{
		// Base MapEnd runs before the reset; states 1 and 3 pass through unchanged.
		base.MapEnd();

		if (Script.quest.getQuestHelperState("canyon_enemyspawn_01") == 2)
		{
			Script.quest.setQuestHelperState("canyon_enemyspawn_01",1);
		}
	}

	public override void Start()
	{
		base.Start();		
	}

	public override void OnPickItem(string name)
	{
		if (name == "special_silkbolts")
		{
			// Checked before the quest is set to 4, so the barks depend on the earlier state.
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
			Game.player.StopMovement(false);
			ScriptShadows.disable_controls();
			Game.DoCoroutine(this.spawnScorpions(1.0f));
		}
	}
	
	/// <summary>
	/// Each scorpion is summoned with makeHostile false and stays passive while the camera shows
	/// it. Both turn hostile together 0.3 s after the camera returns to the player, then chase and
	/// attack.
	/// </summary>
	private IEnumerator spawnScorpions(float delay)
	{
		yield return new WaitForSeconds(delay);
		Game.player.StopMovement(false);
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		
		yield return new WaitForSeconds(1.0f);
		
		Script.actor.setIgnoreOcclusion("scorpion_trap_1",true);
		Script.actor.setIgnoreOcclusion("scorpion_trap_2",true);
		Script.camera.cameraTransition("summon_scorpion_position_1",1f,2f,1f,0f,true,false,true,IsometricCamera.TransitionMode.Default,IsometricCamera.TransitionFlags.HandyCamEffect); 
		yield return new WaitForSeconds(1.0f);
		
		Script.actor.summon("scorpion_trap_1",AIController.SummonAnimation.Animation1);
		Script.actor.makeHostile("scorpion_trap_1",false);
		
		yield return new WaitForSeconds(2.0f);
		
		ScriptShadows.follow_actor("summon_scorpion_camera_2");
		
		yield return new WaitForSeconds(1.0f);
		
		Script.actor.summon("scorpion_trap_2",AIController.SummonAnimation.Animation1);
		Script.actor.makeHostile("scorpion_trap_2",false);
		
		yield return new WaitForSeconds(1.0f);
		
		// cameraFollowPlayer and then cameraReset hand the view back from the summon shots before
		// the fight starts.
		Script.camera.cameraFollowPlayer();
		Script.camera.cameraReset();
		
		yield return new WaitForSeconds(0.3f);
		
		Script.actor.makeHostile("scorpion_trap_1",true);
		Script.actor.makeHostile("scorpion_trap_2",true);
		Script.actor.setChaseRadius("scorpion_trap_1",100,100);
		Script.actor.attackPlayer("scorpion_trap_1");
		Script.actor.setChaseRadius("scorpion_trap_2",100,100);
		Script.actor.attackPlayer("scorpion_trap_2");
		
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.enable_controls();
	}
}
