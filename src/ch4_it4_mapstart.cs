/// <summary>
/// Map script for this level. Start sets travel_check to 2, announces the map, clears both boss
/// nav-mesh obstacles and makes the Sebekan group non-hostile. It also makes the paragon door
/// interactable only when evia_meta is enabled, plays common music and runs the DLC setup. Item
/// pickups advance side5_101 and the DLC seal quest.
/// </summary>
public class ch4_it4_mapstart : MapScript
{
    #region MapScript implementation

    public override void Start()
    {
        base.Start();
		Script.quest.setQuestHelperState("travel_check", 2);	
		ScriptShadows.map_entering ("#2517");
        Script.actor.setNavMeshObstacleEnabled("ch4_it4_guard_general_obstacle", false);
        Script.actor.setNavMeshObstacleEnabled("ch4_it4_nefrit_sebekan_obstacle", false);
        // The Sebekan fight trigger turns these three actors hostile again when that fight starts.
        Script.actor.makeHostile("nefir_sebekan", false);
        Script.actor.makeHostile("priest_companion_1", false);
        Script.actor.makeHostile("warrior_companion_1", false);
        Script.obj.makeInteractable("ch4_it4_paragondoor", ScriptShadows.is_enabled_player("evia_meta"));
        MusicPlayer.Play("common");
        DLC();
    }

    public void DLC()
    {
        if (DLCManager.IsDLCAvailable("dlc_necropolis"))
        { 
            // With the DLC, the lich boss setup runs once, when the curse quest is at state 8.
            // Setting the helper to 2 stops later loads from repeating it.
            if (Script.quest.getQuestState("necrophage_curse_4_201") == 8 && Script.quest.getQuestHelperState("dlc_necro_it4_init") != 2)
            {
                Script.quest.setQuestHelperState("dlc_necro_it4_init", 2);
                var boss = Script.actor.getActor("dlc_necro_guard_lich_boss");
                // The boss spawns only when it is missing or dead, so a living one is never
                // doubled.
                if (boss == null || (boss && boss.isDead))
                {
                    Script.actor.spawner.spawn("dlc_necro_lich_spawn_point", "dlc_necro_lich_boss_spawner", "dlc_necro_guard_lich_boss", 0, -1);
                }
            }
        }
        else
        {
            // Without the DLC, a living lich boss left in the scene is removed.
            var boss = Script.actor.getActor("dlc_necro_guard_lich_boss");
            if (boss && !boss.isDead)
            {
                boss.RemoveFromScene();
            }
        }
    }

    public override void OnPickItem(string name)
    {
        base.OnPickItem(name);

        if (name == "special_bonekey1")
        {
            // Each bonekey pickup moves side5_101 one step. States below 2 go to 2, states 2 or 3
            // go to 4, and states of 4 or more are left unchanged.
            if (Script.quest.getQuestState("side5_101") < 2)
                Script.quest.setQuestState("side5_101", 2);
            else if (Script.quest.getQuestState("side5_101") < 4)
                Script.quest.setQuestState("side5_101", 4);
        }

        // The third seal sets the curse quest to 9 and marks its helper done, but only when the
        // DLC is available.
        if (DLCManager.IsDLCAvailable("dlc_necropolis") && name == "special_dlc_necro_seal_03")
        {
            Script.quest.setQuestState("necrophage_curse_4_201", 9);
            Script.quest.setQuestHelperState("dlc_necro_seal_3_done", 2);
        }
    }
    #endregion
}
