/*
 * Interacting gives the note_jiishaletter3 item and disables the ch1_hos_jiishaletter3 object.
 */
using UnityEngine;

public class ch1_hos_jiishaletter3 : ObjectScript {


	public override void OnInteract()
	{
		Script.actor.addPlayerItem("note_jiishaletter3");
		Script.actor.enableObjects(false, "ch1_hos_jiishaletter3");
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
