/*
 * Shows one popup when a player enters while the helper is at state 1, choosing the line by
 * whether Darius or Falon is learned, with Darius first.
 */
using UnityEngine;

public class ch4_sew_sewersbarkbox : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col) && Script.quest.getQuestHelperState("ch4_sew_sewersbarkbox") == 1) {
			// The state moves to 2 only inside a matching branch, so with neither learned the
			// trigger stays armed for a later entry.
			if (ScriptShadows.is_learned_player ("darius")) {
				ScriptShadows.add_player_popup ("#12109", 3, VoiceoverManager.Priority.High, null, true);
				Script.quest.setQuestHelperState("ch4_sew_sewersbarkbox", 2);
			} else if (ScriptShadows.is_learned_player ("falon")) {
				ScriptShadows.add_player_popup ("#12111", 3, VoiceoverManager.Priority.High, null, true);
				Script.quest.setQuestHelperState("ch4_sew_sewersbarkbox", 2);
			}
		}
	}
}
