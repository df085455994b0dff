/*
 * Reads the damage and element kinds from an item's passive effects, and turns damage, element and
 * creature kinds into localized text. The two getters scan effects in list order, then each
 * effect's attributes in order, and stop at the first AddDamage attribute, falling back to
 * Physical or None. The text methods map each kind to a numeric text id in static tables and pass
 * it to GFLanguageManager.GetTextValue.
 */
using System.Collections.Generic;

public static class RPGUtils
{
    private static Dictionary<RPGActor.DamageType, int> damageTypeText = new Dictionary<RPGActor.DamageType, int>()
    {
        {RPGActor.DamageType.Physical, 2192 },
        {RPGActor.DamageType.Magic, 2193 },
        {RPGActor.DamageType.Pure, 2194}
    };

    private static Dictionary<RPGActor.ElementType, int> elementTypeText = new Dictionary<RPGActor.ElementType, int>()
    {
        { RPGActor.ElementType.None, 2191 },
        { RPGActor.ElementType.Fire, 201901 },
        { RPGActor.ElementType.Ice, 201902 },
        { RPGActor.ElementType.Lightning, 201903 },
        { RPGActor.ElementType.Earth, 2196 },
        { RPGActor.ElementType.Poison, 201904 },
        { RPGActor.ElementType.Pierce, 201906 },
        { RPGActor.ElementType.Blunt, 201908 },
        { RPGActor.ElementType.Slash, 201907 },
        { RPGActor.ElementType.Dark, 201905 }
    };

    private static Dictionary<RPGActor.CreatureType, int> creatureTypeText = new Dictionary<RPGActor.CreatureType, int>()
    {
        { RPGActor.CreatureType.Beast, 90059 },
        { RPGActor.CreatureType.Elemental, 90060 },
        { RPGActor.CreatureType.Demon, 90056 },
        { RPGActor.CreatureType.Spirit, 90058 },
        { RPGActor.CreatureType.Vermin, 90054 },
        { RPGActor.CreatureType.Humanoid, 90052 },
        { RPGActor.CreatureType.Undead, 90057 }
    };

    /// <summary>
    /// Only the first AddDamage attribute counts: with a Magic one followed by a Pure one, the
    /// result is Magic. An item with no passive effects, or with no AddDamage attribute, gets
    /// Physical.
    /// </summary>
    public static RPGActor.DamageType GetDamageType(Item item)
    {
        var damege = RPGActor.DamageType.Physical;
        for (int i = 0; i < item.effectsPassive.Count; i++) 
        {
            RPGEffect rpgEffect = item.effectsPassive[i];

            for (int j = 0; j < rpgEffect.attributes.Count; j++) 
            {
                var att = rpgEffect.attributes[j];

                if (att.type == RPGEffectAttribute.RPGAttributeType.AddDamage) 
                {
                    return att.damageType;
                }
            }
        }

        return damege;
    }

    /// <summary>
    /// Uses the same first-match scan as GetDamageType, so both results come from the same
    /// attribute; the result is None when nothing matches.
    /// </summary>
    public static RPGActor.ElementType GetElementType(Item item)
    {
        var element = RPGActor.ElementType.None;
        for (int i = 0; i < item.effectsPassive.Count; i++)
        {
            RPGEffect rpgEffect = item.effectsPassive[i];

            for (int j = 0; j < rpgEffect.attributes.Count; j++)
            {
                var att = rpgEffect.attributes[j];

                if (att.type == RPGEffectAttribute.RPGAttributeType.AddDamage)
                {
                    return att.elementType;
                }
            }
        }

        return element;
    }

    #region TEXTS
    /// <summary>
    /// Looks up through the dictionary indexer, so a kind without an entry in its table throws
    /// KeyNotFoundException rather than returning empty text. The same holds for the element and
    /// creature text methods.
    /// </summary>
    public static string GetDamageTypeText(RPGActor.DamageType damageType)
    {
        return GFLanguageManager.GetTextValue(damageTypeText[damageType]);
    }

    public static string GetElementTypeText(RPGActor.ElementType elemntType)
    {
        return GFLanguageManager.GetTextValue(elementTypeText[elemntType]);
    }
    public static string GetCreatureTypeText(RPGActor.CreatureType creatureType)
    {
        return GFLanguageManager.GetTextValue(creatureTypeText[creatureType]);
    }
    #endregion
}
