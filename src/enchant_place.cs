/*
 * Interaction opens the runes window and, until tutorial_enchant is 2, shows the enchant tutorial
 * once; hits and death do nothing.
 */
using UnityEngine;

public class enchant_place : ObjectScript
{
	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override void OnInteract()
	{
		Script.gui.setVisibilityRunesWindow(true);
		if (Script.quest.getQuestHelperState("tutorial_enchant") != 2)
		{
			Script.quest.setQuestHelperState("tutorial_enchant", 2);
			TutorialManager.Show(TutorialMessageType.Enchant);
		}
	}
}
