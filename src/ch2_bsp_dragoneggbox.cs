/*
 * When the player enters while egg_side2_104_2 is below 4 and not 1, each enabled member among
 * Kalig, eria and archer gets a popup.
 */
using UnityEngine;
public class ch2_bsp_dragoneggbox : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if ((IsPlayerTag(col) && ((Script.quest.getQuestState("egg_side2_104_2") < 4 && Script.quest.getQuestState("egg_side2_104_2") != 1))))
		{
			if ((ScriptShadows.is_enabled_player("Kalig")))
			{
				ScriptShadows.add_player_popup("#5610",2f,VoiceoverManager.Priority.High,null,true);
			}
			if ((ScriptShadows.is_enabled_player("eria")))
			{
				ScriptShadows.add_player_popup("#5611",2f,VoiceoverManager.Priority.High,null,true);
			}
			if ((ScriptShadows.is_enabled_player("archer")))
			{
				ScriptShadows.add_player_popup("#5612",2f,VoiceoverManager.Priority.High,null,true);
			}
			// Setting 4 makes the entry condition false, so this fires once; e.g. states 0, 2 and
			// 3 fire, while 1 and 4 or above do not.
			Script.quest.setQuestState("egg_side2_104_2",4);
		}
	}
}
