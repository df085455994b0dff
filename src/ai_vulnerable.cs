/*
 * Opens a window in which the pawn can take damage. Entry records whether damage immunity came
 * with its spawn, strips that immunity and sets the vulnerable flag. Exit re-adds the immunity
 * only in that case. Heal-style vulnerability ends early once the pawn no longer has any Heal
 * attribute.
 */
using UnityEngine;

/// <summary>
/// Vulnerable state for the actor to be susceptible by taking dmg
/// </summary>
public sealed class ai_vulnerable : ai_base
{
    private bool wasImmune_damage;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);

        wasImmune_damage = m_pawn.SpawnImmuneAgainst(Actor.ImmunityType.Damage);

        m_pawn.RemoveImmunity(Actor.ImmunityType.Damage);
        m_pawn.vulnerable = true;
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);

        if (!m_pawn)
            return;

        if (m_pawn.vulnerableStyle == AIController.VulnerableStyle.Heal &&
           !m_pawn.HasRPGAttributeOfType(RPGEffectAttribute.RPGAttributeType.Heal))
        {
            m_pawn.SetVulnerable(false);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateExit(animator, stateInfo, layerIndex);

        if (!m_pawn)
            return;

        if (wasImmune_damage)
            m_pawn.AddImmunity(Actor.ImmunityType.Damage);

        m_pawn.vulnerable = false;
    }
}
