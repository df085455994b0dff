/*
 * Trigger volumes along the boulder's path. A boulder entering the target volume presses the
 * switch, marks the puzzle done and runs the door-opening sequence. Any other volume makes the
 * boulder fall with physics, then re-arms the start lever for another try. Both paths fade the
 * shared roll FX in ch3_dur_boulderpuzzle.
 */
using UnityEngine;
using System.Collections;

public class ch3_dur_boulderpuzzle_collider : Trigger
{
    /// <summary>
    /// True only on the volume where the boulder hits the switch.
    /// </summary>
    public bool targetLocation;
    public FX boulderCollide;
    public float boulderFallFxDelay = 2.0f;
    /// <summary>
    /// Helper name passed on for placing the fallen-boulder FX.
    /// </summary>
    public string fallPointHelper = string.Empty;
	
	
	public void OnTriggerEnter(Collider col)
    {
        // Reacts only to colliders tagged "object" whose name contains "boulder".
        if (col.CompareTag("object") && col.name.Contains("boulder"))
        {
            if (targetLocation)
            {
                // Setting the state to 2 right after this test keeps the switch sequence from
                // running twice.
                if (Script.quest.getQuestHelperState("ch3_boulder_puzzle_done") != 2)
                {
                    GetComponent<ObjectAnimator>().PlayAnimation("down", true);
                    Script.fx.spawnFX("boulderActivatingSwitchFx_spawner", transform.position, Quaternion.identity);
                    Script.quest.setQuestHelperState("ch3_boulder_puzzle_done", 2);
                    Game.DoCoroutine(DoorOpen());
                    ch3_dur_boulderpuzzle.FadeOutRollFX();
                }
            }
            else
            {
                // Boulder missed target, progress the puzzle
                Game.DoCoroutine(BoulderFall(col.gameObject));
            }
        }
	}

    /// <summary>
    /// Hands the boulder to physics with a push along +X and a spin, then schedules the fallen FX
    /// after boulderFallFxDelay. At 0.5 s it spawns falling FX, and at 2.0 s it re-enables and
    /// pulses the start lever that ReleaseBoulder's caller made non-interactable. The boulder is
    /// made kinematic again only once the game is outside the dream world.
    /// </summary>
    public IEnumerator BoulderFall(GameObject boulder)
    {
        // Stopping the animation first keeps it from fighting the rigidbody.
        boulder.GetComponent<ObjectAnimator>().StopAnimation(); // Disable animations
        Rigidbody rb = boulder.GetComponent<Rigidbody>();
        rb.isKinematic = false;
        rb.useGravity = true;
        rb.velocity = Vector3.right * 2;
        rb.angularVelocity = Vector3.back * 2;
        ch3_dur_boulderpuzzle.FadeOutRollFX();
        Game.DoCoroutine(ch3_dur_boulderpuzzle.SpawnBoulderFallenFx(boulderFallFxDelay, fallPointHelper));
        yield return new WaitForSeconds(0.5f);
        Script.fx.spawnFX("boulderFallingFx_spawner", boulder.transform.position, Quaternion.identity);
        yield return new WaitForSeconds(1.5f);
        Script.obj.makeInteractable("boulder_lever_start", true);
        Script.obj.getObject("boulder_lever_start").GetComponent<ObjectAnimator>().PlayAnimation("push", true); // Signal lever pulsing animation
        Script.fx.spawnFX("fx_lever_02_recharging_spawner", transform.position, Quaternion.identity); // Signal lever effect

        // Waits as long as Game.isDreamworld is true.
        yield return new WaitWhile(() => { bool temp = true; return (Game.isDreamworld == temp); });

        rb.isKinematic = true;
        rb.useGravity = false;
    }

    /// <summary>
    /// Timeline: impact FX at 1.2 s, and a forced switch to the real world at 1.5 s if needed,
    /// before the camera move. The lava barriers are removed at 2.6 s, the obstacle is disabled at
    /// 4.6 s, and the game autosaves at 6.6 s.
    /// </summary>
    public IEnumerator DoorOpen()
    {
        yield return new WaitForSeconds(1.2f); // Wait for boulder collide fx
        Script.fx.spawnFX("boulderCollideFx_spawner", "boulder_2_impact_point", false);
        yield return new WaitForSeconds(0.3f);
        if (Game.isDreamworld)
        {
            ScriptShadows.switch_to_live_real();
        }
        Script.camera.cameraTransition("boulder_camera_helper", 1.0f, 2.1f, 1f, 1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);    
        yield return new WaitForSeconds(1.1f);

        Script.fx.enableFX(false, "fx_lava_flowsplash_barrier_01");
        Script.fx.enableFX(false, "fx_lava_flowsplash_barrier_02");
        Script.enableHelper("boulder_lava_spash_dream", false);

        yield return new WaitForSeconds(2.0f);
        Script.actor.setNavMeshObstacleEnabled("boulder_puzzle_obstacle", false);
        yield return new WaitForSeconds(2.0f);
        Script.autosave();
    }
}
