/*
 * Runs a one-shot lever-and-door cutscene when interacted_helper is at state 1. The sequence plays
 * the lever, the wheels, an optional lever return and the door opening, with an optional camera
 * transition before the door opens. It ends by disabling the listed NavMeshObstacles and giving
 * the camera and controls back to the player. Every animator is optional: a null one skips both
 * its animation and its wait.
 */
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch4_sew_lever_door : ObjectScript {
	/// <summary>
	/// Every entry is disabled only after the door step finishes. The list must be assigned,
	/// because the loop iterates it unconditionally.
	/// </summary>
	public List<NavMeshObstacle> obstacles;
	/// <summary>
	/// Quest helper name: state 1 means ready, and interaction sets it to 2.
	/// </summary>
	public string interacted_helper;

	public bool useCameraTransition;
	[ShowWhen("useCameraTransition", ShowWhenAttribute.Condition.Equals, true)]
	public bool useFadedJump;
	[ShowWhen("useCameraTransition", ShowWhenAttribute.Condition.Equals, true)]
	public float cameraTransitionTime = 1.0f;

	public bool leverReturns;
	public ObjectAnimator animLever;
	public ObjectAnimator animWheel1;
	public ObjectAnimator animWheel2;
	public ObjectAnimator animDoor;
    public FxSpawner animationFX;

	public override void Start () {
	}
	
	public override void OnHit (float damage) {
	}


	public override void OnDeath () {
	}

	public override void OnInteract () {
		if (Script.quest.getQuestHelperState (interacted_helper) == 1) {
			// Advancing the state and turning off interaction before the coroutine starts prevents
			// a second trigger while it runs.
			Script.quest.setQuestHelperState (interacted_helper, 2);
			Script.obj.makeInteractable (m_object, false);
			Game.DoCoroutine(interactCoroutine(0f));
		}
	}

	IEnumerator interactCoroutine (float delay) {
		yield return new WaitForSeconds (delay);
		Game.player.StopMovement (false);
		ScriptShadows.disable_controls ();
		ScriptShadows.disable_cutscene_skip ();

		yield return new WaitForSeconds (0.5f);
		if (animLever != null) {
			animLever.PlayAnimation ("open", true);
			Script.fx.spawnFXOnActor ("sfx_sew_lever_open", gameObject.name, false);
			yield return new WaitForSeconds (1.2f);
		}

		if (animWheel1 != null) {
			animWheel1.PlayAnimation ("run", true);
		}
		if (animWheel2 != null) {
			animWheel2.PlayAnimation ("run", true);
	    }
		// One wheel sound and one 0.5 s wait cover either or both wheels.
		if (animWheel1 != null || animWheel2 != null) {
			Script.fx.spawnFXOnActor ("sfx_sew_lever_wheels", gameObject.name, false);
			yield return new WaitForSeconds (0.5f);
		}

		if (animLever != null && leverReturns) {
			animLever.PlayAnimation ("close", true);
			Script.fx.spawnFXOnActor ("sfx_sew_lever_back", gameObject.name, false);
		}

		if (animDoor != null) {	
			if (useCameraTransition) {
				if (useFadedJump) {
					Script.camera.cameraTransition (animDoor.gameObject, cameraTransitionTime, 2.5f, cameraTransitionTime,0.1f,false,false,false, IsometricCamera.TransitionMode.FadedJump, IsometricCamera.TransitionFlags.HandyCamEffect);
				} else {
					Script.camera.cameraTransition (animDoor.gameObject, cameraTransitionTime, 2.5f, cameraTransitionTime, 0.0f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
				}

				// Waits until the camera arrives before opening the door. With the default 1.0
				// this is 1.5 s, and the wait after opening is 3 s.
				yield return new WaitForSeconds (cameraTransitionTime + 0.5f);
				animDoor.PlayAnimation ("open", true);
				// An assigned animationFX replaces the default door sound.
				if (animationFX) {
					animationFX.Spawn(animDoor.gameObject.transform, false);
				} else {
					Script.fx.spawnFX ("sfx_metal_door_open_1sec", animDoor.gameObject.name, false);
				}
				yield return new WaitForSeconds (cameraTransitionTime + 2);

			} else {
				animDoor.PlayAnimation ("open", true);
                if (animationFX) {
                    animationFX.Spawn(animDoor.gameObject.transform, false);
                } else {
                    Script.fx.spawnFX ("sfx_metal_door_open_1sec", animDoor.gameObject.name, false);
                }
				yield return new WaitForSeconds (1.5f);
			}
		}

		foreach (NavMeshObstacle obstacle in obstacles) {
			obstacle.enabled = false;
		}

		// Reached on every path, so the camera always returns to the player before controls are
		// re-enabled.
		Script.camera.cameraFollowPlayer ();
		Script.camera.cameraReset (null);
		ScriptShadows.enable_controls ();
		ScriptShadows.enable_cutscene_skip ();
	}


}
