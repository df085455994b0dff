/*
 * Map script for the cavern. Start runs OnEnter and then OnPostEnter, which announce the map,
 * start the common music, record travel_check, set the fireball traps from the staff puzzle state
 * and clear the three bossfight nav-mesh obstacles. OnPostEnter then shows or hides the krek actor
 * and plays a first-visit or return bark. A death of wasp_meta or woodman_meta during the dark
 * spasm opens the death menu after a short delay.
 */
using UnityEngine;

public class ch3_hc_mapstart : MapScript
{
    public ch3_hc_mapstart() : base()
    {
    }

    public override void Start()
    {
        base.Start();
        OnEnter();
        OnPostEnter();
    }

    public override void OnPlayersReady()
    {
        base.OnPlayersReady();
    }

    public void OnEnter()
    {
        ScriptShadows.map_entering("#2540");

        MusicPlayer.Play("common");

        Script.quest.setQuestHelperState("travel_check", 6);

        // The fireball traps stay active once the third staff door has opened (state 4), which
        // matches what the lever cutscene enables.
        Script.enableHelper("fireball_traps_helper", Script.quest.getQuestHelperState("ch3_hc_staff_puzzle") >= 4);

        // These are the same three obstacles the wasp queen clears on death; they are switched off
        // on every entry.
        Script.actor.setNavMeshObstacleEnabled("bossfight_obstacle_1", false);
        Script.actor.setNavMeshObstacleEnabled("bossfight_obstacle_2", false);
        Script.actor.setNavMeshObstacleEnabled("bossfight_obstacle_3", false);
    }

    public void OnPostEnter()
    {
        // The krek actor is shown only when krek_land is exactly 2; every other value hides it.
        if (Script.quest.getQuestHelperState("krek_land") == 2)
        {
            ScriptShadows.enable_actor("ch3_dur_krek");
        }
        else
        {
            ScriptShadows.disable_actor("ch3_dur_krek");
        }

        // State 1 marks the first visit. Moving it to 2 makes every later entry play the return
        // bark.
        if (Script.quest.getQuestHelperState("new_location_hermit") == 1)
        {
            Script.quest.setQuestHelperState("new_location_hermit", 2);
            ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_NEW);
        }
        else
        {
            ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_AGAIN);
        }
    }

    public override void OnPlayerDeath(PlayerController player)
    {
        base.OnPlayerDeath(player);
        // This only applies while ch3darkspasm is 2, the state the crystal needs. Any other death
        // gets only the base handling.
        if (Script.quest.getQuestHelperState("ch3darkspasm") == 2)
        {
            if (player.uniqueName == "wasp_meta" || player.uniqueName == "woodman_meta")
            {
                Game.DoCoroutine(Game.OpenDeathMenuWithDelay(0.2f));
            }
        }
    }
}
