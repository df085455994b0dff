/*
 * Starts the conclave boss fight when the player enters while Zaar is enabled and helper
 * ch3_conbossfight_init is 1. OnTriggerEnter fades, locks controls, skip and saving, plays an
 * effect on the player and schedules End02 through ScriptShadows.wait. End02 moves the player,
 * spawns the darkfever berserker and four berserkers at named helpers, configures them, raises two
 * helpers and an obstacle, and switches to zaar_meta. End03, two seconds later, restores controls
 * and skip and opens dialogue_darkfever.
 */
using UnityEngine;

public class ch3_con_bossfight_startbox :Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && ScriptShadows.is_enabled_player("Zaar") && Script.quest.getQuestHelperState("ch3_conbossfight_init")==1)
        {
            // Moving the helper to 2 first keeps a repeat entry from restarting the sequence.
            Script.quest.setQuestHelperState("ch3_conbossfight_init", 2);
            ScriptShadows.fade_in(0f, 1f);
            ScriptShadows.disable_controls();
            ScriptShadows.disable_cutscene_skip();
            ScriptShadows.disable_save();
            Script.fx.spawnFXOnActor("fx_conclave_start_spawner", Game.player, false);
            ScriptShadows.wait(2f,"ch3_con_bossfight_startbox","End02");
        }
    }

    public static void End02()
    {
        ScriptShadows.follow_player();
        ScriptShadows.teleport_player("ch3_con_bossfight_helper_player");
        // The actor names given here are the ones the following calls use and the ones the
        // conclave map script disables after ch3werewolfmercy.
        Script.actor.spawner.spawnWith<taymurian_berserker_human_darkfever>("taymurian_berserker_human_darkfever_spawner", "taymurian_berserker_human_darkfever", "ch3_con_bossfight_helper_darkfever",0,-1);
        Script.actor.spawner.spawnWith<taymurian_berserker_human_01>("taymurian_berserker_human_spawner", "taymurian_berserker_human_01", "ch3_con_bossfight_helper_bers01",0,-1);
        Script.actor.spawner.spawnWith<taymurian_berserker_human_01>("taymurian_berserker_human_spawner", "taymurian_berserker_human_02", "ch3_con_bossfight_helper_bers02",0,-1);
        Script.actor.spawner.spawnWith<taymurian_berserker_human_01>("taymurian_berserker_human_spawner", "taymurian_berserker_human_03", "ch3_con_bossfight_helper_bers03",0,-1);
        Script.actor.spawner.spawnWith<taymurian_berserker_human_01>("taymurian_berserker_human_spawner", "taymurian_berserker_human_04", "ch3_con_bossfight_helper_bers04",0,-1);
        Script.actor.setIgnoreOcclusion("taymurian_berserker_human_01", true);
        Script.actor.setIgnoreOcclusion("taymurian_berserker_human_02", true);
        Script.actor.setIgnoreOcclusion("taymurian_berserker_human_03", true);
        Script.actor.setIgnoreOcclusion("taymurian_berserker_human_04", true);
        Script.actor.setIgnoreOcclusion("taymurian_berserker_human_darkfever", true);
        Script.actor.setChaseRadius("taymurian_berserker_human_darkfever", 30f, 30f);
        Script.actor.setChaseRadius("taymurian_berserker_human_01", 30f, 30f);
        Script.actor.setChaseRadius("taymurian_berserker_human_02", 30f, 30f);
        Script.actor.setChaseRadius("taymurian_berserker_human_03", 30f, 30f);
        Script.actor.setChaseRadius("taymurian_berserker_human_04", 30f, 30f);
        // All five start with makeHostile set to false, which is still their state when End03
        // opens dialogue_darkfever.
        Script.actor.makeHostile("taymurian_berserker_human_darkfever",false);
        Script.actor.makeHostile("taymurian_berserker_human_01", false);
        Script.actor.makeHostile("taymurian_berserker_human_02", false);
        Script.actor.makeHostile("taymurian_berserker_human_03", false);
        Script.actor.makeHostile("taymurian_berserker_human_04", false);
        ScriptShadows.player_look_at("taymurian_berserker_human_darkfever");
        ScriptShadows.look_at_player("taymurian_berserker_human_darkfever");
        Script.enableHelper("kamen01", true);
        Script.enableHelper("kamen02", true);
        // OnPostEnter in the conclave map script disables kamen01 and kamen02 and removes this
        // obstacle on every map start.
        ScriptShadows.create_obstacle("ch3_con_bossfight_kolizia");
        ScriptShadows.fade_out(0f, 1f);
        ScriptShadows.switch_to_player("zaar_meta", true);
        ScriptShadows.wait(2f,"ch3_con_bossfight_startbox","End03");

    }

    public static void End03()
    {
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        // Any open dialogue is ended before dialogue_darkfever starts.
        Script.dialogue.endDialogue(true);
        ScriptShadows.player_look_at("taymurian_berserker_human_darkfever");
        ScriptShadows.look_at_player("taymurian_berserker_human_darkfever");
        ScriptShadows.player_look_at("ch3_con_bossfight_helper_darkfever");

        ScriptShadows.start_dialogue("dialogue_darkfever", true);
    }
}
