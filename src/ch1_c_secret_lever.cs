/*
 * When pulled while the dd_secret01paka helper state is below 3, opens the poison door and
 * trapdoor passage. It plays the animations and effects, removes the obstacle, disables the poison
 * trap's RPG, sets both helper states to 3 and autosaves.
 */
using UnityEngine;

public class ch1_c_secret_lever : ObjectScript  {
	
	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("dd_secret01paka") < 3)
		{
			ScriptShadows.play_custom_actor_animation("poison_door", "open");
			
			Script.fx.spawnFX("gate_open_spawner", "dungeon_demo_trapdoor01_kolizia");
			
			ScriptShadows.remove_obstacle("dungeon_demo_trapdoor01_kolizia");
			
			Script.fx.spawnFX("fx_door2_open_spawner", "dd_key01door_helper");
			
			ScriptShadows.enable_save();
			
			Script.cutscene.playObjectAnimation("dd_secret01paka", "pull", true);
			
			ScriptShadows.disable_interaction("dd_secret01paka");
			
			// Setting 3 makes every later pull fail the check above.
			Script.quest.setQuestHelperState("dd_secret01paka", 3);
			
			ScriptShadows.disable_RPG("ch1_crypts_poisontrap");
			
			Script.quest.setQuestHelperState("dd_secret01damagebox", 3);
		
			ScriptShadows.autosave(false);
		}
	}
	
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{		
	}
}
