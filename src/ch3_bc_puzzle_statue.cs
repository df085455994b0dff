/*
 * Each camp statue turns through positions 0 to 3 on interaction and lights its own fire helper
 * while it sits at its correctPosition. Reaching or leaving that position calls CheckAllStatues,
 * which looks up the six statues by actor name. Once all six are correct, it locks them and, the
 * first time only, runs PuzzleFinish, which lights the two puzzle fires and shows the dream chest
 * holder. The border camp map script calls StartCheck on each statue at map start so the fires
 * match the current positions.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class ch3_bc_puzzle_statue : ObjectScript
{
    public enum CampStatueType
    {
        Eagle = 0,
        Wolf = 1,
        Gorrila = 2
    }

    /// <summary>
    /// Positions wrap from 3 back to 0, so a correctPosition outside 0 to 3 can never be reached.
    /// </summary>
    [Tooltip("Valid positions are 0, 1, 2, 3. Every statue starts at position 0.")]
    public int correctPosition;
    /// <summary>
    /// This helper is toggled with the statue's fire, and its effect is spawned and disabled under
    /// the name fireHelper + "_fx".
    /// </summary>
    public string fireHelper;
    private int m_currentPosition = 0;
    private ObjectAnimator m_animator;

    public override void OnInteract() 

    {
        if (m_animator == null)
            m_animator = GetComponent<ObjectAnimator>();

        // The clip is picked by the position being left: from position 2 it plays "rotate2" and
        // the statue ends at 3.
        m_animator.PlayAnimation("rotate" + m_currentPosition, true);

        // This branch runs when the statue leaves its correct position, so after the increment it
        // no longer counts and CheckAllStatues takes its unsolved branch, hiding the chest holder.
        if (m_currentPosition == correctPosition)
        {
            ++m_currentPosition;
            CheckAllStatues();
        }
        else
            ++m_currentPosition;

        if (m_currentPosition > 3)
            m_currentPosition = 0;

        // For example, with correctPosition 1, a press at position 0 moves to 1, lights the fire
        // and rechecks all statues, and the next press moves to 2 and puts the fire out.
        if (m_currentPosition == correctPosition)
        {
            Script.enableHelper(fireHelper, true);
            Script.fx.spawnFX("fx_puzzle_fire_spawner", fireHelper, fireHelper + "_fx",true);
            CheckAllStatues();
        }
        else
        {
            Script.enableHelper(fireHelper, false);
            Script.fx.enableFX(false, fireHelper + "_fx");
        }
    }

    public override void OnHit(float damage) 
    {
    }

    public override void OnDeath() 
    {
    }

    public void StartCheck()
    {
        if (m_currentPosition == correctPosition)
        {
            Script.enableHelper(fireHelper, true);
            Script.fx.spawnFX("fx_puzzle_fire_spawner", fireHelper, fireHelper + "_fx",true);
            CheckAllStatues();
        }
        else
        {
            Script.enableHelper(fireHelper, false);
            Script.fx.enableFX(false, fireHelper + "_fx");
        }
    }

    /// <summary>
    /// The result covers all six statues whichever one calls this, so the last statue to reach its
    /// position triggers completion.
    /// </summary>
    public void CheckAllStatues()
    {
        bool correct = Script.actor.getActor("statue_wolf_01").GetComponent<ch3_bc_puzzle_statue>().IsInCorrectPosition() &&
        Script.actor.getActor("statue_wolf_02").GetComponent<ch3_bc_puzzle_statue>().IsInCorrectPosition() &&
        Script.actor.getActor("statue_eagle_01").GetComponent<ch3_bc_puzzle_statue>().IsInCorrectPosition() &&
        Script.actor.getActor("statue_eagle_02").GetComponent<ch3_bc_puzzle_statue>().IsInCorrectPosition() &&
        Script.actor.getActor("statue_gorrila_01").GetComponent<ch3_bc_puzzle_statue>().IsInCorrectPosition() &&
        Script.actor.getActor("statue_gorrila_02").GetComponent<ch3_bc_puzzle_statue>().IsInCorrectPosition();

        if (correct)
        {
            Script.obj.makeInteractable("statue_wolf_01", false);
            Script.obj.makeInteractable("statue_wolf_02", false);
            Script.obj.makeInteractable("statue_eagle_01", false);
            Script.obj.makeInteractable("statue_eagle_02", false);
            Script.obj.makeInteractable("statue_gorrila_01", false);
            Script.obj.makeInteractable("statue_gorrila_02", false);
            // The helper guard lets the finish sequence play only once, so later calls, such as
            // StartCheck on a solved map load, just relock the statues.
            if (Script.quest.getQuestHelperState("ch3_bc_puzzle_finished")!=2)
            {
                Script.quest.setQuestHelperState("ch3_bc_puzzle_finished", 2);
                Game.DoCoroutine(PuzzleFinish());
            }
               }
        else
        {
            Script.enableHelper("puzzle_dream_chest_holder", false);
        }

      
    }

    /// <summary>
    /// After a 1 s pause and then 2.5 s into the camera transition, it lights both puzzle fires
    /// with start and looping effects and reveals the chest holder.
    /// </summary>
    public IEnumerator PuzzleFinish()
    {
        yield return new WaitForSeconds(1f);
        Script.camera.cameraTransition("ch3_bc_puzzle_camera", 1.5f, 4f, 1.5f, 0.1f, false, false, true, IsometricCamera.TransitionMode.FadedJump, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(2.5f);
        Script.enableHelper("ch3_bc_puzzle_fire_01", true);
        Script.enableHelper("ch3_bc_puzzle_fire_02", true);

        Script.fx.spawnFX("fx_puzzle_finish_spawner", "ch3_bc_puzzle_camera", false);
        Script.fx.spawnFX("fx_puzzle_fire_start_spawner", "ch3_bc_puzzle_fire_01", false);
        Script.fx.spawnFX("fx_puzzle_fire_start_spawner", "ch3_bc_puzzle_fire_02", false);
        Script.fx.spawnFX("fx_puzzle_fire_spawner", "ch3_bc_puzzle_fire_01", true);
        Script.fx.spawnFX("fx_puzzle_fire_spawner", "ch3_bc_puzzle_fire_02", true);

        Script.enableHelper("puzzle_dream_chest_holder", true);
        
    }

    public bool IsInCorrectPosition()
    {
        return m_currentPosition == correctPosition;
    }
}
