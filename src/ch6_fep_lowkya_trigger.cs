/*
 * On the player's first entry only, shows a two-second player popup whose text key depends on
 * whether darius_meta has been learned.
 */
using UnityEngine;

public class ch6_fep_lowkya_trigger : Trigger
{
	private bool m_entered;

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !m_entered)
		{
			m_entered = true;
			if (ScriptShadows.is_learned_player("darius_meta"))
			{
				ScriptShadows.add_player_popup("#13416", 2f);
			}
			else
			{
				ScriptShadows.add_player_popup("#13417", 2f);
			}
		}
	}
}
