/*
 * Using the book adds book_01 to the inventory and disables the book actor; hits and death do
 * nothing.
 */
using UnityEngine;

public class ch1_st_book01 : ObjectScript
{
    public override void OnInteract()
    {
		ScriptShadows.add_item("book_01","");
        ScriptShadows.disable_actor("ch1_st_book01");
    }
    
    public override void OnHit(float damage)
    {
    }
    
    public override void OnDeath()
    {
    }
}
