/*
 * Copies this effect's forced lifesteal chance (0 to 100) and percentage (0 to 300) onto the
 * damage config that the base RPGEffect builds for each attribute.
 */
using UnityEngine;
using System;

public sealed class ForcedLifestealRPGEffect : RPGEffect {
    [Tooltip("Chance to do lifesteal from spell damage")]
    [Range(0, 100)]
    public int forcedLifestealChance;
    [Tooltip("Percentage of the spell damage as lifesteal")]
    [Range(0, 300)]
    public int forcedLifestealPercentage;

    /// <summary>
    /// The base config's other values are kept; only the two lifesteal fields are overwritten
    /// before it is returned.
    /// </summary>
    protected override DamageConfig GetDamageConfigForAttribute(RPGEffectAttribute attrib) {
        DamageConfig damageConfig = base.GetDamageConfigForAttribute(attrib);

        damageConfig.forcedLifestealChance = forcedLifestealChance;
        damageConfig.forcedLifestealPercentage = forcedLifestealPercentage;

        return damageConfig;
    }
}
