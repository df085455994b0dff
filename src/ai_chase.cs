/*
 * Animator state behaviour that makes an AI pawn chase its target. Each update runs through a
 * chain of early exits: a transition into another state, fear, stun, disabled, chase-area limits,
 * manual moves and cutscenes. It then either flies a bird toward its target or steers the
 * NavMeshAgent toward the target. Finally it chooses attack, idle or keep chasing by distance.
 * OnStateEnter must run before any update, because it resets the per-chase state and allocates
 * m_detourTargets. While m_detourEnabled is set, UpdateDetour replaces the normal chase; when a
 * detour ends, RandomizeDetour re-rolls how much chasing must pass before TryToFindDetour may
 * start another.
 */
using UnityEngine;
using UnityEngine.AI;

public sealed class ai_chase : ai_base
{
    const float attackDelay = 0.25f;

    /// <summary>
    /// Reset to attackDelay on every update in which the pawn is still closing in.
    /// </summary>
    float m_attackDelayer = attackDelay;
    /// <summary>
    /// Distance from the previous update; subtracting it gives distDiff, which is negative while
    /// the pawn gains on its destination.
    /// </summary>
    float m_prevDistToTarget = 0;
    /// <summary>
    /// Limits the block-on-approach roll to once per approach; it is cleared whenever the pawn and
    /// player stop facing roughly toward each other.
    /// </summary>
    bool m_triedBlockingBeforeApproach = false;

    /// <summary>
    /// Waypoint the agent is steered to while a detour is active.
    /// </summary>
    Vector3 m_detourTarget = Vector3.zero;
    /// <summary>
    /// The target's forward vector when the detour was chosen; the detour is dropped if the target
    /// turns more than 120 degrees away from it.
    /// </summary>
    Vector3 m_targetDetourDir = Vector3.forward;

    /// <summary>
    /// Seconds since a bird entered this state; it gates the opening swoop (first 1.5 s) and the
    /// return-to-patrol check (from 4 s).
    /// </summary>
    float m_stateTime;
    /// <summary>
    /// The bird's horizontal distance to its steering point on the previous update; an attack fires
    /// only when this crosses from outside to inside attack distance.
    /// </summary>
    float m_birdPrevDistTarget;
    Vector3 m_birdDetourPos;
    bool m_birdOnDetour;
    /// <summary>
    /// Time spent on the current bird sidestep; the sidestep ends after 2 s.
    /// </summary>
    float _birdDetourTimer;
    GameObject m_birdChaseTarget;
    /// <summary>
    /// Velocity state for SmoothDampAngle when levelling the bird's pitch.
    /// </summary>
    float m_birdAngleVel;
    /// <summary>
    /// Random angle between -45 and 45 degrees, chosen on entry; it rotates the opening swoop with
    /// its sign flipped and the sidestep as is.
    /// </summary>
    float _birdDetourAngle;

    /// <summary>
    /// Chase time checked against m_detourStartTime; UpdateDetour zeroes it on every detour frame,
    /// so a new detour needs a fresh 3 to 6 s of plain chasing.
    /// </summary>
    float m_chasingTime;
    /// <summary>
    /// Grace period of 1 to 3 s that a pawn may spend beyond chaseFollowRadius before it is sent
    /// back to its start.
    /// </summary>
    float m_returnToStartDelay;
    /// <summary>
    /// Accumulates up to 1 s between path checks to the target.
    /// </summary>
    float _recheckPathTimer;
    bool m_detourEnabled;
    float m_detourTimer;
    /// <summary>
    /// Which of the two detour waypoints is active: 0 is the side point and 1 is the point further
    /// along the target's facing.
    /// </summary>
    int m_detourTargetIdx;
    const int numDetourTargets = 2;
    Vector3[] m_detourTargets;
    float m_detourStartTime;
    /// <summary>
    /// Once set, the bird flies to m_birdReturnPosition for the rest of this state visit; only
    /// OnStateEnter clears it.
    /// </summary>
    bool m_birdReturnToZone;
    Vector3 m_birdReturnPosition;
    /// <summary>
    /// After the bird attack trigger is set, the trigger is no longer reset and no new sidestep is
    /// started.
    /// </summary>
    bool m_birdStartedAttacking;

