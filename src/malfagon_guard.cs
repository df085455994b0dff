/// <summary>
/// Guard death handler for the Tiberius fight, driven by the shared ch4_allguarddead_counter
/// helper. Each death adds one to the counter. Group 0 guards open the first two door pairs once it
/// reaches 5, and group 1 guards open the third pair at 9. Past 14 the guards count as all dead,
/// and if Tiberius is also dead, saving returns, main4_7 is set and every obstacle and door opens.
/// </summary>
public class malfagon_guard : ActorScript
{
    /// <summary>
    /// Picks which early gates this guard's death can open. Values other than 0 and 1 open none.
    /// </summary>
    public int enemyGroup = 0;


    #region ActorScript implementation 
    public override void OnDeath()
    {
        int todo = Script.quest.getQuestHelperState("ch4_allguarddead_counter");
        Script.quest.setQuestHelperState("ch4_allguarddead_counter", todo+1);

        switch (enemyGroup)
        {
            case 0:
                // Only the dying guard's own group checks its threshold. For example, if the fifth
                // death is a group 1 guard, doors 1 and 2 stay shut until a later group 0 guard
                // dies.
                if (Script.quest.getQuestHelperState("ch4_allguarddead_counter") >= 5)
                {
                    Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_01", false);
                    Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_02", false);

                    Script.playHelperAnimation("hm_door_01_right", "open");
                    Script.playHelperAnimation("hm_door_01_left", "open");
                    Script.playHelperAnimation("hm_door_02_right", "open");
                    Script.playHelperAnimation("hm_door_02_left", "open");
                }
                break;

            case 1:
                if (Script.quest.getQuestHelperState("ch4_allguarddead_counter") >= 9)
                {
                    Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_03", false);

                    Script.playHelperAnimation("hm_door_03_right", "open");
                    Script.playHelperAnimation("hm_door_03_left", "open");
                }
                break;

            default:
                break;
        }

        


        // The test is strictly greater than 14, so the fifteenth death of any guard using this
        // script ends the fight, whatever its group.
        if (Script.quest.getQuestHelperState("ch4_allguarddead_counter") > 14)
        {
            // This is set even while Tiberius lives, so his own death handler can finish the fight
            // instead.
            Script.quest.setQuestHelperState("ch4_allguarddead", 2);
            if (Script.quest.getQuestHelperState("ch4tiberiusdead") == 2)
            {
                ScriptShadows.enable_save();

                // The seal gives state 6 and its absence gives 5. ch4_tiberius sets 5 when he dies
                // last, without checking the seal.
                if (ScriptShadows.has_item("special_protectorseal"))
                {
                    Script.quest.setQuestState("main4_7", 6);
                }
                else
                {
                    Script.quest.setQuestState("main4_7", 5);
                }

                Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_01", false);
                Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_02", false);
                Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_03", false);
                Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_04", false);
                Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_05", false);
                Script.actor.setNavMeshObstacleEnabled("tiberius_fight_obstacle_06", false);

                Script.playHelperAnimation("hm_door_01_right", "open");
                Script.playHelperAnimation("hm_door_01_left", "open");
                Script.playHelperAnimation("hm_door_02_right", "open");
                Script.playHelperAnimation("hm_door_02_left", "open");
                Script.playHelperAnimation("hm_door_03_right", "open");
                Script.playHelperAnimation("hm_door_03_left", "open");
                Script.playHelperAnimation("hm_door_04_right", "open");
                Script.playHelperAnimation("hm_door_04_left", "open");
                Script.playHelperAnimation("hm_door_05_right", "open");
                Script.playHelperAnimation("hm_door_05_left", "open");
                Script.playHelperAnimation("hm_door_06_right", "open");
                Script.playHelperAnimation("hm_door_06_left", "open");
            }
        }
    }

    public override void OnInteract()
    {
    }

    public override void OnHit(float damage)
    {
    }
    #endregion
}
