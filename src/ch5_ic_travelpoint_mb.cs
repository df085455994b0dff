/*
 * Does nothing unless "darius" has been learned. Then, if the availability check passes, it
 * switches to darius_meta when another character is active and loads ch5_border_defences at its
 * ice-caverns flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class ch5_ic_travelpoint_mb : ObjectScript
{
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		if (ScriptShadows.is_learned_player("darius"))
		{
			List<Utils.PlayableCharacters> forbiddenCharacters = new List<Utils.PlayableCharacters>() {
				Utils.PlayableCharacters.Darius
			};
			if (!ScriptShadows.checkPlayerAvailability(true, forbiddenCharacters)) {
				return;
			}
			if (!ScriptShadows.is_player("darius_meta"))
			{
				ScriptShadows.switch_to_player("darius_meta", false);
			}
			ScriptShadows.load_level("ch5_border_defences", "ch5_mb_travelpoint_ic_flag", true);
		}
	}
}
