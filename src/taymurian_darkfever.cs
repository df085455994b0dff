/*
 * Death handler for the darkfever boss, sharing ch3_conclavefight_counter with taymurian_berserker
 * and using the same threshold of 9. The death that finds 9 finishes main3_8, grants experience,
 * locks input and starts the EndBattle chain; earlier deaths only add one. Every death plays the
 * sub-boss bark. The chain runs by class and method name through ScriptShadows.wait: fade, staging
 * krek, then dialogue.
 */
using UnityEngine;

public class taymurian_darkfever : ActorScript
{
    public override void OnDeath()
    {
        // Compared before the increment, so a death at 8 only raises it to 9 and the following
        // death ends the fight.
        if (Script.quest.getQuestHelperState("ch3_conclavefight_counter") == 9)
        {
            Script.quest.setQuestFinished("main3_8", 11);
            ScriptShadows.add_exp(10000);

            ScriptShadows.disable_controls();
            ScriptShadows.disable_cutscene_skip();
            ScriptShadows.wait(2f, "taymurian_darkfever", "EndBattle01");
        }

        else
        {
            int temp01 = Script.quest.getQuestHelperState("ch3_conclavefight_counter");
            temp01 = temp01 + 1;
            Script.quest.setQuestHelperState("ch3_conclavefight_counter", temp01);
        }

        ScriptShadows.bark(PlayerController.BarkType.BARK_SUBBOSS_DEAD);
    }
    /// <summary>
    /// Fades the screen, then schedules EndBattle02 two seconds later.
    /// </summary>
    public static void EndBattle01()
    {
        ScriptShadows.fade_in(0f, 1f);
        ScriptShadows.wait(2f, "taymurian_darkfever", "EndBattle02");
    }
    /// <summary>
    /// Behind the fade, disables both boss actors, teleports the player and spawns krek, walking it
    /// to its helper. It then fades back and waits 3.5 s before EndBattle03.
    /// </summary>
    public static void EndBattle02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.disable_actor("taymurian_darkfever");
        ScriptShadows.disable_actor("taymurian_berserker");
        ScriptShadows.teleport_player("ch3_con_bossfightend_helper_player");
        ScriptShadows.spawn_npc_object("ch3_con_bossfightend_helper_krek", "krek", "ch3_dur_krek", string.Empty, 1.0f, 0.0f, 0.0f);
        ScriptShadows.move_to("ch3_dur_krek", "ch3_con_bossfightend_helper_krek2");
        ScriptShadows.look_at_player("ch3_dur_krek");
        ScriptShadows.player_look_at("ch3_dur_krek");
        ScriptShadows.fade_out(0f, 1f);
        ScriptShadows.wait(3.5f, "taymurian_darkfever", "EndBattle03");
    }
    /// <summary>
    /// Unlocks input and skip, ends any running dialogue, and starts the krek dialogue by its
    /// script path rather than its short name.
    /// </summary>
    public static void EndBattle03()
    {
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        Script.dialogue.endDialogue(true);
        ScriptShadows.start_dialogue("ch3_taymuria/dialogue_krek_conclave_start.lua", true);
    }

    public override void OnInteract()
    {

    }

    public override void OnHit(float damage)
    {
    }

}
