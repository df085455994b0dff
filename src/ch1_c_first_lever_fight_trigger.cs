/*
 * Starts one of two lich guardian fights, chosen by the first flag, when a player enters. It
 * disables saving, raises a navmesh barrier, makes the fight lever non-interactable and runs the
 * opening coroutine. ch1_c_first_lever_guardian undoes these steps when the lich dies, using the
 * same obstacle, lever and effect names.
 */
using System.Collections;
using UnityEngine;

public class ch1_c_first_lever_fight_trigger : Trigger  {

	/// <summary>
	/// Each entered flag makes its branch run once per instance; the branch taken reads the flag
	/// that matches first.
	/// </summary>
	private bool m_enteredFirst;

	private bool m_enteredSecond;

	public bool first = true;

	public void OnTriggerEnter(Collider col)
	{
		if (first)
		{
			if (!m_enteredFirst && IsPlayerTag(col))
			{
				ScriptShadows.disable_save();

				Script.actor.setNavMeshObstacleEnabled("first_lever_barrier_obstacle", true);

				Script.obj.makeInteractable("first_lever_fight_g", false);

				Game.DoCoroutine(PlayCutsceneStartFight());

				m_enteredFirst = true;
			}
		}
		else
		{
			if (!m_enteredSecond && IsPlayerTag(col))
			{
				ScriptShadows.disable_save();

				Script.actor.setNavMeshObstacleEnabled("second_lever_barrier_obstacle", true);

				Script.obj.makeInteractable("second_lever_fight_g", false);

				Game.DoCoroutine(PlayCutsceneStartFight());

				m_enteredSecond = true;
			}
		}
	}

	/// <summary>
	/// Player controls stay off through 3.5 seconds of waits. The lich starts a 2-second fade-in
	/// and casts after 1 second. After 2.5 more seconds the barrier effects appear, the lich turns
	/// hostile and controls return.
	/// </summary>
	private IEnumerator PlayCutsceneStartFight()
	{
		if (first)
		{
			ScriptShadows.disable_controls();

			Script.fx.spawnFX("fx_guard_lich_lever_fight_first_start_spawner", "first_lever_fight_fx_start_helper");

			Script.camera.cameraTransition("guard_lich_first", 1f, 2.5f, 1f, 4f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);

			Script.actor.fadeIn("guard_lich_first", 2f);

			yield return new WaitForSeconds(1f);

			Script.actor.cast("guard_lich_first", "guard_lich_resurrect_puppets", null);

			yield return new WaitForSeconds(2.5f);

			// The third argument names each effect so the guardian's OnDeath can disable it by
			// that name.
			Script.fx.spawnFX("fx_barrier_magic_wall_spawner", "first_lever_fx_barrier_wall_place_helper", "barrier_wall_first_g_fight_fx");

			Script.fx.spawnFX("fx_barrier_magic_box_spawner", "first_lever_fx_barrier_place_helper", "barrier_box_first_g_fight_fx");

			Script.actor.makeHostile("guard_lich_first", true);

			ScriptShadows.enable_controls();
		}
		else
		{
			ScriptShadows.disable_controls();

			Script.fx.spawnFX("fx_guard_lich_lever_fight_first_second_spawner", "second_lever_fight_fx_start_helper");

			Script.camera.cameraTransition("guard_lich_second", 1f, 2.5f, 1f, 4f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);

			Script.actor.fadeIn("guard_lich_second", 2f);

			yield return new WaitForSeconds(1f);

			Script.actor.cast("guard_lich_second", "guard_lich_resurrect_puppets", null);

			yield return new WaitForSeconds(2.5f);

			Script.fx.spawnFX("fx_barrier_magic_wall_spawner", "second_lever_fx_barrier_wall_place_helper", "barrier_wall_second_g_fight_fx");

			Script.fx.spawnFX("fx_barrier_magic_box_spawner", "second_lever_fx_barrier_place_helper", "barrier_box_second_g_fight_fx");

			Script.actor.makeHostile("guard_lich_second", true);

			ScriptShadows.enable_controls();
		}
	}
}
