/*
 * Leaps a hidden player caster from enemy to enemy. OnCast gathers up to chainHitCount living AI
 * targets with clear paths around the target point, ordered by chainLogic. It then hides the
 * caster and removes it from allies, actors and enemy targeting. Update handles one target every
 * delay seconds, applying effects and FX and warping the caster beside it, and skips targets that
 * die while waiting. When the chain ends, or after delay * chainHitCount + 1 seconds, the caster
 * is shown, allowed to move and re-added, and the skill object is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class shadowhand_shadow_leap : SkillScript
{
    Collider[] m_results;

    public RPGEffect[] effect;
    public AttachFx onHitFX;
    float m_skillDurationTimer;
    public float chainRange = 10f;
    public int chainHitCount = 3;

    public float delay = 0.5f;

    bool m_destroyed;

    int m_currentChain = 0;


    public enum ChainLogic
    {
        Nearest,
        Far,
        Random
    }
    public ChainLogic chainLogic = ChainLogic.Random;

    float m_timer;
    bool m_chainStarted;

    Actor m_caster;

    /// <summary>
    /// The number of chain steps. OnCast sets it to the final length of m_actorsToHit, padding
    /// included.
    /// </summary>
    int m_possibleChainCount;

    List<Actor> m_actorsToHit = new List<Actor>();
    float[] m_trailsTimers;

    bool m_chainEnded;

    Actor m_nextChainedActor;

    public void Update()
    {
        if (m_chainStarted)
        {
            if (m_currentChain < m_possibleChainCount)
            {
                // A pending target that has died is skipped immediately, and the wait restarts for
                // the next one.
                if (m_nextChainedActor && m_nextChainedActor.isDead)
                {
                    m_timer = 0;

                    m_currentChain++;
                    if (m_currentChain < m_actorsToHit.Count)
                    {
                        m_nextChainedActor = m_actorsToHit[m_currentChain];
                    }


                    if (m_currentChain >= m_possibleChainCount)
                    {
                        m_chainEnded = true;
                    }
                }
                if (m_timer < delay && !m_chainEnded)//A valid alive actor interrupting timer if ended
                {
                    m_timer += Time.deltaTime;
                }
                else if (m_currentChain < m_actorsToHit.Count)
                {
                    // Each step advances the chain even when the target is dead or has no clean
                    // navmesh path. Only a valid target is hit and leapt to.
                    AIController ai = m_actorsToHit[m_currentChain] as AIController;
                    if (ai && !ai.isDead && UnityUtils.IsNavMeshPathClean(m_caster.transform, ai.transform, RPGSkill.CastPathRequirement.RequireCleanPath))
                    {
                        if (effect != null)
                        {
                            for (int i = 0; i < effect.Length; i++)
                            {

                                ai.AddRPGEffect(effect[i], m_caster.gameObject, ai.transform.position);
                            }
                        }

                        if (onHitFX.fx != null) FX.Spawn(onHitFX.fx, RPGSkill.GetAttachTransform(ai, onHitFX.attach), onHitFX.stay);

                        // The standoff distance is the sum of both scaled radii. For example, a
                        // caster agent radius of 0.5 at scale 1 and a target radius of 0.6 at
                        // scale 2 give 0.5 + 1.2 = 1.7 units.
                        float m_radius = ((m_caster.agent.radius) * (m_caster.transform.localScale.x));
                        float m_agentOrObstacleRadius = ai.agentOrObstacleRadius * ai.transform.localScale.x;


                        float dist = m_radius + m_agentOrObstacleRadius;

                        // This is the flattened direction from the target to the caster, so the
                        // caster lands on the side it approached from.
                        Vector3 fromTarget = m_caster.transform.position - ai.transform.position;
                        fromTarget.y = 0;
                        fromTarget.Normalize();

                        if (!m_caster.agent.Warp(ai.transform.position + fromTarget * dist))
                        {
                            // If that spot cannot be warped to, the offset is rotated 90, 180 and
                            // then 270 degrees about the vertical axis. The loop stops at the
                            // first warp that succeeds.
                            for (int i = 1; i < 4; i++)
                            {
                                if (m_caster.agent.Warp(ai.transform.position + (Quaternion.AngleAxis(90 * i, Vector3.up) * fromTarget * dist)))
                                {
                                    break;
                                }
                            }
                        }

                        PawnController pawn = m_caster as PawnController;
                        if (pawn)
                        {
                            pawn.Face2DInstantly(Utils.DirectionTo(m_caster.transform.position, ai.transform.position));
                        }
                    }


                    m_timer = 0;

                    m_currentChain++;
                    m_nextChainedActor = m_currentChain < m_actorsToHit.Count ? m_actorsToHit[m_currentChain] : null;
                }
            }
            else
            {
                m_chainStarted = false;
                m_chainEnded = true;

            }
        }

        // This is a hard time limit. With delay 0.5 and chainHitCount 3 the skill ends after 2.5
        // seconds, even if the chain has not finished.
        if (m_skillDurationTimer < delay * chainHitCount + 1 && !m_chainEnded) m_skillDurationTimer += Time.deltaTime;
        else
        {
            if (!m_destroyed)
            {
                m_destroyed = true;

                PlayerController player = m_caster as PlayerController;
                player.canMove = true;
                player.MakeVisible(true);

                Game.Instance._AddAlly( m_caster as PawnController);
                Game.Instance._AddActor(m_caster);


                if (gameObject) Destroy(gameObject);
            }
        }
    }


    /** Duplicate for layer mask safety **/
    public LayerMask AttackMask(Actor caster)
    {
        // Uses the parent's override mask when its value is nonzero. Otherwise it uses the
        // caster's attack mask, or 0 when there is no caster.
        return parent.overrideAttack.value != 0 ? parent.overrideAttack : caster != null ? caster.attackMask : 0;
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        if (!target) return true;

        m_caster = caster;

        m_chainStarted = false;
        m_chainEnded = false;
        m_currentChain = 0;
        m_destroyed = false;

        m_skillDurationTimer = 0;

        // Holds up to 20 colliders. Unused slots stay null, which the sort comparers treat as
        // equal and the gathering loop skips.
        m_results = new Collider[20];
        int m_count = Physics.OverlapSphereNonAlloc(target.position, chainRange, m_results, AttackMask(caster));

        m_actorsToHit.Clear();

        switch (chainLogic)
        {
            case ChainLogic.Nearest:
                // Sorts by ascending squared distance from the target point, so the nearest
                // collider comes first.
                SortExtensions.Sort(m_results, (c1, c2) => {
                    if (c1 == null || c2 == null) return 0;
                    return Vector3.SqrMagnitude(target.position - c1.transform.position).CompareTo(Vector3.SqrMagnitude(target.position - c2.transform.position));
                });
                break;
            case ChainLogic.Far:
                // The comparison operands are swapped, so the farthest collider comes first.
                SortExtensions.Sort(m_results, (c1, c2) => {
                    if (c1 == null || c2 == null) return 0;
                    return Vector3.SqrMagnitude(target.position - c2.transform.position).CompareTo(Vector3.SqrMagnitude(target.position - c1.transform.position));
                });
                break;
            case ChainLogic.Random:
                UnityUtils.Shuffle(m_results);
                break;
        }

        /** for use in the single target skill cases **/
        AIController initialTarget = target.GetComponentInParent<AIController>();
        // The target itself is added before the sorted results, so when it qualifies it is the
        // first step of the chain.
        if (initialTarget != null && CanChainHit(initialTarget) && !m_actorsToHit.Contains(initialTarget))
        {
            m_actorsToHit.Add(initialTarget);
        }

        for (int i = 0; i < m_results.Length; i++)
        {
            if (m_results[i] == null) continue;
            AIController ai = m_results[i].GetComponent<AIController>();
            if (CanChainHit(ai) && !m_actorsToHit.Contains(ai))
            {

                m_actorsToHit.Add(ai);
            }
        }

        //If there is not enough target within the range make up the logic fixing with random
        m_possibleChainCount = m_actorsToHit.Count > chainHitCount ? chainHitCount : m_actorsToHit.Count;

        // Pads a short list with random repeats. With chainHitCount 3 and two targets found, one
        // random entry is appended, giving three steps in which the same enemy can be hit twice.
        if (m_possibleChainCount < chainHitCount && m_actorsToHit.Count > 0)
        {
            int dif = chainHitCount - m_possibleChainCount;
            for (int i = 0; i < dif; i++)
            {
                m_actorsToHit.Add(m_actorsToHit[Random.Range(0, m_actorsToHit.Count)]);
            }
        }

        m_possibleChainCount = m_actorsToHit.Count;


        // With no target found, OnCast returns true without hiding the caster or starting the
        // chain.
        if (m_possibleChainCount > 0)
        {
            PlayerController player = m_caster as PlayerController;
            player.canMove = false;
            player.MakeVisible(false);
            m_chainStarted = true;

            Game.Instance._RemoveAlly(m_caster as PawnController, false);
            Game.Instance._RemoveActor(m_caster, true);

            for (int i = 0; i < Game.Instance.enemies.Count; i++)
            {
                if (Game.Instance.enemies[i].target == m_caster)
                {
                    Game.Instance.enemies[i].SetTarget(null, false);
                }
            }



            return false;
        }

        return true;
    }

    /// <summary>
    /// Accepts living AIs that are either not summons or are summons in the Summoned state.
    /// </summary>
    private bool CanChainHit(AIController _ai)
    {
        if (_ai && !_ai.isDead)
        {
            if ((_ai.summons && _ai.summonState == AIController.SummonState.Summoned) || !_ai.summons)
            {
                // Caps the list at chainHitCount and requires a clear path from the caster to the
                // candidate.
                if (m_actorsToHit.Count < chainHitCount && parent.IsCleanPathLightweight(m_caster.transform, _ai.transform))
                {
                    return true;
                }
            }
        }

        return false;
    }
}
