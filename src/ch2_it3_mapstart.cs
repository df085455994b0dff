/// <summary>
/// On map load, Start calls OnEnter then OnPostEnter, then lifts quest "main1_5B" to 11 if the
/// sarcophagus is opened (helper state 2); it never lowers the quest. OnEnter sets the boss
/// non-hostile and disables its obstacle on every load. While the boss lives, OnEnter also locks
/// the sarcophagus behind a barrier effect; once the boss is dead and the sarcophagus is unopened,
/// it makes it interactable again. OnPostEnter plays the new-location bark once, by flipping
/// "new_location_impt3" from 1 to 2, and the return bark on every other load.
/// </summary>
public class ch2_it3_mapstart : MapScript
{
    public override void Start()
    {
        base.Start();
        OnEnter();
        OnPostEnter();

        if (Script.quest.getQuestHelperState("ch2_it3_hrobka") == 2)
        {
            if (Script.quest.getQuestState("main1_5B") < 11)
            {
                Script.quest.setQuestState("main1_5B", 11);
            }
        }
    }

	public void OnEnter()
    {
        ScriptShadows.map_entering("#2563");
        Script.quest.setQuestHelperState("travel_check", 3);
        
        Script.actor.makeHostile("guard_lich_it_3_boss", false);
        Script.actor.setNavMeshObstacleEnabled("ch2_it3_bf_obstacle", false);
        if (Script.quest.getQuestHelperState("ch2_it3_deadboss") != 2)
        {
            Script.obj.makeInteractable("it_hrobka", false);
            Script.fx.spawnFX("fx_spawner_barrier_coffin", "ch2_it_coffin_barrier_helper", "fx_barrier_coffin_it3_bf", false);
        }
        else if (Script.quest.getQuestHelperState("ch2_it3_hrobka") == 1)
        {
            Script.obj.makeInteractable("it_hrobka", true);
        }
    }

    public void OnPostEnter()
    {
        if (Script.quest.getQuestHelperState("new_location_impt3") == 1)
        {
            Script.quest.setQuestHelperState("new_location_impt3", 2);
            ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_NEW);
        }
        else
        {
            ScriptShadows.bark(PlayerController.BarkType.BARK_LOCATION_AGAIN);
        }
    }
}
