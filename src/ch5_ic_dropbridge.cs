/*
 * A pressure plate that lowers the frozen gate bridge while the player or a pushable boulder is on
 * it. It raises the bridge again once both have left. Helper state "ch5_ic_gate_open_state", which
 * ch5_ic_gate_lever also raises, decides how the bridge moves. The first lowering and the first
 * raising use a camera-led coroutine; every later move animates at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch5_ic_dropbridge : Trigger
{
	/// <summary>
	/// True from the player's enter until their exit. Together with m_boulderInside, it tells
	/// whether the plate is already down.
	/// </summary>
	private bool m_playerInside;

	/// <summary>
	/// True while a PushableObstacle is counted on the plate.
	/// </summary>
	private bool m_boulderInside;

	public void OnTriggerEnter(Collider col)
	{
		PushableObstacle pushableObstacle = col.gameObject.GetComponent<PushableObstacle>();
		if (pushableObstacle || IsPlayerTag(col))
		{
			// Entries in the dreamworld are ignored and set no flag.
			if (Game.isDreamworld)
			{
				return;
			}
			if (IsPlayerTag(col))
			{
				m_playerInside = true;
			}
			else if (pushableObstacle)
			{
				// A boulder entering while one is already counted returns before any animation
				// plays.
				if (m_boulderInside)
				{
					return;
				}
				m_boulderInside = true;
			}
			// Exactly one occupant means this entry is the first. For example, boulder in and then
			// player in: the second check sees both flags set and replays nothing.
			if (m_playerInside && !m_boulderInside || !m_playerInside && m_boulderInside)
			{
				GetComponent<ObjectAnimator>().PlayAnimation("down", true);
				Script.fx.spawnFX("fx_stone_floor_slidein_spawner", "plate_animator", false);
				// State 0 takes the cutscene and moves to 3. Any other value opens the gate
				// immediately.
				if (Script.quest.getQuestHelperState("ch5_ic_gate_open_state") == 0)
				{
					Script.quest.setQuestHelperState("ch5_ic_gate_open_state", 3);
					Script.camera.cameraTransition("dropbridge_camera_helper", 1f, 4f, 1f, 1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
					Game.DoCoroutine(DropBridge());
				}
				else
				{
					Script.playHelperAnimation("frozen_gate_anim_helper", "open");
					Script.fx.spawnFX("fx_spawner_bridge_drop_full", "frozen_gate_anim_helper", "bridge_drop_half_fx", false);
					Script.actor.setNavMeshObstacleEnabled("frozen_gate_obstacle", false);
				}
			}
		}
	}

	/// <summary>
	/// Opens the gate 1 s after the camera transition starts and removes the gate obstacle 3 s
	/// later.
	/// </summary>
	public IEnumerator DropBridge()
	{
		yield return CutsceneWait.WaitForSeconds(1f);
		Script.playHelperAnimation("frozen_gate_anim_helper", "open");
		Script.fx.spawnFX("fx_spawner_bridge_drop_full", "frozen_gate_anim_helper", "bridge_drop_half_fx", false);
		yield return CutsceneWait.WaitForSeconds(3);
		Script.actor.setNavMeshObstacleEnabled("frozen_gate_obstacle", false);
	}

	/// <summary>
	/// Mirror of DropBridge: closes the gate after 1 s and restores the obstacle 3 s later.
	/// </summary>
	public IEnumerator LiftBridge()
	{
		yield return CutsceneWait.WaitForSeconds(1f);
		Script.playHelperAnimation("frozen_gate_anim_helper", "close");
		Script.fx.spawnFX("fx_spawner_bridge_drop_full", "frozen_gate_anim_helper", "bridge_drop_half_fx", false);
		yield return CutsceneWait.WaitForSeconds(3);
		Script.actor.setNavMeshObstacleEnabled("frozen_gate_obstacle", true);
	}

	/// <summary>
	/// Clears the flag of whoever left. Only when neither occupant remains does the plate rise and
	/// the gate close.
	/// </summary>
	public void OnTriggerExit(Collider col)
	{
		PushableObstacle pushableObstacle = col.gameObject.GetComponent<PushableObstacle>();
		if (IsPlayerTag(col) || pushableObstacle)
		{
			if (IsPlayerTag(col))
			{
				m_playerInside = false;
			}
			else if (pushableObstacle)
			{
				m_boulderInside = false;
			}
			if (!m_playerInside && !m_boulderInside)
			{
				GetComponent<ObjectAnimator>().PlayAnimation("up", true);
				Script.fx.spawnFX("fx_stone_floor_slidein_spawner", "plate_animator", false);
				// Only the 3 left by the first lowering gets the lift cutscene. It is dropped to
				// 2, so later cycles with state 2 use the immediate branches.
				if (Script.quest.getQuestHelperState("ch5_ic_gate_open_state") == 3)
				{
					Script.quest.setQuestHelperState("ch5_ic_gate_open_state", 2);
					Script.camera.cameraTransition("dropbridge_camera_helper", 1f, 4f, 1f, 1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
					Game.DoCoroutine(LiftBridge());
				}
				else
				{
					Script.playHelperAnimation("frozen_gate_anim_helper", "close");
					Script.fx.spawnFX("fx_spawner_bridge_drop_full", "frozen_gate_anim_helper", "bridge_drop_half_fx", false);
					Script.actor.setNavMeshObstacleEnabled("frozen_gate_obstacle", true);
				}
			}
		}
	}
}
