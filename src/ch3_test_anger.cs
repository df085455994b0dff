/*
 * Runs the "test of anger" encounter, driven by quest "main3_13_1" and the helper state
 * "ch3_angerspawn". The map script hides the shade, the boss and the barrier on load. Stepping on
 * the spawn box moves the helper state from 1 to 2, raises the barrier and brings the boss in. A
 * fail ends with quest state 3 and the helper state reset to 1, so the shade box can start the
 * dialogue again and the fight can be retried. The fail comes from hitting the boss or from
 * entering the run box during the fight. The map script's player-death handler instead closes the
 * test with state 5.
 */
using UnityEngine;
using System.Collections;

public class ch3_ta_runbox : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (!IsPlayerTag(col)) return;
		// Acts only in quest states 2 or 4, and then only while ch3_angerspawn is 2, which
		// ch3_ta_spawnbox sets as the boss appears; entering at any other time does nothing.
		if (Script.quest.getQuestState("main3_13_1") == 2 || Script.quest.getQuestState("main3_13_1") == 4)
		{
			if (Script.quest.getQuestHelperState("ch3_angerspawn") == 2)
			{						
				// The boss stops fighting here, and controls stay off until EndBattle03 restores
				// them about 3.5 s later (0.5 + 1.5 + 1.5).
				Script.actor.makeHostile("guard_lich_new_boss_fire", false);
				Script.actor.stopPlayer();
				ScriptShadows.disable_controls();
				ScriptShadows.disable_cutscene_skip();
				// ScriptShadows.wait resumes the chain by class and method name strings, so
				// renaming this class or EndBattle01..03 means changing every such string too.
				ScriptShadows.wait(0.5f, "ch3_ta_runbox", "EndBattle01");
			}
		}
	}

	public static void EndBattle01()
	{
		// The screen fades before EndBattle02 teleports the player, so the removal and the jump
		// happen between the two fades.
		ScriptShadows.fade_in(0f, 1f);
		ScriptShadows.wait(1.5f, "ch3_ta_runbox", "EndBattle02");
	}

	public static void EndBattle02()
	{
		ScriptShadows.destroy_enemy("guard_lich_new_boss_fire");
		ScriptShadows.teleport_player("ch3_ta_playerbackbox");
		// Resetting ch3_angerspawn to 1 re-arms ch3_ta_spawnbox for another attempt, and turning
		// off the barrier lets the player walk back in.
		Script.quest.setQuestHelperState("ch3_angerspawn", 1);
		Script.fx.enableFX(false, "fx_barrier_test_of_anger_wall");
		ScriptShadows.fade_out(0f, 1f);
		ScriptShadows.wait(1.5f, "ch3_ta_runbox", "EndBattle03");
	}

	public static void EndBattle03()
	{
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		Script.dialogue.endDialogue();
		// The popup is chosen by the result; a value other than 1 to 5 shows no popup.
		int trial_random = ScriptShadows.random(1, 5);
		if (trial_random == 1)
		{
			ScriptShadows.add_player_popup("#11623", 3f);
		}
		if (trial_random == 2)
		{
			ScriptShadows.add_player_popup("#11624", 3f);
		}
		if (trial_random == 3)
		{
			ScriptShadows.add_player_popup("#11625", 3f);
		}
		if (trial_random == 4)
		{
			ScriptShadows.add_player_popup("#10984", 3f);
		}
		if (trial_random == 5)
		{
			ScriptShadows.add_player_popup("#10985", 3f);
		}
		// State 3 is one of the two states in which ch3_ta_shadebox restarts the shade dialogue,
		// which sends the player into a retry.
		Script.quest.setQuestState("main3_13_1", 3);
		Script.quest.setQuestActive("main3_13_1", true);
	}
}

public class ch3_ta_shadebox : Trigger
{
	public void OnTriggerEnter(Collider col)
	{
		if (!IsPlayerTag(col)) return;
		// States 1 and 3 both start the same dialogue: 1 before any attempt, 3 after a failed one.
		if (Script.quest.getQuestState("main3_13_1") == 1 || Script.quest.getQuestState("main3_13_1") == 3)
		{
			Script.actor.stopPlayer();							
			ScriptShadows.start_dialogue("dialogue_shadeanger", true);
		}
	}
}

