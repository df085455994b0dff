/*
 * Shows a single three-second popup the first time a player enters.
 */
using UnityEngine;
public class ch4_fep_barkbox_fortress : Trigger
{
	private bool m_triggered = false;

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !m_triggered)
		{
			m_triggered = true;
			ScriptShadows.add_player_popup("#11465", 3f);
		}
	}
}
