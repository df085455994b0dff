/*
 * Defines one toggle lever of the secret-room puzzle. Each pull animates the lever, flips
 * m_isLeverDown, then asks the controller to check the solution. While a pull runs, saving and all
 * levers' interaction are off; interaction comes back only if the puzzle is still unsolved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch4_sw2_puzzle_secret_room_lever : ObjectScript
{
	public ch4_sw2_puzzle_secret_room controller;
	public ObjectAnimator leverAnimator;
	public ObjectAnimator gear1Animator;
	public ObjectAnimator gear2Animator;
	public ObjectAnimator doorAnimator;
	/// <summary>
	/// Set per lever: a solution lever must end down, and every other lever must end up.
	/// </summary>
	public bool isSolutionLever = false;

	private bool m_locked = false;
	private bool m_isLeverDown = false;
	private bool m_initialized;

	public override void OnHit (float damage){
	}


	public override void OnDeath (){
	}

	public override void OnInteract () {
		if (!m_locked) {
			m_locked = true;
			// Saving stays off until the pull finishes, so the game cannot save with the lever
			// halfway between states.
			ScriptShadows.disable_save ();
			Game.DoCoroutine (pullLever (0.0f));
		}
	}

	IEnumerator pullLever (float delay) {
		yield return new WaitForSeconds (delay);
		// Disables every lever, this one included, so no two pulls overlap.
		controller.disableInteraction ();
	
		// The animation is chosen from the state before the flip: a lever that is down plays
		// "close", one that is up plays "open".
		if (m_isLeverDown) {
			leverAnimator.PlayAnimation ("close", true);
			Script.fx.spawnFXOnActor ("sfx_sew_lever_open", gameObject.name, false);
		} else {
			leverAnimator.PlayAnimation ("open", true);
			Script.fx.spawnFXOnActor ("sfx_sew_lever_open", gameObject.name, false);
		}

		yield return new WaitForSeconds (1);	
		gear1Animator.PlayAnimation ("run", true);
		gear2Animator.PlayAnimation ("run", true);
		Script.fx.spawnFXOnActor ("sfx_sew_lever_wheels", gameObject.name, false);

		// The flip comes after the 1 s wait but before checkSolution, so the check sees the new
		// position.
		m_isLeverDown = !m_isLeverDown;

		bool solved = controller.checkSolution ();

		// When solved, all levers stay non-interactable, as checkSolution already disabled them.
		if (!solved) {
			controller.enableInteraction ();
		}

		ScriptShadows.enable_save ();
		m_locked = false;
	}

	public bool isLeverDown () {
		return m_isLeverDown;
	}

	public void disableInteraction () {
		m_object.isInteractable = false;
	}

	public void enableInteraction () {
		m_object.isInteractable = true;
	}
}
