/*
 * Interacting gives item book_31 and then disables the actor named ch5_it7_book_31.
 */
using UnityEngine;

public class ch5_it7_book_31 : ObjectScript
{
    public override void OnDeath() { }
    public override void OnHit(float damage) { }
    public override void OnInteract()
    {
        ScriptShadows.add_item("book_31");
        ScriptShadows.disable_actor("ch5_it7_book_31");
    }
}
