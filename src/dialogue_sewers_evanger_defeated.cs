/*
 * Plays the conversation after the sewer boss evanger is beaten, with a despawn cutscene in the
 * middle. Start, Intro_01 and Intro_03 run in order. Intro_04 then starts despawnCutscene, which
 * hides the dialogue and removes both evanger actors and the barrier set up by
 * dialogue_sewers_evangerstart.End. After 1.5 s, through ScriptShadows.wait, it resumes at
 * Intro_05, which shows the dialogue again; Intro_06 then leads to End, which updates main4_13 and
 * re-enables saving.
 */
using System.Collections;
using UnityEngine;

public class dialogue_sewers_evanger_defeated {

	public static void Start()
	{

		ScriptShadows.follow_actor("evanger_enemy_sewers");
        Script.actor.actorLookatPlayer("evanger_enemy_sewers");

		ScriptShadows.dialogue_init("#100060","#12715");
		ScriptShadows.dialogue_add_question("#111","Intro_01");
	}

	public static void Intro_01()
	{
		ScriptShadows.follow_actor("evanger_enemy_sewers");
		ScriptShadows.dialogue_init("#100060","#12716");
		ScriptShadows.dialogue_add_question("#111","Intro_03");
	}

	public static void Intro_03()
	{
		ScriptShadows.follow_actor("evanger_enemy_sewers");
		ScriptShadows.dialogue_init("#100060","#12717");
		ScriptShadows.dialogue_add_question("#111","Intro_04");
	}

	public static void Intro_04()
	{
        Game.DoCoroutine(despawnCutscene(0));
    }

    private static IEnumerator despawnCutscene(float delay)
    {
        yield return new WaitForSeconds(delay);
        Script.dialogue.hideDialogue();
        ScriptShadows.follow_player();
        Script.actor.actorLookatPlayer("evanger_enemy_sewers");
        // Only the despawn effect depends on the world; both actors are faded and disabled either
        // way.
        if (ScriptShadows.is_dreamworld())
            Script.fx.spawnFXOnActor("fx_evanger_despawn", "evanger_devourer_sewers", false);
        else
            Script.fx.spawnFXOnActor("fx_evanger_despawn", "evanger_enemy_sewers", false);

        Script.actor.fadeOut("evanger_enemy_sewers", 1);
        Script.actor.fadeOut("evanger_devourer_sewers", 1);

        yield return new WaitForSeconds(1);
        ScriptShadows.disable_actor("evanger_enemy_sewers");
        ScriptShadows.disable_actor("evanger_devourer_sewers");
        ScriptShadows.remove_obstacle("ch4_sew2_evanger_kolizia");
        Script.fx.enableFX(false, "fx_barrier_magic_thick");
        Script.fx.spawnFX("sfx_magicbarrier_out", "fx_barrier_magic_thick", false);

        // Controls and skipping are off only during the 1.5 s wait; Intro_05 turns them back on
        // before the next line.
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        // The class and method are named by strings, so a rename of this class or Intro_05 must be
        // matched here.
        ScriptShadows.wait(1.5f, "dialogue_sewers_evanger_defeated", "Intro_05");
    }

    public static void Intro_05()
    {
        ScriptShadows.show_dialogue();
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();

        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#12120");
        ScriptShadows.dialogue_add_question("#111", "Intro_06");
    }

    public static void Intro_06()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_learned_player("darius"))
            ScriptShadows.dialogue_init("#100057", "#12756");
        else
            ScriptShadows.dialogue_init("#100058", "#12757");

        ScriptShadows.dialogue_add_question("#111", "End");
    }

    public static void End()
	{
        ShadowNetwork.SendEvent(ShadowNetwork.EventType.WE_MUST_BECOME_STRONGER, NetworkManager.EventValueOp.Add, new object[0]);
        Script.dialogue.endDialogue(true);

        // State 3 follows state 2, which dialogue_sewers_evangerstart.End sets when the fight
        // begins.
        Script.quest.setQuestState("main4_13", 3);

        ScriptShadows.enable_save();
    }

}
