/*
 * Autosaves once, on the first player-tagged entry into the trigger.
 */
using UnityEngine;

public class ch1_c_autosave_box : Trigger  {

	private bool _autosaved;

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !_autosaved)
		{
			ScriptShadows.autosave(false);
			
			_autosaved = true;
		}
	}
}
