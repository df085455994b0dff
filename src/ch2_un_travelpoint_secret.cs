/*
 * Interacting loads ch2_broken_spear_pass at the secret point; other scripts enable it only once
 * ch2sebekansecret is 2.
 */
using UnityEngine;

public class ch2_un_travelpoint_secret : ObjectScript
{
	public override void Start()
	{
		base.Start();
	}

	public override void OnInteract()
	{
		ScriptShadows.load_level("ch2_broken_spear_pass", "ch2_bsp_travelpoint_under_secret_flag", true);
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
