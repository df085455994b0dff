using UnityEngine;

public class ch4_hm_book17 : ObjectScript
{
    public override void OnHit(float damage)
    {
        // Called by ActorScript when hit.
    }

    public override void OnDeath()
    {
        // Called by ActorScript when killed.
    }

    /// <summary>
    /// Gives the book and removes the pickup so it can't be taken twice.
    /// </summary>
    public override void OnInteract()
    {
        ScriptShadows.add_item("book_17");
        ScriptShadows.disable_actor("ch4_hm_book17");
    }
}
