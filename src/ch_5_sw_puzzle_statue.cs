/*
 * Handles a rotating totem statue for a four-position puzzle. Each interaction turns one statue a
 * step. When a statue reaches its correct position it checks all statues in its list, and once
 * every one matches, the four named statues are locked and, if the helper state is not already 2,
 * a coroutine reveals and unlocks the reward chest.
 */
using System.Collections;

public class ch_5_sw_puzzle_statue : ObjectScript
{
    public ch_5_sw_puzzle_statue[] allStatues;
    public int numberOfTotem;
    public int correctPosition;
    private ObjectAnimator m_animator;

    int m_currentPosition;

    public override void OnInteract()
    {
        if (m_animator == null)
        {
            m_animator = this.GetComponent<ObjectAnimator>();
        }

        // Increment happens before the animation, so from 0 the position becomes 1 and plays
        // rotate0. From 3 it becomes 4 and plays rotate3, the match is tested against 4, and only
        // then does it wrap to 0.
        m_currentPosition++;
        m_animator.PlayAnimation("rotate" + (m_currentPosition -1));

        // Only the statue that just moved into place triggers a check of all of them.
        if(m_currentPosition == this.correctPosition)
        {
            CheckAllStatues();
        }

        if (m_currentPosition > 3)
        {
            m_currentPosition = 0;
        }

    }

    public override void OnHit(float damage)
    {

    }

    public override void OnDeath()
    {        
    }

    /// <summary>
    /// Called from the map script's start, so statues already in place can complete the puzzle
    /// without an interaction.
    /// </summary>
    public void StartCheck()
    {
        if (m_currentPosition == this.correctPosition)
        {
            CheckAllStatues();
        }
    }

    public void CheckAllStatues()
    {
        bool isComplete = true;

        for (int i = 0; i < allStatues.Length; i++)
        {
            // Short-circuits on the first statue out of place. An empty list counts as complete.
            isComplete = isComplete && allStatues[i].IsInCorrectPosition();
        }

        if (isComplete)
        {
            Script.obj.makeInteractable("ch3_tw_statue_wolf_01", false);
            Script.obj.makeInteractable("ch3_tw_statue_eagle_01", false);
            Script.obj.makeInteractable("ch3_tw_statue_ape_01", false);
            Script.obj.makeInteractable("ch3_tw_statue_snake_01", false);

            // spawn a chest for the player
            if (Script.quest.getQuestHelperState("ch5_sw_totems_puzzle") != 2)
            {
                Script.quest.setQuestHelperState("ch5_sw_totems_puzzle", 2);
                
                Game.DoCoroutine(PuzzleFinish());                
            }
        }
    }

    /// <summary>
    /// Waits 1 s, moves the camera to the puzzle helper, waits 1 s, shows the lightning, waits 0.3
    /// s, plays its sound, then enlarges the chest and makes it interactable. The chest is locked
    /// by the map script's TotemsStart.
    /// </summary>
    public IEnumerator PuzzleFinish()
    {
        yield return new UnityEngine.WaitForSeconds(1.0f);
        Script.camera.cameraTransition("ch5_sw_puzzle_cam_helper", 1.0f, 3.0f, 0.5f, 0.1f,
            true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new UnityEngine.WaitForSeconds(1.0f);
        Script.fx.spawnFX("fx_lightning_bolt_spawner", "ch5_sw_puzzle_cam_helper");
        yield return new UnityEngine.WaitForSeconds(0.3f);
        Script.fx.spawnFX("sfx_lightning_bolt_spawner", "ch5_sw_puzzle_cam_helper");
        Script.playHelperAnimation("puzzle_chest_animator_totems", "resize");
        Script.obj.makeInteractable("sura_chest_totem_puzzle", true);
    }

    public bool IsInCorrectPosition() 
    {
        return m_currentPosition == correctPosition; 
    }

}
