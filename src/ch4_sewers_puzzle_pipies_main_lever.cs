/*
 * Runs the final lever of the pipes puzzle. Interacting plays the lever and wheel animations,
 * moves the camera to cameraPositionHelper, opens the door and disables its NavMeshObstacle. It
 * then makes sewers_gear_main_lever non-interactable and restores controls. The whole run takes
 * about 8 s.
 */
using UnityEngine.AI;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch4_sewers_puzzle_pipies_main_lever : ObjectScript
{
	public ObjectAnimator animLever;
	public ObjectAnimator animWheel1;
	public ObjectAnimator animWheel2;
	public ObjectAnimator doorAnimator;
	public Helper cameraPositionHelper;
	public NavMeshObstacle obstacle;

	private bool locked = false;

    public override void Start()
    {
        base.Start();
    }
	
	public override void OnHit (float damage)
	{
	}


	public override void OnDeath ()
	{
	}

	public override void OnInteract ()
	{
		// locked blocks overlapping runs while the coroutine plays.
		if (!locked) {
			locked = true;
			Game.DoCoroutine(pullLeverOpenDoor(0f));
		}
	}

	IEnumerator pullLeverOpenDoor (float delay) {
		yield return new WaitForSeconds (delay);
		Game.player.StopMovement (false);
		ScriptShadows.disable_controls ();
		ScriptShadows.disable_cutscene_skip ();
		animLever.PlayAnimation ("pull", true);
		Script.fx.spawnFXOnActor ("sfx_sew_lever_open", gameObject.name, false);
		yield return new WaitForSeconds (0.5f);
		animWheel1.PlayAnimation ("run", true);
		animWheel2.PlayAnimation ("run", true);
		Script.fx.spawnFXOnActor ("sfx_sew_lever_wheels", gameObject.name, false);
		yield return new WaitForSeconds (0.5f);
		animLever.PlayAnimation ("back", true);
		yield return new WaitForSeconds (1);
		// A 2 s camera move followed by a 2.5 s wait means the door opens after the camera
		// arrives.
		Script.camera.cameraTransition (cameraPositionHelper.gameObject, 2f, 2f, 2f, 0.0f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return new WaitForSeconds (2.5f);
		doorAnimator.PlayAnimation ("open", true);
		Script.fx.spawnFX ("sfx_metal_door_open_1sec", doorAnimator.gameObject.name, false);
		// The obstacle is disabled as the door starts opening, not after the animation.
		obstacle.enabled = false;
		yield return new WaitForSeconds (3.5f);
		// After this, only the pipes puzzle's mainLeverUp re-enables this lever by name, so
		// resetting locked below does not let it be pulled again.
		Script.obj.makeInteractable ("sewers_gear_main_lever", false);
		locked = false;
		ScriptShadows.enable_controls ();
		ScriptShadows.enable_cutscene_skip ();

	}
}
