/*
 * Handles the boulder reaching a floor trigger in the boulder puzzle. With targetLocation set, the
 * first boulder to arrive completes the puzzle: it presses the switch, sets "lc_spiderpuzzle_done"
 * to 2 and runs DoorOpen. Without it, the boulder falls under physics and after 2 seconds the
 * start lever is reset for another try. Both paths fade the roll FX held in lc_spiderpuzzle.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class lc_spiderpuzzle_collider : Trigger
{

    /// <summary>
    /// Selects the success path; when false this trigger is a fall point.
    /// </summary>
    public bool targetLocation;
    public FX boulderCollide;
    /// <summary>
    /// Helper where the fallen-boulder FX appears once boulderFallFxDelay has passed.
    /// </summary>
    public string fallPointHelper = string.Empty;
    public float boulderFallFxDelay = 2f;

    public void OnTriggerEnter(Collider col)
    {
        // Only colliders tagged "object" whose name contains "boulder" count, so other objects are
        // ignored.
        if (col.CompareTag("object") && col.name.Contains("boulder"))
        {
            if (targetLocation)
            {
                // Once done is 2, later boulders reaching the target do nothing.
                if (Script.quest.getQuestHelperState("lc_spiderpuzzle_done") != 2)
                {
                    GetComponent<ObjectAnimator>().PlayAnimation("down", true);
                    Script.fx.spawnFX("boulderActivatingSwitchFx_spawner", transform.position, Quaternion.identity);
                    Script.quest.setQuestHelperState("lc_spiderpuzzle_done", 2);
                    Game.DoCoroutine(DoorOpen());
                    lc_spiderpuzzle.FadeOutRollFX();
                }
            }
            else
            {
                Game.DoCoroutine(BoulderFall(col.gameObject));
            }
        }
    }

    /// <summary>
    /// Timeline: the boulder falls at 0, the falling FX appears at 0.5 s, and the lever resets at 2
    /// s, when the rigidbody is frozen again.
    /// </summary>
    public IEnumerator BoulderFall(GameObject boulder)
    {
        boulder.GetComponent<ObjectAnimator>().StopAnimation();
        Rigidbody rb = boulder.GetComponent<Rigidbody>();
        // The rigidbody turns dynamic so the boulder drops, with a small push along +X and a spin
        // about -Z.
        rb.isKinematic = false;
        rb.useGravity = true;
        rb.velocity = Vector3.right * 2f;
        rb.angularVelocity = Vector3.back * 2f;
        lc_spiderpuzzle.FadeOutRollFX();
        Game.DoCoroutine( lc_spiderpuzzle.SpawnBoulderFallenFx( boulderFallFxDelay, fallPointHelper ) );
        yield return new WaitForSeconds(0.5f);
        Script.fx.spawnFX("boulderFallingFx_spawner", boulder.transform.position, Quaternion.identity);
        yield return new WaitForSeconds(1.5f);
        Script.obj.makeInteractable("boulder_lever_start", true);
        Script.obj.getObject("boulder_lever_start").GetComponent<ObjectAnimator>().PlayAnimation("push", true);
        Script.fx.spawnFX("fx_lever_02_recharging_spawner", transform.position, Quaternion.identity);
        rb.isKinematic = true;
        rb.useGravity = false;
    }

    /// <summary>
    /// Timeline from the press: impact FX at 1.2 s, camera at 1.5 s, door opens at 2.5 s, quest and
    /// obstacle change at 4.5 s, autosave at 6.5 s.
    /// </summary>
    public IEnumerator DoorOpen()
    {
        yield return new WaitForSeconds(1.2f);
        Script.fx.spawnFX("boulderCollideFx_spawner", "boulder_2_impact_point", false);
        yield return new WaitForSeconds(0.3f);
        Script.camera.cameraTransition("spiderpuzzle_target_point", 1f, 2f, 1f, 1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(1f);
        Script.playHelperAnimation("boulder_puzzle_door", "open");
        Script.fx.spawnFX("fx_door2_open_spawner", "boulder_puzzle_door", false);
        yield return new WaitForSeconds(2f);
        // The quest stage is only raised and never lowered: a stage already at 7 or above is kept.
        if (Script.quest.getQuestState("main1_7") < 7)
        {
            Script.quest.setQuestState("main1_7", 7);
        }
        Script.actor.setNavMeshObstacleEnabled("lc_spiderpuzzle_obstacle", false);
        yield return new WaitForSeconds(2f);
        Script.autosave();
    }

    public IEnumerator WallBreak()
    {
        yield return new WaitForSeconds(1f);
        Script.getHelper("spiderpuzzle_wall").GetComponent<Animator>().SetTrigger("open");
        yield return new WaitForSeconds(1f);
        if (Script.quest.getQuestState("main1_7") < 7)
        {
            Script.quest.setQuestState("main1_7", 7);
        }
    }
}
