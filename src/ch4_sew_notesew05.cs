/*
 * Interacting adds the item notesew_05 and then disables actor ch4_sew_notesew05; hits and death
 * do nothing.
 */
using UnityEngine;

public class ch4_sew_notesew05 : ObjectScript
{
	public override void OnInteract ()
	{
		ScriptShadows.add_item ("notesew_05", string.Empty, null, false); 
		ScriptShadows.disable_actor ("ch4_sew_notesew05");
	}
	
	public override void OnHit (float damage)
	{
	}
	
	public override void OnDeath ()
	{
	}
}
