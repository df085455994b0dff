/*
 * Interacting gives the note_jiishaletter5 item and disables the ch1_hos_jiishaletter5 object.
 */
using UnityEngine;

public class ch1_hos_jiishaletter5 : ObjectScript {


	public override void OnInteract()
	{
		Script.actor.addPlayerItem("note_jiishaletter5");
		Script.actor.enableObjects(false, "ch1_hos_jiishaletter5");
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
