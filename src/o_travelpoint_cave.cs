/*
 * A two-way cave travel point whose direction is set by toInterier. Using it locks controls and
 * runs a black fade whose two callbacks do the work. FadeIn teleports the player and, going
 * inside, picks the active character and hides thirteen map players; going out, it shows them
 * again. FadeOut advances main2_7, unlocks controls, shows the area name and plays a bark on the
 * first trip inside.
 */
using UnityEngine;

public class o_travelpoint_cave : ObjectScript
{
	/// <summary>
	/// True makes this instance the way in; false makes it the way out.
	/// </summary>
	public bool toInterier = false;
    /// <summary>
    /// Despite the name, true means the first trip inside has already happened; it is set once and
    /// never cleared here, so Bark01 runs at most once per instance.
    /// </summary>
    protected bool m_firstTime = false;

	public o_travelpoint_cave()
	{
	}
	public override void OnDeath()
	{
	}
	public override void OnHit(float damage)
	{
	}
	public override void OnInteract()
	{
		// Controls are re-enabled only in FadeOut, so the fader must invoke that callback or the
		// player stays locked.
		ScriptShadows.disable_controls();
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 1.0f, 1.0f, FadeIn, FadeOut);
	}
	public void FadeIn()
	{
		if (toInterier)
		{
			// Writes only when the value differs; afterwards the state is always 2.
			if (Script.quest.getQuestHelperState("cenotaph_outlands") != 2) Script.quest.setQuestHelperState("cenotaph_outlands", 2);
			ScriptShadows.teleport_player("travelpoint_cave_in");
			
			// Example: if kalig_meta is enabled but dead, evia_meta is enabled and alive, and the
			// current player is not devourer_meta, the chain below switches to evia_meta. If none
			// of the three is enabled and alive, it falls back to devourer_meta.
			bool meta = Game.Instance.IsPlayerEnabled("kalig_meta") || Game.Instance.IsPlayerEnabled("evia_meta") || Game.Instance.IsPlayerEnabled("jasker_meta");
			if ( meta && ((Game.player).uniqueName!="devourer_meta"))
			{
				if (Game.Instance.IsPlayerEnabled("kalig_meta") && !Game.Instance.CheckPlayerDead("kalig_meta"))
				{
					Game.Instance.SwitchPlayer("kalig_meta", false, false, true, false);
				}
				else if (Game.Instance.IsPlayerEnabled("evia_meta") && !Game.Instance.CheckPlayerDead("evia_meta"))
				{
					Game.Instance.SwitchPlayer("evia_meta", false, false, true, false);
				}
				else if (Game.Instance.IsPlayerEnabled("jasker_meta") && !Game.Instance.CheckPlayerDead("jasker_meta"))
				{
					Game.Instance.SwitchPlayer("jasker_meta", false, false, true, false);
				}
				else
				{
					Game.Instance.SwitchPlayer("devourer_meta", false, false, true, false);
				}
			}
			else
			{
				Game.Instance.SwitchPlayer("devourer_meta", false, false, true, false);
			}
        	// These are the same thirteen map players that the way out enables again.
        	ScriptShadows.disable_map_player("zaar_meta");
        	ScriptShadows.disable_map_player("ishkai_meta");
        	ScriptShadows.disable_map_player("ironclad_meta");
        	ScriptShadows.disable_map_player("sebekan_meta");
        	ScriptShadows.disable_map_player("woodman_meta");
        	ScriptShadows.disable_map_player("wasp_meta");
        	ScriptShadows.disable_map_player("carissa_meta");
        	ScriptShadows.disable_map_player("falon_meta");
        	ScriptShadows.disable_map_player("darius_meta");
        	ScriptShadows.disable_map_player("draconite_meta");
        	ScriptShadows.disable_map_player("shadowhand_meta");
        	ScriptShadows.disable_map_player("necromancer_meta");
        	ScriptShadows.disable_map_player("chromaton_meta");
		}
		else
		{
			ScriptShadows.teleport_player("travelpoint_cave_out");
        	ScriptShadows.enable_map_player("zaar_meta");
        	ScriptShadows.enable_map_player("ishkai_meta");
        	ScriptShadows.enable_map_player("ironclad_meta");
        	ScriptShadows.enable_map_player("sebekan_meta");
        	ScriptShadows.enable_map_player("woodman_meta");
        	ScriptShadows.enable_map_player("wasp_meta");
        	ScriptShadows.enable_map_player("carissa_meta");
        	ScriptShadows.enable_map_player("falon_meta");
        	ScriptShadows.enable_map_player("darius_meta");
        	ScriptShadows.enable_map_player("draconite_meta");
        	ScriptShadows.enable_map_player("shadowhand_meta");
        	ScriptShadows.enable_map_player("necromancer_meta");
        	ScriptShadows.enable_map_player("chromaton_meta");
		}
	}
	public void FadeOut()
	{
        // Raises main2_7 to at least 4 on every use in either direction and never lowers a higher
        // state.
        if (Script.quest.getQuestState("main2_7") < 4)
        {
            Script.quest.setQuestState("main2_7", 4);
        }
        ScriptShadows.enable_controls();
        // The area-name key depends on direction: the first key inside, the second outside.
        ScriptShadows.map_entering(toInterier ? "#200817" : "#2511");

	    if (toInterier && !m_firstTime)
	    {
	        m_firstTime = true;

	        Bark01();
	    }
	}

    public void Bark01()
    {
        // Players other than these three get no bark, though m_firstTime is still set.
        if (ScriptShadows.is_player("Kalig"))
        {
            Script.showBark(Game.player, 5240, 2f);
        }
        else if (ScriptShadows.is_player("eria"))
        {
            Script.showBark(Game.player, 5241, 2f);
        }
        else if (ScriptShadows.is_player("archer"))
        {
            Script.showBark(Game.player, 5242, 2f);
        }
    }
}
