/*
 * Stores up damage taken during a window, then releases it as a dark explosion around the caster.
 * OnCast resets the totals, hooks OnCasterDamage onto every playable actor's damage delegate and
 * attaches the duration FX to the caster. When duration runs out, Update damages eligible AIs
 * within explosionRadius and applies explosionEffects to them. It then unhooks the delegates,
 * spawns the explosion FX, fades the duration FX and destroys the skill object.
 */
using UnityEngine;
using System;

public class kalig_pain_erruption_skill : SkillScript
{
    public float duration;
    private bool m_active;
    private Actor m_caster;
    private float m_totalDamageTaken;
    private float m_timer;
    [HeaderAttribute("Explosion RPG Effects")]
    public RPGEffect[] explosionEffects;
    [Range(0, 400)]
    public float explosionDamageFromTakenDamagePercentual = 100.0f;
    public float maxDamage = 500.0f;
    public float explosionRadius;
    public FX explosionFx;
    public FX durationFX;
    Collider[] m_colliderHits;
    private FX m_durationFX;
    private int _damagersCount;

    void Update()
    {
        if (m_active)
        {
            if (m_timer < duration)
            {
                m_timer += Time.deltaTime;
            }
            else
            {
                m_colliderHits = new Collider[30];
                // The buffer holds 30 colliders, so at most 30 hits are considered. AttackMask
                // decides which layers count.
                int hitCount = Physics.OverlapSphereNonAlloc(m_caster.transform.position, explosionRadius, m_colliderHits, AttackMask(m_caster));
                for (int i = 0; i < hitCount; i++)
                {
                    Collider collider = this.m_colliderHits[i];
                    if (collider.gameObject)
                    {
                        Actor actor = collider.gameObject.GetComponentInParent<Actor>();
                        AIController ai = actor as AIController;
                        // Only living, targettable AIs that are either not summons or are fully
                        // summoned get hit.
                        if (ai && !ai.isDead && ai.targettable && ((ai.summons && ai.summonState == AIController.SummonState.Summoned) || !ai.summons))
                        {
                            DamageConfig config = new DamageConfig();
                            config.elementType = RPGActor.ElementType.Dark;
                            config.damageType = RPGActor.DamageType.Pure;
                            config.canBeBlocked = false;
                            config.noMiss = true;
                            if (m_totalDamageTaken > 0)
                            {
                                // The total is scaled into a local value, so every enemy sees
                                // the same scaled total.
                                float scaledTotal = m_totalDamageTaken * explosionDamageFromTakenDamagePercentual * 0.01f;
                                // The scaled total is split by the number of actor hits counted
                                // (at least 1), then capped at maxDamage. For example, 300 damage
                                // taken over 3 hits at 100 percent gives 100 per enemy, and at 200
                                // percent gives 200. Damage from non-actor sources raises the
                                // total but not the count.
                                float damage = scaledTotal / Mathf.Max(1, _damagersCount);
                                damage = Mathf.Min(maxDamage, damage);
                                ai.DealDamage(damage, m_caster.gameObject, config);
                            }

                            if (explosionEffects != null && explosionEffects.Length > 0)
                            {
                                for (int c = 0; c < explosionEffects.Length; c++)
                                {
                                    if (explosionEffects[c] != null)
                                    {
                                        ai.AddRPGEffect(explosionEffects[c], m_caster.gameObject);
                                    }
                                }
                            }
                        }
                    }
                }

                // This unhooks every playable actor, matching the hooks made in OnCast, so no
                // damage is counted after the explosion.
                for (int c = 0; c < Game.playableActors.Length; c++)
                {
                    if (Game.playableActors[c])
                    {
                        Game.playableActors[c].onDamageDelegate -= OnCasterDamage;
                    }
                }

                FX.Spawn(explosionFx, m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity);
                if (m_durationFX)
                {
                    m_durationFX.FadeOut(FX.ComponentMask.All, 3.0f);
                    m_durationFX = null;
                }

                m_timer = 0;
                m_active = false;
                m_totalDamageTaken = 0;
                GameObject.Destroy(gameObject);
            }
        }
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        m_caster = caster;
        m_timer = 0;
        m_totalDamageTaken = 0;
        _damagersCount = 0;

        for (int i = 0; i < Game.playableActors.Length; i++)
        {
            if (Game.playableActors[i])
            {
                // Removing before adding keeps a single subscription per actor across repeated
                // casts.
                Game.playableActors[i].onDamageDelegate -= OnCasterDamage;
                Game.playableActors[i].onDamageDelegate += OnCasterDamage;
            }
        }

        // A duration FX left over from an earlier cast fades out before the new one spawns.
        if (m_durationFX)
        {
            m_durationFX.FadeOut(FX.ComponentMask.All, 3.0f);
        }

        m_durationFX = FX.Spawn(durationFX, m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity, m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter)).GetComponent<FX>();
        m_active = true;
        return false;
    }

    void OnCasterDamage(float damage, GameObject damager, DamageConfig cfg)
    {
        // Damage taken by any hooked playable actor adds to the total, not only damage taken by
        // the caster.
        m_totalDamageTaken += damage;
        if (damager && damager.GetComponent<Actor>() != null)
        {
            _damagersCount += 1;
        }
    }

    public LayerMask AttackMask(Actor caster)
    {
        if (parent)
        {

            // The parent's override mask wins if its value is nonzero. Otherwise the caster's mask
            // is used, or an empty mask when the caster is null. Without a parent, the caster's
            // mask is returned directly.
            LayerMask returnLayerMask = (parent.overrideAttack.value != 0) ? parent.overrideAttack : (caster != null ? caster.attackMask : (LayerMask)0);
            return returnLayerMask;
        }

        return caster.attackMask;
    }

}
