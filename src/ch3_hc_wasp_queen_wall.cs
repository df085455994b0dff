/*
 * Wall in the queen's arena. Any attempt to damage it, and any hit on it, calls StartBossfight on
 * the linked bf_trigger; the damage attempt runs the base handling first.
 */
using UnityEngine;

public class ch3_hc_wasp_queen_wall : ObjectScript
{
    public ch3_hc_bossfight_enter bf_trigger;

    public ch3_hc_wasp_queen_wall() : base()
    {
    }

    public override void OnDamageAttempt(Actor source, float damage, GameObject damager, DamageConfig cfg)
    {
        base.OnDamageAttempt(source, damage, damager, cfg);
        bf_trigger.StartBossfight();
    }

    public override void OnDeath()
    {
    }

    public override void OnHit(float damage)
    {
        bf_trigger.StartBossfight();
    }

    public override void OnInteract()
    {
    }
}
