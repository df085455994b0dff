/*
 * Drops a reward chosen by quest helpers in priority order. It gives 5000 silver if ch2kirigreed
 * is 2. Otherwise it gives a cloak when ch2kiricharity is 2 and ch3kiricaptured is 1, and boots in
 * all other cases. Outside chapter 6 it also sets main4_6 to 4 and marks the chest as opened.
 */
using UnityEngine;

public class chest_personal : ObjectScript
{
	public override void OnDeath() { }
	public override void OnHit(float damage) { }
	public override void OnInteract()
	{
		if(Script.quest.getQuestHelperState("ch2kirigreed") == 2)
		{
			Script.spawn.spawnItem("silver", 5000, transform.position, true, string.Empty, IItem.DropRarity.COMMON, default(Vector3), -1);
		}
		else if(Script.quest.getQuestHelperState("ch2kiricharity") == 2 && Script.quest.getQuestHelperState("ch3kiricaptured") == 1)
		{
			Script.spawn.spawnItem("cloak_leg_02", 1, transform.position, true, string.Empty, IItem.DropRarity.COMMON, default(Vector3), -1);
		}
		else
		{
			Script.spawn.spawnItem("heavy_boots_01", 1, transform.position, true, string.Empty, IItem.DropRarity.COMMON, default(Vector3), -1);
		}

        if (Script.quest.getQuestHelperState("currentchapter") != 6)
        {
            Script.quest.setQuestState("main4_6", 4);
            Script.quest.setQuestHelperState("ch4_fortress_chestopened", 2);
        }
	}
}
