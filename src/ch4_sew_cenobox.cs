/*
 * Plays a bark once when the player enters while helper "ch4_sew_cenobox_once" is 2. The helper is
 * set to 3 first, so later entries do nothing. After the shared bark, at most one extra bark
 * follows. It is picked by the first of Kalig, eria or archer that is learned.
 */
using UnityEngine;

public class ch4_sew_cenobox : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			if (Script.quest.getQuestHelperState("ch4_sew_cenobox_once") == 2)
			{
				Script.quest.setQuestHelperState("ch4_sew_cenobox_once", 3);
				
				Script.showBark(Game.player, 12108, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
				
				if(ScriptShadows.is_learned_player("Kalig"))
				{
					Script.showBark(Game.player, 12718, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
				}
				else if(ScriptShadows.is_learned_player("eria"))
				{
					Script.showBark(Game.player, 12719, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
				}
				else if(ScriptShadows.is_learned_player("archer"))
				{
					Script.showBark(Game.player, 12720, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
				}
			}
		}
	}
}
