/*
 * Plays the crypt gate lever cutscenes. Each interaction locks controls, raises the lever's quest
 * helper counter and starts PlayGateCs. That coroutine fades, moves the camera to the gate helper,
 * plays animations and effects, then fades back and unlocks controls, so controls stay off until
 * it finishes. The first branch opens only the mechanism; the second also opens the gate itself
 * and makes it non-interactable.
 */
using UnityEngine;
using System.Collections;

public class ch1_crypts_first_gate_lever : ObjectScript
{
	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}


	public override void OnInteract() {
		ScriptShadows.disable_controls();
		Script.quest.setQuestHelperState("ch1_crypts_first_gate_lever", Script.quest.getQuestHelperState("ch1_crypts_first_gate_lever") + 1);
		// Reads the counter after raising it. The first pull (1) plays the mechanism branch, and
		// the second and later pulls (2 or more) play the gate branch.
		Game.DoCoroutine(PlayGateCs(Script.quest.getQuestHelperState("ch1_crypts_first_gate_lever") < 2 ? true : false));
	}



	private IEnumerator PlayGateCs(bool first) {
		if(first) {
			ScriptShadows.fade_in(1.1f, 1);
			yield return new WaitForSeconds(1);
			Script.camera.cameraTransition("first_gate_helper", 1, 4, 1, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);

			yield return new WaitForSeconds(1);
			ScriptShadows.fade_out(0, 1);
			ObjectAnimator _gateAnimator = Script.getHelper("gate_mech_animator").GetComponent<ObjectAnimator>();
			// The animator is checked first, so a helper without one skips its animation but the
			// cutscene still runs to the end.
			if(_gateAnimator) {
				_gateAnimator.PlayAnimation("open", true);
			}
			Script.fx.spawnFX("gate_mechanism_open_spawner", "first_gate_obstacle");
			yield return new WaitForSeconds(3);
			ScriptShadows.fade_in(2.5f, 1);
			yield return new WaitForSeconds(2.9f);
			ScriptShadows.fade_out(0, 1);
			yield return new WaitForSeconds(.5f);
			ScriptShadows.enable_controls();
		}
		else {
			ScriptShadows.fade_in(1.1f, 1);
			yield return new WaitForSeconds(1);
			Script.camera.cameraTransition("first_gate_helper", 1, 9, 1, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);

			yield return new WaitForSeconds(1);
			ScriptShadows.fade_out(0, 1);
			// Clearing the obstacle lets agents path through the opened gate. The map start script
			// keeps it cleared on later entries once the counter is 2 or more.
			Script.actor.setNavMeshObstacleEnabled("first_gate_obstacle", false);
			ObjectAnimator _gateAnimator = Script.getHelper("first_gate_helper").GetComponent<ObjectAnimator>();
			if(_gateAnimator) {
				_gateAnimator.PlayAnimation("open", true);
			}
			ObjectAnimator _gateAnimator_2 = Script.getHelper("gate_mech_animator_2").GetComponent<ObjectAnimator>();
			if(_gateAnimator_2) {
				_gateAnimator_2.PlayAnimation("open", true);
			}

			Script.obj.makeInteractable("ch1_c_first_gate", false);

			Script.fx.spawnFX("gate_open_spawner", "first_gate_obstacle");
			yield return new WaitForSeconds(7);
			ScriptShadows.fade_in(2, 1);
			yield return new WaitForSeconds(3.5f);
			ScriptShadows.fade_out(0, 1);
			yield return new WaitForSeconds(.5f);
			ScriptShadows.enable_controls();
		}
	}
}
