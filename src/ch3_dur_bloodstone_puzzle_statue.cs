/*
 * Rotating statue in a three-statue puzzle. Each interaction cycles its position 0 → 1 → 2 → 0.
 * After a change that lands on or leaves the correct position, CheckAllStatues looks up the three
 * named statues. When all three are correct, it locks them, records completion in a quest helper
 * state, and starts a coroutine that shows the soulstone rising; otherwise the soulstone stays
 * disabled. Every statue runs the same check, and the shared helper state makes the finish
 * sequence play only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch3_dur_bloodstone_puzzle_statue : ObjectScript
{
    /// <summary>
    /// Compared with m_currentPosition, which starts at 0 and wraps after 2.
    /// </summary>
    [Tooltip("Valid positions are 0, 1, 2. Every statue starts at position 0.")]
    public int correctPosition;

    private ObjectAnimator m_animator;
    private int m_currentPosition = 0;

    public override void Start()
    {
        base.Start();
        // Runs the check on load: after a finished puzzle it disables the soulstone and returns
        // early, and otherwise it keeps the soulstone hidden until all statues match.
        CheckAllStatues();
    }

    public override void OnInteract()
    {
        if(m_animator == null)
        {
            // Lazily cached because OnInteract may be the first place the animator is needed.
            m_animator = GetComponent<ObjectAnimator>();
        }

        // The clip is chosen by the position being left, so rotating away from 2 plays "rotate2".
        m_animator.PlayAnimation("rotate" + m_currentPosition, true);
        // Leaving the correct position re-checks so the soulstone is disabled again. For example,
        // with correctPosition 1 at position 1, the position becomes 2 and the check finds this
        // statue wrong.
        if (m_currentPosition == correctPosition)
        {
            m_currentPosition++;
            CheckAllStatues();
        }
        else
        {
            m_currentPosition++;
        }

        // Wraps 3 back to 0, keeping positions in the range 0 to 2.
        if(m_currentPosition > 2)
        {
            m_currentPosition = 0;
        }

        // For example, with correctPosition 0 and position 2, the increment gives 3, the wrap
        // gives 0, and the position now matches, so the puzzle is re-checked.
        if (m_currentPosition == correctPosition)
        {
            CheckAllStatues();
        }
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }

    public void CheckAllStatues()
    {
        if (Script.quest.getQuestHelperState("ch3_dur_puzzle_finished") == 2) // skip logic when puzzle is done
        {
            Script.actor.enableActor(false, "ch3_dur_soulstone");
            return;
        }

        // Requires actors statue_eagle_01 to _03 to exist and each carry this component.
        bool temp = Script.actor.getActor("statue_eagle_01").GetComponent<ch3_dur_bloodstone_puzzle_statue>().IsInCorrectPosition() &&
                    Script.actor.getActor("statue_eagle_02").GetComponent<ch3_dur_bloodstone_puzzle_statue>().IsInCorrectPosition() &&
                    Script.actor.getActor("statue_eagle_03").GetComponent<ch3_dur_bloodstone_puzzle_statue>().IsInCorrectPosition();

        if (temp)
        {
            Script.obj.makeInteractable("statue_eagle_01", false);
            Script.obj.makeInteractable("statue_eagle_02", false);
            Script.obj.makeInteractable("statue_eagle_03", false);

            // Re-reads the helper state so only the first statue to see all three correct starts
            // the finish sequence.
            if (Script.quest.getQuestHelperState("ch3_dur_puzzle_finished") != 2)
            {
                Script.quest.setQuestHelperState("ch3_dur_puzzle_finished", 2);
                // Runs through Game.DoCoroutine rather than this statue's own StartCoroutine.
                Game.DoCoroutine(PuzzleFinish());
            }
        }
        else
        {
            Script.actor.enableActor(false, "ch3_dur_soulstone");
        }
    }

    /// <summary>
    /// After 1 s, moves the camera to the puzzle helper; 1.5 s later it spawns the finish FX, then
    /// enables the soulstone and plays its "rise" animation.
    /// </summary>
    public IEnumerator PuzzleFinish()
    {
        yield return new WaitForSeconds(1f);

        Script.camera.cameraTransition("ch3_dur_puzzle_camera_helper", 1f, 3f, 1f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(1.5f);
        Script.fx.spawnFXOnActor("fx_puzzle_finish_spawner", "ch3_dur_soulstone", false);
        Script.actor.enableActor(true, "ch3_dur_soulstone");
        Script.cutscene.playObjectAnimation("ch3_dur_soulstone", "rise", true);
    }

    public bool IsInCorrectPosition()
    {
        return m_currentPosition == correctPosition;
    }
}
