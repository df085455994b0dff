/*
 * Shared base for animator state behaviours that drive an AIController. OnStateEnter caches the
 * pawn, its NavMeshAgent and the animator, and subscribes OnDamage and OnChaseSignal to the pawn's
 * delegates once. OnStateExit removes them again, so subclasses that override these must call the
 * base versions to keep that pairing. Subclasses then call the protected helpers from their
 * updates: ChasePosition paths toward a point and sets the chase or idle trigger, and FlyTo moves
 * a flying pawn by writing its transform directly. UpdateRetreat, UpdateMoveToDestination, Steer
 * and IsActorInFront cover retreating, arriving, turning and proximity checks, while the fly and
 * steer smoothing velocities carry per-instance state between frames.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.AI;
using System.Linq;

public class ai_base : StateMachineBehaviour
{
    protected AIController m_pawn;
    protected Animator m_animator = null;
    protected NavMeshAgent m_agent = null;
    /// <summary>
    /// Horizontal speed multiplier used by FlyTo, eased toward each call's speedFactor; it starts
    /// at 1, so the first flight runs at full speed.
    /// </summary>
    float m_flySpdFac = 1f;
    /// <summary>
    /// Velocity state that Mathf.SmoothDamp reads and writes on each FlyTo call, this one for
    /// height and the next for the speed factor; OnStateEnter resets both.
    /// </summary>
    float m_flyYVel;
    float m_flySpdFacVel;
    /// <summary>
    /// True while OnDamage and OnChaseSignal are subscribed to m_pawn; it keeps them from being
    /// added twice when the state is re-entered, and from being removed when they were never added.
    /// </summary>
    protected bool m_delegatesRegistered;
    /// <summary>
    /// SmoothDamp velocity for Steer, kept across frames so turning eases instead of snapping.
    /// </summary>
    protected Vector3 m_currentSteerVel = Vector3.zero;
    protected static float hexedBirdFlyFactor = 0.5f;

    protected static class Animations
    {
        public static readonly int Follow = Animator.StringToHash("follow");
        public static readonly int ReturnToStart = Animator.StringToHash("return_to_start");
        public static readonly int Patrol = Animator.StringToHash("patrol");
        public static readonly int Chase = Animator.StringToHash("chase");
        public static readonly int Idle = Animator.StringToHash("idle");
        public static readonly int Decide = Animator.StringToHash("decide");
        public static readonly int Attack01 = Animator.StringToHash("attack_01");
        public static readonly int Attack02 = Animator.StringToHash("attack_02");
        public static readonly int Attack03 = Animator.StringToHash("attack_03");
        public static readonly int BirdAttack = Animator.StringToHash("bird_attack");
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // When the pawn is missing, nothing is cached or subscribed, but the zeroing below still
        // runs.
        m_pawn = animator.GetComponent <AIController>();
        if (m_pawn != null)
        {
            m_agent = m_pawn.agent;
            m_animator = animator;
            if (!m_delegatesRegistered)
            {
                m_pawn.onDamageDelegate += OnDamage;
                m_pawn.onChaseSignalDelegate += OnChaseSignal;
                m_delegatesRegistered = true;
            }
        }
        // zero this every pass or else it gets wacky when multiple birds are landing around the same time
        this.m_flySpdFacVel = 0f;
        this.m_flyYVel = 0f;
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (m_delegatesRegistered)
        {
            m_pawn.onDamageDelegate -= OnDamage;
            m_pawn.onChaseSignalDelegate -= OnChaseSignal;
            m_delegatesRegistered = false;
        }
    }

    /// <summary>
    /// Moves the agent toward pos only when the pawn is active, alive, not knocked back, not
    /// fleeing and already flagged isChasing, and it stops short once within attackDistance. After
    /// the move is issued, a Trickster that should hide gets the idle trigger; otherwise the chase
    /// trigger is set, but only if the agent is active.
    /// </summary>
    protected void ChasePosition(Vector3 pos)
    {
        if (m_pawn && m_pawn.gameObject.activeSelf && !m_pawn.isDead && !m_pawn.isKnockback)
        {
            if (m_pawn.fearTimer > 0f)
            {
                // can't do anything whilst fleeing
                return;
            }
            if (!m_pawn.isChasing)
            {
                return;
            }
            // With attackDistance 2 and the pawn 1.5 units away, no move is issued and no trigger
            // is set.
            if ((m_pawn.gameObject.transform.position - pos).magnitude < m_pawn.attackDistance)
            {
                // if we're at the position, don't move.
                return;
            }
            MoveAgentTo(pos);
            
            if (m_pawn.aiType == AIController.AIType.Trickster && m_pawn.tricksterShouldHide)
            {
                m_pawn.SetAnimatorTrigger("idle");
            }
            else if (m_agent && m_agent.isActiveAndEnabled)
            {
                m_pawn.SetAnimatorTrigger("chase");
            }
        }
    }

    /// <summary>
    /// For a non-bird pawn that is alive, active, not knocked back and not hexed, this plays the
    /// hit trigger and turns toward the damager when the long condition holds. Separately, it
    /// starts chasing the damager if the pawn has no target yet, can move and is not of the Idle
    /// type.
    /// </summary>
    public virtual void OnDamage(float damage, GameObject damager, DamageConfig cfg)
    {
        if (m_pawn.aiType == AIController.AIType.Bird)
        {
            // never react
            return;
        }
        if (m_animator && !m_pawn.isDead && !m_pawn.isKnockback && m_pawn.gameObject.activeSelf && !m_pawn.isHex)
        {
            // Besides the state flags, the reaction needs aiAttackInterval minus attackTimer to
            // exceed 0.8 times bat, more than one real second since blockEndTime, and a roll:
            // Random.Range(0, 100) gives 0 to 99, so 3 consecutive hits need more than 30 (69
            // chances in 100), and from 10 hits on it never plays.
            if (cfg.hitAnimation && !cfg.noPush && !m_pawn.isCasting && !m_pawn.IsImmuneAgainst(Actor.ImmunityType.Hit) && !m_pawn.isBlockingDamage && !m_pawn.vulnerable && !m_pawn.isFear && !m_pawn.isStunned
                && (m_pawn.aiAttackInterval - m_pawn.attackTimer) > m_pawn.bat * 0.8f && m_pawn.aiType != AIController.AIType.Bird
                && Time.realtimeSinceStartup - m_pawn.blockEndTime > 1f
                && Random.Range(0, 100) > m_pawn.consecutiveHitCount * 10)
            {
                // A pawn that could attack its target right now skips the hit reaction, so it is
                // not interrupted while in reach.
                bool canBreakOut = false;
                if (m_pawn.target != null)
                {
                    Vector3 targetPos = m_pawn.target.transform.position;
                    float distance = (m_pawn.transform.position - targetPos).magnitude;
                    // The 0.005 tolerance counts a target sitting exactly at attackDistance as in
                    // reach; the target must also be on a layer in attackMask, and the pawn must
                    // be allowed to attack.
                    if ((((distance - 0.005f) < m_pawn.attackDistance) && UnityUtils.IsInLayer(m_pawn.target.gameObject.layer, m_pawn.attackMask)) && m_pawn.canAttack)
                    {
                        // Within break out attack distance
                        canBreakOut = true;
                    }
                }
                if (!canBreakOut)
                {
                    // Projectile hits play the hit animation only when the agent is effectively
                    // standing still (speed at most 0.001); hits without a projectile always do.
                    if (cfg.projectile == null || (m_pawn.agent && m_pawn.agent.velocity.magnitude <= 0.001f))
                    {
                        m_pawn.SetAnimatorTrigger("hit");
                    }

                    if (damager)
                    {
                        // Turning is skipped while an existing agent is disabled; a pawn with no
                        // agent still turns.
                        if (!m_pawn.agent || m_pawn.agent.enabled)
                        {
                            m_pawn.Face2D(Utils.DirectionTo(m_pawn.transform.position, damager.transform.position));
                        }
                    }
                }
            }

            // Chasing on damage does not depend on the hit reaction above, so it can happen even
            // when the reaction was skipped.
            if (damager && (m_pawn.target == null) && m_pawn.canMove && (m_pawn.aiType != AIController.AIType.Idle))
            {
                ChasePosition(damager.transform.position);
            }
        }
    }

    /// <summary>
    /// Ignored by birds and by pawns that are fleeing. Otherwise, for a live target and a pawn that
    /// can move, the pawn chases the target's position and is marked alerted, which makes the bored
    /// state triple its chase distance.
    /// </summary>
    public void OnChaseSignal(GameObject target)
    {
        if (m_pawn.aiType == AIController.AIType.Bird)
        {
            // never react
            return;
        }
        if (m_pawn.fearTimer > 0f)
        {
            // immune
            return;
        }
        if (target && m_pawn.canMove)
        {
            // well make sure he's really mad...
            this.ChasePosition(target.transform.position);
            m_pawn.wasAlerted = true;
        }
    }

    /// <summary>
    /// Eases the pawn's facing from its current forward toward the agent's velocity with a 0.05
    /// second smooth time, using m_currentSteerVel across frames; it applies only when the pawn may
    /// turn and the agent is active.
    /// </summary>
    protected void Steer()
    {
        if (m_pawn.canTurn && m_pawn.gameObject.activeSelf && m_agent.isActiveAndEnabled)
        {
            Vector3 desiredVelocity = m_pawn.agent.velocity;
            desiredVelocity = Vector3.SmoothDamp(m_pawn.transform.forward, desiredVelocity, ref m_currentSteerVel, 0.05f);
            m_pawn.Face2D(desiredVelocity);
        }
    }
    protected bool MoveAgentTo(Vector3 target) { return m_pawn.MoveTo(target); }

    /// <summary>
    /// Flies the pawn horizontally toward target without the NavMeshAgent, turns it gradually, then
    /// eases its height toward the ground or its starting height plus yOffset. It returns false
    /// without moving when the pawn cannot move or is within threshold, and true after a step.
    /// </summary>
    protected bool FlyTo(Vector3 target, float threshold, float yOffset, float speedFactor = 1f, float turnFactor = 1f, float yFactor = 1f)
    {
        if (!m_pawn.canMove)
        {
            return false;
        }
        float horMoveMult = 1.5f;
        m_flySpdFac = Mathf.SmoothDamp(m_flySpdFac, speedFactor, ref m_flySpdFacVel, 1f);
        // With deltaTime 0.02, agent speed 3 and a factor of 1, the step is 0.02 × 3 × 0.33 × 1.5
        // ≈ 0.03 units.
        float moveDistance = (Time.deltaTime * m_agent.speed * 0.33f) * m_flySpdFac * horMoveMult;
        Vector3 currentPos = m_pawn.transform.position;
        Vector3 previousPos = m_pawn.previousPosition;
        Vector3 currentPosGrounded = currentPos;
        currentPosGrounded.y = 0f;
        Vector3 previousPosGrounded = previousPos;
        previousPosGrounded.y = 0f;
        // compensate for other movement, should only fly the distance we specify
        float differenceDistance = Utils.Distance(currentPosGrounded, previousPosGrounded);
        moveDistance = Mathf.Clamp(moveDistance - differenceDistance, 0f, moveDistance);
        // keep the y position during rotations
        target.y = currentPos.y;
        Vector3 dirVec = target - currentPos;
        float distance = dirVec.magnitude;
        // Because target.y was set to the pawn's height, this compares horizontal distance only.
        if (distance <= threshold)
        {
            return false;
        }
        if (distance > 0.001f)
        {
            dirVec /= distance;
        }
        // The turn rate is boosted near the target so the pawn does not circle it. At distance 0.5
        // this gives 6 × (1 − 0.25) = 4.5, while from about 1.67 units outward it stays at 1.
        float turnAddition = Mathf.Max(1f, 6f * (1f - Mathf.Clamp01(distance / 2.0f)));
        // The current roll is kept so the turn changes only pitch and yaw; tilt is applied
        // afterwards by the pawn when maxTurnTiltAngle is set.
        float zRot = m_pawn.transform.localEulerAngles.z;
        Vector3 desiredForward = Vector3.RotateTowards(m_pawn.transform.forward, dirVec, Time.deltaTime * 2.0f * turnFactor * horMoveMult * turnAddition, 1f);
        Quaternion desiredRotation = Quaternion.LookRotation(desiredForward, Vector3.up);
        Vector3 eulerAngles = desiredRotation.eulerAngles;
        Quaternion finalRotation = Quaternion.Euler(new Vector3(eulerAngles.x, eulerAngles.y, zRot));
        if (m_pawn.maxTurnTiltAngle > 0.01f)
        {
            m_pawn.UpdateTurnVelocity(finalRotation);
            finalRotation = m_pawn.UpdateTurnTilt(finalRotation);
        }
        
        m_pawn.transform.rotation = finalRotation;

        // forward move
        Vector3 flyPosition = currentPos;
        // Movement uses the new forward flattened onto the ground plane, so pitch does not change
        // horizontal speed; height is handled separately below.
        Vector3 flyForwardVector = m_pawn.transform.forward;
        flyForwardVector.y = 0f;
        flyForwardVector.Normalize();
        flyPosition += flyForwardVector * moveDistance;

        m_pawn.transform.position = flyPosition;

        // height handling
        float birdHeight = m_pawn.isHex ? m_pawn.hexMaster.startingPosition.y : m_pawn.startingPosition.y;
        RaycastHit hitInfo;
        if (Physics.Raycast(flyPosition + Vector3.up * 100f, Vector3.down, out hitInfo, 1000f, Game.Instance.waterMask| Game.Instance.terrainMask))
        {
            if (hitInfo.point.y > birdHeight)
            {
                birdHeight = hitInfo.point.y;
            }
        }
        Vector3 current = flyPosition;
        float targetY = birdHeight + yOffset;
        if (m_pawn.flyZone != null)
        {
            targetY = Mathf.Clamp(targetY, m_pawn.flyZone.GetMinimumYPoint(), m_pawn.flyZone.GetMaximumYPoint());
        }
        Vector3 newPos = current;
        // AirPlusLand birds change height faster (smooth time 1, up to 10 units per second) than
        // others (smooth time 3, at most 1); yFactor scales the smooth time.
        float maxSpeed = (m_pawn.birdMode == AIController.BirdMode.AirPlusLand) ? 10f : 1f;
        float smoothTime = (m_pawn.birdMode == AIController.BirdMode.AirPlusLand) ? 1f : 3f;
        if (m_pawn.lifeTime > 0.5f)
        {
            newPos.y = Mathf.SmoothDamp(current.y, targetY, ref m_flyYVel, smoothTime * yFactor, maxSpeed, Time.deltaTime);
        }
        else
        {
            // keep us on the height of the flyzone during spawn (if provided)
            newPos.y = targetY;
        }
        m_pawn.transform.position = newPos;
        return true;
    }

    /// <summary>
    /// Asks the pawn whether to retreat at most once every 2 real-time seconds, unaffected by time
    /// scale; hexed pawns skip the wait. On a retreat it halts the agent and clears its path, swaps
    /// idle for the retreat trigger and sets fearTimer to 1, which makes ChasePosition and
    /// OnChaseSignal return early. It returns true only when a retreat started.
    /// </summary>
    protected bool UpdateRetreat(float distToTarget)
    {
        if (m_pawn.isDead)
        {
            return false;
        }
        if (Time.realtimeSinceStartup > m_pawn.nextRetreatTime || m_pawn.isHex)  // Spell Birds have some weird logic at the moment and never stop retreating, make sure they do at least ONCE
        {
            if (m_pawn.ShouldRetreat())
            {
                m_pawn.nextRetreatTime = Time.realtimeSinceStartup + 2f; 
                m_agent.Stop();
                m_agent.ResetPath();
                m_agent.velocity = Vector3.zero;
                m_pawn.ResetAnimatorTrigger("idle");
                m_pawn.SetAnimatorTrigger("retreat");
                m_pawn.fearTimer = 1f;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Turns the pawn along its path and reports whether it is still travelling; on arrival it
    /// clears manualMoveToDestination and returns false. The pathPending check keeps a path that is
    /// still being computed from counting as arrival.
    /// </summary>
    protected bool UpdateMoveToDestination()
    {
        Steer();
        if (!m_agent.pathPending && m_pawn.AgentReachedDestination())
        {
            m_pawn.manualMoveToDestination = false;
            return false;
        }
        return true;
    }

    /// <summary>
    /// True when the actor has an active agent, lies within checkAngle degrees of the pawn's
    /// forward, and is no farther than both agent radii plus minDistance. angleDistMult scales
    /// minDistance toward the edge of the cone: with checkAngle 60, angle 30 and the default 0, a
    /// minDistance of 0.75 becomes 0.375.
    /// </summary>
    protected bool IsActorInFront(Actor actor, float checkAngle, float minDistance, float angleDistMult = 0f)
    {
        if (actor != null && actor.agent != null && actor.agent.isActiveAndEnabled)
        {
            Vector3 actorPosition = actor.transform.position;
            Vector3 vectorTo = Utils.DirectionTo(m_pawn.transform.position, actorPosition);
            float angle = Vector3.Angle(m_pawn.transform.forward, vectorTo);
            if (angle < checkAngle)
            {
                float distance = Utils.Distance(m_pawn.transform.position, actorPosition);
                // Max(1, checkAngle) keeps a zero or tiny angle from dividing by zero.
                float t = Mathf.Clamp01(angle / Mathf.Max(1f, checkAngle));
                float angleMult = Mathf.Lerp(1f, angleDistMult, t);
                minDistance *= angleMult;
                if (distance <= (m_pawn.agent.radius + actor.agent.radius + minDistance))
                {
                    return true;
                }
            }
        } 

        return false;
    }
}
