/*
 * Interacting loads level ch4_sewers2 through load_level, passing
 * ch4_sew2_travelpoint_sewers_flag; hits and death do nothing.
 */
using UnityEngine;

public class ch4_sew_travelpoint_sewers2 : ObjectScript
{
	public override void OnHit(float damage)
	{
	}


	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
        ScriptShadows.load_level("ch4_sewers2", "ch4_sew2_travelpoint_sewers_flag", true);
	}
}
