/*
 * On the first player entry while egg_side2_104_2 is 2, 3 or 4, shows a popup for each enabled
 * member among Kalig, eria and archer.
 */
using UnityEngine;
public class ch2_bsp_dragoneggbox_mother : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		// State 4 is what the egg box sets, so entering the egg box first still lets these lines
		// play.
		if (IsPlayerTag(col) && Script.quest.getQuestState("egg_side2_104_2") <= 4 && Script.quest.getQuestState("egg_side2_104_2") > 1 && !m_entered)
		{
			m_entered = true;
			if ((ScriptShadows.is_enabled_player("Kalig")))
			{
				ScriptShadows.add_player_popup("#5619",2f,VoiceoverManager.Priority.High,null,true);
			}
			if ((ScriptShadows.is_enabled_player("eria")))
			{
				ScriptShadows.add_player_popup("#5620",2f,VoiceoverManager.Priority.High,null,true);
			}
			if ((ScriptShadows.is_enabled_player("archer")))
			{
				ScriptShadows.add_player_popup("#5621",2f,VoiceoverManager.Priority.High,null,true);
			}
		}
	}
	
	/// <summary>
	/// Latch set by the first qualifying entry; it is never cleared here.
	/// </summary>
	bool m_entered;
}
