/*
 * Ends the dark spasm when the player uses the crystal. OnInteract acts only while helper state
 * ch3darkspasm is 2. Cutscene then plays a camera move and a heal effect, settles the main3_6,
 * main3_7 and main3_8 quests, grants experience, turns character switching back on, autosaves and
 * ends with a bark pair chosen by which characters are learned. StartDialogue01 applies the same
 * quest and reward steps with no camera or waits, then schedules SoulTutorial two seconds later by
 * passing its class and method names to ScriptShadows.wait.
 */
using UnityEngine;

public class ch3_hc_crystal : ObjectScript
{
    public ch3_hc_crystal() : base()
    {
    }

    public override void OnInteract()
    {
        if (Script.quest.getQuestHelperState("ch3darkspasm") == 2)
        {
            // Moving the state to 3 before the coroutine starts means any later interaction,
            // during or after the cutscene, does nothing.
            Script.quest.setQuestHelperState("ch3darkspasm", 3);
            Game.DoCoroutine(Cutscene());
        }
    }

    public System.Collections.IEnumerator Cutscene()
    {
        Script.quest.setQuestHelperState("ch3spasmended", 2);
        Script.camera.cameraTransition(Game.player.gameObject, 1f, 3f, 1f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(1f);

        Script.fx.spawnFXOnActor("fx_spasm_heal_spawner", Game.player.uniqueName, true);
        // A cutscene-aware 4-second wait and then a plain 1-second wait give the heal effect about
        // 5 seconds before the quests change.
        yield return CutsceneWait.WaitForSeconds(4f);
        yield return new WaitForSeconds(1f);

        // main3_6 and main3_7 are finished with result 4 only if they have passed state 1. main3_8
        // is activated only while its state is below 11, so it is not reactivated once it reaches
        // 11 or more.
        if (Script.quest.getQuestState("main3_6") > 1)
            Script.quest.setQuestFinished("main3_6", 4);
        if (Script.quest.getQuestState("main3_7") > 1)
            Script.quest.setQuestFinished("main3_7", 4);
        if (Script.quest.getQuestState("main3_8") < 11)
            Script.quest.setQuestActive("main3_8", true);

        ScriptShadows.disable_interaction("ch3_hc_crystal");
        ScriptShadows.add_exp(10000);
        // The popup call returns a length, and that length plus 4 seconds sets how long the
        // coroutine waits before the barks.
        float delay = ScriptShadows.add_player_popup("#6400", 2f, VoiceoverManager.Priority.High, null, true);
        ScriptShadows.enable_dreamswitch(true);
        ScriptShadows.enable_playerswitch(true);
        ScriptShadows.autosave(false);        
        yield return new WaitForSeconds(delay + 4f);

        // A learned woodman_meta picks the evia pair (20120/20121), or else the zaar pair
        // 20324/20325; with neither, no bark plays. Without woodman, jasker gives 20226/20227 and
        // zaar gives 20322/20323, checked in that order.
        if (ScriptShadows.is_learned_player("woodman_meta"))
        {
            if (ScriptShadows.is_learned_player("evia_meta"))
            {
                Script.showBark(Game.player, 20120, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
                Script.showBark(Game.player, 20121, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
            }
            else if (ScriptShadows.is_learned_player("zaar_meta"))
            {
                Script.showBark(Game.player, 20324, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
                Script.showBark(Game.player, 20325, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
            }
        }
        else if (ScriptShadows.is_learned_player("jasker_meta"))
        {
            Script.showBark(Game.player, 20226, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
            Script.showBark(Game.player, 20227, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
        }
        else if (ScriptShadows.is_learned_player("zaar_meta"))
        {
            Script.showBark(Game.player, 20322, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
            Script.showBark(Game.player, 20323, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
        }
    }

    /// <summary>
    /// Runs the same quest, reward and switching steps as Cutscene without waiting. It does not
    /// touch main3_8 and does not autosave.
    /// </summary>
    public static void StartDialogue01()
    {
        Script.quest.setQuestHelperState("ch3spasmended", 2);
        if (Script.quest.getQuestState("main3_6") > 1)
            Script.quest.setQuestFinished("main3_6", 4);
        if (Script.quest.getQuestState("main3_7") > 1)
            Script.quest.setQuestFinished("main3_7", 4);

        ScriptShadows.disable_interaction("ch3_hc_crystal");
        ScriptShadows.add_exp(10000);
        ScriptShadows.add_player_popup("#6400", 2f, VoiceoverManager.Priority.High, null, true);
        ScriptShadows.enable_dreamswitch(true);
        ScriptShadows.enable_playerswitch(true);
        // The class and method name strings make ScriptShadows.wait call SoulTutorial after 2
        // seconds.
        ScriptShadows.wait(2f, "ch3_hc_crystal", "SoulTutorial");
    }

    public static void SoulTutorial()
    {
        // The tutorial state moves from 1 to 2 only when puppet_counter is above 3; in any other
        // case it is left as it is.
        if (Script.quest.getQuestHelperState("puppet_counter") > 3 && Script.quest.getQuestHelperState("soultutorial") == 1)
        {
            Script.quest.setQuestHelperState("soultutorial", 2);
        }
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }
}
