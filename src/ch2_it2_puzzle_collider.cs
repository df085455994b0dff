/*
 * Reacts to a boulder entering one of two kinds of trigger. A target trigger presses the switch
 * once and opens the door through a timed coroutine. Any other trigger makes the boulder fall
 * under physics, then re-arms the start lever so the player can try again. Both paths fade out the
 * shared roll effect in ch2_it2_puzzle.
 */
using UnityEngine;
using System.Collections;
using System;

public class ch2_it2_puzzle_collider: Trigger
{
	/// <summary>
	/// True for the switch at the goal. False for the spots where the boulder drops off.
	/// </summary>
	public bool targetLocation;
	public Vector3 fallForce;
	public Vector3 fallAngularVelocity;
    public float boulderFallFxDelay = 2f;
    public string fallPointHelper= string.Empty;
    
    public void OnTriggerEnter(Collider col)
    {
        // Only colliders tagged "object" whose name contains "boulder" count. Actors and other
        // props are ignored.
        if (col.CompareTag("object") && col.name.Contains("boulder"))
        {
            if (targetLocation)
            {
                // The state check lets the switch fire only once. Setting the state to 2 also
                // stops the map script from enabling the puzzle obstacle on the next load.
                if (Script.quest.getQuestHelperState ("ch2_it2_puzzle_done") != 2)
                {
                    GetComponent<ObjectAnimator>().PlayAnimation ("down", true);
                    Script.fx.spawnFX ("boulderActivatingSwitchFx_spawner", transform.position, Quaternion.identity);
                    Script.quest.setQuestHelperState ("ch2_it2_puzzle_done", 2);
                    Game.DoCoroutine (DoorOpen());

                    ch2_it2_puzzle.FadeOutRollFX();
                }
            }
            else
            {
                Game.DoCoroutine (BoulderFall (col.gameObject));
            }
        }
    }

    /// <summary>
    /// Stops the path animation and hands the boulder to physics, with both velocities doubled. For
    /// example, a fallForce of (0,0,3) gives a velocity of (0,0,6). At 0.5 s a falling effect
    /// appears, and at 2 s the start lever becomes usable again and the body goes back to
    /// kinematic.
    /// </summary>
    public IEnumerator BoulderFall(GameObject boulder)
    {
		boulder.GetComponent<ObjectAnimator>().StopAnimation();
        Rigidbody rb= boulder.GetComponent<Rigidbody>();
        rb.isKinematic= false;
		rb.useGravity= true;
		rb.velocity= fallForce * 2f;
		rb.angularVelocity= fallAngularVelocity * 2f;
        ch2_it2_puzzle.FadeOutRollFX();
        // The landing effect runs on its own coroutine with boulderFallFxDelay (2 s by default),
        // so its timing does not depend on the waits below.
        Game.DoCoroutine(ch2_it2_puzzle.SpawnBoulderFallenFx(boulderFallFxDelay, fallPointHelper));

        yield return new WaitForSeconds(0.5f);
        Script.fx.spawnFX ("boulderFallingFx_spawner", boulder.transform.position, Quaternion.identity);

        yield return new WaitForSeconds(1.5f);
        Script.obj.makeInteractable ("boulder_lever_start", true);
        Script.obj.getObject ("boulder_lever_start").GetComponent<ObjectAnimator> ().PlayAnimation ("push", true);
        Script.fx.spawnFX ("fx_lever_02_recharging_spawner", transform.position, Quaternion.identity);
        // Kinematic is restored only after the 2 s fall, so the boulder keeps moving under gravity
        // until then.
        rb.isKinematic= true;
		rb.useGravity= false;
    }

    /// <summary>
    /// Timeline from the switch press: impact effect at 1.2 s, camera move at 1.5 s, door opens at
    /// 2.5 s, obstacle cleared at 4.5 s, autosave at 6.5 s.
    /// </summary>
    public IEnumerator DoorOpen()
    {
        yield return new WaitForSeconds (1.2f);        
        Script.fx.spawnFX ("boulderCollideFx_spawner", "boulder_2_impact_point", false);

        yield return new WaitForSeconds (0.3f);        

        Script.camera.cameraTransition ("ch2_it_puzzle_camera_finish_helper", 1f, 2f, 1f, 1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);

        yield return new WaitForSeconds (1f);
        Script.playHelperAnimation ("boulder_puzzle_door", "open");
        Script.fx.spawnFX ("fx_door2_open_spawner", "boulder_puzzle_door", false);

        yield return new WaitForSeconds (2f);
        Script.actor.setNavMeshObstacleEnabled ("ch2_it2_puzzle_obstacle", false);

        yield return new WaitForSeconds (2f);
        Script.autosave ();
    }
}
