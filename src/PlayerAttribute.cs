/*
 * Holds a single player statistic or GUI entry type, and tells callers whether that type is one of
 * the placeholder None entries rather than a real value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerAttribute{
    /// <summary>
    /// Every member has an explicit int value, and 3 to 9 are unused between the None entries and
    /// Strength. New members need a fresh unique value, and existing values should stay fixed
    /// wherever the int form is stored.
    /// </summary>
    public enum Type : int
    {
        None = 0,
        NoneGuiSeparator = 1,
        NoneGuiTextKarma = 2,
        Strength = 10,
        Agility = 11,
        Endurance = 12,
        Willpower = 13,
        Class = 14,
        Level = 15,
        Experience = 16,
        AttackRating = 17,
        Mainhand = 18,
        Offhand = 19,
        CriticalChance = 20,
        CriticalDamage = 21,
        AttackSpeed = 22,
        DPS = 23,
        SlayChance = 24,
        StunChance = 25,
        SlowChance = 26,
        SkillDamage = 27,
        DefenceRating = 28,
        Armor = 29,
        SlashResistance = 30,
        PierceResistance = 31,
        BluntResistance = 32,
        FireResistance = 33,
        IceResistance = 34,
        LightningResistance = 35,
        PoisonResistance = 36,
        DarkResistance = 37,
        Evasion = 38,
        BlockChance = 39,
        ReflectChance = 40,
        ReturnDamage = 41,
        CriticalImmunity = 42,
        StunImmunity = 43,
        SilenceImmunity = 44,
        FreezeImmunity = 45,
        Survivability = 46,
        HitPoints = 47,
        HPRegeneration = 48,
        HealingPower = 49,
        Lifesteal = 50,
        CriticalLifesteal = 51,
        ManaPoints = 52,
        ManaRegeneration = 53,
        CastingSpeed = 54,
        MovementSpeed = 55,
        GoldMultiplier = 56,
        Mercy = 57,
        Cruelity = 58,
        Charity = 59,
        Greed = 60,
        Gold = 61,
        InventoryCapacity = 62,
        StashCapacity = 63,
        ApplyButton = 64,
        NextLevel = 65,
        /// <summary>
        /// This is a None entry for IsNone even though it sits among the real attributes; its value
        /// follows NextLevel.
        /// </summary>
        NoneGUiTextActiveEffects = 66,
        Candy = 67

    }
    public PlayerAttribute.Type type;
    
    /// <summary>
    /// The type field is public and can be reassigned after construction; IsNone reads it on each
    /// call.
    /// </summary>
    public PlayerAttribute(PlayerAttribute.Type type)
    {
        this.type=type;
    }
    /// <summary>
    /// True for exactly four members: None, NoneGuiSeparator, NoneGuiTextKarma and
    /// NoneGUiTextActiveEffects. Every other member, including ApplyButton and NextLevel, gives
    /// false.
    /// </summary>
    public bool IsNone()
    {
        switch(type)
        {
            case PlayerAttribute.Type.None:
            case PlayerAttribute.Type.NoneGuiSeparator:
            case PlayerAttribute.Type.NoneGuiTextKarma:
            case PlayerAttribute.Type.NoneGUiTextActiveEffects:
                return true;
            default:
                return false;
        };
    }
}
