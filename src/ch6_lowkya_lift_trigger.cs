/*
 * Starts the lift dialogue only on the first player entry; m_entered is per instance and is not
 * stored anywhere else.
 */
using UnityEngine;

public class ch6_lowkya_lift_trigger : Trigger
{
	private bool m_entered = false;

    public void OnTriggerEnter (Collider col) {
		if(IsPlayerTag(col)) {
			if(!m_entered) {
				m_entered = true;
				Script.dialogue.startDialogue("dialogue_lowkya_lift", true, true);
			}
		}
    }
}
