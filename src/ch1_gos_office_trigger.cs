/*
 * Runs the officer cutscene once. On player entry with helper state 1, the state becomes 2, the
 * player halts, and controls, cutscene skipping and saving are locked. The player also leaves the
 * dream world, and then PlayCameraTransition runs. The coroutine enables the officer, sends it
 * hostile toward a helper, closes the officer chamber door and its obstacle, plays the sounds and
 * turns both guards hostile. It then returns camera, skip and controls, but saving stays disabled.
 */
using UnityEngine;
using System.Collections;

public class ch1_gos_office_trigger : Trigger
{
	public void OnTriggerEnter(Collider col)
    {
		if(IsPlayerTag (col) && Script.quest.getQuestHelperState("ti_officer_cutscene_played") == 1)
        {
	        // Set before anything else, so a second entry during the cutscene reads 2 and does
	        // nothing.
	        Script.quest.setQuestHelperState("ti_officer_cutscene_played",2);
	        
	        Game.player.StopMovement(false);
	        
	        ScriptShadows.disable_controls();
	        ScriptShadows.disable_cutscene_skip();
	        
	        ScriptShadows.disable_save();
	        
	        if(ScriptShadows.is_dreamworld())
	        {
	        	ScriptShadows.switch_to_main_char();
	        }
	        
	        // The 0.5 is the coroutine's own first wait. Its waits add up to 0.5 + 0.4 + 0.3 + 0.7
	        // + 1.0 = 2.9 seconds before controls return.
	        Script.CallCourutineWithDelay(PlayCameraTransition(0.5f));
		}
    }
    
    public System.Collections.IEnumerator PlayCameraTransition(float delay)
    {
        yield return new WaitForSeconds(delay);
        
        ScriptShadows.enable_actor("nemek_officer");
        
        // Both the officer and Nemek turn toward the player before the officer starts moving.
        Script.actor.actorLookatPlayer("nemek_officer");
        Script.actor.actorLookatPlayer("ch1_gos_nemek");
        
        yield return new WaitForSeconds(0.4f);
        
        Script.actor.setChaseRadius("nemek_officer",100.0f,100.0f);
        Script.actor.makeHostile("nemek_officer",true);
        
        Script.actor.moveActorTo(Script.actor.getActor("nemek_officer"), Script.getHelper("nemek_officer_helper").transform.position,null,true );
        
        yield return new WaitForSeconds(0.3f);
        
        ScriptShadows.follow_actor("nemek_chamber_door");
        
        Script.playHelperAnimation("officer_chamber_door_left","close");
        Script.playHelperAnimation("officer_chamber_door_right","close");
        
        Script.fx.spawnFX("sfx_metal_door_open_1sec","sfx_metal_door_open_1sec",false);
        
        // This obstacle stays enabled until ch1_gos_officer.OnDeath clears it when the officer
        // dies.
        Script.actor.setNavMeshObstacleEnabled("officer_chamber_kolizia",true);
        
        yield return new WaitForSeconds(0.7f);
        
        Script.fx.spawnFX("sfx_nemek_officer_appear","sfx_nemek_officer_appear",false);
        
        yield return new WaitForSeconds(1.0f);

        Script.actor.makeHostile("nemek_officer_guard_1",true);
        Script.actor.makeHostile("nemek_officer_guard_2",true);
        
        Script.camera.cameraFollowPlayer();
        Script.camera.cameraReset(null);

        ScriptShadows.enable_cutscene_skip();
        ScriptShadows.enable_controls();
    }
}
