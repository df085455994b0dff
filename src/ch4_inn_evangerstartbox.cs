/*
 * Trigger volume that starts the dialogue_kyallisar_evangerinn dialogue once, the first time the
 * player enters while the ch4pentanera helper is 1.
 */
using UnityEngine;

public class ch4_inn_evangerstartbox : Trigger
{
	private bool m_entered;

	public void OnTriggerEnter(Collider col)
	{
        if (IsPlayerTag(col))
        {
			if(m_entered == false && Script.quest.getQuestHelperState("ch4pentanera") == 1){
				m_entered = true;
				ScriptShadows.start_dialogue ("dialogue_kyallisar_evangerinn", true);
			}
        }
	}
}
