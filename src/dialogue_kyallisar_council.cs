/*
 * Runs a branching council conversation as a chain of static steps: each step points the camera at
 * a speaker, shows one line through dialogue_init, and registers the next step by its method name
 * as the answer to a prompt. Timed steps are scheduled through ScriptShadows.wait with this
 * class's name and a method name. Two locked cutscenes interrupt the talk: the crucible appearing,
 * and a spirit switch in which four particle trails, kept in static fields between Switch_01 and
 * Switch_02, run from a helper object to three devourer actors and the player. After the main
 * talk, RiskyChoices offers topics gated by quest helper states. Each topic closes itself and
 * checks one of two shared flags, ch4safe or ch4suspicion; the first hit of a flag sets it and
 * returns to RiskyChoices, and a second hit leads to SaveEnd (quest finished) or SuspiciousEnd
 * (quest failed and a scene change).
 */
using System;
using UnityEngine;

/// <summary>
/// Every step is reached by a method-name string passed to dialogue_add_question or wait, so
/// renaming any method breaks every chain that names it, and the compiler does not report it.
/// </summary>
public static class dialogue_kyallisar_council
{

    /// <summary>
    /// The four trail fields are set only in Switch_01 and read in Switch_02, which uses them
    /// without a null check, so Switch_02 relies on Switch_01 having run first in the same session.
    /// </summary>
    private static SimpleParticleTrail spt_evanger;
    private static SimpleParticleTrail spt_valkarin;
    private static SimpleParticleTrail spt_mara;
    private static SimpleParticleTrail spt_carissa;

    public static void Start()
    {
        // Both NPCs are stopped before the conversation so they hold their positions while the
        // camera cuts between them.
        Script.actor.stopActor("evanger_npc");
        Script.actor.stopActor("valkarin_npc");

        // All six actors, the two NPCs, Mara and the three devourer actors, are turned to face the
        // crucible object, which only appears later in Crucible_02.
        ScriptShadows.look_at("evanger_npc", "ch4_cmv_crucible");
        ScriptShadows.look_at("evanger_devourer", "ch4_cmv_crucible");
        ScriptShadows.look_at("valkarin_npc", "ch4_cmv_crucible");
        ScriptShadows.look_at("valkarin_devourer", "ch4_cmv_crucible");
        ScriptShadows.look_at("ch4_mara", "ch4_cmv_crucible");
        ScriptShadows.look_at("mara_devourer", "ch4_cmv_crucible");

        // Pattern used by nearly every step: point the camera, call dialogue_init with a speaker
        // id and a text id, then add one or more answers that each name the next step.
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14400");
        // The "#111" prompt id is used on every step that offers a single answer; steps that
        // branch use other prompt ids instead.
        ScriptShadows.dialogue_add_question("#111", "Start_01");
    }

