/*
 * A platform that forwards each hit, with its damage and itself, to the single onHit delegate. The
 * shooter boss assigns that delegate, and navigationPoint marks where the boss stands on the
 * platform.
 */
using UnityEngine;

public class ch2_out_bossfight_platform : ObjectScript
{
    public delegate void OnHitDelegate(float damage, ch2_out_bossfight_platform platform);
    public OnHitDelegate onHit;
    public Transform navigationPoint;

    public override void OnInteract() { }

    public override void OnHit(float damage)
    {
        if (onHit != null)
        {
            onHit(damage, this);
        }
    }

    public override void OnDeath() { }
}
