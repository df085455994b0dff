/*
 * Launches a homing lightning ball and, on a fixed tick while it flies, arcs lightning from it to
 * the player or to a nearby pole. SpawnProjectile hooks OnHit and OnFinish and stores the ball in
 * m_proj; Update counts ticks only while m_proj is set. Tick relies on lightning_pole_manager for
 * the FX and the pole lookup. When the ball finishes, OnFinish can cast a copy of explosionSkill
 * where it ended, then clears m_proj and removes the parent skill from the scene.
 */
using UnityEngine;

public class storm_fury_lightning_bolt : SkillScript
{
    public Projectile lightningBallProjectile;

    public RPGEffect effect;

    public float detectionTick = 1f;
    public float detectionRadius = 5f;

    // Skill state
    protected Actor m_caster;
    protected Projectile m_proj;
    protected float m_timer;
    public RPGSkill explosionSkill;

#region Logic

    public void Update()
    {
        // Ticking runs only while a projectile is in flight; OnFinish sets m_proj to null to stop
        // it.
        if (m_proj != null)
        {
            // With detectionTick 1, Tick fires once about a second of frame time has built up, and
            // the timer then restarts from 0.
            if (m_timer < detectionTick)
            {
                m_timer += Time.deltaTime;

                if (m_timer >= detectionTick)
                {
                    m_timer = 0f;
                    Tick();
                }
            }
        }
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        // Clear
        m_timer = 0f;
        m_proj = null;

        // Initialize
        m_caster = caster;

        // Spawn
        SpawnProjectile(caster, caster.GetBodyMarker(Actor.BodyMarker.WeaponOffset).position, target);

        return false;
    }

    public override void OnCastEnd()
    {
        base.OnCastEnd();
    }

    #endregion

    #region Events

    public void Tick()
    {
        if (lightning_pole_manager.Instance)
        {
            // The player takes priority: within detectionRadius the player is struck and gets the
            // effect, and poles are not checked on that tick.
            if (Vector3.Distance(Game.player.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, m_proj.transform.position) <= detectionRadius)
            {
                // Spawn lightning FX
                lightning_pole_manager.Instance.SpawnLightningFx(m_proj.transform, Game.player.GetBodyMarker(Actor.BodyMarker.OverHead));

                // Add effect to the player
                Game.player.AddRPGEffect(effect, m_caster.gameObject);
            }
            else
            {
                // Get the closest pole id
                int poleId = lightning_pole_manager.Instance.GetClosestPoleId(m_proj.transform.position, detectionRadius);

                // Only a non-negative id is looked up in the manager's pole table.
                if (poleId >= 0)
                {
                    // Get pole
                    Actor pole = null;
                    if (lightning_pole_manager.Instance.idPoles.TryGetValue(poleId, out pole))
                    {
                        lightning_pole_manager.Instance.SpawnLightningFx(m_proj.transform, pole.GetBodyMarker(Actor.BodyMarker.OverHead));
                    }
                }
            }
        }
    }

    public void OnHit(Projectile proj, GameObject go)
    {
    }

    public void OnFinish(Projectile proj)
    {
        // Cleanup events
        proj.finishedDelegate -= OnFinish;
        proj.hitDelegate -= OnHit;

        if (explosionSkill)
        {
            // The explosion is placed at the projectile's transform, where the ball ended.
            CastExplosionSkill(explosionSkill, proj.transform);
        }

        // Nullify projectile
        m_proj = null;

        // Remove skill
        ScriptedRPGSkill parentSkill = parent as ScriptedRPGSkill;
        parentSkill.HardRemoveFromScene();
    }

    #endregion



    #region Helpers

    void SpawnProjectile(Actor caster, Vector3 spawnPos, Transform target)
    {
        // Spawn projectile
        FollowingProjectile proj = Lean.LeanPool.Spawn(lightningBallProjectile, spawnPos, Quaternion.identity) as FollowingProjectile;
        proj.name = "Projectile fury lightning bolt";

        proj.target = target.transform;
        proj.transform.forward = caster.transform.forward;
        proj.targetMask = m_caster.attackMask;

        // Configure events
        proj.hitDelegate += OnHit;
        proj.finishedDelegate += OnFinish;

        // Launch
        proj.Launch(caster);

        m_proj = proj;
    }

    void CastExplosionSkill(RPGSkill skill, Transform trans)
    {
        // A null transform falls back to this skill's transform for placement, but Cast still
        // receives the original trans.
        RPGSkill instantiatedSkill = PrepareExplosionSkill(skill, trans ? trans : transform);        

        instantiatedSkill.Cast(m_caster, trans);
    }

    RPGSkill PrepareExplosionSkill(RPGSkill skill, Transform trans)
    {
        if (trans == null)
        {
            trans = transform;
        }

        // The prefab is copied at the given position and rotation, and the copy is what gets cast.
        var instantiatedSkillGo = (GameObject)Object.Instantiate(skill.gameObject, trans.position, trans.rotation);
        instantiatedSkillGo.name = string.Format("Explosion Skill ({0}) [by: {1}] [to: {2}]", skill.gameObject.name, name, trans.gameObject.name);

        RPGSkill instantiatedSkill = instantiatedSkillGo.GetComponent<RPGSkill>();

        return instantiatedSkill;
    }

#endregion
}
