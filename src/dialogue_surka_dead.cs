/// <summary>
/// Runs the scene after Surka is killed: the camp gate reopens, four renegades walk out, and a
/// conversation follows. Whether falon_meta is learned picks between a longer Darius branch and a
/// shorter Falon branch. Start issues the moves, and after a 0.1 second delay Start02 fixes the
/// renegades' start positions and opens the dialogue. Each later step names its successor by a
/// string matching a method here. End undoes the fight setup made by dialogue_surka.End, turns
/// renegades hostile, moves quest side5_104 to 4 and re-enables saving.
/// </summary>
public class dialogue_surka_dead {
	public static void Start() {
        // The obstacle and gate are opened so the renegades can walk out of the camp; End restores
        // both.
        Script.actor.setNavMeshObstacleEnabled("surka_camp_obstacle", false);
        Script.playHelperAnimation("surka_camp_gate", "open");

		Script.actor.enableActor(true, "ch5_renegade_sura_camp_01");
        Script.actor.enableActor(true, "ch5_renegade_sura_camp_02");
        Script.actor.enableActor(true, "ch5_renegade_sura_camp_03");
		Script.actor.enableActor(true, "ch5_renegade_sura_camp_04");
		// Each of the four ignores occlusion and moves to its own numbered helper, so actor 01
		// goes to helper 01, and so on.
		Script.actor.setIgnoreOcclusion("ch5_renegade_sura_camp_01", true);
		Script.actor.setIgnoreOcclusion("ch5_renegade_sura_camp_02", true);
		Script.actor.setIgnoreOcclusion("ch5_renegade_sura_camp_03", true);
		Script.actor.setIgnoreOcclusion("ch5_renegade_sura_camp_04", true);
		Script.actor.moveTo("ch5_renegade_sura_camp_01", "ch5_sura_move_helper_01");
        Script.actor.moveTo("ch5_renegade_sura_camp_02", "ch5_sura_move_helper_02");
        Script.actor.moveTo("ch5_renegade_sura_camp_03", "ch5_sura_move_helper_03");
		Script.actor.moveTo("ch5_renegade_sura_camp_04", "ch5_sura_move_helper_04");
		// 0.1 seconds after the moves are issued, Start02 records the same helpers as start
		// positions, so actors and helpers must stay paired in both places.
		Script.CallWithDelay(0.1f, Start02);
	}
	
	public static void Start02() {        
        Script.actor.setStartPosition("ch5_renegade_sura_camp_01", "ch5_sura_move_helper_01");
        Script.actor.setStartPosition("ch5_renegade_sura_camp_02", "ch5_sura_move_helper_02");
        Script.actor.setStartPosition("ch5_renegade_sura_camp_03", "ch5_sura_move_helper_03");
		Script.actor.setStartPosition("ch5_renegade_sura_camp_04", "ch5_sura_move_helper_04");
		
        ScriptShadows.follow_player();
        // With falon_meta learned, the path runs Falon01 to Falon03; otherwise it runs Darius01 to
        // Darius05. Both paths finish in End.
        if (ScriptShadows.is_learned_player("falon_meta")) {
            ScriptShadows.dialogue_init("#100058", "#21818");
            ScriptShadows.dialogue_add_question("#111", "Falon01");
        }
        else {
            ScriptShadows.dialogue_init("#100057", "#21816");
            ScriptShadows.dialogue_add_question("#111", "Darius01");
        }
    }
	
