/*
 * Tiberius talks, then fights, and his death is one of two conditions for ending the guard fight.
 * On death he restores music, shows a popup, sets ch4tiberiusdead to 2, drops the protector seal,
 * raises cruelty and autosaves. If all guards are already dead, he also sets main4_7 to 5 and
 * opens every obstacle and door. Otherwise main4_7 becomes 4, and malfagon_guard finishes the
 * fight when the last guard dies.
 */
using UnityEngine;

public class ch4_tiberius : ActorScript
{
    #region ActorScript implementation

    public override void OnInteract()
    {
		// Saving stays off from here until the fight ends. Only the all-guards-dead branch below,
		// or the last guard's death, turns it back on.
		ScriptShadows.disable_save ();
		ScriptShadows.start_dialogue ("dialogue_kyallisar_tiberius", true);
    }

    public override void OnHit(float damage)
    {

    }

    public override void OnDeath()
    {
        MusicPlayer.Play("common");
        ScriptShadows.add_actor_popup("ch4_tiberius", "#11362", 3);
        Script.quest.setQuestHelperState("ch4tiberiusdead", 2);
        // The seal is dropped in the world, so the guard script later sets main4_7 by whether the
        // player picked it up.
        Script.spawn.spawnItem("special_protectorseal", 1u, transform.position, true, string.Empty, IItem.DropRarity.COMMON, default(Vector3), -1);
        Script.karma.increaseCruelty();

        if (Script.quest.getQuestHelperState("ch4_allguarddead") == 2)
        {
            ScriptShadows.enable_save();
            Script.quest.setQuestState("main4_7", 5);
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
        else
        {
            Script.quest.setQuestState("main4_7", 4);
        }
		
		ScriptShadows.autosave (false); 
    }
	#endregion
}
