/*
 * Sets up the map on load: Start runs OnEnter and then OnPostEnter. OnEnter sets obstacles, boss
 * hostility and whether the coffin can be used, based on quest helper states. OnPostEnter picks
 * the arrival bark.
 */
using UnityEngine;

public class ch2_it2_mapstart : MapScript
{
    public override void Start()
    {
        base.Start ();
        OnEnter();
        OnPostEnter();
    }

    public void OnEnter()
    {       
        ScriptShadows.map_entering("#2562");       
        Script.quest.setQuestHelperState("travel_check", 2);

        Script.actor.setNavMeshObstacleEnabled ("ch2_it2_bf_obstacle", false);
        Script.actor.makeHostile("it_2_lich_boss", false);
        // The puzzle obstacle stays enabled until "ch2_it2_puzzle_done" reaches 2, which the
        // boulder collider sets when the puzzle is solved.
        Script.actor.setNavMeshObstacleEnabled ("ch2_it2_puzzle_obstacle", (Script.quest.getQuestHelperState("ch2_it2_puzzle_done") != 2));

        // The coffin opens only once the boss state is 2, the value the lich's OnDeath writes.
        // Otherwise the coffin barrier effect is spawned again.
        bool open = (Script.quest.getQuestHelperState("it_guardianbossdead_II") == 2);
        Script.obj.makeInteractable("it_hrobka", open);

        if (!open)
            Script.fx.spawnFX ("fx_spawner_barrier_coffin", "ch2_it_coffin_barrier_helper", "fx_barrier_coffin_it2_bf", false);
    }

    public void OnPostEnter()
    {       
        // State 1 is moved to 2, so the new-location bark plays once. Any other value, including
        // 0, gives the "again" bark.
        if (Script.quest.getQuestHelperState("new_location_impt2") == 1)
        {
            Script.quest.setQuestHelperState("new_location_impt2", 2);
            ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_NEW);
        }
        else
        {
            ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_AGAIN);
        }      
    }
}
