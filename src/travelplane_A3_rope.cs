/*
 * Rope crossing that fades out, teleports the player to travelpoint_B3_flag after 1 s, shows map
 * name "#2515", and fades back after another 0.5 s.
 */
using UnityEngine;

public class travelplane_A3_rope : ObjectScript
{
	public travelplane_A3_rope()
	{

	}

	public override void OnInteract()
	{
        ScriptShadows.disable_controls();
        ScriptShadows.fade_in(0f, 1f);
		// The wait call names this class and its FadeIn method as strings, and the same applies to
		// FadeOut, so these strings must match the method names.
		ScriptShadows.wait(1f, "travelplane_A3_rope", "FadeIn");
	}

	public static void FadeIn()
	{
        ScriptShadows.teleport_player("travelpoint_B3_flag");
		ScriptShadows.map_entering("#2515");
		ScriptShadows.wait(0.5f, "travelplane_A3_rope", "FadeOut");
	}

	public static void FadeOut()
	{
        ScriptShadows.fade_out(0f, 1f);
        ScriptShadows.enable_controls();
	}

	public override void OnHit(float damage)
	{
		
	}

	public override void OnDeath()
	{

	}
}
