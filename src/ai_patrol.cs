using System;

using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// AI: Patrol state
/// </summary>
public sealed class ai_patrol : ai_base
{
    #region public

    #endregion

    #region protected

    #endregion

    #region private

    /// <summary>
    /// Each spline hop moves t by 0.1, so about ten waypoints span the curve from 0 to 1.
    /// </summary>
    private float m_splineStep = 0.1f;

    // spline to patrol along
    private BezierSpline m_spline;

    // spline time
    private float m_splineT;

    private int m_currentPatrolPointIndex = 0;

    // set true if we're patrolling back because we left the chase area
    private bool _returningIntoChaseArea;

    // set true if we stopped near the player
    private bool _stoppedNearPlayer;

    // target position for birds
    private Vector3 m_birdTarget;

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

        // Picking up the current waypoint on entry only applies to a path of at least two points
        // and not when already patrolling.
        if (!m_pawn.isPatrolling && m_pawn.patrolPathPoints != null && m_pawn.patrolPathPoints.Length > 1)
        {
            // The waypoint is snapped onto the nav mesh or its edge before moving, since an
            // off-mesh point may not be reachable.
            Vector3 p = UnityUtils.GetPointOnNavMeshOrEdge(m_pawn.patrolPathPoints[m_currentPatrolPointIndex].transform.position, 0.001f, 0.05f, 5);
            if (MoveAgentTo(p)) // we're using a nav mesh
                m_pawn.patrolTimer = 0; // reset patrol time since we have a nav mesh move to destination and we should reach it
        }

        // The spline is re-read on every entry, so a path changed while out of patrol is used next
        // time.
        m_spline = m_pawn.patrolPath;
        m_pawn.isPatrolling = true;

        if (m_pawn.aiType == AIController.AIType.Bird)
        {
            // Birds fly under FlyTo; the agent stays disabled for the whole state.
            m_pawn.agent.enabled = false; // birds don't move on nav mesh
            ComputeBirdTarget();          // pick a new random bird target
        }

