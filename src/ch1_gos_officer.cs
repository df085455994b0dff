/*
 * When the officer dies, the officer chamber door opens with its sound and its navmesh obstacle is
 * removed. Four steel wardens spawn at four reinforcement points as gos_steel_warden1 to 4, each
 * set to ignore occlusion. Saving is then re-enabled.
 */
using UnityEngine;

public class ch1_gos_officer : ActorScript
{
    public override void OnInteract()
    {
    }
    
    public override void OnHit(float damage)
    {
    }
    
    public override void OnDeath()
    {
        Script.playHelperAnimation("officer_chamber_door_left","open");
        Script.playHelperAnimation("officer_chamber_door_right","open");

        Script.fx.spawnFX("sfx_metal_door_open_1sec","sfx_metal_door_open_1sec",false);

        // Reverses the obstacle that the office trigger's cutscene enabled when it closed this
        // door.
        Script.actor.setNavMeshObstacleEnabled("officer_chamber_kolizia",false);
        
        Script.actor.spawner.spawn("ch1_gos_reinforcements_point1", "gos_steel_warden", "gos_steel_warden1", 0, -1);
        Script.actor.spawner.spawn("ch1_gos_reinforcements_point2", "gos_steel_warden", "gos_steel_warden2", 0, -1);
        Script.actor.spawner.spawn("ch1_gos_reinforcements_point3", "gos_steel_warden", "gos_steel_warden3", 0, -1);
        Script.actor.spawner.spawn("ch1_gos_reinforcements_point4", "gos_steel_warden", "gos_steel_warden4", 0, -1);

        Script.actor.setIgnoreOcclusion("gos_steel_warden1",true);
        Script.actor.setIgnoreOcclusion("gos_steel_warden2",true);
        Script.actor.setIgnoreOcclusion("gos_steel_warden3",true);
        Script.actor.setIgnoreOcclusion("gos_steel_warden4",true);
        
        // Saving has been off since the office trigger's cutscene began, and only comes back here.
        ScriptShadows.enable_save();
    }
}
