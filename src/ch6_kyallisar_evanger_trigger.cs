/*
 * Starts the Evanger final-fight start dialogue on the player's first entry only.
 */
using UnityEngine;

public class ch6_kyallisar_evanger_trigger : Trigger
{
	private bool m_entered;

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !m_entered)
		{
			m_entered = true;
			Script.dialogue.startDialogue("dialogue_evanger_finalfight_start");
		}
	}
}
