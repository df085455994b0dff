/*
 * Stages the final scene with evanger in the sewers and moves the player on to the wastes. Start
 * makes both evanger actors non-hostile, locks controls and starts spawnCutscene, which places the
 * actors and player, finishes main4_13, grants experience and then calls Intro_00 directly.
 * Intro_00 to Intro_03 chain by questions to End, which starts despawnCutscene with a 2.5 s delay.
 * That coroutine removes the actors, updates the travel helper states, ends the dialogue and
 * changes scene. Faded_In starts the same spawnCutscene coroutine as Start.
 */
using System.Collections;
using UnityEngine;

public class dialogue_sewers_evanger_outro {

    public static void Start()
	{
        Script.actor.makeHostile("evanger_enemy_sewers", false);
        Script.actor.makeHostile("evanger_devourer_sewers", false);

        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        ScriptShadows.fade_in(0f, 0f);

        Game.DoCoroutine(spawnCutscene(0));
	}

    private static IEnumerator spawnCutscene(float delay)
    {

        yield return new WaitForSeconds(delay);
        // Leaves the dreamworld first if the player is in it, before the actors are placed.
        if (ScriptShadows.is_dreamworld())
            ScriptShadows.switch_to_live_real();

        Script.camera.cameraFollow("gate_camera");
        Script.actor.fadeIn("evanger_enemy_sewers", 0);
        Script.actor.fadeIn("evanger_devourer_sewers", 0);

        ScriptShadows.enable_actor("evanger_enemy_sewers");
        ScriptShadows.enable_actor("evanger_devourer_sewers");
        ScriptShadows.teleport_to("evanger_enemy_sewers", "ch4_sew2_evanger_outrobox");
        ScriptShadows.follow_actor("evanger_enemy_sewers");

        ScriptShadows.teleport_player("ch4_player_end");

        // With delay 0, actors and player are placed at 0 s, fade_out runs at 1 s, the quest
        // finishes and 250000 experience is added at 2 s, and the first line appears at 3 s.
        yield return new WaitForSeconds(1);
        ScriptShadows.fade_out(0f, 1f);

        yield return new WaitForSeconds(1);
        Script.quest.setQuestFinished("main4_13", 4);
        ScriptShadows.add_exp(250000);

        yield return new WaitForSeconds(1);
        Intro_00();
    }

    public static void Faded_In()
    {
        Game.DoCoroutine(spawnCutscene(0));
    }

    public static void Intro_00()
	{
		ScriptShadows.dialogue_init("#100060","#12121");
		ScriptShadows.dialogue_add_question("#111","Intro_01");
	}

	public static void Intro_01()
	{
		ScriptShadows.dialogue_init("#100060","#12122");
		ScriptShadows.dialogue_add_question("#111","Intro_02");
	}

	public static void Intro_02()
	{
		ScriptShadows.follow_actor("evanger_enemy_sewers");
		ScriptShadows.dialogue_init("#100060","#12123");
		ScriptShadows.dialogue_add_question("#111","Intro_03");
	}

	public static void Intro_03()
	{
		ScriptShadows.follow_actor("evanger_enemy_sewers");
		ScriptShadows.dialogue_init("#100060","#12124");
		ScriptShadows.dialogue_add_question("#111","End");
	}

    private static IEnumerator despawnCutscene(float delay)
    {
        yield return new WaitForSeconds(delay);
        if (ScriptShadows.is_dreamworld())
            Script.fx.spawnFXOnActor("fx_evanger_despawn", "evanger_devourer_sewers", false);
        else
            Script.fx.spawnFXOnActor("fx_evanger_despawn", "evanger_enemy_sewers", false);
        Script.actor.fadeOut("evanger_enemy_sewers", 1f);
        Script.actor.fadeOut("evanger_devourer_sewers", 1f);

        yield return new WaitForSeconds(1);

        ScriptShadows.disable_actor("evanger_enemy_sewers");
        ScriptShadows.disable_actor("evanger_devourer_sewers");
        ScriptShadows.hide_object("6286 volumetric_light_a");

        // travel_wastes moves from 1 to 2 only when it is exactly 1; travel_check is set to 10
        // every time.
        if (Script.quest.getQuestHelperState("travel_wastes") == 1)
            Script.quest.setQuestHelperState("travel_wastes", 2);

        Script.quest.setQuestHelperState("travel_check", 10);

        Script.dialogue.endDialogue(false);
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();

        yield return new WaitForSeconds(1);
        ScriptShadows.enable_save();
        // In MILESTONE1 demo mode the game goes back to the main menu scene instead of loading
        // ch5_wastes at the sewers travel flag.
        if (Game.demo_mode == Game.GAME_MODE.MILESTONE1)
            Game.Instance.ChangeScene(Game.GetMainMenuScene(), true, false, Game.GetMainMenuScene(), true);
        else
            ScriptShadows.load_level("ch5_wastes", "ch5_sw_travelpoint_sewers_flag", true);
    }

    public static void End()
    {
        Game.DoCoroutine(despawnCutscene(2.5f));
    }

}
