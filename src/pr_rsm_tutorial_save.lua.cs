using UnityEngine;

/// <summary>
/// A one-time save tutorial prompt. On player entry while tutorial_save is 1, it sets the flag to 2
/// and shows a Yes/No box whose body joins three localized texts.
/// </summary>
public class pr_rsm_tutorial_save : Trigger {
	

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			if(Script.quest.getQuestHelperState("tutorial_save") == 1)
			{
				Script.quest.setQuestHelperState("tutorial_save", 2);
                string text = GFLanguageManager.GetTextValue(120053) +
                              GFLanguageManager.GetTextValue(120037) +
                              GFLanguageManager.GetTextValue(120038);

                MessageBox.Show(GFLanguageManager.GetTextValue(120060), text, MessageBox.Style.YesNo, delegate (MessageBox.DialogResult result)
                {
                    // The result is tested directly as a condition. Popup "#62014" appears only
                    // when it is true.
                    if (result)
                    {
                        ScriptShadows.add_player_popup("#62014", 3f, VoiceoverManager.Priority.High, null, true);
                    }
                    return;
                }, null);
            }
		}
		
	}

}
