/*
 * Runs a pressure plate that the player or a pushable boulder can hold down. Each press moves a
 * linked door one stage toward open, and each release moves it one stage back. OnTriggerEnter and
 * OnTriggerExit keep two occupancy flags and start SwitchPush or SwitchRelease through
 * Game.DoCoroutine. Each coroutine calls the door's SwitchPushed or SwitchRelease and toggles the
 * door's nav mesh obstacle. The first two of these calls, pushes and releases counted together,
 * play a camera cutscene with controls locked; later calls act at once. OnWorldChange releases the
 * plate when the player alone was holding it and the world changes to the dreamworld.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch4_sw2_boulder_switch : Trigger
{
    public ch4_sw2_boulder_switch_door door;

    bool m_playerInside = false;
    bool m_boulderInside = false;
    
    /// <summary>
    /// Pushes and releases share this counter. Starting at 2, the first press runs the cutscene and
    /// drops it to 1, the first release drops it to 0, and every later event skips the camera.
    /// </summary>
    int m_showCutsceneCounter = 2;
    

	public void Start()
	{
	    base.Start();
	}

    public void OnTriggerEnter( Collider col )
    {
        PushableObstacle po = col.gameObject.GetComponent<PushableObstacle>();
        if ( po || IsPlayerTag( col ) )
        {
            // While the dreamworld is active, arrivals are ignored entirely, so neither flag is
            // set.
            if ( Game.isDreamworld == true )
                return;

            if ( IsPlayerTag( col ) == true )
            {
                if ( m_playerInside == true )
                    return;
                m_playerInside = true;
            }
            else if ( po )
            {
                if ( m_boulderInside == true )
                    return;
                m_boulderInside = true;
            }

            // A press happens only when exactly one occupant is on the plate. A second arrival
            // while the first is still there finds both flags true and adds no press.
            if ( m_playerInside == true && m_boulderInside == false || m_playerInside == false && m_boulderInside == true )
                Game.DoCoroutine( SwitchPush( 0f ) );
        }
    }

    IEnumerator SwitchPush(float delay)
    {
		yield return new WaitForSeconds(delay);

        if (m_showCutsceneCounter>0)
        {
            m_showCutsceneCounter--;

            ScriptShadows.disable_controls();
            ScriptShadows.disable_cutscene_skip();
            Script.camera.cameraTransition("boulder_switch_door", 1f, 1f, 1f, 0f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
            yield return new WaitForSeconds(1f);

		    // The door advances one stage per call. The obstacle is lifted only once the door
		    // reports stage 2, so a single press still leaves the path blocked.
		    door.SwitchPushed();
            if ( door.isOpened() == true )
                Script.actor.setNavMeshObstacleEnabled( "boulder_switch_door_obstacle", false );

            yield return new WaitForSeconds(2f);
            ScriptShadows.enable_controls();
            ScriptShadows.enable_cutscene_skip();
        }
        else
        {
            door.SwitchPushed();
            if ( door.isOpened() == true )
                Script.actor.setNavMeshObstacleEnabled( "boulder_switch_door_obstacle", false );
        }
    }
    
    IEnumerator SwitchRelease(float delay)
    {
		yield return new WaitForSeconds(delay);

        if (m_showCutsceneCounter > 0)
        {
            m_showCutsceneCounter--;

            yield return new WaitForSeconds(delay);

            ScriptShadows.disable_controls();
            ScriptShadows.disable_cutscene_skip();
            Script.camera.cameraTransition("boulder_switch_door", 1f, 1f, 1f, 0f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
            yield return new WaitForSeconds(1f);

            door.SwitchRelease();
            // The obstacle goes back on after any release, including a step from 2 down to 1.
            Script.actor.setNavMeshObstacleEnabled("boulder_switch_door_obstacle", true);

            yield return new WaitForSeconds(2f);
            ScriptShadows.enable_controls();
            ScriptShadows.enable_cutscene_skip();
        }
        else
        {
            door.SwitchRelease();
            Script.actor.setNavMeshObstacleEnabled("boulder_switch_door_obstacle", true);
        }
    }

    public void OnTriggerExit( Collider col )
    {
        PushableObstacle po = col.gameObject.GetComponent<PushableObstacle>();
        if ( IsPlayerTag(col) || po )
        {
            if ( IsPlayerTag( col ) )
                m_playerInside = false;
            else if ( po )
                m_boulderInside = false;

            // Release happens only once both occupants have left. For example, if the player steps
            // off while the boulder stays, nothing happens until the boulder leaves too.
            if ( m_playerInside == false && m_boulderInside == false )
                Game.DoCoroutine( SwitchRelease( 0f ) );
        }
    }

    public override void OnWorldChange(WorldType worldType)
    {
        // dynamic object, room event
        if (worldType == WorldType.DREAMWORLD && m_playerInside == true && m_boulderInside == false)
        {
            // Clearing the flag here keeps the plate in step with OnTriggerEnter, which ignores
            // dreamworld arrivals. Only the player-alone case releases; a boulder on the plate
            // keeps it held down.
            m_playerInside = false;
            Game.DoCoroutine(SwitchRelease(0f));
        }
    }
}
