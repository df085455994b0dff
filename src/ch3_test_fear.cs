/*
 * Runs the timed "test of fear" arena for quest "main3_13_2". Stepping on the plate turns off
 * saving and spawns four guards at the spawner helpers. Each guard records its slot, and while
 * ch3_fearactive is 1 a killed guard is replaced at the same slot under the same name. A 60 s
 * timer then ends the test. The surviving guards are despawned in staggered steps and the player
 * is moved to the shade. Quest state 7 is set and the fear dialogue starts.
 */
using UnityEngine;
using System.Collections;

public class ch3_tf_platebox : Trigger
{
	/// <summary>
	/// Seconds passed to the GUI timer; TestofFear_01 runs when it expires.
	/// </summary>
	const float TEST_DURATION = 60f;
	/// <summary>
	/// Spawner names indexed by spawnPositionIndex; guard_lich_boss_fear.OnDeath reads this array
	/// to respawn in the same slot, so the order must match the indices used in spawnCo.
	/// </summary>
	public static string[] helpers = { "ch3_tf_enemyspawner00", "ch3_tf_enemyspawner01", "ch3_tf_enemyspawner02", "ch3_tf_enemyspawner03" };
	public void OnTriggerEnter(Collider col)
	{
		if (!IsPlayerTag(col)) return;
		if (Script.quest.getQuestHelperState("ch3_fearspawn") == 1)
		{
			// Moving the helper from 1 to 2 means stepping on the plate again does nothing while
			// the test runs.
			Script.quest.setQuestHelperState("ch3_fearspawn", 2);
			Script.fx.enableFX(true, "fx_circle_test_of_fear_arena");
			ScriptShadows.disable_save();
			Game.DoCoroutine(spawnCo(0f));
		}
	}

	/// <summary>
	/// Guards appear at 0, 0.1, 0.3 and 0.45 s, and all four turn hostile together once the last
	/// exists.
	/// </summary>
	public static IEnumerator spawnCo(float delay)
	{
		// fear
		yield return new WaitForSeconds(delay);

		Actor ac00 = Script.actor.spawner.spawn(helpers[0], "guard_lich_fire_boss", "guard_lich_fire_boss_0");
		// The slot is set right after spawning; OnDeath indexes helpers with it, so a guard left
		// at -1 cannot respawn.
		ac00.GetComponent<guard_lich_boss_fear>().spawnPositionIndex = 0;

		yield return new WaitForSeconds(0.1f);

		Actor ac01 = Script.actor.spawner.spawn(helpers[1], "guard_lich_fire_boss", "guard_lich_fire_boss_1");
		ac01.GetComponent<guard_lich_boss_fear>().spawnPositionIndex = 1;

		yield return new WaitForSeconds(0.2f);

		Actor ac02 = Script.actor.spawner.spawn(helpers[2], "guard_lich_fire_boss", "guard_lich_fire_boss_2");
		ac02.GetComponent<guard_lich_boss_fear>().spawnPositionIndex = 2;

		yield return new WaitForSeconds(0.15f);

		Actor ac03 = Script.actor.spawner.spawn(helpers[3], "guard_lich_fire_boss", "guard_lich_fire_boss_3");
		ac03.GetComponent<guard_lich_boss_fear>().spawnPositionIndex = 3;

		Script.actor.makeHostile("guard_lich_fire_boss_0", true);
		Script.actor.makeHostile("guard_lich_fire_boss_1", true);
		Script.actor.makeHostile("guard_lich_fire_boss_2", true);
		Script.actor.makeHostile("guard_lich_fire_boss_3", true);

		// While ch3_fearactive is 1, killed guards respawn; TestofFear_01 sets it to 2 to stop
		// that.
		Script.quest.setQuestHelperState("ch3_fearactive", 1);
		// State 2 becomes 3 on a first run; any other state becomes 6.
		if (Script.quest.getQuestState("main3_13_2") == 2)
			Script.quest.setQuestState("main3_13_2", 3);
		else
			Script.quest.setQuestState("main3_13_2", 6);

		Script.gui.showTimer(TEST_DURATION, 11633, TestofFear_01);
	}

