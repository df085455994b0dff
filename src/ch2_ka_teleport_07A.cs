/*
 * Moves an entering player to ch2_ka_teleport_02_flag after 1.3 seconds of effects; other
 * colliders are ignored.
 */
using UnityEngine;

public class ch2_ka_teleport_07A : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (!base.IsPlayerTag(col))
		{
			return;
		}
		// Teleport, which is named in the wait call, re-enables controls once the player has
		// moved.
		ScriptShadows.disable_controls();
		ScriptShadows.start_particle("2798 OUTLAW_StunningHowl");
		Script.fx.spawnFX("fx_teleport_puzzle_kogogaak", "ch2_ka_teleport_07A", false);
		ScriptShadows.wait(1.3f, "ch2_ka_teleport_07A", "Teleport");
	}

	public static void Teleport()
	{
		ScriptShadows.teleport_player("ch2_ka_teleport_02_flag");
		ScriptShadows.enable_controls();
	}
}
