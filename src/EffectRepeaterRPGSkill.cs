/*
 * Runs a skill that sets off a row of repeated blasts. Cast places nodeCount nodes; each node has
 * a position and a direction and starts at the caster, the target or spread around the caster.
 * Once m_ready is set, Update advances every node on each effectCastDelay tick. At each tick it
 * spawns cast FX, starts an _Explode coroutine at the node and, if enabled, adds left/right
 * sub-blasts. The skill removes itself after effectCastCount ticks, or at the end of a tick in
 * which _cancelNow was set. The ticks share m_castCount, m_increasedRadius and _cancelNow, and
 * with hitOnlyOnce the blasts also share m_ignoreObjects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("LorvoZa/RPG/Skills/Effect Repeater RPG Skill")]
public sealed class EffectRepeaterRPGSkill : CastOnTargetRPGSkill
{
    [Header("Effect Repeater")]
    public Direction             castDirection;
    public NodeSpawn             nodeSpawn;
    [ShowWhen("nodeSpawn", ShowWhenAttribute.Condition.Equals, (int) NodeSpawn.CasterForward)]
    public float                 nodeSpawnForwardOffset;
    /// <summary>
    /// Number of independent nodes that Cast creates; every node moves and blasts on each tick.
    /// </summary>
    public int                   nodeCount = 1;
    public Actor.BodyMarker      nodeRoot = Actor.BodyMarker.Pivot;
    public bool                  nodeRootNavMeshSnap;
    public FX                    nodeRootFX;
    /// <summary>
    /// Number of ticks. With 5 ticks and a 0.2 s delay, the blasts come at about 0, 0.2, 0.4, 0.6
    /// and 0.8 s after ready, and the skill is removed on the next frame.
    /// </summary>
    public int                   effectCastCount = 5;
    public float                 effectCastDelay = 0.2f;
    public float                 effectPositionOffset = 1.0f;
    /// <summary>
    /// Added to each node's step length, and also summed once per tick into m_increasedRadius,
    /// which widens every later blast.
    /// </summary>
    public float                 effectRadiusIncrease;
    public bool                  removeAfterFirstHit;
    [Tooltip("If this skill should hit objects only once")]
    [ShowWhen("removeAfterFirstHit", ShowWhenAttribute.Condition.NotEquals, true)]
    public bool                  hitOnlyOnce;
    public bool                  snapToNavMesh;
    [ShowWhen("snapToNavMesh")]
    public bool                  ignoreIfNotOnNavMesh;
    public SequenceCastFXOverride[] effectCastFXOverride;

    [Header("Sub Cast")]
    public SubDirection          subCastDirection;
    [ShowWhen("subCastDirection", ShowWhenAttribute.Condition.NotEquals, (int) SubDirection.NoSubcast)]
    public int                   effectSubCastIncrease;
    [ShowWhen("subCastDirection", ShowWhenAttribute.Condition.NotEquals, (int) SubDirection.NoSubcast)]
    public float                 effectSubPositionOffset = 1.0f;

    /// <summary>
    /// Wait inside each _Explode before the blast is placed and its effects are applied.
    /// </summary>
    public float                 rpgEffectDelay = 0;

    // === Private vars ===
    private HashSet<GameObject>  m_ignoreObjects;
    private float                m_castIntervalTimer;
    private int                  m_castCount = 0;
    private bool                 m_ready;
    /// <summary>
    /// Read by _Explode when it applies effects. With rpgEffectDelay above zero, that read comes
    /// after the wait, so the blast can pick up growth from later ticks.
    /// </summary>
    private float                m_increasedRadius;
    private float                m_rpgEffectDelayTimer;

    /// <summary>
    /// State for each node: where it stands, the direction it steps in, and how many sub-blast
    /// pairs it fires this tick.
    /// </summary>
    private class NodeData
    {
        public Vector3 currentPosition;
        public Vector3 casterForward;
        public int subCastCount;
    }

    /// <summary>
    /// Set when a Follow node reaches the target, or when a blast with removeAfterFirstHit hits
    /// something. Update checks it once all nodes have finished the tick.
    /// </summary>
    private bool _cancelNow = false;

    [System.Serializable]
    public struct SequenceCastFXOverride
    {
        public int           sequence;
        public AttachFx      fx;
    }

    private List<NodeData> m_nodes = new List<NodeData>();

    public enum Direction
    {
        Forward,
        Follow,
        RoughForward,
    }

    public enum NodeSpawn
    {
        CasterForward,
        RoughAroundCaster,
        Target,
    }

    public enum SubDirection
    {
        NoSubcast,
        LeftRight,
    }

    public override void Start()
    {
        base.Start();
        if(hitOnlyOnce)
            m_ignoreObjects = new HashSet<GameObject>();
    }

    public override void Update()
    {
        base.Update();
                    
        if(m_ready)
        {
            m_castIntervalTimer += Time.deltaTime;

            // This check comes before the interval check, so removal happens on the frame after
            // the last tick and not in the middle of one.
            if(m_castCount >= effectCastCount)
            {
                RemoveFromScene();
                return;
            }

            if(m_castIntervalTimer >= effectCastDelay)
            {
                m_castIntervalTimer = 0;

                for(int i=0; i<m_nodes.Count; i++)
                {
                    var node = m_nodes[i];
                    switch(castDirection)
                    {
                    case Direction.Forward:
                        {
                            // With a target, the first tick blasts at the spawn point (multiplier
                            // 0). Without one, every tick steps. For example, with offset 1,
                            // increase 0 and the inherited fallbackRange at 5, the first blast
                            // lands 6 units ahead, then 7, then 8.
                            int offsetMultiplier = 0;
                            
                            if(m_mainTarget)
                                offsetMultiplier = m_castCount == 0 ? 0 : 1;
                            else
                                offsetMultiplier = 1;
                             
                            node.currentPosition += node.casterForward * (effectPositionOffset + effectRadiusIncrease) * offsetMultiplier;

                            if(!m_mainTarget && m_castCount == 0)
                                node.currentPosition += node.casterForward * fallbackRange;

                            UnityEngine.AI.NavMeshHit hit;
                            // Samples the NavMesh with no distance limit over all areas, so the
                            // node moves to the nearest NavMesh point wherever that is.
                            if(snapToNavMesh && UnityEngine.AI.NavMesh.SamplePosition(node.currentPosition, out hit, Mathf.Infinity, -1))
                            {
                                node.currentPosition = hit.position;
                            }
                            break;
                        }

                    case Direction.RoughForward:
                        {
                            // Steps forward and then adds a random sideways shift of up to 1.5
                            // units; the shifts add up from tick to tick.
                            node.currentPosition += node.casterForward * (effectPositionOffset + effectRadiusIncrease);
                            Vector3 sidways90Vector = Quaternion.AngleAxis(90, Vector3.up) * node.casterForward;
                            node.currentPosition += sidways90Vector * randomGenerator.Range(-1.5f, 1.5f);
                            break;
                        }

                    case Direction.Follow:
                        {
                            if(m_mainTarget != null)
                            {
                                // Compares the XZ vector between target and node with one step. If
                                // the step is longer, the node lands exactly on the target and
                                // flags the whole skill for removal after this tick; otherwise it
                                // moves one step along that vector.
                                var dirv = UnityUtils.DirectionXZ(m_mainTarget.position, node.currentPosition);
                                var max = dirv.normalized * (effectPositionOffset + effectRadiusIncrease);
                                if(dirv.sqrMagnitude < max.sqrMagnitude)
                                {
                                    node.currentPosition = m_mainTarget.position;
                                    _cancelNow = true;
                                }
                                else
                                {
                                    node.currentPosition += max;
                                }
                            }
                            else
                            {
                                // With no target, a Follow node moves in a straight line along its
                                // stored direction.
                                node.currentPosition += node.casterForward * (effectPositionOffset + effectRadiusIncrease);
                            }
                            break;
                        }
                    }

                    bool customOverride = false;
                    // Uses the first entry in array order whose sequence is at least the current
                    // tick. With entries 2 then 4, ticks 0 to 2 use the first, ticks 3 and 4 the
                    // second, and later ticks the default FXOnCast.
                    foreach(var it in effectCastFXOverride)
                    {
                        if(it.sequence >= m_castCount)
                        {
                            FX.Spawn(it.fx.fx, node.currentPosition, Quaternion.identity);
                            customOverride = true;
                            break;
                        }
                    }

                    if(!customOverride)
                        FXOnCast(node.currentPosition);

                    StartCoroutine(_Explode(node.currentPosition));

                    switch(subCastDirection)
                    {
                    case SubDirection.LeftRight:
                        {
                            // Each pair sits at plus and minus
                            // (j+1)·(effectSubPositionOffset+effectRadiusIncrease) along the
                            // node's right-angle direction; with count 2 and offset 1, that is ±1
                            // and ±2 units.
                            for(int j=0; j<node.subCastCount; j++)
                            {
                                Vector3 sidways90Vector = Quaternion.AngleAxis(90, Vector3.up) * node.casterForward;
                                Vector3 pos1 = node.currentPosition + sidways90Vector * ((j+1) * (effectSubPositionOffset + effectRadiusIncrease));
                                Vector3 pos2 = node.currentPosition - sidways90Vector * ((j+1) * (effectSubPositionOffset + effectRadiusIncrease));

                                StartCoroutine(_Explode(pos1));
                                StartCoroutine(_Explode(pos2));
                            }
                            break;
                        }

                    case SubDirection.NoSubcast:
                        break;
                    }

                    // Grows after use, so the count set here applies to the next tick.
                    node.subCastCount += effectSubCastIncrease;
                }

                m_increasedRadius += effectRadiusIncrease;
                m_castCount++;

                // Checked after the loop so that every node still blasts on the tick that set the
                // flag. Blasts that are still waiting on rpgEffectDelay can only set it for a
                // later tick.
                if(_cancelNow)
                    RemoveFromScene();
            }
        }
    }

    public override bool Cast(Actor caster, Transform target)
    {
        m_doApplyEffects = false;
        m_rpgEffectDelayTimer = 0;

        if(!base.Cast(caster, target))
            return false;

        // Preset to the full delay so the first tick fires on the first frame after ready.
        m_castIntervalTimer = effectCastDelay;

        // Shared anchor for all nodes: the chosen body marker pushed along its own forward by
        // nodeSpawnForwardOffset. It is also where nodeRootFX spawns.
        Vector3 nodeRootPos = caster.GetBodyMarker(nodeRoot).position + caster.GetBodyMarker(nodeRoot).forward * nodeSpawnForwardOffset;

        // Snap nodeRoot
        UnityEngine.AI.NavMeshHit hit;
        if(nodeRootNavMeshSnap && UnityEngine.AI.NavMesh.SamplePosition(nodeRootPos, out hit, Mathf.Infinity, -1))
        {
            nodeRootPos = hit.position;
        }

        for(int i=0; i<nodeCount; i++)
        {
            var node = new NodeData();
            switch(nodeSpawn)
            {
            case NodeSpawn.Target:
                if(m_mainTarget != null)
                {
                    node.currentPosition = m_mainTarget.transform.position;

                    // Follow nodes that start on the target leave their direction unset, because
                    // Update aims them at the target each tick.
                    if(castDirection != Direction.Follow)
                        node.casterForward = caster.transform.forward;
                }
                else
                {
                    node.casterForward = caster.transform.forward;
                    node.currentPosition = nodeRootPos;
                }
                break;

            case NodeSpawn.CasterForward:
                    node.casterForward = caster.transform.forward;
                    if(nodeRootNavMeshSnap && UnityEngine.AI.NavMesh.SamplePosition(nodeRootPos, out hit, Mathf.Infinity, -1))
                    {
                        node.currentPosition = hit.position;
                    }
                    node.currentPosition = nodeRootPos;
                break;

            // The first node points at the target with a random twist in the -8..8 range. The
            // other nodes are spread evenly at 360/nodeCount steps with jitter in the -10..10
            // range, so 4 nodes sit near 0, 90, 180 and 270 degrees. Each node is then pushed one
            // unit out along its direction.
            case NodeSpawn.RoughAroundCaster:
                    node.currentPosition = nodeRootPos;
                    UnityEngine.AI.NavMeshHit hit2;
                    if(nodeRootNavMeshSnap && UnityEngine.AI.NavMesh.SamplePosition(node.currentPosition, out hit2, Mathf.Infinity, -1))
                    {
                        node.currentPosition = hit2.position;
                    }

                    if(m_mainTarget != null && i == 0) 
                    {
                        Vector3 dirv = UnityUtils.DirectionXZ(m_mainTarget.position, node.currentPosition).normalized;
                        dirv = Quaternion.AngleAxis(randomGenerator.Range(-8, 8), Vector3.up) * dirv;
                        node.casterForward = dirv;
                    }
                    else
                    {
                        float angle = (360f / nodeCount) * i;
                        angle += randomGenerator.Range(-10, 10);
                        Vector3 dirv = Quaternion.AngleAxis(angle, Vector3.up) * caster.transform.forward;
                        node.casterForward = dirv;
                    }

                    node.currentPosition += node.casterForward;
                break;
            }

            node.subCastCount = 0;
            m_nodes.Add(node);
        }

        if(nodeRootFX != null)
        {
            FX.Spawn(nodeRootFX, nodeRootPos, Quaternion.identity);
        }

        // Waits for the inherited delay before ticking starts; with no delay, ticking starts on
        // the next Update.
        if(delay > 0)
        {
            StartCoroutine(_DelayAndReady(delay));
        }
        else
        {
            m_ready = true;
        }

        return true;
    }

    private IEnumerator _Explode(Vector3 pos)
    {
        if(rpgEffectDelay > 0)
        {
            yield return new WaitForSeconds(rpgEffectDelay);
        }

        // Lifts the point one unit and casts down onto Game.Instance.groundMask, then samples the
        // NavMesh within 1 unit. With ignoreIfNotOnNavMesh, a miss at either stage drops this
        // blast entirely.
        if(snapToNavMesh)
        {
            pos += Vector3.up;
            RaycastHit hit;
            if(Physics.Raycast(pos, -Vector3.up, out hit, Mathf.Infinity, Game.Instance.groundMask))
            {
                pos = hit.point;
            }
            else if(ignoreIfNotOnNavMesh)
            {
                yield break;
            }

            UnityEngine.AI.NavMeshHit navHit;
            if(UnityEngine.AI.NavMesh.SamplePosition(pos, out navHit, 1, -1))
            {
                pos = navHit.position;
            }
            else if(ignoreIfNotOnNavMesh)
            {
                yield break;
            }
        }

        // With hitOnlyOnce, every effect of this blast passes over the objects that an earlier
        // blast hit.
        HashSet<GameObject> hitBefore = m_ignoreObjects != null ? new HashSet<GameObject>(m_ignoreObjects) : null;
        // Only the main effect gets m_ignoreObjects as its last argument, and only its hit count
        // can trigger removeAfterFirstHit.
        int affected = ApplyEffects(effect, pos, radius + m_increasedRadius, hitBefore, m_ignoreObjects);

        if(effectBonus != null && effectBonus.Count > 0)
        {
            for(int c = 0; c < effectBonus.Count; c++)
            {
                // Bonus effects use the same snapshot and radius as the main effect.
                ApplyEffects(effectBonus[c], pos, radius + m_increasedRadius, hitBefore);
            }
        }

        // A blast only sets the flag, so a later blast with no hits keeps a cancel set by an
        // earlier one in the same step.
        if(affected > 0 && removeAfterFirstHit)
            _cancelNow = true;
    }

    private IEnumerator _DelayAndReady(float delay)
    {
        yield return new WaitForSeconds(delay);
        m_ready = true;
    }
   
    /// <summary>
    /// Instead of applying effects, this starts the ticking and plays cast FX at m_skillPosition.
    /// It sets m_ready even while a delay coroutine is still waiting.
    /// </summary>
    protected override void ApplyEffectsAndRemove()
    {
        m_ready = true;
        FXOnCast(m_skillPosition);
    }

    protected override void RemoveFromScene()
    {
        base.RemoveFromScene();
    }
}
