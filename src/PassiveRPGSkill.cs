/*
 * Holds the data for a passive skill: the event and target that trigger it, an optional aura,
 * effects on self, an attack-animation mask and a percent trigger chance. IsInRange always returns
 * true, so range never blocks it.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("LorvoZa/RPG/Skills/Passive Skill")]
public class PassiveRPGSkill : RPGSkill
{
    public enum CastTarget
    {
        Self = 0,
        Target = 1,
        NearestEnemy = 2,
    }

    [Header("Passive triggers (uses onCastSkill)")]
    public SkillEvent       triggerEvent;
    public CastTarget       triggerTarget;

    [Header("Aura")]
    public bool             isAura = false;
    public AuraRPGSkill     aura;
   
    [Header("Passive")]
    public List<RPGEffect> self = new List<RPGEffect>();
    [BitMaskAttribute(typeof(AttackAnimation))]
    public int dealtDamageAnimation = 7;
    [Range(0, 100)]
    public int triggerChance = 100;

    protected override bool IsInRange (float range)
    {
        return true;
    }
}
