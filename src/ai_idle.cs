/*
 * Decides each frame which animator trigger an idle pawn fires next: death, attack, chase,
 * return_to_start, patrol or follow. Early returns stop it when the game is paused, when a
 * transition to a movement state is already under way, and when the pawn is disabled, dead,
 * stunned, afraid, casting or blocking. With a live target it measures the distance to it. It then
 * either attacks within attackDistance plus the target's radius or chases when out of range.
 * Without one, a pawn that is not hostile walks home or follows the player. A random-interval
 * timer, seeded in OnStateEnter, spawns the idle effect.
 */
using System;

using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// AI: Idle state
/// </summary>
public sealed class ai_idle : ai_base
{
    #region public

    #endregion

    #region protected

    #endregion

    #region private

    /// <summary>
    /// Only ever set to true inside this class, so the check that sets it takes effect the first
    /// time only.
    /// </summary>
    private bool m_internalErrorReported;

    // timer for the idle fx
    private float m_idleTime;

    // timer for the idle fx
    private float m_idleFxTimer;

    #endregion

    #region internal

    #endregion

    #region unity

    #endregion

    #region methods

    /// <summary>
    /// Called when the state is entered.
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        if (m_pawn == null)
            return;

        // Only pawns that are not hostile get their own idle animation speed.
        if (!m_pawn.hostile)
            m_pawn.SetAnimatorFloat("idle_anim_speed", m_pawn.idleAnimationSpeed);

        m_pawn.aggresive = false;

        // clear variables
        m_pawn.wasAlerted = false;

        // Clears the idle trigger here so it does not stay pending and start another transition
        // into idle later.
        m_pawn.ResetAnimatorTrigger("idle");

