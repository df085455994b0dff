/*
 * Interacting gives the note_dispatch03 item and then disables the ch3_tw_dispatch_03 actor.
 */
using UnityEngine;

public class ch3_tw_dispatch_03 : ObjectScript
{

	public override void OnInteract()
	{
		ScriptShadows.add_item("note_dispatch03","");
		ScriptShadows.disable_actor("ch3_tw_dispatch_03");
	}
	
	public override void OnHit(float damage){}
	public override void OnDeath(){}	
}
