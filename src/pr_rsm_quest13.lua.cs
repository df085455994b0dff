using UnityEngine;

/// <summary>
/// On the first player entry while main0_1 is below 13, shows "#62021". Bark02 follows, shows
/// "#62022", sets main0_1 to 13 and turns world switching back on.
/// </summary>
public class pr_rsm_quest13 : Trigger {
    /// <summary>
    /// Without this flag, a second entry before Bark02 runs would schedule Bark02 again.
    /// </summary>
    private bool entered = false;
	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			if (Script.quest.getQuestState("main0_1") < 13 && !entered)
            {
                entered = true;
                // The value returned by add_player_popup is used as the delay before Bark02.
                ScriptShadows.wait(ScriptShadows.add_player_popup("#62021", 2f, VoiceoverManager.Priority.High, null, true), "pr_rsm_quest13", "Bark02");
            }
		}
	}
    public static void Bark02()
    {
        ScriptShadows.add_player_popup("#62022", 3f, VoiceoverManager.Priority.High, null, true);
        Script.quest.setQuestState("main0_1", 13);
        ScriptShadows.enable_dreamswitch(true);
    }
}
