/// <summary>
/// Plays the meeting with Surka before a boss fight. Saving, controls and cutscene skip are
/// switched off, Surka walks out through the camp gate, the player barks, and a short exchange
/// follows whose lines depend on whether falon_meta is learned. Each step names its successor by a
/// string that matches a method in this class, so renaming a method means changing that string as
/// well. End closes the gate, raises the barrier, turns Surka hostile and attacking, and gives
/// control back with boss music.
/// </summary>
public class dialogue_surka {
    public static void Start() {
        ScriptShadows.disable_save();
        Game.player.StopMovement(false);
        ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		
		// The obstacle is disabled so Surka can walk out through the gate area; End enables it
		// again when the gate closes.
		Script.actor.setNavMeshObstacleEnabled("surka_camp_obstacle", false);
        ScriptShadows.follow_actor("ch5_surka_dialog_camera");
        // The walk-in runs as a coroutine because it waits between steps. A delay of 0 makes the
        // gate open straight away.
        Game.DoCoroutine(surkaComingToPlayer(0.0f));
    }
	
	private static System.Collections.IEnumerator surkaComingToPlayer(float delay) {
		yield return new UnityEngine.WaitForSeconds(delay);
        Script.playHelperAnimation("surka_camp_gate", "open");

		Script.actor.enableActor(true, "ch5_surka");
		Script.actor.moveTo("ch5_surka", "ch5_surka_move_helper");
		yield return new UnityEngine.WaitForSeconds(0.5f);
        // Half a second after the move starts, the same helper Surka walks to is also set as her
        // start position.
        Script.actor.setStartPosition("ch5_surka", "ch5_surka_move_helper");
		yield return new UnityEngine.WaitForSeconds(2.0f);
		// barkDelay takes the value returned by showBark, so Start02 begins when that delay ends.
		// For example, a return of 2.0 would open the dialogue 2 seconds later.
		float barkDelay = 0.0f;
		if (ScriptShadows.is_learned_player("falon_meta")) {
			barkDelay += Script.showBark(Game.player, 21804, 2.0f);
		}
		else {
			barkDelay += Script.showBark(Game.player, 21803, 2.0f);
		}
		Script.CallWithDelay(barkDelay, Start02);
	}
	
	public static void Start02() {
        // This tests the same flag as the bark, so the bark and the dialogue branch match.
        if (ScriptShadows.is_learned_player("falon_meta")) {
            ScriptShadows.dialogue_init("#100105", "#21809");
            ScriptShadows.dialogue_add_question("#111", "Falon01");
        } else {
            ScriptShadows.dialogue_init("#100105", "#21805");
            ScriptShadows.dialogue_add_question("#111", "Darius01");
        }
	}
	
	public static void Darius01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100057", "#21806");
        ScriptShadows.dialogue_add_question("#111", "Darius02");
    }
	
	public static void Darius02() {
        ScriptShadows.follow_actor("ch5_surka");
        ScriptShadows.dialogue_init("#100105", "#21807");
        ScriptShadows.dialogue_add_question("#111", "Darius03");
    }
	
	public static void Darius03() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100057", "#21808");
        ScriptShadows.dialogue_add_question("#111", "End");
    }
	
	public static void Falon01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100058", "#21810");
        ScriptShadows.dialogue_add_question("#111", "Falon02");
    }
	
	public static void Falon02() {
        ScriptShadows.follow_actor("ch5_surka");
        ScriptShadows.dialogue_init("#100105", "#21811");
        ScriptShadows.dialogue_add_question("#111", "Falon03");
    }
	
	public static void Falon03() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100058", "#21812");
        ScriptShadows.dialogue_add_question("#111", "End");
    }
    
    public static void End() {
		Script.dialogue.endDialogue(true);
		
		// Close the gates, enable barrier and surka's fight.
        Script.playHelperAnimation("surka_camp_gate", "close");
		// The obstacle is re-enabled together with the gate closing, restoring what Start turned
		// off.
		Script.actor.setNavMeshObstacleEnabled("surka_camp_obstacle", true);

		Script.fx.enableFX(true, "fx_barrier_magic_sura_fight");
		Script.fx.spawnFX("sfx_magicbarrier_in_spawner", "fx_barrier_magic_sura_fight_helper");
		// The upper obstacles stay enabled for the fight, and dialogue_surka_dead.End disables
		// them together with the barrier.
		Script.actor.setNavMeshObstacleEnabled("upper_fight_obstacles", true);

        Script.actor.makeHostile("ch5_surka", true);
        Script.actor.attackPlayer("ch5_surka");
        Script.camera.cameraFollowPlayer();
        Script.camera.cameraReset();
		ScriptShadows.enable_cutscene_skip();
        ScriptShadows.enable_controls();
		MusicPlayer.Play("bossfight_surka");
        Script.quest.setQuestState("side5_104", 3);
		// Saving stays disabled through the fight, as Start set it; dialogue_surka_dead.End is
		// where enable_save is called.
		ScriptShadows.disable_save();
    }
}