	public static void TestofFear_01()
	{
		// Acts only once: switching ch3_fearactive to 2 first blocks repeat calls and stops guard
		// respawns before the wind-down begins.
		if (Script.quest.getQuestHelperState("ch3_fearactive") == 1)
		{
			Script.quest.setQuestHelperState("ch3_fearactive", 2);
			Script.quest.setQuestHelperState("ch3_fearsuccess", 2);
			ScriptShadows.disable_controls();
			ScriptShadows.disable_cutscene_skip();
			Game.DoCoroutine(EndBattleCo(0f));
		}
	}
	public static IEnumerator EndBattleCo(float delay)
	{
		yield return new WaitForSeconds(delay);
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		// A dead guard and its replacement can share a name, so each slot is looked up by its
		// first living actor.
		Actor guard1 = getAliveActor("guard_lich_fire_boss_0");
		Actor guard2 = getAliveActor("guard_lich_fire_boss_1");
		Actor guard3 = getAliveActor("guard_lich_fire_boss_2");
		Actor guard4 = getAliveActor("guard_lich_fire_boss_3");

		Script.actor.setStartPosition("guard_lich_fire_boss_0", guard1.gameObject.transform.position);
		Script.actor.setStartPosition("guard_lich_fire_boss_1", guard2.gameObject.transform.position);
		Script.actor.setStartPosition("guard_lich_fire_boss_2", guard3.gameObject.transform.position);
		Script.actor.setStartPosition("guard_lich_fire_boss_3", guard4.gameObject.transform.position);

		Script.actor.makeHostile("guard_lich_fire_boss_0", false);
		Script.actor.makeHostile("guard_lich_fire_boss_1", false);
		Script.actor.makeHostile("guard_lich_fire_boss_2", false);
		Script.actor.makeHostile("guard_lich_fire_boss_3", false);

		yield return new WaitForSeconds(1f);
		float tempDelay = 0f;
		if (guard1)
		{
			Script.fx.spawnFXOnActor("fx_guard_lich_boss_despawn", guard1, false);
			yield return new WaitForSeconds(0.1f);
			tempDelay += 0.1f;
		}

		if (guard2)
		{
			Script.fx.spawnFXOnActor("fx_guard_lich_boss_despawn", guard2, false);
			yield return new WaitForSeconds(0.2f);
			tempDelay += 0.2f;
		}

		if (guard3)
		{
			Script.fx.spawnFXOnActor("fx_guard_lich_boss_despawn", guard3, false);
			yield return new WaitForSeconds(0.1f);
			tempDelay += 0.1f;
		}

		if (guard4)
		{
			Script.fx.spawnFXOnActor("fx_guard_lich_boss_despawn", guard4, false);
			yield return new WaitForSeconds(0.1f);
			tempDelay += 0.1f;
		}

		// delay is this coroutine's parameter, 0 when called from TestofFear_01, so this waits the
		// full 1 s.
		if (delay < 0.5f)
		{
			yield return new WaitForSeconds(1f - delay);
		}

		// The despawn-FX total is discarded; only the fade-out stagger below is measured.
		tempDelay = 0;
		if (guard1)
		{
			guard1.FadeOut(1f);
			yield return new WaitForSeconds(0.1f);
			tempDelay += 0.1f;
		}

		if (guard2)
		{
			guard2.FadeOut(1f);
			yield return new WaitForSeconds(0.1f);
			tempDelay += 0.1f;
		}

		if (guard3)
		{
			guard3.FadeOut(1f);
			yield return new WaitForSeconds(0.2f);
			tempDelay += 0.2f;
		}

		if (guard4)
		{
			guard4.FadeOut(1f);
			yield return new WaitForSeconds(0.1f);
			tempDelay += 0.1f;
		}

		// With all four guards alive the stagger is 0.1 + 0.1 + 0.2 + 0.1 = 0.5 s, so this adds
		// 0.2 s; with only guard3 it adds 0.5 s.
		if (tempDelay < 0.7f)
		{
			yield return new WaitForSeconds(0.7f - tempDelay);
		}

		if (guard1)
		{
			Script.actor.enableActor(false, guard1);
			yield return new WaitForSeconds(0.1f);
		}

		if (guard2)
		{
			Script.actor.enableActor(false, guard2);
			yield return new WaitForSeconds(0.1f);
		}

		if (guard3)
		{
			Script.actor.enableActor(false, guard3);
			yield return new WaitForSeconds(0.2f);
		}

		if (guard4)
		{
			Script.actor.enableActor(false, guard4);
			yield return new WaitForSeconds(0.1f);
		}
		
		// The arena circle is switched off after the guards are disabled.
		Script.fx.enableFX(false, "fx_circle_test_of_fear_arena");
		// need to make sure the enemies fade out completely before going to the shade
		yield return new WaitForSeconds(0.5f);
		ScriptShadows.fade_in(0f, 1f);
		yield return new WaitForSeconds(1f);
		// Guards are removed only after the screen has faded, so the removal and the teleport are
		// hidden.
		guard1.RemoveFromScene();
		guard2.RemoveFromScene();
		guard3.RemoveFromScene();
		guard4.RemoveFromScene();
		ScriptShadows.teleport_player("ch3_tf_playerfinalbox");
		ScriptShadows.enable_actor("shade_fear");
		ScriptShadows.teleport_to("shade_fear", "ch3_tf_shadespawnerbox");
		ScriptShadows.look_at_player("shade_fear");
		ScriptShadows.player_look_at("shade_fear");
		// State 7 is set before the fade back and the shade dialogue start.
		Script.quest.setQuestState("main3_13_2", 7);
		ScriptShadows.fade_out(0f, 1f);
		yield return new WaitForSeconds(1.5f);
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		Script.dialogue.endDialogue();
		ScriptShadows.start_dialogue("dialogue_shadefear", true);
	}

