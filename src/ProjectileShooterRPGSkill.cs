/*
 * Runs a skill that, after Cast, fires a pooled homing projectile every skillInterval at the
 * nearest AI-driven actor within radius of the cast position, until skillDuration runs out. Each
 * hit adds the effect to the actor it struck. Tracked projectiles are unhooked and forgotten when
 * the skill is removed.
 */
using UnityEngine;
using System.Collections.Generic;
using Lean;

[AddComponentMenu("LorvoZa/RPG/Skills/Projectile Shooter RPG Skill")]
public sealed class ProjectileShooterRPGSkill : CastBeforeCasterRPGSkill
{
    [Header("Projectiles")]
    public FollowingProjectile Projectile;
    public float skillDuration = 5;
    public float skillInterval = 1;
    public float height = 1;

    private HashSet<Projectile> m_Projectiles = new HashSet<Projectile>();
    private float m_skillDurationTimer = 0;
    private float m_skillIntervalTimer = 0;

    public override void Start()
    {
        base.Start();

        LeanPool.Preload(Projectile, 8);
    }

    public Transform GetTarget()
    {
        Transform target = null;
        // The squared-distance threshold starts 100 above radius²; with radius 5 it is 125. An
        // actor whose pivot lies somewhat outside the sphere can still be chosen when one of its
        // colliders is inside.
        float closestMagnitude = radius * radius + 100;

        int hits = Physics.OverlapSphereNonAlloc(m_castPosition, radius, m_colliderHits, (int) AttackMask(m_caster));
        for(int i=0; i<hits; i++)
        {
            Collider c = m_colliderHits[i];
            if(!c.gameObject)
                continue;

            // Colliders are mapped to their parent Actor, so several colliders of one actor
            // compare the same pivot distance.
            Actor hitActor = c.gameObject.GetComponentInParent<Actor>();
            if(!hitActor)
                continue;
            
            // No homing missiles to non ai players
            if(!hitActor.GetComponent<AIController>())
                continue;

            float currentMagnitude = Utils.DistanceSq(hitActor.transform.position, m_castPosition);
            if(currentMagnitude < closestMagnitude)
            {
                closestMagnitude = currentMagnitude;
                // Actor target found
                target = hitActor.GetBodyMarker(Actor.BodyMarker.BodyCenter);
            }
        }

        return target;
    }

    public override void Update()
    {
        base.Update();

        m_skillDurationTimer += Time.deltaTime;
        m_skillIntervalTimer += Time.deltaTime;

        // Duration is checked first, so no projectile fires on the frame the skill is removed.
        if(m_skillDurationTimer >= skillDuration)
        {
            RemoveFromScene();
        }
        else if(m_skillIntervalTimer >= skillInterval)
        {
            m_skillIntervalTimer = 0;
            Transform target = GetTarget();
            if(target)
            {
                Vector3 projectileStart = m_castPosition;
                // Projectiles launch from height units above the cast position and aim straight at
                // the target's current position.
                projectileStart.y += height;
                GameObject go = LeanPool.Spawn(Projectile.gameObject, projectileStart, Quaternion.identity);
                FollowingProjectile proj = go.GetComponent<FollowingProjectile>();
                proj.targetMask = AttackMask(m_caster);
                proj.target = target;
                proj.targetPosition = target.position;
                proj.launchDirection = target.position - projectileStart;
                proj.hitDelegate += OnHit;
                proj.finishedDelegate += OnProjectileFinished;
                proj.Launch(m_caster);
                
                m_Projectiles.Add(proj);
            }
        }
    }

    public override bool Cast (Actor caster, Transform target)
    {
        // The skill's own transform goes to the base cast in place of the given target.
        base.Cast(caster, transform);
        FXOnCast(caster, target);

        // Preset so the first shot is tried on the first Update.
        m_skillIntervalTimer = skillInterval;

        return true;
    }

    protected override void ApplyEffectsAndRemove()
    {
        FXOnCast(m_skillPosition);
    }

    protected override void RemoveFromScene()
    {
        foreach(FollowingProjectile proj in m_Projectiles)
        {
            proj.hitDelegate -= OnHit;
            proj.finishedDelegate -= OnProjectileFinished;
        }

        m_Projectiles.Clear();

        base.RemoveFromScene();
    }

    protected override void OnHit(Projectile p, GameObject go)
    {
        base.OnHit(p, go);

        Actor actor = go.GetComponent<Actor>();
        if(actor)
        {
            actor.AddRPGEffect(effect, m_caster.gameObject);
        }
    }

    private void OnProjectileFinished(Projectile p)
    {
        m_Projectiles.Remove(p);
    }
}
