/*
 * Canon is a turret that fires on a randomized interval at the closest actor matching its attack
 * mask inside range and angle. When it fires, it aims at the target's body center, launches a
 * pooled projectile from the origin transform, and applies damage in OnProjectileHit when the
 * projectile hits an actor.
 */
using UnityEngine;
using System.Collections.Generic;
using Lean;
using Steamworks;

public class Canon : MonoBehaviour
{
    public Projectile projectile;
    public Transform origin;

    public LayerMask attackMask;
    public float damage = 5f;
    public float range = 10f;
    public float angle = 360.0f;
    public RPGActor.DamageType damageType;
    public RPGActor.ElementType elementType;

    protected Actor m_actor;
    protected float m_interval;

    public RandomFloat attackInterval = new RandomFloat(1f, 3f);
    /// <summary>
    /// Buffer filled by RPGActor.GetTargetableArrayBasedOnAttackMask; it is passed by ref, so the
    /// call may replace it.
    /// </summary>
    protected Actor[] m_targettables = new Actor[2];

    protected void Start()
    {
        m_actor = GetComponentInChildren<Actor>();
        attackInterval.Randomize();
    }

    protected void Update()
    {
        // Time builds up until it reaches the current random interval; it is then reset and a new
        // interval is rolled, so shots are spaced unevenly.
        m_interval += Time.deltaTime;
        if (m_interval >= attackInterval.value)
        {
            m_interval = 0.0f;
            attackInterval.Randomize();

            int length = 0;
            var mask = RPGActor.GetTargetableArrayBasedOnAttackMask(attackMask, ref m_targettables, out length);
            if (length > 0)
            {
                var suitableOrigin = (origin == null ? transform : origin);
                var listedActors = new List<Actor>(m_targettables);
                // Sorting by Closest makes target[0] the nearest candidate within range and the
                // cone around transform.forward.
                var target = m_actor.PickCollidersFromArray(range, angle, transform.forward, ref listedActors, Actor.PickSortType.Closest, out length, suitableOrigin);
                if (length > 0)
                {
                    var targetGO = target[0].GetGameObject();
                    var actor = targetGO.GetComponentInChildren<Actor>();
                    var targetTransform = targetGO.transform;
                    if (actor)
                        targetTransform = actor.GetBodyMarker(Actor.BodyMarker.BodyCenter);
                    DoShoot(targetTransform, suitableOrigin.position);
                }
            }
        }
    }

    public void DoShoot(Transform target, Vector3 origin)
    {
        // Without an owning actor or a projectile prefab, nothing is fired.
        if (!m_actor || !projectile)
        {
            return;
        }
        
        Vector3 dir = (target.position - origin);
        dir.Normalize();

        Projectile p = LeanPool.Spawn(projectile, origin, Quaternion.LookRotation(dir));
        p.name = string.Format("Projectile ({0}) [by: {1}]", projectile.name, name);
        p.targetMask = attackMask;
        // The hit callback is attached at launch, so damage comes from this turret's damage and
        // element settings.
        p.hitDelegate += OnProjectileHit;
        p.target = target;
        p.targetPosition = target.position;
        p.launchDirection = dir;
        p.Launch(m_actor);
    }

    public void OnProjectileHit(Projectile proj, GameObject go)
    {
        var actor = go.GetComponent<Actor>();
        if (!actor)
        {
            // A collider on a child object still resolves to the actor that owns it.
            actor = go.GetComponentInParent<Actor>();
        }
        
        if (actor)
        {
            var cfg = new DamageConfig();
            cfg.hitAnimation = true;
            cfg.source = DamageSource.Ranged;
            cfg.damageType = damageType;
            cfg.elementType = elementType;
            cfg.noMiss = false;
            cfg.canBeBlocked = proj.blockable;
            cfg.projectile = proj;
            cfg.ray.direction = proj.transform.forward;
            cfg.ray.origin = proj.transform.position;

            if (!actor.DealDamage(damage, gameObject, cfg))
            {
                // Bounce is rolled only when damage was not dealt and the shooter is a
                // PawnController. Random.Range on ints gives 0 to 99, so a bounceChance of 30
                // means a 30% chance.
                if (m_actor is PawnController && UnityEngine.Random.Range(0, 100) < proj.bounceChance)
                    proj.Bounce((m_actor as PawnController).projectile, false);
            }
        }
    }

}
