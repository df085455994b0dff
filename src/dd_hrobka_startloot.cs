/*
 * At start, sets the dd_hrobka_startloot quest helper to 1 and disables interaction with this
 * object. If an interaction arrives while the state is still 1, it disables interaction again and
 * moves the state to 2, so later interactions do nothing.
 */
using UnityEngine;

public class dd_hrobka_startloot : ObjectScript
{
	public Transform lootSpawnPoint;

	public dd_hrobka_startloot()
	{
	}

	public override void Start()
	{
		base.Start();
		Script.quest.setQuestHelperState("dd_hrobka_startloot", 1);
		ScriptShadows.disable_interaction("dd_hrobka_startloot");
	}

	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("dd_hrobka_startloot") == 1)
		{
			ScriptShadows.disable_interaction("dd_hrobka_startloot");
			Script.quest.setQuestHelperState("dd_hrobka_startloot", 2);
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
			}
			if (ScriptShadows.is_enabled_player("eria"))
			{
			}
			if (ScriptShadows.is_enabled_player("archer"))
			{
			}
		}
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
