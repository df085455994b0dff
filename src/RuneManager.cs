/*
 * Serves rune data from a scene list of containers, each pairing a rune type with a prefab that
 * carries a Gem component. An instance registers itself as Instance in Awake and clears it in
 * OnDestroy. Lookups scan the list linearly and read effects, names, prices, tiers and icons from
 * the matching prefab's Gem; random pickers filter the list by tier or drop category. Effect
 * queries sort RPG effects into four item classes: weapon, armor (shields count as armor), cloth
 * and jewel.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class RuneManager : MonoBehaviour
{
    public static RuneManager Instance = null; // Static / Singleton

    public List<RuneContainer> runes = new List<RuneContainer>(); // The list of rune's prefab

    /// <summary>
    /// Text ids for rune category labels, indexed by the category's integer value minus one in
    /// GetRuneCategoryText.
    /// </summary>
    private int[] m_categoryText = { 200830, 200831, 200832, 200833, 200834, 200835, 200836, 200837, 200838, 200839, 200840, 200841, 200842, 200843 };


    void Awake()
    {
        // Each Awake overwrites Instance, so with several managers the last one awoken is the one
        // reached statically.
        Instance = this;
    }

    void OnDestroy()
    {
        // Clears Instance whichever manager currently holds it.
        Instance = null;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Returns a four-slot array ordered weapon, armor, cloth, jewel, each slot holding the first
    /// non-null effect of that list on the rune's Gem, or null if the list has none. The loop does
    /// not stop at the first matching container, so a later container of the same type overwrites
    /// any slot it can fill.
    /// </summary>
    public RPGEffect[] GetRPGEffects(Gem.GemType runeType)
    {
        RPGEffect[] effects = new RPGEffect[4];
        foreach (RuneContainer rc in runes)
        {
            // Look for the rune to know its range
            if (rc.runeType == runeType)
            {
                // Look for the first valid weapon
                foreach (ItemEffect rpgEffect in rc.rune.GetComponent<Gem>().rpgEffectsWeapon)
                {
                    if (rpgEffect.effect != null)
                    {
                        effects[0] = rpgEffect.effect;
                        break;
                    }
                }

                // Look for the first valid armor
                foreach (ItemEffect rpgEffect in rc.rune.GetComponent<Gem>().rpgEffectsArmor)
                {
                    if (rpgEffect.effect != null)
                    {
                        effects[1] = rpgEffect.effect;
                        break;
                    }
                }

                // Look for the first valid cloth
                foreach (ItemEffect rpgEffect in rc.rune.GetComponent<Gem>().rpgEffectsCloth)
                {
                    if (rpgEffect.effect != null)
                    {
                        effects[2] = rpgEffect.effect;
                        break;
                    }
                }

                // Look for the first valid jewel
                foreach (ItemEffect rpgEffect in rc.rune.GetComponent<Gem>().rpgEffectsJewel)
                {
                    if (rpgEffect.effect != null)
                    {
                        effects[3] = rpgEffect.effect;
                        break;
                    }
                }
            }
        }
        return effects;
    }

    /// <summary>
    /// Moves the effect for the item's class into slot 0 by swapping it with the weapon slot.
    /// Example: for a cloth item, slots [W, A, C, J] become [C, A, W, J]; weapons and items of no
    /// listed class keep the original order. Armor or shield is tested before cloth, and cloth
    /// before jewel.
    /// </summary>
    public RPGEffect[] GetRPGEffectsFirstByItem(Gem.GemType runeType, Item item)
    {
        RPGEffect[] effects = GetRPGEffects(runeType);
        RPGEffect firstClassEffect = effects[0];
        int effectIndex = 0;

        if (item.isArmor || item.isShield)
        {
            effectIndex = 1;
        }
        else if (item.isCloth)
        {
            effectIndex = 2;
        }
        else if (item.isJewel)
        {
            effectIndex = 3;
        }

        if (effectIndex != 0)
        {
            // Slot 0 was saved in firstClassEffect before being overwritten, so the weapon effect
            // lands in the item's former slot.
            effects[0] = effects[effectIndex];
            effects[effectIndex] = firstClassEffect;
        }

        return effects;
    }

    /// <summary>
    /// Picks the list matching the item's class and returns its last non-null Passive effect, or
    /// null. Only the first container of the given type is examined, because the loop breaks after
    /// it; items outside the four classes yield null.
    /// </summary>
    public RPGEffect GetPassiveRPGEffectItem(Gem.GemType runeType, Item item)
    {
        RPGEffect effect = null;
        foreach (RuneContainer rc in runes)
        {
            if (rc.runeType == runeType)
            {
                if (item.isWeapon)
                {
                    // Look for the last valid weapon
                    foreach (ItemEffect rpgEffect in rc.rune.GetComponent<Gem>().rpgEffectsWeapon)
                    {
                        if (rpgEffect.effect == null)
                            continue;

                        // Assigning on each match, without breaking, leaves the last Passive entry
                        // as the result.
                        if (rpgEffect.type == ItemEffect.ItemEffectType.Passive)
                        {
                            effect = rpgEffect.effect;
                        }
                    }
                }
                else if (item.isArmor || item.isShield || item.isShield)
                {
                    // Look for the last valid armor
                    foreach (ItemEffect rpgEffect in rc.rune.GetComponent<Gem>().rpgEffectsArmor)
                    {
                        if (rpgEffect.effect == null)
                            continue;

                        if (rpgEffect.type == ItemEffect.ItemEffectType.Passive)
                        {
                            effect = rpgEffect.effect;
                        }
                    }
                }
                else if (item.isCloth)
                {
                    // Look for the last valid cloth
                    foreach (ItemEffect rpgEffect in rc.rune.GetComponent<Gem>().rpgEffectsCloth)
                    {
                        if (rpgEffect.effect == null)
                            continue;

                        if (rpgEffect.type == ItemEffect.ItemEffectType.Passive)
                        {
                            effect = rpgEffect.effect;
                        }
                    }
                }
                else if (item.isJewel)
                {
                    // Look for the last valid jewel
                    foreach (ItemEffect rpgEffect in rc.rune.GetComponent<Gem>().rpgEffectsJewel)
                    {
                        if (rpgEffect.effect == null)
                            continue;

                        if (rpgEffect.type == ItemEffect.ItemEffectType.Passive)
                        {
                            effect = rpgEffect.effect;
                        }
                    }
                }

                // End the loop
                break;
            }
        }
        return effect;
    }

    /// <summary>
    /// Mirror of GetPassiveRPGEffectItem that keeps the last non-null effect whose type is anything
    /// other than Passive.
    /// </summary>
    public RPGEffect GetToTargetRPGEffectItem(Gem.GemType runeType, Item item)
    {
        RPGEffect effect = null;
        foreach (RuneContainer rc in runes)
        {
            if (rc.runeType == runeType)
            {
                if (item.isWeapon)
                {
                    // Look for the last valid weapon
                    foreach (ItemEffect rpgEffect in rc.rune.GetComponent<Gem>().rpgEffectsWeapon)
                    {
                        if (rpgEffect.effect == null)
                            continue;

                        if (rpgEffect.type != ItemEffect.ItemEffectType.Passive)
                        {
                            effect = rpgEffect.effect;
                        }
                    }
                }
                else if (item.isArmor || item.isShield || item.isShield)
                {
                    // Look for the last valid armor
                    foreach (ItemEffect rpgEffect in rc.rune.GetComponent<Gem>().rpgEffectsArmor)
                    {
                        if (rpgEffect.effect == null)
                            continue;

                        if (rpgEffect.type != ItemEffect.ItemEffectType.Passive)
                        {
                            effect = rpgEffect.effect;
                        }
                    }
                }
                else if (item.isCloth)
                {
                    // Look for the last valid cloth
                    foreach (ItemEffect rpgEffect in rc.rune.GetComponent<Gem>().rpgEffectsCloth)
                    {
                        if (rpgEffect.effect == null)
                            continue;

                        if (rpgEffect.type != ItemEffect.ItemEffectType.Passive)
                        {
                            effect = rpgEffect.effect;
                        }
                    }
                }
                else if (item.isJewel)
                {
                    // Look for the last valid jewel
                    foreach (ItemEffect rpgEffect in rc.rune.GetComponent<Gem>().rpgEffectsJewel)
                    {
                        if (rpgEffect.effect == null)
                            continue;

                        if (rpgEffect.type != ItemEffect.ItemEffectType.Passive)
                        {
                            effect = rpgEffect.effect;
                        }
                    }
                }

                // End the loop
                break;
            }
        }
        return effect;
    }

    public string GetRuneCategoryText(Gem.GemType runeType)
    {
        // Throws if the category value minus one falls outside the id array; for a missing rune
        // type, GetRuneCategory falls back to CATEGORY_A.
        return GFLanguageManager.GetTextValue(m_categoryText[(int)GetRuneCategory(runeType) - 1]);
    }

    /// <summary>
    /// Name and info return the first matching container's Gem text, or a fixed placeholder string
    /// when no container has the type.
    /// </summary>
    public string GetRuneName(Gem.GemType runeType)
    {
        foreach (RuneContainer rc in runes)
        {
            if (rc.runeType == runeType)
            {
                return rc.rune.GetComponent<Gem>().itemName.text;
            }
        }
        return "<invalid_rune_name>";
    }

    public string GetRuneInfo(Gem.GemType runeType)
    {
        foreach (RuneContainer rc in runes)
        {
            if (rc.runeType == runeType)
            {
                return rc.rune.GetComponent<Gem>().itemDescription.text;
            }
        }
        return "<invalid_rune_info>";
    }

    public int GetRunePrice(Gem.GemType runeType)
    {
        foreach (RuneContainer rc in runes)
        {
            if (rc.runeType == runeType)
            {
                // Scales the Gem's gold price by the player's rune socket price factor and rounds
                // up; e.g. priceGold 10 with factor 1.25 gives 12.5, charged as 13. Unknown types
                // cost 0.
                return Mathf.CeilToInt((float)rc.rune.GetComponent<Gem>().priceGold * Game.player.runeSocketPrice);
            }
        }
        return 0;
    }

    public Sprite GetRuneSprite(Gem.GemType runeType)
    {
        Sprite result = null;
        foreach (RuneContainer rc in runes)
        {
            if (rc.runeType == runeType)
            {
                result = rc.rune.GetComponent<Gem>().icon;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Collects every rune whose Gem has the requested tier and picks one with the caller's
    /// generator, so seeded runs repeat; returns null when no rune qualifies. Prefabs without a Gem
    /// fail the Unity object truth test and are skipped.
    /// </summary>
    public Gem GetRandomRune(Gem.GemTier tier, ref RandomGenerator randomGenerator)
    {
        List<Gem> gems = new List<Gem>();

        // Extract available runes for the tier
        foreach (RuneContainer rc in runes)
        {
            Gem gem = rc.rune.GetComponent<Gem>();
            if (gem && gem.runeTier == tier)
            {
                gems.Add(gem);
            }
        }

        // Null if no candidate
        if (gems.Count == 0)
            return null;

        // Return a random gem in the list.
        return gems[randomGenerator.Range(0, gems.Count)];
    }

    /// <summary>
    /// Same filter as the seeded overload but draws from UnityEngine.Random, whose integer Range
    /// excludes the maximum, so every index from 0 to Count - 1 can be drawn.
    /// </summary>
    public Gem GetRandomRune(Gem.GemTier tier)
    {
        List<Gem> gems = new List<Gem>();

        // Extract available runes for the tier
        foreach (RuneContainer rc in runes)
        {
            Gem gem = rc.rune.GetComponent<Gem>();
            if (gem && gem.runeTier == tier)
            {
                gems.Add(gem);
            }
        }

        // Null if no candidate
        if (gems.Count == 0)
            return null;

        // Return a random gem in the list.
        return gems[UnityEngine.Random.Range(0, gems.Count)];
    }

    /// <summary>
    /// Filters by drop category instead of tier, with the same null result for an empty candidate
    /// list.
    /// </summary>
    public Gem GetRandomRune(IItem.DropCategory dropCategory)
    {
        List<Gem> gems = new List<Gem>();

        // Extract available runes for the drop category
        foreach (RuneContainer rc in runes)
        {
            Gem gem = rc.rune.GetComponent<Gem>();
            if (gem && gem.dropCategory == dropCategory)
            {
                gems.Add(gem);
            }
        }

        // Null if no candidate
        if (gems.Count == 0)
            return null;

        // Return a random gem in the list.
        return gems[UnityEngine.Random.Range(0, gems.Count)];
    }

    /// <summary>
    /// Tier and category lookups go through GetRune and return Tier1 or CATEGORY_A when the type
    /// has no rune, so callers cannot tell a missing rune from one that truly has the default.
    /// </summary>
    public Gem.GemTier GetRuneTier(Gem.GemType runeType)
    {
        Gem gem = GetRune(runeType);
        if (gem)
        {
            return gem.runeTier;
        }
        return Gem.GemTier.Tier1;
    }

    public Gem.GemCategory GetRuneCategory(Gem.GemType runeType)
    {
        Gem gem = GetRune(runeType);
        if (gem)
        {
            return gem.runeCategory;
        }
        return Gem.GemCategory.CATEGORY_A;
    }

    /// <summary>
    /// Returns the Gem of the first container whose type matches and whose prefab has a Gem;
    /// containers without one are passed over rather than ending the search.
    /// </summary>
    public Gem GetRune(Gem.GemType runeType)
    {
        Gem result = null;

        // Look for the rune of this type
        foreach (RuneContainer rc in runes)
        {
            Gem gem = rc.rune.GetComponent<Gem>();
            if (gem && rc.runeType == runeType)
            {
                result = gem;
                break;
            }
        }
        return result;
    }
}