public class ch3_ta_spawnbox : Trigger
{
	public Helper cameraPosition;
	public void OnTriggerEnter(Collider col)
	{
		if (!IsPlayerTag(col)) return;
		// Moving the helper from 1 to 2 before the coroutine starts makes a second entry during
		// the spawn do nothing, and it arms ch3_ta_runbox.
		if (Script.quest.getQuestHelperState("ch3_angerspawn") == 1)
		{
			Script.quest.setQuestHelperState("ch3_angerspawn", 2);
			Script.fx.enableFX(true, "fx_barrier_test_of_anger_wall");
			Game.DoCoroutine(spawnBoss(0f));
		}
	}
	public IEnumerator spawnBoss(float delay)
	{
		yield return new WaitForSeconds(delay);
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		// An unassigned cameraPosition skips the camera move and its extra 0.5 s and 1.5 s waits,
		// so the spawn takes 1 s instead of 3 s.
		if (cameraPosition)
		{
			Script.camera.cameraTransition(cameraPosition.gameObject, 0.5f, 2, 0.5f, 0, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
			yield return new WaitForSeconds(0.5f);
			Script.actor.actorTeleport(Game.Instance.GetActor("guard_lich_new_boss_fire"), "ch3_ta_enemyspawner");
			Script.fx.spawnFXOnActor("fx_guard_lich_boss_spawn", "guard_lich_new_boss_fire", false);
			Script.actor.fadeIn("guard_lich_new_boss_fire", 1f);
			yield return new WaitForSeconds(1f);
			ScriptShadows.enable_actor("guard_lich_new_boss_fire");
			yield return new WaitForSeconds(1.5f);
		}
		else
		{
			Script.actor.actorTeleport(Game.Instance.GetActor("guard_lich_new_boss_fire"), "ch3_ta_enemyspawner");
			Script.fx.spawnFXOnActor("fx_guard_lich_boss_spawn", "guard_lich_new_boss_fire", false);
			Script.actor.fadeIn("guard_lich_new_boss_fire", 1f);
			yield return new WaitForSeconds(1f);
			ScriptShadows.enable_actor("guard_lich_new_boss_fire");
		}
		// Hostility and controls return only after the boss has been enabled, so the player cannot
		// act during the spawn.
		Script.actor.makeHostile("guard_lich_new_boss_fire", true);
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
	}
}

public class ch3_ta_test2_anger_mapscript : MapScript
{
	public override void Start()
	{
		base.Start();
		// The boss and barrier start hidden; ch3_ta_spawnbox turns them on when the fight begins.
		Script.actor.enableActor(false, "shade_anger");
		Script.actor.enableActor(false, "guard_lich_new_boss_fire");
		Script.fx.enableFX(false, "fx_barrier_test_of_anger_wall");
	}

	public override void OnPlayerDeath(PlayerController player)
	{
		// Looks up the other player, "spirit"; only if that one is still alive does this death end
		// the test as a completion with quest state 5.
		string other = ScriptShadows.getPlayerObjectName("spirit");
		PlayerController p = Game.Instance.GetUsablePlayer(other);
		if (!p.isDead)
		{
			Script.actor.makeHostile("guard_lich_new_boss_fire", false);
			Game.DoCoroutine(EndBattle(1.5f));
		}
		return;
	}

	public IEnumerator EndBattle(float delay)
	{
		yield return new WaitForSeconds(delay);
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();
		// The boss is taken out in steps: despawn FX, 0.5 s, a 1 s fade-out, then disabling once
		// the fade-out is done.
		Script.fx.spawnFXOnActor("fx_guard_lich_boss_despawn", "guard_lich_new_boss_fire", false);
		yield return new WaitForSeconds(0.5f);
		Script.actor.fadeOut("guard_lich_new_boss_fire", 1f);
		yield return new WaitForSeconds(1f);
		ScriptShadows.disable_actor("guard_lich_new_boss_fire");
		// need to make sure the enemy fades out completely before going to the shade
		yield return new WaitForSeconds(1.5f);
		ScriptShadows.fade_in(0f, 1f);
		yield return new WaitForSeconds(1f);
		ScriptShadows.teleport_player("ch3_ta_playerfinalbox");
		Script.fx.enableFX(false, "fx_barrier_test_of_anger_wall");
		yield return new WaitForSeconds(1f);
		ScriptShadows.fade_out(0f, 1f);
		yield return new WaitForSeconds(1f);
		// State 5 is set just before the shade dialogue starts, after the teleport and both fades.
		Script.quest.setQuestState("main3_13_1", 5);
		ScriptShadows.start_dialogue("dialogue_shadeanger", true);
	}
}

public class ch3_ta_travelpoint_ziggurat : ObjectScript
{

