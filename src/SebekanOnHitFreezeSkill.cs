/*
 * When cast on a target, hooks a handler onto that pawn's damage event so that each base-attack
 * hit it takes from a melee pawn puts the freeze effect on the attacker, with the caster as its
 * source. A coroutine started by the same cast unhooks the handler once the root effect's duration
 * has passed. The caster is a field, so a later cast changes whom the handler credits.
 */
using UnityEngine;
using System.Collections;

public class SebekanOnHitFreezeSkill : SkillScript
{
    public RPGEffect effectFreeze;
    public RPGEffect effectRoot;

    PawnController m_target;
    Actor m_caster;
    public override bool OnCast(Actor caster, Transform target)
    {
        m_target = target.GetComponentInParent<PawnController>();
        m_caster = caster;
        if (m_target)
        {
            // Removing before adding keeps a repeat cast on the same target from subscribing the
            // handler twice.
            m_target.onDamageDelegateSource -= OnDamage;
            m_target.onDamageDelegateSource += OnDamage;
            Game.DoCoroutine(RemoveDelegate());
            return true;
        }
        return false;
    }

    IEnumerator RemoveDelegate()
    {
        // The handler is removed from this cast's target when the root expires; an earlier timer on
        // the same target can unhook it early.
        PawnController target = m_target;
        yield return new WaitForSeconds(effectRoot.duration);
        if (target)
        { 
            target.onDamageDelegateSource -= OnDamage;
        }
    }

    void OnDamage(Actor source, float damage, GameObject damager, DamageConfig cfg)
    {
        PawnController attacker = damager.GetComponent<PawnController>();
        if (attacker && !attacker.ranged && cfg.baseAttack)
        {
            attacker.AddRPGEffect(effectFreeze, m_caster.gameObject);
        }
    }


}
