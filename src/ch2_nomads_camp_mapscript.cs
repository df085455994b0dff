/*
 * Sets up the camp map on every start. It sets "travel_check", removes the arena obstacle and
 * spawns the gate barrier effect. It then shows or hides actors and makes gates interactable based
 * on quest and helper states. When "ch2arashadgate" is 2, Autosave runs a second later and raises
 * it to 3, so later starts skip the autosave.
 */
using UnityEngine;

public class ch2_nomads_camp_mapscript : MapScript {
	public FollowingProjectile soulEatProjectile;

	public override void Start() {
		base.Start();
		
		Script.quest.setQuestHelperState("travel_check", 1);
		
		ScriptShadows.remove_obstacle("arena_kolizia");
		Script.fx.spawnFX("fx_gate_magic_barrier_spawner", "gate_magic_barrier_helper", "gate_magic_barrier", false);
		
		if(Script.quest.getQuestHelperState("ch2arashadgate") == 2 && Script.quest.getQuestHelperState("ch2arashadgate") != 3) {
			Script.CallWithDelay(1.0f, Autosave);
		}
		
		// The four nomad NPCs appear once the gate helper is at least 2 unless "ht_zaardead" is 2;
		// nomad_npc01 to 03 are teleported to the bodyguard helpers.
		if(Script.quest.getQuestHelperState("ch2arashadgate") >= 2 && Script.quest.getQuestHelperState("ht_zaardead") != 2) {
			Script.actor.enableActor(true, "nomad_npc01");
			Script.actor.enableActor(true, "nomad_npc02");
			Script.actor.enableActor(true, "nomad_npc03");
			Script.actor.enableActor(true, "nomad_npc04");
			ScriptShadows.teleport_to("nomad_npc01", "ch1_nc_arenabox_bodyguard01");
			ScriptShadows.teleport_to("nomad_npc02", "ch1_nc_arenabox_bodyguard02");
			ScriptShadows.teleport_to("nomad_npc03", "ch1_nc_arenabox_bodyguard03");
		}
		else {
			Script.actor.enableActor(false, "nomad_npc01");
			Script.actor.enableActor(false, "nomad_npc02");
			Script.actor.enableActor(false, "nomad_npc03");
			Script.actor.enableActor(false, "nomad_npc04");
		}
		
		// Hides this actor whenever "ht_zaardead" is 2, on every map start.
		if(Script.quest.getQuestHelperState("ht_zaardead") == 2) {
			Script.actor.enableActor(false, "ch1_h_krenze_real");
		}
		
		// Turns back on the arena obstacle removed at the top of Start, once main2_6 is 3.
		if(Script.quest.getQuestState("main2_6") == 3) {
			Script.obj.makeInteractable("ch2_nc_arena_gate", true);
			Script.actor.setNavMeshObstacleEnabled("arena_kolizia", true);
		}
		
		if(Script.quest.getQuestState("main2_1") == 2) {
			Script.quest.setQuestHelperState("ht_cutscenecage", 1);
			Script.obj.makeInteractable("ch2_nc_bridge_gate", true);
		}
	}
	
	public static void Autosave() {
		// Setting "ch2emptythole" to 2 enables the startboxthole trigger and the thole branch of
		// the elite EndFight methods.
		Script.quest.setQuestHelperState("ch2emptythole", 2);
		Script.quest.setQuestHelperState("ch2arashadgate", 3);
		ScriptShadows.autosave(true);
	}
}
