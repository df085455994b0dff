/*
 * Pickup that adds book_05 to the inventory and then disables its own actor by name.
 */
using UnityEngine;
public class ch1_bg_book05 : ObjectScript
{
    public ch1_bg_book05() { }

    public override void OnDeath()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
        ScriptShadows.add_item("book_05");
        ScriptShadows.disable_actor("ch1_bg_book05");
    }
}
