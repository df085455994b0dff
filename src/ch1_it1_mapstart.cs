/*
 * Entering the map shows the location name, records a travel check, and plays a new-location or
 * repeat bark. Until the guardian boss helper reaches 2, the tomb and travel point stay locked and
 * a timed coroutine stages the fight. The coroutine moves the camera to the lich, spawns the
 * summon effect, starts boss music, casts the resurrection, then raises a barrier. The barrier
 * effect is kept in a static field so the lich's death script can fade it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ch1_it1_mapstart : MapScript
{
    public static FX barrierFx = null;
    
    public override void Start ()
    {
        base.Start();
        OnEnter();
        OnPostEnter();
    }

    public void OnEnter()
    {
        ScriptShadows.map_entering("#2522");
        Script.quest.setQuestHelperState("travel_check", 1);
    }
    
    public void OnPostEnter()
    {
        // At helper state 1 the new-location bark plays and the state moves to 2, so every later
        // entry gets the repeat bark.
        if(Script.quest.getQuestHelperState("new_location_impt1") == 1)
        {   
            Script.quest.setQuestHelperState("new_location_impt1", 2);

            ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_NEW);
        }
        else
            ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_AGAIN);

        if(Script.quest.getQuestHelperState("it_guardianbossdead") != 2) 
             ScriptShadows.disable_interaction("it_hrobka");
    
        if(Script.quest.getQuestHelperState("it_guardianbossdead") != 2)   
        {   
	        Script.obj.makeInteractable("it_travelpoint_burial", false);
	        Script.actor.makeHostile("guard_lich_boss", false);
	        

	        // Timeline from the start of the coroutine: camera and summon effect at 2 s, music and
	        // the cast at 3 s, barrier and hostility at 6 s.
	        StartCoroutine(BlockAreaCS());
        }
    }
    
    private IEnumerator BlockAreaCS()
    {
        yield return new WaitForSeconds(2);
        
        Script.camera.cameraTransition("guard_lich_boss", 1f, 2f, 1f, 4f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);

		Script.fx.spawnFXOnActor("fx_lich_summon_spawner", "guard_lich_boss", "fx_lich_summon"); 

        yield return new WaitForSeconds(1);
        
        MusicPlayer.Play("bossfight_tomb");
        // cast ressurection
        Script.actor.cast("guard_lich_boss", "guard_lich_resurrect_puppets");
        
        yield return new WaitForSeconds(3);
        
        Script.camera.cameraTransition("fx_barrier_helper", 1f, 2f, 1f, 4f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        
        barrierFx = Script.fx.spawnFX("fx_barrier_spawner", "fx_barrier_helper");
        Script.fx.spawnFX("fx_barrier_lock_spawner", "fx_barrier_helper");
        Script.actor.makeHostile("guard_lich_boss", true);
    }
}
