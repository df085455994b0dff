using UnityEngine;

/// <summary>
/// On the player's entry while tutorial06 is at state 1, moves it to 2 and shows a localized
/// message box, so the message appears once.
/// </summary>
public class dd_awakening02 : Trigger
{
	public dd_awakening02()
	{
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		if (!(col.tag != "player") && Script.quest.getQuestHelperState("tutorial06") == 1)
		{
			Script.quest.setQuestHelperState("tutorial06", 2);
			MessageBox.Show(GFLanguageManager.GetText(120062), GFLanguageManager.GetText(120047) + "\n" + GFLanguageManager.GetText(120049));
		}
	}
}
