/*
 * Autosaves the first time the player enters the trigger; later entries do nothing.
 */
using UnityEngine;

public class h_autosavebox : Trigger
{

	private bool m_trigered;

	public void OnTriggerEnter(Collider col)
	{
		if (!IsPlayerTag(col))
		return;

		if (!m_trigered)
		{
			m_trigered = true;
			ScriptShadows.autosave(false);
		}
	}
}
