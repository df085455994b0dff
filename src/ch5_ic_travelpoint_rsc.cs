/*
 * Locks controls and shows a player popup. After the duration the popup returns, LoadMap restores
 * controls, disables this travel point and loads the Razor supply camp.
 */
using UnityEngine;

public class ch5_ic_travelpoint_rsc : ObjectScript
{
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.disable_controls();
		Script.CallWithDelay(ScriptShadows.add_player_popup("#13015"), LoadMap);
	}

	public static void LoadMap()
	{
		ScriptShadows.enable_controls();
		Script.obj.makeInteractable("ch5_ic_travelpoint_rsc", false);
		ScriptShadows.load_level("ch5_razor_supply_camp", "ch5_rsc_travelpoint_ic_flag", true);
	}
}
