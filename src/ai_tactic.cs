/*
 * Moves an enemy around its player target to reach a spot behind them, then attacks or switches to
 * chase. The route is a cubic Bezier from the pawn to that spot, sampled into a fixed array. Each
 * sample is handed to the NavMeshAgent in turn as the previous one is reached. The curve is
 * rebuilt when the spot drifts more than half a unit from where it was last sampled. Non-ally
 * pawns give up and return to start once they stray past their chase follow radius.
 */
using UnityEngine;
using UnityEngine.AI;

public sealed class ai_tactic : ai_base
{
    enum Movement
    {
        None,
        MovingBehind,
    }

    /// <summary>
    /// Every entry sets MovingBehind. Movement switches to None once the target turns out not to be
    /// a player, and the next update then sends the pawn to idle.
    /// </summary>
    private Movement m_movement;
    private BezierCurve m_curve;

    // How many points sampled from curve
    const int Samples = 10;

    // Sampled ndx counter
    private int m_indices;

    // if the distance between target is different than our curve we need to update curve data
    private bool m_needsRecompute = true;

    // sampled points
    private Vector3[] m_points = new Vector3[Samples];

    // currently traveling point ndx
    private int m_currentIndex = -1;

    // last sampled target position
    private Vector3 m_lastSampled;

    private void SyncCurve(Vector3 target, float distance)
    {
        // A rebuild restarts travel from the first sample. m_indices then counts up to Samples, so
        // the last usable index is Samples - 1.
        m_indices = 0;
        m_currentIndex = 0;

        /*
         * Points [0..3] define the bezier curve
         * Point 0     this object
         * Point 3     target
         * Point 1     control 1
         * Point 2     control 2
        */

        m_curve.points[0] = Vector3.zero; // start
        m_curve.points[3] = m_pawn.transform.InverseTransformPoint(target); // end

        // Rotating forward by 90 degrees about up gives the pawn's right. The first control point
        // therefore sits one unit ahead and distance units to the right, so the curve swings out
        // sideways.
        var controlStart = m_pawn.transform.position + m_pawn.transform.forward + Quaternion.AngleAxis(90, Vector3.up) * m_pawn.transform.forward * distance;
        m_curve.points[1] = m_pawn.transform.InverseTransformPoint(controlStart);

        // The second control point lies distance units behind the target, so the curve comes in
        // from the target's back.
        var controlEnd = m_pawn.target.transform.position + -m_pawn.target.transform.forward * distance;
        m_curve.points[2] = m_pawn.transform.InverseTransformPoint(controlEnd);

        for (int i = 0; i < Samples; ++i)
        {
            // For 10 samples, t runs 0, 0.1 up to 0.9, so the final sample stops short of the
            // curve's end point.
            var p = m_curve.GetPoint(i / (float)Samples);
            m_points[i] = p;
            ++m_indices;
        }
    }

    private void NextPoint()
    {
        if (m_pawn.agent.isOnNavMesh && m_pawn.agent.isActiveAndEnabled)
        {
            // The path is built for the sample at m_currentIndex and assigned directly. When the
            // agent is off the NavMesh or disabled, nothing is assigned and its previous path
            // stays.
            Vector3 p = m_points[m_currentIndex];

            NavMeshPath path = new NavMeshPath();
            m_pawn.agent.CalculatePath(p, path);

            m_pawn.agent.path = path;
        }
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        m_movement = Movement.MovingBehind;
        m_curve = m_pawn.GetComponent<BezierCurve>();

        if (!m_curve)
            m_curve = m_pawn.gameObject.AddComponent<BezierCurve>();

        m_needsRecompute = true;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);

        if (animator.GetCurrentAnimatorStateInfo(layerIndex).shortNameHash != stateInfo.shortNameHash)
            return;

        if (!m_pawn.target || (m_pawn.target && m_pawn.target.isDead))
        {
            m_pawn.SetAnimatorTrigger("idle");
            return;
        }

        if (m_pawn.isBlockingDamage)
        {
            m_pawn.RestoreBlocking();
            return;
        }

        if (!m_pawn.ally)
        {
            float distance = (m_pawn.transform.position - m_pawn.startingPosition).magnitude;

            if (distance > m_pawn.chaseFollowRadius)
            {
                m_pawn.SetTarget(null);
                m_pawn.SetAnimatorTrigger("return_to_start");

                return;
            }
        }

        if (m_pawn.target)
        {
            switch (m_movement)
            {
                case Movement.None:
                    m_pawn.SetAnimatorTrigger("idle");
                    break;
                case Movement.MovingBehind:
                    {
                        PlayerController player = m_pawn.target.GetComponent<PlayerController>();

                        if (player)
                        {
                            // Chase takes over only when the curve is current and the last sample
                            // is being travelled. A rebuild puts the index back at 0, which delays
                            // the chase.
                            if (m_needsRecompute == false && m_currentIndex == m_indices - 1)
                            {
                                m_pawn.SetAnimatorTrigger("chase");
                                return;
                            }

                            Vector3 destination = player.GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
                            // The goal is attackDistance behind the player's body centre. For
                            // example, attackDistance 2 puts it two units back along the player's
                            // facing.
                            destination += -player.transform.forward * m_pawn.attackDistance;

                            Vector3 direction = destination - m_pawn.GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
                            float distance = direction.magnitude;

                            // Close enough to attack - break all
                            if (distance <= m_pawn.attackDistance)
                            {
                                m_pawn.OnAttack();
                                m_pawn.SetAnimatorTrigger("attack");
                                return;
                            }

                            // Sanity check of player movement: Target has changed positions significantly
                            Vector3 dirCache = destination - m_lastSampled;
                            float distanceDiff = dirCache.magnitude;

                            // Drift of more than 0.5 units from the last sampled goal marks the
                            // curve stale. The rebuild itself waits until the current waypoint is
                            // reached.
                            if (distanceDiff > 0.5f)
                            {
                                m_needsRecompute = true;
                            }

                            // We moved to point index - get the next sampled point
                            if (m_agent.pathStatus == NavMeshPathStatus.PathComplete && m_agent.remainingDistance <= m_agent.stoppingDistance)
                            {
                                if (m_needsRecompute)
                                {
                                    SyncCurve(destination, distance);
                                    NextPoint();
                                    m_lastSampled = destination;
                                    m_needsRecompute = false;
                                }
                                else
                                {
                                    // Min holds the index at the last sample, which is the value
                                    // the chase check above looks for.
                                    m_currentIndex = Mathf.Min(m_currentIndex + 1, m_indices - 1);
                                    NextPoint();
                                }
                            }

                            if (m_pawn.IsAgentPaused())
                                m_pawn.ResumeAgent();

                            Steer();
                        }
                        else
                        {
                            m_movement = Movement.None;
                        }
                    }
                    break;
            }
        }
        else
        {
            m_pawn.SetAnimatorTrigger("idle");
        }
    }
}
