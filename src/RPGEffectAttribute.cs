/*
 * Describes one serializable RPG effect: its type, timing, up to four type-dependent numeric
 * values and the damage settings. It also holds the enums that sort effect types into kinds and
 * categories. ComputeDamage turns value and value2 into a min/max damage range. GetDamageConfig
 * copies the damage fields into a DamageConfig marked as coming from an RPG effect. Filter and
 * IsSetter decide which effect types pass a caller-supplied flag mask. GetHashCode caches its
 * result in a field that RPGAttribute clears.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// RPG effect attribute.
/// </summary>
[Serializable]
public class RPGEffectAttribute
{
	/// <summary>
	/// Type of the RPG attribute.
	/// </summary>	
	public RPGAttributeType type;

	/// <summary>
	/// Period of application of damage and such.
	/// </summary>
	[Tooltip("Period of application of damage and such.")]
	public float period;
	
	/// <summary>
	/// Value of the attribute (type dependent).
	/// </summary>
	public float value;

	/// <summary>
	/// Value of the second kind of attribute (type dependent).
	/// </summary>
	public float value2;

	/// <summary>
	/// Value of the third kind of attribute (type dependent).
	/// </summary>
	public float value3;

    /// <summary>
    /// Value of the fourth kind of attribute (type dependent).
    /// </summary>
    public float value4 = 1;
    /// <summary>
    /// Type of the DMG.
    /// </summary>
    public RPGActor.DamageType damageType;

	/// <summary>
	/// Type of the elemental damage.
	/// </summary>
	public RPGActor.ElementType elementType;

	/// <summary>
	/// Copied unchanged into the DamageConfig built by GetDamageConfig, together with damageType
	/// and elementType.
	/// </summary>
	public RPGActor.DamageAttribute damageAttribute;

	/// <summary>
	/// Mask of the creature types needed for this attack.
	/// </summary>
	public uint creatureTypeMask;

	/// <summary>
	/// Not copied into the DamageConfig built by GetDamageConfig, unlike the damage fields above
	/// it.
	/// </summary>
	public int immunity;

	/// <summary>
	/// Hit animation.
	/// </summary>
	public bool hitAnim;
	
	/// <summary>
	/// Hit effect.
	/// </summary>
	public bool hitEffect;
		
	/// <summary>
	/// Additional effect category.
	/// </summary>
	public AdditionalEffectCategory additionalEffectCategory;
			
	/// <summary>
	/// Additional vector3 values.
	/// </summary>
	public Vector3 vector3;

		
	
	/// <summary>
	/// Rpg attribute description.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public class RPGAttributeDescription : System.Attribute
	{
		#region Fields
		
		/// <summary>
		/// Category of the attack.
		/// </summary>
		public readonly string category;
		
		/// <summary>
		/// Kind of the effect.
		/// </summary>
		public readonly RPGAttributeKind kind;
		
		#endregion

		#region Constructor
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RPGAttributeDescription"/> class.
		/// </summary>
		/// <param name="category">Category of the effect.</param>
		public RPGAttributeDescription(string category)
		{
			// The one-argument form leaves kind at None; every member of RPGAttributeType below
			// uses the two-argument form, so each described type has an explicit kind.
			this.kind = RPGAttributeKind.None;
			this.category = category;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RPGAttributeDescription"/> class.
		/// </summary>
		/// <param name="kind">Kind of the effect.</param>
		/// <param name="category">Category of the effect.</param>
		public RPGAttributeDescription(RPGAttributeKind kind, string category)
		{
			// Kind and category are stored independently, so a member's category string need not
			// match its kind's name; AddManaRegen, for example, has kind HpAndHeal but category
			// "Mana".
			this.kind = kind;
			this.category = category;
		}
		
		#endregion
	}
	
	#region RPG attribute enums	

	/// <summary>
	/// Category of the additional effect.
	/// </summary>
	public enum AdditionalEffectCategory
	{
		/// <summary>
		/// None (0) is what a fresh field holds. Unity stores enum fields by integer value, so the
		/// explicit numbers fix each member's saved value. Renumbering a member would change what
		/// existing data refers to.
		/// </summary>
		None = 0,
		Category_1 = 1,
		Category_2 = 2,
		Category_3 = 3,
		Category_4 = 4,
		Category_5 = 5,
		Category_6 = 6,
		Category_7 = 7,
		Category_8 = 8,
		Category_9 = 9,
		Category_10 = 10,
		Category_11 = 11,
		Category_12 = 12,
		Category_13 = 13,
		Category_14 = 14,
		Category_15 = 15,
		Category_16 = 16,
		Category_17 = 17,
		Category_18 = 18,
		Category_19 = 19,
		Category_20 = 20,
		Category_21 = 21,
		Category_22 = 22,
		Category_23 = 23,
		Category_24 = 24,
		Category_25 = 25,
		Category_26 = 26,
		Category_27 = 27,
		Category_28 = 28,
		Category_29 = 29,
		Category_30 = 30,
	}

	/// <summary>
	/// Filter flags for the effects.
	/// </summary>
	public enum RPGAttributeFilter
	{
		/// <summary>
		/// Each value is a distinct power of two (1, 2, 4, 8, 16, 32), so several flags can be
		/// combined into the single int that Filter takes. IgnoreMainHand and IgnoreOffHand are not
		/// consulted by Filter itself.
		/// </summary>
		StatsModifying = 1,
		InstantLifeEffects = 2,
		WithoutHealthEffects = 4,
		IgnoreMainHand = 8,
		Setters = 16,
		IgnoreOffHand = 32,
	}

	/// <summary>
	/// Kind of the effect.
	/// </summary>
	public enum RPGAttributeKind
	{
		/// <summary>
		/// These kinds are attached to RPGAttributeType members through RPGAttributeDescription,
		/// alongside a separate category string.
		/// </summary>
		None = 0,
		Conditions = 1,
		Attack = 2,
		Defence = 3,
		Stats = 4,
		Others = 5,
		DealDamage = 6,
		HpAndHeal = 7,
	}

	/// <summary>
	/// Type of the effect.
	/// </summary>
	public enum RPGAttributeType
	{
		/// <summary>
		/// None carries no RPGAttributeDescription, so it has neither kind nor category; it is the
		/// value of a newly created type field.
		/// </summary>
		None = 0,
		[RPGAttributeDescription(RPGAttributeKind.Conditions, "Conditions")]
		Stun = 1,
		[RPGAttributeDescription(RPGAttributeKind.Conditions, "Conditions")]
		Freeze = 2,
		[RPGAttributeDescription(RPGAttributeKind.Conditions, "Conditions")]
		Root = 3,
		[RPGAttributeDescription(RPGAttributeKind.Conditions, "Conditions")]
		Silence = 4,
		[RPGAttributeDescription(RPGAttributeKind.Conditions, "Conditions")]
		Slow = 5,
		[RPGAttributeDescription(RPGAttributeKind.Conditions, "Conditions")]
		Slay = 6,
		[RPGAttributeDescription(RPGAttributeKind.Conditions, "Conditions")]
		Fear = 7,
		[RPGAttributeDescription(RPGAttributeKind.Conditions, "Conditions")]
		DestroyObject = 8,
		[RPGAttributeDescription(RPGAttributeKind.Conditions, "Conditions")]
		Immunity = 9,
		[RPGAttributeDescription(RPGAttributeKind.Conditions, "Conditions")]
		Sleep = 10,
		[RPGAttributeDescription(RPGAttributeKind.Conditions, "Conditions")]
		Invisibility = 11,
		[RPGAttributeDescription(RPGAttributeKind.Conditions, "Conditions")]
		ClearPoison = 12,
		[RPGAttributeDescription(RPGAttributeKind.Conditions, "Conditions")]
		DreamKick = 13,
		[RPGAttributeDescription(RPGAttributeKind.Conditions, "Conditions")]
		Hex = 14,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		AddDamage = 15,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		MultiplyDamage = 16,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		AddElementalDamage = 17,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		MultiplyElementalDamage = 18,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		MultiplySkillDamage = 19,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		SetCriticalChance = 20,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		AddCriticalChance = 21,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		MultiplyCriticalChance = 22,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		SetCriticalMultiplier = 23,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		AddCriticalMultiplier = 24,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		MultiplyCriticalMultiplier = 25,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		Knockback = 26,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		PhysicalKnockback = 27,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		HitSlide = 28,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		SetKnockbackChance = 29,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		SetKnockbackValue = 30,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		Falldown = 31,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		AddLifesteal = 32,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		AddCriticalLifesteal = 33,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		AddSlay = 34,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		SetStunChance = 35,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		SetStunDuration = 36,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		AddArmor = 37,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		MultiplyArmor = 38,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		AddEvasion = 39,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		MultiplyEvasion = 40,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		SetBlockStrength = 41,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		AddBlockStrength = 42,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		MultiplyBlock = 43,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		SetBlockArc = 44,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		AddMagicResistance = 45,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		MultiplyMagicResistance = 46,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		AddElementalResistance = 47,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		MultiplyElementalResistance = 48,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		SetCriticalImmunity = 49,
		/// <summary>
		/// SetStunImunity is one of the types IsSetter treats as a setter, so Filter judges it only
		/// by the Setters flag.
		/// </summary>
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		SetStunImunity = 50,
		[RPGAttributeDescription(RPGAttributeKind.Stats, "Stats")]
		AddStrength = 51,
		[RPGAttributeDescription(RPGAttributeKind.Stats, "Stats")]
		AddAgility = 52,
		[RPGAttributeDescription(RPGAttributeKind.Stats, "Stats")]
		AddEndurance = 53,
		[RPGAttributeDescription(RPGAttributeKind.Stats, "Stats")]
		AddIntelligence = 54,
		[RPGAttributeDescription(RPGAttributeKind.Others, "Others")]
		MultiplyAttackSpeed = 55,
		[RPGAttributeDescription(RPGAttributeKind.Others, "Others")]
		MultiplyMovement = 56,
		[RPGAttributeDescription(RPGAttributeKind.Others, "Others")]
		ArmorMovementMultiplier = 57,
		[RPGAttributeDescription(RPGAttributeKind.Others, "Others")]
		MultiplyArmorMovementPenalty = 58,
		[RPGAttributeDescription(RPGAttributeKind.Others, "Others")]
		AddReturnDamage = 59,
		[RPGAttributeDescription(RPGAttributeKind.Others, "Others")]
		ReturnDamageRandom = 60,
		[RPGAttributeDescription(RPGAttributeKind.Others, "Others")]
		MultiplyCooldown = 61,
		[RPGAttributeDescription(RPGAttributeKind.Others, "Others")]
		ResetCooldown = 62,
		[RPGAttributeDescription(RPGAttributeKind.Others, "Others")]
		MultiplyRoll = 63,
		[RPGAttributeDescription(RPGAttributeKind.Others, "Others")]
		ShieldRollMultiplier = 64,
		[RPGAttributeDescription(RPGAttributeKind.Others, "Others")]
		MultiplyShieldRollPenalty = 65,
		[RPGAttributeDescription(RPGAttributeKind.Others, "Others")]
		MultiplyExperience = 66,
		[RPGAttributeDescription(RPGAttributeKind.Others, "Others")]
		AddRange = 67,
		[RPGAttributeDescription(RPGAttributeKind.Others, "Others")]
		MultiplyStaminaRegen = 68,
		[RPGAttributeDescription(RPGAttributeKind.Others, "Others")]
		SoulCostMultiplier = 69,
		[RPGAttributeDescription(RPGAttributeKind.Others, "Others")]
		MultiplyGoldDrop = 70,
		/// <summary>
		/// DealDamage, the four DealDamage_ percentage variants, Heal and HealPercent form the
		/// instant-life group in Filter. That group is decided only by the InstantLifeEffects flag.
		/// </summary>
		[RPGAttributeDescription(RPGAttributeKind.DealDamage, "DealDamage")]
		DealDamage = 71,
		[RPGAttributeDescription(RPGAttributeKind.DealDamage, "DealDamage")]
		DealDamage_PercFullHP = 72,
		[RPGAttributeDescription(RPGAttributeKind.DealDamage, "DealDamage")]
		DealDamage_PercActHP = 73,
		[RPGAttributeDescription(RPGAttributeKind.DealDamage, "DealDamage")]
		DealDamage_PercActorDamage = 74,
		[RPGAttributeDescription(RPGAttributeKind.DealDamage, "DealDamage")]
		DealDamage_PercWeaponDamage = 75,
		/// <summary>
		/// AddMaxHealth and MultiplyMaxHealth are the only types that Filter rejects when
		/// WithoutHealthEffects is present.
		/// </summary>
		[RPGAttributeDescription(RPGAttributeKind.HpAndHeal, "HpAndHeal")]
		AddMaxHealth = 76,
		[RPGAttributeDescription(RPGAttributeKind.HpAndHeal, "HpAndHeal")]
		MultiplyMaxHealth = 77,
		[RPGAttributeDescription(RPGAttributeKind.HpAndHeal, "HpAndHeal")]
		AddHealthRegen = 78,
		[RPGAttributeDescription(RPGAttributeKind.HpAndHeal, "HpAndHeal")]
		AddHealthRegenPercent = 79,
		[RPGAttributeDescription(RPGAttributeKind.HpAndHeal, "HpAndHeal")]
		MultiplyHealing = 80,
		[RPGAttributeDescription(RPGAttributeKind.HpAndHeal, "HpAndHeal")]
		Heal = 81,
		[RPGAttributeDescription(RPGAttributeKind.HpAndHeal, "HpAndHeal")]
		HealPercent = 82,
		/// <summary>
		/// FullHeal is not part of Filter's instant-life group, so it goes through the setter and
		/// stats checks instead.
		/// </summary>
		[RPGAttributeDescription(RPGAttributeKind.HpAndHeal, "HpAndHeal")]
		FullHeal = 83,
		[RPGAttributeDescription(RPGAttributeKind.HpAndHeal, "HpAndHeal")]
		MultiplyHealthRegen = 84,
		[RPGAttributeDescription(RPGAttributeKind.Others, "Others")]
		MovementSpeedBonus = 85,
		[RPGAttributeDescription(RPGAttributeKind.Others, "Others")]
		RecieveDamageMultiplier = 86,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		Reflect = 87,
		/// <summary>
		/// The three mana regen types use kind HpAndHeal but category "Mana", so grouping by kind
		/// and grouping by category give different results for them.
		/// </summary>
		[RPGAttributeDescription(RPGAttributeKind.HpAndHeal, "Mana")]
		AddManaRegen = 88,
		[RPGAttributeDescription(RPGAttributeKind.HpAndHeal, "Mana")]
		AddManaRegenPercent = 89,
		[RPGAttributeDescription(RPGAttributeKind.HpAndHeal, "Mana")]
		MultiplyManaRegen = 90,
		[RPGAttributeDescription(RPGAttributeKind.Conditions, "Conditions")]
		DamageImmunity = 91,
		[RPGAttributeDescription(RPGAttributeKind.Conditions, "Conditions")]
		Hook = 92,
		[RPGAttributeDescription(RPGAttributeKind.HpAndHeal, "HpAndHeal")]
		Ressurect = 93,
		/// <summary>
		/// Blank and DemonStrikeMultiplier have kind Conditions but category "Others".
		/// </summary>
		[RPGAttributeDescription(RPGAttributeKind.Conditions, "Others")]
		Blank = 94,
		[RPGAttributeDescription(RPGAttributeKind.Conditions, "Others")]
		DemonStrikeMultiplier = 95,
		/// <summary>
		/// SetImmunity has kind Conditions and category "Defence", and IsSetter counts it as a
		/// setter.
		/// </summary>
		[RPGAttributeDescription(RPGAttributeKind.Conditions, "Defence")]
		SetImmunity = 96,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		AddReflectChance = 97,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		Debuff = 98,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		AddMissChance = 99,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		MultiplyMissChance = 100,
		[RPGAttributeDescription(RPGAttributeKind.Others, "Others")]
		PercentualLifeSwap = 101,
		[RPGAttributeDescription(RPGAttributeKind.Others, "Others")]
		MultiplyAllResistances = 102,
		[RPGAttributeDescription(RPGAttributeKind.Others, "Others")]
		SetMinimumLifePercent = 103,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		AddHexImmunityPercent = 104,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		AddStunImmunity = 105,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		AddCriticalImmunity = 106,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		AddSilenceImmunityPercent = 107,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		AddFreezeImmunityPercent = 108,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		SetEnemySlow = 109,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		SetEnemySlowDuration = 110,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		SetEnemySlowChance = 111,
		[RPGAttributeDescription(RPGAttributeKind.HpAndHeal, "HpAndHeal")]
		RessurectBase = 112,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		MultiplyDamageAgainstCreature = 113,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		AddManaSteal = 114,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		SetTripleDamageChance = 115,
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		SetManaShield = 116,
		/// <summary>
		/// SetAbsorbDamage is not listed in IsSetter, so despite its Set prefix Filter handles it
		/// like any other stats-modifying type.
		/// </summary>
		[RPGAttributeDescription(RPGAttributeKind.Defence, "Defence")]
		SetAbsorbDamage = 117,
		[RPGAttributeDescription(RPGAttributeKind.HpAndHeal, "Mana")]
		MultiplyManaPerSoul = 118,
		[RPGAttributeDescription(RPGAttributeKind.Others, "Others")]
		InventoryCapBonus = 119,
		[RPGAttributeDescription(RPGAttributeKind.Others, "Others")]
		EnchantPriceMultiplier = 120,
		[RPGAttributeDescription(RPGAttributeKind.Attack, "Attack")]
		DealManaDamage = 121,
		[RPGAttributeDescription(RPGAttributeKind.Conditions, "Conditions")]
		Imprisonment = 122,
		/// <summary>
		/// The highest value is 123. The numbers are stored as integers, so a new type should take
		/// an unused number rather than shifting existing ones.
		/// </summary>
		[RPGAttributeDescription(RPGAttributeKind.Conditions, "Conditions")]
		HexPumpkin = 123,
	}
	
	#endregion
	

		/// <summary>
		/// Resets the damage type, element and cached hash code.
		/// </summary>
		public void RPGAttribute()
		{
				// Only damageType, elementType and the hash cache are touched; type, period and
				// the value fields keep their current contents.
				damageType = RPGActor.DamageType.Physical;
				elementType = RPGActor.ElementType.None;
				// Zeroing the cache makes the next GetHashCode call ask base.GetHashCode again.
				hashCode = 0;
		}
    /// <summary>
    /// Computes the damage as minimum and maximum values.
    /// </summary>
    /// <returns>The damage.</returns>
    /// <param name="min">Minimum.</param>
    /// <param name="max">Max.</param>
    public void ComputeDamage(out float min, out float max)
    {
        // value is read as the minimum and value2 as the maximum.
        float minDmg = this.value;
        float maxDmg = this.value2;
        // A maximum of 0 means a fixed amount: value 5, value2 0 gives min 5 and max 5.
        if (maxDmg == 0)
            maxDmg = minDmg;
        else if (minDmg > maxDmg)
            minDmg = maxDmg;
        // If value exceeds a nonzero value2, the minimum is lowered to the maximum. For example,
        // value 8 and value2 6 give 6 to 6, while value 3 and value2 7 stay 3 to 7.
        min = minDmg;
        max = maxDmg;
    }

		/// <summary>
		/// Creates new DamageConfig from RPGAttribute values.
		/// </summary>
		/// <returns>The damage config.</returns>
		public DamageConfig GetDamageConfig()
		{		
				// canBeBlocked is always false, and source is always RPGEffect. isContinual is
				// true only when period exceeds 0.01, so period 0.5 gives true and 0 gives false.
				// The value fields, creatureTypeMask and immunity are not carried into the config.
				return new DamageConfig () {

						damageType = damageType,
						elementType = elementType,
						damageAttribute = damageAttribute,
						source = DamageSource.RPGEffect,
						hitAnimation = hitAnim,
						hitEffect = hitEffect,
						canBeBlocked = false,
						isContinual = this.period > 0.01f,						
				};
		}
		
		#region Filters
		/// <summary>
		/// Filters the effect - for shield and weapon.
		/// </summary>
		/// <returns><c>true</c>, if effect fits filter, <c>false</c> otherwise.</returns>
		/// <param name="filter">Filter.</param>
		public bool Filter (int filter)
		{
				// The order matters. Instant-life types are settled first by the
				// InstantLifeEffects flag alone. Setters are then settled by the Setters flag
				// alone, without needing StatsModifying. Every other type needs StatsModifying.
				switch (this.type) {
				case RPGAttributeType.DealDamage:
				case RPGAttributeType.DealDamage_PercFullHP:
				case RPGAttributeType.DealDamage_PercActHP:
				case RPGAttributeType.DealDamage_PercActorDamage:
				case RPGAttributeType.DealDamage_PercWeaponDamage:
				case RPGAttributeType.Heal:
				case RPGAttributeType.HealPercent:
						// Heal and the damage types return here, so WithoutHealthEffects and
						// StatsModifying never affect them.
						return UnityUtils.Unmask ((int)RPGAttributeFilter.InstantLifeEffects, filter);
				default:
						// A setter returns here, so the health exclusion below never applies to
						// setter types.
						if (this.IsSetter ()) {
								return UnityUtils.Unmask ((int)RPGAttributeFilter.Setters, filter);
						}

						// Without StatsModifying, every non-instant, non-setter type is rejected.
						if (!UnityUtils.Unmask ((int)RPGAttributeFilter.StatsModifying, filter)) {
								return false;
						}

						// With a filter of StatsModifying plus WithoutHealthEffects (1 + 4 = 5),
						// AddStrength reaches the final return true, while MultiplyMaxHealth is
						// rejected here.
						if (UnityUtils.Unmask ((int)RPGAttributeFilter.WithoutHealthEffects, filter)) {
								switch (this.type) {
								case RPGAttributeType.AddMaxHealth:
								case RPGAttributeType.MultiplyMaxHealth:
										return false;
								}
						}

						return true;
				}
		}
		
		/// <summary>
		/// Determines whether this instance is setter.
		/// </summary>
		/// <returns><c>true</c> if this instance is setter; otherwise, <c>false</c>.</returns>
		public bool IsSetter ()
		{
				// The 17 types listed here are the only ones treated as setters; any other type,
				// including ones whose names begin with Set, returns false.
				switch (this.type) {
				case RPGAttributeType.SetEnemySlow:
				case RPGAttributeType.SetEnemySlowDuration:
				case RPGAttributeType.SetEnemySlowChance:
				case RPGAttributeType.SetTripleDamageChance:
				case RPGAttributeType.SetManaShield:
				case RPGAttributeType.SetCriticalChance:
				case RPGAttributeType.SetCriticalMultiplier:
				case RPGAttributeType.SetKnockbackChance:
				case RPGAttributeType.SetKnockbackValue:
				case RPGAttributeType.SetStunChance:
				case RPGAttributeType.SetStunDuration:
				case RPGAttributeType.SetBlockStrength:
				case RPGAttributeType.SetBlockArc:
				case RPGAttributeType.SetCriticalImmunity:
				case RPGAttributeType.SetStunImunity:
				case RPGAttributeType.SetImmunity:
				case RPGAttributeType.SetMinimumLifePercent:
						return true;
				default:
						return false;
				}
		}
		#endregion


		/// <summary>
		/// Cache for GetHashCode, where 0 means not yet computed. It is public so that it is
		/// serialized, but hidden from the Unity Inspector.
		/// </summary>
		[HideInInspector]
		public int hashCode = 0;
		/// <summary>
		/// Equals is not overridden, so equality stays reference-based; the cached value only
		/// avoids calling the base method again.
		/// </summary>
		public override int GetHashCode ()
		{
				// A base result of 0 cannot be told apart from "not computed", so in that case the
				// base method is called again on every call.
				if (this.hashCode == 0) {
						this.hashCode = base.GetHashCode ();
				}

				// After the first call this returns the stored value until RPGAttribute resets
				// hashCode to 0.
				return this.hashCode;
		}
}
