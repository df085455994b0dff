/*
 * Disables the dream switch while a player-tagged collider is inside this trigger and re-enables
 * it on exit, remembering the collider that entered.
 */
using UnityEngine;

public class WorldSwitchDisabler : Trigger
{
	private Collider m_playerInTrigger;

	private bool m_setWorldSwitch;

	private void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			ScriptShadows.enable_dreamswitch(enable: false);
			m_playerInTrigger = col;
		}
	}

	private void OnTriggerExit(Collider col)
	{
		// Any player-tagged collider that leaves re-enables the switch.
		if (IsPlayerTag(col))
		{
			ScriptShadows.enable_dreamswitch(enable: true);
			m_playerInTrigger = null;
		}
	}
}
