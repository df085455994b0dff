using UnityEngine;
public class ch2_bsp_koggogaak_startbox : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		// Advances the side quest from 1 to 2 only; only the player triggers it.
		if (IsPlayerTag(col) && Script.quest.getQuestState("kogog_side2_105") == 1)
		{
			Script.quest.setQuestState("kogog_side2_105",2);
		}
	}
}
