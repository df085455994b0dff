/*
 * When the player first enters and Zaar is not yet learned, this switches to the spirit player if
 * still in the real world, then starts the blind demon dialogue 0.1 seconds later through
 * StartDialogueBSP, looked up by name.
 */
using UnityEngine;
public class ch2_bsp_blinddemonbox : Trigger
{
	/// <summary>
	/// Set on the first qualifying entry and never cleared here, so the dialogue starts at most
	/// once per instance.
	/// </summary>
	bool m_entered;
	public void OnTriggerEnter(Collider col)
	{
		if ((IsPlayerTag(col) && ((!(m_entered) && !(ScriptShadows.is_learned_player("Zaar"))))))
		{
			m_entered = true;
			if (!ScriptShadows.is_dreamworld()) { ScriptShadows.switch_to_player("spirit",false); }
			ScriptShadows.wait(0.1f,"ch2_bsp_blinddemonbox","StartDialogueBSP");
		}
	}
	
	public static void StartDialogueBSP()
	{
		ScriptShadows.start_dialogue("dialogue_blinddemon_start2",true);
	}
}
