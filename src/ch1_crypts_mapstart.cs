/*
 * Sets up the crypts map on entry by reading saved quest and helper states and matching the scene
 * to them. Start runs OnEnter and then OnPostEnter, right after base setup. The first pass handles
 * the bone gate, the torch particles, the first gate obstacle and the traps. The second handles
 * the bone gate collision, web barriers, guard hostility, the poison trap, a corpse, spawn helper
 * resets and the location bark. Picking up the owl amulet advances the ghost brother quest.
 */
using UnityEngine;

public class ch1_crypts_mapstart : MapScript
{
	public override void Start()
	{
		base.Start();

		OnEnter();
		OnPostEnter();
	}

	public void OnEnter()
	{
		// Set to 1 on every entry, whatever its earlier value.
		Script.quest.setQuestHelperState("travel_check", 1);

		// main2_5 at 1 locks the bone gate and at 2 unlocks it. Other values leave it untouched
		// here, and OnPostEnter sets its interaction again afterwards.
		if(Script.quest.getQuestState("main2_5") == 1) {
			Script.obj.makeInteractable("ch1_c_bonegate", false);
		}
		else if(Script.quest.getQuestState("main2_5") == 2) {
			Script.obj.makeInteractable("ch1_c_bonegate", true);
		}

		Script.actor.fadeOut("guard_lich_first", 2);
		Script.actor.fadeOut("guard_lich_second", 2);

		ScriptShadows.map_entering("#2508");

		ScriptShadows.disable_interaction("dd_wall01");
		ScriptShadows.disable_interaction("dd_wall02");

		ScriptShadows.hide_object("5251 pavucina_d");
		ScriptShadows.hide_object("5252 pavucina_b");

		// Each torch follows one statue's helper state: A lights it at 1, C at 3, E at 1 and F at
		// 2. Any other value stops it.
		if(Script.quest.getQuestHelperState("budhaA") == 1)
		{
			ScriptShadows.start_particle("4894 OUTLAW_Torch_v01");
		}
		else
		{
			ScriptShadows.stop_particle("4894 OUTLAW_Torch_v01");
		}

		if(Script.quest.getQuestHelperState("budhaC") == 3)
		{
			ScriptShadows.start_particle("4870 OUTLAW_Torch_v01");
		}
		else
		{
			ScriptShadows.stop_particle("4870 OUTLAW_Torch_v01");
		}

		if(Script.quest.getQuestHelperState("budhaE") == 1)
		{
			ScriptShadows.start_particle("1683 OUTLAW_Torch_v01");
		}
		else
		{
			ScriptShadows.stop_particle("1683 OUTLAW_Torch_v01");
		}

		if(Script.quest.getQuestHelperState("budhaF") == 2)
		{
			ScriptShadows.start_particle("4871 OUTLAW_Torch_v01");
		}
		else
		{
			ScriptShadows.stop_particle("4871 OUTLAW_Torch_v01");
		}

		// The lever script raises this counter on each pull. At 2 or more the gate has been
		// opened, so its obstacle stays off.
		if(Script.quest.getQuestHelperState("ch1_crypts_first_gate_lever") >= 2)
		{
			Script.actor.setNavMeshObstacleEnabled("first_gate_obstacle", false);
		}
		else
		{
			Script.actor.setNavMeshObstacleEnabled("first_gate_obstacle", true);
		}

		// The poison trap and the demo traps start each visit with their RPG behaviour disabled.
		ScriptShadows.disable_RPG("ch1_crypts_poisontrap");

		ScriptShadows.disable_RPG("dungeon_demo_strela01");
		ScriptShadows.disable_RPG("dungeon_demo_kopije01");
		ScriptShadows.disable_RPG("dungeon_demo_kopije02");
		ScriptShadows.disable_RPG("dungeon_demo_kopije03");
		ScriptShadows.disable_RPG("dungeon_demo_diera01_trap");
	}