    public ai_chase()
    {

    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        // Stopping distance equals the attack distance, shortened by 20% for long-range pawns; for
        // example, attackDistance 10 gives 8, while 4 stays 4.
        m_pawn.agent.stoppingDistance = m_pawn.attackDistance;
        if (m_pawn.attackDistance > 5f)
        {
            m_pawn.agent.stoppingDistance *= 0.8f;
        }

        // Birds fly without the NavMeshAgent, so it is disabled and all bird chase state is reset.
        if (m_pawn.aiType == AIController.AIType.Bird)
        {
            if (m_pawn.canTurn)
                m_pawn.canTurn = false;

            m_agent.enabled = false;
            m_stateTime = 0;
            m_pawn.ResetAnimatorTrigger("bird_attack");
            m_birdPrevDistTarget = 0;
            m_birdOnDetour = false;
            _birdDetourTimer = 0;
            m_birdReturnToZone = false;
            m_birdStartedAttacking = false;
            m_birdChaseTarget = null;
            // Random.value lies in [0,1], so the angle falls in [-45,45].
            _birdDetourAngle = -45f + 90f * Random.value;
        }
        else
        {
            m_pawn.FadeInXray();
        }

        m_chasingTime = 0;
        m_returnToStartDelay = Random.Range(1f, 3f);

        // Allocated once and reused on later entries; TryToFindDetour writes into it, so it must
        // exist before any update.
        if (m_detourTargets == null)
        {
            m_detourTargets = new Vector3[numDetourTargets];
            for (int i = 0; i < numDetourTargets; ++i)
                m_detourTargets[i] = new Vector3();
        }

        m_triedBlockingBeforeApproach = false;
        RandomizeDetour();
        m_pawn.isCasting = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!m_pawn)
            return;

        // If the animator is already moving into one of these states, this update does nothing, so
        // the chase cannot override that transition.
        AnimatorStateInfo nextStateInfo = animator.GetNextAnimatorStateInfo(layerIndex);
        if (nextStateInfo.shortNameHash == Animations.ReturnToStart ||
            nextStateInfo.shortNameHash == Animations.Idle ||
            nextStateInfo.shortNameHash == Animations.Decide ||
            nextStateInfo.shortNameHash == Animations.Attack01 ||
            nextStateInfo.shortNameHash == Animations.Attack02 ||
            nextStateInfo.shortNameHash == Animations.Attack03 ||
            nextStateInfo.shortNameHash == Animations.BirdAttack)
            return;

        if (m_pawn.fearTimer > 0)
            return;

        if (m_pawn.isStunned)
            return;

        if (!m_pawn.isEnabled)
            return;

        // Inside a chase area, a pawn whose target is gone or has left the area stops chasing
        // while it is itself inside; summons also hide and desummon.
        if (m_pawn.chaseArea != null)
        {
            if (m_pawn.target == null || (m_pawn.target && !m_pawn.chaseArea.IsPointInside(m_pawn.target.transform.position)))
            {
                if (m_pawn.chaseArea.IsPointInside(m_pawn.transform.position))
                {
                    if (m_pawn.summons)
                    {
                        m_pawn.SetSummonState(AIController.SummonState.Hidden);
                        m_pawn.SetAnimatorTrigger("desummon");
                    }

                    return;
                }
            }

            // A pawn outside the area, or chasing a target outside it, goes back to its start.
            if (!m_pawn.chaseArea.IsPointInside(m_pawn.transform.position))
            {
                m_pawn.ReturnToStart();
                return;
            }

            if (m_pawn.target && !m_pawn.chaseArea.IsPointInside(m_pawn.target.transform.position))
            {
                m_pawn.ReturnToStart();
                return;
            }
        }

