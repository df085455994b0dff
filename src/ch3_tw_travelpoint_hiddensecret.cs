/*
 * Interacting loads ch3_hidden_fortress at the ch3_hid_travelpoint_wildssec_flag point; hits and
 * death do nothing.
 */
using UnityEngine;

public class ch3_tw_travelpoint_hiddensecret : ObjectScript
{
	public override void OnDeath(){}
	public override void OnHit(float damage) {}

	public override void OnInteract()
	{
		ScriptShadows.load_level("ch3_hidden_fortress", "ch3_hid_travelpoint_wildssec_flag", true);
	}
}
