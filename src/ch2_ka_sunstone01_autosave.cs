using UnityEngine;

/// <summary>
/// Autosaves once: the box deactivates itself on the first collider of any kind.
/// </summary>
public class ch2_ka_sunstone01_autosave : Trigger
{
	//================================================
	
	
	
	//=================================================
		
	public void OnTriggerEnter(Collider col)
	{
		gameObject.SetActive(false);
		ScriptShadows.autosave(false);
	}
}
