/*
 * Fear state: on entry it clears the target, aggression and casting, stops the agent where it
 * stands and randomly sets the flee-direction flag. Each update without a path tries up to ten
 * random navmesh points 4 to 7 units from the pawn, rotated around the direction between player
 * and pawn, and moves to the first reachable one. Once moving, 0.5 s of near-standstill delays the
 * next retreat by 2 s and goes idle; OnStateExit clears isFear.
 */
using UnityEngine;
using UnityEngine.AI;

public sealed class ai_fear : ai_base
{
    /// <summary>
    /// Counts near-standstill time only after a flee path has been found.
    /// </summary>
    float m_lowVelocityTimer = 0f;
    bool m_pathFound = false;

    public ai_fear()
    {

    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        m_pawn.isFear = true;
        m_agent.stoppingDistance = 0.5f;

        // Random.Range(0,100) yields 0 to 99, so values 51 to 99 give false and 0 to 50 give true.
        if (Random.Range(0, 100) > 50)
        {
            m_pawn.fearFleeDir = false;
        }
        else
        {
            m_pawn.fearFleeDir = true;
        }

        m_agent.isStopped = true;
        // Warp snaps the agent to the pawn's current transform position.
        m_agent.Warp(m_pawn.transform.position);
        m_lowVelocityTimer = 0f;
        m_pathFound = false;

        m_pawn.aggresive = false;
        m_pawn.wasAlerted = false;
        m_pawn.SetTarget(null);
        m_pawn.isCasting = false;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (!m_pawn)
            return;

        Steer();

        if (animator.GetCurrentAnimatorStateInfo(layerIndex).shortNameHash != stateInfo.shortNameHash)
            return;

        if (!m_pawn.isEnabled)
            return;

        animator.speed = m_pawn.useCustomPatrolAnimSpeed ? m_pawn.patrolAnimationSpeedFactor : 1f;

        // A squared velocity below 0.1 means the pawn is barely moving.
        if (m_pathFound && m_agent.isActiveAndEnabled)
        {
            if (m_agent.velocity.sqrMagnitude < 0.1f)
            {
                m_lowVelocityTimer += Time.deltaTime;
                if (m_lowVelocityTimer > 0.5f)
                {
                    m_pawn.nextRetreatTime += 2f;
                    GoIdle();
                    return;
                }
            }
            else
            {
                m_lowVelocityTimer = 0f;
            }
        }

        // A pawn that still has a path keeps it; a new flee point is searched only without one.
        if (m_pawn.agent.hasPath)
            return;

        if (m_pawn.isHitSlide)
            return;

        Vector3 pawnPos = m_pawn.transform.position;
        Vector3 playerPos = Game.player.transform.position;
        Vector3 moveDir = Utils.DirectionTo(playerPos, pawnPos);

        const int checks = 10;
        if (m_pawn.agent.isActiveAndEnabled)
        {
            for (int i = 0; i < checks; ++i)
            {
                float percent = i / (float)(checks);
                const float minAngle = 70f, maxAngle = 180f - minAngle;
                // The allowed turn widens with each try: 70 degrees at i=0 up to 106 at i=9, and
                // the angle is drawn within plus or minus that.
                float dirIter = minAngle + (maxAngle - minAngle) * (i / (float)checks);

                float angle = Random.Range(-dirIter, dirIter);

                const float minDist = 4f;
                const float maxDist = 7f;
                float dist = minDist + (maxDist - minDist) * Random.value;
                Vector3 randDir = Quaternion.AngleAxis(angle, Vector3.up) * moveDir;
                Vector3 point = pawnPos + randDir * dist;

                NavMeshHit hit = new NavMeshHit();

                // The closest navmesh edge is preferred; otherwise the point is sampled within 1
                // unit.
                if (NavMesh.FindClosestEdge(point, out hit, NavMesh.AllAreas) || NavMesh.SamplePosition(point, out hit, 1f, NavMesh.AllAreas))
                {
                    NavMeshPath nmp = new NavMeshPath();
                    // Partial paths are accepted; the goal must be more than sqrt(6), about 2.45
                    // units, from the pawn.
                    if (m_pawn.agent.CalculatePath(hit.position, nmp) && nmp.status != NavMeshPathStatus.PathInvalid &&
                        Utils.DistanceSq(hit.position, pawnPos) > 6f)
                    {
                        if (MoveAgentTo(hit.position))
                        {
                            m_pathFound = true;
                            return;
                        }
                    }
                }
            }
        }

        // When no flee point works, the pawn goes idle unless it is hexed.
        if(!m_pawn.isHex)
            GoIdle();
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_pawn.isFear = false;
    }

    void GoIdle()
    {
        // Stops the agent, drops its path and zeroes its velocity so it halts immediately.
        if (m_agent && m_agent.isActiveAndEnabled)
        {
            m_agent.Stop();
            m_agent.ResetPath();
            m_agent.velocity = Vector3.zero;
        }
        m_pawn.SetAnimatorTrigger("idle");
    }
}
