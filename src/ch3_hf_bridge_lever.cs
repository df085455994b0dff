/*
 * Lever that lowers the wooden bridge once, while ch3_hf_bridgelever is 1. Interacting moves the
 * state to 2, plays the lever's own pull animation, turns off interaction and starts enableStairs
 * after one second. That coroutine stops the player, locks controls and cutscene skipping, moves
 * the camera, runs the gears and the bridge's open animation with a sliding effect, then switches
 * off the nav-mesh obstacle and returns control. The whole sequence takes 4.5 seconds.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

public class ch3_hf_bridge_lever : ObjectScript
{
    public ObjectAnimator animator;

    public NavMeshObstacle obstacle;

    public ch3_hf_bridge_lever() : base()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }

    public override void OnInteract()
    {
        if (Script.quest.getQuestHelperState("ch3_hf_bridgelever") == 1)
        {
            Script.quest.setQuestHelperState("ch3_hf_bridgelever", 2);
            // The pull animation plays on this lever's own ObjectAnimator; the animator field
            // drives the bridge.
            gameObject.GetComponent<ObjectAnimator>().PlayAnimation("pull", true);
            m_object.isInteractable = false;
            Game.DoCoroutine(enableStairs(1f));
        }
    }

    public IEnumerator enableStairs(float delay)
    {
        yield return new WaitForSeconds(delay);
        Script.actor.stopPlayer();
        ScriptShadows.disable_controls();
        ScriptShadows.disable_cutscene_skip();
        yield return new WaitForSeconds(0.5f);
        Script.camera.cameraTransition("bridge_camera", 1f, 2f, 1f, 1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(1f);
        Script.playHelperAnimations("bridge_gears_1", "run");
        Script.playHelperAnimations("bridge_gears_2", "run");
        animator.PlayAnimation("open", true);
        Script.fx.spawnFX("fx_wood_bridge_slidding", "fx_wood_bridge_slidding", false);
        yield return new WaitForSeconds(2f);
        // Switching off the obstacle only after the 2-second open animation keeps agents from
        // pathing across a bridge that is still moving.
        obstacle.enabled = false;
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
    }
}
