/*
 * Shoots a pooled arrow and, when it hits an Actor, builds a list of AI targets to chain through,
 * then strikes them one at a time. OnHit gathers colliders within chainRange of the struck object
 * on the attack mask, orders them by chainLogic, and puts the struck AI first. It then adds the
 * other AIs that pass CanChainHit and have no "wall" collider between them and the struck AI.
 * Update moves through that list one entry per delay, applying the effects and the hit FX and
 * drawing a chain line to the next entry. Lines fade when either end dies, and about 10 seconds
 * after the cast the GameObject destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs a drawn chain line with the two actors it joins. fadeOutTriggered makes each line fade
/// only once.
/// </summary>
public class ChainingSkillLine
{
    public SimpleParticleTrail line;
    public Actor startActor;
    public Actor endActor;
    public bool fadeOutTriggered = false;
}

public class jasker_arrow_of_slavery : SkillScript
{
    public enum ChainLogic
    {
        Nearest,
        Far,
        Random
    }

    public float chainRange = 10;
    public int chainHitCount = 5;
    public RPGEffect effect;
    public RPGEffect[] effects;
    public float delay = 1;
    public Projectile projectile;


    // линии
    public GameObject line;
    public float lineTilingMultiplierByDistance = 3.14f; //раст€гивание линии
    public float lineDuration = 4f; //врем€ раст€гивани€ линии


    public AttachFx onHitFX;

    public ChainLogic chainLogic = ChainLogic.Random;

    /// <summary>
    /// A fixed 20-slot buffer, so at most 20 colliders are considered per hit; slots left unfilled
    /// stay null.
    /// </summary>
    private Collider[] m_results;
    private float m_skillDurationTimer = 0;
    private bool m_destroyed = false;

    private List<Actor> m_actorsToHit = new List<Actor>();
    private int m_currentChain;

    private float m_timer;
    private bool m_chainStarted;
    private Actor m_caster;

    private int m_possibleChainCount;

    private float[] m_trailsTimers;
    private List<ChainingSkillLine> _lines = new List<ChainingSkillLine>();

    public void Update()
    {
        if (m_chainStarted)
        {
            // Each step waits until m_timer reaches delay. With delay 1 and three targets, they
            // are struck about 1, 2 and 3 seconds after the chain starts.
            if (m_currentChain < m_possibleChainCount)
            {
                if (m_timer < delay)
                {
                    m_timer += Time.deltaTime;
                }
                else
                {
                    // The list holds only AIControllers, so this cast resolves for every entry
                    // that still exists.
                    AIController ai = m_actorsToHit[m_currentChain] as AIController;
                    if (ai)
                    {
                        if (effect)
                        {
                            ai.AddRPGEffect(effect, m_caster.gameObject, ai.transform.position, null);
                        }
                        
                        if (effects != null)
                        {
                            for (int i = 0; i < effects.Length; i++)
                            {
                                if (effects[i])
                                {
                                    ai.AddRPGEffect(effects[i], m_caster.gameObject);
                                }
                            }
                        }

                        if (onHitFX.fx != null)
                        {
                            FX.Spawn(onHitFX.fx, RPGSkill.GetAttachTransform(ai, onHitFX.attach), onHitFX.stay);
                        }

                        //линии

                        if (line != null)
                        {
                            // A line is drawn only toward a following entry, so the last target
                            // gets no outgoing line.
                            if (m_currentChain < m_actorsToHit.Count - 1 && m_actorsToHit[m_currentChain + 1])
                            {
                                var temp_line = Instantiate<GameObject>(line, ai.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity);
                                
                                var spt = temp_line.GetComponent<SimpleParticleTrail>();
                                spt.duration = lineDuration;
                                spt.target = m_actorsToHit[m_currentChain + 1].GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
                                spt.FadeInTrails();
                                // Stretches the chain texture to the distance between the two body
                                // centers.
                                SetChainTiling(ai.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, m_actorsToHit[m_currentChain + 1].GetBodyMarker(Actor.BodyMarker.BodyCenter).position, spt.lineRenderers[0].material);

                                var newChainingLine = new ChainingSkillLine();
                                newChainingLine.line = spt;
                                newChainingLine.startActor = ai;
                                newChainingLine.endActor = m_actorsToHit[m_currentChain + 1];

                                _lines.Add(newChainingLine);
                            }
                        }
                    }
                    // The index advances even when the entry is gone, so the chain never stalls on
                    // a destroyed target.
                    m_timer = 0;
                    m_currentChain++;
                }
            }
            else
            {
                m_chainStarted = false;
            }
        }

        // control powerslav arrow

        if (m_skillDurationTimer < 10)
        {
            // Lines are watched only while this timer is below a fixed 10 seconds. After that, the
            // else branch destroys this GameObject once, guarded by m_destroyed.
            m_skillDurationTimer += Time.deltaTime;

            if (_lines != null)
            {
                for (int i = 0; i < _lines.Count; i++)
                {
                    if (_lines[i].line == null)
                    {
                        continue;
                    }

                    // Either end dying fades the line; the flag stops the second check from fading
                    // it again.
                    if (_lines[i].startActor && _lines[i].startActor.isDead && !_lines[i].fadeOutTriggered)
                    {
                        _lines[i].line.FadeOutTrails();
                        _lines[i].fadeOutTriggered = true;
                    }

                    if (_lines[i].endActor && _lines[i].endActor.isDead && !_lines[i].fadeOutTriggered)
                    {
                        _lines[i].line.FadeOutTrails();
                        _lines[i].fadeOutTriggered = true;
                    }                    
                }
            }
        }
        else if(!m_destroyed)
        {
            m_destroyed = true;
            if (gameObject)
            {
                Destroy(gameObject);
            }
        }
    }

    //линии
    private void SetChainTiling(Vector3 from, Vector3 to, Material instancedMaterial)
    {
        // A 9.42-unit link with multiplier 3.14 repeats the texture 3 times along its length.
        float distance = Vector3.Distance(from, to);
        instancedMaterial.SetTextureScale("_MainTex", new Vector2(distance / lineTilingMultiplierByDistance, 1));
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        // The projectile is launched before the chain state is reset. OnHit and Update depend on
        // m_caster, set on the next line.
        ShootProjectile(caster, target);
        m_caster = caster;
        m_chainStarted = false;
        m_currentChain = 0;
        m_destroyed = false;
        m_skillDurationTimer = 0;

        return false;
    }

    public LayerMask AttackMask(Actor caster)
    {
        // Uses the parent's override mask when it is non-zero, otherwise the caster's attackMask.
        // With no caster the mask is empty and matches no layer.
        return parent.overrideAttack.value != 0 ? parent.overrideAttack : (caster != null ? caster.attackMask : (LayerMask)0);
    }

    private bool CanChainHit(AIController _ai)
    {
        // Targets must be alive, targettable and hostile. Summons pass only if they are not allies
        // and are in the Summoned state. The count check caps the list: with chainHitCount 5,
        // every candidate after the fifth entry is rejected.
        if (_ai && !_ai.isDead && _ai.targettable)
        {
            if ((!_ai.ally && _ai.summons && _ai.summonState == AIController.SummonState.Summoned) || !_ai.summons)
            {
                if (_ai.hostile && m_actorsToHit.Count < chainHitCount)
                {
                    return true;
                }
            }

        }
       
        return false;
    }

    private void ShootProjectile(Actor caster, Transform target)
    {
        Transform projTransform = transform;

        Vector3 spawnPos = projTransform.position;
        Vector3 dir = projTransform.forward.normalized;
        float distance = 0;

        projTransform.position = spawnPos;

        Quaternion rotation = Quaternion.identity;

        if (target)
        {
            // distance holds the squared length. A target closer than about 1.41 units (squared 2)
            // would give an unreliable direction, so the object's own forward is used instead.
            dir = target.position - spawnPos;
            distance = dir.sqrMagnitude;
            if (distance < 2.0f)
            {
                dir = projTransform.forward.normalized;
            }
            else
            {
                dir.Normalize();
            }
        }

        // LookRotation is given only a non-negligible direction; otherwise the rotation stays
        // identity.
        if (dir.sqrMagnitude > 0.00001f)
        {
            rotation = Quaternion.LookRotation(dir);
        }

        _SpawnProjectile(projectile.gameObject, distance, dir, spawnPos, rotation, caster, target);
    }

    private void _SpawnProjectile(GameObject pgo, float distance, Vector3 dir, Vector3 pos, Quaternion rotation, Actor caster, Transform target, int projectileIndex = -1, int projectilesCount = -1)
    {
        GameObject go = Lean.LeanPool.Spawn(pgo, pos, rotation);

        go.name = string.Format(
            "BoltProjectile ({0}) [by: {1}] [to: {2}]",
            pgo.name,
            caster ? caster.name : "<no caster>",
            target ? target.name : "<no target>");

        Projectile proj = go.GetComponent<Projectile>();
        proj.target = target;
        proj.launchDirection = dir;

        // The index and count are copied only when both are supplied; the -1 defaults leave the
        // projectile's values unchanged.
        if (projectileIndex != -1 && projectilesCount != -1)
        {
            proj.projectileIndex = projectileIndex;
            proj.projectilesCount = projectilesCount;
        }

        if (target)
        {
            Actor actor = target.GetComponentInParent<Actor>();
            // Aims at the body center of the Actor found on the target or its parents, otherwise
            // at the target's own position.
            proj.targetPosition = actor != null ? actor.GetBodyMarker(Actor.BodyMarker.BodyCenter).position : target.position;
            AIController ai = actor as AIController;
            if (ai && ai.aiType == AIController.AIType.Bird)
            {
                ForwardProjectile forwardProj = proj as ForwardProjectile;
                if (forwardProj)
                {
                    forwardProj.copyTerrain = false;
                }
            }
        }
        else
        {
            // nowhere to fly? fly straight!
            Vector3 projPos = proj.transform.position;
            // With no target, the target position is the projectile's spawn point.
            proj.targetPosition = projPos;
        }

        proj.targetMask = AttackMask(caster);
        proj.hitDelegate += OnHit;

        proj.Launch(caster);
    }

    protected void OnHit(Projectile proj, GameObject targetGo)
    {
        // Hits on objects without an Actor component are ignored and do not start a chain.
        Actor hitActor = targetGo.GetComponent<Actor>();

        if (hitActor == null)
        {
            return;
        }

        // Each Actor hit restarts the chain with a fresh buffer and target list.
        _lines.Clear();

        m_results = new Collider[20];
        Physics.OverlapSphereNonAlloc(targetGo.transform.position, chainRange, m_results, AttackMask(m_caster));
        m_actorsToHit.Clear();

        switch (chainLogic)
        {
            case ChainLogic.Nearest:
                {
                    // Ascending squared distance from the struck object, so nearer colliders are
                    // considered first. The comparers return 0 when either slot is null, and the
                    // loop below skips null slots. Because CanChainHit caps the list, this order
                    // decides which targets are kept: with Nearest and chainHitCount 5, the struck
                    // AI plus the four nearest valid AIs.
                    m_results.Sort((c1, c2) =>
                    {
                        if (!c1 || !c2)
                            return 0;
                        return Vector3.SqrMagnitude(targetGo.transform.position - c1.transform.position).CompareTo(Vector3.SqrMagnitude(targetGo.transform.position - c2.transform.position));
                    });
                    break;
                }
            case ChainLogic.Far:
                {
                    m_results.Sort((c1, c2) =>
                    {
                        if (!c1 || !c2)
                            return 0;
                        // The operands are swapped compared with Nearest, giving descending
                        // distance: the farthest colliders are considered first.
                        return Vector3.SqrMagnitude(targetGo.transform.position - c2.transform.position).CompareTo(Vector3.SqrMagnitude(targetGo.transform.position - c1.transform.position));
                    });
                    break;
                }
            case ChainLogic.Random:
                {
                    m_results.Shuffle(); 
                    break;
                }
        }

        // The struck AI comes first so the chain starts at the arrow's target. Contains keeps it
        // from being added again when its collider shows up in the overlap results.
        AIController firstHitAi = targetGo.GetComponentInParent<AIController>();

        if (firstHitAi && CanChainHit(firstHitAi) && !m_actorsToHit.Contains(firstHitAi))
        {
            m_actorsToHit.Add(firstHitAi);
        }
        
        for (int i = 0; i < m_results.Length; i++)
        {
            if (m_results[i] == null)
            {
                continue;
            } 
            
            AIController ai = m_results[i].GetComponent<AIController>();

            if (ai == null)
            {
                continue;
            }

            // Without an AI on the struck object, no other target is added.
            if (firstHitAi == null || ai == null)
            {
                continue;
            }
            Transform toBone = firstHitAi.GetBodyMarker(Actor.BodyMarker.BodyCenter);
            Transform fromBone = ai.GetBodyMarker(Actor.BodyMarker.BodyCenter);

            if (toBone == null || fromBone == null)
            {
                continue;
            }

            Vector3 from = toBone.position;
            Vector3 to = fromBone.position;
            Vector3 dir = to - from;

            // Line of sight is tested from the struck AI's body center, not from the previous
            // link, against colliders on the "wall" layer only.
            LayerMask wallLayer = 1 << LayerMask.NameToLayer("wall");

            RaycastHit hit;

            if (Physics.Raycast(from, dir, out hit, Utils.Distance(from, to), wallLayer))
            {
                continue;
            }

            if (CanChainHit(ai) && !m_actorsToHit.Contains(ai))
            {
                m_actorsToHit.Add(ai);
            }
        }

        // The smaller of the list size and chainHitCount; Update stops after that many steps.
        m_possibleChainCount = m_actorsToHit.Count > chainHitCount ? chainHitCount : m_actorsToHit.Count;
        m_chainStarted = true;
    }
}
