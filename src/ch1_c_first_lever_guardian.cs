/*
 * When a lever guardian dies, it disables its branch's barrier wall and box effects, turns off the
 * navmesh obstacle, makes the lever interactable again and enables saving. This reverses what
 * ch1_c_first_lever_fight_trigger set up for the same first value.
 */
using UnityEngine;

public class ch1_c_first_lever_guardian : ActorScript  {
	
	public bool first = true;
	
	public override void OnDeath()
	{
		if (first)
		{
			Script.fx.enableFX(false, "barrier_wall_first_g_fight_fx");

			Script.fx.enableFX(false, "barrier_box_first_g_fight_fx");

			Script.actor.setNavMeshObstacleEnabled("first_lever_barrier_obstacle", false);
			
			Script.obj.makeInteractable("first_lever_fight_g", true);

			ScriptShadows.enable_save();
		}
		else
		{
			Script.fx.enableFX(false, "barrier_wall_second_g_fight_fx");

			Script.fx.enableFX(false, "barrier_box_second_g_fight_fx");
			
			Script.actor.setNavMeshObstacleEnabled("second_lever_barrier_obstacle", false);
			
			Script.obj.makeInteractable("second_lever_fight_g", true);
			
			ScriptShadows.enable_save();
		}
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnInteract()
	{
	}
}