	/// <summary>
	/// Returns the first actor with this name that is not dead, or null when none is found.
	/// </summary>
	public static Actor getAliveActor(string actorName)
	{
		var actors = Script.actor.getActors(actorName);
		foreach (var a in actors)
		{
			if (!a.isDead) return a;
		}
		return null;
	}
}

public class ch3_tf_shadebox : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (!IsPlayerTag(col)) return;
		// Saving is turned off before the dialogue, matching the plate, which does the same when
		// the test starts.
		if (Script.quest.getQuestState("main3_13_2") == 1 || Script.quest.getQuestState("main3_13_2") == 4)
		{
			Script.actor.stopPlayer();	
			ScriptShadows.disable_save();
			ScriptShadows.start_dialogue("dialogue_shadefear", true);
		}
	}
}

public class ch3_tf_travelpoint_ziggurat : ObjectScript
{

	public override void OnInteract()
	{
		ScriptShadows.load_level("ch3_ziggurat_of_the_sun", "ch3_zig_travelpoint_fear_flag", true);
	}
	public override void OnHit(float damage)
	{
	}
	public override void OnDeath()
	{
	}
}

public class ch3_ziggurat_test_01_fear_mapscript : MapScript
{
	public override void Start()
	{
		base.Start();
		Script.actor.enableActor(false, "shade_fear");
		Script.fx.enableFX(false, "fx_circle_test_of_fear_arena");
	}
}

public class guard_lich_boss_fear : ActorScript
{

	[HideInInspector]
	public int spawnPositionIndex = -1;

	public override void OnEnable()
	{
		base.OnEnable();
		// OnEnable runs for every spawn, including respawns, so every guard drops nothing and goes
		// straight for the player.
		m_actor.dropGoldChance = 0;
		m_actor.dropGoldNum = 0;
		m_actor.dropLootChance = 0;
		m_actor.dropLootNum = 0;
		m_actor.dropSouls = false;
		m_actor.SetDropLootChance(0);
		AIController ac = m_actor as AIController;
		if (ac != null)
		{
			ac.MakeHostile(true);
		}
		m_actor.SetTarget(Game.player, false);
	}

	public override void OnInteract()
	{

	}
	public override void OnHit(float damage)
	{

	}
	public override void OnDeath()
	{
		if (Script.quest.getQuestHelperState("ch3_fearactive") == 1)
		{
			// While the test is active, a replacement spawns at the same helper with the same name
			// and inherits this guard's slot.
			Actor ac = Script.actor.spawner.spawn(ch3_tf_platebox.helpers[spawnPositionIndex], "guard_lich_fire_boss", string.Format("guard_lich_fire_boss_{0}",spawnPositionIndex));
			ac.GetComponent<guard_lich_boss_fear>().spawnPositionIndex = spawnPositionIndex;
		}
		// The dead actor is removed after the replacement is spawned, so its slot is refilled at
		// once.
		Game.Instance._RemoveActor(m_actor, false);
	}
}