	public static void Darius01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#21819");
        ScriptShadows.dialogue_add_question("#111", "Darius02");
    }
	
	public static void Darius02() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#21820");
        ScriptShadows.dialogue_add_question("#111", "Darius03");
    }
	
	public static void Darius03() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100057", "#21821");
        ScriptShadows.dialogue_add_question("#111", "Darius04");
    }
	
	public static void Darius04() {
        // Darius04 and Falon02 are the steps whose camera follows the after-death camera actor
        // instead of the player.
        ScriptShadows.follow_actor("ch5_surka_after_dead_camera");
        ScriptShadows.dialogue_init("#100104", "#21822");
        ScriptShadows.dialogue_add_question("#111", "Darius05");
    }
	
	public static void Darius05() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100057", "#21823");
        ScriptShadows.dialogue_add_question("#111", "End");
    }
	
	public static void Falon01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100058", "#21824");
        ScriptShadows.dialogue_add_question("#111", "Falon02");
    }
	
	public static void Falon02() {
        ScriptShadows.follow_actor("ch5_surka_after_dead_camera");
        ScriptShadows.dialogue_init("#100104", "#21825");
        ScriptShadows.dialogue_add_question("#111", "Falon03");
    }
	
	public static void Falon03() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100058", "#21826");
        ScriptShadows.dialogue_add_question("#111", "End");
    }

    public static void End() {
        Script.actor.setNavMeshObstacleEnabled("surka_camp_obstacle", true);
        Script.playHelperAnimation("surka_camp_gate", "close");
		
        // These reverse what dialogue_surka.End set up for the boss fight: the barrier goes off
        // with the out sound, and the upper obstacles are disabled.
        Script.fx.enableFX(false, "fx_barrier_magic_sura_fight");
        Script.fx.spawnFX("sfx_magicbarrier_out_spawner", "fx_barrier_magic_sura_fight_helper");
        Script.actor.setNavMeshObstacleEnabled("upper_fight_obstacles", false);
		
        // Actors 01 to 04 were already enabled in Start; they are enabled again here before being
        // made hostile and sent to attack.
        Script.actor.enableActor(true, "ch5_renegade_sura_camp_01");
        Script.actor.enableActor(true, "ch5_renegade_sura_camp_02");
        Script.actor.enableActor(true, "ch5_renegade_sura_camp_03");
		Script.actor.enableActor(true, "ch5_renegade_sura_camp_04");
		
        Script.actor.makeHostile("ch5_renegade_sura_camp_01", true);
        Script.actor.makeHostile("ch5_renegade_sura_camp_02", true);
        Script.actor.makeHostile("ch5_renegade_sura_camp_03", true);
		Script.actor.makeHostile("ch5_renegade_sura_camp_04", true);
		
        Script.actor.attackPlayer("ch5_renegade_sura_camp_01");
        Script.actor.attackPlayer("ch5_renegade_sura_camp_02");
        Script.actor.attackPlayer("ch5_renegade_sura_camp_03");
		Script.actor.attackPlayer("ch5_renegade_sura_camp_04");
		
        // The quest moves to state 4 here, after dialogue_surka.End set it to 3.
        Script.quest.setQuestState("side5_104", 4);
        Script.dialogue.endDialogue(true);
		// Actors 05 to 09 are enabled and made hostile here, but unlike 01 to 04 they receive no
		// attackPlayer call.
		Script.actor.enableActor(true, "ch5_renegade_sura_camp_05");
		Script.actor.enableActor(true, "ch5_renegade_sura_camp_06");
		Script.actor.enableActor(true, "ch5_renegade_sura_camp_07");
		Script.actor.enableActor(true, "ch5_renegade_sura_camp_08");
		Script.actor.enableActor(true, "ch5_renegade_sura_camp_09");
		
		Script.actor.makeHostile("ch5_renegade_sura_camp_05", true);
        Script.actor.makeHostile("ch5_renegade_sura_camp_06", true);
        Script.actor.makeHostile("ch5_renegade_sura_camp_07", true);
		Script.actor.makeHostile("ch5_renegade_sura_camp_08", true);
		Script.actor.makeHostile("ch5_renegade_sura_camp_09", true);
		// Saving comes back on here, ending the stretch that began when dialogue_surka disabled
		// it.
		ScriptShadows.enable_save();
    }
}
