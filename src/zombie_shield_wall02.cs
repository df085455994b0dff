/*
 * On start, after base.Start, turns zombie_shield_wall02 to face dd_walls_spawner02_helper; the
 * other handlers are empty.
 */
using UnityEngine;

public class zombie_shield_wall02 : ActorScript
{
    public override void Start()
    {
        base.Start();
        
    	ScriptShadows.look_at("zombie_shield_wall02", "dd_walls_spawner02_helper");
    }

    public override void OnInteract()
    {
    }
    
    public override void OnHit(float damage)
    {
    }
    
    public override void OnDeath()
    {
    }
}
