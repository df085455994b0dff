/*
 * Main door lever. Interacting disables controls, sets the ch4_it4_mainlever helper to 2, stops
 * further interaction, removes the door obstacle and plays the pull animation. A coroutine then
 * waits one second and moves the camera to the door. One second later it plays the door's open
 * animation, and two seconds after that it restores controls.
 */
using System.Collections;
using UnityEngine;

public class ch4_it4_mainlever : ObjectScript
{
	/// <summary>
	/// Raises the interact event.
	/// </summary>
	public override void OnInteract()
	{
        ScriptShadows.disable_controls();
        Script.quest.setQuestHelperState("ch4_it4_mainlever", 2);
        ScriptShadows.disable_interaction("ch4_it4_mainlever");
        ScriptShadows.remove_obstacle("ch4_it4_maindoor_kolizia");

        // The object needs an ObjectAnimator, because the result is used without a null check.
        var anim = gameObject.GetComponent<ObjectAnimator>();
        {
            anim.PlayAnimation("pull", true);
        }

        StartCoroutine(Cs());
    }

	/// <summary>
	/// Raises the hit event.
	/// </summary>
	/// <param name="damage">Damage.</param>
	public override void OnHit(float damage)
	{
	}

	/// <summary>
	/// Raises the death event.
	/// </summary>
	public override void OnDeath()
	{
	}

    private IEnumerator Cs()
    {
        yield return new WaitForSeconds(1f);
        Script.camera.cameraTransition("main_door_cs_helper", 1f, 2f, 1f, 4f, false, false, false, IsometricCamera.TransitionMode.FadedJump, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(1f);
        Script.playHelperAnimation("ch4_it4_maindoor", "open");
        yield return new WaitForSeconds(2f);
        ScriptShadows.enable_controls();
    }
}
