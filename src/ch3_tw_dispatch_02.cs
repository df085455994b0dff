/*
 * Interacting gives the note_dispatch02 item and then disables the ch3_tw_dispatch_02 actor.
 */
using UnityEngine;

public class ch3_tw_dispatch_02 : ObjectScript
{
	public override void OnInteract()
	{
		ScriptShadows.add_item("note_dispatch02","");
		ScriptShadows.disable_actor("ch3_tw_dispatch_02");
	}
	
	public override void OnHit(float damage){}
	public override void OnDeath(){}
}
