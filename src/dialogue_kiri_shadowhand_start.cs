/*
 * Stages the conversation that leads into the fight set up in End. The player is walked to a
 * dialogue spot with controls off. The talk then alternates the camera between ch4_kiri and the
 * player through callback steps. ShadowhandAppear hides the dialogue while a coroutine spawns
 * three ch6_fef_shadowhand actors with summon effects. After two more lines, End blocks the area
 * with navmesh obstacles and barrier effects, disables saving, advances main6_3C and main6_5C,
 * enables twelve map entries and starts the bossfight_kiri music.
 */
using System.Collections;
using UnityEngine;

public static class dialogue_kiri_shadowhand_start
{
    public static void Start()
    {
        Script.actor.movePlayerTo("ch6_fef_playerdialog_helper", null, true, true);
        // Controls stay off for the 2.5 seconds before Start00 turns them back on, so the player
        // cannot act while movePlayerTo moves them to ch6_fef_playerdialog_helper.
        ScriptShadows.disable_controls();
        Script.CallWithDelay(2.5f, Start00);
    }

    public static void Start00()
    {
        ScriptShadows.enable_controls();

        ScriptShadows.follow_actor("ch4_kiri");
        Script.actor.actorLookatPlayer("ch4_kiri");
        ScriptShadows.dialogue_init_add_question("#100055", "#639", "#111", Start01);
    }

    public static void Start01()
    {
        ScriptShadows.follow_player();
        Script.actor.playerLookatActor("ch4_kiri");
        ScriptShadows.dialogue_init_add_question("#100022", "#640", "#111", Start02);
    }

    public static void Start02()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init_add_question("#100055", "#641", "#111", Start03);
    }

    public static void Start03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100022", "#642", "#111", Start04);
    }

    public static void Start04()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init_add_question("#100055", "#643", "#111", Start05);
    }

    public static void Start05()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init_add_question("#100055", "#644", "#111", ShadowhandAppear);
    }

    public static void ShadowhandAppear()
    {
        Script.dialogue.hideDialogue();
        Game.DoCoroutine(ShadowhandAppearCo());
    }

    public static IEnumerator ShadowhandAppearCo()
    {
        Script.camera.cameraFollow("ch6_fef_shadowhand_helper_01");
        yield return new WaitForSeconds(1f);

        AIController ai = null;

        // Each spawn result is cast with as AIController, so ai is null when the result is not
        // one. The Unity bool check then skips FadeIn, while the summon effect below is spawned
        // either way. The name ch6_fef_shadowhand_01 is the actor Fight01 later has the camera
        // follow.
        ai = Script.actor.spawner.spawnWith<ch6_fef_shadowhand>("shadowhand_spawner", "ch6_fef_shadowhand_01", "ch6_fef_shadowhand_helper_01", 10, -1) as AIController;
        if (ai)
        {
            ai.FadeIn(1f);
        }
        Script.fx.spawnFX("fx_shadowhand_summon_spawner", "ch6_fef_shadowhand_helper_01");

        ai = Script.actor.spawner.spawnWith<ch6_fef_shadowhand>("shadowhand_spawner", "ch6_fef_shadowhand_02", "ch6_fef_shadowhand_helper_02", 10, -1) as AIController;
        if (ai)
        {
            ai.FadeIn(1f);
        }
        Script.fx.spawnFX("fx_shadowhand_summon_spawner", "ch6_fef_shadowhand_helper_02");

        ai = Script.actor.spawner.spawnWith<ch6_fef_shadowhand>("shadowhand_spawner", "ch6_fef_shadowhand_03", "ch6_fef_shadowhand_helper_03", 10, -1) as AIController;
        if (ai)
        {
            ai.FadeIn(1f);
        }
        Script.fx.spawnFX("fx_shadowhand_summon_spawner", "ch6_fef_shadowhand_helper_03");

        // Fight01 starts 3 seconds after the coroutine begins: 1 second of camera follow, then 2
        // seconds after the three spawns.
        yield return new WaitForSeconds(2f);

        Fight01();
    }

    public static void Fight01()
    {
        ScriptShadows.follow_actor("ch6_fef_shadowhand_01");
        ScriptShadows.dialogue_init_add_question("#100078", "#600", "#111", Fight02);
    }

    public static void Fight02()
    {
        ScriptShadows.follow_actor("ch4_kiri");
        ScriptShadows.dialogue_init_add_question("#100055", "#601", "#21001", End);
    }

    public static void End()
    {
        Script.dialogue.endDialogue(true);
        // Saving stays disabled after this step. main6_3C moves to 7 without a message, while
        // main6_5C becomes 2 through the normal setQuestState call.
        ScriptShadows.disable_save();
        Script.quest.setQuestStateNoMessage("main6_3C", 7);
        Script.quest.setQuestState("main6_5C", 2);
        // The three obstacles and the three named barrier effects share the suffixes 01 to 03,
        // pairing each obstacle with one barrier.
        Script.actor.setNavMeshObstacleEnabled("ch6_fef_bf_obstacle_01", true);
        Script.actor.setNavMeshObstacleEnabled("ch6_fef_bf_obstacle_02", true);
        Script.actor.setNavMeshObstacleEnabled("ch6_fef_bf_obstacle_03", true);
        Script.fx.spawnFX("fx_bf_barrier_spawner", "fx_bf_barrier_helper_01", "fx_bf_barrier_01");
        Script.fx.spawnFX("fx_bf_barrier_spawner", "fx_bf_barrier_helper_02", "fx_bf_barrier_02");
        Script.fx.spawnFX("fx_bf_barrier_spawner", "fx_bf_barrier_helper_03", "fx_bf_barrier_03");

        // These twelve calls mirror the disable_map_player list in
        // dialogue_kiri_shadowhand_end.End, so a name added here needs adding there too.
        ScriptShadows.enable_map_player("zaar_meta");
        ScriptShadows.enable_map_player("ishkai_meta");
        ScriptShadows.enable_map_player("ironclad_meta");
        ScriptShadows.enable_map_player("sebekan_meta");
        ScriptShadows.enable_map_player("woodman_meta");
        ScriptShadows.enable_map_player("wasp_meta");
        ScriptShadows.enable_map_player("darius_meta");
        ScriptShadows.enable_map_player("falon_meta");
        ScriptShadows.enable_map_player("shadowhand_meta");
        ScriptShadows.enable_map_player("draconite_meta");
        ScriptShadows.enable_map_player("necromancer_meta");
        ScriptShadows.enable_map_player("chromaton_meta");

        MusicPlayer.Play("bossfight_kiri");
    }
}
