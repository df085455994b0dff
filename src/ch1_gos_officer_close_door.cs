/*
 * When the object named nemek_officer enters, the Nemek chamber door closes with its sound and its
 * navmesh obstacle is enabled again. This reverses the open animation and RemoveKolizia from
 * ch1_gos_nemekchamber_door.
 */
using UnityEngine;

public class ch1_gos_officer_close_door : Trigger
{
	public void OnTriggerEnter(Collider col)
    {
		if(col.gameObject.name == "nemek_officer")
        {
	        Script.playHelperAnimation("nemek_chamber_door_left","close");
	        Script.playHelperAnimation("nemek_chamber_door_right","close");

	        Script.fx.spawnFX("sfx_metal_door_open_1sec","sfx_metal_door_open_1sec",false);

	        Script.actor.setNavMeshObstacleEnabled("nemek_chamber_kolizia",true);
		}
    }
    
}