        // A manual move drops the target and aggression; when UpdateMoveToDestination returns true
        // the update ends, otherwise the chase logic below continues.
        if (m_pawn.manualMoveToDestination)
        {
            m_pawn.aggresive = false;
            m_pawn.wasAlerted = false;
            m_pawn.SetTarget(null);
            m_pawn.isCasting = false;
            m_pawn.agent.stoppingDistance = m_pawn.manualMoveStopingDistance;
            animator.speed = UnityUtils.GetAnimatorSpeed(m_pawn.moveSpeedFactor * m_pawn.moveAnimationSpeedFactor);

            if (UpdateMoveToDestination())
                return;
        }
        else
        {
            // Recomputed every update because the manual-move branch overwrites the stopping
            // distance.
            m_pawn.agent.stoppingDistance = m_pawn.attackDistance;
            if (m_pawn.attackDistance > 5f)
            {
                m_pawn.agent.stoppingDistance *= 0.8f;
            }
        }

        if (m_pawn.aiType == AIController.AIType.Trickster && m_pawn.tricksterShouldHide)
        {
            m_pawn.SetTarget(null);
            m_pawn.SetAnimatorTrigger("idle");
            return;
        }

        // Cutscenes, dialogue and message boxes pause ground pawns unless they have a manual
        // target; birds keep flying and are handled in their own branch.
        if ((Script.cutscene.isCutscene || Script.dialogue.isDialogue || Game.Instance.isometricCamera.isCutsceneMode ||
                MessageBox.visible) && !m_pawn.hasManualTarget && m_pawn.aiType != AIController.AIType.Bird)
        {
            m_pawn.SetTarget(null);
            m_pawn.SetAnimatorTrigger("idle");
            return;
        }

        // An active detour replaces the whole normal chase for this frame.
        if (m_detourEnabled)
        {
            UpdateDetour();
            return;
        }
        else
        {
            if (m_chasingTime > m_detourStartTime)
            {
                TryToFindDetour();
            }
        }

        animator.speed = UnityUtils.GetAnimatorSpeed(m_pawn.moveSpeedFactor * m_pawn.moveAnimationSpeedFactor);

        // The path recheck applies only to ground pawns that are not following, casting or moving
        // manually, and only after 4 s without damage. Then the path is recomputed every 1 s, and
        // the pawn returns to start if the path fails or the target is missing or dead.
        if (m_pawn.aiType != AIController.AIType.Bird && !m_pawn.followPlayer && !m_pawn.isCasting && !m_pawn.manualMoveToDestination)
        {
            if (Time.realtimeSinceStartup - m_pawn.lastDamageTime > 4.0f)
            {
                _recheckPathTimer += Time.deltaTime;
                    
                bool back = false;
                if (_recheckPathTimer >= 1.0f && m_pawn.target)
                {
                    _recheckPathTimer = 0f;
                    if(!m_pawn.ComputePathTo(m_pawn.target.transform.position))
                    {
                        back = true;
                    }
                }
                if (back || !m_pawn.target || (m_pawn.target && m_pawn.target.isDead))
                {
                    m_pawn.ReturnToStart();
                    return;
                }
            }
            else
            {
                // Reset so that, once the conditions hold again, the next check waits a full
                // second.
                _recheckPathTimer = 0f;
            }
        }
        else
        {
            _recheckPathTimer = 0f;
        }

        NavMeshAgent agent = m_pawn.agent;
        // A blocking pawn only restores its block this frame and does not move.
        if (m_pawn.isBlockingDamage)
        {
            m_pawn.RestoreBlocking();
            return;
        }

