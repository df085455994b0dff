/*
 * Side door lever. Interacting disables controls, removes the side door obstacle, sets the
 * ch4_it4_sidelever helper to 2, stops further interaction and plays the pull animation. A
 * coroutine then waits one second, moves the camera to side_door_cs_helper, plays the door's open
 * animation one second later and restores controls after two more seconds.
 */
using System.Collections;
using UnityEngine;

public class ch4_it4_sidelever : ObjectScript
{
    /// <summary>
    /// Raises the interact event.
    /// </summary>
    public override void OnInteract()
    {
        ScriptShadows.disable_controls();
        ScriptShadows.remove_obstacle("ch4_it4_sidedoor_kolizia");
        Script.quest.setQuestHelperState("ch4_it4_sidelever", 2);
        ScriptShadows.disable_interaction("ch4_it4_sidelever");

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
        Script.camera.cameraTransition("side_door_cs_helper", 1f, 2f, 1f, 4f, false, false, false, IsometricCamera.TransitionMode.FadedJump, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(1f);
        Script.playHelperAnimation("ch4_it4_sidedoor", "open");
        yield return new WaitForSeconds(2f);
        ScriptShadows.enable_controls();
    }
}
