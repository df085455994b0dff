/*
 * Picking up the staff adds staff_leg_03 to the inventory and hides the objects named staff_chit.
 */
using UnityEngine;

public class ch3_hc_staff : ObjectScript
{
    public ch3_hc_staff() : base()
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
        ScriptShadows.add_item("staff_leg_03", string.Empty, null, false);
        Script.actor.enableObjects(false, "staff_chit");
    }
}
