/*
 * Closes the cage from the bridge gate when the player interacts while ht_cutscenecage is 1 and
 * checkPlayerAvailability accepts Evia, Kalig and Jasker. The Cutscene coroutine autosaves and
 * waits for the save to finish. It then blocks further interaction, plays the cage close
 * animations, sets ht_cutscenecage to 2, and brings in zaar_npc and three nomads as non-hostile
 * actors that walk to helpers. After 5 seconds of waits in total, controls return, the bridge
 * obstacle is turned off and the cage dialogue begins.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class ch2_nc_bridge_gate : ObjectScript
{
    public override void OnInteract()
    {
        if (Script.quest.getQuestHelperState("ht_cutscenecage")==1)
        {
            // Interacting does nothing unless the state is 1 and these three characters pass the
            // availability check.
            List<Utils.PlayableCharacters> require_characters = new List<Utils.PlayableCharacters>() { Utils.PlayableCharacters.Evia, Utils.PlayableCharacters.Kalig, Utils.PlayableCharacters.Jasker };
            
            if (ScriptShadows.checkPlayerAvailability(true,require_characters))
            {
                Game.DoCoroutine(Cutscene());
            }
        }        
    }    
    
    public override void OnHit(float damage)
    {
    }
    
    public override void OnDeath()
    {
    }
    
    public IEnumerator Cutscene()
    {
        Script.autosave();
        ScriptShadows.disable_controls();
        GuiMain.Instance.disableMenuOpening = true;
        // Polls once per frame, so every change below begins only after the autosave has finished.
        while (!VikingSerialization.IsSavingDone())
        {
            yield return new WaitForEndOfFrame();
        }
        // Interaction is turned off at once, so the gate cannot start a second cutscene.
        Script.obj.makeInteractable("ch2_nc_bridge_gate",false);
        yield return new WaitForSeconds(0.5f);
   
        //logika zavretia brany
		Script.playHelperAnimation("th_cage_01_left","close");
		Script.playHelperAnimation("th_cage_01_right","close");
        Script.fx.spawnFX("sfx_metal_door_zaar_trap","ch2_nc_cage_helper");
        // With the state at 2, OnInteract also fails its first check from now on.
        Script.quest.setQuestHelperState("ht_cutscenecage",2);
        
        yield return new WaitForSeconds(0.5f);
        
        ScriptShadows.switch_to_main_char();
        
        yield return new WaitForSeconds(0.5f);
        Script.actor.enableActor(true, "nomad_npc01");
        Script.actor.enableActor(true, "nomad_npc02");
        Script.actor.enableActor(true, "nomad_npc03");
        Script.actor.enableActor(true, "zaar_npc");
        Script.actor.setIgnoreOcclusion("zaar_npc",true);
        // Only the nomads are teleported to spawners; zaar_npc walks from where it was enabled.
        Script.actor.actorTeleport("nomad_npc01","ch1_nc_cage_nomadspawner_01");
		Script.actor.actorTeleport("nomad_npc02","ch1_nc_cage_nomadspawner_02");
		Script.actor.actorTeleport("nomad_npc03","ch1_nc_cage_nomadspawner_bot");

		//nastavenie neutrality
		Script.actor.makeHostile("zaar_npc",false);
		Script.actor.makeHostile("nomad_npc01",false);
		Script.actor.makeHostile("nomad_npc02",false);
		Script.actor.makeHostile("nomad_npc03",false);
		
		yield return new WaitForSeconds(0.5f);
        
        ScriptShadows.move_to("zaar_npc", "ch1_nc_cage_zaarhelper");
        ScriptShadows.move_to("nomad_npc01", "ch1_nc_cage_nomadhelper01");
        ScriptShadows.move_to("nomad_npc02", "ch1_nc_cage_nomadhelper02");
        ScriptShadows.move_to("nomad_npc03", "ch1_nc_cage_nomadhelper03");

		yield return new WaitForSeconds(3.0f);
        
        // Controls come back before the obstacle is removed and the dialogue starts.
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        GuiMain.Instance.disableMenuOpening = false;

        //vypnutie obstaclu
        Script.actor.setNavMeshObstacleEnabled("bridge_gate_obstacle", false);
        
		ScriptShadows.start_dialogue("dialogue_zaar_cage", true);
	}
}
