/*
 * Each lion statue turns through three rotation states, 1 to 2 to 3 and back to 1, one step per
 * interaction. It glows while its state equals LION_OK_STATE and the ch5_sw_puzzle_finished helper
 * is not 2. After every turn the statue checks its allStatues entries, and when all of them report
 * the correct position it runs the solve cutscene. The cutscene locks input, switches to the
 * spirit player outside the dreamworld, disables the five lion statues, marks the puzzle finished,
 * clears the glows, spawns lightning and summons eel_fish_statues.
 */
using UnityEngine;
using System.Collections;

public class ch5_sw_lion_puzzle_rotation : ObjectScript {

    public ch5_sw_lion_puzzle_rotation[] allStatues;

    public GameObject lionLightEffect;

    [Tooltip("which rotation is OK for puzzle, rotation animation must rotate 360deg\nLION_OK_STATE = 2 means 1st rotation is OK for puzzle")]
    public int LION_OK_STATE = 2;

    private ObjectAnimator _animator;

    /// <summary>
    /// Starts at 1 on every load. With the default LION_OK_STATE of 2, a single interaction puts
    /// the statue in its correct position.
    /// </summary>
    private int _rotationState = 1;

    public int statueNumber = 0;

    public override void Awake()
    {
        base.Awake();

        _animator = gameObject.GetComponent<ObjectAnimator>();
    }

    public override void Start()
    {
        base.Start();

        // lionLightEffect must be assigned, since both branches use it. At load the state is 1, so
        // the glow only shows here if LION_OK_STATE is 1 and the puzzle is unfinished.
        if (checkLightEffectEnabled())
        {
            lionLightEffect.SetActive(true);
        }
        else
        {
            lionLightEffect.SetActive(false);
        }

        if (Script.quest.getQuestHelperState("ch5_sw_puzzle_finished") != 2)
        {
            return;
        }
    }

    public override void OnInteract()
    {
        Script.fx.spawnFXOnActor("sfx_stone_lion_head_puzzle_rotate", string.Format("ch5_sw_lion0{0}", statueNumber));

        // The state is still the old one at this point, so this turns the glow off as the statue
        // leaves its correct position. The call after the switch then sets the glow for the new
        // state.
        if (isCorrectPosition())
        {
            lionLightEffect.SetActive(false);
        }

        // The animation is named after the state being left: from state 2, rotate_2 plays and the
        // state becomes 3.
        switch (_rotationState)
        {
            case 1:
                _animator.PlayAnimation("rotate_" + _rotationState, true);
                _rotationState = 2;
                break;

            case 2:
                _animator.PlayAnimation("rotate_" + _rotationState, true);
                _rotationState = 3;
                break;

            case 3:
                _animator.PlayAnimation("rotate_" + _rotationState, true);
                _rotationState = 1;
                break;
        }

        // Interaction is blocked for one second while the turn animation plays.
        Game.DoCoroutine(WaitForAnim());
        LionLightEffectEnabled(checkLightEffectEnabled());
        Game.DoCoroutine(checkPuzzleSolution(1f));
    }

    private IEnumerator WaitForAnim()
    {
        Script.obj.makeInteractable(gameObject.GetComponent<ObjectController>(), false);
        yield return new WaitForSeconds(1f);
        Script.obj.makeInteractable(gameObject.GetComponent<ObjectController>(), true);
    }

    public bool isCorrectPosition()
    {
        if (_rotationState == LION_OK_STATE)
        {
            return true;
        }
        return false;
    }

    private bool checkLightEffectEnabled()
    {
        if (isCorrectPosition() && Script.quest.getQuestHelperState("ch5_sw_puzzle_finished") != 2)
        {
            return true;
        }

        return false;
    }

    public void LionLightEffectEnabled(bool enabled)
    {
        lionLightEffect.SetActive(enabled);
    }

    private IEnumerator checkPuzzleSolution(float delay)
    {
        // The check runs at once on the states just set, and only the cutscene waits for delay.
        // Null entries are skipped, so an empty or all-null array counts as solved. A statue
        // missing from allStatues is not checked.
        bool allCorrect = true;

        for (int i = 0; i < allStatues.Length; i++)
        {
            if (allStatues[i] == null)
                continue;

            allCorrect = allCorrect && allStatues[i].isCorrectPosition();
        }

        if (allCorrect)
        {
            Game.player.StopMovement();
            ScriptShadows.disable_controls();
            ScriptShadows.disable_cutscene_skip();

            yield return new WaitForSeconds(delay);

            // Outside the dreamworld the player switches to spirit first, which adds one more
            // second before the statues are disabled.
            if (!ScriptShadows.is_dreamworld())
            {
                ScriptShadows.switch_to_player("spirit", false);
                yield return new WaitForSeconds(1f);
            }

            // disable all statues after activation
            Script.obj.makeInteractable("ch5_sw_lion01", false);
            Script.obj.makeInteractable("ch5_sw_lion02", false);
            Script.obj.makeInteractable("ch5_sw_lion03", false);
            Script.obj.makeInteractable("ch5_sw_lion04", false);
            Script.obj.makeInteractable("ch5_sw_lion05", false);

            // Guarded so that the helper is written only if it is not already 2.
            if (Script.quest.getQuestHelperState("ch5_sw_puzzle_finished") != 2)
            {
                Script.quest.setQuestHelperState("ch5_sw_puzzle_finished", 2);
            }

            Script.camera.cameraTransition("ch5_sw_puzzle_camera_helper", 1.0f, 3.0f, 1.0f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);

            yield return new WaitForSeconds(1.5f);

            for (int i = 0; i < allStatues.Length; i++)
            {
                if (allStatues[i] == null)
                    continue;

                allStatues[i].LionLightEffectEnabled(false);
            }

            yield return new WaitForSeconds(2f);

            Script.fx.spawnFX("fx_lightning_bolt_spawner", "ch5_sw_puzzle_camera_helper");

            yield return new WaitForSeconds(0.3f);

            Script.fx.spawnFX("sfx_lightning_bolt_spawner", "ch5_sw_puzzle_camera_helper");
            Script.actor.summon("eel_fish_statues");

            yield return new WaitForSeconds(0.3f);

            // Skip and controls come back only at the end, after 1 + 1.5 + 2 + 0.3 + 0.3 = 5.1 s,
            // or 6.1 s with the spirit switch.
            ScriptShadows.enable_cutscene_skip();
            ScriptShadows.enable_controls();
        }
    }

    public override void OnHit(float damage)
    {

    }

    public override void OnDeath()
    {

    }
}
