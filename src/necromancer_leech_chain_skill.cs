/*
 * Casts a chain that hits up to chainHitCount hostile AI actors near a point, one every delay
 * seconds, and draws a tiled trail line between links. When effects are set, each hit also heals
 * the caster. OnCast finds the point, gathers candidates with a sphere query, orders them by
 * chainLogic, fills m_actorsToHit and draws the opening line from the caster. Update then walks
 * that list with m_currentChain and m_timer. If nothing qualifies, OnCast draws a fallback line
 * toward the aim point and no chain runs; in both cases the object destroys itself on a fixed
 * timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class necromancer_leech_chain_skill : SkillScript
{
    public float healCasterOnHitValue = 100f;
    public float chainRange = 10f;
    public int chainHitCount = 3;
    public float delay = 0.5f;
    public float lineDuration = 0.5f;
    public float lineTilingMultiplierByDistance = 3.14f;
    public float fallbackRange = 2f;

    public RPGEffect[] effects;
    public GameObject line;
    public AttachFx onHitFX;

    /// <summary>
    /// OnCast reallocates this buffer with 20 slots on every cast, so at most 20 colliders are
    /// considered per cast.
    /// </summary>
    Collider[] m_results = null;
    /// <summary>
    /// Holds the chain targets in order. CanChainHit refuses additions once it holds chainHitCount,
    /// so the list never grows past that.
    /// </summary>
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
    public override void Preload()
    {
        base.Preload();
    }
    public void Update()
    {
        if (m_chainStarted)
        {
            if (m_currentChain < m_possibleChainCount)
            {
                // Each link waits a full delay before hitting, including the first. With delay
                // 0.5, the third link lands about 1.5 s after the cast.
                if (m_timer < delay)
                {
                    m_timer += Time.deltaTime;
                }
                else
                {
                    // Entries are stored as Actor. A non-AI entry or a destroyed target fails this
                    // check, so that link is skipped but still counted in m_currentChain.
                    AIController aiToHit = m_actorsToHit[m_currentChain] as AIController;
                    if (aiToHit)
                    {
                        if (effects != null && effects.Length > 0)
                        {
                            for (int i = 0; i < effects.Length; i++)
                            {
                                aiToHit.AddRPGEffect(effects[i], m_caster.gameObject, aiToHit.transform.position, null);
                            }
                            // The heal sits inside the effects check, so a skill with no effects
                            // hits without healing the caster.
                            m_caster.OnHeal(healCasterOnHitValue);
                        }
                        if (onHitFX.fx != null)
                        {
                            FX.Spawn(onHitFX.fx, RPGSkill.GetAttachTransform(aiToHit, onHitFX.attach), onHitFX.stay, true);
                        }

                        // A line to the next link is drawn only when a next entry exists and still
                        // resolves, so the last target gets no outgoing line.
                        if (line != null && m_currentChain < m_actorsToHit.Count - 1 && m_actorsToHit[m_currentChain + 1])
                        {
                            GameObject go = GameObject.Instantiate(line, aiToHit.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity);
                            SimpleParticleTrail trail = go.GetComponent<SimpleParticleTrail>();
                            trail.duration = lineDuration;
                            trail.target = m_actorsToHit[m_currentChain + 1].GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
                            trail.FadeInTrails();
                            SetChainTiling(aiToHit.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, m_actorsToHit[m_currentChain + 1].GetBodyMarker(Actor.BodyMarker.BodyCenter).position, trail.lineRenderers[0].material);

                        }
                    }

                    m_timer = 0;
                    m_currentChain++;
                }
            }
            else
                m_chainStarted = false;
        }

        // Lifetime is delay * chainHitCount + 1 seconds, e.g. 0.5 * 3 + 1 = 2.5 s, which covers
        // every link plus a second of trail. m_destroyed keeps Destroy from being called twice.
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

        m_results = new Collider[20];

        Vector3 destPosition = Vector3.zero;

        // Without a target, keyboard and mouse aims at the mouse cast point. Other devices centre
        // the query on the caster's body and also make that marker the transform used for the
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

        // The buffer is freshly allocated, so slots past the returned count stay null and the loop
        // below skips them.
        int r = Physics.OverlapSphereNonAlloc(destPosition, chainRange, m_results, (int)AttackMask(caster));

        m_actorsToHit.Clear();
        // The ordering decides which candidates fill the limited chain. Nearest sorts by ascending
        // squared distance to the centre, Far sorts by descending distance, and Random shuffles.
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

        // An explicitly targeted AI that qualifies is placed first, and the Contains checks stop
        // it being added a second time from the query.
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

        m_possibleChainCount = m_actorsToHit.Count > chainHitCount ? chainHitCount : m_actorsToHit.Count;

        if (m_actorsToHit.Count > 0)
        {
            m_chainStarted = true;
            GameObject go = GameObject.Instantiate(line,
                 m_caster.GetBodyMarker(Actor.BodyMarker.ItemA2).position,
                 Quaternion.identity);
            SimpleParticleTrail trail = go.GetComponent<SimpleParticleTrail>();
            trail.target = m_actorsToHit[0].GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
            trail.duration = lineDuration;
            trail.FadeInTrails();
            SetChainTiling(m_caster.GetBodyMarker(Actor.BodyMarker.ItemA2).position, m_actorsToHit[0].GetBodyMarker(Actor.BodyMarker.BodyCenter).position, trail.lineRenderers[0].material);
        }
        else
        {
            //Draw fallback line;
            GameObject go = GameObject.Instantiate(line, m_caster.GetBodyMarker(Actor.BodyMarker.ItemA2).position, Quaternion.identity);
            SimpleParticleTrail trail = go.GetComponent<SimpleParticleTrail>();
            Transform startTrans = m_caster.GetBodyMarker(Actor.BodyMarker.ItemA2);
            Vector3 destPos = Vector3.zero;
            // On gamepad the fallback line reaches fallbackRange ahead of the caster from the
            // ItemA2 marker. Otherwise it ends at the mouse cast point, where onHitFX plays
            // without hitting anything.
            if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
                destPos = startTrans.position + m_caster.transform.forward * fallbackRange;
            else
                destPos = parent.MouseCastPosition;

            trail.target = destPos;
            trail.duration = lineDuration;
            trail.FadeInTrails();
            SetChainTiling(m_caster.GetBodyMarker(Actor.BodyMarker.ItemA2).position, destPos, trail.lineRenderers[0].material);
            if (onHitFX.fx != null)
            {
                FX.Spawn(onHitFX.fx, destPos, Quaternion.identity);
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Resolves which layers can be hit. A non-zero parent override wins, then the caster's
    /// attackMask, and otherwise an empty mask that matches nothing.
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
    /// Accepts a living, targetable, hostile AI that is either a non-summon or a summoned non-ally
    /// summon, and only while the chain still has room.
    /// </summary>
    bool CanChainHit(AIController _ai)
    {
        if (_ai && !_ai.isDead && _ai.targettable && ((!_ai.ally && _ai.summons && _ai.summonState == AIController.SummonState.Summoned) || !_ai.summons) && _ai.hostile && (m_actorsToHit.Count < chainHitCount))
            return true;
        return false;
    }

    /// <summary>
    /// Repeats the texture distance / lineTilingMultiplierByDistance times along the segment, e.g.
    /// 6.28 / 3.14 = 2 repeats.
    /// </summary>
    void SetChainTiling(Vector3 from, Vector3 to, Material instancedMaterial)
    {
        float distance = Vector3.Distance(from, to);
        instancedMaterial.SetTextureScale("_MainTex", new Vector2(distance / lineTilingMultiplierByDistance, 1));
    }


}
