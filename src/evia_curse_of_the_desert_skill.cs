/*
 * Curses enemies in a radius so that, when one dies within duration, it throws pooled projectiles
 * that each land and spawn a temporary allied minion. OnCast collects the affected pawns and
 * subscribes OnDeath. OnDeath launches projectiles whose finish callback is Spawn, and Spawn
 * creates and configures the minion and starts KillSpawnDelayed, which kills it after
 * spawnLifetime. The static spawnsCount caps minions across every instance of this skill; it rises
 * at launch and falls when a spawned AIController minion dies. This object is destroyed once the
 * killed count catches up, either from the coroutine or from Update after duration.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lean;

public class evia_curse_of_the_desert_skill : SkillScript {

    [Header("RPG Effects")]
    public RPGEffect[] effects;

    public GameObject spawnObject;
    public Projectile spawnsProjectile;
    public int maximumSpawns = 9;
    public float radius = 7f;
    public float duration = 10f;
    public int spawnCountOnDeath = 2;
    public float spawnLifetime = 6f;
    public bool spawnSummons = true;
    public int spawnMaxLevel = -1;
    public static int spawnsCount;
    public Vector3 offset = Vector3.zero;

    List<PawnController> m_affectedPawns = new List<PawnController>();

    private Actor m_caster;
    private bool m_enabled;
    private float m_timer;
    private int m_killedSpawnsCount;
    private int m_launchedSpawnsCount;

    protected void Start()
    {
        // Preloads 8 projectile instances into the LeanPool so launches on death can reuse them.
        LeanPool.Preload(spawnsProjectile, 8);
    }

    protected void Update()
    {
        if (m_enabled)
        {
            if (m_timer < duration)
            {
                m_timer += Time.deltaTime;
            }
            else
            {
                // Once duration passes, pawns are unhooked so later deaths launch nothing. This
                // repeats every frame until the object is destroyed.
                if (m_affectedPawns != null && m_affectedPawns.Count > 0)
                {
                    for(int i = 0; i < m_affectedPawns.Count; i++)
                    {
                        m_affectedPawns[i].onDeathDelegateSource -= OnDeath;
                    }
                }

                // Waits until every launched minion has been counted as killed, so pending
                // KillSpawnDelayed coroutines finish before the object goes.
                if (m_killedSpawnsCount >= m_launchedSpawnsCount)
                    Destroy(gameObject);
            }
        }
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        m_caster = caster;
        m_killedSpawnsCount = 0;
        m_launchedSpawnsCount = 0;
        m_affectedPawns.Clear();

        var position = target ? target.position : transform.position;
        // Only colliders on layers in the caster's attack mask are found.
        var units = Physics.OverlapSphere(position, radius, (int)caster.attackMask);

        if (units != null && units.Length > 0)
        {
            for(int i = 0; i < units.Length; i++)
            {
                AIController pawn = units[i].GetComponent<AIController>();

                if (pawn && !pawn.isDead && pawn.targettable)
                {
                    // Pawns whose summons value converts to false are accepted. Otherwise the pawn
                    // must be in the Summoned state.
                    if (!System.Convert.ToBoolean(pawn.summons) || (System.Convert.ToBoolean(pawn.summons) && pawn.summonState == AIController.SummonState.Summoned))
                    {
                        // Several colliders can resolve to the same pawn, so the list check keeps
                        // effects and subscriptions to one per pawn.
                        if (!m_affectedPawns.Contains(pawn))
                        {
                            m_affectedPawns.Add(pawn);
                            pawn.onDeathDelegateSource -= OnDeath;
                            pawn.onDeathDelegateSource += OnDeath;

                            for(int e = 0; e < effects.Length; e++)
                            {
                                pawn.AddRPGEffect(effects[e], m_caster.gameObject);
                            }
                        }
                    }
                }
            }
        }

        m_timer = 0f;
        m_enabled = true;       
        return false;
    }

    private void Spawn(Projectile proj)
    {
        proj.finishedDelegate -= Spawn;
        // The minion is placed on a NavMesh point or edge near where the projectile finished,
        // facing the projectile's forward direction.
        Actor spawn = Game.Spawn(spawnObject, UnityUtils.GetPointOnNavMeshOrEdge(proj.transform.position, 0.1f, 0.2f, 5), proj.transform.forward, spawnSummons);

        AIController summon = spawn as AIController;

        if (summon)
        {
            PawnController pawnController = m_caster as PlayerController;
            // Takes the caster's level, then caps it at spawnMaxLevel unless that value is -1.
            summon.level = pawnController.level;
            summon.onDeathDelegate -= OnSpawnDeath;
            summon.onDeathDelegate += OnSpawnDeath;

            if (spawnMaxLevel != -1 && summon.level > spawnMaxLevel)
            {
                summon.level = spawnMaxLevel;
            }

            summon.chaseDistance = 50f;
            summon.chaseFollowRadius = 50f;
            summon.life = summon.maximumLife;
            summon.LookAt(m_caster.transform.position);
            summon.startingPosition = proj.transform.position;
            summon.MakeAlly();

            VikingSerialization.IgnoreSerializable(spawn);
        }

        // Every spawned actor gets a lifetime coroutine on this object, whether or not it is an
        // AIController.
        StartCoroutine(KillSpawnDelayed(spawn));
    }

    void OnSpawnDeath()
    {
        spawnsCount--;
    }

    void OnDeath(Actor killedActor)
    {
        killedActor.onDeathDelegateSource -= OnDeath;

        Vector3 position = killedActor.GetBodyMarker(Actor.BodyMarker.BodyCenter).position;

        // Launches up to spawnCountOnDeath projectiles and stops early when the shared spawnsCount
        // reaches maximumSpawns.
        for (int i = 0; i < spawnCountOnDeath; ++i)
        {
            if (spawnsCount >= maximumSpawns)
                break;

            var proj = LeanPool.Spawn(spawnsProjectile.gameObject, position + offset, Quaternion.identity).GetComponent<Projectile>();

            // Targets are spread on a 1.5-unit circle around the dead pawn's body center, then
            // snapped to the NavMesh.
            proj.targetPosition = UnityUtils.GetPointOnNavMeshOrEdge(GetPointInCircleHorizontal(position, 1.5f, i, spawnCountOnDeath), 0, 0.1f, 5);
            // The launch direction points from the target back to the projectile's start.
            proj.launchDirection = proj.transform.position - proj.targetPosition;
            
            proj.finishedDelegate -= Spawn;
            proj.finishedDelegate += Spawn;

            spawnsCount++;
            m_launchedSpawnsCount++;

            proj.Launch();
        }
    }

    Vector3 GetPointInCircleHorizontal(Vector3 center, float radius, int projectileIndex, int projectilesCount)
    {
        // Integer math divides 360 by the count before adding 1. With 2 projectiles the step is
        // 181 and the angles are 1 and 182 degrees. With 3 the step is 121 and the angles are 1,
        // 122 and 243.
        int step = 360 / projectilesCount + 1;
        int angle = step * (projectileIndex) + 1;

        var point = new Vector3()
        {
            x = center.x + radius * Mathf.Cos(angle * Mathf.Deg2Rad),
            y = center.y,
            z = center.z + radius * Mathf.Sin(angle * Mathf.Deg2Rad),
        };

        return (point);
    }

    IEnumerator KillSpawnDelayed(Actor spawn)
    {
        yield return new WaitForSeconds(spawnLifetime);

        // A minion that is already dead still counts as killed here.
        if (!spawn.isDead)
            spawn.Kill();

        m_killedSpawnsCount++;

        // The object is destroyed once every affected pawn's expected minions have expired, e.g. 3
        // pawns * 2 = 6 kills. If fewer were launched, Update destroys it after the duration.
        if(m_killedSpawnsCount >= m_affectedPawns.Count * spawnCountOnDeath)
        {
            DestroyImmediate(gameObject);
        }
    }
}
