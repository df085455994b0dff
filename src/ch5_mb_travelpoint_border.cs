/*
 * Interacting loads the border defences level at the flag for arrival from the bastion.
 */
using UnityEngine;

public class ch5_mb_travelpoint_border : ObjectScript
{
    public override void OnHit(float damage) { }
    public override void OnDeath() { }

    public override void OnInteract()
    {
        ScriptShadows.load_level("ch5_border_defences", "ch5_border_travelpoint_bastion_flag");
    }
}