	public override void OnInteract()
	{
		ScriptShadows.load_level("ch3_ziggurat_of_the_sun", "ch3_zig_travelpoint_anger_flag", true);
	}
	public override void OnHit(float damage)
	{
	}
	public override void OnDeath()
	{
	}
}

public class guard_lich_new_boss_fire : ActorScript
{
	/// <summary>
	/// Set while HitCo runs and cleared at its end, so each hit sequence runs to completion before
	/// another can start.
	/// </summary>
	private bool m_failRunning = false;
	public void Start()
	{
		base.Start();
		m_actor.minimumLifePercent = 1;
	}
	public override void OnInteract()
	{

	}
	/// <summary>
	/// Runs the same fail sequence as a hit, but without checking or setting m_failRunning.
	/// </summary>
	public override void OnDeath()
	{
		Script.actor.makeHostile("guard_lich_new_boss_fire", false);
		Game.DoCoroutine(HitCo(1f));
	}

	/// <summary>
	/// Any hit on the boss fails the attempt; the flag keeps further hits during the roughly 6 s
	/// sequence from starting a second HitCo.
	/// </summary>
	public override void OnHit(float damage)
	{
		if (m_failRunning) return;
		m_failRunning = true;
		Script.actor.makeHostile("guard_lich_new_boss_fire", false);
		Game.DoCoroutine(HitCo(1f));
	}

	/// <summary>
	/// The same fail path as ch3_ta_runbox, run as one coroutine: waits of 1, 0.5, 0.5, 1, 1.5 and
	/// 1.5 s, so controls return about 6 s after the hit.
	/// </summary>
	public IEnumerator HitCo(float delay)
	{
		yield return new WaitForSeconds(delay);
		ScriptShadows.disable_controls();
		ScriptShadows.disable_cutscene_skip();

		yield return new WaitForSeconds(0.5f);
		Script.fx.spawnFXOnActor("fx_guard_lich_boss_despawn", "guard_lich_new_boss_fire", false);
		yield return new WaitForSeconds(0.5f);
		Script.actor.fadeOut("guard_lich_new_boss_fire", 1f);
		yield return new WaitForSeconds(1f);
		ScriptShadows.disable_actor("guard_lich_new_boss_fire");
		ScriptShadows.fade_in(0f, 1f);
		yield return new WaitForSeconds(1.5f);
		ScriptShadows.destroy_enemy("guard_lich_new_boss_fire");
		ScriptShadows.teleport_player("ch3_ta_playerbackbox");
		Script.quest.setQuestHelperState("ch3_angerspawn", 1);
		ScriptShadows.fade_out(0f, 1f);
		yield return new WaitForSeconds(1.5f);
		ScriptShadows.enable_controls();
		ScriptShadows.enable_cutscene_skip();
		Script.dialogue.endDialogue();
		Script.fx.enableFX(false, "fx_barrier_test_of_anger_wall");
		int trial_random = ScriptShadows.random(1, 5);
		if (trial_random == 1)
		{
			ScriptShadows.add_player_popup("#11623", 3f);
		}
		if (trial_random == 2)
		{
			ScriptShadows.add_player_popup("#11624", 3f);
		}
		if (trial_random == 3)
		{
			ScriptShadows.add_player_popup("#11625", 3f);
		}
		if (trial_random == 4)
		{
			ScriptShadows.add_player_popup("#10984", 3f);
		}
		if (trial_random == 5)
		{
			ScriptShadows.add_player_popup("#10985", 3f);
		}
		// State 3 lets ch3_ta_shadebox offer the dialogue again; the flag is cleared only after
		// this final step.
		Script.quest.setQuestState("main3_13_1", 3);
		m_failRunning = false;
	}
}
