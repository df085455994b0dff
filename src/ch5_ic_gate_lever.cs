/*
 * A lever that opens the frozen gate in steps. Each interaction raises "ch5_ic_gate_open_state" by
 * one, up to 2, frames the gate with a camera jump and makes the lever non-interactable. After 1.5
 * s, state 1 plays the half-open animation and state 2 the full-open one; both remove the gate's
 * nav-mesh obstacle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch5_ic_gate_lever : ObjectScript
{
	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
		int gateState = Script.quest.getQuestHelperState("ch5_ic_gate_open_state");
		// Example: 0 becomes 1 (half open), then 1 becomes 2 (fully open). States of 2 or more,
		// including the dropbridge's 3, are left as they are.
		if (gateState < 2)
		{
			Script.quest.setQuestHelperState("ch5_ic_gate_open_state", gateState + 1);
		}
		Script.camera.cameraTransition("frozenGate_helper", 1.5f, 2f, 1.5f, 0.1f, false, false, false, IsometricCamera.TransitionMode.FadedJump, IsometricCamera.TransitionFlags.HandyCamEffect);
		Script.obj.makeInteractable(m_object, false);
		// gateState + 1 is handed over even when the state was not raised; a pull at 2 passes 3 and no
		// branch runs.
		Game.DoCoroutine(FrozenGateCS(gateState + 1));
	}

	/// <summary>
	/// The 1.5 s delay equals the first duration passed to the camera transition.
	/// </summary>
	private IEnumerator FrozenGateCS(int state)
	{
		yield return new WaitForSeconds(1.5f);
		if (state == 1)
		{
			Script.playHelperAnimation("frozen_gate_anim_helper", "half");
			Script.actor.setNavMeshObstacleEnabled("frozen_gate_obstacle", false);
			Script.fx.spawnFX("fx_spawner_bridge_drop_half", "frozen_gate_anim_helper", "bridge_drop_half_fx", false);
		}
		else if (state == 2)
		{
			Script.playHelperAnimation("frozen_gate_anim_helper", "open");
			Script.actor.setNavMeshObstacleEnabled("frozen_gate_obstacle", false);
			Script.fx.spawnFX("fx_spawner_bridge_drop_full", "frozen_gate_anim_helper", "bridge_drop_half_fx", false);
		}
	}
}
