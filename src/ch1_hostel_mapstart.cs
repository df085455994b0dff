/*
 * On map start, disables the ghost actor and sets its minimum health percentage to 0.9. It then
 * spawns or removes the DLC wraith depending on DLC availability and quest progress.
 */
using UnityEngine;

public class ch1_hostel_mapstart : MapScript 
{
    public FollowingProjectile soulEatProjectile;

    public override void Start ()
    {
        base.Start();

        Script.actor.enableActor(false, "ishkai_ghost");
        Script.actor.setActorMinimumHealthPercentage("ishkai_ghost", 0.9f);
        DLC();
    }
    
    public void DLC()
    {
        if(DLCManager.IsDLCAvailable("dlc_arcanum"))
        {
	        // Runs once per save, because the helper state set to 2 below blocks later entries.
	        // The wraith is spawned only if it is missing or already dead.
	        if((Script.quest.getQuestState("arcanum_secret_sub_3") == (int)QuestManager.STATE.ACTIVE || Script.quest.getQuestState("arcanum_secret_sub_3") == (int)QuestManager.STATE.SUCCEEDED) && Script.quest.getQuestHelperState("dlc_arc_wraith_h_init") != 2)
	        {
	        	Script.quest.setQuestHelperState("dlc_arc_wraith_h_init", 2);
	        	Actor arc_wraith = Script.actor.getActor("dlc_arc_wraith_3");
	        	if((arc_wraith == null) || (arc_wraith && arc_wraith.isDead))
	        	{
	            	Script.actor.spawner.spawn("dlc_arc_wraith_spawn_point", "dlc_arc_wraith_spawner", "dlc_arc_wraith_3", 0, -1);
	        	}
	        }
        } 
        else 
        {
            // Without the DLC, a living wraith is removed from the scene.
            Actor wraith = Script.actor.getActor("dlc_arc_wraith_3");
			if(wraith && !wraith.isDead)
	      	{
	             wraith.RemoveFromScene();
	      	}
        }
    }
}
