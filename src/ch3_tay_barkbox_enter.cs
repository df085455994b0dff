/*
 * Starts the opening Taymurian dialogue one second after the player first enters; m_entered stops
 * later entries from scheduling it again.
 */
using UnityEngine;

public class ch3_tay_barkbox_enter : Trigger
{
	public bool m_entered;
	public virtual void OnTriggerEnter(UnityEngine.Collider col)
	{
		if(col.tag != "player") { return; }
			
		if(!m_entered)
		{
			m_entered = true;
			
			Script.CallWithDelay(1.0f, Dialogue);
		}
	}

	public static void Dialogue()
	{
		Script.dialogue.startDialogue("dialogue_taymuria_starting_dialogue", true, true);
	}
}
