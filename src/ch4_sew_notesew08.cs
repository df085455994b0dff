/*
 * Picking up the note adds "notesew_08" to the items and disables this actor, so it can be taken
 * only once.
 */
using UnityEngine;

public class ch4_sew_notesew08 : ObjectScript
{
	public override void OnInteract()
	{
		ScriptShadows.add_item("notesew_08", string.Empty, null, false);
		ScriptShadows.disable_actor("ch4_sew_notesew08");
	}
	public override void OnHit(float damage) { }
	public override void OnDeath() { }
}
