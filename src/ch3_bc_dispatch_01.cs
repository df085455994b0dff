/*
 * Picking up the dispatch through either OnInteract or OnClickOnce adds the note_dispatch01 item
 * and disables the dispatch actor.
 */
using UnityEngine;

public class ch3_bc_dispatch_01 : ObjectScript
{
    public override void OnInteract() 
    {
        ScriptShadows.add_item("note_dispatch01", string.Empty);
        ScriptShadows.disable_actor("ch3_bc_dispatch_01");
    }

    public void OnClickOnce() 
    {
        ScriptShadows.add_item("note_dispatch01", string.Empty);
        ScriptShadows.disable_actor("ch3_bc_dispatch_01");
    }

    public override void OnHit(float damage) 
    {
    }

    public override void OnDeath() 
    {
    }
}