        // With no target, the agent's current destination is kept.
        Vector3 destination = agent.destination;
        if (m_pawn.target)
        {
            if (m_pawn.target.isDead && m_pawn.aiType != AIController.AIType.Bird)
            {
                m_pawn.SetTarget(null);
                m_pawn.SetAnimatorTrigger("idle");
                return;
            }

            // Ground pawns give up on a target they have no complete navmesh path to.
            if (m_pawn.aiType != AIController.AIType.Bird && m_pawn.agent.pathStatus != NavMeshPathStatus.PathComplete)
            {
                m_pawn.SetTarget(null);
                m_pawn.SetAnimatorTrigger("idle");
                return;
            }

            // For an ObjectController target, the pawn aims at the face transform, offset
            // horizontally along the line between the agent destination and the pawn. The offset
            // is the scaled agent radius plus the face distance; for example, radius 0.5, scale 2
            // and faceDistance 1 give 2 units.
            var controller = m_pawn.target as ObjectController;
            if (controller)
            {
                float faceDistance = 0.0f;
                Transform attackTarget = controller.GetFaceTransform(m_pawn.transform, out faceDistance, true);
                Vector3 approachDir = Utils.DirectionTo(destination, m_pawn.transform.position);
                approachDir.y = 0.0f;
                approachDir.Normalize();
                approachDir *= m_agent.radius * m_pawn.transform.localScale.x + faceDistance;
                destination = attackTarget.position + approachDir;
            }
            else
            {
                destination = m_pawn.target.transform.position;
            }
        }

        // dist is measured to this adjusted destination, not to the target's pivot.
        Vector3 difference = m_pawn.transform.position - destination;
        float dist = difference.magnitude;
        float distDiff = dist - m_prevDistToTarget;
        m_prevDistToTarget = dist;

        // The bird branch always returns here, so nothing below it runs for birds.
        if (m_pawn.aiType == AIController.AIType.Bird)
        {
            if(Script.cutscene.isCutscene || Script.dialogue.isDialogue || Game.Instance.isometricCamera.isCutsceneMode)
            {
                m_pawn.SetAnimatorTrigger("patrol");
            }

            // The chase target is fixed for the state visit; it falls back to the player when
            // there is no target.
            if(m_birdChaseTarget == null)
            {
                m_birdChaseTarget = m_pawn.target ? m_pawn.target.gameObject : null;
                if (m_birdChaseTarget == null && Game.player)
                    m_birdChaseTarget = Game.player.gameObject;
            }

            if(m_birdChaseTarget)
            {
                UpdateBirdChase();
            }
            return;
        }
        else
        {
            // Ground pawns always steer; movement pauses while they cannot move or are
            // hit-sliding, otherwise spells are processed and the agent is resumed and sent on.
            Steer();

            if (!m_pawn.canMove || m_pawn.isHitSlide)
            {
                m_pawn.PauseAgent();
            }
            else
            {
                m_pawn.ProcessSpells(dist, true);
                if (agent.isActiveAndEnabled)
                {
                    if (m_pawn.IsAgentPaused())
                        m_pawn.ResumeAgent();

                    MoveAgentTo(destination);
                }
            }
        }

        // The rest runs only if nothing above changed the animator's current state.
        if (animator.GetCurrentAnimatorStateInfo(layerIndex).shortNameHash != stateInfo.shortNameHash)
            return;

        // Leash: after 4 s without damage, a pawn beyond chaseFollowRadius from its start counts
        // down m_returnToStartDelay. The countdown is not refilled when the pawn comes back
        // inside, so it totals the time spent outside during this visit.
        if (!m_pawn.followPlayer && Time.realtimeSinceStartup - m_pawn.lastDamageTime > 4.0f)
        {
            float distanceSq = Utils.DistanceSq(m_pawn.transform.position, m_pawn.startingPosition);
            if (distanceSq > Utils.Squared(m_pawn.chaseFollowRadius))
            {
                m_returnToStartDelay -= Time.deltaTime;
                if (m_returnToStartDelay <= 0.0f)
                {
                    m_pawn.ReturnToStart();
                    return;
                }
            }
        }

