/*
 * Interacting loads "ch2_outlands" at hexa flag D. Hits and death do nothing.
 */
using UnityEngine;

public class ch2_sc_travelpoint_out_d : ObjectScript
{
    public override void OnDeath() { }

    public override void OnHit(float damage) { }

    public override void OnInteract()
    {
		ScriptShadows.load_level ("ch2_outlands", "o_travelpoint_hexaD_flag", true);

    }
}
