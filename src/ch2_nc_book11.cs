/*
 * Interacting gives the book_11 item and disables the ch2_nc_book11 actor; the hit and death
 * handlers do nothing.
 */
using UnityEngine;

public class ch2_nc_book11 : ObjectScript
{
    public override void OnInteract()
    {
        ScriptShadows.add_item("book_11","");
        ScriptShadows.disable_actor("ch2_nc_book11");
    }    
    
    public override void OnHit(float damage)
    {
    }
    
    public override void OnDeath()
    {
    }
}
