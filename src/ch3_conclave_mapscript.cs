/*
 * Sets up the conclave in two steps at start. OnEnter announces the map, sets travel_check to 8
 * and may switch to Zaar. OnPostEnter then sets world visibility from quest helpers: boss-fight
 * blockers, Krek, the ziggurat portal, the werewolf group and the arrival bark. The death menu
 * opens only when zaar_meta dies.
 */
using UnityEngine;

public class ch3_conclave_mapscript : MapScript
{
    public override void Start()
    {
        base.Start();

        OnEnter();

        // Immediate post-enter functions require following map objects to be initialized. Hence we have to split our 
        // map entering function here. OnPostEnter() should generally be used to control world visibility.

        OnPostEnter();
    }

    public override void OnPlayerDeath(PlayerController player)
    {
        base.OnPlayerDeath(player);

        // Display death menu for playable character
        if (player.uniqueName == "zaar_meta")
        {
            Game.DoCoroutine(Game.OpenDeathMenuWithDelay(0.2f));
        }
    }

    public static void OnEnter()
    {
        ScriptShadows.map_entering("#2544");

        Script.quest.setQuestHelperState("travel_check", 8);
        // The switch happens only outside the dreamworld, and only when Zaar is not already active
        // but is enabled and alive.
        if (!Game.isDreamworld && !ScriptShadows.is_player("zaar_meta") && ScriptShadows.is_player_enabled_alive("zaar_meta"))
        {
            ScriptShadows.switch_to_player("zaar_meta", false);
        }       
    }

    public static void OnPostEnter()
    {
        // kamen01, kamen02 and the ch3_con_bossfight_kolizia obstacle, added by the boss-fight
        // start box, are cleared on every map start.
        Script.enableHelper("kamen01", false);
        Script.enableHelper("kamen02", false);
        ScriptShadows.remove_obstacle("ch3_con_bossfight_kolizia");
        // Krek appears only once the conclave intro helper is 2 and while krek_land is not 2, and
        // every other combination hides him.
        if (Script.quest.getQuestHelperState("ch3_krek_conclaveintro")==2)
        {
            if (Script.quest.getQuestHelperState("krek_land") == 2)
            {
                ScriptShadows.disable_actor("ch3_dur_krek");
            }
            else
                ScriptShadows.enable_actor("ch3_dur_krek");
        }
        else
            ScriptShadows.disable_actor("ch3_dur_krek"); 
        // This mirrors ch3_con_startbox: until ch3anteport is 2, the ziggurat travel point stays
        // locked and its portal particle stopped.
        if (Script.quest.getQuestHelperState("ch3anteport")==2)
        {
            ScriptShadows.enable_interaction("ch3_con_travelpoint_ziggurat");
            Script.fx.spawnFX("fx_ziggurat_portal_spawner", "ziggurat_portal_point", false);
        }
        else
        {
            ScriptShadows.disable_interaction("ch3_con_travelpoint_ziggurat");
            ScriptShadows.stop_particle("fx_ziggurat_portal");

        }
        // With ch3werewolfmercy at 2, ten actors are disabled: the werewolf group and the human
        // berserkers spawned by the boss-fight start box.
        if (Script.quest.getQuestHelperState("ch3werewolfmercy")==2)
        {
            ScriptShadows.disable_actor("taymurian_darkfever");
            ScriptShadows.disable_actor("taymurian_berserker_01");
            ScriptShadows.disable_actor("taymurian_berserker_02");
            ScriptShadows.disable_actor("taymurian_berserker_03");
            ScriptShadows.disable_actor("taymurian_berserker_04");
            ScriptShadows.disable_actor("taymurian_berserker_human_darkfever");
            ScriptShadows.disable_actor("taymurian_berserker_human_01");
            ScriptShadows.disable_actor("taymurian_berserker_human_02");
            ScriptShadows.disable_actor("taymurian_berserker_human_03");
            ScriptShadows.disable_actor("taymurian_berserker_human_04");
        }

        // The first arrival plays the new-location bark and sets the helper to 2, and every later
        // arrival plays the return bark.
        if (Script.quest.getQuestHelperState("new_location_conclave") == 1)
        {
            Script.quest.setQuestHelperState("new_location_conclave", 2);
            ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_NEW);
        }
        else
            ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_AGAIN);
    }
}
