/*
 * Lever that restarts the linked flamethrower trap sweep, running it in the direction given by
 * foward, each time it is used.
 */
using UnityEngine;

public class ch3_hc_flamethrower_lever : ObjectScript
{
    public ch3_hc_flamethrower_trap_controller puzzle;

    public bool foward;

    public ch3_hc_flamethrower_lever() : base()
    {
    }

    public override void OnDeath()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
        puzzle.StartBurn(foward);
    }
}
