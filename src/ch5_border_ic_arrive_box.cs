/*
 * When the player enters the trigger, the active character switches to darius_meta or
 * devourer_meta. Then "ch5_in_bastion" is set to 2 and fifteen other meta characters are disabled
 * on the map.
 */
using UnityEngine;

public class ch5_border_ic_arrive_box : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			// Darius is picked only if he is enabled and devourer_meta is not already the player.
			// In every other case, including when devourer_meta is current, the switch targets
			// devourer_meta.
			if (Game.Instance.IsPlayerEnabled("darius_meta") && Game.player.uniqueName != "devourer_meta")
			{
				Game.Instance.SwitchPlayer("darius_meta", false, false, true, false);
			}
			else
			{
				Game.Instance.SwitchPlayer("devourer_meta", false, false, true, false);
			}
			// Value 2 follows the 1 that ch5_mb_travelpoint_ic writes when the player heads to the
			// ice caverns.
			Script.quest.setQuestHelperState("ch5_in_bastion", 2);
			ScriptShadows.disable_map_player("kalig_meta");	
			ScriptShadows.disable_map_player("evia_meta");
			ScriptShadows.disable_map_player("jasker_meta");
			ScriptShadows.disable_map_player("ishkai_meta");
			ScriptShadows.disable_map_player("zaar_meta");
			ScriptShadows.disable_map_player("ironclad_meta");
			ScriptShadows.disable_map_player("sebekan_meta");
			ScriptShadows.disable_map_player("woodman_meta");
			ScriptShadows.disable_map_player("wasp_meta");
			ScriptShadows.disable_map_player("carissa_meta");
			ScriptShadows.disable_map_player("falon_meta");
			ScriptShadows.disable_map_player("shadowhand_meta");
			ScriptShadows.disable_map_player("draconite_meta");
			ScriptShadows.disable_map_player("necromancer_meta");
			ScriptShadows.disable_map_player("chromaton_meta");
		}
	}
}
