/*
 * On the first player entry, autosaves and then queues popups for each enabled member among Kalig,
 * eria and archer.
 */
using UnityEngine;
public class ch2_bsp_seb_startbox : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && !_entered)
		{
			_entered = true;
			ScriptShadows.autosave(false);
			if ((ScriptShadows.is_enabled_player("Kalig")))
			{
				ScriptShadows.add_player_popup("#5630",2f,VoiceoverManager.Priority.High,null,true);
			}
			if ((ScriptShadows.is_enabled_player("eria")))
			{
				ScriptShadows.add_player_popup("#5631",2f,VoiceoverManager.Priority.High,null,true);
			}
			if ((ScriptShadows.is_enabled_player("archer")))
			{
				ScriptShadows.add_player_popup("#5632",2f,VoiceoverManager.Priority.High,null,true);
				// The archer gets a second line only when main1_5C is past 1.
				if (Script.quest.getQuestState("main1_5C") > 1)
				{
					ScriptShadows.add_player_popup("#5633",2f,VoiceoverManager.Priority.High,null,true);
				}
			}
		}
	}
	
	/// <summary>
	/// Latch set before the autosave; with no quest condition, the box fires on the first entry
	/// after each instance is created.
	/// </summary>
	bool _entered;
}
