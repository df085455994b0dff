/*
 * Picking up the note adds "notesew_09" to the items and disables this actor, so it can be taken
 * only once.
 */
using UnityEngine;

public class ch4_sew_notesew09 : ObjectScript
{
	public override void OnInteract()
	{
		ScriptShadows.add_item("notesew_09", string.Empty, null, false);
		ScriptShadows.disable_actor("ch4_sew_notesew09");
	}
	public override void OnHit(float damage) { }
	public override void OnDeath() { }
}