/// <summary>
/// Respawns a copy of itself at helper 1 by type while ch3_fearactive is 1, without any slot index;
/// it also targets the player in Start.
/// </summary>
public class guard_lich_boss_fear01 : ActorScript
{
	public override void Start()
	{
		base.Start();
		m_actor.dropGoldChance = 0;
		m_actor.dropGoldNum = 0;
		m_actor.dropLootChance = 0;
		m_actor.dropLootNum = 0;
		m_actor.dropSouls = false;
		m_actor.SetDropLootChance(0);
		m_actor.SetTarget(Game.player, false);
	}

	public override void OnInteract()
	{

	}
	public override void OnHit(float damage)
	{

	}
	public override void OnDeath()
	{
		if (Script.quest.getQuestHelperState("ch3_fearactive") == 1)
		{
			Script.actor.spawner.spawnWith<guard_lich_boss_fear01>("guard_lich_fire_boss", "guard_lich_boss_fear01", ch3_tf_platebox.helpers[1], 0, -1);
		}
	}
}

/// <summary>
/// Same respawn scheme as guard_lich_boss_fear01, at helper 2 and without setting a target.
/// </summary>
public class guard_lich_boss_fear02 : ActorScript
{
	public override void Start()
	{
		base.Start();
		m_actor.dropGoldChance = 0;
		m_actor.dropGoldNum = 0;
		m_actor.dropLootChance = 0;
		m_actor.dropLootNum = 0;
		m_actor.dropSouls = false;
		m_actor.SetDropLootChance(0);
	}

	public override void OnInteract()
	{

	}
	public override void OnHit(float damage)
	{

	}
	public override void OnDeath()
	{
		if (Script.quest.getQuestHelperState("ch3_fearactive") == 1)
		{
			Script.actor.spawner.spawnWith<guard_lich_boss_fear02>("guard_lich_fire_boss", "guard_lich_boss_fear02", ch3_tf_platebox.helpers[2], 0, -1);

		}
	}

}

/// <summary>
/// Same respawn scheme, at helper 3.
/// </summary>
public class guard_lich_boss_fear03 : ActorScript
{
	public override void Start()
	{
		base.Start();
		m_actor.dropGoldChance = 0;
		m_actor.dropGoldNum = 0;
		m_actor.dropLootChance = 0;
		m_actor.dropLootNum = 0;
		m_actor.dropSouls = false;
		m_actor.SetDropLootChance(0);
	}

	public override void OnInteract()
	{

	}
	public override void OnHit(float damage)
	{

	}
	public override void OnDeath()
	{
		if (Script.quest.getQuestHelperState("ch3_fearactive") == 1)
		{
			Script.actor.spawner.spawnWith<guard_lich_boss_fear03>("guard_lich_fire_boss", "guard_lich_boss_fear03", ch3_tf_platebox.helpers[3], 0, -1);
		}
	}

}

/// <summary>
/// Respawns at "ch3_tf_enemyspawner04", a name outside the helpers array.
/// </summary>
public class guard_lich_boss_fear04 : ActorScript
{
	public override void Start()
	{
		base.Start();
		m_actor.dropGoldChance = 0;
		m_actor.dropGoldNum = 0;
		m_actor.dropLootChance = 0;
		m_actor.dropLootNum = 0;
		m_actor.dropSouls = false;
		m_actor.SetDropLootChance(0);
	}

	public override void OnInteract()
	{

	}
	public override void OnHit(float damage)
	{

	}
	public override void OnDeath()
	{
		if (Script.quest.getQuestHelperState("ch3_fearactive") == 1)
		{
			Script.actor.spawner.spawnWith<guard_lich_boss_fear04>("guard_lich_fire_boss", "guard_lich_boss_fear04", "ch3_tf_enemyspawner04", 0, -1);
		}
	}

}
