/*
 * Per-frame player control shared by the concrete input schemes. Update picks the actor under the
 * cursor and filters it. It then hands the actor to the player's own targeting on keyboard and
 * mouse, or to gamepad hybrid targeting otherwise, and refreshes item highlighting and the infobar
 * item list. Finally it runs the subclass attack step, then movement or casting. Subclasses supply
 * clicking, attack, movement and casting through the abstract hooks, and steer walking via
 * SetControlDirection2D, with FindPath filling the shared path whose corner indices StopMovement
 * resets.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

/// <summary>
/// Base class for handling the player input.
/// Since we expect different inputs here, for example touch or gamepad.
/// </summary>
public abstract class PlayerInput
{    
    public PlayerInput(PlayerController player)
    {
        // The path starts as an empty NavMeshPath, so StopMovement can clear it before any
        // FindPath call has run.
        path             = new UnityEngine.AI.NavMeshPath();
        m_player         = player;
    }

    public abstract void CancelInteract();
    public abstract bool PreCast(ActiveRPGSkill skill, GameObject target);

    public virtual void Update()
    {
        // Without a player there is nothing to target or move, so the whole frame is skipped.
        if(m_player == null)
            return;

        Actor target = _ClickActor();
        Animator animator = m_player.animator;

        const bool show_target_feedback = false;

        // Because show_target_feedback is a false constant, a dead actor under the cursor is never
        // kept as the target.
        if(!show_target_feedback && target && target.isDead)
            target = null;

        // Objects stay targetable only when usable: non-destroyable ones must pass CheckInteract
        // for this player, destroyable ones must pass CheckDestroyable.
        if (target && target.type == Actor.ActorType.Object)
        {
            ObjectController oc = target as ObjectController;
            if ((oc.CheckInteract(m_player) == false) && oc.destroyable == false) target = null;
            if ((oc.CheckDestroyable() == false) && oc.destroyable) target = null;
        }

        if(target)
        {
            AIController ai_controller = target as AIController;
            // A non-hostile interactable AI that exists in both worlds cannot be targeted while
            // the game is in the dreamworld.
            if(ai_controller && ai_controller.canInteract && ai_controller.hostile == false && ai_controller.switcherType == WorldType.BOTH && Game.isDreamworld) target = null;
        }

        if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
        {
            // A changed target fires the selection delegate and is set on the player; an unchanged
            // one re-fires the delegate with the current target every frame.
            if (target != Game.player.target)
            {
                if (m_player.onSelectActorDelegate != null)
                    m_player.onSelectActorDelegate.Invoke(target, false);
                m_player.SetTarget(target, true);
            }
            else
            {
                if (m_player.target && m_player.onSelectActorDelegate != null)
                    m_player.onSelectActorDelegate.Invoke(m_player.target, false);
            }
        }
        else
        {
            if(GamepadManualTargeting.Instance) GamepadManualTargeting.Instance.ManageHybridTargeting(target);
        }

        if(Game.Instance)
        {
            // Holding the switch input keeps the timer at two seconds; after release it counts
            // down in unscaled time, so highlighting lingers about two seconds even when time is
            // slowed or paused.
            if(VInput.SwitchItemActivation.IsPressed)
            {
                _forceItemDisplayTimer = ForceItemDisplayTime;
            }
            else { if(_forceItemDisplayTimer > 0) _forceItemDisplayTimer -= Time.unscaledDeltaTime; }
            Game.Instance.itemHighlight = (_forceItemDisplayTimer > 0);
        }

        // Updating items under the cursor
        m_clickItemList.Clear();
        // The list is cleared just before, so the infobar only receives what is under the cursor
        // this frame.
        _ClickItems(ref m_clickItemList);
        InfobarController.Instance.SetItems(m_clickItemList, true);

        // attack management
        if(Game.Instance.inMenus == false)
        {
            // In menus the attack hook is skipped and the attack_action animator flag is forced
            // off instead.
            _UpdateAttack();
        }
        else { m_player.SetAnimatorBool("attack_action", false); }

        // The && terms bind before ||, so overrideMove alone lets movement run even while rolling,
        // casting, blocking or wanting to attack.
        if (!m_player.isRolling && !m_player.isCasting && !m_player.isBlockingDamage && !inputWantAttack || m_player.overrideMove)
        {
            // movement management
            _UpdateMovement();

            m_forceMoveTime -= Time.deltaTime;

            // Clamped so the force-move timer settles at zero instead of going negative.
            if (m_forceMoveTime < 0.0f)
                m_forceMoveTime = 0.0f;

            // A control vector longer than about 0.32 (squared 0.1) is needed; melee attack
            // sequences block it while ranged controllers do not, and under overrideMove the
            // player may turn but Move is not called.
            if ((m_player.controlDirection.sqrMagnitude > 0.1f && !m_player.isAttacking
                        && (m_player.hasRangedAnimatorController || !m_player.isAttackSequence)
                        && !m_player.isCasting && !m_player.isKnockback && !m_player.isRolling)
                || m_player.overrideMove)
            {
                if (m_player.canTurn)
                    m_player.Face(new Vector3(m_player.controlDirection.x, 0, m_player.controlDirection.z));
                if (m_player.canMove && !m_player.overrideMove)
                    m_player.Move(m_player.controlDirection.magnitude, true, true, true);

            }
        }
        else
        {
            // Casting actions run unless an attack is wanted while the path index is still at its
            // first corner.
            if (m_player.isCasting && !(inputWantAttack && pathCurrentCorner == 0))
            {
                _UpdateCastingActions();
            }
        }
    }

    /// <summary>
    /// Finds the a path to a target providing several shifting point.
    /// </summary>
    protected bool FindPath(Vector3 target_point)
    {
        //We're trying different circular sources from where we can find the shortest path possible 
        Vector3 sphere_position = m_player.transform.position;
        //Distance from which we start finding points, note that the 0.5 number has to correspond with the navmesh radius or in the worst case be bigger
        Vector3 direction = m_player.transform.forward * 0.5f;

        UnityEngine.AI.NavMeshPath result_path = null;
        int result_corners = int.MaxValue;

        // Candidate starts: i = 0 uses the player position, i = 1..4 give t = 0.25..1 and angles
        // 45, 135, 225 and 315 degrees, rotating the half-unit forward offset around the player.
        for (int i = 0; i < 5; i++)
        {
            float t = i / (4.0f);
            Vector3 dir = i == 0 ? Vector3.zero : Quaternion.AngleAxis(t * 360.0f - 45, Vector3.up) * direction;
            UnityEngine.AI.NavMeshPath path_it = new UnityEngine.AI.NavMeshPath();
            if(UnityEngine.AI.NavMesh.CalculatePath(sphere_position + dir, target_point, NavMesh.AllAreas, path_it))
            {
                if(path_it.status == UnityEngine.AI.NavMeshPathStatus.PathComplete)
                {
                    int corners_it = path_it.GetCornersNonAlloc(_tmpCorners);
                    // Only complete paths count; the fewest corners wins and ties keep the earlier
                    // start, so the unshifted position is preferred.
                    if(result_path == null || corners_it < result_corners)
                    {
                        result_path = path_it;
                        result_corners = corners_it;
                    }
                }
            }
        }

        if(result_path != null)
        {
            path = result_path;
            return true;
        }
        else // If we don't see the target we try to get a position around it and find the path
        {
            // Fallback: the target point is snapped onto the navmesh and a path is tried from the
            // player's real position.
            path = new UnityEngine.AI.NavMeshPath();
            NavMeshHit hitResult;
            // The search radius equals the target-to-player distance; a snapped point within 1
            // unit of the player is rejected and FindPath returns false.
            if(NavMesh.SamplePosition(target_point, out hitResult, Utils.Distance(target_point, m_player.transform.position), NavMesh.AllAreas))
            {
                if(Utils.Distance(hitResult.position, m_player.transform.position) > 1.0f)
                {
                    target_point = hitResult.position;
                    if(NavMesh.CalculatePath(m_player.transform.position, target_point, UnityEngine.AI.NavMesh.AllAreas, path))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// stops movement
    /// </summary>
    public virtual void StopMovement()
    {
        // Corner indices go back to zero together with the cleared path so they match its empty
        // corner list.
        pathCurrentCorner = 0;
        pathPrevCorner = 0;

        path.ClearCorners();
        m_player.controlDirection = Vector3.zero;
        m_player.StopMovement(false);
    }

    /// <summary>
    /// Reset attack of current input
    /// </summary>
    public virtual void ResetAttack()
    {
        inputWantAttack = false;
        attackInputTimer = 0.0f;
    }

    protected abstract void _UpdateAttack();
    protected abstract void _UpdateMovement();
    protected abstract void _UpdateCastingActions();
    protected abstract Actor _ClickActor();
    protected abstract void _ClickItems(ref List<IItem> list);

    /// <summary>
    /// sets direction to walk to the point
    /// </summary>
    protected void SetControlDirection2D(Vector3 p, float speed = 1.0f)
    {
        // Example: player at the origin, p = (3, 5, 4), speed 2 gives (3, 0, 4), normalized (0.6,
        // 0, 0.8), scaled (1.2, 0, 1.6); a p directly above or below the player yields a zero
        // direction.
        Vector3 targDir = p - m_player.transform.position;
        targDir.y = 0;
        targDir.Normalize();
        targDir *= speed;

        m_player.controlDirection = targDir;
    }

    protected bool CanAttack(Actor target)
    {
        // Targets must exist and be switched into the current world; NPC AIs, non-destroyable
        // objects and players are never attackable.
        if(target == null)
            return false;

        if(!target.switchedInThisWorld)
            return false;

        bool invalid_target = target is AIController && (target.GetComponent<AIController>().isNpc)
            || target is ObjectController && target.GetComponent<ObjectController>().destroyable == false
            || target is PlayerController;

        return !invalid_target;
    }

    public int inputIndex;

    public bool inputWantAttack;
    public float attackInputTimer;

    public UnityEngine.AI.NavMeshPath path;
    /// <summary>
    /// Index into path's corners; Update checks it for zero when deciding whether casting actions
    /// run.
    /// </summary>
    public int pathCurrentCorner;
    public int pathPrevCorner;

    //movement variables
    protected const float KeepWantAttackDuration = 0.2f;
    protected const float AllowAttackAfterFireEventTreshold = 0.25f;
    protected bool m_inputAttackAllowed;
    protected float m_attackTime;
    protected float m_forceMoveTime;
    protected List<IItem> m_clickItemList = new List<IItem>();
    protected Vector3 pathDirection;
    protected PlayerController m_player;
    /// <summary>
    /// Seconds items stay highlighted after the switch input is released.
    /// </summary>
    private static readonly float ForceItemDisplayTime = 2.0f;
    private float _forceItemDisplayTimer;
    protected bool m_waitForRollReset;

    protected const int MaxTempCorners = 32;
    /// <summary>
    /// Reused buffer so FindPath can count each candidate's corners without allocating an array.
    /// </summary>
    protected Vector3[] _tmpCorners = new Vector3[MaxTempCorners];
}
