/*
 * Puts a shield on the caster: it copies the modifier and its effects onto the caster, makes it
 * invincible in the real world, adds ShadowShield to an AI caster's special abilities, and refills
 * the shield to its maximum.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class general_self_shadow_shield_skill : SkillScript
{
  public FX shieldHitFX;
  public FX shieldEndFX;
  public SlotFx shieldFX;
  public float shieldModifier;

  public override bool OnCast(Actor caster, Transform target)
  {
    // With no caster, a modifier of zero or less, or a caster on WorldType.BOTH, nothing happens,
    // yet the return value matches success.
    if (caster == null || shieldModifier <= 0 || caster.switcher == WorldType.BOTH)
      return true;
    
    caster.hasShield = true;
    caster.shieldModifier = shieldModifier;
    caster.shieldFX = shieldFX;
    caster.shieldHitFX = shieldHitFX;
    caster.shieldEndFX = shieldEndFX;
    caster.invincibleInRealworld = true;
    if (caster is AIController)
    {
      // The array is rebuilt through a list so it can grow, and the Contains check stops a recast
      // from adding the ability twice.
      List<AIController.SpecialAbilities> specialAbilities = new List<AIController.SpecialAbilities>((caster as AIController).specialAbilities);
      if(!specialAbilities.Contains(AIController.SpecialAbilities.ShadowShield))
        specialAbilities.Add(AIController.SpecialAbilities.ShadowShield);
      
      (caster as AIController).specialAbilities = specialAbilities.ToArray();
    }
    caster.RestoreShield(caster.maximumShield);

    return true;
  }

  public override void OnCastEnd()
  {
    base.OnCastEnd();
  }
}
