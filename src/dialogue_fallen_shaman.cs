/*
 * Plays the shaman dialogue and then starts the boss fight as a coroutine. In the demo game mode
 * the talk is cut to one line that leads straight to End. Otherwise Start leads to Start01, which
 * branches on is_player("archer") and meets the other path at Zaar. Both paths set helper
 * ch4blockedpass to 2 before End. End closes the dialogue and hands BossFightStart to
 * Game.DoCoroutine. That coroutine stages the spawn with timed waits, hides and then reveals
 * greyclaw, turns it hostile in Phase1, and gives control back.
 */
using System.Collections;
using UnityEngine;

public static class dialogue_fallen_shaman
{
    public static void Start()
    {
        ScriptShadows.follow_player();

        // The demo branch skips Zaar, which is where the full path sets ch4blockedpass. So the
        // helper state is set here directly, and both routes leave it at 2.
        if (Game.demo_mode == Game.GAME_MODE.DEMO_GAMESCON)
        {
            ScriptShadows.dialogue_init("#100043", "#11423");
            ScriptShadows.dialogue_add_question("#111", "End");

            Script.quest.setQuestHelperState("ch4blockedpass", 2);
        }
        else
        {
            ScriptShadows.dialogue_init("#100049", "#11420");
            ScriptShadows.dialogue_add_question("#111", "Start01");
        }
    }

    public static void Start01()
    {
        // Start01 checks is_player rather than is_enabled_player and does not call follow_player,
        // so the camera keeps the target Start gave it. Non-archer players see text "#11423", the
        // same line the demo branch shows.
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#11421");
            ScriptShadows.dialogue_add_question("#111", "Jasker01");
        }
        else
        {
            ScriptShadows.dialogue_init("#100043", "#11423");
            ScriptShadows.dialogue_add_question("#111", "Zaar");
        }
    }

    public static void Jasker01()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100043", "#11422");
        ScriptShadows.dialogue_add_question("#111", "Zaar");
    }

    public static void Zaar()
    {
        ScriptShadows.follow_player();

        ScriptShadows.dialogue_init("#100043", "#11424");
        ScriptShadows.dialogue_add_question("#111", "End");

        Script.quest.setQuestHelperState("ch4blockedpass", 2);
    }

    public static void End()
    {
        Script.dialogue.endDialogue(true);

        // The dialogue is closed before the coroutine starts, so the cutscene runs without an open
        // dialogue. BossFightStart yields, so it only does its work when run as a coroutine.
        Game.DoCoroutine(BossFightStart());
    }

    public static IEnumerator BossFightStart()
    {
        // Controls stay off for the whole cutscene and are turned back on only after greyclaw is
        // hostile. greyclaw is hidden here so it can appear at the spawn point later.
        ScriptShadows.disable_controls();

        Script.actor.enableActor(false, "greyclaw");

        yield return new WaitForSeconds(0.5f);

        // The obstacle is turned off so movePlayerTo can path through it. It is turned back on,
        // with the barrier effect, after control returns.
        Script.actor.setNavMeshObstacleEnabled("ch4_fep_shamanbossfight_obstacle",
            false);
        Script.actor.movePlayerTo("ch4_shaman_fight_player", null, true, true);

        // The waits after the move add up to 3.0 + 1.0 + 0.2 + 4.8 = 9.0 seconds before the save
        // is disabled and greyclaw turns hostile.
        yield return new WaitForSeconds(3.0f);

        Script.camera.cameraTransition("shaman_spawn_point",
            1.0f, 4.0f, 1.0f, 1.0f,
            true, false, true,
            IsometricCamera.TransitionMode.Default,
            IsometricCamera.TransitionFlags.HandyCamEffect);

        yield return CutsceneWait.WaitForSeconds(1.0f);

        Script.fx.spawnFX("fx_shaman_boss_spawn", "shaman_spawn_point", false);

        yield return CutsceneWait.WaitForSeconds(0.2f);

        // greyclaw is enabled, faded in over 0.3 seconds and teleported to the spawn point 0.2
        // seconds after the spawn effect.
        Script.actor.enableActor(true, "greyclaw");
        Script.actor.fadeIn("greyclaw", 0.3f);
        Script.actor.actorTeleport("greyclaw", "shaman_spawn_point");

        Script.camera.forceAnimatorZone("boss_arena", true);

        yield return CutsceneWait.WaitForSeconds(4.8f);

        // Saving is disabled before the fight begins. Hostility and the switch to Phase1 follow at
        // once on the same frame.
        ScriptShadows.disable_save();

        Script.actor.makeHostile("greyclaw", true);
        Script.actor.getActor("greyclaw")
            .GetComponent<taymurian_shaman_greyclaw>().ChangePhase(taymurian_shaman_greyclaw.GreyclawPhase
                .Phase1);

        ScriptShadows.enable_controls();

        // The travel point is made non-interactable while the fight is set up.
        Script.obj.makeInteractable("ch4_travelpoint_lowkya", false);

        Script.actor.setNavMeshObstacleEnabled("ch4_fep_shamanbossfight_obstacle", true);
        Script.fx.spawnFX("fx_shaman_boss_barrier_spawner", "ch4_fep_shamanbossfight_obstacle",
            "shaman_boss_barrier", false);

        MusicPlayer.Play("bossfight_shaman");
    }
}
