/*
 * Interacting requires Jasker to be available, then switches to jasker_meta, shows a popup and
 * locks both controls and cutscene skipping. The two waits name OpenGate01 and OpenGate02 as
 * callbacks, and OpenGate02 restores controls and skipping and loads ch4_fallen_eagle_fortress at
 * its travel-point flag.
 */
using System.Collections.Generic;

public class ch6_fep_travelpoint_fef : ObjectScript
{
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		List<Utils.PlayableCharacters> list = new List<Utils.PlayableCharacters>();
		list.Add(Utils.PlayableCharacters.Jasker);
		// If Jasker can't be made available, the method returns before any switch, popup, lock or
		// level load.
		if (!ScriptShadows.checkPlayerAvailability(true, list))
		{
			return;
		}
		ScriptShadows.switch_to_player("jasker_meta");
		ScriptShadows.wait(ScriptShadows.add_player_popup("#13415", 2f), "ch4_travelpoint_fef", "OpenGate01");
		Script.actor.stopPlayer();
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
	}

	public static void OpenGate01()
	{
		ScriptShadows.wait(1f, "ch4_travelpoint_fef", "OpenGate02");
	}

	public static void OpenGate02()
	{
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.load_level("ch4_fallen_eagle_fortress", "ch4_fef_travelpoint_pass_flag");
	}
}
