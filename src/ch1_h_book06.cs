/*
 * Interacting adds item "book_06" through ScriptShadows and then disables the "ch1_h_book06"
 * object; hits and death do nothing.
 */
using UnityEngine;

public class ch1_h_book06 : ObjectScript
{
    public override void OnInteract()
    {
        ScriptShadows.add_item("book_06", string.Empty, null, false);
        Script.actor.enableObjects(false, "ch1_h_book06");
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }
}
