using UnityEngine;

/// <summary>
/// Autosaves once: the box deactivates itself when the player first enters.
/// </summary>
public class ch2_ka_sunstone01_autosave : Trigger
{
	//================================================
	
	
	
	//=================================================
		
	public void OnTriggerEnter(Collider col)
	{
		if (!IsPlayerTag(col))
			return;

		gameObject.SetActive(false);
		ScriptShadows.autosave(false);
	}
}
