using UnityEngine;

/// <summary>
/// A one-time tutorial prompt. On player entry while tutorial_highlight is 1, it sets the flag to 2
/// and shows a Yes/No box. The title and body come from localized text ids, and the body joins two
/// of them.
/// </summary>
public class pr_rsm_tutorial_alt : Trigger {
	

	public void OnTriggerEnter(Collider col)
	{
		if (IsPlayerTag(col))
		{
			if(Script.quest.getQuestHelperState("tutorial_highlight") == 1)
			{
				Script.quest.setQuestHelperState("tutorial_highlight", 2);
                string text = GFLanguageManager.GetTextValue(120053) +
                              GFLanguageManager.GetTextValue(120032);
                // No result handler is passed, so the answer is not acted on here.
                MessageBox.Show(GFLanguageManager.GetTextValue(120059), text, MessageBox.Style.YesNo, null, null);
            }
		}
		
	}

}
