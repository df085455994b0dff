/*
 * Runs a ten-step arena wave sequence driven by the deaths of its own enemies. Every instance
 * shares the two static fields: OnDeath lowers enemiesLeft, and when it reaches zero it hands the
 * NextWave coroutine to Game.DoCoroutine. NextWave reads the current value of wave to pick the
 * step. Each step shows one or more player popups and waits for the returned time, advances wave,
 * sets enemiesLeft to the new wave's size, and spawns that many more instances of this same class,
 * so the loop repeats on their deaths. The step for wave 10 resets both counters to zero and hands
 * off to a ch5_gorgog spawn, a camera move and a dialogue.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Acts both as the behaviour of each horde enemy and as the owner of the wave sequence. Every wave
/// is spawned with spawnWith&lt;ch5_border_horde_enemy&gt;, so every wave member runs this same
/// OnDeath and feeds the same counter.
/// </summary>
public class ch5_border_horde_enemy : ActorScript {

	/// <summary>
	/// Static, so one count of living wave members is shared by every instance. NextWave sets it to
	/// the number spawned in each wave, and each OnDeath lowers it by one. For example, after step
	/// 1 it holds 4, and the fourth death takes it to 0 and starts the next step.
	/// </summary>
	public static int enemiesLeft = 0;
	/// <summary>
	/// Static step selector read by the switch in NextWave. Each handled case moves it from n to n
	/// + 1 before spawning, and case 10 sets it back to 0. Values of 0 or above 10 match no case,
	/// so NextWave then only does its half-second pause.
	/// </summary>
	public static int wave = 0;

	/// <summary>
	/// Left empty, so interacting with a horde enemy has no effect on the wave sequence.
	/// </summary>
	public override void OnInteract()
	{
	}

	/// <summary>
	/// Left empty. Damage does not change the counter here; only OnDeath moves the sequence
	/// forward.
	/// </summary>
	public override void OnHit(float damage)
	{
	}

	/// <summary>
	/// The only place where the wave count goes down. It runs once for each dying instance of this
	/// class, as the base ActorScript calls it.
	/// </summary>
	public override void OnDeath()
	{
		// Lowers the shared count. Because the field is static, the result is the same whichever
		// wave member dies.
		enemiesLeft--;

		// Uses <= 0 rather than == 0, so any death that leaves the count at zero or below starts
		// NextWave, including a death that happens while the count is already at or below zero.
		if (enemiesLeft <= 0)
		{
			// The coroutine is passed to Game.DoCoroutine rather than started with this
			// component's own StartCoroutine. It reads the static wave value when its switch runs,
			// after the first pause.
			Game.DoCoroutine(NextWave());
		}
	}
	
	/// <summary>
	/// Builds one step of the sequence from the current value of wave. Each case follows the same
	/// order: popups, wait, advance wave, set enemiesLeft, disable the three exit obstacles, spawn,
	/// moveTo, a 1 s wait, setStartPosition, a 3 s wait, then setChaseRadius. When adding a wave,
	/// keep enemiesLeft equal to the number of spawnWith&lt;ch5_border_horde_enemy&gt; calls in
	/// that case. A larger value means the sequence never advances, and a smaller one starts the
	/// next step while members of the current wave are still alive.
	/// </summary>
	public IEnumerator NextWave()
	{
		// A fixed half-second pause after the last death before any popup or spawn.
		yield return new WaitForSeconds(0.5f);
		
		// Stays 0 only if a case assigns no popup time. Every case that reaches a wait assigns or
		// adds to it first.
		float delay = 0f;
		// The case label is the wave that has just been cleared, not the one being spawned. For
		// example, case 1 sets wave to 2 and spawns the enemies named horde_enemy_02_*.
		switch (wave)
		{
			case 1:
				// Chooses between two popups by whether the player has learned darius_meta. The
				// float returned by add_player_popup becomes the wait time.
				if (ScriptShadows.is_learned_player("darius_meta"))
				{
					delay = ScriptShadows.add_player_popup ("#12935", 2, VoiceoverManager.Priority.High);
				}
				else
				{
					delay = ScriptShadows.add_player_popup ("#12936", 2, VoiceoverManager.Priority.High);
				}
				
				// A second popup is chosen in priority order: kalig_meta first, then evia_meta,
				// then a default. Its returned value is added to delay, not assigned.
				if (ScriptShadows.is_learned_player("kalig_meta"))
				{
					delay += ScriptShadows.add_player_popup ("#12937", 2, VoiceoverManager.Priority.High);
				}
				else if (ScriptShadows.is_learned_player("evia_meta"))
				{
					delay += ScriptShadows.add_player_popup ("#12938", 2, VoiceoverManager.Priority.High);
				}
				else
				{
					delay += ScriptShadows.add_player_popup ("#12939", 2, VoiceoverManager.Priority.High);
				}
				
				// A single wait of the summed delay, so spawning starts only after the time
				// returned by both popups has passed.
				yield return new WaitForSeconds(delay);
				
				// Advanced before any enemy is spawned, so a NextWave started by deaths in this
				// new wave finds case 2 rather than running case 1 again.
				wave = 2;
				
				// Set before the spawns so deaths of the new enemies count down from the full wave
				// size. This value of 4 matches the four spawn calls below.
				enemiesLeft = 4;
				
				// All three exit obstacles are disabled at the start of every step, and nothing in
				// this class turns them back on. They are switched off before the moveTo calls
				// that send enemies toward the three exit points.
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle", false);
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle_02", false);
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle_03", false);
				
				// Each spawn names a spawner, a unique actor name and a spawn point. The name is
				// the key that the later moveTo, setStartPosition and setChaseRadius calls use, so
				// all four calls must use the same string. ignoreOcclusion is set on the returned
				// object straight away.
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_spawner", "horde_enemy_02_01", "ch5_border_arena_spawn_point_01")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_ranged_spawner", "horde_enemy_02_02", "ch5_border_arena_spawn_point_02")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_ranged_spawner", "horde_enemy_02_03", "ch5_border_arena_spawn_point_03")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_melee_spawner", "horde_enemy_02_04", "ch5_border_arena_spawn_point_01")
					.ignoreOcclusion = true;
				
					
				// Spawn points pair with exit points throughout: spawn_point_01 goes to
				// exit_point, 02 goes to exit_point_02, and 03 goes to exit_point_03. The fourth
				// enemy reuses the first pair.
				Script.actor.moveTo("horde_enemy_02_01", "ch5_border_arena_exit_point");
				Script.actor.moveTo("horde_enemy_02_02", "ch5_border_arena_exit_point_02");
				Script.actor.moveTo("horde_enemy_02_03", "ch5_border_arena_exit_point_03");
				Script.actor.moveTo("horde_enemy_02_04", "ch5_border_arena_exit_point");		
				
				// The enemies get one second to move before their start positions are reset.
				yield return new WaitForSeconds(1f);
				
				// Sets each enemy's start position to the exit point it was sent to, with the same
				// name-to-point pairs used by moveTo.
				Script.actor.setStartPosition("horde_enemy_02_01", "ch5_border_arena_exit_point");
				Script.actor.setStartPosition("horde_enemy_02_02", "ch5_border_arena_exit_point_02");
				Script.actor.setStartPosition("horde_enemy_02_03", "ch5_border_arena_exit_point_03");
				Script.actor.setStartPosition("horde_enemy_02_04", "ch5_border_arena_exit_point");
				
				// A further three seconds pass before the chase radius is set, so the new enemies
				// first walk out without it.
				yield return new WaitForSeconds(3f);
				
				// The same two 50f values are used for every enemy in every wave. This is the last
				// step of the case, and the coroutine ends here.
				Script.actor.setChaseRadius("horde_enemy_02_01", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_02_02", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_02_03", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_02_04", 50f, 50f);
			break;
			// This step has a single popup, chosen only by darius_meta.
			case 2:
				if (ScriptShadows.is_learned_player("darius_meta"))
				{
					delay = ScriptShadows.add_player_popup ("#12940", 2, VoiceoverManager.Priority.High);
				}
				else
				{
					delay = ScriptShadows.add_player_popup ("#12941", 2, VoiceoverManager.Priority.High);
				}
				
				yield return new WaitForSeconds(delay);
				
				// Step 2 sets wave to 3 and sets the count to 6, matching the six spawns below.
				wave = 3;
				
				enemiesLeft = 6;
				
				// These are the same three obstacle calls as in every step, repeated even though
				// the previous step already disabled them.
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle", false);
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle_02", false);
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle_03", false);
				
				// Six enemies, spread over the three spawn points in turn (01, 02, 03, 01, 02,
				// 03).
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_spawner", "horde_enemy_03_01", "ch5_border_arena_spawn_point_01")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_spawner", "horde_enemy_03_02", "ch5_border_arena_spawn_point_02")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_spawner", "horde_enemy_03_03", "ch5_border_arena_spawn_point_03")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_melee_spawner", "horde_enemy_03_04", "ch5_border_arena_spawn_point_01")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_ranged_spawner", "horde_enemy_03_05", "ch5_border_arena_spawn_point_02")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_ranged_spawner", "horde_enemy_03_06", "ch5_border_arena_spawn_point_03")
					.ignoreOcclusion = true;
				
				// moveTo uses the same exit point for each spawn point as in the other steps, so
				// enemies 01 and 04 share exit_point.
				Script.actor.moveTo("horde_enemy_03_01", "ch5_border_arena_exit_point");
				Script.actor.moveTo("horde_enemy_03_02", "ch5_border_arena_exit_point_02");
				Script.actor.moveTo("horde_enemy_03_03", "ch5_border_arena_exit_point_03");
				Script.actor.moveTo("horde_enemy_03_04", "ch5_border_arena_exit_point");
				Script.actor.moveTo("horde_enemy_03_05", "ch5_border_arena_exit_point_02");
				Script.actor.moveTo("horde_enemy_03_06", "ch5_border_arena_exit_point_03");		
				
				// This wait of 1 s and the later wait of 3 s are the same fixed pair in every
				// step.
				yield return new WaitForSeconds(1f);
				
				Script.actor.setStartPosition("horde_enemy_03_01", "ch5_border_arena_exit_point");
				Script.actor.setStartPosition("horde_enemy_03_02", "ch5_border_arena_exit_point_02");
				Script.actor.setStartPosition("horde_enemy_03_03", "ch5_border_arena_exit_point_03");
				Script.actor.setStartPosition("horde_enemy_03_04", "ch5_border_arena_exit_point");
				Script.actor.setStartPosition("horde_enemy_03_05", "ch5_border_arena_exit_point_02");
				Script.actor.setStartPosition("horde_enemy_03_06", "ch5_border_arena_exit_point_03");
				
				yield return new WaitForSeconds(3f);
				
				// The chase radius is set for all six names spawned in this case, once the 3 s
				// wait has passed.
				Script.actor.setChaseRadius("horde_enemy_03_01", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_03_02", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_03_03", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_03_04", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_03_05", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_03_06", 50f, 50f);
			break;
			// The only popup here is shown without any learned check.
			case 3:
				delay = ScriptShadows.add_player_popup ("#12905", 2, VoiceoverManager.Priority.High);

				// The wait still uses the returned popup time even though no condition chose it.
				yield return new WaitForSeconds(delay);
				
				// Step 3 sets wave to 4 and spawns six enemies.
				wave = 4;
				
				enemiesLeft = 6;
				
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle", false);
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle_02", false);
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle_03", false);
				
				// This wave uses the shaman spawner for its first slot, at spawn_point_01.
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_shaman_spawner", "horde_enemy_04_01", "ch5_border_arena_spawn_point_01")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_spawner", "horde_enemy_04_02", "ch5_border_arena_spawn_point_02")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_spawner", "horde_enemy_04_03", "ch5_border_arena_spawn_point_03")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_ranged_spawner", "horde_enemy_04_04", "ch5_border_arena_spawn_point_01")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_ranged_spawner", "horde_enemy_04_05", "ch5_border_arena_spawn_point_02")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_ranged_spawner", "horde_enemy_04_06", "ch5_border_arena_spawn_point_03")
					.ignoreOcclusion = true;
				
				Script.actor.moveTo("horde_enemy_04_01", "ch5_border_arena_exit_point");
				Script.actor.moveTo("horde_enemy_04_02", "ch5_border_arena_exit_point_02");
				Script.actor.moveTo("horde_enemy_04_03", "ch5_border_arena_exit_point_03");
				Script.actor.moveTo("horde_enemy_04_04", "ch5_border_arena_exit_point");
				Script.actor.moveTo("horde_enemy_04_05", "ch5_border_arena_exit_point_02");
				Script.actor.moveTo("horde_enemy_04_06", "ch5_border_arena_exit_point_03");		
				
				yield return new WaitForSeconds(1f);
				
				Script.actor.setStartPosition("horde_enemy_04_01", "ch5_border_arena_exit_point");
				Script.actor.setStartPosition("horde_enemy_04_02", "ch5_border_arena_exit_point_02");
				Script.actor.setStartPosition("horde_enemy_04_03", "ch5_border_arena_exit_point_03");
				Script.actor.setStartPosition("horde_enemy_04_04", "ch5_border_arena_exit_point");
				Script.actor.setStartPosition("horde_enemy_04_05", "ch5_border_arena_exit_point_02");
				Script.actor.setStartPosition("horde_enemy_04_06", "ch5_border_arena_exit_point_03");
				
				yield return new WaitForSeconds(3f);
				
				// Step 3 ends once all six names have their chase radius set.
				Script.actor.setChaseRadius("horde_enemy_04_01", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_04_02", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_04_03", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_04_04", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_04_05", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_04_06", 50f, 50f);
			break;
			// Same popup pattern as step 2, one darius_meta check, with different popup ids.
			case 4:
				if (ScriptShadows.is_learned_player("darius_meta"))
				{
					delay = ScriptShadows.add_player_popup ("#12942", 2, VoiceoverManager.Priority.High);
				}
				else
				{
					delay = ScriptShadows.add_player_popup ("#12943", 2, VoiceoverManager.Priority.High);
				}
				
				yield return new WaitForSeconds(delay);
				
				// Step 4 sets wave to 5 and sets the count to 6, matching the six spawns that
				// follow.
				wave = 5;
				
				enemiesLeft = 6;
				
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle", false);
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle_02", false);
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle_03", false);
				
				// Two shaman spawns (slots 01 and 03) and two melee spawns make up this six-enemy
				// wave.
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_shaman_spawner", "horde_enemy_05_01", "ch5_border_arena_spawn_point_01")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_spawner", "horde_enemy_05_02", "ch5_border_arena_spawn_point_02")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_shaman_spawner", "horde_enemy_05_03", "ch5_border_arena_spawn_point_03")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_melee_spawner", "horde_enemy_05_04", "ch5_border_arena_spawn_point_01")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_ranged_spawner", "horde_enemy_05_05", "ch5_border_arena_spawn_point_02")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_melee_spawner", "horde_enemy_05_06", "ch5_border_arena_spawn_point_03")
					.ignoreOcclusion = true;
				
				Script.actor.moveTo("horde_enemy_05_01", "ch5_border_arena_exit_point");
				Script.actor.moveTo("horde_enemy_05_02", "ch5_border_arena_exit_point_02");
				Script.actor.moveTo("horde_enemy_05_03", "ch5_border_arena_exit_point_03");
				Script.actor.moveTo("horde_enemy_05_04", "ch5_border_arena_exit_point");
				Script.actor.moveTo("horde_enemy_05_05", "ch5_border_arena_exit_point_02");
				Script.actor.moveTo("horde_enemy_05_06", "ch5_border_arena_exit_point_03");		
				
				yield return new WaitForSeconds(1f);
				
				Script.actor.setStartPosition("horde_enemy_05_01", "ch5_border_arena_exit_point");
				Script.actor.setStartPosition("horde_enemy_05_02", "ch5_border_arena_exit_point_02");
				Script.actor.setStartPosition("horde_enemy_05_03", "ch5_border_arena_exit_point_03");
				Script.actor.setStartPosition("horde_enemy_05_04", "ch5_border_arena_exit_point");
				Script.actor.setStartPosition("horde_enemy_05_05", "ch5_border_arena_exit_point_02");
				Script.actor.setStartPosition("horde_enemy_05_06", "ch5_border_arena_exit_point_03");
				
				yield return new WaitForSeconds(3f);
				
				// As in the other steps, the chase radius is set only after the 3 s wait, so
				// enemies spend roughly four seconds being repositioned first.
				Script.actor.setChaseRadius("horde_enemy_05_01", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_05_02", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_05_03", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_05_04", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_05_05", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_05_06", 50f, 50f);
			break;
			// One darius_meta-based popup, then the largest wave so far.
			case 5:
				if (ScriptShadows.is_learned_player("darius_meta"))
				{
					delay = ScriptShadows.add_player_popup ("#12944", 2, VoiceoverManager.Priority.High);
				}
				else
				{
					delay = ScriptShadows.add_player_popup ("#12945", 2, VoiceoverManager.Priority.High);
				}
				
				yield return new WaitForSeconds(delay);
				
				// Step 5 sets wave to 6.
				wave = 6;
				
				// Set to 9 to match the nine spawn calls below. Adding or removing a spawn here
				// without changing this value would break the countdown.
				enemiesLeft = 9;
				
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle", false);
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle_02", false);
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle_03", false);
				
				// Nine enemies cycle through the three spawn points three times, so each point
				// receives three enemies.
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_shaman_spawner", "horde_enemy_06_01", "ch5_border_arena_spawn_point_01")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_spawner", "horde_enemy_06_02", "ch5_border_arena_spawn_point_02")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_spawner", "horde_enemy_06_03", "ch5_border_arena_spawn_point_03")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_melee_spawner", "horde_enemy_06_04", "ch5_border_arena_spawn_point_01")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_melee_spawner", "horde_enemy_06_05", "ch5_border_arena_spawn_point_02")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_melee_spawner", "horde_enemy_06_06", "ch5_border_arena_spawn_point_03")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_ranged_spawner", "horde_enemy_06_07", "ch5_border_arena_spawn_point_01")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_ranged_spawner", "horde_enemy_06_08", "ch5_border_arena_spawn_point_02")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_ranged_spawner", "horde_enemy_06_09", "ch5_border_arena_spawn_point_03")
					.ignoreOcclusion = true;
				
				// Slots 01, 04 and 07 all use spawn_point_01 and move to exit_point, and the same
				// holds for the 02 and 03 groups.
				Script.actor.moveTo("horde_enemy_06_01", "ch5_border_arena_exit_point");
				Script.actor.moveTo("horde_enemy_06_02", "ch5_border_arena_exit_point_02");
				Script.actor.moveTo("horde_enemy_06_03", "ch5_border_arena_exit_point_03");
				Script.actor.moveTo("horde_enemy_06_04", "ch5_border_arena_exit_point");
				Script.actor.moveTo("horde_enemy_06_05", "ch5_border_arena_exit_point_02");
				Script.actor.moveTo("horde_enemy_06_06", "ch5_border_arena_exit_point_03");		
				Script.actor.moveTo("horde_enemy_06_07", "ch5_border_arena_exit_point");
				Script.actor.moveTo("horde_enemy_06_08", "ch5_border_arena_exit_point_02");
				Script.actor.moveTo("horde_enemy_06_09", "ch5_border_arena_exit_point_03");		
				
				yield return new WaitForSeconds(1f);
				
				Script.actor.setStartPosition("horde_enemy_06_01", "ch5_border_arena_exit_point");
				Script.actor.setStartPosition("horde_enemy_06_02", "ch5_border_arena_exit_point_02");
				Script.actor.setStartPosition("horde_enemy_06_03", "ch5_border_arena_exit_point_03");
				Script.actor.setStartPosition("horde_enemy_06_04", "ch5_border_arena_exit_point");
				Script.actor.setStartPosition("horde_enemy_06_05", "ch5_border_arena_exit_point_02");
				Script.actor.setStartPosition("horde_enemy_06_06", "ch5_border_arena_exit_point_03");
				Script.actor.setStartPosition("horde_enemy_06_07", "ch5_border_arena_exit_point");
				Script.actor.setStartPosition("horde_enemy_06_08", "ch5_border_arena_exit_point_02");
				Script.actor.setStartPosition("horde_enemy_06_09", "ch5_border_arena_exit_point_03");
				
				yield return new WaitForSeconds(3f);
				
				// The chase radius is applied to all nine names, ending step 5.
				Script.actor.setChaseRadius("horde_enemy_06_01", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_06_02", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_06_03", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_06_04", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_06_05", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_06_06", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_06_07", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_06_08", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_06_09", 50f, 50f);
			break;
			// A single popup with no learned check, as in step 3.
			case 6:
				delay = ScriptShadows.add_player_popup ("#12919", 2, VoiceoverManager.Priority.High);
				
				yield return new WaitForSeconds(delay);
				
				// Step 6 sets wave to 7.
				wave = 7;
				
				// Seven enemies: the six below plus one shaman added as slot 07.
				enemiesLeft = 7;
				
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle", false);
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle_02", false);
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle_03", false);
				
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_spawner", "horde_enemy_07_01", "ch5_border_arena_spawn_point_01")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_spawner", "horde_enemy_07_02", "ch5_border_arena_spawn_point_02")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_spawner", "horde_enemy_07_03", "ch5_border_arena_spawn_point_03")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_ranged_spawner", "horde_enemy_07_04", "ch5_border_arena_spawn_point_01")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_ranged_spawner", "horde_enemy_07_05", "ch5_border_arena_spawn_point_02")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_ranged_spawner", "horde_enemy_07_06", "ch5_border_arena_spawn_point_03")
					.ignoreOcclusion = true;
				// The seventh spawn wraps back to spawn_point_01 and, by the pairing rule, is sent
				// to exit_point.
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_shaman_spawner", "horde_enemy_07_07", "ch5_border_arena_spawn_point_01")
					.ignoreOcclusion = true;
				
				Script.actor.moveTo("horde_enemy_07_01", "ch5_border_arena_exit_point");
				Script.actor.moveTo("horde_enemy_07_02", "ch5_border_arena_exit_point_02");
				Script.actor.moveTo("horde_enemy_07_03", "ch5_border_arena_exit_point_03");
				Script.actor.moveTo("horde_enemy_07_04", "ch5_border_arena_exit_point");
				Script.actor.moveTo("horde_enemy_07_05", "ch5_border_arena_exit_point_02");
				Script.actor.moveTo("horde_enemy_07_06", "ch5_border_arena_exit_point_03");		
				Script.actor.moveTo("horde_enemy_07_07", "ch5_border_arena_exit_point");
				
				yield return new WaitForSeconds(1f);
				
				Script.actor.setStartPosition("horde_enemy_07_01", "ch5_border_arena_exit_point");
				Script.actor.setStartPosition("horde_enemy_07_02", "ch5_border_arena_exit_point_02");
				Script.actor.setStartPosition("horde_enemy_07_03", "ch5_border_arena_exit_point_03");
				Script.actor.setStartPosition("horde_enemy_07_04", "ch5_border_arena_exit_point");
				Script.actor.setStartPosition("horde_enemy_07_05", "ch5_border_arena_exit_point_02");
				Script.actor.setStartPosition("horde_enemy_07_06", "ch5_border_arena_exit_point_03");
				Script.actor.setStartPosition("horde_enemy_07_07", "ch5_border_arena_exit_point");
				
				yield return new WaitForSeconds(3f);
				
				// All seven names receive the chase radius. A name missing here would leave that
				// enemy without it.
				Script.actor.setChaseRadius("horde_enemy_07_01", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_07_02", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_07_03", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_07_04", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_07_05", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_07_06", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_07_07", 50f, 50f);
			break;
			// This darius_meta popup uses a pair of ids that does not continue from the ids of
			// step 5.
			case 7:
				if (ScriptShadows.is_learned_player("darius_meta"))
				{
					delay = ScriptShadows.add_player_popup ("#12949", 2, VoiceoverManager.Priority.High);
				}
				else
				{
					delay = ScriptShadows.add_player_popup ("#12950", 2, VoiceoverManager.Priority.High);
				}
				
				yield return new WaitForSeconds(delay);
				
				
				// Step 7 sets wave to 8.
				wave = 8;
				
				// Six enemies, matching the six spawn calls below.
				enemiesLeft = 6;
				
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle", false);
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle_02", false);
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle_03", false);
				
				// The elite spawner appears for the first time, in slot 01 at spawn_point_01.
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_elite_spawner", "horde_enemy_08_01", "ch5_border_arena_spawn_point_01")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_spawner", "horde_enemy_08_02", "ch5_border_arena_spawn_point_02")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_spawner", "horde_enemy_08_03", "ch5_border_arena_spawn_point_03")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_ranged_spawner", "horde_enemy_08_04", "ch5_border_arena_spawn_point_01")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_melee_spawner", "horde_enemy_08_05", "ch5_border_arena_spawn_point_02")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_melee_spawner", "horde_enemy_08_06", "ch5_border_arena_spawn_point_03")
					.ignoreOcclusion = true;
				
				Script.actor.moveTo("horde_enemy_08_01", "ch5_border_arena_exit_point");
				Script.actor.moveTo("horde_enemy_08_02", "ch5_border_arena_exit_point_02");
				Script.actor.moveTo("horde_enemy_08_03", "ch5_border_arena_exit_point_03");
				Script.actor.moveTo("horde_enemy_08_04", "ch5_border_arena_exit_point");
				Script.actor.moveTo("horde_enemy_08_05", "ch5_border_arena_exit_point_02");
				Script.actor.moveTo("horde_enemy_08_06", "ch5_border_arena_exit_point_03");		
				
				yield return new WaitForSeconds(1f);
				
				Script.actor.setStartPosition("horde_enemy_08_01", "ch5_border_arena_exit_point");
				Script.actor.setStartPosition("horde_enemy_08_02", "ch5_border_arena_exit_point_02");
				Script.actor.setStartPosition("horde_enemy_08_03", "ch5_border_arena_exit_point_03");
				Script.actor.setStartPosition("horde_enemy_08_04", "ch5_border_arena_exit_point");
				Script.actor.setStartPosition("horde_enemy_08_05", "ch5_border_arena_exit_point_02");
				Script.actor.setStartPosition("horde_enemy_08_06", "ch5_border_arena_exit_point_03");
				
				yield return new WaitForSeconds(3f);
				
				// Ends step 7 after the usual 3 s delay.
				Script.actor.setChaseRadius("horde_enemy_08_01", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_08_02", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_08_03", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_08_04", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_08_05", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_08_06", 50f, 50f);
			break;
			// Step 8 combines up to two popups, as in step 1, but its first part differs.
			case 8:
				// If darius_meta is learned, no first popup is shown and delay starts at 0.
				// Otherwise the popup's returned time becomes the starting value.
				if (ScriptShadows.is_learned_player("darius_meta"))
				{
					delay = 0f;
				}
				else
				{
					delay = ScriptShadows.add_player_popup ("#12952", 2, VoiceoverManager.Priority.High);
				}
				
				
				// The second popup uses the same kalig_meta, evia_meta, default order as step 1
				// and is added to whatever the first branch produced. For example, with
				// darius_meta learned only this popup's time is waited.
				if (ScriptShadows.is_learned_player("kalig_meta"))
				{
					delay += ScriptShadows.add_player_popup ("#12953", 2, VoiceoverManager.Priority.High);
				}
				else if (ScriptShadows.is_learned_player("evia_meta"))
				{
					delay += ScriptShadows.add_player_popup ("#12954", 2, VoiceoverManager.Priority.High);
				}
				else
				{
					delay += ScriptShadows.add_player_popup ("#12955", 2, VoiceoverManager.Priority.High);
				}
				
				// One wait covers the combined time of whichever popups were shown.
				yield return new WaitForSeconds(delay);
				
				// Step 8 sets wave to 9 and sets the count to 6.
				wave = 9;
				
				enemiesLeft = 6;
				
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle", false);
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle_02", false);
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle_03", false);
				
				// One elite, two shamans and three melee enemies, one per slot across the three
				// spawn points.
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_elite_spawner", "horde_enemy_09_01", "ch5_border_arena_spawn_point_01")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_shaman_spawner", "horde_enemy_09_02", "ch5_border_arena_spawn_point_02")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_shaman_spawner", "horde_enemy_09_03", "ch5_border_arena_spawn_point_03")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_melee_spawner", "horde_enemy_09_04", "ch5_border_arena_spawn_point_01")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_melee_spawner", "horde_enemy_09_05", "ch5_border_arena_spawn_point_02")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_melee_spawner", "horde_enemy_09_06", "ch5_border_arena_spawn_point_03")
					.ignoreOcclusion = true;
				
				Script.actor.moveTo("horde_enemy_09_01", "ch5_border_arena_exit_point");
				Script.actor.moveTo("horde_enemy_09_02", "ch5_border_arena_exit_point_02");
				Script.actor.moveTo("horde_enemy_09_03", "ch5_border_arena_exit_point_03");
				Script.actor.moveTo("horde_enemy_09_04", "ch5_border_arena_exit_point");
				Script.actor.moveTo("horde_enemy_09_05", "ch5_border_arena_exit_point_02");
				Script.actor.moveTo("horde_enemy_09_06", "ch5_border_arena_exit_point_03");		
				
				yield return new WaitForSeconds(1f);
				
				Script.actor.setStartPosition("horde_enemy_09_01", "ch5_border_arena_exit_point");
				Script.actor.setStartPosition("horde_enemy_09_02", "ch5_border_arena_exit_point_02");
				Script.actor.setStartPosition("horde_enemy_09_03", "ch5_border_arena_exit_point_03");
				Script.actor.setStartPosition("horde_enemy_09_04", "ch5_border_arena_exit_point");
				Script.actor.setStartPosition("horde_enemy_09_05", "ch5_border_arena_exit_point_02");
				Script.actor.setStartPosition("horde_enemy_09_06", "ch5_border_arena_exit_point_03");
				
				yield return new WaitForSeconds(3f);
				
				// Ends step 8 once all six have a chase radius.
				Script.actor.setChaseRadius("horde_enemy_09_01", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_09_02", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_09_03", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_09_04", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_09_05", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_09_06", 50f, 50f);
			break;
			// A single unconditional popup starts the last regular horde wave.
			case 9:
				delay = ScriptShadows.add_player_popup ("#12906", 2, VoiceoverManager.Priority.High);

				yield return new WaitForSeconds(delay);
				
				// Step 9 sets wave to 10, so the next time the count reaches zero NextWave runs
				// the final case.
				wave = 10;
				
				// Nine enemies, matching the nine spawn calls below.
				enemiesLeft = 9;
				
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle", false);
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle_02", false);
				Script.actor.setNavMeshObstacleEnabled("ch5_border_arena_exit_obstacle_03", false);
				
				// An elite leads this wave, followed by two sura, three melee and three ranged
				// enemies.
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_elite_spawner", "horde_enemy_10_01", "ch5_border_arena_spawn_point_01")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_spawner", "horde_enemy_10_02", "ch5_border_arena_spawn_point_02")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_sura_spawner", "horde_enemy_10_03", "ch5_border_arena_spawn_point_03")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_melee_spawner", "horde_enemy_10_04", "ch5_border_arena_spawn_point_01")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_melee_spawner", "horde_enemy_10_05", "ch5_border_arena_spawn_point_02")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_melee_spawner", "horde_enemy_10_06", "ch5_border_arena_spawn_point_03")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_ranged_spawner", "horde_enemy_10_07", "ch5_border_arena_spawn_point_01")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_ranged_spawner", "horde_enemy_10_08", "ch5_border_arena_spawn_point_02")
					.ignoreOcclusion = true;
				Script.actor.spawner.spawnWith<ch5_border_horde_enemy>("horde_surakai_ranged_spawner", "horde_enemy_10_09", "ch5_border_arena_spawn_point_03")
					.ignoreOcclusion = true;
				
				Script.actor.moveTo("horde_enemy_10_01", "ch5_border_arena_exit_point");
				Script.actor.moveTo("horde_enemy_10_02", "ch5_border_arena_exit_point_02");
				Script.actor.moveTo("horde_enemy_10_03", "ch5_border_arena_exit_point_03");
				Script.actor.moveTo("horde_enemy_10_04", "ch5_border_arena_exit_point");
				Script.actor.moveTo("horde_enemy_10_05", "ch5_border_arena_exit_point_02");
				Script.actor.moveTo("horde_enemy_10_06", "ch5_border_arena_exit_point_03");		
				Script.actor.moveTo("horde_enemy_10_07", "ch5_border_arena_exit_point");
				Script.actor.moveTo("horde_enemy_10_08", "ch5_border_arena_exit_point_02");
				Script.actor.moveTo("horde_enemy_10_09", "ch5_border_arena_exit_point_03");	
				
				yield return new WaitForSeconds(1f);
				
				Script.actor.setStartPosition("horde_enemy_10_01", "ch5_border_arena_exit_point");
				Script.actor.setStartPosition("horde_enemy_10_02", "ch5_border_arena_exit_point_02");
				Script.actor.setStartPosition("horde_enemy_10_03", "ch5_border_arena_exit_point_03");
				Script.actor.setStartPosition("horde_enemy_10_04", "ch5_border_arena_exit_point");
				Script.actor.setStartPosition("horde_enemy_10_05", "ch5_border_arena_exit_point_02");
				Script.actor.setStartPosition("horde_enemy_10_06", "ch5_border_arena_exit_point_03");
				Script.actor.setStartPosition("horde_enemy_10_07", "ch5_border_arena_exit_point");
				Script.actor.setStartPosition("horde_enemy_10_08", "ch5_border_arena_exit_point_02");
				Script.actor.setStartPosition("horde_enemy_10_09", "ch5_border_arena_exit_point_03");
				
				yield return new WaitForSeconds(3f);
				
				// This is the last block of setChaseRadius calls in the sequence. The final case
				// sets no chase radius.
				Script.actor.setChaseRadius("horde_enemy_10_01", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_10_02", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_10_03", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_10_04", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_10_05", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_10_06", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_10_07", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_10_08", 50f, 50f);
				Script.actor.setChaseRadius("horde_enemy_10_09", 50f, 50f);
			break;
			// The final step shows two popups with separate waits instead of summing them: first a
			// darius_meta-based popup, then a fixed one.
			case 10:
				if (ScriptShadows.is_learned_player("darius_meta"))
				{
					delay = ScriptShadows.add_player_popup ("#12956", 2, VoiceoverManager.Priority.High);
				}
				else
				{
					delay = ScriptShadows.add_player_popup ("#12957", 2, VoiceoverManager.Priority.High);
				}	
				
				// Waiting here before the second popup is queued keeps the two popups one after
				// the other.
				yield return new WaitForSeconds(delay);
				
				// The fixed closing popup. Its returned time is waited before the counters are
				// reset.
				delay = ScriptShadows.add_player_popup ("#12907", 2, VoiceoverManager.Priority.High);
				
				yield return new WaitForSeconds(delay);
				
				// Reset to 0. No case handles 0, so a later NextWave would only pause for half a
				// second and do nothing else.
				wave = 0;
				
				// Reset to 0. No horde enemies are spawned in this step, so the count stays at
				// zero.
				enemiesLeft = 0;
			
				// The spawn uses the ch5_gorgog type instead of this class, with the name
				// ch5_gorgog at spawn_point_01.
				Script.actor.spawner.spawnWith<ch5_gorgog>("gorgog_spawner", "ch5_gorgog", "ch5_border_arena_spawn_point_01");
				// It follows the same spawn_point_01 to exit_point pairing as the horde enemies.
				Script.actor.moveTo("ch5_gorgog", "ch5_border_arena_exit_point");
				// The camera transition to the exit point is started in the same frame as the
				// move, before any wait.
				Script.camera.cameraTransition("ch5_border_arena_exit_point", 1f, 3f, 1f, 0.2f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);			
			
				// The same one-second wait used in the other steps before the start position is
				// set.
				yield return new WaitForSeconds(1f);
				// After this, the coroutine waits four seconds rather than three, and no chase
				// radius is set.
				Script.actor.setStartPosition("ch5_gorgog", "ch5_border_arena_exit_point");			
				yield return new WaitForSeconds(4f);
				// The dialogue starts last, about five seconds after the spawn, ending the
				// sequence.
				ScriptShadows.start_dialogue("dialogue_gorgog", true);
			break;
		}
	}
}
