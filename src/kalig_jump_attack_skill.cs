/*
 * Performs a leap attack in which the caster leaves its NavMesh agent, slides to a chosen point
 * and then hits the area where it lands. OnCast picks the destination from the target's position,
 * a point along the caster's forward, or the caster's own spot, testing each with IsPointValid.
 * Update waits delayBeforeJump, then moves the caster each frame through ProccessJump. The landing
 * in OnReachDestination restores the agent, spawns the FX, applies the effects within
 * damageAreaRadius and destroys the skill object.
 */
using UnityEngine;
using UnityEngine.AI;

public class kalig_jump_attack_skill : SkillScript
{
    public RPGEffect effect;
    public RPGEffect[] bonusEffects;
    public FX areaDamageFX;
    public Vector3 areaDamageFXOffset;
    public float delayBeforeJump = 0.8f;
    public float fallbackRange = 5f;
    public int fallbackIterations = 6;
    public float reachDestinationTreshold = 0.5f;
    public float damageAreaRadius = 2f;
    public float maxDurationSafeCheck = 3.0f;
    private float m_initDelayTimer;
    private bool m_jumping;
    public float timeToReachTarget = 0.2f;
    private PawnController m_caster;
    private Vector3 m_destination = Vector3.zero;
    private Actor m_target;
    private bool m_ended;
    private float m_timer;
    private float m_speedFactor;

    void Update()
    {
        if (m_jumping)
        {
            if (delayBeforeJump > 0)
            {
                if (m_initDelayTimer < delayBeforeJump)
                {
                    m_initDelayTimer += Time.deltaTime;
                }
                else
                    ProccessJump();
            }
            else
                ProccessJump();

            // This timer runs from the first jumping frame, including the delay. It forces the
            // landing after maxDurationSafeCheck seconds even if the destination is never reached.
            if (m_timer < maxDurationSafeCheck)
            {
                m_timer += Time.deltaTime;
            }
            else
            {
                OnReachDestination();
            }
        }
    }

    void ProccessJump()
    {
        if (Vector3.Distance(m_caster.transform.position, m_destination) > reachDestinationTreshold)
        {
            // The Lerp factor grows by deltaTime / timeToReachTarget each frame. With 0.2 seconds
            // it reaches 1 after about 0.2 seconds, which snaps the caster onto the destination;
            // earlier frames cover a growing fraction of the remaining gap.
            m_speedFactor += Time.deltaTime / timeToReachTarget;
            m_caster.transform.position = Vector3.Lerp(m_caster.transform.position, m_destination, m_speedFactor);
        }
        else
            OnReachDestination();
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        m_speedFactor = 0;
        m_ended = false;
        m_destination = Vector3.zero;
        m_caster = caster as PawnController;
        m_target = target ? target.GetComponentInParent<Actor>() : null;
        // The agent is disabled so the transform can be moved directly; OnReachDestination turns
        // it back on.
        m_caster.agent.enabled = false;
        m_initDelayTimer = 0;

        if (m_target && IsPointValid(m_caster.transform.position, m_target.transform.position))
        {
            m_destination = m_target.transform.position;
            float dist = Vector3.Distance(m_caster.transform.position, m_destination);

            // With the defaults, fullrange is 5 * (6 - 1) = 25. A farther target is replaced by
            // the first valid forward point at 25, 20, 15, 10 or 5 units; if none of these is
            // valid, the target position is kept.
            float fullrange = fallbackRange * (fallbackIterations - 1);
            if (dist > fullrange)
            {

                for (int i = 1; i < fallbackIterations; i++)
                {
                    Vector3 point = m_caster.transform.position + (m_caster.transform.forward * (fallbackRange * (fallbackIterations - i)));
                    if (IsPointValid(m_caster.transform.position, point))
                    {
                        m_destination = point;
                        break;
                    }
                }
            }
        }

        // Vector3.zero marks an unset destination. The fallback tries forward points at 2.5, 2,
        // 1.5, 1 and 0.5 units, then settles on the caster's own position.
        if (m_destination == Vector3.zero)
        {

            for (int i = 1; i < fallbackIterations; i++)
            {
                Vector3 point = m_caster.transform.position + (m_caster.transform.forward * (0.5f * (fallbackIterations - i)));
                if (IsPointValid(m_caster.transform.position, point))
                {
                    m_destination = point;
                    break;
                }
            }

            if (m_destination == Vector3.zero)
                m_destination = m_caster.transform.position;
        }

        m_jumping = true;

        return false;
    }

    void OnReachDestination()
    {
        // m_ended makes the landing run only once, whether it is reached through ProccessJump or
        // through the safety timer.
        if (!m_ended)
        {
            m_ended = true;
            m_caster.agent.enabled = true;
            m_caster.PickOnGround(m_caster.transform.position, 5f, 5f);
            m_initDelayTimer = 0;
            m_jumping = false;
            if (areaDamageFX)
            {
                FX.Spawn(areaDamageFX, m_destination + areaDamageFXOffset, Quaternion.identity);
            }

            Collider[] collider = new Collider[40];
            collider = Physics.OverlapSphere(m_destination, damageAreaRadius, (int)m_caster.attackMask);
            if (collider != null)
            {
                for (int i = 0; i < collider.Length; i++)
                {
                    Actor actor = collider[i].GetComponent<Actor>();
                    AIController controller = actor as AIController;
                    // An AI whose summoning has not finished receives no effects.
                    if (controller && controller.summons && controller.summonState != AIController.SummonState.Summoned)
                    {
                        continue;
                    }

                    if (actor)
                    {
                        actor.AddRPGEffect(effect, m_caster.gameObject);
                        if (bonusEffects != null)
                        {
                            for (int r = 0; r < bonusEffects.Length; r++)
                            {
                                if (bonusEffects[r] != null)
                                {
                                    actor.AddRPGEffect(bonusEffects[r], m_caster.gameObject);
                                }
                            }
                        }
                    }
                }
            }

            GameObject.Destroy(gameObject);
        }
    }


    public bool IsPointValid(Vector3 from, Vector3 to)
    {
        // A point is valid when the path length summed over the NavMesh corners is within 1 unit
        // of the straight-line distance, so a path that detours is rejected. With no corners the
        // sum stays 0, and only points closer than 1 unit pass.
        float dist = Vector3.Distance(from, to);
        float dist2 = 0.0f;
        NavMeshPath path = new NavMeshPath();
        NavMesh.CalculatePath(from, to, NavMesh.AllAreas, path);

        if (path != null)
        {
            for (int c = 0; c < path.corners.Length; c++)
            {
                if (c < path.corners.Length - 1)
                {
                    dist2 += Vector3.Distance(path.corners[c], path.corners[c + 1]);
                }
            }
        }

        if (Mathf.Abs(dist - dist2) < 1.0f)
        {
            return true;
        }

        return false;
    }
}
