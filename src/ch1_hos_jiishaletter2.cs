/*
 * Interacting gives the note_jiishaletter2 item, disables the object of that name and sets the
 * ch1shakkikandsniper helper to 2.
 */
using UnityEngine;

public class ch1_hos_jiishaletter2 : ObjectScript {


	public override void OnInteract()
	{
		Script.actor.addPlayerItem("note_jiishaletter2");
		Script.actor.enableObjects(false, "ch1_hos_jiishaletter2");
		Script.quest.setQuestHelperState("ch1shakkikandsniper", 2);
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
