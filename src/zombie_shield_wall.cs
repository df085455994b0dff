/*
 * On start, after base.Start, turns zombie_shield_wall to face dd_walls_spawner01_helper; the
 * other handlers are empty.
 */
using UnityEngine;

public class zombie_shield_wall : ActorScript
{
    public override void Start()
    {
        base.Start();
        
    	ScriptShadows.look_at("zombie_shield_wall", "dd_walls_spawner01_helper");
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
