/*
 * Shows two chained popups the first time a player enters while eria is enabled. Entering as
 * another character leaves the trigger armed for a later entry.
 */
using UnityEngine;
public class ch4_fep_barkbox_castrum : Trigger
{
	private bool m_triggered = false;

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && ScriptShadows.is_enabled_player("eria") && !m_triggered)
		{
			m_triggered = true;
			ScriptShadows.wait(ScriptShadows.add_player_popup("#13702", 2f), "ch4_fep_barkbox_castrum", "BarkEvia");
		}
	}

	public static void BarkEvia()
	{
		ScriptShadows.add_player_popup("#13703", 3f);
	}
}