        float stoppingDistance = m_pawn.attackDistance;
        if (m_pawn.attackDistance > 5f)
        {
            stoppingDistance *= 0.8f;
        }

        // The target's body radius is added to the stop range, so the attack is judged at the
        // target's surface; for AI targets the fallback is used when the inner sphere is 0.
        float innerSphere = 0.0f;
        if (m_pawn.target && m_pawn.target is PlayerController)
        {
            innerSphere = m_pawn.target.agentOrObstacleRadius;
        }
        if (m_pawn.target && m_pawn.target is AIController)
        {
            innerSphere = m_pawn.target.GetInnerSphere();
            if (innerSphere == 0.0f)
            {
                innerSphere = m_pawn.target.GetInnerSphereFallback();
            }
        }

        // Melee pawns between the stop distance and 1.5 times it turn to face the destination; for
        // example, attackDistance 2 faces between 2 and 3 units away.
        if (m_pawn.attackDistance < 5f && dist < stoppingDistance * 1.5f && dist > stoppingDistance)
        {
            if (!m_pawn.agent || m_pawn.agent.enabled)
            {
                Vector3 dir2d = (destination - m_pawn.agent.transform.position).normalized;
                m_pawn.Face2D(dir2d);
            }
        }

        // Injured or alerted pawns chase three times as far; for example, 10 becomes 30.
        float chaseDist = m_pawn.chaseDistance;

        if (m_pawn.IsInjured() || m_pawn.wasAlerted)
        {
            chaseDist *= 3;
        }

        // Beyond chase range the target is dropped, except for tricksters and manual targets.
        if (dist > chaseDist && m_pawn.target && m_pawn.aiType != AIController.AIType.Trickster && !m_pawn.hasManualTarget)
        {
            m_pawn.SetTarget(null);
            m_pawn.SetAnimatorTrigger("idle");
        }
        else if (dist - 0.005f > stoppingDistance + innerSphere && (agent.isActiveAndEnabled || m_pawn.aiType == AIController.AIType.Bird) && m_pawn.target)
        {
            // Still out of reach, with a 0.005 tolerance; for example, stop 2 and innerSphere 0.5
            // keep the pawn closing in while dist is above 2.505.
            Actor other = m_pawn.target;
            
            if (UnityUtils.IsInLayer(other.gameObject.layer, m_pawn.attackMask))
            {
                // If ProcessSpells returns true, it has taken over this update.
                if(m_pawn.ProcessSpells(dist, false))
                    return;
            }

            // An angle between forwards above 120 degrees means the pawn and player face roughly
            // toward each other. If the pawn is closing in (distDiff below -0.05), is within
            // blockApproachDistance and the player is moving, it rolls blockApproachChance once.
            // Random.Range(0,100) yields 0 to 99, so a chance of 30 succeeds 30% of the time.
            var controller = m_pawn.target as PlayerController;
            if (controller)
            {
                Vector3 mb = m_pawn.transform.forward;
                Vector3 orand = m_pawn.target.transform.forward;
                float angle = Vector3.Angle(mb, orand);
                if (angle > 120.0f)
                {
                    if (!m_triedBlockingBeforeApproach && distDiff < -0.05f && dist <= m_pawn.blockApproachDistance && controller.currentSpeed > 0.01f)
                    {
                        m_triedBlockingBeforeApproach = true;
                        if (Random.Range(0, 100) < m_pawn.blockApproachChance)
                        {
                            m_pawn.TryStartBlockingDamage(m_pawn.target.gameObject);
                        }
                    }
                }
                else
                {
                    m_triedBlockingBeforeApproach = false;
                }
            }

            m_attackDelayer = attackDelay;
        }
        else if (m_pawn.target)
        {
            // In range: the pawn attacks unless the player is rolling, a summon is not fully
            // summoned, it cannot attack or it is casting; in every other case it goes idle.
            Actor other = m_pawn.target;
            if (UnityUtils.IsInLayer(other.gameObject.layer, m_pawn.attackMask))
            {
                bool attack = true;

                PlayerController ai = other.GetComponent<PlayerController>();
                if (ai)
                {
                    if (ai.isRolling)
                        attack = false;
                }

                if (m_pawn.summons && m_pawn.summonState != AIController.SummonState.Summoned)
                    attack = false;

                if (attack && m_pawn.canAttack && !m_pawn.isCasting)
                {
                    // Normal speed so the attack animation is not scaled by the movement factor.
                    animator.speed = 1f;
                    m_pawn.OnAttack();

                    m_pawn.SetAnimatorTrigger("attack");
                    return;
                }

                m_pawn.SetAnimatorTrigger("idle");
            }
        }
        else if (dist < agent.stoppingDistance + 1f)
        {
            // With no target, arriving within stoppingDistance + 1 of the last destination ends
            // the chase.
            m_pawn.SetAnimatorTrigger("idle");
        }