    public static void Start_01()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14401");
        ScriptShadows.dialogue_add_question("#111", "Start_02");
        // The quest state is set when Start_01 runs, that is, after the player has answered the
        // first line, and not when Start begins.
        Script.quest.setQuestState("main4_4", 9);
    }

    public static void Start_02()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14402");
        ScriptShadows.dialogue_add_question("#111", "Start_03");
    }

    public static void Start_03()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14403");
        ScriptShadows.dialogue_add_question("#111", "Start_04");
    }

    public static void Start_04()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14404");
        ScriptShadows.dialogue_add_question("#111", "Crucible_01");
    }

    // CRUCIBLE SUMMONED //////////////////////////////////////////////////////////////

    public static void Crucible_01()
    {
        // The dialogue is hidden and both player controls and cutscene skipping are switched off,
        // so the timed chain Crucible_01 → Crucible_02 → Start_05 cannot be interrupted; Start_05
        // restores all three.
        Script.dialogue.hideDialogue();
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();

        // The camera moves to the crucible before it is shown, so the 1.5 second wait frames the
        // empty spot first.
        ScriptShadows.follow_actor("ch4_cmv_crucible");

        // wait takes the class name and the method name as strings and calls that method after 1.5
        // seconds.
        ScriptShadows.wait(1.5f, "dialogue_kyallisar_council", "Crucible_02");
    }

    public static void Crucible_02()
    {
        // Interaction with the crucible stays disabled for the rest of the conversation; only
        // SaveEnd_04 enables it again.
        ScriptShadows.disable_interaction("ch4_cmv_crucible");
        ScriptShadows.show_object("ch4_cmv_crucible");

        // Fading out over 0.01 seconds makes the freshly shown object effectively invisible at
        // once, and the following fadeIn brings it up over 2 seconds, the same length as the wait
        // below.
        Script.actor.fadeOut("ch4_cmv_crucible", 0.01f);
        Script.actor.fadeIn("ch4_cmv_crucible", 2.0f);
        // The summoning FX is attached to the crucible actor; the false argument is passed as is.
        Script.fx.spawnFXOnActor("fx_mara_summon_crucible_spawner", "ch4_cmv_crucible", false);

        // Start_05 runs once the 2 second fade-in has had time to complete.
        ScriptShadows.wait(2.0f, "dialogue_kyallisar_council", "Start_05");
    }

    public static void Start_05()
    {
        // Reverses the three lockdown calls made in Crucible_01, in the same order: dialogue,
        // controls, skip.
        ScriptShadows.show_dialogue();
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();

        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14405");
        ScriptShadows.dialogue_add_question("#111", "Start_06");
    }

    public static void Start_06()
    {
        // From here on the camera target changes with the speaker id: valkarin_npc goes with
        // #100061 and evanger_npc with #100060 throughout this class.
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14406");
        ScriptShadows.dialogue_add_question("#111", "Start_07");
    }

    public static void Start_07()
    {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14407");
        ScriptShadows.dialogue_add_question("#111", "Start_08");
    }

    public static void Start_08()
    {
        // This step points at the council box object while keeping the same speaker id as the Mara
        // lines.
        ScriptShadows.follow_actor("ch4_cmv_councilbox_krenze");
        ScriptShadows.dialogue_init("#100092", "#14408");
        ScriptShadows.dialogue_add_question("#111", "Start_09");
    }

    public static void Start_09()
    {
        // follow_player is paired with speaker id #100043 every time it is used in a dialogue step
        // here.
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14409");
        // The answer leads into Switch_01, the second locked cutscene, rather than to another
        // dialogue line.
        ScriptShadows.dialogue_add_question("#111", "Switch_01");
    }

    // SWITCH TO SPIRIT (DEVOURER) //////////////////////////////////////////////////////////////

    public static void Switch_01()
    {
        // Same lockdown as in Crucible_01; it is lifted again in Start_10, after the switch back.
        Script.dialogue.hideDialogue();
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();

        // The player character is switched to the spirit form before any trail is spawned, so the
        // trail aimed at Game.player below targets the spirit form's body marker.
        ScriptShadows.switch_to_player("spirit", false);

        // The ritual FX gets the name "crucible_energy_fx_ritual" so that Switch_02 can disable it
        // by that name later.
        Script.fx.spawnFX("fx_crucible_energy_start_spawner", "ch4_cmv_crucible_energy_helper", "crucible_energy_fx_ritual");

        // The camera is set through Script.camera.cameraFollow here instead of
        // ScriptShadows.follow_actor, which every dialogue step uses.
        Script.camera.cameraFollow("ch4_cmv_crucible");

        // Each trail is spawned from the same helper object, and its SimpleParticleTrail component
        // is stored so Switch_02 can fade it out; a trail gets both a fixed target position and
        // the target transform taken from the same body marker.
        spt_valkarin = Script.fx.spawnFX("fx_spawner_crucible_energy", "ch4_cmv_crucible_energy_helper").GetComponent<SimpleParticleTrail>();
        // Valkarin's and Mara's devourers are targeted at body marker ItemA2, while Evanger's
        // devourer and the player use ItemA1.
        spt_valkarin.target = Script.actor.getActor("valkarin_devourer").GetBodyMarker(Actor.BodyMarker.ItemA2).position;
        spt_valkarin.TargetTransform = Script.actor.getActor("valkarin_devourer").GetBodyMarker(Actor.BodyMarker.ItemA2);
        // Every trail uses the same 6 second duration, but Switch_02 starts fading them out 3
        // seconds after this method runs.
        spt_valkarin.duration = 6.0f;
        // FadeInTrails is called only after the target and duration are set.
        spt_valkarin.FadeInTrails();

        spt_mara = Script.fx.spawnFX("fx_spawner_crucible_energy", "ch4_cmv_crucible_energy_helper").GetComponent<SimpleParticleTrail>();
        spt_mara.target = Script.actor.getActor("mara_devourer").GetBodyMarker(Actor.BodyMarker.ItemA2).position;
        spt_mara.TargetTransform = Script.actor.getActor("mara_devourer").GetBodyMarker(Actor.BodyMarker.ItemA2);
        spt_mara.duration = 6.0f;
        spt_mara.FadeInTrails();

        spt_evanger = Script.fx.spawnFX("fx_spawner_crucible_energy", "ch4_cmv_crucible_energy_helper").GetComponent<SimpleParticleTrail>();
        spt_evanger.target = Script.actor.getActor("evanger_devourer").GetBodyMarker(Actor.BodyMarker.ItemA1).position;
        spt_evanger.TargetTransform = Script.actor.getActor("evanger_devourer").GetBodyMarker(Actor.BodyMarker.ItemA1);
        spt_evanger.duration = 6.0f;
        spt_evanger.FadeInTrails();

        spt_carissa = Script.fx.spawnFX("fx_spawner_crucible_energy", "ch4_cmv_crucible_energy_helper").GetComponent<SimpleParticleTrail>();
        // The player's trail reads Game.player directly instead of looking up an actor by name, so
        // it follows whichever character is active after the switch above.
        spt_carissa.target = Game.player.GetBodyMarker(Actor.BodyMarker.ItemA1).position;
        spt_carissa.TargetTransform = Game.player.GetBodyMarker(Actor.BodyMarker.ItemA1);
        spt_carissa.duration = 6.0f;
        spt_carissa.FadeInTrails();

        // All three devourer actors are made vulnerable for the duration of the switch; Start_10
        // sets all three back to false.
        Script.actor.makeVulnerable("mara_devourer", true);
        Script.actor.makeVulnerable("valkarin_devourer", true);
        Script.actor.makeVulnerable("evanger_devourer", true);

        // The special animation index and a slowed speed multiplier of 0.55 are set together;
        // ResetPlayerAnimSpecial later resets only the index, and the multiplier keeps its value.
        Game.player.animator.SetInteger("special_index", 1);
        Game.player.SetAnimatorFloat("special_speed_mult", 0.55f);
        // Both waits are scheduled from this same moment, so ResetPlayerAnimSpecial runs 0.5
        // seconds after Switch_01 begins and Switch_02 runs 3.0 seconds after it begins, not 3.5.
        ScriptShadows.wait(0.5f, "dialogue_kyallisar_council", "ResetPlayerAnimSpecial");

        ScriptShadows.wait(3.0f, "dialogue_kyallisar_council", "Switch_02");
    }

    public static void ResetPlayerAnimSpecial()
    {
        // Setting the index back to 0 after 0.5 seconds leaves the special animation time to start
        // without replaying it.
        Game.player.animator.SetInteger("special_index", 0);
    }

    public static void Switch_02()
    {
        // The earthquake FX is spawned at its own helper object as the trails begin to fade.
        Script.fx.spawnFX("fx_spawner_earthquake", "ch4_cmv_earthquake_helper");

        // Each trail is handled the same way: its trails are faded out, and if the same GameObject
        // also has an FX component, that component's parts are faded over 3 seconds as well.
        spt_carissa.FadeOutTrails();
        FX spt_carissa_fx = spt_carissa.gameObject.GetComponent<FX>();
        // Unity's implicit bool conversion of a component is false when GetComponent found none,
        // so a trail without an FX component is only faded through FadeOutTrails.
        if (spt_carissa_fx)
        {
            spt_carissa_fx.FadeOut(FX.ComponentMask.All, 3.0f);
        }

        spt_evanger.FadeOutTrails();
        FX spt_evanger_fx = spt_evanger.gameObject.GetComponent<FX>();
        if (spt_evanger_fx)
        {
            spt_evanger_fx.FadeOut(FX.ComponentMask.All, 3.0f);
        }

        spt_mara.FadeOutTrails();
        FX spt_mara_fx = spt_mara.gameObject.GetComponent<FX>();
        if (spt_mara_fx)
        {
            spt_mara_fx.FadeOut(FX.ComponentMask.All, 3.0f);
        }

        spt_valkarin.FadeOutTrails();
        FX spt_valkarin_fx = spt_valkarin.gameObject.GetComponent<FX>();
        if (spt_valkarin_fx)
        {
            spt_valkarin_fx.FadeOut(FX.ComponentMask.All, 3.0f);
        }

        // Turns off the ritual FX by the name given to it in Switch_01.
        Script.fx.enableFX(false, "crucible_energy_fx_ritual");

        // The 5 second wait is longer than the 3 second fades started above, so they have run
        // their full length before Start_10 switches the player back.
        ScriptShadows.wait(5.0f, "dialogue_kyallisar_council", "Start_10");
    }

    public static void Start_10()
    {
        // Switches the player back to the regular form; unlike the call in Switch_01, no second
        // argument is passed here.
        ScriptShadows.switch_to_player("carissa_meta");

        // Undoes the makeVulnerable(true) calls from Switch_01 for the same three devourer actors.
        Script.actor.makeVulnerable("mara_devourer", false);
        Script.actor.makeVulnerable("valkarin_devourer", false);
        Script.actor.makeVulnerable("evanger_devourer", false);

        // Lifts the lockdown set in Switch_01, in the same order as in Start_05.
        ScriptShadows.show_dialogue();
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();

        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14410");
        ScriptShadows.dialogue_add_question("#111", "Start_11");
    }

    public static void Start_11()
    {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14411");
        ScriptShadows.dialogue_add_question("#111", "Start_12");
    }

    public static void Start_12()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14412");
        ScriptShadows.dialogue_add_question("#111", "Start_13");
    }

    public static void Start_13()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14413");
        ScriptShadows.dialogue_add_question("#111", "Start_14");
    }

    public static void Start_14()
    {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14414");
        ScriptShadows.dialogue_add_question("#111", "Start_15");
    }

    public static void Start_15()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14415");
        ScriptShadows.dialogue_add_question("#111", "Start_16");
    }

    public static void Start_16()
    {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14416");
        ScriptShadows.dialogue_add_question("#111", "Start_17");
    }

    public static void Start_17()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14417");
        ScriptShadows.dialogue_add_question("#111", "Start_18");
    }

    public static void Start_18()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14418");
        ScriptShadows.dialogue_add_question("#111", "Start_19");
    }

    public static void Start_19()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14419");
        ScriptShadows.dialogue_add_question("#111", "Start_20");
    }

    public static void Start_20()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14420");
        ScriptShadows.dialogue_add_question("#111", "Start_21");
    }

    public static void Start_21()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14421");
        ScriptShadows.dialogue_add_question("#111", "Start_22");
    }

    public static void Start_22()
    {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14422");
        ScriptShadows.dialogue_add_question("#111", "Start_23");
    }

    public static void Start_23()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14423");
        ScriptShadows.dialogue_add_question("#111", "Start_24");
    }

    public static void Start_24()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14424");
        ScriptShadows.dialogue_add_question("#111", "Start_25");
    }

    public static void Start_25()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14425");
        ScriptShadows.dialogue_add_question("#111", "Start_26");
    }

    public static void Start_26()
    {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14426");
        ScriptShadows.dialogue_add_question("#111", "Start_27");
    }

    public static void Start_27()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14427");
        ScriptShadows.dialogue_add_question("#111", "Start_28");
    }

    public static void Start_28()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14428");
        // First branch of the conversation: the two answers lead to Krenze_01 or Demon_01, and
        // both branches end up at Main_01.
        ScriptShadows.dialogue_add_question("#14429", "Krenze_01");
        ScriptShadows.dialogue_add_question("#14430", "Demon_01");
    }

    public static void Krenze_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14431");
        ScriptShadows.dialogue_add_question("#111", "Krenze_02");
    }

    public static void Krenze_02()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14432");
        // The Krenze branch joins the main line here after two steps.
        ScriptShadows.dialogue_add_question("#111", "Main_01");
    }

    public static void Demon_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14433");
        ScriptShadows.dialogue_add_question("#111", "Demon_02");
    }

    public static void Demon_02()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14434");
        ScriptShadows.dialogue_add_question("#111", "Demon_03");
    }

    public static void Demon_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14435");
        ScriptShadows.dialogue_add_question("#111", "Demon_04");
    }

    public static void Demon_04()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14436");
        // The Demon branch joins the main line here after four steps.
        ScriptShadows.dialogue_add_question("#111", "Main_01");
    }

    public static void Main_01()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14437");
        ScriptShadows.dialogue_add_question("#111", "Main_02");
    }

    public static void Main_02()
    {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14438");
        ScriptShadows.dialogue_add_question("#111", "Main_03");
    }

    public static void Main_03()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14439");
        ScriptShadows.dialogue_add_question("#111", "Main_04");
    }

    public static void Main_04()
    {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14440");
        ScriptShadows.dialogue_add_question("#111", "Main_05");
    }

    public static void Main_05()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14441");
        ScriptShadows.dialogue_add_question("#111", "Main_06");
    }

    public static void Main_06()
    {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14442");
        ScriptShadows.dialogue_add_question("#111", "Main_07");
    }

    public static void Main_07()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14443");
        ScriptShadows.dialogue_add_question("#111", "Main_08");
    }

    public static void Main_08()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14444");
        ScriptShadows.dialogue_add_question("#111", "Main_09");
    }

    public static void Main_09()
    {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14445");
        ScriptShadows.dialogue_add_question("#111", "Main_10");
    }

    public static void Main_10()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14446");
        // Second branch: Risk_01 and Enemies_01 both return to Main_11, but only the Enemies path
        // changes quest state.
        ScriptShadows.dialogue_add_question("#14447", "Risk_01");
        ScriptShadows.dialogue_add_question("#14448", "Enemies_01");
    }

    // RISKY DECISIONS (GLOBAL) //////////////////////////////////////////////////////////////

    public static void Risk_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14449");
        ScriptShadows.dialogue_add_question("#111", "Risk_02");
    }

    public static void Risk_02()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14450");
        // The Risk branch changes no quest state before rejoining the main line.
        ScriptShadows.dialogue_add_question("#111", "Main_11");
    }

    public static void Enemies_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14451");
        ScriptShadows.dialogue_add_question("#111", "Enemies_02");
    }

    public static void Enemies_02()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14452");
        ScriptShadows.dialogue_add_question("#111", "Enemies_03");
        // Choosing the Enemies path sets ch4suspicion to 2 before any topic is chosen. For
        // example, if the player then picks the Guild of Steel topic, Mara_Guild149_02 finds the
        // flag already at 2 and goes straight to SuspiciousEnd_01.
        Script.quest.setQuestHelperState("ch4suspicion", 2);
    }

    public static void Enemies_03()
    {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14453");
        ScriptShadows.dialogue_add_question("#111", "Enemies_04");
    }

    public static void Enemies_04()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14454");
        ScriptShadows.dialogue_add_question("#111", "Main_11");
    }

    public static void Main_11()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14455");
        ScriptShadows.dialogue_add_question("#111", "Main_12");
    }

    public static void Main_12()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14456");
        ScriptShadows.dialogue_add_question("#111", "Main_13");
    }

    public static void Main_13()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14457");
        ScriptShadows.dialogue_add_question("#111", "Main_14");
    }

    public static void Main_14()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14458");
        ScriptShadows.dialogue_add_question("#111", "Main_15");
    }

    public static void Main_15()
    {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14459");
        ScriptShadows.dialogue_add_question("#111", "Main_16");
    }

    public static void Main_16()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14460");
        ScriptShadows.dialogue_add_question("#111", "Main_17");
    }

    public static void Main_17()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14461");
        // From here the conversation loops through RiskyChoices until a SaveEnd or SuspiciousEnd
        // step is reached.
        ScriptShadows.dialogue_add_question("#111", "RiskyChoices");
    }

    // RISKY CHOICES //////////////////////////////////////////////////////////////

    public static void RiskyChoices()
    {
        // RiskyChoices is entered again after each topic that does not end the conversation, so
        // the opening line and the list of offered topics are rebuilt on every visit.
        ScriptShadows.follow_actor("ch4_mara");

        // UnityEngine.Random.Range with int arguments excludes the upper bound, so the index is 1, 2 or
        // 3 and exactly one of the three opening lines is always chosen.
        int openingLineIndex = UnityEngine.Random.Range(1, 4);
        if (openingLineIndex == 1)
        {
            ScriptShadows.dialogue_init("#100092", "#14462");
        }
        else if (openingLineIndex == 2)
        {
            ScriptShadows.dialogue_init("#100092", "#14463");
        }
        else if (openingLineIndex == 3)
        {
            ScriptShadows.dialogue_init("#100092", "#14464");
        }

        // A topic is offered only while its own helper state is 1; every topic sets its state to 2
        // when it ends, so a topic never appears twice. If no condition holds, this method adds no
        // answer at all.
        if (Script.quest.getQuestHelperState("mara_blinddemon") == 1)
        {
            // Several topics also depend on which party member is enabled, checked by name with
            // is_enabled_player.
            if (ScriptShadows.is_enabled_player("Kalig"))
            {
                // The blind demon topic needs either chapter one's or chapter two's helper state
                // to be 2; one of them is enough.
                if (Script.quest.getQuestHelperState("ch1blinddemon") == 2 || Script.quest.getQuestHelperState("ch2blinddemon") == 2)
                {
                    ScriptShadows.dialogue_add_question("#14465", "Mara_BlindDemon148_01");
                }
            }
        }

        if (Script.quest.getQuestHelperState("mara_guildofsteel") == 1)
        {
            if (ScriptShadows.is_enabled_player("Kalig"))
            {
                // The check is strictly greater than 2, so a quest state of exactly 2 does not
                // unlock this topic.
                if (Script.quest.getQuestState("main3_11A") > 2)
                {
                    ScriptShadows.dialogue_add_question("#14466", "Mara_Guild149_01");
                }
            }
        }

        if (Script.quest.getQuestHelperState("mara_eviadie") == 1)
        {
            if (ScriptShadows.is_enabled_player("eria"))
            {
                // This topic has no further quest requirement beyond the enabled party member.
                ScriptShadows.dialogue_add_question("#14467", "Mara_EviaDie1410_01");
            }
        }

        if (Script.quest.getQuestHelperState("mara_chamber") == 1)
        {
            if (ScriptShadows.is_enabled_player("eria"))
            {
                // The check is strictly greater than 1, so a quest state of exactly 1 does not
                // unlock the chamber topic.
                if (Script.quest.getQuestState("main4_3B") > 1)
                {
                    ScriptShadows.dialogue_add_question("#14468", "Mara_Chamber1411_01");
                }
            }
        }

        if (Script.quest.getQuestHelperState("mara_kiri") == 1)
        {
            if (ScriptShadows.is_enabled_player("archer"))
            {
                ScriptShadows.dialogue_add_question("#14469", "Mara_Kiri1412_01");
            }
        }

        if (Script.quest.getQuestHelperState("mara_warlord") == 1)
        {
            if (ScriptShadows.is_enabled_player("archer"))
            {
                // Unlike the other quest checks, this one needs main4_8 to be exactly 12; any
                // other value hides the topic.
                if (Script.quest.getQuestState("main4_8") == 12)
                {
                    ScriptShadows.dialogue_add_question("#14470", "Mara_Warlord1413_01");
                }
            }
        }

        if (Script.quest.getQuestHelperState("mara_tiberius") == 1)
        {
            if (ScriptShadows.is_enabled_player("archer"))
            {
                if (Script.quest.getQuestHelperState("ch4tiberiusdead") == 2)
                {
                    ScriptShadows.dialogue_add_question("#14471", "Mara_Tiberius1414_01");
                }
            }
        }

        // The anarchist topic checks no party member and no other quest, only its own helper
        // state.
        if (Script.quest.getQuestHelperState("mara_anarchist") == 1)
        {
            ScriptShadows.dialogue_add_question("#14472", "Mara_Anarchist1415_01");
        }

        if (Script.quest.getQuestHelperState("mara_curse") == 1)
        {
            // Needs the side quest to be exactly at state 11.
            if (Script.quest.getQuestState("side_moon_3_104") == 11)
            {
                ScriptShadows.dialogue_add_question("#14473", "Mara_Curse1416_01");
            }
        }

        if (Script.quest.getQuestHelperState("mara_conclave") == 1)
        {
            // Needs the side quest to be exactly at state 7.
            if (Script.quest.getQuestState("side_chant_3_103") == 7)
            {
                ScriptShadows.dialogue_add_question("#14474", "Mara_Conclave1417_01");
            }
        }

        if (Script.quest.getQuestHelperState("mara_houselion") == 1)
        {
            // These last two topics use is_learned_player instead of is_enabled_player for their
            // party check.
            if (ScriptShadows.is_learned_player("darius"))
            {
                ScriptShadows.dialogue_add_question("#14475", "Mara_HouseLion1418_01");
            }
        }

        if (Script.quest.getQuestHelperState("mara_sura") == 1)
        {
            if (ScriptShadows.is_learned_player("falon"))
            {
                ScriptShadows.dialogue_add_question("#14476", "Mara_Sura1419_01");
            }
        }
    }

    /// BLIND DEMON /////////////////////////////////////////////////////////////////

    public static void Mara_BlindDemon148_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14477");
        ScriptShadows.dialogue_add_question("#111", "Mara_BlindDemon148_02");
    }

    public static void Mara_BlindDemon148_02()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14478");
        ScriptShadows.dialogue_add_question("#111", "Mara_BlindDemon148_03");
    }

    public static void Mara_BlindDemon148_03()
    {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14479");
        // Two answers; the A path and the B path both end in the same ch4safe check and the same
        // topic close-out.
        ScriptShadows.dialogue_add_question("#14480", "Mara_BlindDemon148_A01");
        ScriptShadows.dialogue_add_question("#14481", "Mara_BlindDemon148_B01");
    }

    public static void Mara_BlindDemon148_A01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14482");
        ScriptShadows.dialogue_add_question("#111", "Mara_BlindDemon148_A02");
    }

    public static void Mara_BlindDemon148_A02()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14483");
        // The shared ch4safe flag counts safe topics. The first safe topic finds it unset, sets it
        // to 2 and returns to RiskyChoices; the second safe topic finds it at 2 and leads to
        // SaveEnd_01. So any two safe topics end the council, in whatever order they are chosen.
        if (Script.quest.getQuestHelperState("ch4safe") == 2)
        {
            ScriptShadows.dialogue_add_question("#111", "SaveEnd_01");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "RiskyChoices");
            Script.quest.setQuestHelperState("ch4safe", 2);
        }

        // The topic is closed whichever branch was taken, so RiskyChoices stops offering it.
        Script.quest.setQuestHelperState("mara_blinddemon", 2);
    }

    public static void Mara_BlindDemon148_B01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14484");
        ScriptShadows.dialogue_add_question("#111", "Mara_BlindDemon148_B02");
    }

    public static void Mara_BlindDemon148_B02()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14485");
        ScriptShadows.dialogue_add_question("#111", "Mara_BlindDemon148_B03");
    }

    public static void Mara_BlindDemon148_B03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14486");
        if (Script.quest.getQuestHelperState("ch4safe") == 2)
        {
            ScriptShadows.dialogue_add_question("#111", "SaveEnd_01");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "RiskyChoices");
            // Same rule as in the A path: the flag is set only on the first safe topic, together
            // with the return to RiskyChoices.
            Script.quest.setQuestHelperState("ch4safe", 2);
        }

        // The B path closes the topic the same way as the A path.
        Script.quest.setQuestHelperState("mara_blinddemon", 2);
    }

    /// GUILD OF STEEL /////////////////////////////////////////////////////////////

    public static void Mara_Guild149_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14487");
        ScriptShadows.dialogue_add_question("#111", "Mara_Guild149_02");
    }

    public static void Mara_Guild149_02()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14488");
        // Suspicious topics use ch4suspicion the same way ch4safe is used: a second suspicious
        // topic, or a first one after the Enemies path, leads to SuspiciousEnd_01 instead of
        // continuing.
        if (Script.quest.getQuestHelperState("ch4suspicion") == 2)
        {
            ScriptShadows.dialogue_add_question("#111", "SuspiciousEnd_01");
        }
        else
        {
            // On a first suspicious topic the conversation runs one or more further lines before
            // returning to RiskyChoices.
            ScriptShadows.dialogue_add_question("#111", "Mara_Guild149_03");
            Script.quest.setQuestHelperState("ch4suspicion", 2);
        }

        // The topic is closed even when this step leads into SuspiciousEnd_01.
        Script.quest.setQuestHelperState("mara_guildofsteel", 2);
    }

    public static void Mara_Guild149_03()
    {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14489");
        ScriptShadows.dialogue_add_question("#111", "Mara_Guild149_04");
    }

    public static void Mara_Guild149_04()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14490");
        // Return point for the Guild topic when the suspicion flag was first set.
        ScriptShadows.dialogue_add_question("#111", "RiskyChoices");
    }

    /// EVIA DIE /////////////////////////////////////////////////////////////////

    public static void Mara_EviaDie1410_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14491");
        ScriptShadows.dialogue_add_question("#111", "Mara_EviaDie1410_02");
    }

    public static void Mara_EviaDie1410_02()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14492");
        ScriptShadows.dialogue_add_question("#111", "Mara_EviaDie1410_03");
    }

    public static void Mara_EviaDie1410_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14493");
        // This topic checks the suspicion flag on a player line rather than on a council member's
        // line.
        if (Script.quest.getQuestHelperState("ch4suspicion") == 2)
        {
            ScriptShadows.dialogue_add_question("#111", "SuspiciousEnd_01");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "Mara_EviaDie1410_04");
            Script.quest.setQuestHelperState("ch4suspicion", 2);
        }

        // Closes the topic whichever way the flag check went.
        Script.quest.setQuestHelperState("mara_eviadie", 2);
    }

    public static void Mara_EviaDie1410_04()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14494");
        ScriptShadows.dialogue_add_question("#111", "RiskyChoices");
    }

    /// CHAMBER OF BLOOD /////////////////////////////////////////////////////////////

    public static void Mara_Chamber1411_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14495");
        ScriptShadows.dialogue_add_question("#111", "Mara_Chamber1411_02");
    }

    public static void Mara_Chamber1411_02()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14496");
        ScriptShadows.dialogue_add_question("#111", "Mara_Chamber1411_03");
    }

    public static void Mara_Chamber1411_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14497");
        ScriptShadows.dialogue_add_question("#111", "Mara_Chamber1411_04");
    }


    public static void Mara_Chamber1411_04()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14498");
        ScriptShadows.dialogue_add_question("#111", "Mara_Chamber1411_05");
    }

    public static void Mara_Chamber1411_05()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14499");
        ScriptShadows.dialogue_add_question("#111", "Mara_Chamber1411_06");
    }

    public static void Mara_Chamber1411_06()
    {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14500");
        // The chamber topic counts as a safe topic, checked after six steps.
        if (Script.quest.getQuestHelperState("ch4safe") == 2)
        {
            ScriptShadows.dialogue_add_question("#111", "SaveEnd_01");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "RiskyChoices");
            Script.quest.setQuestHelperState("ch4safe", 2);
        }

        // Closes the chamber topic in both outcomes.
        Script.quest.setQuestHelperState("mara_chamber", 2);
    }

    /// KIRIAN MONASTERY /////////////////////////////////////////////////////////////

    public static void Mara_Kiri1412_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14501");
        ScriptShadows.dialogue_add_question("#111", "Mara_Kiri1412_02");
    }

    public static void Mara_Kiri1412_02()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14502");
        // The monastery topic counts as a suspicious topic.
        if (Script.quest.getQuestHelperState("ch4suspicion") == 2)
        {
            ScriptShadows.dialogue_add_question("#111", "SuspiciousEnd_01");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "Mara_Kiri1412_03");
            Script.quest.setQuestHelperState("ch4suspicion", 2);
        }

        // Closes the monastery topic in both outcomes.
        Script.quest.setQuestHelperState("mara_kiri", 2);
    }

    public static void Mara_Kiri1412_03()
    {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14503");
        ScriptShadows.dialogue_add_question("#111", "RiskyChoices");
    }

    /// WARLORDS HOLD /////////////////////////////////////////////////////////////

    public static void Mara_Warlord1413_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14504");
        ScriptShadows.dialogue_add_question("#111", "Mara_Warlord1413_02");
    }

    public static void Mara_Warlord1413_02()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14505");
        // Two answers: the first runs three more steps, the second two, and each path ends in its
        // own ch4safe check.
        ScriptShadows.dialogue_add_question("#14506", "Mara_Warlord1413_03");
        ScriptShadows.dialogue_add_question("#14507", "Mara_Warlord1413_06");
    }

    public static void Mara_Warlord1413_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14508");
        ScriptShadows.dialogue_add_question("#111", "Mara_Warlord1413_04");
    }

    public static void Mara_Warlord1413_04()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14509");
        ScriptShadows.dialogue_add_question("#111", "Mara_Warlord1413_05");
    }

    public static void Mara_Warlord1413_05()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14510");
        // Safe check for the first warlord path.
        if (Script.quest.getQuestHelperState("ch4safe") == 2)
        {
            ScriptShadows.dialogue_add_question("#111", "SaveEnd_01");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "RiskyChoices");
            Script.quest.setQuestHelperState("ch4safe", 2);
        }

        // Both warlord paths close the same helper state, so whichever path ran, the topic is not
        // offered again.
        Script.quest.setQuestHelperState("mara_warlord", 2);
    }

    public static void Mara_Warlord1413_06()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14511");
        ScriptShadows.dialogue_add_question("#111", "Mara_Warlord1413_07");
    }

    public static void Mara_Warlord1413_07()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14512");
        // Safe check for the second, shorter warlord path.
        if (Script.quest.getQuestHelperState("ch4safe") == 2)
        {
            ScriptShadows.dialogue_add_question("#111", "SaveEnd_01");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "RiskyChoices");
            Script.quest.setQuestHelperState("ch4safe", 2);
        }

        Script.quest.setQuestHelperState("mara_warlord", 2);
    }

    /// TIBERIUS /////////////////////////////////////////////////////////////

    public static void Mara_Tiberius1414_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14513");
        ScriptShadows.dialogue_add_question("#111", "Mara_Tiberius1414_02");
    }

    public static void Mara_Tiberius1414_02()
    {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14514");
        ScriptShadows.dialogue_add_question("#111", "Mara_Tiberius1414_03");
    }

    public static void Mara_Tiberius1414_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14515");
        ScriptShadows.dialogue_add_question("#111", "Mara_Tiberius1414_04");
    }

    public static void Mara_Tiberius1414_04()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14516");
        ScriptShadows.dialogue_add_question("#111", "Mara_Tiberius1414_05");
    }

    public static void Mara_Tiberius1414_05()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14517");
        // The Tiberius topic counts as a safe topic.
        if (Script.quest.getQuestHelperState("ch4safe") == 2)
        {
            ScriptShadows.dialogue_add_question("#111", "SaveEnd_01");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "RiskyChoices");
            Script.quest.setQuestHelperState("ch4safe", 2);
        }

        // Closes the Tiberius topic in both outcomes.
        Script.quest.setQuestHelperState("mara_tiberius", 2);
    }

    /// ANARCHIST REBELS /////////////////////////////////////////////////////////////

    public static void Mara_Anarchist1415_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14518");
        ScriptShadows.dialogue_add_question("#111", "Mara_Anarchist1415_02");
    }

    public static void Mara_Anarchist1415_02()
    {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14519");
        // The anarchist topic counts as a suspicious topic.
        if (Script.quest.getQuestHelperState("ch4suspicion") == 2)
        {
            ScriptShadows.dialogue_add_question("#111", "SuspiciousEnd_01");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "Mara_Anarchist1415_03");
            Script.quest.setQuestHelperState("ch4suspicion", 2);
        }

        // Closes the anarchist topic in both outcomes.
        Script.quest.setQuestHelperState("mara_anarchist", 2);
    }

    public static void Mara_Anarchist1415_03()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14520");
        ScriptShadows.dialogue_add_question("#111", "RiskyChoices");
    }


    /// CURSE OF THE HOWLING MOON /////////////////////////////////////////////////////////////

    public static void Mara_Curse1416_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14526");
        ScriptShadows.dialogue_add_question("#111", "Mara_Curse1416_02");
    }

    public static void Mara_Curse1416_02()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14527");
        ScriptShadows.dialogue_add_question("#111", "Mara_Curse1416_03");
    }

    public static void Mara_Curse1416_03()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14528");
        ScriptShadows.dialogue_add_question("#111", "Mara_Curse1416_04");
    }

    public static void Mara_Curse1416_04()
    {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14529");
        // The curse topic counts as a safe topic.
        if (Script.quest.getQuestHelperState("ch4safe") == 2)
        {
            ScriptShadows.dialogue_add_question("#111", "SaveEnd_01");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "RiskyChoices");
            Script.quest.setQuestHelperState("ch4safe", 2);
        }

        // Closes the curse topic in both outcomes.
        Script.quest.setQuestHelperState("mara_curse", 2);
    }

    /// CONCLAVE OF DUSK /////////////////////////////////////////////////////////////

    public static void Mara_Conclave1417_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14521");
        ScriptShadows.dialogue_add_question("#111", "Mara_Conclave1417_02");
    }

    public static void Mara_Conclave1417_02()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14522");
        ScriptShadows.dialogue_add_question("#111", "Mara_Conclave1417_03");
    }

    public static void Mara_Conclave1417_03()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14523");
        ScriptShadows.dialogue_add_question("#111", "Mara_Conclave1417_04");
    }

    public static void Mara_Conclave1417_04()
    {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14524");
        ScriptShadows.dialogue_add_question("#111", "Mara_Conclave1417_05");
    }

    public static void Mara_Conclave1417_05()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14525");
        // The conclave topic counts as a safe topic.
        if (Script.quest.getQuestHelperState("ch4safe") == 2)
        {
            ScriptShadows.dialogue_add_question("#111", "SaveEnd_01");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "RiskyChoices");
            Script.quest.setQuestHelperState("ch4safe", 2);
        }

        // Closes the conclave topic in both outcomes.
        Script.quest.setQuestHelperState("mara_conclave", 2);
    }

    /// HOUSE OF THE LION /////////////////////////////////////////////////////////////

    public static void Mara_HouseLion1418_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14530");
        ScriptShadows.dialogue_add_question("#111", "Mara_HouseLion1418_02");
    }

    public static void Mara_HouseLion1418_02()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14531");
        // The House of the Lion topic counts as a suspicious topic.
        if (Script.quest.getQuestHelperState("ch4suspicion") == 2)
        {
            ScriptShadows.dialogue_add_question("#111", "SuspiciousEnd_01");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "Mara_HouseLion1418_03");
            Script.quest.setQuestHelperState("ch4suspicion", 2);
        }

        // Closes this topic in both outcomes.
        Script.quest.setQuestHelperState("mara_houselion", 2);
    }

    public static void Mara_HouseLion1418_03()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14532");
        ScriptShadows.dialogue_add_question("#111", "RiskyChoices");
    }

    /// DEN OF SURA /////////////////////////////////////////////////////////////

    public static void Mara_Sura1419_01()
    {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#14533");
        ScriptShadows.dialogue_add_question("#111", "Mara_Sura1419_02");
    }

    public static void Mara_Sura1419_02()
    {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14534");
        // The Sura topic counts as a suspicious topic.
        if (Script.quest.getQuestHelperState("ch4suspicion") == 2)
        {
            ScriptShadows.dialogue_add_question("#111", "SuspiciousEnd_01");
        }
        else
        {
            ScriptShadows.dialogue_add_question("#111", "Mara_Sura1419_03");
            Script.quest.setQuestHelperState("ch4suspicion", 2);
        }

        // Closes the Sura topic in both outcomes.
        Script.quest.setQuestHelperState("mara_sura", 2);
    }

    public static void Mara_Sura1419_03()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14535");
        ScriptShadows.dialogue_add_question("#111", "RiskyChoices");
    }

    /// BRANCHES /////////////////////////////////////////////////////////////

    public static void SuspiciousEnd_01()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14536");

        // The cast FX is spawned on Mara while her line is showing, before the player answers.
        Script.fx.spawnFXOnActor("fx_mara_suspicious_cast_spawner", "ch4_mara", false);

        ScriptShadows.dialogue_add_question("#111", "SuspiciousEnd_02");
    }

    public static void SuspiciousEnd_02()
    {
        // The dialogue is hidden while the prison FX and the bark play, and it is shown again in
        // SuspiciousEnd_03 after the 2 second wait.
        Script.dialogue.hideDialogue();

        ScriptShadows.follow_player();
        // The prison FX is placed at the player's council box, and the camera moves to the player
        // to show it.
        Script.fx.spawnFX("fx_carissa_prison_spawner", "ch4_cmv_councilbox_player", true);

        // Plays bark 18103 on the player with high voiceover priority.
        Script.showBark(Game.player, 18103, 1.0f, false, false, VoiceoverManager.Priority.High);

        ScriptShadows.wait(2.0f, "dialogue_kyallisar_council", "SuspiciousEnd_03");
    }

    public static void SuspiciousEnd_03()
    {
        ScriptShadows.show_dialogue();
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14537");
        ScriptShadows.dialogue_add_question("#111", "SuspiciousEnd_04");
    }

    public static void SuspiciousEnd_04()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14538");
        ScriptShadows.dialogue_add_question("#111", "End_Torture");

        // The quest is marked failed here, before the player answers, so it is already failed when
        // End_Torture changes the scene.
        Script.quest.setQuestFailed("main4_4", 10);
    }

    public static void SaveEnd_01()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14539");
        ScriptShadows.dialogue_add_question("#111", "SaveEnd_02");
    }

    public static void SaveEnd_02()
    {
        ScriptShadows.follow_actor("valkarin_npc");
        ScriptShadows.dialogue_init("#100061", "#14540");
        ScriptShadows.dialogue_add_question("#111", "SaveEnd_03");
    }

    public static void SaveEnd_03()
    {
        ScriptShadows.follow_actor("evanger_npc");
        ScriptShadows.dialogue_init("#100060", "#14541");
        ScriptShadows.dialogue_add_question("#111", "SaveEnd_04");
    }

    public static void SaveEnd_04()
    {
        ScriptShadows.follow_actor("ch4_mara");
        ScriptShadows.dialogue_init("#100092", "#14542");
        ScriptShadows.dialogue_add_question("#111", "End");

        // The successful ending finishes the quest, records the council end, grants 200000
        // experience and sends the espionage network event, all before the final answer leads to
        // End.
        Script.quest.setQuestFinished("main4_4", 10);
        Script.quest.setQuestHelperState("ch4_council_end", 2);

        ScriptShadows.add_exp(200000);

        ShadowNetwork.SendEvent(ShadowNetwork.EventType.ESPIONAGE, NetworkManager.EventValueOp.Add);

        // Gives back crucible interaction, which Crucible_02 switched off.
        ScriptShadows.enable_interaction("ch4_cmv_crucible");
    }

    public static void End()
    {
        // Both endings set the same conversation-done helper state; End does nothing further.
        Script.dialogue.endDialogue();
        Script.quest.setQuestHelperState("ch4_dialogue_kya_council", 2);
    }

    public static void End_Torture()
    {
        Script.dialogue.endDialogue();
        // Same close-out as End, followed by the extra steps of the failed ending.
        Script.quest.setQuestHelperState("ch4_dialogue_kya_council", 2);

        Script.quest.setQuestHelperState("ch4_mara_appears", 1);

        // All six council actors are disabled before the scene change.
        ScriptShadows.disable_actor("evanger_npc");
        ScriptShadows.disable_actor("valkarin_npc");
        ScriptShadows.disable_actor("evanger_devourer");
        ScriptShadows.disable_actor("valkarin_devourer");
        ScriptShadows.disable_actor("ch4_mara");
        ScriptShadows.disable_actor("mara_devourer");

        // Saving is disabled before the scene change to the prison.
        ScriptShadows.disable_save();

        // Loads the prison scene at the teleport flag; the remaining arguments are passed as they
        // stand.
        Game.Instance.ChangeScene("ch4_prison", "ch4_teleport_flag", true, true, string.Empty, false, false);
    }

}
