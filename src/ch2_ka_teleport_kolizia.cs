/*
 * Stops the stunning-howl particles when the trigger starts, all 24 that the ch2_ka_teleport A and
 * B triggers start before teleporting the player.
 */
using UnityEngine;

public class ch2_ka_teleport_kolizia : Trigger
{
	/// <summary>
	/// Runs once at start, so any of these particles still playing at that point are turned off.
	/// </summary>
	public override void Start()
	{
		base.Start();
		// Particles 2792 to 2803 are the ones started by triggers 01A to 12A, in that order.
		ScriptShadows.stop_particle("2792 OUTLAW_StunningHowl");
		ScriptShadows.stop_particle("2793 OUTLAW_StunningHowl");
		ScriptShadows.stop_particle("2794 OUTLAW_StunningHowl");
		ScriptShadows.stop_particle("2795 OUTLAW_StunningHowl");
		ScriptShadows.stop_particle("2796 OUTLAW_StunningHowl");
		ScriptShadows.stop_particle("2797 OUTLAW_StunningHowl");
		ScriptShadows.stop_particle("2798 OUTLAW_StunningHowl");
		ScriptShadows.stop_particle("2799 OUTLAW_StunningHowl");
		ScriptShadows.stop_particle("2800 OUTLAW_StunningHowl");
		ScriptShadows.stop_particle("2801 OUTLAW_StunningHowl");
		ScriptShadows.stop_particle("2802 OUTLAW_StunningHowl");
		ScriptShadows.stop_particle("2803 OUTLAW_StunningHowl");
		// Particles 2875 to 2886 are the ones started by triggers 01B to 12B, in that order.
		ScriptShadows.stop_particle("2875 OUTLAW_StunningHowl");
		ScriptShadows.stop_particle("2876 OUTLAW_StunningHowl");
		ScriptShadows.stop_particle("2877 OUTLAW_StunningHowl");
		ScriptShadows.stop_particle("2878 OUTLAW_StunningHowl");
		ScriptShadows.stop_particle("2879 OUTLAW_StunningHowl");
		ScriptShadows.stop_particle("2880 OUTLAW_StunningHowl");
		ScriptShadows.stop_particle("2881 OUTLAW_StunningHowl");
		ScriptShadows.stop_particle("2882 OUTLAW_StunningHowl");
		ScriptShadows.stop_particle("2883 OUTLAW_StunningHowl");
		ScriptShadows.stop_particle("2884 OUTLAW_StunningHowl");
		ScriptShadows.stop_particle("2885 OUTLAW_StunningHowl");
		ScriptShadows.stop_particle("2886 OUTLAW_StunningHowl");
	}
}
