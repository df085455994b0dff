/*
 * Lowers the bossfight_dwcounter quest helper by one each time this actor dies, with no floor at
 * zero.
 */
using UnityEngine;

public class phantom_spirit_body2 : ActorScript
{
	public override void Start()
	{
		base.Start();
	}

	public override void OnDeath()
	{
		int questHelperState = Script.quest.getQuestHelperState("bossfight_dwcounter");
		Script.quest.setQuestHelperState("bossfight_dwcounter", questHelperState - 1);
	}

	public override void OnInteract()
	{
	}

	public override void OnHit(float damage)
	{
	}
}
