/*
 * Puts the caster into a ghost stealth for stealthDuration seconds. OnCast adds the damage
 * multiplier effect and shows the ghost visual and stealth FX. It also removes the caster from
 * allies and actors and clears it as any enemy's target. EndSkill reverses each step and destroys
 * the skill object. It runs when the timer expires or when the caster attacks, starts a cast or
 * dies, and m_destroyed lets only the first of these act.
 */
using UnityEngine;

public class shadowhand_ethereal : SkillScript
{
    public RPGEffect damageMultiplierEffect;

    public AttachFx stealthFX;
    public FX onRevealFX;
    
    bool m_activated;
    float m_timer;
    PawnController m_casterPawn;
    public float stealthDuration = 10f;

    bool m_destroyed;

    /// <summary>
    /// The stealth FX spawned by OnCast. It is faded when the skill ends, and also at cast time if
    /// one is still set.
    /// </summary>
    FX _stealthFx;

    public void Update()
    {
        if (m_activated)
        {
            if (m_timer < stealthDuration) m_timer += Time.deltaTime;
            else
            {
                EndSkill();
            }
        }
    }

    
    void EndSkill()
    {
        if (!m_destroyed)
        {
            Game.canSwitchActors = true;

            if (onRevealFX) FX.Spawn(onRevealFX, m_casterPawn.GetBodyMarker(Actor.BodyMarker.BodyCenter), false);


            if (damageMultiplierEffect && m_casterPawn)
            {
                m_casterPawn.RemoveRPGEffect(damageMultiplierEffect, m_casterPawn.gameObject);
            }

            m_casterPawn.ActivateVisualEffect(VisualEffectType.Ghost, false, false);
            Game.Instance._AddAlly(m_casterPawn);
            Game.Instance._AddActor(m_casterPawn);


            m_casterPawn.onAttackDelegate -= OnCasterAttack;
            m_casterPawn.onBeforeCast -= OnBeforeCasterCast;
            m_casterPawn.onDeathDelegate -= OnCasterDeath;


            if (_stealthFx) _stealthFx.FadeOut(FX.ComponentMask.All, 3);

            m_activated = false;
            Object.Destroy(gameObject);

            m_destroyed = true;
        }
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        m_destroyed = false;

        m_casterPawn = caster as PawnController;

        if (damageMultiplierEffect && m_casterPawn)
        {
            m_casterPawn.AddRPGEffect(damageMultiplierEffect, m_casterPawn.gameObject);
        }

        // Each handler is removed before being added, so a repeated cast leaves only one
        // subscription.
        m_casterPawn.onAttackDelegate -= OnCasterAttack;
        m_casterPawn.onAttackDelegate += OnCasterAttack;
        m_casterPawn.onBeforeCast -= OnBeforeCasterCast;
        m_casterPawn.onBeforeCast += OnBeforeCasterCast;
        m_casterPawn.onDeathDelegate -= OnCasterDeath;
        m_casterPawn.onDeathDelegate += OnCasterDeath;


        m_casterPawn.ActivateVisualEffect(VisualEffectType.Ghost, true, true);

        Game.canSwitchActors = false;
        Game.Instance._RemoveAlly(m_casterPawn, false);
        Game.Instance._RemoveActor(m_casterPawn, true);

        // Enemies that are currently targeting the caster drop it as their target.
        for (int i = 0; i < Game.Instance.enemies.Count; i++)
        {
            if (Game.Instance.enemies[i].target == m_casterPawn)
            {
                Game.Instance.enemies[i].SetTarget(null, false);
            }
        }

        m_activated = true;
        m_timer = 0;

        if (_stealthFx) _stealthFx.FadeOut(FX.ComponentMask.All, 3);
        if (stealthFX.fx)
        {
            _stealthFx = FX.Spawn(stealthFX.fx, RPGSkill.GetAttachTransform(caster, stealthFX.attach), stealthFX.stay, false).GetComponent<FX>();
        }

        return false;
    }

    public void OnCasterAttack(DamageConfig damage)
    {
        EndSkill();
    }

    void OnCasterDeath()
    {
        EndSkill();
    }

    /// <summary>
    /// Starting any skill cast breaks the stealth.
    /// </summary>
    void OnBeforeCasterCast(ActiveRPGSkill skill)
    {
        EndSkill();
    }
}
