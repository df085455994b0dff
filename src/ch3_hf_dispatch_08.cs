/*
 * Reading the dispatch adds note_dispatch08 to the inventory and hides the dispatch actor.
 */
using UnityEngine;

public class ch3_hf_dispatch_08 : ObjectScript
{
    public ch3_hf_dispatch_08() : base()
    {
    }

    public override void OnInteract()
    {
        ScriptShadows.add_item("note_dispatch08", string.Empty, null, false);
        ScriptShadows.disable_actor("ch3_hf_dispatch_08");
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }
}
