/*
 * Runs a skill that only launches other skills. Cast runs the base cast with the multicast's own
 * transform as target, and each SubCast(index) creates the chosen skill at the caster's
 * WeaponOffset marker and runs its StartCasting, Cast and CastEnd sequence on the caster's current
 * cast target. CastEnd removes the multicast itself.
 */
using UnityEngine;
using System.Collections.Generic;
using Lean;

[AddComponentMenu("LorvoZa/RPG/Skills/Multicast RPG Skill")]
public sealed class MulticastRPGSkill : ActiveRPGSkill
{
    [Header("Multicast")]
    public CastData[]    data;

    [System.Serializable]
    public class CastData
    {
        public ActiveRPGSkill      skill;
    }

    /// <summary>
    /// Casts CastData from index
    /// </summary>
    public void SubCast(int index)
    {
        if(index >= data.Length)
            return;

        var it = data[index];
        if(it.skill)
        {
            // Nested multicasts are skipped, so SubCast goes only one level deep.
            if(it.skill is MulticastRPGSkill)
                return;

            GameObject instance = Object.Instantiate(it.skill.gameObject, m_caster.GetBodyMarker(Actor.BodyMarker.WeaponOffset).position, transform.rotation);
            if(instance)
            {
                PawnController pawnController =  m_caster as PawnController;
                // The caster is read as a PawnController, and its current cast target supplies the
                // target for the spawned skill.
                Actor target = pawnController._GetCastTarget();

                Transform targetTransform = null;

                ActiveRPGSkill     skill = instance.GetComponent<ActiveRPGSkill>();
                skill.visualSetting = it.skill.visualSetting;
                skill.originalName = it.skill.name;
                skill.randomGenerator.seed = randomGenerator.seed; // Ensure that randomness is kept between skills

                if(target)
                {
                    Transform t = pawnController.attackTransform;
                    // Aims at the hit transform that the target gives for the caster's
                    // attackTransform position and facing.
                    targetTransform = target.GetHitTransform(t.position, t.forward, 0.0f);
                }

                // For allies, the spawned skill uses the caster's attack mask.
                if(pawnController.type == Actor.ActorType.Ally)
                    skill.overrideAttack = pawnController.attackMask;

                skill.StartCasting(pawnController);                
                if(skill.Cast(pawnController, targetTransform))
                {
                    // CastEnd runs only when Cast reports success.
                    skill.CastEnd();
                }
            }
        }
    }

    public override bool Cast(Actor caster, Transform target)
    {
        if(!base.Cast(caster, transform))
            return false;

        return true;
    }

    public override void CastEnd(bool forceRemove = false)
    {
        // Ignores forceRemove and always removes the multicast after the base CastEnd.
        base.CastEnd(false);
        RemoveFromScene();
    }

    public override void InstantEffects (ref List<RPGEffect> list)
    {
        // No instant effects
    }

    protected override void RemoveFromScene()
    {
        base.RemoveFromScene();
    }
}
