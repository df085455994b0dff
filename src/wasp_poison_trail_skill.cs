/*
 * Leaves a trail of poison nodes behind the caster. During spawnDuration a node is dropped at the
 * caster's body centre plus rpgEffectOffset every spawnPoisonInterval, up to maximumPoisons, each
 * with a cloud FX that fades after poisonDuration. Every frame ProccessRPGEffects adds effect to
 * living pawns newly inside any node's range and removes it from those no longer covered.
 * m_poisonCenters tracks each node's age, and an expired node clears its area, is removed and
 * destroyed. Once spawning is over and every node has expired, remaining effects are removed, the
 * emitting FX fades and the object is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using brireto;

public class wasp_poison_trail_skill : SkillScript
{
    public FX emittingFx;
    public Actor.BodyMarker emitMarker = Actor.BodyMarker.BodyCenter;
    
    public FX poisonCloudFx;
    public FX poisonCloudHitTargetFx;

    /// <summary>
    /// Phase in which new nodes may spawn. The object lives until every node has also aged past
    /// poisonDuration, about 5 + 15 = 20 s with the defaults.
    /// </summary>
    public float spawnDuration = 5.0f;
    public float poisonRange = 2.0f;
    public float poisonDuration = 15.0f;
    /// <summary>
    /// Cap on the number of nodes. Left at 0, no node spawns and the object cleans up right after
    /// spawnDuration.
    /// </summary>
    public int maximumPoisons;
    /// <summary>
    /// The first node appears once the interval has elapsed, not at cast. With 5 s and 0.5 s, about
    /// nine or ten nodes fit unless the cap is lower.
    /// </summary>
    public float spawnPoisonInterval = 0.5f;

    public Vector3 rpgEffectOffset;
    public RPGEffect effect;

    #region Private variables
    protected IPickable[] m_collidersHit = new IPickable[10];

    /// <summary>
    /// Pawns currently holding effect from this skill, whichever node covers them.
    /// </summary>
    List<brireto.IPickable> m_actorsToHit = new List<brireto.IPickable>();

    Actor m_caster;
    bool m_poisonTrailStarted = false;
    float m_spawnTimer = 0f;
    float m_intervalTimer = 0f;
    int m_poisonObjectsCount = 0;
    /// <summary>
    /// Maps each node transform to its age in seconds. A node expires once its age reaches
    /// poisonDuration.
    /// </summary>
    Dictionary<Transform, float> m_poisonCenters = new Dictionary<Transform, float>();

    /// <summary>
    /// Copy of the keys that is iterated instead of the dictionary, so ages can change and nodes
    /// can be removed safely.
    /// </summary>
    List<Transform> _iterationTransformsList = new List<Transform>();
    List<Transform> _iterationTransformsListToRemove = new List<Transform>();

    private Transform m_emittingTransform;
    private FX _emittingFx;
    #endregion
    #region Unity events

    /// <summary>
    /// Fades a node's cloud FX over 3 seconds once poisonDuration has passed, if the FX still
    /// exists.
    /// </summary>
    private IEnumerator FadeOutFxDelayed( FX fx)
    {
        yield return new WaitForRealSeconds(this.poisonDuration);
        if( fx)
        { 
             fx.FadeOut(FX.ComponentMask.All, 3.0f);
        }
    }

    public void Update()
    {
        if (m_poisonTrailStarted)
        {
            if (m_spawnTimer < spawnDuration)
            {
                m_spawnTimer += Time.deltaTime;
                
                if (m_poisonObjectsCount < maximumPoisons)
                {
                    if (m_intervalTimer < spawnPoisonInterval)
                    {
                        m_intervalTimer += Time.deltaTime;
                    }
                    else
                    {
                        m_poisonObjectsCount += 1;
                        // Nodes are bare GameObjects used only for their position.
                        GameObject go = new GameObject("wasp_poison_trail_object " + m_poisonObjectsCount);
                        go.transform.position = m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter).position + rpgEffectOffset;
                        m_poisonCenters.Add(go.transform, 0);
                        m_intervalTimer = 0;

                        if(poisonCloudFx)
                        { 
                            FX fx = FX.Spawn(this.poisonCloudFx, go.transform.position, Quaternion.identity).GetComponent<FX>();
                            if(fx)
                            {
                                Game.DoCoroutine(FadeOutFxDelayed(fx));
                            }
                        }
                    }
                }
            }
            else
            {
                // Final cleanup runs only after spawning has ended and every node has expired.
                if ((m_poisonCenters == null || (m_poisonCenters != null && m_poisonCenters.Count == 0)))
                {
                    if (m_actorsToHit != null && m_actorsToHit.Count > 0)
                    {
                        // Entries are only added as PawnController in ProccessRPGEffects, so this
                        // cast holds.
                        foreach (brireto.IPickable p in m_actorsToHit)
                        {
                            (p as PawnController).RemoveRPGEffect(this.effect, m_caster.gameObject);
                        }
                    }
                    if (this._emittingFx)
                    {
                        this._emittingFx.FadeOut(FX.ComponentMask.All, 3.0f);
                    }
                    Destroy(gameObject);
                }
            }

            // Runs in both phases, so nodes keep poisoning and ageing after spawning stops.
            if (m_poisonCenters.Count > 0 && m_poisonCenters.Keys.Count > 0)
            {
                _iterationTransformsListToRemove.Clear();
                _iterationTransformsList = m_poisonCenters.Keys.ToList();
                // Nodes expiring this frame still count here. Their effect is cleared by
                // RemoveRPGEffectsFromNode below.
                ProccessRPGEffects(m_poisonCenters.Keys.ToArray(), poisonRange);
                foreach (Transform p in _iterationTransformsList)
                {
                    if (m_poisonCenters[p] < poisonDuration)
                    {
                        m_poisonCenters[p] += Time.deltaTime;
                    }
                    else
                    {
                        if (!_iterationTransformsListToRemove.Contains(p))
                        {
                            _iterationTransformsListToRemove.Add(p);
                        }
                    }
                }

                for (int i = 0; i < _iterationTransformsListToRemove.Count; i++)
                {
                    if (m_poisonCenters.ContainsKey(_iterationTransformsListToRemove[i]))
                    {
                        RemoveRPGEffectsFromNode(_iterationTransformsListToRemove[i], poisonRange);
                        m_poisonCenters.Remove(_iterationTransformsListToRemove[i]);
                        Destroy(_iterationTransformsListToRemove[i].gameObject);
                    }
                }

                _iterationTransformsListToRemove.Clear();
            }
        }
    }

    #endregion
    #region Public methods

    public override bool OnCast(Actor caster, Transform target)
    {
        m_caster = caster;
        // Resets every counter so each cast starts with an empty trail.
        m_actorsToHit.Clear();
        m_poisonTrailStarted = true;
        m_spawnTimer = 0f;
        m_intervalTimer = 0f;
        this.m_poisonObjectsCount = 0;

        if (this.emittingFx)
        { 
            // Spawned at the emit marker with that marker's transform as the last argument, and
            // faded during final cleanup.
            Transform markerTransform = this.m_caster.GetBodyMarker(this.emitMarker);
            this._emittingFx = FX.Spawn(this.emittingFx, markerTransform.position, 
                Quaternion.identity, markerTransform).GetComponent<FX>();
        }
        return false;
    }
    #endregion
    #region Private methods

    /// <summary>
    /// Gathers each distinct actor within range of any node using the parent's attack mask, then
    /// syncs effect. Living pawns entering coverage get it once, along with the hit FX. Dead ones
    /// are dropped from the list, and tracked pawns no longer covered lose it.
    /// </summary>
    private void ProccessRPGEffects(Transform[] center, float range)
    {
        int cols = 0;
        List<IPickable> tAddActors = new List<IPickable>();

        for (int i = 0; i < center.Length; i++)
        {
            List<Actor> tAllActors = Game.Instance.actors;

            Collider[] tCols = new Collider[60];
            tCols = Physics.OverlapSphere(center[i].position, range, (int)parent.AttackMask(m_caster));
            for (int j = 0; j < tCols.Length; j++)
            {
                Actor tActor = tCols[j].GetComponent<Actor>();
                if (tActor == null)
                {
                    continue;
                }

                if (!tAddActors.Contains(tActor))
                {
                    // Ends equal to tAddActors.Count and drives the loop below.
                    cols++;
                    tAddActors.Add(tActor);
                }
            }
        }

        PawnController tPawn = null;
        for (int i = 0; i < cols; i++)
        {
            tPawn = tAddActors[i] as PawnController;

            if (tPawn == null)
            {
                continue;
            }

            if(tPawn is AIController)
            {
                AIController tAIController = tPawn as AIController;
                if(!tAIController.targettable)
                { 
                    continue;
                }
            }

            if (!tPawn.isDead)
            {
                if (!m_actorsToHit.Contains(tPawn))
                {
                    m_actorsToHit.Add(tPawn);
                    tPawn.AddRPGEffect(effect, m_caster.gameObject);

                    if (this.poisonCloudHitTargetFx)
                    {
                        FX.Spawn(this.poisonCloudHitTargetFx, tPawn.GetBodyMarker(Actor.BodyMarker.BodyCenter), true, true);
                    }
                }
            }
            else //if is dead
            {
                // Dead pawns leave the list without RemoveRPGEffect being called on them.
                if (m_actorsToHit.Contains(tPawn))
                {
                    m_actorsToHit.Remove(tPawn);
                }
            }
        }

        // Tracked pawns missing from this frame's gathered actors have left every node's range.
        List<IPickable> m_actorsToHitDiff = m_actorsToHit.Except(tAddActors).ToList();
        foreach (var p in m_actorsToHitDiff)
        {
            (p as PawnController).RemoveRPGEffect(effect, m_caster.gameObject);
        }
        m_actorsToHit = m_actorsToHit.Except(m_actorsToHitDiff).ToList();
    }

    /// <summary>
    /// Removes the effect from enemies near an expiring node, even if another node still covers
    /// them. They are dropped from m_actorsToHit so ProccessRPGEffects re-adds them if still covered.
    /// </summary>
    void RemoveRPGEffectsFromNode(Transform center, float range)
    {
        int cols = 0;
        // Picks among Game.Instance.enemies around the node, passing 360 and Closest. cols is how
        // many entries of the result the loop reads.
        IPickable[] tCols = m_caster.PickCollidersFromArray<AIController>(range, 360, center.forward, ref Game.Instance.enemies, Actor.PickSortType.Closest, out cols, center);

        PawnController tPawn = null;
        for (int i = 0; i < cols; i++)
        {
            tPawn = tCols[i] as PawnController;

            if (tPawn == null)
            {
                continue;
            }

            // Dead pawns are left as they are.
            if (!tPawn.isDead)
            {
                tPawn.RemoveRPGEffect(effect, m_caster.gameObject);
                m_actorsToHit.Remove(tPawn);
            }
        }
    }
    #endregion
}
