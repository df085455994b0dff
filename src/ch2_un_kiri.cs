/*
 * Picks a popup for this actor from the game time elapsed since the value stored in
 * ch2kiritalkbsprestart, in bands of 45 up to 270 and then a band to 305, and adds cruelty karma
 * past the last band.
 */
using UnityEngine;

public class ch2_un_kiri : ActorScript
{
	public override void OnInteract()
	{
		int starttime = Script.quest.getQuestHelperState("ch2kiritalkbsprestart");
		// Current game time is truncated to int before the stored start is subtracted; for
		// example, start 100 and time 200.7 give 100, which falls in the band above 90 up to 135
		// and shows #6627.
		int interactiontime = (int)GameStats.currentGameTime - starttime;

		if (interactiontime <= 45)
		{
			ScriptShadows.add_actor_popup("ch2_un_kiri", "#6625", 3f);
		} 
		else if ((interactiontime>45) && (interactiontime<=90))
		{
			ScriptShadows.add_actor_popup("ch2_un_kiri", "#6626", 3f);
		}
		else if ((interactiontime>90) && (interactiontime<=135))
		{
			ScriptShadows.add_actor_popup("ch2_un_kiri", "#6627", 3f);
		}
		else if ((interactiontime>135) && (interactiontime<=180))
		{
			ScriptShadows.add_actor_popup("ch2_un_kiri", "#6628", 3f);
		}
		else if ((interactiontime>180) && (interactiontime<=225))
		{
			ScriptShadows.add_actor_popup("ch2_un_kiri", "#6629", 3f);
		}
		else if ((interactiontime>225) && (interactiontime<=270))
		{
			ScriptShadows.add_actor_popup("ch2_un_kiri", "#6630", 3f);
		}
		else if ((interactiontime>270) && (interactiontime<=305))
		{
			ScriptShadows.add_actor_popup("ch2_un_kiri", "#6631", 3f);
		}
		else if (interactiontime>305)
		{
			ScriptShadows.add_actor_popup("ch2_un_kiri", "#6632", 3f);
			// Cruelty rises on every interaction past 305, not only the first.
			Script.karma.increaseCruelty();
		}
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
