/*
 * Interacting gives the note_jiishaletter4 item, disables the object of that name and sets the
 * ch1tholesura helper to 2.
 */
using UnityEngine;

public class ch1_hos_jiishaletter4 : ObjectScript {


	public override void OnInteract()
	{
		Script.actor.addPlayerItem("note_jiishaletter4");
		Script.actor.enableObjects(false, "ch1_hos_jiishaletter4");
		Script.quest.setQuestHelperState("ch1tholesura", 2);
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
