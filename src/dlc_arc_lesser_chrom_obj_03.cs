/*
 * Starts the fight with the third lesser chromaton when its sub-quest is at state 4. The
 * interaction locks itself and runs ChromatonActivationCs. That coroutine blocks saving, the F3
 * travel point and the area's nav mesh obstacle, then summons the chromaton as hostile. Two
 * seconds later it moves the sub-quest to 5, makes the actor targettable, takes the blue heart,
 * locks the other three objects and raises barrier 03. The matching chromaton's OnDeath undoes the
 * save block, obstacle, travel point and barrier.
 */
using System.Collections; 
using System.Collections.Generic; 
using UnityEngine; 

public class dlc_arc_lesser_chrom_obj_03 : ObjectScript 
{
	/// <summary>
	/// These are set in the editor as an optional pair; the material is swapped only when both are
	/// assigned.
	/// </summary>
	public Renderer targetRenderer;
	public Material colorMaterial;
	
	public override void OnInteract()
	{
		// At any sub-quest state other than 4, the interaction does nothing.
		if(Script.quest.getQuestState("arcanum_secret_sub_3") == 4)
		{
			Script.obj.makeInteractable(m_object, false);
			Game.DoCoroutine(ChromatonActivationCs());
		}
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
	
	public IEnumerator ChromatonActivationCs()
	{
		Script.camera.cameraTransition(m_object.gameObject, 1.0f, 2.0f, 1.0f, 0.05f);
		ScriptShadows.disable_save();
		Script.obj.makeInteractable("dlc_arc_travelpoint_interier_F3", false);
		Script.actor.setNavMeshObstacleEnabled("dlc_arc_lesser_chromaton_obstacle", true);
		yield return new WaitForSeconds(1.0f);
		Script.actor.makeHostile("dlc_arc_lesser_chromaton_03", true);
		Script.actor.summon("dlc_arc_lesser_chromaton_03");
		Script.fx.spawnFX("fx_lesser_chromaton_activation_spawner", "lesser_chromaton_03_helper");
		if(targetRenderer != null && colorMaterial != null)
		{
			targetRenderer.material = colorMaterial;
		}
		yield return new WaitForSeconds(2.0f);
		Script.actor.makeHostile("dlc_arc_lesser_chromaton_03", true);
		Script.quest.setQuestState("arcanum_secret_sub_3", 5);
		Script.actor.makeTargettable("dlc_arc_lesser_chromaton_03", true);
		if(ScriptShadows.has_item("special_dlc_arc_chromaton_heart_blue"))
		{
			ScriptShadows.remove_item("special_dlc_arc_chromaton_heart_blue", 1);
		}
		// Locking the other three objects stops a second chromaton from being started during this
		// fight.
		Script.obj.makeInteractable("dlc_arc_lesser_chrom_obj_01", false);
		Script.obj.makeInteractable("dlc_arc_lesser_chrom_obj_02", false);
		Script.obj.makeInteractable("dlc_arc_lesser_chrom_obj_04", false);
		// The barrier is named fx_lesser_chromaton_barrier_03 so that the chromaton's OnDeath can
		// switch it off by that name.
		Script.fx.spawnFX("fx_lesser_chromaton_barrier_spawner", "lesser_chromaton_barrier_helper", "fx_lesser_chromaton_barrier_03", false);
		
	}
	
	
}
