/*
 * Fires a chain that strikes up to chainHitCount hostile AI actors, one every delay seconds,
 * applying each entry of effect and drawing a trail line to the next link. OnCast centres a sphere
 * query on the target or aim point, orders the hits by chainLogic, puts an explicit target first
 * and draws the opening line from the caster. Update then advances through m_actorsToHit with
 * m_currentChain and m_timer. With no valid targets, only a fallback line and hit effect appear.
 * The object destroys itself after delay * chainHitCount + 1 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class sebekan_chain_lightning : SkillScript
{
    public float fallbackRange = 2f;
    public float chainRange = 10f;

    public int chainHitCount = 3;
    public float delay = 0.5f;
    public float lineDuration = 0.5f;

    public RPGEffect[] effect;
    public GameObject line;
    public AttachFx onHitFX;

    /// <summary>
    /// OnCast reallocates this buffer with 60 slots on every cast, which caps the colliders
    /// considered.
    /// </summary>
    Collider[] m_results = null;
    List<Actor> m_actorsToHit = new List<Actor>();
    float m_skillDurationTimer;
    bool m_destroyed;
    int m_currentChain = 0;
    float m_timer = 0;
    bool m_chainStarted = false;
    Actor m_caster;
    int m_possibleChainCount;
    public ChainLogic chainLogic = ChainLogic.Random;
    public enum ChainLogic
    {
        Nearest,
        Far,
        Random
    }
    float[] m_trailsTimers;
    public void Update()
    {
        if (m_chainStarted)
        {
            // Each link waits a full delay first. With delay 0.5 and three links, the last hit
            // lands about 1.5 s after the cast.
            if (m_currentChain < m_possibleChainCount)
            {
                if (m_timer < delay)
                {
                    m_timer += Time.deltaTime;
                }
                else
                {
                    // A non-AI or destroyed entry fails this check, so that link is skipped but
                    // still counted.
                    AIController aiToHit = m_actorsToHit[m_currentChain] as AIController;
                    if (aiToHit)
                    {
                        if (effect != null)
                        {
                            for (int i = 0; i < effect.Length; i++)
                            {
                                aiToHit.AddRPGEffect(effect[i], m_caster.gameObject, aiToHit.transform.position, null);
                            }
                        }
                        if (onHitFX.fx != null)
                        {
                            FX.Spawn(onHitFX.fx, RPGSkill.GetAttachTransform(aiToHit, onHitFX.attach), onHitFX.stay, true);
                        }

                        // Only links that have a successor draw a line, so the last target gets
                        // none.
                        if (line != null && m_currentChain < m_actorsToHit.Count-1)
                        {
                            GameObject go = GameObject.Instantiate(line, aiToHit.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity);
                            SimpleParticleTrail trail = go.GetComponent<SimpleParticleTrail>();
                            trail.duration = lineDuration;
                            trail.target = m_actorsToHit[m_currentChain+1].GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
                            trail.FadeInTrails();

                        }
                    }

                    m_timer = 0;
                    m_currentChain++;
                }
            }
            else
                m_chainStarted = false;
        }

        // For example, 0.5 * 3 + 1 = 2.5 s. m_destroyed keeps Destroy from running twice.
        if (m_skillDurationTimer < delay * chainHitCount + 1f)
            m_skillDurationTimer += Time.deltaTime;
        else
        {
            if (!m_destroyed)
            {
                m_destroyed = true;
                if (gameObject)
                    Destroy(gameObject);
            }
        }
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        m_caster = caster;

        m_chainStarted = false;
        m_currentChain = 0;
        m_destroyed = false;
        m_skillDurationTimer = 0;

        m_results = new Collider[60];

        Vector3 destPosition = Vector3.zero;

        // Without a target, keyboard and mouse aims at the mouse cast point. Otherwise the
        // caster's body centre becomes both the query centre and the transform used for the
        // first-target lookup.
        if (target == null)
        {
            if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
                destPosition = parent.MouseCastPosition;
            else
            {
                target = m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter);
                destPosition = target.position;
            }
        }
        else
            destPosition = target.position;

        // The buffer is freshly allocated, so slots beyond the hit count stay null and are skipped
        // below.
        int r = Physics.OverlapSphereNonAlloc(destPosition, chainRange, m_results, (int)AttackMask(caster));

        m_actorsToHit.Clear();
        // Nearest sorts by ascending squared distance to the centre, Far by descending distance,
        // and Random shuffles. This decides which candidates fill the limited chain.
        switch (chainLogic)
        {
            case ChainLogic.Nearest:
                m_results.Sort(delegate (Collider c1, Collider c2)
                {
                    if (!c1 || !c2) return 0;
                    return Vector3.SqrMagnitude(destPosition - c1.transform.position).CompareTo(Vector3.SqrMagnitude(destPosition - c2.transform.position));
                });
                break;
            case ChainLogic.Far:
                m_results.Sort(delegate (Collider c1, Collider c2)
                {
                    if (!c1 || !c2) return 0;
                    return Vector3.SqrMagnitude(destPosition - c2.transform.position).CompareTo(Vector3.SqrMagnitude(destPosition - c1.transform.position));
                });
                break;
            case ChainLogic.Random:
                m_results.Shuffle<Collider>();
                break;
        }


        AIController firstTarget = null;

        // A qualifying explicit target goes first, and Contains prevents it being added again from
        // the query.
        if (target)
            firstTarget = target.GetComponentInParent<AIController>();

        if (firstTarget && CanChainHit(firstTarget))
            if (!m_actorsToHit.Contains(firstTarget))
                m_actorsToHit.Add(firstTarget);

        for (int i = 0; i < m_results.Length; i++)
        {
            if (m_results[i] == null)
                continue;
            AIController ai = m_results[i].GetComponent<AIController>();
            if (CanChainHit(ai))
                if (!m_actorsToHit.Contains(ai))
                    m_actorsToHit.Add(ai);
        }

        // CanChainHit already caps the list, so this equals the list size. m_chainStarted is set
        // even with no targets, and in that case Update stops the chain on its first frame.
        m_possibleChainCount = m_actorsToHit.Count > chainHitCount ? chainHitCount : m_actorsToHit.Count;
        m_chainStarted = true;

        if (m_actorsToHit.Count > 0)
        {
            GameObject go = GameObject.Instantiate(line, m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity);
            SimpleParticleTrail trail = go.GetComponent<SimpleParticleTrail>();
            trail.target = m_actorsToHit[0].GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
            trail.FadeInTrails();
        }
        else
        {
            //Draw fallback line;
            GameObject go = GameObject.Instantiate(line, m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity);
            SimpleParticleTrail trail = go.GetComponent<SimpleParticleTrail>();
            Transform startTrans = m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter);
            Vector3 destPos = Vector3.zero;
            // The gamepad fallback reaches fallbackRange along the body marker's forward.
            // Otherwise the line ends at the mouse cast point.
            if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
                destPos = startTrans.position + startTrans.forward * fallbackRange;
            else
                destPos = parent.MouseCastPosition;
            trail.target = destPos;
            trail.FadeInTrails();
            if (onHitFX.fx != null)
            {
                FX.Spawn(onHitFX.fx, destPos, Quaternion.identity);
            }
        }
        return false;
    }

    /// <summary>
    /// A non-zero parent override wins, then the caster's attackMask, and otherwise an empty mask.
    /// </summary>
    public LayerMask AttackMask(Actor caster)
    {
        if (parent.overrideAttack.value != 0)
            return parent.overrideAttack;
        if (caster != null)
            return caster.attackMask;

        return 0;
    }
    /// <summary>
    /// Accepts a living, targetable, hostile AI that is a non-summon or a summoned summon, while
    /// the list is below chainHitCount.
    /// </summary>
    bool CanChainHit(AIController _ai)
    {
        if (_ai && !_ai.isDead && _ai.targettable && ((_ai.summons && _ai.summonState == AIController.SummonState.Summoned) || !_ai.summons) && _ai.hostile && (m_actorsToHit.Count < chainHitCount))
            return true;
        return false;
    }


}