	public void OnPostEnter() {

		// Past stage 2 the bone gate is passable, with interaction off and collision removed. At 2
		// or below both are restored.
		if(Script.quest.getQuestState("main2_5") > 2)
		{
			ScriptShadows.disable_interaction("ch1_c_bonegate");
			ScriptShadows.remove_obstacle("ch1_c_bonegate_kolizia");
		}
		else
		{
			ScriptShadows.enable_interaction("ch1_c_bonegate");
			ScriptShadows.create_obstacle("ch1_c_bonegate_kolizia");
		}

		// Web barriers change only while the queen helper is 1. Quest state 5 raises all four and
		// any other state removes them; a helper other than 1 leaves them as they are.
		if(Script.quest.getQuestHelperState("aphoticqueenalive") == 1)
		{
			if(Script.quest.getQuestState("queen_side1_1023") == 5)
			{
				ScriptShadows.create_obstacle("web_barrier01");
				ScriptShadows.create_obstacle("web_barrier02");
				ScriptShadows.create_obstacle("web_barrier03");
				ScriptShadows.create_obstacle("web_barrier04");
			}
			else
			{
				ScriptShadows.remove_obstacle("web_barrier01");
				ScriptShadows.remove_obstacle("web_barrier02");
				ScriptShadows.remove_obstacle("web_barrier03");
				ScriptShadows.remove_obstacle("web_barrier04");
			}
		}

		// These obstacles, guard hostility and the trapdoor collision are set the same way on
		// every entry, whatever the quest state.
		Script.actor.setNavMeshObstacleEnabled("first_lever_barrier_obstacle",false);
		Script.actor.setNavMeshObstacleEnabled("second_lever_barrier_obstacle",false);

		Script.actor.makeHostile("guard_lich_first", false);
		Script.actor.makeHostile("guard_lich_second", false);

		Script.actor.setNavMeshObstacleEnabled("dungeon_demo_trapdoor01_kolizia",false);
		ScriptShadows.play_custom_actor_animation("poison_door","open");

		// Helper state 2 enables the trap and makes the pit interactable; any other value disables
		// both.
		if(Script.quest.getQuestHelperState("ch1_crypts_poisontrap") == 2)
		{
			ScriptShadows.enable_RPG("ch1_crypts_poisontrap");
			Script.obj.makeInteractable("dungeon_demo_paka",true);
		}
		else
		{
			ScriptShadows.disable_RPG("ch1_crypts_poisontrap");
			Script.obj.makeInteractable("dungeon_demo_paka",false);
		}

		// Quest state 1 takes priority over the body's own helper. Otherwise the body is
		// interactable only when its helper is 1.
		if(Script.quest.getQuestState("quest_ghostbrother") == 1) 
		{
			ScriptShadows.disable_interaction("dd_deadbody03");
		}
		else if(Script.quest.getQuestHelperState("dd_deadbody03") == 1) {
			ScriptShadows.enable_interaction("dd_deadbody03");
		}
		else {
			ScriptShadows.disable_interaction("dd_deadbody03");
		}

		// Each of the eleven spawn helpers found at 2 is put back to 1; values other than 2 and 4
		// are kept.
		if(Script.quest.getQuestHelperState("crypts_enemyspawn_01") == 2) {
			Script.quest.setQuestHelperState("crypts_enemyspawn_01", 1);
		}

		if(Script.quest.getQuestHelperState("crypts_enemyspawn_02") == 2) {
			Script.quest.setQuestHelperState("crypts_enemyspawn_02", 1);
		}

		if(Script.quest.getQuestHelperState("crypts_enemyspawn_03") == 2) {
			Script.quest.setQuestHelperState("crypts_enemyspawn_03", 1);
		}

		if(Script.quest.getQuestHelperState("crypts_enemyspawn_04") == 2) {
			Script.quest.setQuestHelperState("crypts_enemyspawn_04", 1);
		}

		if(Script.quest.getQuestHelperState("crypts_enemyspawn_05") == 2) {
			Script.quest.setQuestHelperState("crypts_enemyspawn_05", 1);
		}

		if(Script.quest.getQuestHelperState("crypts_enemyspawn_06") == 2) {
			Script.quest.setQuestHelperState("crypts_enemyspawn_06", 1);
		}

		if(Script.quest.getQuestHelperState("crypts_enemyspawn_07") == 2) {
			Script.quest.setQuestHelperState("crypts_enemyspawn_07", 1);
		}

		if(Script.quest.getQuestHelperState("crypts_enemyspawn_08") == 2) {
			Script.quest.setQuestHelperState("crypts_enemyspawn_08", 1);
		}

		if(Script.quest.getQuestHelperState("crypts_enemyspawn_09") == 2) {
			Script.quest.setQuestHelperState("crypts_enemyspawn_09", 1);
		}

		if(Script.quest.getQuestHelperState("crypts_enemyspawn_10") == 2) {
			Script.quest.setQuestHelperState("crypts_enemyspawn_10", 1);
		}

		if(Script.quest.getQuestHelperState("crypts_enemyspawn_11") == 2) {
			Script.quest.setQuestHelperState("crypts_enemyspawn_11", 1);
		}

		// A second pass over the same helpers returns 4 to 1 as well, so after both passes none of
		// them is left at 2 or 4.
		if(Script.quest.getQuestHelperState("crypts_enemyspawn_01") == 4) {
			Script.quest.setQuestHelperState("crypts_enemyspawn_01", 1);
		}

		if(Script.quest.getQuestHelperState("crypts_enemyspawn_02") == 4) {
			Script.quest.setQuestHelperState("crypts_enemyspawn_02", 1);
		}

		if(Script.quest.getQuestHelperState("crypts_enemyspawn_03") == 4) {
			Script.quest.setQuestHelperState("crypts_enemyspawn_03", 1);
		}

		if(Script.quest.getQuestHelperState("crypts_enemyspawn_04") == 4) {
			Script.quest.setQuestHelperState("crypts_enemyspawn_04", 1);
		}

		if(Script.quest.getQuestHelperState("crypts_enemyspawn_05") == 4) {
			Script.quest.setQuestHelperState("crypts_enemyspawn_05", 1);
		}

		if(Script.quest.getQuestHelperState("crypts_enemyspawn_06") == 4) {
			Script.quest.setQuestHelperState("crypts_enemyspawn_06", 1);
		}

		if(Script.quest.getQuestHelperState("crypts_enemyspawn_07") == 4) {
			Script.quest.setQuestHelperState("crypts_enemyspawn_07", 1);
		}

		if(Script.quest.getQuestHelperState("crypts_enemyspawn_08") == 4) {
			Script.quest.setQuestHelperState("crypts_enemyspawn_08", 1);
		}

		if(Script.quest.getQuestHelperState("crypts_enemyspawn_09") == 4) {
			Script.quest.setQuestHelperState("crypts_enemyspawn_09", 1);
		}

		if(Script.quest.getQuestHelperState("crypts_enemyspawn_10") == 4) {
			Script.quest.setQuestHelperState("crypts_enemyspawn_10", 1);
		}

		if(Script.quest.getQuestHelperState("crypts_enemyspawn_11") == 4) {
			Script.quest.setQuestHelperState("crypts_enemyspawn_11", 1);
		}

		// First visit: 1 becomes 2 and the new-location bark plays once. Any other value plays the
		// return bark.
		if(Script.quest.getQuestHelperState("new_location_crypts") == 1) {
			Script.quest.setQuestHelperState("new_location_crypts", 2);
			ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_NEW);
		}
		else {
			ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_AGAIN);
		}
		ScriptShadows.disable_RPG("ch1_crypts_poisontrap");
	}
	
	/// <summary>
	/// Base handling runs first. Picking up the owl amulet then sets the ghost brother quest to 3,
	/// and OnPostEnter treats only value 1 specially.
	/// </summary>
	public override void OnPickItem(string name) {
		base.OnPickItem(name);
		if(name == "special_owlamulet") {
			Script.quest.setQuestState("quest_ghostbrother", 3);
		}
	}


}
