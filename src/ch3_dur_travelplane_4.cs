/*
 * Works like the other travel planes, with a black fade, a teleport in FadeIn and controls
 * restored in FadeOut. Here the way in is gated on Zaar, and entering swaps the player to a
 * metamorph form and hides the other map avatars, which leaving shows again.
 */
using UnityEngine;
using System.Collections.Generic;

public class ch3_dur_travelplane_4 : ObjectScript
{
	public bool toInterier = false;

	public override void OnInteract()
	{
		// 4234	locked eagle passage  --> blaze zaar only

		// check if blaze/devourer is in party
		List<Utils.PlayableCharacters> playerList = new List<Utils.PlayableCharacters>
		{
			Utils.PlayableCharacters.Zaar,
		};
		// Leaving (toInterier false) always starts the fade. Entering needs the party check on
		// Zaar to pass; if it fails, nothing happens and controls are never disabled.
		if (ScriptShadows.checkPlayerAvailability(true,playerList) || !toInterier)
		{
			ScriptShadows.disable_controls();
			GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 1.0f, 1.0f, new GuiFaderController.OnEndCallback(FadeIn), new GuiFaderController.OnEndCallback(FadeOut));
		}
	}

	public void FadeIn()
	{
		if (toInterier)
		{
			ScriptShadows.teleport_player("travelpoint_4b");
			ScriptShadows.map_entering("#2543");

			// activate Zaar / Devourer if Zaa / Devourer metamorph is available
			if (Game.Instance.IsPlayerEnabled("zaar_meta") && Game.player.uniqueName != "devourer_meta")
			{
				// zaar_meta is chosen only when it is enabled and the current player is not
				// devourer_meta. A player already in devourer_meta form goes through the else
				// branch and is switched to devourer_meta, as is any case where zaar_meta is
				// disabled.
				Game.Instance.SwitchPlayer("zaar_meta",false,false,true,false); // at the moment the player is jumping !!!
			}
			else
			{
				Game.Instance.SwitchPlayer("devourer_meta",false,false,true,false); // at the moment the player is jumping !!!
			}

			// 4236 locked eagle passage	--> disable map-avatars
			ScriptShadows.disable_map_player("kalig_meta");
			ScriptShadows.disable_map_player("evia_meta");
			ScriptShadows.disable_map_player("jasker_meta");
			ScriptShadows.disable_map_player("ishkai_meta");
			ScriptShadows.disable_map_player("ironclad_meta");
			ScriptShadows.disable_map_player("sebekan_meta");
			ScriptShadows.disable_map_player("woodman_meta");
			ScriptShadows.disable_map_player("wasp_meta");
			ScriptShadows.disable_map_player("carissa_meta");
			ScriptShadows.disable_map_player("falon_meta");
			ScriptShadows.disable_map_player("darius_meta");
			ScriptShadows.disable_map_player("shadowhand_meta");
			ScriptShadows.disable_map_player("draconite_meta");
			ScriptShadows.disable_map_player("necromancer_meta");
			ScriptShadows.disable_map_player("chromaton_meta");
		}
		else
		{
			// Leaving shows the same fifteen map avatars that entering hides, but it does not
			// switch the player back from the metamorph form.
			ScriptShadows.teleport_player("travelpoint_4a");
			ScriptShadows.map_entering("#2525");

			// 4236 locked eagle passage	--> enable map-avatars
			ScriptShadows.enable_map_player("kalig_meta");
			ScriptShadows.enable_map_player("evia_meta");
			ScriptShadows.enable_map_player("jasker_meta");
			ScriptShadows.enable_map_player("ishkai_meta");
			ScriptShadows.enable_map_player("ironclad_meta");
			ScriptShadows.enable_map_player("sebekan_meta");
			ScriptShadows.enable_map_player("woodman_meta");
			ScriptShadows.enable_map_player("wasp_meta");
			ScriptShadows.enable_map_player("carissa_meta");
			ScriptShadows.enable_map_player("falon_meta");
			ScriptShadows.enable_map_player("darius_meta");
			ScriptShadows.enable_map_player("shadowhand_meta");
			ScriptShadows.enable_map_player("draconite_meta");
			ScriptShadows.enable_map_player("necromancer_meta");
			ScriptShadows.enable_map_player("chromaton_meta");
		}
	}

	// Fade Controls to on
	public void FadeOut()
	{
		ScriptShadows.enable_controls();
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
