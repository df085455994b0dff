/*
 * Actor script whose death, hit and interact hooks do nothing, while every damage attempt is
 * passed on to the ch1_h_carissa_proxy component of the helper named "carissa_proxy".
 */
using UnityEngine;

public class ch1_h_carissa : ActorScript
{
    public override void OnDeath()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
    }

    protected override void OnDamageAttempt(Actor source, float damage, GameObject damager, DamageConfig cfg)
    {
        // The helper is looked up again on each damage attempt rather than cached.
        Helper proxy = Script.getHelper("carissa_proxy");
        proxy.GetComponent<ch1_h_carissa_proxy>()._OnDamageAttempt(source, damage, damager, cfg);
    }
}
