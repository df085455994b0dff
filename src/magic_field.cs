/*
 * A magic field that blocks the guard door with an obstacle from Start until it is used with both
 * orbs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class magic_field : ObjectScript
{
	public override void Start()
	{
		base.Start();
		ScriptShadows.create_obstacle("guard_door_kolizia");
	}

	public override void OnInteract()
	{
		// Works only while main1_7 is 11 or lower and both special01 and special02 are held. It
		// consumes them, clears the field, sets main1_7 to 12 and disables further interaction so
		// it cannot repeat.
		if (Script.quest.getQuestState("main1_7") <= 11 && ScriptShadows.has_item("special01") && ScriptShadows.has_item("special02"))
		{
			ScriptShadows.disable_interaction("magic_field");
			ScriptShadows.remove_item("special01", 1);
			ScriptShadows.remove_item("special02", 1);
			Script.fx.spawnFX("fx_red_orb_spawner", "red_orb_spawn_point");
			Script.fx.spawnFX("fx_blue_orb_spawner", "blue_orb_spawn_point");
			Script.fx.enableFX(false, "magicFieldEffect");
			ScriptShadows.remove_obstacle("guard_door_kolizia");
			Script.quest.setQuestState("main1_7", 12);
			// The autosave waits 1.5 seconds after the state change.
			Game.DoCoroutine(SaveGame());
		}
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public IEnumerator SaveGame()
	{
		yield return new WaitForSeconds(1.5f);
		Script.autosave();
		yield break;
	}
}
