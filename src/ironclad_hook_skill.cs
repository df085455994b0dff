/*
 * Fires a hook that drags the first actor it hits back to the caster. OnCast spawns a pooled
 * ForwardProjectile from the caster's body marker and, if a line prefab is set, a
 * SimpleParticleTrail chain from the caster to the projectile. OnHit stores the struck Actor,
 * applies the effect and sends the projectile back. Update then places that actor on the
 * projectile each frame and keeps the chain's target and tiling in step. OnFinish is reached from
 * Update or from the projectile's finished delegate, and tears everything down.
 */
using UnityEngine;

public class ironclad_hook_skill : SkillScript
{
    public Projectile hookProjectile;
    public FX projectileFX;
    public bool attachFX;
    public RPGEffect effect;

    public Actor.BodyMarker fxSpawnPlace = Actor.BodyMarker.BodyCenter;
    public float actorStoppingDistance = 2.0f;
    public float lineTilingMultiplierByDistance = 3.14f;
    public GameObject line;

    protected Actor m_caster;
    protected Actor m_pulledActor;
    protected Projectile m_proj;
    protected SimpleParticleTrail m_spt;

    protected GameObject m_projectileFX;


    public void Update()
    {
        // Runs only while a hook is in flight. If control has moved away from the caster, the hook
        // ends at once; OnFinish nulls m_spt and m_pulledActor, so the rest of this frame is
        // skipped.
        if (m_proj)
        {
            if (Game.player != m_caster) // em caso de possesso
            {
                OnFinish(m_proj);
            }

            if (m_spt)
            {
                SetChainTiling(
                    m_caster.GetBodyMarker(fxSpawnPlace).position,
                    m_proj.transform.position,
                    m_spt.lineRenderers[0].material
                );

                if (m_proj)
                {
                    m_spt.target = m_proj.transform.position;
                }
            }

            if (m_pulledActor != null && m_proj.returningToCaster)
            {
                // The actor is set onto the hook's position each frame instead of being moved by
                // its agent, which OnHit disabled.
                m_pulledActor.transform.position = m_proj.transform.position;
                // With actorStoppingDistance 2, the pull ends once the actor is within 2 units of
                // the caster.
                if (m_caster != null &&
                    Vector3.Distance(m_pulledActor.transform.position, m_caster.transform.position) <= actorStoppingDistance)
                {
                    OnFinish(m_proj);
                }
            }
        }
    }

    public void OnDestroy()
    {
        // Handles destruction while the chain is still live; OnFinish has already cleared m_spt on
        // a finished hook.
        if (m_spt)
        {
            m_spt.FadeOutTrails();
        }
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        m_pulledActor = null;
        // m_caster must be set before SpawnProjectile, which reads m_caster.attackMask.
        m_caster = caster;
        m_proj = SpawnProjectile(caster, caster.GetBodyMarker(fxSpawnPlace).position);
        //linha
        if (line != null)
        {
            var temp_line = Instantiate<GameObject>(line, caster.GetBodyMarker(fxSpawnPlace).position, Quaternion.identity);
            var spt = temp_line.GetComponent<SimpleParticleTrail>();
            // The long duration keeps the chain up for the whole pull; OnFinish or OnDestroy fades
            // it.
            spt.duration = 100;
            spt.target = m_proj.transform.position;
            if (attachFX)//from character
            {
                spt.origin = caster.GetBodyMarker(fxSpawnPlace);
            }
            spt.FadeInTrails(); 
            SetChainTiling(caster.GetBodyMarker(fxSpawnPlace).position, m_proj.transform.position, spt.lineRenderers[0].material);
            m_spt = spt;
        }

        return false;
    }

    public override void OnCastEnd()
    {
        base.OnCastEnd();
    }

    private Projectile SpawnProjectile(Actor caster, Vector3 spawnPos)
    {
        var m_proj = Lean.LeanPool.Spawn(hookProjectile, spawnPos, Quaternion.identity) as ForwardProjectile;
        m_proj.name = "Projectile ironclad hook";
        m_proj.target = caster.transform;
        m_proj.launchDirection = caster.transform.forward;
        m_proj.transform.forward = caster.transform.forward;

        m_proj.targetMask = m_caster.attackMask;
        // OnFinish removes both handlers, so a pooled projectile that is reused later does not
        // call back into this skill.
        m_proj.hitDelegate += OnHit;
        m_proj.finishedDelegate += OnFinish; //защита от бесконечного лета в случае попадания в объект через который нельзя лететь
        m_proj.Launch(caster);

        if (projectileFX)
        {
            // Parented to the projectile so the FX travels with the hook.
            m_projectileFX = FX.Spawn(projectileFX, m_proj.transform.position, Quaternion.LookRotation(caster.transform.forward), m_proj.transform);
        }

        return m_proj;
    }

    /// <summary>
    /// Looks for the Actor on the hit object, then on its parents. The effect is applied before the
    /// immunity check, so Hook-immune actors still receive it.
    /// </summary>
    public void OnHit(Projectile proj, GameObject go)
    {
        m_pulledActor = go.GetComponent<Actor>();
        if (!m_pulledActor)
        {
            m_pulledActor = go.GetComponentInParent<Actor>();
        }

        if (m_pulledActor && effect)
        {
            m_pulledActor.AddRPGEffect(effect, m_caster.gameObject);
        }

        if (m_pulledActor != null)
        {
            m_proj = proj;
            // The hook returns whenever an actor was found. For immune actors the fields are then
            // cleared, so Update neither drags the actor nor finishes the hook, and cleanup is
            // left to the finished delegate.
            proj.ReturnToCaster();

            if (m_pulledActor)
            {
                if (!m_pulledActor.IsImmuneAgainst(Actor.ImmunityType.Hook))
                {
                    if (m_pulledActor.agent)
                    {
                        m_pulledActor.agent.enabled = false;
                    }
                }
                else
                {
                    InfobarController.Instance.AddInfobarText(m_pulledActor, GFLanguageManager.GetText(2171), GuiInfoBarText.TextType.Info);
                    m_proj = null;
                    m_pulledActor = null;
                }
            }
            else
            {
                m_proj = null;
                m_pulledActor = null;
            }
        }
    }

    public void OnFinish(Projectile proj)
    {
        if (m_pulledActor != null && m_pulledActor.agent && !m_pulledActor.isDead)
        {
            // A dead actor's agent stays disabled.
            m_pulledActor.agent.enabled = true;
        }

        if (m_projectileFX)
        {
            FX fx = m_projectileFX.GetComponent<FX>();
            if (fx)
            {
                fx.FadeOut(FX.ComponentMask.All, 3);
            }
        }

        proj.finishedDelegate -= OnFinish;
        proj.hitDelegate -= OnHit;
        m_proj = null;
        m_pulledActor = null;
        if (m_spt)
        {
            m_spt.FadeOutTrails();
        }
        m_spt = null;

        ScriptedRPGSkill ss = parent as ScriptedRPGSkill;
        // Every path that ends the hook reaches this hard removal of the parent skill.
        ss.HardRemoveFromScene();
    }

    private void SetChainTiling(Vector3 from, Vector3 to, Material instancedMaterial)
    {
        float distance = Vector3.Distance(from, to);
        // Makes the texture repeat in step with the line's length. A 6.28-unit chain with
        // multiplier 3.14 gets an X scale of 2, so the links keep their size as the hook travels.
        instancedMaterial.SetTextureScale("_MainTex", new Vector2(distance / lineTilingMultiplierByDistance, 1));
    }
}
