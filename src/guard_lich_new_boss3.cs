/*
 * On the boss's death, sets quest "main1_5B" to 10 and "ch2_it3_deadboss" to 2, the state the box,
 * map and sarcophagus scripts check. It then removes both barrier effects and the obstacle, makes
 * the sarcophagus interactable, and barks. Finally it re-enables the saving that was blocked at
 * fight start and autosaves.
 */
using UnityEngine;

public class guard_lich_new_boss3 : ActorScript {

	public override void OnDeath()
	{
		Script.quest.setQuestState("main1_5B", 10);
		Script.quest.setQuestHelperState("ch2_it3_deadboss", 2);
		Script.fx.enableFX(false, "fx_barrier_it3_bf");
		Script.fx.enableFX(false, "fx_barrier_coffin_it3_bf");
		Script.actor.setNavMeshObstacleEnabled("ch2_it3_bf_obstacle", false);
		Script.obj.makeInteractable("it_hrobka", true);
		ScriptShadows.bark(PlayerController.BarkType.BARK_SUBBOSS_DEAD);
        ScriptShadows.enable_save();
        ScriptShadows.autosave(false);
	}

	public override void OnInteract()
	{
	}

	public override void OnHit(float damage)
	{
	}
}
