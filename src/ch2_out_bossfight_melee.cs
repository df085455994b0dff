/*
 * When this actor dies and boss_archer is already dead, this opens the entry gate, removes its
 * navmesh obstacle, resets the camera, spawns the end effect, switches the music and enables a
 * nomad warrior. A cutscene then walks the warrior in, opens the leave gate after 1.5 seconds and
 * sends him at the player 2 seconds later.
 */
using UnityEngine;
using System.Collections;

public class ch2_out_bossfight_melee : ActorScript
{		
	public override void OnHit(float damage) 
	{
	}
	
	public override void OnDeath()
	{			
		// The ending runs only once the archer is dead as well. The shooter script makes the
		// matching check on boss_melee after its own death.
		if(Script.actor.isActorDead("boss_archer"))
		{			
			Script.cutscene.playObjectAnimations("enter_gate_animator", "open");			
			Script.actor.setNavMeshObstacleEnabled("ch2_out_bf_enter_obstacle", false);			
			Script.actor.enableActor(true, "nomad_warrior_after_bf_cs_1");
			StartCoroutine(AfterBfCs());
			Script.camera.cameraReset(null);			
            Script.fx.spawnFX("fx_spawner_bf_end", "bossfight_player_enter", false);
			MusicPlayer.Play("common");			
		}		
    }	
	
	private IEnumerator AfterBfCs()
	{
		Script.camera.cameraTransition("nomad_warrior_after_bf_cs_1", 1.0f, 3.5f, 1.0f, 4.0f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		Script.actor.moveTo("nomad_warrior_after_bf_cs_1", "bossfight_player_enter", null);
		yield return new WaitForSeconds(1.5f);
		Script.cutscene.playObjectAnimations("leave_gate_animator", "open");
		Script.actor.setNavMeshObstacleEnabled("ch2_out_bf_leave_obstacle", false);
		yield return new WaitForSeconds(2.0f);
		Script.actor.attackPlayer("nomad_warrior_after_bf_cs_1");
	}
	
	public override void OnInteract()
	{		
    }		
}
