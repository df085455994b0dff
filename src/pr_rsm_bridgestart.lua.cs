using UnityEngine;

/// <summary>
/// The first real-world entry by the player shows "#62023" and schedules Bark02 thirty seconds
/// later.
/// </summary>
public class pr_rsm_bridgestart : Trigger {
	private bool m_entered;
	

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			if (!m_entered)
			{
                // An entry in the dream world leaves m_entered unset, so the bark waits for a
                // real-world entry.
                if (!(ScriptShadows.is_dreamworld()))
                {
                    m_entered = true;
                    ScriptShadows.add_player_popup("#62023", 3f, VoiceoverManager.Priority.High, null, true);
                    ScriptShadows.wait(30f, "pr_rsm_bridgestart", "Bark02");
                }

			}
		}
		
	}
    public static void Bark02()
    {
        // If pr_rsm_bridge_checkbox has set this to 2 within the 30 seconds, or the player is in
        // the dream world, "#62024" is skipped.
        if (Script.quest.getQuestHelperState("pr_rsm_bridge_checkbox") == 1 && !(ScriptShadows.is_dreamworld()))
        {
            ScriptShadows.add_player_popup("#62024", 3f, VoiceoverManager.Priority.High, null, true);
        }
        
    }
}
