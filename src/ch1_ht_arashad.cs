/*
 * Responds to interaction. In the demo mode it may show a player popup bark; otherwise it opens
 * this actor's dialogue.
 */
using System.Collections;
using UnityEngine;

public class ch1_ht_arashad : ActorScript
{
	private bool canBark = true;

	public ch1_ht_arashad()
	{
	}

	public override void OnInteract()
	{
		if (Game.demo_mode == Game.GAME_MODE.DEMO_GAMESCON)
		{
			if (Game.player && !Game.player.canDialogue && canBark)
			{
				Script.player.addPlayerPopup("evia_meta", 5071);
				// This blocks repeat barks until BarkDisabler restores the flag seven seconds
				// later.
				canBark = false;
				Game.DoCoroutine(BarkDisabler());
			}
		}
		else
		{
			ScriptShadows.start_dialogue("dialogue_arashad");
		}
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	private IEnumerator BarkDisabler()
	{
		yield return new WaitForSeconds(7f);
		canBark = true;
	}
}
