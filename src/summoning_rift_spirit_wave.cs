/*
 * Fires a pair of spirit-wave projectiles from the caster after launchDelay and applies an effect
 * to actors they hit. OnCast only arms the countdown. Update launches a real projectile masked by
 * the parent skill's overrideAttack and a dummy masked to the enemy layer, and both report to the
 * same OnHit and OnFinish. When both have finished, OnFinish sets m_canRemove and the next Update
 * removes the parent skill.
 */
using UnityEngine;

public class summoning_rift_spirit_wave : SkillScript
{
    public RPGEffect effect;

    public float launchDelay = 2f;

    public Projectile projectile;
    public Projectile projectileDummy;

    public FX projectileFx;

    // Skill state
    bool m_canRemove;
    float m_timer;
    Actor m_caster;
    Projectile m_proj;
    Projectile m_projDummy;

    #region Logic

    public void Update()
    {
        // Removal happens here, a frame after OnFinish, rather than inside the projectile's finish
        // callback.
        if (m_canRemove)
        {
            m_canRemove = false;

            // Remove skill
            ScriptedRPGSkill removedSkill = parent as ScriptedRPGSkill;
            removedSkill.HardRemoveFromScene();

            return;
        }

        // Only positive after OnCast; the timer is zeroed on launch, so the pair fires once per
        // cast.
        if (m_timer > 0)
        {
            m_timer -= Time.deltaTime;

            if (m_timer <= 0)
            {
                m_timer = 0f;

                ScriptedRPGSkill parentSkill = parent as ScriptedRPGSkill;
                
                // Spawn projectile
                m_proj = Lean.LeanPool.Spawn(projectile, m_caster.transform.position, Quaternion.identity);
                m_proj.name = "Projectile summoning rift wave";

                m_proj.target = m_caster.transform;
                m_proj.launchDirection = m_caster.transform.forward;
                m_proj.targetMask = parentSkill.overrideAttack;

                // Configure events
                m_proj.hitDelegate += OnHit;
                m_proj.finishedDelegate += OnFinish;

                // Launch
                m_proj.Launch(m_caster);


                // Spawn projectile
                m_projDummy = Lean.LeanPool.Spawn(projectileDummy, m_caster.transform.position, Quaternion.identity);
                m_projDummy.name = "Projectile summoning rift wave dummy";

                m_projDummy.target = m_caster.transform;
                m_projDummy.launchDirection = m_caster.transform.forward;
                // A mask with only the "enemy" layer bit set.
                m_projDummy.targetMask = (1 << LayerMask.NameToLayer("enemy"));

                // Configure events
                m_projDummy.hitDelegate += OnHit;
                m_projDummy.finishedDelegate += OnFinish;

                // Launch
                m_projDummy.Launch(m_caster);

                if (projectileFx)
                {
                    FX.Spawn(projectileFx, m_proj.transform.position, Quaternion.identity);
                }
            }
        }
    }

    public void OnDestroy()
    {
        m_caster = null;
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        // Initialize
        m_timer = launchDelay;
        m_caster = caster;

        return false;
    }

    public override void OnCastEnd()
    {
        base.OnCastEnd();
    }

    #endregion

    #region Events

    private void OnHit(Projectile proj, GameObject go)
    {
        Actor actor = go.GetComponent<Actor>();
        // The caster is excluded. An actor struck by both projectiles gets AddRPGEffect twice,
        // because both use this handler.
        if (actor && actor != m_caster)
        {
            actor.AddRPGEffect(effect, m_caster.gameObject);
        }
    }

    void OnFinish(Projectile proj)
    {
        if (m_proj == proj)
        {
            m_proj = null;
        }

        if (m_projDummy == proj)
        {
            m_projDummy = null;
        }

        // Example: if the dummy finishes first, m_projDummy becomes null but m_proj is still set,
        // so removal waits for the real projectile.
        if (m_projDummy == null && m_proj == null)
        {
            m_canRemove = true;
        }

        // Cleanup events
        proj.hitDelegate -= OnHit;
        proj.finishedDelegate -= OnFinish;
    }

    #endregion
}
