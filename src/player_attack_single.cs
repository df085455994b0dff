/*
 * Plays a single attack for a possessed actor, using the same flags and speed scaling as the combo
 * attack states, but ends the whole sequence on its own exit. On exit it calls OnAttackEnd, clears
 * both attack flags, stops attack movement, fades effects and re-enables mouse hold for mouse
 * input. Entry resets the previous attack animation to Any and clears a pending exit_attack
 * trigger.
 */
using UnityEngine;

/// <summary>
/// Attack one single time, this is used for possessed actors, 
/// thus we dont want to flag attack end until the actor reaches attack_end state
/// </summary>
public class player_attack_single : StateMachineBehaviour
{
    private PlayerController _player;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _player = animator.GetComponent<PlayerController>();

        if (!Game.Instance.paused)
        {
            // Speed is the state length divided by the attack modifier, floored at 0.01 to avoid
            // dividing by zero, times attackSpeed. For example, 0.8 / 0.4 * 1 gives speed 2.
            animator.speed = UnityUtils.GetStateLength(animator, stateInfo, layerIndex) / Mathf.Max(0.01f, _player.batIncludingSpecialAttackModifier) * _player.attackSpeed;
        }

        _player.isAttacking = true;
        _player.isAttackSequence = true;
        _player.isCasting = false;
        _player.isMoving = false;
        _player.jumpAttack = false;
        _player.previousAttackAnimation = RPGSkill.AttackAnimation.Any;
        _player.ResetAnimatorTrigger("exit_attack");
        _player.SetAttackMoveSpeedMulti(1.0f);
        _player.OnAttack();
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Dont process if we are not running the state
        if (animator.GetCurrentAnimatorStateInfo(layerIndex).shortNameHash != stateInfo.shortNameHash)
            return;

        if (!Game.Instance.paused)
        {
            animator.speed = UnityUtils.GetStateLength(animator, stateInfo, layerIndex) / Mathf.Max(0.01f, _player.batIncludingSpecialAttackModifier) * _player.attackSpeed;
        }

        if (_player.ranged)
        {
            var cachedAnimState = _player.GetAttackAnimState();

            if (cachedAnimState != PlayerController.AttackAnimState.InAttack)
            {
                // A next-state hash of 0 means no transition is under way. Facing the target is
                // also allowed while transitioning back into this same state.
                int nextStateHash = animator.GetNextAnimatorStateInfo(layerIndex).shortNameHash;

                if (_player.target && (nextStateHash == 0 || stateInfo.shortNameHash == nextStateHash))
                {
                    _player.FaceTarget(_player.target);
                }
                else if (_player.IsControlDirection() && !_player.jumpAttack)
                {
                    _player.FaceControlDirection();
                }
            }
        }
        else
        {
            if (_player.target)
            {
                _player.FaceTarget(_player.target);
            }
            else if (_player.IsControlDirection() && !_player.jumpAttack)
            {
                _player.FaceControlDirection();
            }
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!Game.Instance.paused)
        {
            animator.speed = 1.0f;
        }

        // stop
        if (_player != null)
        {
            _player.OnAttackEnd();

            _player.isAttacking = false;
            _player.isAttackSequence = false;
            _player.StopAttackMove();
            _player.FadeOutSpawnedAnimFx();

            // Only mouse input carries the hold flag; other input types are left unchanged.
            MousePlayerInput mouseInput = _player.input as MousePlayerInput;
            if (mouseInput != null)
                mouseInput.canMouseHold = true;
        }
    }
}
