/*
 * Interacting adds the book item and disables this actor, so the book cannot be picked up twice.
 */
using UnityEngine;

public class ch1_hc_book02 : ObjectScript {

    public override void OnInteract()
    {
        ScriptShadows.add_item("book_02");
        ScriptShadows.disable_actor("ch1_hc_book02");
    }

    public override void OnHit(float damage){}
    public override void OnDeath(){}
}