        // setup idle fx
        m_idleTime = m_pawn.idleFXInterval.Randomize();
        m_idleFxTimer = 0;
    }

    /// <summary>
    /// Called on each update while the state is active.
    /// </summary>
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (m_pawn == null)
            return;

        if (Game.Instance)
        {
            if (Game.Instance.paused || Game.timeScale < 0.1f)
                return;
        }

        AnimatorStateInfo nextStateInfo = animator.GetNextAnimatorStateInfo(layerIndex);
        // A transition to one of these states is already running, so no new trigger is fired this
        // frame.
        if (nextStateInfo.shortNameHash == Animations.Follow ||
            nextStateInfo.shortNameHash == Animations.ReturnToStart ||
            nextStateInfo.shortNameHash == Animations.Patrol ||
            nextStateInfo.shortNameHash == Animations.Chase)
            return;

        // make sure we're not in a different state already
        if (animator.GetCurrentAnimatorStateInfo(layerIndex).shortNameHash != stateInfo.shortNameHash)
            return;

        if (!m_pawn.isEnabled)
            return;

        // Birds never stay idle; they are sent straight back to patrol.
        if (m_pawn.aiType == AIController.AIType.Bird)
        {
            m_pawn.SetAnimatorTrigger("patrol");
            return;
        }

        // Without a manual destination the pawn is halted; with one, a true result from
        // UpdateMoveToDestination hands control to the chase state.
        if (!m_pawn.manualMoveToDestination)
            m_pawn.StopMovement();
        else if (UpdateMoveToDestination())
        {
            m_pawn.SetAnimatorTrigger("chase");
            return;
        }

        // death
        if (m_pawn.isDead)
        {
            // Only animation-type deaths that are not fake play the death animation; other dead
            // pawns just stay in this state.
            if (m_pawn.deathType == PawnController.DeathType.Animation && !m_pawn.isFakeDead)
            {
                m_pawn.SetAnimatorTrigger("death");
                animator.speed = 1;
            }
            return;
        }

        if (!(m_pawn.hostile || m_pawn.followPlayer))
            return;

        if (m_pawn.isStunned)
            return;

        if (m_pawn.isFear)
            return;

        if (m_pawn.isCasting)
            return;

        if (m_pawn.fearTimer > 0.0f)
            return;

        if (m_pawn.isBlockingDamage)
        {
            m_pawn.RestoreBlocking();
            return;
        }

        // no processing for idle
        if (m_pawn.aiType == AIController.AIType.Idle)
            return;

        Actor ifFailedOldTarget = null;

        if (m_pawn.isHostile)
        {
            // check if we're summoned, in which case we might fail to process if we have no chase area
            if (!m_pawn.isHostile || !m_pawn.isSummoned || m_pawn.isTrickster)
            {
                if (!m_pawn.isTrickster && m_pawn.chaseArea == null && !m_pawn.summons && !m_internalErrorReported)
                    m_internalErrorReported = true;
            }
        }

        // if we're summoned or a trickster, also look for other targets
        if (m_pawn.hostile)
        {
            // Summoned pawns and tricksters search again when told to search constantly, or when
            // their target is missing or dead.
            if (m_pawn.isSummoned || m_pawn.isTrickster)
            {
                if (m_pawn.constantlySearchTargets || m_pawn.target == null || m_pawn.target.isDead)
                    m_pawn.FindTarget();
            }
        }

        bool targetIsDead = false;

        if (m_pawn.aiType == AIController.AIType.Trickster && m_pawn.tricksterShouldHide)
            return;

        // The candidate here is taken from the current target, and targetIsDead is only read from
        // a candidate set before this point.
        if (ifFailedOldTarget != null)
            targetIsDead = ifFailedOldTarget.isDead;
        else if (m_pawn.target)
            ifFailedOldTarget = m_pawn.target;

        // Followers try their spells every frame with a fixed distance of 10.
        if (m_pawn.followPlayer)
            m_pawn.ProcessSpells(10, false, true);

        bool shouldBacktrackAtChase = false;
        if (ifFailedOldTarget && !targetIsDead && !m_pawn.isHitSlide)
        {
            Vector3 targetPosition = ifFailedOldTarget.transform.position;

            // For object targets the aim point is the face transform pushed toward the pawn on the
            // ground plane: an agent radius of 0.5, an x scale of 2 and a face radius of 1 give an
            // offset of 2 units.
            ObjectController oc = ifFailedOldTarget as ObjectController;
            if (oc)
            {
                float radius = 0.0f;
                Transform tr = oc.GetFaceTransform(m_pawn.transform, out radius);
                targetPosition = tr.position;
                Vector3 dir = Utils.DirectionTo(targetPosition, m_pawn.transform.position);
                dir.y = 0;
                dir.Normalize();
                dir *= (m_agent.radius * m_pawn.transform.localScale.x) + radius;
                targetPosition = tr.position + dir;
            }

            float distance = (m_pawn.gameObject.transform.position - targetPosition).magnitude;

            // Pawns that can move stop here while retreating; pawns that cannot move still go on
            // to the attack checks.
            if (UpdateRetreat(distance))
            {
                if (m_pawn.canMove)
                    return;
                // fallthrough for those enemies that cannot attack
            }

            // The target radius widens the attack range: players use their agent or obstacle
            // radius, AI pawns use their inner sphere or its fallback when it is 0, and other
            // targets use 0.
            float targetRadius = 0.0f;
            if (m_pawn.target && m_pawn.target is PlayerController)
                targetRadius = m_pawn.target.agentOrObstacleRadius;
            if (m_pawn.target && m_pawn.target is AIController)
            {
                targetRadius = m_pawn.target.GetInnerSphere();
                if (targetRadius == 0.0f)
                    targetRadius = m_pawn.target.GetInnerSphereFallback();
            }

            // in attack range
            if (distance - 0.005f < m_pawn.attackDistance + targetRadius)
            {
                // Targets whose layer is outside attackMask are neither attacked nor faced.
                if (UnityUtils.IsInLayer(ifFailedOldTarget.gameObject.layer, m_pawn.attackMask))
                {
                    bool canAttackWhileSkillInCooldown = true;

                    // try skill attack and make sure we don't have any spells on cooldown
                    if (m_pawn.ProcessSpells(distance, false, false))
                    {
                        canAttackWhileSkillInCooldown = false;
                    }
                    else
                    {
                        // player should not be able to use units while rolling
                        PlayerController player = ifFailedOldTarget.GetComponent<PlayerController>();
                        if (player && player.isRolling)
                            canAttackWhileSkillInCooldown = false;
                    }

                    if (m_pawn.canAttack && canAttackWhileSkillInCooldown && !m_pawn.isCasting)
                    {
                        // Summoners only attack once they are in the Summoned state.
                        if (!m_pawn.summons || m_pawn.summonState == AIController.SummonState.Summoned)
                        {
                            m_pawn.OnAttack();
                            animator.speed = 1;
                            m_pawn.SetAnimatorTrigger("attack");
                            return;
                        }
                    }

                    // make sure ranged units are oriented properly
                    if (m_pawn.ranged)
                    {
                        Vector3 normal = targetPosition - m_pawn.transform.position;
                        m_pawn.Face2D(normal);
                    }
                }
            }
            else // not in attack range, try to chase
            {
                // not in attack range, if we have already locked on him then chase the player
                if (m_agent && m_agent.isActiveAndEnabled && m_pawn.isChasing && !m_pawn.isCasting && m_pawn.moveSpeed > 0.0f)
                {
                    if (!m_pawn.ProcessSpells(distance, false, false))
                    {
                        // A chase is held back while dialogue or a message box is showing;
                        // SendChaseSignal passes the target to pawns within chaseSignalRadius.
                        if (m_pawn.chaseDistance > 0 && m_pawn.canMove && !Script.dialogue.isDialogue && !MessageBox.visible)
                        {
                            m_pawn.SetAnimatorTrigger("chase");

                            // send signals to nearby enemies
                            Game.Instance.SendChaseSignal(m_pawn, ifFailedOldTarget, m_pawn.chaseSignalRadius);
                        }
                    }
                    return;
                }
                else
                {
                    if (m_pawn.isActiveAndEnabled)
                        m_pawn.ProcessSpells(distance, false, false);
                }
            }
        }
        else if (m_pawn.canMove) // chase player if not hostile
        {
            if (!m_pawn.followPlayer)
            {
                // With chaseFollowRadius 5, a pawn 6 units from its start drops its target and
                // heads home; the 0.1 floor stops a zero radius from triggering this at the start
                // point.
                float distanceToBase = (m_pawn.transform.position - m_pawn.startingPosition).magnitude;
                if (distanceToBase > m_pawn.chaseFollowRadius && distanceToBase > 0.1f && m_pawn.moveSpeed > 0.0f)
                {
                    m_pawn.SetTarget(null); // clear target so we don't chase it
                    if (m_agent && m_agent.isActiveAndEnabled)
                        m_pawn.SetAnimatorTrigger("return_to_start");

                    return;
                }
            }
            shouldBacktrackAtChase = true;
        }

        // stayed idle for a while, go for a patrol
        if (shouldBacktrackAtChase && !ifFailedOldTarget && m_pawn.aiType == AIController.AIType.Roamer && m_agent && m_agent.isActiveAndEnabled)
        {
            m_pawn.SetAnimatorTrigger("patrol");
            m_pawn.patrolTimer = m_pawn.patrolInterval + 1;
        }

        // invoke other callback function if we're in range
        if (ifFailedOldTarget == null || !m_pawn.isChasing)
        {
            if (m_pawn.followPlayer && m_pawn.canMove && Game.player != null)
            {
                Vector3 us = m_pawn.transform.position;
                Vector3 them = Game.player.transform.position;
                // With followDistance 3 the radius is 4, or 8 in combat, and the pawn only follows
                // while the player is moving or rolling.
                float followRadius = m_pawn.followDistance + 1;

                if (Script.isCombat())
                    followRadius *= 2;
                if (Utils.Distance(us, them) > followRadius)
                {
                    bool userHasMoved = Game.player.isMoving || Game.player.isRolling;
                    if (userHasMoved)
                    {
                        m_pawn.patrolTimer = 0;
                        m_pawn.SetAnimatorTrigger("follow");
                    }
                }
            }
        }

        // process idle fx
        if (m_pawn)
        {
            if (m_pawn.onIdleFX)
            {
                // When the timer passes the current interval it is reset and a new interval is
                // drawn, and the effect spawns at the body centre.
                m_idleFxTimer += Time.deltaTime;
                if (m_idleFxTimer > m_idleTime)
                {
                    m_idleFxTimer = 0.0f;
                    m_idleTime = m_pawn.idleFXInterval.Randomize();
                    FX.Spawn(m_pawn.onIdleFX, m_pawn.GetBodyMarker(Actor.BodyMarker.BodyCenter), true, true);
                }
            }
        }
    }

    /// <summary>
    /// Called when the state is exited.
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);
    }

    #endregion
}
