/*
 * Plays a spoken popup sequence once, when a player-tagged collider enters while the
 * ch4_sew_gatebox helper is at state 1. The lines that follow the opening popup depend on whether
 * Darius or Falon is learned and on which companions are enabled. The QA region replays the same
 * lines as a chain of static methods. Each method queues one popup and passes ScriptShadows.wait
 * the class and method name to call next. Darius runs 01, 02, 03, 05; Falon runs 01, 02, 03, 04,
 * then the Jasker or Evia ending.
 */
using UnityEngine;

public class ch4_sew_gatebox : Trigger
{
		public void OnTriggerEnter (Collider col)
	{
		// The helper moves from 1 to 2 before any popup is queued, so a second entry during the
		// sequence finds state 2 and does nothing.
		if ((IsPlayerTag (col) && (Script.quest.getQuestHelperState ("ch4_sew_gatebox") == 1))) {
			Script.quest.setQuestHelperState ("ch4_sew_gatebox", 2); 
			ScriptShadows.add_player_popup ("#12700", 2, VoiceoverManager.Priority.High, null, true);
			// Darius is checked first, so Falon's lines play only when Darius is not learned. If
			// neither is learned, only the opening popup plays, but the state has still advanced
			// to 2.
			if (ScriptShadows.is_learned_player ("darius")) {
				ScriptShadows.add_player_popup ("#12701", 2, VoiceoverManager.Priority.High, null, true);
				ScriptShadows.add_player_popup ("#12702", 2, VoiceoverManager.Priority.High, null, true);
				ScriptShadows.add_player_popup ("#12703", 2, VoiceoverManager.Priority.High, null, true);  
				// The Evia ending needs eria enabled and ch4eviahelpful at exactly 2.
				if (ScriptShadows.is_enabled_player ("eria") && Script.quest.getQuestHelperState ("ch4eviahelpful") == 2) {
					ScriptShadows.add_player_popup ("#12709", 2, VoiceoverManager.Priority.High, null, true);
					ScriptShadows.add_player_popup ("#12710", 2, VoiceoverManager.Priority.High, null, true);
					ScriptShadows.add_player_popup ("#12711", 3, VoiceoverManager.Priority.High, null, true);
				}
			} else if (ScriptShadows.is_learned_player ("falon")) {
				// This is the Falon branch.
				ScriptShadows.add_player_popup ("#12704", 2, VoiceoverManager.Priority.High, null, true);
				ScriptShadows.add_player_popup ("#12705", 2, VoiceoverManager.Priority.High, null, true);
				ScriptShadows.add_player_popup ("#12706", 2, VoiceoverManager.Priority.High, null, true);
				// Falon prefers the Jasker ending. Because of the else-if, the Evia lines play
				// only when archer is not enabled.
				if (ScriptShadows.is_enabled_player ("archer")) {
					ScriptShadows.add_player_popup ("#12707", 2, VoiceoverManager.Priority.High, null, true);
					ScriptShadows.add_player_popup ("#12708", 3, VoiceoverManager.Priority.High, null, true);
				} else if (ScriptShadows.is_enabled_player ("eria") && Script.quest.getQuestHelperState ("ch4eviahelpful") == 2) {
					ScriptShadows.add_player_popup ("#12709", 2, VoiceoverManager.Priority.High, null, true);
					ScriptShadows.add_player_popup ("#12710", 2, VoiceoverManager.Priority.High, null, true);
					ScriptShadows.add_player_popup ("#12711", 3, VoiceoverManager.Priority.High, null, true);
				}
			}
		}
	}

	
	#region QA
	/// <summary>
	/// These are separate ifs, not else-if, so with both Darius and Falon learned both chains start
	/// at once.
	/// </summary>
	public static void BarkGate01 ()
	{
		if (ScriptShadows.is_learned_player ("darius")) {
			ScriptShadows.wait (ScriptShadows.add_player_popup ("#12701", 2, VoiceoverManager.Priority.High, null, true), "ch4_sew_gatebox", "BarkGate02"); 
		}
		if (ScriptShadows.is_learned_player ("falon")) {
			ScriptShadows.wait (ScriptShadows.add_player_popup ("#12704", 2, VoiceoverManager.Priority.High, null, true), "ch4_sew_gatebox", "BarkGate02"); 
		}
	}
	public static void BarkGate02 ()
	{
		if (ScriptShadows.is_learned_player ("darius")) {
			ScriptShadows.wait (ScriptShadows.add_player_popup ("#12702", 2, VoiceoverManager.Priority.High, null, true), "ch4_sew_gatebox", "BarkGate03"); 
		}
		if (ScriptShadows.is_learned_player ("falon")) {
			ScriptShadows.wait (ScriptShadows.add_player_popup ("#12705", 2, VoiceoverManager.Priority.High, null, true), "ch4_sew_gatebox", "BarkGate03"); 
		}
	}
	/// <summary>
	/// Darius skips BarkGate04 and goes to BarkGate05, which offers only the Evia ending.
	/// </summary>
	public static void BarkGate03 ()
	{
		if (ScriptShadows.is_learned_player ("darius")) {
			ScriptShadows.wait (ScriptShadows.add_player_popup ("#12703", 2, VoiceoverManager.Priority.High, null, true), "ch4_sew_gatebox", "BarkGate05"); 
		}
		if (ScriptShadows.is_learned_player ("falon")) {
			ScriptShadows.wait (ScriptShadows.add_player_popup ("#12706", 2, VoiceoverManager.Priority.High, null, true), "ch4_sew_gatebox", "BarkGate04"); 
		}
	}
	/// <summary>
	/// Both endings can start here together when archer and eria qualify at once, unlike the
	/// else-if in the trigger.
	/// </summary>
	public static void BarkGate04 ()
	{
		if (ScriptShadows.is_enabled_player ("archer")) {
			ScriptShadows.wait (ScriptShadows.add_player_popup ("#12707", 2, VoiceoverManager.Priority.High, null, true), "ch4_sew_gatebox", "BarkJasker01");
		}
		if (ScriptShadows.is_enabled_player ("eria") && Script.quest.getQuestHelperState ("ch4eviahelpful") == 2) {
			ScriptShadows.wait (ScriptShadows.add_player_popup ("#12709", 2, VoiceoverManager.Priority.High, null, true), "ch4_sew_gatebox", "BarkEvia01");
		}
	}
	public static void BarkGate05 ()
	{
		if (ScriptShadows.is_enabled_player ("eria") && Script.quest.getQuestHelperState ("ch4eviahelpful") == 2) {
			ScriptShadows.wait (ScriptShadows.add_player_popup ("#12709", 2, VoiceoverManager.Priority.High, null, true), "ch4_sew_gatebox", "BarkEvia01");
		}
	}
	/// <summary>
	/// The last popups in each chain queue no follow-up.
	/// </summary>
	public static void BarkJasker01 ()
	{
		ScriptShadows.add_player_popup ("#12708", 3, VoiceoverManager.Priority.High, null, true);
	}
	public static void BarkEvia01 ()
	{
		ScriptShadows.wait (ScriptShadows.add_player_popup ("#12710", 2, VoiceoverManager.Priority.High, null, true), "ch4_sew_gatebox", "BarkEvia02");
	}
	public static void BarkEvia02 ()
	{
		ScriptShadows.add_player_popup ("#12711", 3, VoiceoverManager.Priority.High, null, true);
	}
	#endregion
}
