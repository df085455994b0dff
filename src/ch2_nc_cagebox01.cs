/*
 * Starts the cage cutscene when the player walks in while ht_cutscenecage is 1. Cutscene moves the
 * player to the cage helper and, after 1.5 seconds, plays two cage animations, sets the state to 2
 * and switches to the main character. It then enables zaar_npc and three nomads, teleports the
 * nomads, makes all four non-hostile and walks them to helpers. After 3 more seconds, controls and
 * menus return and the cage dialogue starts. Cutscene01_Start and Cutscene01 do the final walk,
 * wait and dialogue as static methods chained through CallWithDelay.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class ch2_nc_cagebox01 : Trigger
{

    public void OnTriggerEnter(Collider col)
    {
    	if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ht_cutscenecage")==1)
    	{
		    // Controls and cutscene skip stay off until the coroutine finishes its last wait.
		    ScriptShadows.disable_controls();
            ScriptShadows.disable_cutscene_skip();
			Game.DoCoroutine(Cutscene());
	    }
		
	}
    
	public IEnumerator Cutscene()
	{
        GuiMain.Instance.disableMenuOpening = true;

        //1 move player to new position
        Script.actor.movePlayerTo("ch2_nc_cage_helper",null,false,true);
        // The 1.5-second wait separates the player's move from the cage animations.
        yield return new WaitForSeconds(1.5f);

        //logika zavretia brany
		Script.playHelperAnimation("th_cage_01","open");
		Script.playHelperAnimation("th_cage_02","open");
        Script.fx.spawnFX("sfx_metal_door_zaar_trap","ch2_nc_cage_helper");
        // From here the state is 2, so entering the trigger no longer starts the cutscene.
        Script.quest.setQuestHelperState("ht_cutscenecage",2);
        
        yield return new WaitForSeconds(0.5f);
        
        ScriptShadows.switch_to_main_char();
        
        yield return new WaitForSeconds(0.5f);
        Script.actor.enableActor(true, "nomad_npc01");
        Script.actor.enableActor(true, "nomad_npc02");
        Script.actor.enableActor(true, "nomad_npc03");
        Script.actor.enableActor(true, "zaar_npc");
        Script.actor.setIgnoreOcclusion("zaar_npc",true);
        // Only the nomads are teleported; zaar_npc walks from where it was enabled.
        Script.actor.actorTeleport("nomad_npc01","ch1_nc_cage_nomadspawner_01");
		Script.actor.actorTeleport("nomad_npc02","ch1_nc_cage_nomadspawner_02");
		Script.actor.actorTeleport("nomad_npc03","ch1_nc_cage_nomadspawner_bot");

		//nastavenie neutrality
		Script.actor.makeHostile("zaar_npc",false);
		Script.actor.makeHostile("nomad_npc01",false);
		Script.actor.makeHostile("nomad_npc02",false);
		Script.actor.makeHostile("nomad_npc03",false);
		
		yield return new WaitForSeconds(0.5f);
        
        // These four moves are the same ones that Cutscene01_Start issues.
        ScriptShadows.move_to("zaar_npc", "ch1_nc_cage_zaarhelper");
        ScriptShadows.move_to("nomad_npc01", "ch1_nc_cage_nomadhelper01");
        ScriptShadows.move_to("nomad_npc02", "ch1_nc_cage_nomadhelper02");
        ScriptShadows.move_to("nomad_npc03", "ch1_nc_cage_nomadhelper03");

		yield return new WaitForSeconds(3.0f);
        
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        GuiMain.Instance.disableMenuOpening = false;

		ScriptShadows.start_dialogue("dialogue_zaar_cage", true);
	}
	
	
	/// <summary>
	/// Issues the walking step, then runs Cutscene01 3 seconds later through CallWithDelay,
	/// matching the 3-second wait in Cutscene.
	/// </summary>
	public static void Cutscene01_Start()
		{
        ScriptShadows.move_to("zaar_npc", "ch1_nc_cage_zaarhelper");
		ScriptShadows.move_to("nomad_npc01", "ch1_nc_cage_nomadhelper01");
		ScriptShadows.move_to("nomad_npc02", "ch1_nc_cage_nomadhelper02");
		ScriptShadows.move_to("nomad_npc03", "ch1_nc_cage_nomadhelper03");
		Script.CallWithDelay(3.0f, Cutscene01);
	}
	
	
	/// <summary>
	/// Unlike the coroutine, this method does not set disableMenuOpening back to false.
	/// </summary>
	public static void Cutscene01()
	{
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
		ScriptShadows.start_dialogue("dialogue_zaar_cage", true);
	}
}
