/*
 * Throws a projectile straight ahead from the caster's weapon offset and applies an effect to each
 * actor it hits. OnCast stores the caster before SpawnProjectile reads its attackMask. OnFinish
 * detaches both handlers and removes the parent skill from the scene.
 */
using UnityEngine;

public class storm_fury_weapon_throw : SkillScript
{
    public Projectile throwProjectile;

    public float chainLightningStartDelay = 1.5f;

    public RPGEffect effect;

    public float detectionRadius = 4f;

    // Skill state
    protected Actor m_caster;
    protected Projectile m_proj;
    protected bool m_lightningSpawned;

    #region Logic

    public void Update()
    {
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        // Clear
        m_proj = null;

        // Initialize
        m_caster = caster;

        // Spawn
        SpawnProjectile(caster, caster.GetBodyMarker(Actor.BodyMarker.WeaponOffset).position);

        return false;
    }

    public override void OnCastEnd()
    {
        base.OnCastEnd();
    }

    #endregion

    #region Events

    void SpawnProjectile(Actor caster, Vector3 spawnPos)
    {
        // Spawn projectile
        ForwardProjectile proj = Lean.LeanPool.Spawn(throwProjectile, spawnPos, Quaternion.identity) as ForwardProjectile;
        proj.name = "Projectile weapon throw";

        // The target is the caster's own transform, while the flight direction comes from
        // launchDirection, the caster's facing.
        proj.target = caster.transform;
        proj.launchDirection = caster.transform.forward;
        proj.transform.forward = caster.transform.forward;
        proj.targetMask = m_caster.attackMask;

        // Configure events
        proj.hitDelegate += OnHit;
        proj.finishedDelegate += OnFinish;

        // Launch
        proj.Launch(caster);

        m_proj = proj;
    }


    public void OnHit(Projectile proj, GameObject go)
    {
        Actor actor = go.GetComponent<Actor>();

        // Hits on child colliders are resolved by searching the parents for the Actor.
        if (!actor)
            actor = go.GetComponentInParent<Actor>();

        // Nothing is applied when effect is unset or no Actor was found.
        if (effect && actor)
        {
            actor.AddRPGEffect(effect, m_caster.gameObject);
        }
    }

    public void OnFinish(Projectile proj)
    {
        // Cleanup events
        proj.finishedDelegate -= OnFinish;
        proj.hitDelegate -= OnHit;

        // Clear
        m_proj = null;
        m_lightningSpawned = false;

        // Remove skill
        ScriptedRPGSkill parentSkill = parent as ScriptedRPGSkill;
        parentSkill.HardRemoveFromScene();
    }

    #endregion
}
