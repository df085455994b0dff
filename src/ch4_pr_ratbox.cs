/*
 * Hides thirteen meta players from the map while the player is inside this trigger and shows them
 * again on exit. The two lists hold the same names in the same order. Each player disabled on
 * entry is therefore enabled again on exit.
 */
using UnityEngine;

public class ch4_pr_ratbox : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			ScriptShadows.disable_map_player("kalig_meta");
			ScriptShadows.disable_map_player("evia_meta");
			ScriptShadows.disable_map_player("jasker_meta");
			ScriptShadows.disable_map_player("zaar_meta");
			ScriptShadows.disable_map_player("ishkai_meta");
			ScriptShadows.disable_map_player("ironclad_meta");
			ScriptShadows.disable_map_player("sebekan_meta");
			ScriptShadows.disable_map_player("woodman_meta");
			ScriptShadows.disable_map_player("wasp_meta");
            ScriptShadows.disable_map_player("darius_meta");
			ScriptShadows.disable_map_player("falon_meta");
			ScriptShadows.disable_map_player("carissa_meta");
			ScriptShadows.disable_map_player("devourer_meta");
		}
	}
    /// <summary>
    /// A name added to the entry list must also be added here, or that player stays disabled from
    /// the map after the player leaves.
    /// </summary>
    public void OnTriggerExit(Collider col)
    {
		if (IsPlayerTag(col))
		{
			ScriptShadows.enable_map_player("kalig_meta");
			ScriptShadows.enable_map_player("evia_meta");
			ScriptShadows.enable_map_player("jasker_meta");
			ScriptShadows.enable_map_player("zaar_meta");
			ScriptShadows.enable_map_player("ishkai_meta");
			ScriptShadows.enable_map_player("ironclad_meta");
			ScriptShadows.enable_map_player("sebekan_meta");
			ScriptShadows.enable_map_player("woodman_meta");
			ScriptShadows.enable_map_player("wasp_meta");
            ScriptShadows.enable_map_player("darius_meta");
			ScriptShadows.enable_map_player("falon_meta");
			ScriptShadows.enable_map_player("carissa_meta");
			ScriptShadows.enable_map_player("devourer_meta");
		}
    }
}
