/*
 * Lever that slides the stone stairs out once, while ch3_hf_mainlever is 1. Interacting moves the
 * state to 2, plays the lever's pull animation, turns off interaction and starts enableStairs
 * after one second. That coroutine locks controls and cutscene skipping, moves the camera, plays
 * the stairs' open animation and sound, switches off the nav-mesh obstacle after 2.2 seconds and
 * returns control a second later. The whole sequence takes 5.2 seconds.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

public class ch3_hf_mainlever : ObjectScript
{
    public ObjectAnimator animator;

    public NavMeshObstacle obstacle;

    public ch3_hf_mainlever() : base()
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
        if (Script.quest.getQuestHelperState("ch3_hf_mainlever") == 1)
        {
            Script.quest.setQuestHelperState("ch3_hf_mainlever", 2);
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
        Script.camera.cameraTransition("stairs_out_camera", 1f, 2f, 1f, 1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(1f);
        animator.PlayAnimation("open", true);
        Script.fx.spawnFX("sfx_stairs_stone_slideout", "sfx_stairs_stone_slideout", false);
        yield return new WaitForSeconds(2.2f);
        // The obstacle is switched off one second before control returns, so the path is open by
        // the time the player can move.
        obstacle.enabled = false;
        yield return new WaitForSeconds(1f);
        ScriptShadows.enable_controls();
        ScriptShadows.enable_cutscene_skip();
    }
}
