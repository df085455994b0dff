/*
 * Interacting gives the item book_28, then disables the actor registered as ch5_border_book28.
 */
using UnityEngine;

public class ch5_border_book28 : ObjectScript
{
    public override void OnDeath()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
        ScriptShadows.add_item("book_28", string.Empty, null, false);
        ScriptShadows.disable_actor("ch5_border_book28");
    }
}
