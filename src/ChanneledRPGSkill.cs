/*
 * Keeps a cast skill alive in the scene and applies its channel each frame until an end condition
 * calls RemoveFromScene. Cast chooses a channel root (a ChanneledRPGSkillRoot under the caster, or
 * the caster itself), binds the target in FaceTarget mode, spawns channel FX and seeds the first
 * throw delay. Update then runs the branch for channelType: timed effects, interval projectile
 * volleys, explosions, a capsule-shaped ray, or a controller script. Update relies on the root,
 * target and timers that Cast stores. RemoveFromScene undoes the shared state: it fades the FX,
 * clears the caster's isCasting flag, removes the effect from the bound target, unhooks projectile
 * callbacks and ends the script.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A Skill that can be interrupted by other events except the castings.
/// A channeled skill can allow the caster to repeatedly cast the same or different spells while active, as long as the
/// channeling is not interrupted or canceled.
/// </summary>
[AddComponentMenu("LorvoZa/RPG/Skills/Channeled Skill")]
public sealed class ChanneledRPGSkill : ActiveRPGSkill
{
    public enum InterruptionType
    {
        /// <summary>
        /// The channeling will be disable allowing the enemy to continue casting spells or do whatever.
        /// </summary>
        Disable = 0,

        /// <summary>
        /// The channeling will be interrupted not allowing the caller to do anything else.
        /// </summary>
        Damage = 1
    }

    /// <summary>
    /// Controls how Update aims the channel. FaceTarget turns the root toward the target and ends
    /// the channel when the target is lost, dead or out of cast range. Rotate spins around world
    /// up. None only copies the root's forward onto the FX.
    /// </summary>
    public enum FollowingType
    {
        FaceTarget = 0,
        Rotate = 1,
        None = 2
    }

    /// <summary>
    /// DirectEffect applies the effect to the target once in Cast, in FaceTarget mode only.
    /// SelfEffect applies it to the caster in Rotate or None mode. Both then last for the effect's
    /// duration. ProjectileEffect and Explode act on an interval, RayEffect sweeps a capsule, and
    /// ScriptDriven hands control to a ChanneledRPGSkillController.
    /// </summary>
    public enum ChannelType
    {
        /// <summary>
        /// The ShowWhen attributes below refer to these members by number (1 projectile, 3 explode,
        /// 5 ray), so changing these values breaks that match.
        /// </summary>
        DirectEffect = 0,
        ProjectileEffect = 1,
        SelfEffect = 2,
        Explode = 3,
        ScriptDriven = 4,
        RayEffect = 5
    }

    /// <summary>
    /// Flags combined into castConditions. CanCast tests TargetNotFullHealth through
    /// UnityUtils.Unmask.
    /// </summary>
    public enum ChannelCastCondition
    {
        NoCondition = 0,
        TargetNotFullHealth
    }

    /// <summary>
    /// Picks which axis of the source marker _DoThrowProjectile uses as the launch direction. Minus
    /// members negate that axis. No other method reads it.
    /// </summary>
    public enum ChannelAxis
    {
        Z = 0,
        X,
        Y,
        MinusZ,
        MinusX,
        MinusY
    }

    /// <summary>
    /// A projectile launched in each volley next to the main one, from its own body marker. In
    /// Rotate or None mode, Cast also spawns a copy of channelFX at each of these markers.
    /// </summary>
    [Serializable]
    public class ChanneledProjectile
    {
        public Projectile projectile;
        public Actor.BodyMarker marker = Actor.BodyMarker.BodyCenter;
    }

    [Header("Channeled")]
    public FollowingType followingType;
    /// <summary>
    /// Degrees per second, because Update multiplies it by Time.deltaTime before
    /// Quaternion.AngleAxis. For example, 90 at 60 fps turns 1.5 degrees per frame, a quarter turn
    /// each second.
    /// </summary>
    [ShowWhen("followingType", ShowWhenAttribute.Condition.Equals, 1)]
    public float rotationSpeed = 1;
    /// <summary>
    /// Distance along the launch direction at which _DoThrowProjectile spawns each projectile from
    /// the source marker. It is read there whatever followingType is.
    /// </summary>
    [ShowWhen("followingType", ShowWhenAttribute.Condition.Equals, 1)]
    public float rootOffset;
    /// <summary>
    /// Spawned at the source marker in Cast and tracked in m_channelFX until RemoveFromScene fades
    /// it out.
    /// </summary>
    public FX channelFX;
    /// <summary>
    /// In Cast, this turns the FX and sets the trail ends. In Update's Rotate and None branches, it
    /// keeps the FX forward aligned with the channel.
    /// </summary>
    public bool channelFXFaceTarget = true;
    /// <summary>
    /// When true, the trail takes the source and target transforms, so both ends move. Otherwise
    /// the trail end is fixed at the target marker's position at cast time.
    /// </summary>
    public bool channelFXFollowTarget = false;
    public bool channelFXAttach = true;
    /// <summary>
    /// SetRayTiling divides the ray length by this value to get the horizontal texture scale. For
    /// example, a ray 6.28 units long with 3.14 repeats the texture twice.
    /// </summary>
    public float channelFXTilingMultiplierByDistance = 3.14f;
    public RPGEffect effect;
    /// <summary>
    /// When set, OverrideTarget swaps the target for an ally, and CanCast filters allied AI
    /// targets.
    /// </summary>
    public bool castOnAllies;
    [ShowWhen("castOnAllies")]
    public string specificAlly = string.Empty;
    /// <summary>
    /// ProjectileEffect counts this from the final volley, because the timer resets at each throw.
    /// RayEffect ends once the whole channel reaches it, since that branch never resets the timer.
    /// </summary>
    public float endTimeDelay;
    /// <summary>
    /// Body marker on the channel actor where the FX, projectiles and explosions start. In
    /// FaceTarget mode, the trail end uses the same marker on the target.
    /// </summary>
    public Actor.BodyMarker sourceMarker = Actor.BodyMarker.WeaponTip;
    public ChannelAxis sourceMarkerAxis = ChannelAxis.Z;
    public InterruptionType interruption = InterruptionType.Disable;

    public ChannelType channelType = ChannelType.DirectEffect;
    /// <summary>
    /// Bit flags built from ChannelCastCondition values.
    /// </summary>
    [BitMask(typeof(ChannelCastCondition))]
    public int castConditions;

    [ShowWhen("channelType", ShowWhenAttribute.Condition.Equals, 1)] //Projectile
    public Projectile projectile;
    [ShowWhen("channelType", ShowWhenAttribute.Condition.AnyOf, 1, 3)]
    public Vector2 throwInterval = new Vector2(1, 1);
    [ShowWhen("channelType", ShowWhenAttribute.Condition.AnyOf, 1, 3)]
    [Tooltip("Zero for infinite throws")]
    public int throwCount = 5;
    [ShowWhen("channelType", ShowWhenAttribute.Condition.Equals, 1)] //Projectile
    public bool useFixedHeight = false;

    [ShowWhen("channelType", ShowWhenAttribute.Condition.Equals, 5)] //Ray
    public bool rayProject;
    [ShowWhen("channelType", ShowWhenAttribute.Condition.Equals, 5)] //Ray
    public float rayRange = 20;
    [ShowWhen("channelType", ShowWhenAttribute.Condition.Equals, 5)] //Ray
    public float rayRadius = 5;
    [ShowWhen("channelType", ShowWhenAttribute.Condition.Equals, 5)] //Ray
    public float rayEffectInterval = 0.5f;
    [ShowWhen("channelType", ShowWhenAttribute.Condition.Equals, 5)] //Ray
    public LayerMask rayMask;

    [ShowWhen("useFixedHeight")]
    public float fixedHeight = 0.5f;
    [ShowWhen("channelType", ShowWhenAttribute.Condition.Equals, 3)] //Explode
    public FX explosionFX;
    /// <summary>
    /// Radius passed to the inherited area ApplyEffects around the source marker on each explosion.
    /// </summary>
    [ShowWhen("channelType", ShowWhenAttribute.Condition.Equals, 3)] //Explode
    public float explosionRange = 1;

    [Header("FX")]
    public List<AttachFx> onInit = new List<AttachFx>();

    public ChanneledProjectile[] extraProjectiles;

    /// <summary>
    /// FX instances spawned by Cast. RemoveFromScene fades and clears them.
    /// </summary>
    List<FX> m_channelFX = new List<FX>();
    /// <summary>
    /// Projectiles still in flight whose hit and finished callbacks point here. OnFinished drops
    /// each one as it ends.
    /// </summary>
    HashSet<Projectile> m_projectiles = new HashSet<Projectile>();

    /// <summary>
    /// Scaled seconds accumulated by Update. The projectile and explosion branches reset it at each
    /// throw, so there it measures the time since the last throw.
    /// </summary>
    float m_currentTime;
    public float currentTime { get { return m_currentTime; } }

    /// <summary>
    /// Randomized wait that m_currentTime must reach before the next throw or explosion.
    /// </summary>
    float m_currentThrow;

    /// <summary>
    /// Projectiles launched, extras included, or explosions done. Compared against throwCount.
    /// </summary>
    int m_projectilesThrown;
    /// <summary>
    /// Set only in the FaceTarget branch of Cast. Update watches it for death, and RemoveFromScene
    /// removes the effect from it.
    /// </summary>
    Actor m_targetActor;
    /// <summary>
    /// A ChanneledRPGSkillRoot under the caster when one exists, otherwise the caster itself.
    /// </summary>
    GameObject m_channelRoot; //The object to redirect by the FollowTarget properties
    /// <summary>
    /// RPGActor on the channel root. When it is missing, source transforms fall back to the root
    /// transform, and _Forward turns the root directly.
    /// </summary>
    RPGActor m_channelActor;
    /// <summary>
    /// Controller for ScriptDriven channels. It is nulled before OnCastEnd so that Update, CastEnd
    /// and RemoveFromScene end it once.
    /// </summary>
    ChanneledRPGSkillController m_skillScript;
    /// <summary>
    /// Last Time.realtimeSinceStartup at which each actor took the ray's effect. Created on the
    /// first ray frame.
    /// </summary>
    Dictionary<Actor, float> m_rayHitInfo;

    public override void Update()
    {
        // Runs the base update before this skill's own channel logic.
        base.Update();

        m_currentTime += Time.deltaTime;

        switch (followingType)
        {
            // Ends the channel before any channel work if the bound target is gone or dead.
            case FollowingType.FaceTarget:
                {
                    if (m_target == null || m_targetActor == null)
                    {
                        RemoveFromScene();
                        return;
                    }

                    if (m_targetActor.isDead)
                    {
                        RemoveFromScene();
                        return;
                    }
                }
                break;
        }

        switch (channelType)
        {
            case ChannelType.ScriptDriven:
                {
                    // Ends after the script's duration when that duration is positive. With a
                    // duration of zero or less, only the caster's death ends it here.
                    if (m_skillScript != null && ((m_skillScript.duration > 0 && m_currentTime >= m_skillScript.duration) || (m_caster != null && m_caster.isDead)))
                    {
                        var scr = m_skillScript;
                        m_skillScript = null;
                        scr.OnCastEnd();
                        return;
                    }
                }
                break;
            // Every frame, moves the trail ends onto the target and rescales the texture tiling to
            // the new length. The effect's real duration is measured with rpgActor, which stays
            // null when there is no caster.
            case ChannelType.DirectEffect:
            case ChannelType.SelfEffect:
                {
                    if (effect != null)
                    {
                        RPGActor rpgActor = null;
                        if (m_caster != null)
                        {
                            rpgActor = m_caster as RPGActor;

                            if (m_target != null)
                            {
                                foreach (var f in m_channelFX)
                                {
                                    if (f.simpleTrail != null)
                                    {
                                        f.simpleTrail.target = m_target.position;
                                        SetRayTiling(f.simpleTrail.lineRenderers[0].transform.position, f.simpleTrail.target, f.simpleTrail.lineRenderers[0].material);
                                    }
                                }
                            }
                        }

                        // Infinite effects never end by time here. Only the caster and following
                        // checks further down end them.
                        if (!effect.infinite && m_currentTime >= effect.GetRealDuration(rpgActor))
                        {
                            RemoveFromScene();
                            return;
                        }
                    }
                }
                break;
            case ChannelType.ProjectileEffect:
                {
                    // Runs when there is a main projectile or any extras, even if projectile is
                    // unset.
                    if (projectile || extraProjectiles.Length > 0)
                    {
                        // For example, with throwInterval (1, 2) and a drawn wait of 1.4, the next
                        // volley goes 1.4 s after the last one, when the timer resets and a new
                        // wait is drawn.
                        if (m_currentTime >= m_currentThrow)
                        {
                            if (m_projectilesThrown < throwCount || throwCount <= 0)
                            {
                                m_currentTime = 0;
                                m_currentThrow = randomGenerator.Range(throwInterval.x, throwInterval.y);
                                if (projectile)
                                {
                                    _DoThrowProjectile(projectile.gameObject, sourceMarker);
                                }
                                foreach (var pro in extraProjectiles)
                                {
                                    if (pro.projectile)
                                    {
                                        _DoThrowProjectile(pro.projectile.gameObject, pro.marker);
                                    }
                                }
                            }
                        }

                        // Because the timer reset at the final volley, this ends endTimeDelay
                        // seconds after it. OnFinished can end the channel sooner once every
                        // projectile has finished.
                        if (m_projectilesThrown >= throwCount && throwCount > 0 && m_currentTime >= endTimeDelay)
                        {
                            RemoveFromScene();
                            return;
                        }
                    }
                }
                break;
            case ChannelType.RayEffect:
                {
                    if (effect)
                    {
                        if (m_rayHitInfo == null)
                        {
                            m_rayHitInfo = new Dictionary<Actor, float>();
                        }
                        // Default ray end: rayRange units along the root's forward.
                        Vector3 end = m_channelRoot.transform.position + m_channelRoot.transform.forward * rayRange;

                        //Ray projection
                        if (rayProject && m_channelActor)
                        {
                            RaycastHit hit = new RaycastHit();
                            // Starts from the channel actor, not the root, and cuts the ray at the
                            // first hit.
                            if (Physics.Raycast(m_channelActor.transform.position, m_channelActor.transform.forward, out hit, rayRange, rayMask))
                            {
                                foreach (var f in m_channelFX)
                                {
                                    if (!f.simpleTrail)
                                    {
                                        continue;
                                    }

                                    f.simpleTrail.target = hit.point;
                                    SetRayTiling(f.simpleTrail.lineRenderers[0].transform.position, f.simpleTrail.target, f.simpleTrail.lineRenderers[0].material);
                                }

                                end = hit.point;
                            }
                            else
                            {
                                // No hit: the trails stretch to the full-length end. Without
                                // rayProject, this branch leaves the trails alone.
                                foreach (var f in m_channelFX)
                                {
                                    if (f.simpleTrail != null)
                                    {
                                        f.simpleTrail.target = end;
                                        SetRayTiling(f.simpleTrail.lineRenderers[0].transform.position, f.simpleTrail.target, f.simpleTrail.lineRenderers[0].material);
                                    }
                                }
                            }
                        }

                        // Fills the inherited m_colliderHits buffer and returns how many entries
                        // were written. Only those entries are read below.
                        int numHits = Physics.OverlapCapsuleNonAlloc(
                            m_channelRoot.transform.position,
                            end,
                            rayRadius,
                            m_colliderHits,
                            AttackMask(m_caster)
                        );

                        for (int i = 0; i < numHits; ++i)
                        {
                            var go = m_colliderHits[i].gameObject;
                            var target = go.GetComponent<Actor>();
                            if (!target)
                            {
                                // Colliders on child objects resolve to the Actor on a parent.
                                target = go.GetComponentInParent<Actor>();
                            }
                            if (target != null)
                            {
                                // For example, with interval 0.5, hits at 10.0 and 10.3 apply the
                                // effect only at 10.0, and the next hit at 10.6 applies it again.
                                // Further colliders of the same actor in one frame are skipped the
                                // same way.
                                if (m_rayHitInfo.ContainsKey(target) &&
                                    Time.realtimeSinceStartup - m_rayHitInfo[target] < rayEffectInterval)
                                {
                                    continue;
                                }

                                m_rayHitInfo[target] = Time.realtimeSinceStartup;

                                ApplyEffects(target);
                            }
                        }

                        // The ray branch never resets m_currentTime, so this ends the ray
                        // endTimeDelay seconds after the channel began counting.
                        if (m_currentTime >= endTimeDelay)
                        {
                            RemoveFromScene();
                            return;
                        }
                    }
                }
                break;
            case ChannelType.Explode:
                {
                    if (effect)
                    {
                        if (m_currentTime >= m_currentThrow)
                        {
                            if (m_projectilesThrown < throwCount || throwCount <= 0)
                            {
                                m_currentTime = 0;
                                m_currentThrow = randomGenerator.Range(throwInterval.x, throwInterval.y);

                                // Explosions center on the source marker of the channel actor, or
                                // on the root.
                                var tr = _SourceTransform(sourceMarker);
                                if (explosionFX)
                                {
                                    FX.Spawn(explosionFX, tr, false, true);
                                }

                                // The area overload hits everything within explosionRange of the
                                // marker, not just the bound target.
                                ApplyEffects(effect, tr.position, explosionRange); //Apply direct effect around the spawn position
                                m_projectilesThrown++;
                            }
                        }

                        // As in the projectile branch, the channel ends only when the count is
                        // limited. With a count of zero or less, explosions continue indefinitely.
                        if (m_projectilesThrown >= throwCount && throwCount > 0)
                        {
                            RemoveFromScene();
                            return;
                        }
                    }
                }
                break;
        }

        // Ends the channel once an RPGActor caster reports neither hasCasted nor isChanneling, so
        // the channel lasts only while the caster's flags say it is active.
        var rpgCaster = m_caster as RPGActor;

        if (m_caster != null && rpgCaster.hasCasted == false && !rpgCaster.isChanneling)
        {
            RemoveFromScene();
            return;
        }

        switch (followingType)
        {
            case FollowingType.FaceTarget:
                {
                    // Leaving castRange.y ends the channel even while the target lives.
                    if (!_CheckDistance())
                    {
                        RemoveFromScene();
                        return;
                    }

                    // Direction from the root to the target. _Forward turns the actor, root and
                    // this skill toward it.
                    Vector3 pivot = m_target.position - m_channelRoot.transform.position;

                    _Forward(pivot);
                }
                break;
            case FollowingType.Rotate:
                {
                    // Builds on this skill's own forward, which _Forward then sets to the result,
                    // so the rotation adds up from frame to frame.
                    Vector3 pivot = Quaternion.AngleAxis(rotationSpeed * Time.deltaTime, Vector3.up) * transform.forward;

                    _Forward(pivot);
                    if (channelFXFaceTarget)
                    {
                        foreach (var f in m_channelFX)
                        {
                            f.transform.forward = pivot;
                        }
                    }
                }
                break;
            case FollowingType.None:
                {
                    if (channelFXFaceTarget)
                    {
                        // With no aiming, the FX simply follow whichever way the root already
                        // faces.
                        Vector3 frw = m_channelRoot.transform.forward;
                        foreach (var f in m_channelFX)
                        {
                            f.transform.forward = frw;
                        }
                    }
                }
                break;
        }
    }

    public override void Preload()
    {
        base.Preload();
        if (channelFX)
        {
            // Pools 8 instances of each FX through LeanPool so that casts can spawn them from the
            // pool.
            Lean.LeanPool.Preload(channelFX.gameObject, 8);
        }
        foreach (var a in onInit)
        {
            Lean.LeanPool.Preload(a.fx.gameObject, 8);
        }
    }

    /// <summary>
    /// Always reports this skill as channeled.
    /// </summary>
    public override bool isChanneled { get { return true; } }

    /// <summary>
    /// Reports only the single channel effect, and only when one is set.
    /// </summary>
    public override void InstantEffects(ref List<RPGEffect> list)
    {
        if (effect)
        {
            list.Add(effect);
        }
    }

    public override bool Cast(Actor caster, Transform target)
    {
        // A failed base cast or a missing caster removes the skill at once.
        var canCast = base.Cast(caster, target);
        if (caster == null || !canCast)
        {
            RemoveFromScene();
            return false;
        }

        //Set the channel root to move
        var parentG = caster.GetComponentInChildren<ChanneledRPGSkillRoot>();
        // No ChanneledRPGSkillRoot under the caster: the caster itself is turned and supplies the
        // body markers.
        if (parentG == null)
        {
            m_channelRoot = m_caster.gameObject;
            m_channelActor = m_caster as RPGActor;
        }
        else
        {
            // The root's own RPGActor may be missing. _SourceTransform and _Forward then fall back
            // to the root transform.
            m_channelRoot = parentG.gameObject;
            m_channelActor = m_channelRoot.GetComponent<RPGActor>();
        }

        // The target or any of its parents may carry the Actor.
        var targetActor = target != null ? target.GetComponentInParent<Actor>() : null;
        switch (followingType)
        {
            case FollowingType.FaceTarget:
                {
                    if (target == null)
                    {
                        RemoveFromScene();
                        return false;
                    }

                    if (targetActor == null)
                    {
                        RemoveFromScene();
                        return false;
                    }

                    var marker = target.transform;

                    var rpgTarget = targetActor as RPGActor;
                    if (rpgTarget != null)
                    {
                        marker = rpgTarget.GetBodyMarker(Actor.BodyMarker.BodyCenter);
                    }

                    // The effect is applied before the range check. If that check fails,
                    // RemoveFromScene takes the effect off again, because m_targetActor is already
                    // set by then.
                    var effect = channelType == ChannelType.DirectEffect;
                    if (effect)
                    {
                        ApplyEffects(targetActor);
                    }

                    m_target = targetActor.transform;

                    m_targetActor = targetActor;

                    // A target beyond castRange.y fails the cast before any FX spawn.
                    if (!_CheckDistance())
                    {
                        RemoveFromScene();
                        return false;
                    }

                    if (channelFX != null)
                    {
                        var tr = _SourceTransform(sourceMarker);
                        m_channelFX.Add(FX.Spawn(channelFX, tr, channelFXAttach, true).GetComponent<FX>());

                        if (channelFXFaceTarget)
                        {
                            foreach (var f in m_channelFX)
                            {
                                // Each FX points from the source marker to the target's root
                                // position.
                                f.transform.forward = m_target.position - tr.position;
                                var t = f.simpleTrail;
                                if (t)
                                {
                                    if (targetActor)
                                    {
                                        // Uses the same body marker type on the target as on the
                                        // caster as the trail end.
                                        var trTarget = targetActor.GetBodyMarker(sourceMarker);
                                        if (channelFXFollowTarget)
                                        {
                                            t.origin = tr; //Source
                                            t.TargetTransform = trTarget;
                                        }
                                        else
                                        {
                                            t.target = trTarget.position;
                                        }
                                    }
                                    // Trails fade in whether or not a target marker was assigned.
                                    t.FadeInTrails();
                                }
                            }
                        }
                    }
                }
                break;
            case FollowingType.Rotate:
            case FollowingType.None:
                {
                    // Self channels apply the effect to the caster once at cast time.
                    if (channelType == ChannelType.SelfEffect)
                    {
                        ApplyEffects(m_caster);
                    }

                    // Extra FX copies are spawned only for projectile channels, one at each extra
                    // projectile's marker.
                    bool addExtraProjectiles = channelType == ChannelType.ProjectileEffect;
                    if (channelFX != null)
                    {
                        var tr = _SourceTransform(sourceMarker);
                        m_channelFX.Add(FX.Spawn(channelFX, tr, channelFXAttach, true).GetComponent<FX>());

                        if (addExtraProjectiles)
                        {
                            foreach (var extraProjectile in extraProjectiles)
                            {
                                var addTr = _SourceTransform(extraProjectile.marker);
                                m_channelFX.Add(FX.Spawn(channelFX, addTr, channelFXAttach, true).GetComponent<FX>());
                            }
                        }

                        if (channelFXFaceTarget)
                        {
                            foreach (var f in m_channelFX)
                            {
                                // Every FX, extras included, takes the main source marker's
                                // forward.
                                f.transform.forward = tr.forward;
                                var t = f.simpleTrail;
                                if (t)
                                {
                                    // Trail ends are set only when m_target is already set.
                                    // Otherwise the trails just fade in.
                                    if (m_target)
                                    {
                                        var trTarget = targetActor ? targetActor.GetBodyMarker(sourceMarker) : m_target;
                                        if (channelFXFollowTarget)
                                        {
                                            t.origin = tr; //Source
                                            t.TargetTransform = trTarget;
                                        }
                                        else
                                        {
                                            t.target = trTarget.position;
                                        }
                                    }
                                    t.FadeInTrails();
                                }
                            }
                        }
                    }
                }
                break;
        }

        switch (channelType)
        {
            case ChannelType.ScriptDriven:
                {
                    // The controller must sit on the same GameObject as this skill, or the cast
                    // fails.
                    m_skillScript = GetComponent<ChanneledRPGSkillController>();
                    if (!m_skillScript)
                    {
                        RemoveFromScene();
                        return false;
                    }

                    m_skillScript.parent = this;
                    var result = true;
                    if (m_skillScript)
                    {
                        result = m_skillScript.OnCast(caster, target);
                    }

                    // The channel continues only when OnCast returns false. A true result removes
                    // the skill and reports failure.
                    if (result)
                    {
                        RemoveFromScene();
                        return false;
                    }
                }
                break;
        }

        // Spawns the onInit FX at the caster's position, not at the source marker.
        FXOnInit(m_caster.transform.position);

        // Seeds the first wait, so the first projectile or explosion comes only after
        // m_currentTime reaches a random value in throwInterval.
        m_currentThrow = randomGenerator.Range(throwInterval.x, throwInterval.y);

        return true;
    }

    public override bool CanCast(Actor caster, GameObject target)
    {
        // Ally filtering runs only when castOnAllies is set and there is a target. The Actor must
        // be on the target object itself.
        if (!base.CanCast(caster, target)) return false;

        if (target && castOnAllies)
        {
            var targetActor = target.GetComponent<Actor>();
            if (targetActor != null)
            {
                var targetAI = targetActor as AIController;
                if (targetAI != null)
                {
                    // For example, a target at lifePercent 1.0 is rejected when the
                    // TargetNotFullHealth bit is set, while one at 0.8 passes.
                    if (UnityUtils.Unmask((int)ChannelCastCondition.TargetNotFullHealth, castConditions) && targetAI.lifePercent >= 1)
                    {
                        return false;
                    }

                    var casterAI = caster as AIController;
                    // An AI caster may not target an AI whose hostility differs from its own.
                    if (casterAI != null && targetAI.isHostile != casterAI.isHostile)
                    {
                        return false;
                    }

                    if (targetAI.aiType == AIController.AIType.Trickster ||
                        targetAI.aiType == AIController.AIType.Bird ||
                        targetAI.aiType == AIController.AIType.Tower)
                    {
                        return false;
                    }
                }

                // Non-AI actors skip the checks above and go straight to the mask check.
                return ConfirmBasedOnMask(caster, targetActor);
            }
        }

        return true;
    }

    void SetRayTiling(Vector3 from, Vector3 to, Material instancedMaterial)
    {
        var dist = Vector3.Distance(from, to);
        // Scales the texture along the line by its length, so the tiling density stays the same as
        // the ray stretches. For example, a distance of 9.42 with 3.14 gives a scale of 3.
        instancedMaterial.SetTextureScale("_MainTex", new Vector2(dist / channelFXTilingMultiplierByDistance, 1f));
    }

    public override GameObject OverrideTarget(Actor caster, GameObject target)
    {
        if (castOnAllies)
        {
            // A named ally found through Game.Instance.GetActor wins over the search below.
            if (specificAlly.Length > 0)
            {
                var friednlySpecifiedActor = Game.Instance.GetActor(specificAlly);
                if (friednlySpecifiedActor)
                {
                    return friednlySpecifiedActor.gameObject;
                }
            }

            // Returns null when the search finds no ally, and otherwise the ally's GameObject.
            var friednlyActor = CastBasedOnMask(caster, castRange.y, false, null, 1);
            return friednlyActor ? friednlyActor.gameObject : null;
        }

        return target;
    }

    /// <summary>
    ///Remove the skill from the scene
    /// </summary>
    public void _RemoveFromScene()
    {
        // Public entry point so that other code can end the channel through the protected
        // override.
        RemoveFromScene();
    }

    void _DoThrowProjectile(GameObject projectile, Actor.BodyMarker marker)
    {
        var tr = _SourceTransform(marker);
        var position = tr.position;
        var direction = Vector3.zero;
        switch (sourceMarkerAxis)
        {
            // Values outside the enum launch along the marker's forward, as Z does.
            default:
            case ChannelAxis.Z:
                direction = tr.forward;
                break;
            case ChannelAxis.X:
                direction = tr.right;
                break;
            case ChannelAxis.Y:
                direction = tr.up;
                break;
            case ChannelAxis.MinusZ:
                direction = -tr.forward;
                break;
            case ChannelAxis.MinusX:
                direction = -tr.right;
                break;
            case ChannelAxis.MinusY:
                direction = -tr.up;
                break;
        }

        if (useFixedHeight)
        {
            var pivot = _SourceTransform(Actor.BodyMarker.Pivot);
            // Height comes from the Pivot marker plus fixedHeight. ProjectOnPlane then removes the
            // vertical part of the direction.
            position.y = pivot.position.y + fixedHeight;
            direction = Vector3.ProjectOnPlane(direction, Vector3.up);
        }

        // Spawns from the LeanPool, pushed rootOffset units along the launch direction. The
        // rotation is then set from the direction.
        var go = Lean.LeanPool.Spawn(projectile, position + direction * rootOffset, Quaternion.identity);
        go.transform.forward = direction;
        go.name = string.Format("Channeled Projectile ({0})", name);
        var proj = go.GetComponent<Projectile>();
        // Tracked so that OnFinished can tell when the last projectile in flight is done.
        m_projectiles.Add(proj);
        // In modes other than FaceTarget, m_target may not be set by this class.
        proj.target = m_target;
        proj.launchDirection = direction;
        proj.targetMask = AttackMask(m_caster);
        // RemoveFromScene unhooks both callbacks, so projectiles still flying after the channel
        // ends stop reporting to this skill.
        proj.hitDelegate += OnHit;
        proj.finishedDelegate += OnFinished;
        proj.Launch(m_caster);
        // Counted per projectile, so a volley with extras advances toward throwCount by several.
        m_projectilesThrown++;
    }

    Transform _SourceTransform(Actor.BodyMarker marker)
    {
        // Body markers come from the channel actor when there is one, and otherwise every marker
        // resolves to the root transform.
        if (m_channelActor)
        {
            return m_channelActor.GetBodyMarker(marker);
        }

        return m_channelRoot.transform;
    }

    void _Forward(Vector3 forwardTarget)
    {
        if (m_channelActor)
        {
            // The actor turns only when it can turn and ShouldTurnFor approves its current spell.
            // PawnController turns through Face2D, and other actors set forward directly.
            if (m_channelActor.canTurn && m_channelActor.ShouldTurnFor(m_channelActor.currentCastSpell))
            {
                var controller = m_channelActor as PawnController;
                if (controller != null)
                {
                    controller.Face2D(forwardTarget);
                }
                else
                {
                    m_channelActor.transform.forward = forwardTarget;
                }
            }
        }
        else
        {
            m_channelRoot.transform.forward = forwardTarget;
        }

        // This skill's own forward is always updated. The Rotate branch reads it again on the next
        // frame.
        transform.forward = forwardTarget;
    }

    void FXOnInit(Vector3 pos)
    {
        foreach (var a in onInit)
        {
            // Each onInit FX is spawned at pos with no rotation and is not tracked for fade-out.
            FX.Spawn(a.fx, pos, Quaternion.identity);
        }
    }

    void ApplyEffects(Actor actor)
    {
        if (effect)
        {
            // The caster's GameObject is passed as the effect source, so m_caster must still
            // exist.
            actor.AddRPGEffect(effect, m_caster.gameObject);
        }
    }

    void RemoveEffects(Actor actor)
    {
        if (effect)
        {
            // Mirrors ApplyEffects with the same caster source, so it targets the effect that
            // ApplyEffects added.
            actor.RemoveRPGEffect(effect, m_caster.gameObject);
        }
    }

    protected override void RemoveFromScene()
    {
        foreach (var fx in m_channelFX)
        {
            // FX fade over 3 seconds instead of vanishing, and the list is cleared so that a
            // second call does nothing to them.
            fx.FadeOut(FX.ComponentMask.All, 3f);
        }
        m_channelFX.Clear();

        if (m_caster)
        {
            var rpgActor = m_caster.GetComponent<RPGActor>();
            if (rpgActor)
            {
                // Clears the caster's casting flag so that the caster is free to act again.
                rpgActor.isCasting = false;
            }
        }

        if (m_targetActor)
        {
            // Only FaceTarget casts set m_targetActor, so other following types remove nothing
            // here.
            RemoveEffects(m_targetActor);
        }

        foreach (var p in m_projectiles)
        {
            // Detaches this skill from projectiles that are still flying before the tracking set
            // is cleared.
            p.hitDelegate -= OnHit;
            p.finishedDelegate -= OnFinished;
        }
        m_projectiles.Clear();

        if (m_skillScript)
        {
            // Reached only when Update or CastEnd have not already ended and cleared the script.
            m_skillScript.OnCastEnd();
            m_skillScript = null;
        }

        // Base removal runs last, after this class has released its own state.
        base.RemoveFromScene();
    }

    bool _CheckDistance()
    {
        // Compares squared lengths to avoid a square root. For example, castRange.y 10 gives 100,
        // so a target 11 units away (121) fails. The distance is measured from the caster, not
        // from the channel root.
        var distance = (m_target.transform.position - m_caster.transform.position).sqrMagnitude;
        var castDistance = castRange.y * castRange.y;
        if (distance > castDistance)
        {
            return false;
        }

        return true;
    }

    protected override void OnHit(Projectile proj, GameObject go)
    {
        // The base hit handling runs first. The effect then goes to the Actor on the hit object or
        // its parent, with the projectile's position and the projectile itself.
        base.OnHit(proj, go);
        if (effect)
        {
            var target = go.GetComponent<Actor>();
            if (!target)
            {
                target = go.GetComponentInParent<Actor>();
            }
            if (target != null)
            {
                target.AddRPGEffect(effect, m_caster.gameObject, proj.transform.position, proj);
            }
        }
    }

    void OnFinished(Projectile proj)
    {
        m_projectiles.Remove(proj);

        // Once every tracked projectile has finished and the limit has been reached, the channel
        // ends. With a throwCount of zero or less, there is no limit, so this never ends it.
        if (m_projectiles.Count == 0 && m_projectilesThrown >= throwCount && throwCount > 0)
        {
            RemoveFromScene();
        }
    }

    public override void CastEnd(bool forceRemove = false)
    {
        // Only ScriptDriven channels react here. The controller is cleared before OnCastEnd so
        // that it is ended once.
        switch (channelType)
        {
            case ChannelType.ScriptDriven:
                {
                    if (m_skillScript)
                    {
                        var scr = m_skillScript;
                        m_skillScript = null;
                        scr.OnCastEnd();
                    }
                }
                break;
        }
    }
}
