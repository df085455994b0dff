/*
 * Interacting adds book_27 to the player's items and then disables the actor named ch5_sw_book27.
 */
using UnityEngine;

public class ch5_sw_book27 : ObjectScript
{
    public override void OnDeath()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
        ScriptShadows.add_item("book_27", string.Empty, null, false);
        ScriptShadows.disable_actor("ch5_sw_book27");
    }
}