        m_pawn.aggresive = false;
        _returningIntoChaseArea = false;
        _stoppedNearPlayer = false;
    }

    /// <summary>
    /// Called on each update while the state is active.
    /// </summary>
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // bail out if we're in pause
        if (Game.Instance)
        {
            if (Game.Instance.paused || Game.timeScale < 0.1f)
                return;
        }

        // make sure we're not in a different state already
        if (animator.GetNextAnimatorStateInfo(layerIndex).shortNameHash == Animations.Idle)
            return;
        if (animator.GetCurrentAnimatorStateInfo(layerIndex).shortNameHash != stateInfo.shortNameHash)
            return;

        // make sure we're active
        if (!m_pawn.isEnabled || m_pawn.isDead)
            return;

        // Once returning into the chase area or stopped near the player, the state does nothing
        // until it is left and re-entered, which clears the return flag.
        if (_returningIntoChaseArea || _stoppedNearPlayer)
            return;

        if (m_pawn.followPlayer && m_pawn.manualPatrolDestination)
        {
            Vector3 a = m_pawn.transform.position;
            Vector3 b = m_pawn.manualPatrolDestination.position;
            // Arrival counts either by straight distance or by the agent's remaining path,
            // covering an agent that is off or still computing.
            if (Utils.Distance(a, b) < m_pawn.agent.stoppingDistance
                || (m_pawn.agent.isActiveAndEnabled
                && m_pawn.agent.remainingDistance <= m_pawn.agent.stoppingDistance))
            {
                // clear the path
                m_pawn.patrolTimer = 0;
                m_pawn.isPatrolling = false;
                m_pawn.StopMovement();
                m_pawn.agent.ResetPath();
                m_pawn.SetAnimatorTrigger("idle");
                return;
            }
            else
            {
                Steer();
            }
        }

        // Manual movement is done by the chase state, so patrol hands over at once.
        if (m_pawn.manualMoveToDestination || m_pawn.hasManualTarget)
        {
            // go to target with the chase action
            m_pawn.isPatrolling = false;
            m_pawn.SetAnimatorTrigger("chase");
            return;
        }

        float splineT = 0;
        m_pawn.isPatrolling = true;
        // Stopping distance is forced to 0.5 each frame; the waypoint check below adds 0.5 more,
        // giving an arrival radius of 1.
        m_pawn.agent.stoppingDistance = 0.5f;

        float animSpeedFactor = m_pawn.useCustomPatrolAnimSpeed ? m_pawn.patrolAnimationSpeedFactor : m_pawn.moveAnimationSpeedFactor;
        animator.speed = UnityUtils.GetAnimatorSpeed(m_pawn.moveSpeedFactor * animSpeedFactor);

        // special bored thing
        if (m_pawn.aiType != AIController.AIType.Bird &&
            m_pawn.manualPatrolDestination == null)
        {
            // Boredom is rolled once a second against boringChance out of 100, e.g. 10 gives a 10%
            // chance each second.
            m_pawn.boringTimer += Time.deltaTime;
            if (m_pawn.boringTimer > 1.0f)
            {
                m_pawn.boringTimer = 0;

                if (UnityEngine.Random.Range(0, 100) < m_pawn.boringChance)
                {
                    m_pawn.patrolTimer = 0;
                    m_pawn.StopMovement();

                    if (m_pawn.agent.isOnNavMesh)
                        m_pawn.agent.ResetPath();

                    m_pawn.SetAnimatorTrigger("bored");
                    return;
                }
            }
        }

        // if we have a chase area, and we haven't found a target, desummon
        if (m_pawn.chaseArea != null && m_pawn.target == null)
        {
            m_pawn.SetSummonState(AIController.SummonState.Hidden);
            m_pawn.SetAnimatorTrigger("desummon");
            return;
        }

        switch (m_pawn.aiType)
        {
            case AIController.AIType.Bird:

                if (m_pawn.canTurn)
                {
                    // Make sure turning is disabled
                    m_pawn.canTurn = false;
                }

                if (m_pawn.manualTarget != null)
                {
                    FlyTo(m_pawn.manualTarget.transform.position, 0.1f, 0.0f);
                }
                else
                {
                    const float ALLY_FACTOR = 0.5f;
                    const float HEX_FACTOR = 1.0f;
                    // Allies fly at half speed; HEX_FACTOR is 1.0, so being hexed does not change
                    // speed here, only fly height.
                    float factor = ((m_pawn.ally) ? ALLY_FACTOR : 1.0f) * ((m_pawn.isHex) ? HEX_FACTOR : 1.0f);

                    // When FlyTo returns false a new target is chosen, so the bird keeps moving
                    // between random points.
                    if (!FlyTo(m_birdTarget, 0.1f, m_pawn.isHex ? m_pawn.birdFlyHeight * hexedBirdFlyFactor : m_pawn.birdFlyHeight, 1.0f, 1.0f, factor))
                    {
                        // Will pick new bird target
                        ComputeBirdTarget();
                    }
                }
                break;

            case AIController.AIType.Idle:
                m_pawn.isPatrolling = false;
                m_pawn.SetAnimatorTrigger("idle");
                break;

            case AIController.AIType.Roamer:
                {
                    // If we have a chase area and are outside of it, return immediately.
                    if (m_pawn.chaseArea != null && !_returningIntoChaseArea && !m_pawn.chaseArea.IsPointInside(m_pawn.transform.position))
                    {
                        m_pawn.ReturnToStart();
                        _returningIntoChaseArea = true;
                        return;
                    }

                    m_pawn.patrolTimer += Time.deltaTime;

                    if (m_pawn.manualPatrolDestination != null)
                    {
                        float distance = UnityUtils.DirectionXZ(m_pawn.transform.position, m_pawn.manualPatrolDestination.position).magnitude;
                        if (distance < m_pawn.agent.stoppingDistance)
                        {
                            m_pawn.SetAnimatorTrigger("bored");
                            m_pawn.manualPatrolDestination = null;
                        }
                        else if (m_pawn.agent.velocity.magnitude < 0.001f && m_pawn.patrolTimer > 0.25f)
                        {
                            if (MoveAgentTo(m_pawn.manualPatrolDestination.position))
                                m_pawn.patrolTimer = 0;
                        }
                    }
                    else if (m_pawn.patrolPathPoints != null && m_pawn.patrolPathPoints.Length > 1)
                    {
                        // NPCs halt when the player is within 60 degrees in front and 0.75 away,
                        // judging by the arguments.
                        if (m_pawn.isNpc && IsActorInFront(Game.player, 60.0f, 0.75f))
                        {
                            _stoppedNearPlayer = true;

                            // Only say "bored" similar to Idle
                            m_pawn.SetAnimatorTrigger("bored");

                            return;
                        }

                        // is there a waypoint nearby?
                        float distanceToWayPoint = UnityUtils.DirectionXZ(m_pawn.transform.position, m_pawn.patrolPathPoints[m_currentPatrolPointIndex].transform.position).magnitude;
                        if (distanceToWayPoint < m_pawn.agent.stoppingDistance + 0.5f)
                        {
                            m_pawn.SetAnimatorTrigger("bored");
                            m_currentPatrolPointIndex++;
                            // The waypoint index wraps to zero, so the path loops in order; it is
                            // kept across state entries.
                            if (m_currentPatrolPointIndex >= m_pawn.patrolPathPoints.Length)
                                m_currentPatrolPointIndex = 0;
                        }
                        else if (m_pawn.agent.velocity.magnitude < 0.001f && m_pawn.patrolTimer > 0.25f)
                        {
                            Vector3 point = UnityUtils.GetPointOnNavMeshOrEdge(m_pawn.patrolPathPoints[m_currentPatrolPointIndex].transform.position, 0.001f, 0.05f, 5);
                            if (MoveAgentTo(point)) // we're using a nav mesh
                                m_pawn.patrolTimer = 0; // reset patrol time since we have a nav mesh move to destination and we should reach it
                        }
                    }
                    else
                    {
                        // go for a walk if there's no steer
                        bool movingAgent = m_pawn.agent.velocity.magnitude > .01f;
                        // A new roam point is chosen after patrolInterval, or almost at once if
                        // the agent is not moving.
                        if (m_pawn.patrolTimer > m_pawn.patrolInterval || (!movingAgent && m_pawn.patrolTimer > 0.05f))
                        {
                            // don't stick ourselves in a corner, try to get another point
                            for (int i = 0; i < 32; i++)
                            {
                                // base the distance on the iteration
                                float distanceFactor = 1.0f - ((float)i / 32);

                                // pick a new random target
                                Vector3 random2DVector = UnityEngine.Random.insideUnitSphere * m_pawn.patrolDistance * distanceFactor;
                                random2DVector.y = 0;

                                // add the start position so we return back when we leave the chase area
                                Vector3 randomPoint = m_pawn.startingPosition + random2DVector;

                                // return back to chase area immediately
                                if (m_pawn.chaseArea != null)
                                    randomPoint = m_pawn.chaseArea.RandomPointInsidePreciseConvex2D();

                                NavMeshHit hit;
                                // Area mask 1 limits the sample to the first nav mesh area, within
                                // patrolDistance of the point.
                                if (NavMesh.SamplePosition(randomPoint, out hit, m_pawn.patrolDistance, 1))
                                {
                                    if (MoveAgentTo(hit.position)) // we're using a nav mesh
                                        m_pawn.patrolTimer = 0; // reset patrol time since we have a nav mesh move to destination and we should reach it
                                    break;
                                }
                                else
                                {
                                    // After 32 misses the pawn is stopped and made bored rather
                                    // than retried on the next frame.
                                    if (i == 31) // we're out of the radius of the nav mesh, get rid of the whole boring stuff
                                    {
                                        m_pawn.patrolTimer = 0;
                                        m_pawn.StopMovement();

                                        if (m_pawn.agent.isOnNavMesh)
                                            m_pawn.agent.ResetPath();

                                        m_pawn.SetAnimatorTrigger("bored");
                                    }
                                }
                            }
                        }
                    }
                    Steer();
                    AvoidMoonwalk();
                }
                break;

            case AIController.AIType.Spline:
                {
                    if (!m_spline)
                        break;

                    // The next spline point is only requested when the current one is nearly
                    // reached, 0.1 beyond stopping distance.
                    if (m_agent.remainingDistance <= m_agent.stoppingDistance + 0.1f)
                    {
                        m_splineT += m_splineStep;
                        // Looping splines wrap t from 1 back to 0; open ones run back and forth,
                        // e.g. m_splineT 1.3 gives 0.3 looped and 0.7 ping-ponged.
                        if (m_spline.Loop)
                            splineT = Mathf.Repeat(m_splineT, 1.0f);
                        else
                            splineT = Mathf.PingPong(m_splineT, 1.0f);

                        MoveAgentTo(m_spline.GetPoint(splineT));
                    }

                    Steer();
                }
                break;
        }

        // if we're a hostile unit attack chase target
        if (m_pawn.hostile && !m_pawn.isHex)
        {
            Actor ifFailedOldTarget = m_pawn.FindTarget();
            bool targetIsDead = false;

            if (ifFailedOldTarget != null)
                targetIsDead = ifFailedOldTarget.isDead;

            if (ifFailedOldTarget && !targetIsDead && !m_pawn.isHitSlide)
            {
                // we found target, chase
                float chasingSqDist = (m_pawn.gameObject.transform.position - ifFailedOldTarget.transform.position).sqrMagnitude;
                float chasingDist = m_pawn.chaseDistance;

                if (m_pawn.IsInjured() || m_pawn.wasAlerted)
                    chasingDist *= 2; // additional aggro

                if (chasingSqDist < chasingDist * chasingDist && m_pawn.isChasing)
                {
                    _DoChase(ifFailedOldTarget);
                    return;
                }
            }
        }
    }

    private void _DoChase(Actor targetActor)
    {
        m_pawn.isPatrolling = false;
        m_pawn.manualPatrolDestination = null;
        m_pawn.SetAnimatorTrigger("chase");

        // Nearby allies within chaseSignalRadius are alerted in the same frame as the chase
        // trigger.
        Game.Instance.SendChaseSignal(m_pawn, targetActor, m_pawn.chaseSignalRadius);
    }

    /// <summary>
    /// Called when the state is exited.
    /// </summary>
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);

        m_pawn.isPatrolling = false;
        // _stoppedNearPlayer is cleared on enter, not here.
        _returningIntoChaseArea = false;
    }

    void ComputeBirdTarget()
    {
        if (m_pawn.flyZone != null)
        {
            m_birdTarget = m_pawn.flyZone.GetRandomPoint(m_pawn.transform.position);
        }
        else
        {
            // Targets lie 20% to 100% of patrolDistance away, so each hop covers a real distance.
            float distance = UnityEngine.Random.Range(m_pawn.patrolDistance * 0.2f, m_pawn.patrolDistance);

            AIController birdController = m_pawn.isHex ? m_pawn.hexMaster : m_pawn;
            // Allies roam around the player, others around their start; a hexed bird uses its hex
            // master for this.
            Vector3 home = (birdController.ally) ? Game.player.transform.position : birdController.startingPosition;
            Vector3 normal = home - m_pawn.transform.position;
            normal.y = 0;
            float normalMag = normal.magnitude;

            if (normalMag < 0.01f) // avoid division by zero
            {
                // pick a random orthonormal direction
                normal = Quaternion.AngleAxis(90 + 180 * UnityEngine.Random.value, Vector3.up) * Vector3.forward;
            }
            else
            {
                // compute forward direction normal
                Vector3 forward = normal / normalMag;
                // choose a random angle that is between some tolerance away from the angle between the forward vector and up
                normal = Quaternion.AngleAxis(-70 + 140 * UnityEngine.Random.value, Vector3.up) * forward;

                if (m_pawn.ally)
                {
                    Vector3 playerPos = Game.player.transform.position;
                    Vector3 birdPos = birdController.transform.position;
                    playerPos.y = birdPos.y;

                    int wallLayerMask = 1 << LayerMask.NameToLayer("wall");

                    const int MAX_CHECK_COUNT = 4;
                    const float RADIUS = 2.0f;
                    for (int i = 0; i < MAX_CHECK_COUNT; ++i)
                    {
                        // Ally birds try the heading at full, 3/4, 1/2 and 1/4 distance, taking
                        // the first whose path and line back to the player are both clear of
                        // walls.
                        float distanceFactor = 1.0f - ((float)i / MAX_CHECK_COUNT);

                        float weightedDistance = distance * distanceFactor;
                        Vector3 position = birdPos + normal * weightedDistance;

                        Vector3 pn = position - playerPos;
                        float pnMag = pn.magnitude;
                        if (pnMag > 0.001f)  // avoid division by zero
                            pn /= pnMag;

                        if (!Physics.SphereCast(birdPos, RADIUS, normal, out RaycastHit info, weightedDistance, wallLayerMask)
                            &&
                            !Physics.SphereCast(playerPos, RADIUS, pn, out info, pnMag, wallLayerMask))
                        {
                            distance = weightedDistance;

                            break;
                        }
                        else if (i == MAX_CHECK_COUNT - 1)
                        {
                            // We have no point which is not blocked, let's compute some points in radial pattern choosing the first one away from collision
                            Vector3 birdForwardDirection = birdController.transform.forward;

                            const int MAX_RADIAL_COUNT = 8;
                            for (int p = 0; p < MAX_RADIAL_COUNT; ++p)
                            {
                                // As a last resort eight headings around the bird's forward are
                                // tried at the shortest distance, alternating sides: 0, 22.5, -45,
                                // 67.5 and so on.
                                float angle = 180.0f * (((float)p) / MAX_RADIAL_COUNT);
                                angle *= (p % 2 == 0) ? -1.0f : 1.0f;

                                normal = Quaternion.AngleAxis(angle, Vector3.up) * birdForwardDirection;

                                position = birdPos + normal * weightedDistance;

                                pn = position - playerPos;
                                pnMag = pn.magnitude;
                                if (pnMag > 0.001f)  // avoid division by zero
                                    pn /= pnMag;

                                if (!Physics.SphereCast(birdPos, RADIUS, normal, out info, weightedDistance, wallLayerMask)
                                    &&
                                    !Physics.SphereCast(playerPos, RADIUS, pn, out info, pnMag, wallLayerMask))
                                {
                                    // Found a direction without obstruction
                                    distance = weightedDistance;

                                    break;
                                }
                            }
                        }
                    }
                } // ally
            }

            // If nothing was clear the last heading and original distance are kept, so a target is
            // always set.
            m_birdTarget = m_pawn.transform.position + normal * distance;
        }
    }

    /// <summary>
    /// Turns the pawn 15 degrees when it faces almost directly against its motion, so it does not
    /// appear to walk backwards.
    /// </summary>
    void AvoidMoonwalk()
    {
        Vector3 orientation = m_pawn.transform.forward;
        Vector3 motion = m_pawn.agent.velocity;
        orientation.y = 0; // no vertical
        motion.y = 0; // no vertical

        float dot = Vector3.Dot(orientation, motion);
        // The dot product is compared raw, so it is only below -0.9 when both vectors are about
        // unit length or longer and opposed.
        if (dot < -0.9f) // mathematically: they are both close to colinear & opposite
        {
            float angle = Vector3.Angle(motion, orientation);
            if (Vector3.Cross(motion, orientation).y < 0) // vertical cross product is not zero if not colinear
                angle = -angle;

            const float TURN_ANGLE = 15.0f; // some random angle
            Quaternion rotation = Quaternion.AngleAxis((angle < 0) ? TURN_ANGLE : -TURN_ANGLE, Vector3.up);
            orientation = rotation * orientation;
            m_pawn.Face2D(orientation);
        }
    }

    #endregion
}
