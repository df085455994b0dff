/*
 * Drives the camp beacon for quest main2_12. At state 5 with helper ch3_beaconcheck at 1, it plays
 * three player barks and locks the beacon. At state 6, it lights the beacon and runs a scene built
 * as a chain of static steps, Beacon01 to Beacon07, where each step schedules the next through
 * ScriptShadows.wait with this class and the next method's name. Controls and cutscene skip stay
 * off from OnInteract until Beacon07, which restores them, marks helpers and sets main2_12 to 8.
 */
using UnityEngine;

public class ch3_bc_beacon : ObjectScript
{

    public override void OnInteract() 
    {
        // Setting ch3_beaconcheck to 2 stops this branch from running again, and at state 5 the
        // border camp map script stops making the beacon interactable once the helper is 2.
        if (Script.quest.getQuestState("main2_12") == 5 && Script.quest.getQuestHelperState("ch3_beaconcheck") == 1)
        {
            Script.quest.setQuestHelperState("ch3_beaconcheck", 2);
            Script.showBark(Game.player, 6320, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
            Script.showBark(Game.player, 6321, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
            Script.showBark(Game.player, 6322, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
            Script.obj.makeInteractable(m_object, false);
        }    

        // This is a separate if rather than an else, but main2_12 cannot be both 5 and 6, so at
        // most one branch runs per interaction.
        if (Script.quest.getQuestState("main2_12") == 6)
        {
            ScriptShadows.disable_controls();
            ScriptShadows.disable_cutscene_skip();
            Script.fx.spawnFXOnActor("fx_beacon_fire_spawner", "ch3_bc_beacon", false);
            Script.enableHelper("ch3_bc_beacon_fire", true);
            ScriptShadows.wait(2.5f,"ch3_bc_beacon","Beacon01");
        }
    }

    public static void Beacon01()
    {
        ScriptShadows.player_look_at("ch3_bc_beaconguard");
        ScriptShadows.look_at_player("ch3_bc_beaconguard");
        // The delay before Beacon02 is the value add_player_popup returns, so the next step
        // follows the popup rather than a fixed time.
        ScriptShadows.wait(ScriptShadows.add_player_popup("#6323", 2f, VoiceoverManager.Priority.High),"ch3_bc_beacon","Beacon02");
    }

    public static void Beacon02()
    {
        ScriptShadows.wait(ScriptShadows.add_player_popup("#6324", 2f, VoiceoverManager.Priority.High),"ch3_bc_beacon","Beacon03");
    }

    public static void Beacon03()
    {
        ScriptShadows.add_actor_popup("ch3_bc_beaconguard", "#6325", 2f);
        ScriptShadows.wait(3.5f,"ch3_bc_beacon","Beacon04");
    }

    public static void Beacon04()
    {
        ScriptShadows.fade_in(0f, 1f);
        ScriptShadows.wait(1.5f,"ch3_bc_beacon","Beacon05");
    }

    public static void Beacon05()
    {
        ScriptShadows.teleport_player("ch3_bc_kirihelper_zaar");
        ScriptShadows.enable_actor("ch3_bc_kiri");
        ScriptShadows.player_look_at("ch3_bc_kiri");
        ScriptShadows.look_at_player("ch3_bc_kiri");
        ScriptShadows.wait(1.5f,"ch3_bc_beacon","Beacon06");
    }

    public static void Beacon06()
    {
        ScriptShadows.fade_out(0f, 1f);
        ScriptShadows.stop_particle("168 O_campfire01");
        ScriptShadows.wait(1f,"ch3_bc_beacon","Beacon07");
    }
    public static void Beacon07()
    {
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
        Script.quest.setQuestHelperState("ch3kiribeacon", 2);
        Script.quest.setQuestHelperState("ch3kiricamp", 2);
        Script.obj.makeInteractable("ch3_bc_beacon",false);
        // The border camp map script checks for state 8 or higher to relight the beacon fire on
        // later map loads.
        Script.quest.setQuestState("main2_12", 8);
    }

    public override void OnHit(float damage) 
    {
    }

    public override void OnDeath() 
    {
    }
}
