/// <summary>
/// Stages the first shadowhand encounter. Start walks the player to a marker, and 2.5 seconds later
/// Start01 opens the dialogue, which reaches End either directly or through two evia_meta nodes.
/// End turns the talk into a boss fight: it makes the shadowhand and four minions hostile, closes
/// the area with nav mesh obstacles and barrier effects, and sets side5_101 to 6.
/// </summary>
public class dialogue_it5_shadowhand {
	
    
    public static void Start() {
        Script.actor.movePlayerTo("it5_shadowhand_player_point", null, true, true);
        // Start01 is passed as a method group, unlike the string names given to
        // dialogue_add_question, so the compiler catches a renamed target here but not in the
        // string-based steps.
        Script.CallWithDelay(2.5F, Start01);
    }
    
    public static void Start01() {
        ScriptShadows.follow_actor("ch5_it5_shadowhand");
        ScriptShadows.dialogue_init("#100078", "#500");
        if (ScriptShadows.is_learned_player("evia_meta")) {
            ScriptShadows.dialogue_add_question("#111", "Evia01");
        }
        else {
            ScriptShadows.dialogue_add_question("#111", "End");
        }
    }
    
    public static void Evia01() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100001", "#501");
        ScriptShadows.dialogue_add_question("#111", "Evia02");
    }
    
    public static void Evia02() {
        ScriptShadows.follow_actor("ch5_it5_shadowhand");
        ScriptShadows.dialogue_init("#100078", "#502");
        ScriptShadows.dialogue_add_question("#111", "End");
    }
    
    public static void End() {
        Script.actor.makeHostile("ch5_it5_shadowhand", true);
        // This sets 6 regardless of the current state, unlike the entrance dialogues, which only
        // raise states below 4.
        Script.quest.setQuestState("side5_101", 6);
        Script.actor.setNavMeshObstacleEnabled("it5_bf_area_entrance_obstacle", true);
        Script.actor.setNavMeshObstacleEnabled("it5_bf_area_exit_obstacle", true);
        Script.fx.enableFX(true, "fx_barrier_bf_shadowhand_1");
        Script.fx.enableFX(true, "fx_barrier_bf_shadowhand_2");
        Script.fx.spawnFX("sfx_magicbarrier_in", "fx_barrier_bf_shadowhand_1", false);
        Script.fx.spawnFX("sfx_magicbarrier_in", "fx_barrier_bf_shadowhand_2", false);
        Script.actor.makeHostile("shadowhand_minion_1", true);
        Script.actor.makeHostile("shadowhand_minion_2", true);
        Script.actor.makeHostile("shadowhand_minion_3", true);
        Script.actor.makeHostile("shadowhand_minion_4", true);
        Script.dialogue.endDialogue(true);
        MusicPlayer.Play("bossfight_tomb");
    }
}
