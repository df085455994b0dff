/*
 * Opens the gate with one key07: it plays the open animation, blocks further interaction, sets
 * main2_5 to 3 and spawns an effect. The collision obstacle is removed two seconds later; without
 * the key the player barks locked.
 */
using UnityEngine;

public class ch1_c_bonegate : ObjectScript  {

	public override void OnInteract()
	{
		if (ScriptShadows.has_item("key07"))
		{
			GetComponent<ObjectAnimator>().PlayAnimation("open");

			ScriptShadows.disable_interaction("ch1_c_bonegate");

			ScriptShadows.remove_item("key07", 1);

			Script.quest.setQuestState("main2_5", 3);

			// DisableObstacle is passed by name as a string, so renaming that static method breaks
			// this delayed call.
			ScriptShadows.wait(2f, "ch1_c_bonegate", "DisableObstacle");

			Script.fx.spawnFX("fx_spawner_key_door_open", "ch1_c_bonegate_kolizia");
		}
		else
		{
			ScriptShadows.bark(PlayerController.BarkType.BARK_LOCKED);
		}
	}
	
	public static void DisableObstacle()
	{
		ScriptShadows.remove_obstacle("ch1_c_bonegate_kolizia");
	}
	
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{		
	}
}