        // Only updates that reach the end add chase time, so early returns delay the next detour.
        m_chasingTime += Time.deltaTime;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }

    /// <summary>
    /// Flies the bird toward m_birdChaseTarget, a swoop point, a sidestep point or a fly-zone
    /// return point, then levels its pitch and sends it to patrol when the chase should end.
    /// </summary>
    void UpdateBirdChase()
    {
        m_agent.enabled = false;
        if (m_pawn.canTurn)
            m_pawn.canTurn = false;

        Vector3 point = m_birdChaseTarget.transform.position;
        float detourSpeedFactor = 1f;

        if (!m_birdReturnToZone && m_pawn.isEnabled && m_pawn.canMove)
        {
            // Birds in AirPlusLand mode use their own bird attack distance for the crossing check.
            float attackDistance = m_pawn.birdMode == AIController.BirdMode.AirPlusLand ? m_pawn.birdAttackDistance : m_pawn.attackDistance;

            Vector3 dir = point - m_pawn.transform.position;
            dir.y = 0;
            float distTarget = dir.magnitude;

            // For the first 1.5 s the bird heads for a point 5 units from itself, opposite the
            // target direction and rotated by the negated angle. dir and distTarget are then taken
            // from that point, so m_birdPrevDistTarget is 5 when the swoop ends; if the attack
            // distance is below 5 and the bird is already within it at 1.5 s, it attacks at once.
            if (m_stateTime < 1.5f)
                point = m_pawn.transform.position - Quaternion.AngleAxis(-_birdDetourAngle, Vector3.up) * dir.normalized * 5;

            dir = point - m_pawn.transform.position;
            dir.y = 0;
            distTarget = dir.magnitude;
            
            bool cutsceneAttackPause = Script.cutscene.isCutscene || Script.dialogue.isDialogue || Game.Instance.isometricCamera.isCutsceneMode || MessageBox.visible;
            if (m_stateTime >= 1.5f && !cutsceneAttackPause)
            {
                bool invalidTarget = m_pawn.target == null || m_pawn.target.isDead;
                // The bird attacks only on the update where it crosses inward into attack distance
                // with a live target.
                if (m_birdPrevDistTarget > attackDistance && distTarget <= attackDistance && !invalidTarget)
                {
                    m_pawn.OnAttack();
                    m_animator.speed = 1;
                    m_pawn.SetAnimatorTrigger("bird_attack");
                    m_birdStartedAttacking = true;
                }
                else if(!m_birdStartedAttacking)
                {
                    m_pawn.ResetAnimatorTrigger("bird_attack");

                    // Already inside attack distance without a crossing: the bird sidesteps to a
                    // point behind itself, rotated by the angle, at 1.2 times attackDistance; for
                    // example, 3 gives 3.6 units.
                    if (distTarget <= attackDistance && !m_birdOnDetour)
                    {
                        m_birdDetourPos = m_pawn.transform.position - Quaternion.AngleAxis(_birdDetourAngle, Vector3.up) * dir.normalized * m_pawn.attackDistance * 1.2f;
                        m_birdOnDetour = true;
                        _birdDetourTimer = 0;
                    }
                }
            }

            // A sidestep flies at 75% speed and lasts at most 2 s.
            if (m_birdOnDetour)
            {
                point = m_birdDetourPos;
                detourSpeedFactor = 0.75f;
                _birdDetourTimer += Time.deltaTime;
                if (_birdDetourTimer > 2f)
                {
                    m_birdOnDetour = false;
                    _birdDetourTimer = 0;
                }
            }

            // If the steering point leaves the fly zone horizontally, a random point inside it
            // becomes the goal and return mode stays on.
            if (m_pawn.flyZone != null)
                if (!m_pawn.flyZone.IsPointInside2D(point))
                {
                    point = m_pawn.flyZone.GetRandomPoint(m_pawn.transform.position);
                    m_birdReturnPosition = point;
                    m_birdReturnToZone = true;
                }

            m_birdPrevDistTarget = distTarget;
        }
        else
        {
            point = m_birdReturnPosition;
        }

        // If FlyTo returns false, any sidestep is dropped.
        if (!FlyTo(point, 0.1f, m_pawn.birdFlyHeight, 1f, detourSpeedFactor))
        {
            m_birdOnDetour = false;
        }

        // Pitch is eased back to level with a 0.1 s smoothing time.
        Vector3 eulerAngles = m_pawn.transform.localEulerAngles;
        eulerAngles.x = Mathf.SmoothDampAngle(eulerAngles.x, 0, ref m_birdAngleVel, 0.1f);
        m_pawn.transform.localEulerAngles = eulerAngles;
        
        // From 4 s on, the bird goes back to patrol when it is beyond chaseFollowRadius of its
        // start (squared, so radius 10 compares against 100), is returning to its zone, or has no
        // live target.
        if(m_stateTime >= 4)
        {
            Vector3 dir = m_pawn.startingPosition - m_pawn.transform.position;
            dir.y = 0;
            float squareDist = dir.sqrMagnitude;
            float queeredDistance = m_pawn.chaseFollowRadius * m_pawn.chaseFollowRadius;

            bool cannotReachTarget = m_pawn.target == null || m_pawn.target.isDead;
            if (squareDist > queeredDistance || m_birdReturnToZone || cannotReachTarget)
            {
                m_pawn.SetAnimatorTrigger("patrol");
            }
        }

        m_stateTime += Time.deltaTime;
    }

    /// <summary>
    /// Only a player target that is moving at least 0.1 in speed and not attacking gets a detour;
    /// any other target returns without one.
    /// </summary>
    void TryToFindDetour()
    {
        Actor target = m_pawn.target;
        if (target == null)
            return;

        if (target.type == Actor.ActorType.Player)
        {
            var player = target as PlayerController;
            if (!player.isMoving || player.currentSpeed < 0.1f || player.isAttacking)
                return;
        }
        else
        {
            return;
        }

        Vector3 dir = target.transform.position - m_pawn.transform.position;
        dir.y = 0;
        dir.Normalize();
        // This is the horizontal perpendicular to the pawn-to-target direction; its sign is
        // flipped by which side of the pawn the target lies on, using the target's x in pawn local
        // space.
        Vector3 right = Vector3.Cross(dir, Vector3.up);
        const float detourRadius = 8f;

        float mul = m_pawn.transform.InverseTransformPoint(target.transform.position).x;
        if (mul < 0)
        {
            mul = -1f;
        }
        else
        {
            mul = 1f;
        }

        // The side offset is 4.8 to 8 units and the forward offset is 7.2 to 11.2 units along the
        // target's facing. The first waypoint is the target plus the side offset plus 0.7 of the
        // forward offset; the second adds the full forward offset again. With both factors at 1,
        // the waypoints are 8 units to the side and 5.6 and 13.6 units ahead.
        right = right * Random.Range(0.6f, 1f) * detourRadius * mul;
        Vector3 forwardDetourDir = target.transform.forward * Random.Range(0.9f, 1.4f) * detourRadius;
        Vector3 point = target.transform.position + right + forwardDetourDir * 0.7f;
        Vector3 detourPoint = point + forwardDetourDir;

        NavMeshHit hit = new NavMeshHit();
        NavMeshHit detourHit = new NavMeshHit();
        // Both points need navmesh within 2 units; only success is used, and the raw points are
        // stored rather than the sampled hits.
        if (NavMesh.SamplePosition(point, out hit, 2.0f, NavMesh.AllAreas))
        {
            if (NavMesh.SamplePosition(detourPoint, out detourHit, 2.0f, NavMesh.AllAreas))
            {
                m_detourEnabled = true;
                m_detourTimer = 0f;
                m_targetDetourDir = target.transform.forward;
                m_detourTargetIdx = 0;
                m_detourTargets[0] = point;
                m_detourTargets[1] = detourPoint;
                m_detourTarget = m_detourTargets[0];
            }
        }
    }

    void UpdateDetour()
    {
        // When MoveAgentTo returns false after 0.5 s on a waypoint, the next waypoint is taken;
        // after the second, the detour ends.
        bool detourMove = MoveAgentTo(m_detourTarget);
        Steer();
        m_detourTimer += Time.deltaTime;
        // Zeroed on every detour frame so that plain chasing must build up again before the next
        // detour.
        m_chasingTime = 0;
        if (!detourMove && m_detourTimer > 0.5f)
        {
            m_detourTargetIdx += 1;
            m_detourTimer = 0f;
            if (m_detourTargetIdx >= numDetourTargets)
            {
                m_detourEnabled = false;
            }
            else
            {
                m_detourTarget = m_detourTargets[m_detourTargetIdx];
            }
        }
        else
        {
            Actor target = m_pawn.target;
            if (target != null)
            {
                // From 5 s on a waypoint, the detour ends if no path to the target can be
                // computed; this is checked every frame until the waypoint changes.
                if (m_detourTimer >= 5f)
                {
                    if (!m_pawn.ComputePathTo(target.transform.position))
                    {
                        m_detourEnabled = false;
                    }
                }

                if (m_detourEnabled)
                {
                    // The detour also ends if the target turns more than 120 degrees from its
                    // original facing, or the pawn comes within attackDistance (compared squared).
                    if (Vector3.Angle(target.transform.forward, m_targetDetourDir) > 120f)
                    {
                        m_detourEnabled = false;
                    }
                    else
                    {
                        float distance = Utils.DistanceSq(target.transform.position, m_pawn.transform.position);
                        float attackDistanceSq = Utils.Squared(m_pawn.attackDistance);
                        if (distance <= attackDistanceSq)
                        {
                            m_detourEnabled = false;
                        }
                    }

                    // On the second waypoint, the goal slides toward the target over 3 s; at 1.5 s
                    // it is halfway.
                    if (m_detourTargetIdx == 1)
                    {
                        float k = Mathf.Clamp01(m_detourTimer / 3f);
                        m_detourTarget = Vector3.Lerp(m_detourTargets[m_detourTargetIdx], target.transform.position, k);
                    }
                }
            }
        }

        // Every way a detour ends re-rolls the chase time needed before the next one.
        if (!m_detourEnabled)
        {
            RandomizeDetour();
        }
    }

    void RandomizeDetour()
    {
        // The next detour may start after 3 to 6 s of accumulated chasing.
        m_detourStartTime = Random.Range(3f, 6f);
    }
}
