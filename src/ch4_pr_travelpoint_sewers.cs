/*
 * Interacting loads the ch4_sewers level at ch4_sew_prisonexit_flag; hits and death do nothing.
 */
using UnityEngine;

public class ch4_pr_travelpoint_sewers : ObjectScript
{
	override public void OnHit(float damage)
	{
	}
		
	override public void OnDeath()
	{
	}

	override public void OnInteract()
	{
		ScriptShadows.load_level("ch4_sewers", "ch4_sew_prisonexit_flag", true);
	}
}
