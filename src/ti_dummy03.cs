/*
 * Object script with empty hit, interact and death hooks, so it reacts to nothing.
 */
using UnityEngine;

public class ti_dummy03 : ObjectScript
{
    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
    }

    public override void OnDeath()
    {
    }
}
