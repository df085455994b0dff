/*
 * Disables interaction on the object named tazne_zviera right after base.Start runs; the hit,
 * death and interact handlers are empty.
 */
using UnityEngine;

public class tazne_zviera : ObjectScript
{
	// Use this for initialization
	public override void Start()
	{
		base.Start();
		ScriptShadows.disable_interaction("tazne_zviera");
	}
	
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
	
	public override void OnInteract()
	{
	}
}
