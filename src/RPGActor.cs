/*
 * Gives an abstract actor type RPG rules on top of Actor: attributes and derived stats, equipment
 * and stash, timed effects, skills, damage resolution and player save data. Equip, Unequip and
 * SwapItems add or remove an item's passive and rune effects through AddRPGEffect, which stores
 * each status in m_effects under the object that applied it. Each UpdateRpgActor call first wipes
 * every bonus and multiplier in ResetRPGStatus and then ticks every stored effect in three passes,
 * so stats are rebuilt from the live effects rather than adjusted in place. OnDamage reads those
 * rebuilt stats to turn an incoming hit into the amount handed to the base Actor. Awake must run
 * before any stat read, since it allocates the per-element and per-creature arrays that
 * ResetRPGStatus and the damage code index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using brireto;
using Lean;
using Random = UnityEngine.Random;

/// <summary>
/// Subclasses supply the per-element resistance values, the targetable query used by NearestEnemy
/// passive triggers and the knockback reaction; stats, items, effects and skills are handled here
/// for all of them.
/// </summary>
public abstract class RPGActor : Actor
{
    [Tooltip("Skill activated when OnExplode event is received.")]
    public RPGSkill explosionSkill;
    
    [Tooltip("Should the skills be synced with this actor's attack interval?")]
    public bool skillsSyncedWithAttacks = false;

	// Serialization classes
	[System.Serializable, FullSerializer.fsObject("v1")]
	public class RPGActorSerializeStorage
	{
		/// <summary>
		/// One array per equipment area, each written by StoreItems at the same length as the live
		/// slot array. Several field names differ from the slots they hold: Serialize writes Amulet
		/// into items_talisman, Body into items_armor, Boots into items_heal, Hands into
		/// items_accessory, RingL into items_ring and RingR into items_ring2, and Deserialize reads
		/// them back into the same slots.
		/// </summary>
		public SerializableItem[] items_inventory;
		public SerializableItem[] items_talisman;
		public SerializableItem[] items_armor;
		public SerializableItem[] items_mainhand;
		public SerializableItem[] items_offhand;
		public SerializableItem[] stash_mainhand;
		public SerializableItem[] stash_offhand;
		public SerializableItem[] items_heal;
		public SerializableItem[] items_accessory;
		public SerializableItem[] items_belt;
		public SerializableItem[] items_ring;
		public SerializableItem[] items_ring2;
        public SerializableItem[] items_helm;
        public SerializableItem[] items_cloak;
        public SerializableItem[] items_soulstone;
		/// <summary>
		/// Both values are written. The stored level comes from the level getter, so it already
		/// includes bonusLevel and the floor of 1; Deserialize writes it back through the setter,
		/// which stores m_level only.
		/// </summary>
		public ulong experience;
		public int level;
        /// <summary>
        /// Copied to and from the short properties of the same names on save and load.
        /// </summary>
        public short healthLevelBonus;
        public short damageLevelBonus;
        public short attackSpeedLevelBonus;
        public short resistanceLevelBonus;
        public short armorLevelBonus;
        
        /// <summary>
        /// Copied from and back into each RPGAttribute's _level_up_bonus.
        /// </summary>
        public float rpgStrengthLevelBonus;
        public float rpgAgilityLevelBonus;
        public float rpgEnduranceLevelBonus;
        public float rpgWillpowerLevelBonus;
    }

	/// <summary>
	/// Save-time snapshot of one Item. On load the name is looked up through Items.Instance.GetItem
	/// and ConstructItem builds a new instance from these fields.
	/// </summary>
	[System.Serializable, FullSerializer.fsObject("v1")]
	public class SerializableItem
	{
		/// <summary>
		/// Parameterless constructor for the serializer, which creates empty instances and then
		/// fills the public fields.
		/// </summary>
		public SerializableItem() {}

		/// <summary>
		/// Copies the item's state; index is not set here and is filled in by StoreItems with the
		/// item's position in its slot array.
		/// </summary>
		public SerializableItem(Item item)
		{
			name = item.serializableName;
			equipped = item.equipped;

			// Save gem effects as a list
			runes = item.runes.ToArray();

			// On load ConstructItem restores randomAttributeGroup first and then calls
			// GenerateRandomAttribute(true) when this seed is above -1.
			seed = item.seed;
			itemIsGamePlus = item.itemIsGamePlus;
			dropRarity = item.dropRarity;
			itemRarity = item.itemRarity;

			// Save generated random attribute
			randomAttributeGroup = item.randomAttributeGroup.ToArray();

			// FindItemBySlot requires this id to match together with the name, so two copies of
			// one item are told apart by it.
			inventoryId = item.inventoryUniqueId;

			count = item.count;
			isSeen = item.isSeen;
			junked = item.junked;
		}

		public string name; // name of item to load
		public bool equipped; // is it equipped
		/// <summary>
		/// StoreItems sets this to the item's array position for every saved slot, and RestoreItems
		/// and RestoreStashItems pass it to SetItem so the item returns to that position.
		/// </summary>
		public uint index; // only used for stash space items...

		/// <summary>
		/// Rune types in item order; on load they replace the item's rune list only when the array
		/// is present.
		/// </summary>
		public Gem.GemType[] runes;

		public int seed;
		public IItem.DropRarity dropRarity;
		public IItem.ItemRarity itemRarity;
		public int[] randomAttributeGroup;

		public string inventoryId;
		/// <summary>
		/// Stack size; ConstructItem copies it back unchanged.
		/// </summary>
		public uint count;

		public bool itemIsGamePlus;
		public bool isSeen;
		public bool junked;
	}

    /// <summary>
    /// Hook types for listeners: addRPGEffect fires after a status is applied, removeRPGEffect in
    /// RemoveEffectStatus, clearRPGEffect when Deserialize wipes effects, skillRefresh after
    /// equipment changes, itemEquip before Equip moves any item, and onCastFinished when a cast is
    /// ended through isCasting = false.
    /// </summary>
    public delegate void AddRPGEffectDelegate(RPGEffectStatus status);
    public delegate void RemoveRPGEffectDelegate(RPGEffectStatus status);
    public delegate void ClearRPGEffectDelegate();
    public delegate void SkillRefreshDelegate();
    public delegate void ItemEquip(Item item, Item.Slot equippedToSlot);
    public delegate void OnReviveDelegate();
    /// <summary>
    /// m_onSkillCast holds a one-shot of this type that is cleared after it fires, while
    /// onCastFinished stays attached.
    /// </summary>
    public delegate void OnSkillCast(RPGActor source, ActiveRPGSkill skill);

	// base attributes bases
	[Header("RPG bases")]
	public RPGClass rpgClass;
	/// <summary>
	/// Any value other than Custom makes AutomatedRPGValues overwrite health, mana, damage, armor
	/// and attribute bases from Game tables indexed by (int)rpgCategory - 1, so Minion reads index
	/// 0 and Playable index 5.
	/// </summary>
	public RPGCategory rpgCategory;

	/// <summary>
	/// Key for the other side's per-creature damage and armor tables in a fight; dying as Vermin
	/// also sends a network event.
	/// </summary>
	public CreatureType creatureType;

	/// <summary>
	/// The four attributes feed GetModifier; AutomatedRPGValues sets their base and per-level
	/// values by class, and ResetRPGStatus resets their modifiers at the current level on each
	/// update.
	/// </summary>
	public RPGAttribute rpgStrength;
	public RPGAttribute rpgAgility;
	public RPGAttribute rpgEndurance;
	public RPGAttribute rpgWillpower;

	/// <summary>
	/// Only the ordinal is used, as the index into Game.BaseDamage and Game.BaseDamagePerLevel, so
	/// the enum's order has to match those tables.
	/// </summary>
	public DamageMask damageMask;
	/// <summary>
	/// Added to m_level in the level getter; the sum is floored at 1.
	/// </summary>
	public int bonusLevel;
	/// <summary>
	/// Extra share of baseDamage gained per level above 1, used by GetDamage and by the unarmed
	/// branch of GetWeaponDamageMinMax.
	/// </summary>
	public float BaseDamagePerLevelMultiplier;

	/// <summary>
	/// Used as a hand's damage type only while that hand is empty; any equipped item makes the hand
	/// Physical.
	/// </summary>
	public DamageType baseDamageType = DamageType.Physical;
	public ElementType baseElementType;
	/// <summary>
	/// Extra hit that ApplySecondaryDamage adds to projectile hits made without a mainhand:
	/// secondaryDamage + level * secondaryDamagePerLevel, e.g. 10 + 5 * 2 = 20 at level 5.
	/// </summary>
	public float secondaryDamage;
	public float secondaryDamagePerLevel;
	public ElementType secondaryDamageElementType;

    public bool useCustomPatrolAnimSpeed = false;
	/// <summary>
	/// Flat start for magicResistance, which adds this per-level value times level, a third of
	/// willpower and magicResistanceBonus before its multiplier.
	/// </summary>
	public float baseMagicResistance = 0f;
	public float baseMagicResistancePerLevel = 0f;
	/// <summary>
	/// Overwritten with 30 and 3.5 per level by AutomatedRPGValues unless rpgCategory is Custom.
	/// </summary>
	public float baseArmor = 0f;
	public float baseArmorPerLevel = 0f;
	/// <summary>
	/// Percent chance compared with Random.Range(0, 100) in OnDamage, so 15 means rolls 0 to 14
	/// dodge.
	/// </summary>
	public float baseEvasion = 0f;
	/// <summary>
	/// When this actor attacks, the target's OnDamage rolls this actor's missChance against base
	/// attacks.
	/// </summary>
	public float baseMissChance = 0f;
	/// <summary>
	/// Percent chance of blocking base attacks that arrive inside blockArc degrees of the facing
	/// direction.
	/// </summary>
	public float baseBlock = 0f;
    /// <summary>
    /// Seeds knockbackChanceValue and knockbackValue in every ResetRPGStatus, so effects add on top
    /// of them.
    /// </summary>
    public float baseKnockbackChance = 0f;
    public float baseKnockbackValue = 0f;
	/// <summary>
	/// Used only while no mainhand is equipped; with weapons the per-hand values replace it.
	/// </summary>
	public float baseCriticalChance = 0f;
	/// <summary>
	/// Seeds stunChanceValue and stunDurationValue on each reset.
	/// </summary>
	public float baseStunChance = 0f;
	public float baseStunDuration;
	public float baseLifesteal = 0f;
	public float baseCriticalLifesteal = 0f;
	/// <summary>
	/// Fraction of the final damage dealt back to an attacker in OnDamage, added to
	/// returnDamageBonus.
	/// </summary>
	public float baseReturnDamage = 0f;
	/// <summary>
	/// Percent chance that a physical base attack from this actor kills the target outright, unless
	/// the target is slay immune.
	/// </summary>
	public float baseSlay = 0f;
    public bool backstabImmune = false;
    /// <summary>
    /// Bitmask of ElementalMask flags; a hit whose element has its bit set shows Immune and deals
    /// nothing. Flags combine, e.g. Fire | Ice is 8 | 16 = 24.
    /// </summary>
    [BitMaskAttribute(typeof(RPGActor.ElementalMask))]
    public uint elementalImmunities;
    /// <summary>
    /// Same bit layout as elementalImmunities, tested through _HasElementalHeal.
    /// </summary>
    [BitMaskAttribute(typeof(RPGActor.ElementalMask))]
    public uint elementalHeal;

	/// <summary>
	/// Selects which group of m_skills HasActiveSkill reads; ChangeSkillSet writes it.
	/// </summary>
	public SkillSet skillSet;
	// Generic skills
	[Header("Skills")]
	public RPGSkillList skills = new RPGSkillList();

    /// <summary>
    /// Alternative meshes chosen by index in SwitchToMeshVariation; entries with a null mesh are
    /// skipped there.
    /// </summary>
    public ActorMeshVariation[] actorMeshVariations;

	// HostileActor Only Variables
	public float hitpointsModifier = 1f;
	/// <summary>
	/// Multiplied into GetDamage after all flat bonuses.
	/// </summary>
	public float damageModifier = 1f;
	/// <summary>
	/// Overwritten from Game.HpAndManaPerLevel unless rpgCategory is Custom; multiplied by level -
	/// 1 in maximumLife.
	/// </summary>
	public float hitpointsPerLevel = 20f;
	public float manaPerLevel = 20f;

	// Battle attack speed / animation speed modifier (higher the value, the slower attacking is)
    [Tooltip("Attack/Animation speed modifier (higher the value, the slower attacking is)")]
	public float baseBat = 1f;
    [Tooltip("Special Attack animation BAT multiplier.")]
    public float specialBatMultiplier = 1f;
	/// <summary>
	/// GetDamage scales this by a roll of 0.9 to 1.1; AutomatedRPGValues replaces it from the table
	/// chosen by damageMask.
	/// </summary>
	public float baseDamage = 1f;
	public float baseDamagePerLevel = 2f;

	/// <summary>
	/// Degrees; blockArc adds blockArcValue, and OnDamage blocks only when the planar angle between
	/// facing and attacker is at most that sum.
	/// </summary>
	public float baseBlockArc = 30f;
	/// <summary>
	/// Used only while no mainhand is equipped.
	/// </summary>
	public float baseCriticalMultiplier = 1f;
	/// <summary>
	/// Ceiling for m_stamina: SpendStamina clamps to 0..baseStamina, regeneration stops there, and
	/// Awake starts full.
	/// </summary>
	public float baseStamina = 200f;
	/// <summary>
	/// Per-second stamina regain before staminaRegenMultiplier.
	/// </summary>
	public float baseStaminaRegen = 40f;

	public float moveAnimationSpeedFactor = 1f;
    [ShowWhen("useCustomPatrolAnimSpeed")]
	public float patrolAnimationSpeedFactor = 1f;

    /// <summary>
    /// Reset to 1 on every ResetRPGStatus, so effects have to re-apply it each update.
    /// </summary>
    [UnityEngine.HideInInspector]
    public float armorMultiplier = 1f;

    [UnityEngine.HideInInspector]
    public OnReviveDelegate onReviveDelegate = null;

    [HideInInspector]
    public OnSkillCast onCastFinished;

    /// <summary>
    /// Base factor of _moveSpeedFactor, reset to 1 each update.
    /// </summary>
    [HideInInspector]
	public float speedFactor = 1f;
    /// <summary>
    /// Speed left by armor; _moveSpeedFactor lifts it toward 1 by armorSpeedPenaltyMultiplier, so
    /// 0.8 with a penalty multiplier of 0.5 gives 0.8 + 0.2 * 0.5 = 0.9.
    /// </summary>
    [HideInInspector]
	public float armorSpeedFactor = 1f;
	[HideInInspector]
	public float armorBonus = 0f;
	[HideInInspector]
	public float blockArcValue = 0f;
	[HideInInspector]
	public float armorSpeedPenaltyMultiplier = 0f;

	// Resistances for creatures specific sources.
	[HideInInspector]
	public float[] damageBonusCreatures = new float[CreatureTypeCount];
	/// <summary>
	/// Both per-creature arrays are indexed by position in CreatureTypes, so index 0 is Undefined
	/// and index 1 Humanoid; they are zeroed each reset and filled through AddDamageAgainst and
	/// AddArmorAgainst.
	/// </summary>
	[HideInInspector]
	public float[] armorBonusCreatures = new float[CreatureTypeCount];

	// Damage
	[HideInInspector]
	public float damageBonus = 0;
	/// <summary>
	/// Read through damageMainhand only while a mainhand item is equipped.
	/// </summary>
	[HideInInspector]
	public float damageMainhandBonus = 0;
	/// <summary>
	/// ResetRPGStatus stores GetDamage() here before wiping modifiers, so it holds a randomized
	/// damage value computed from the previous update's bonuses.
	/// </summary>
	[HideInInspector]
	public float _oldDamageMainhand = 0f;
	/// <summary>
	/// Previous update's damageMainhandBonus, saved at the same moment.
	/// </summary>
	[HideInInspector]
	public float _oldDamageMainhandWeapon = 0f;
	[HideInInspector]
	public float damageOffhandBonus = 0;
	[HideInInspector]
	public float _oldDamageOffhandWeapon = 0f;
	/// <summary>
	/// Applied in GetDamage after flat bonuses; reset to 1 each update.
	/// </summary>
	[HideInInspector]
	public float damageMultiplier = 1f;
	/// <summary>
	/// Returned by finalSkillDamageMultiplier, which subclasses may override.
	/// </summary>
	[HideInInspector]
	public float skillDamageMultiplier = 1f;

	/// <summary>
	/// Flat term inside maximumLife, added before healthMultiplier and hitpointsModifier.
	/// </summary>
	[HideInInspector]
	public float healthBonus = 0f;
	[HideInInspector]
	public float healthMultiplier = 1f;
	[HideInInspector]
	public float healthRegenBonus = 0f;
	/// <summary>
	/// Fraction of maximumLife regenerated per second on top of the flat rate, e.g. 0.01 with 500
	/// life adds 5 per second.
	/// </summary>
	[HideInInspector]
	public float healthRegenPercent = 0f;
	[HideInInspector]
	public float healthRegenMultiplier = 1f;
	[HideInInspector]
	public float manaBonus = 0f;
	[HideInInspector]
    public float manaMultiplier = 1f;
	[HideInInspector]
	public float manaRegenBonus = 0f;
	[HideInInspector]
	public float manaRegenPercent = 0f;
	[HideInInspector]
	public float manaRegenMultiplier = 1f;
	[HideInInspector]
	public float returnDamageBonus = 0f;
	/// <summary>
	/// Paired with randomReturnDamageChance: when that percent roll succeeds, this fraction of the
	/// final damage goes back to the attacker.
	/// </summary>
	[HideInInspector]
	public float randomReturnDamageBonus = 0f;
	[HideInInspector]
	public float randomReturnDamageChance = 0f;
	/// <summary>
	/// Fraction of the life actually removed that the attacker regains, added to baseLifesteal.
	/// </summary>
	[HideInInspector]
	public float lifestealBonus = 0f;
	[HideInInspector]
	public float criticalLifestealBonus = 0f;
	/// <summary>
	/// Fraction of the life removed that the attacker gains as mana.
	/// </summary>
	[HideInInspector]
	public float manastealBonus = 0f;
	[HideInInspector]
	public float slayBonus = 0f;

	// Damage type specific
	[HideInInspector]
	public float criticalChanceValueMainhand = 0f;
	[HideInInspector]
	public float criticalMultiplierValueMainhand = 0f;
	[HideInInspector]
	public float criticalChanceValueOffhand = 0f;
	[HideInInspector]
	public float criticalMultiplierValueOffhand = 0f;
	/// <summary>
	/// Added to each hand's critical multiplier before criticalMultiplierMultiplier.
	/// </summary>
	[HideInInspector]
	public float criticalMultiplierBonus = 0f;
	[HideInInspector]
	public float stunChanceValue = 0f;
	[HideInInspector]
	public float stunDurationValue = 0f;
	/// <summary>
	/// Percent chance per base hit to apply enemySlowValue for enemySlowDurationValue seconds to
	/// the target.
	/// </summary>
	[HideInInspector]
	public float enemySlowChanceValue = 0f;
	[HideInInspector]
	public float enemySlowDurationValue = 0f;
	[HideInInspector]
	public float enemySlowValue = 0f;
    [HideInInspector]
    public float knockbackChanceValue = 0f;
    [HideInInspector]
    public float knockbackValue = 0f;

	// attack speed modifiers
	[HideInInspector]
	public float attackSpeedBonus = 0f;
	[HideInInspector]
	public float attackSpeedMultiplier = 1f;

	// critical modifiers
	[HideInInspector]
	public float criticalChanceMultiplier = 1f;
	[HideInInspector]
	public float criticalMultiplierMultiplier = 1f;
	[HideInInspector]
	public float criticalChanceBonus = 0f;
	[HideInInspector]
	public float missChanceBonus = 0f;
	[HideInInspector]
	public float missChanceMultiplier = 1f;
	/// <summary>
	/// Percent; an attacker's critical roll is attempted only when Random.Range(0, 100) comes out
	/// above this value.
	/// </summary>
	[HideInInspector]
	public float criticalImunityValue = 0f;
	[HideInInspector]
	public float criticalChanceWeapon = 0f;

	// cooldown modifiers
	[HideInInspector]
	public float cooldownMultiplierMultiplier = 1f;

	// slow modifiers
	[HideInInspector]
	public float slowValue = 1f;

	// evasion modifiers
	[HideInInspector]
	public float evasionBonus = 0f;
	[HideInInspector]
    public float evasionMultiplier = 1f;

	// Block modifiers
	[HideInInspector]
	public float blockBonus = 0f;
	[HideInInspector]
	public float blockMultiplier = 1f;

	// Exposure
	[HideInInspector]
	public float exposureProtectionMultiplier = 1f;
	[HideInInspector]
	public float exposureProtectionValue = 0f;

	/// <summary>
	/// Three factors combined by rollMultiplier, which carries the worked value.
	/// </summary>
	[HideInInspector]
	public float baseRollMultiplier = 1f;
	[HideInInspector]
	public float shieldRollMultiplier = 1f;
	[HideInInspector]
	public float shieldRollPenaltyMultiplier = 0f;

	// Rage
	[HideInInspector]
	public float rageMultiplier = 1f;
	[HideInInspector]
	public float rageGainMultiplier = 1f;
	[HideInInspector]
	public float rageFromDamageValue = 0f;
	/// <summary>
	/// Shortens or lengthens the raging drain in UpdateRegeneration; 1 keeps the default drain.
	/// </summary>
	[HideInInspector]
	public float rageDurationMultiplier = 1f;

	// Blood rain
	[HideInInspector]
	public float bloodDropBonus = 0f;
	[HideInInspector]
	public float bloodDropMultiplier = 1f;
	[HideInInspector]
	public float comboBloodMultiplierBonus = 0f;
	[HideInInspector]
	public float comboTresholdMultiplier = 1f;

	[HideInInspector]
	public float experienceMultiplier = 1f;
    [HideInInspector]
    public float rangeBonus = 0f;
	
    [HideInInspector]
    public float goldMultiplier = 1f;
	[HideInInspector]
	public float staminaRegenMultiplier = 1f;
	[HideInInspector]
	public float sinkSlowMultiplier = 1f;
    [HideInInspector]
    public float magicResistanceBonus = 0f;
    [HideInInspector]
    public float magicResistanceMultiplier = 1f;
    [HideInInspector]
    public float runestoneDrop = 0f;
    [HideInInspector]
    public float runeSocketPrice = 1f;
    [HideInInspector]
    public float moveSpeedBonus = 0f;

    /// <summary>
    /// OnDamage records the extra or missing amount this causes in cfg.damageMultiplierDamage
    /// before applying it.
    /// </summary>
    [HideInInspector]
    public float recieveDamageMultiplier = 1f; // multiplied to every enemy attack
    /// <summary>
    /// Scales every heal passed through OnHeal, including lifesteal and resistance healing.
    /// </summary>
    [HideInInspector]
    public float healingMultiplier = 1f;

	[HideInInspector]
	public int hexImmunityPercent = 0;
	[HideInInspector]
	public int silenceImmunityPercent = 0;
	[HideInInspector]
	public int freezeImmunityPercent = 0;

	// Gameplay variables populated upon equip
	[HideInInspector]
	public float tripleDamageChanceValue = 0;
	/// <summary>
	/// Percent chance per hit to pay manaShieldValue, a fraction of the damage, from mana instead
	/// of life.
	/// </summary>
	[HideInInspector]
	public float manaShieldChance = 0f;
	[HideInInspector]
	public float manaShieldValue = 0f;
	/// <summary>
	/// Fraction of incoming damage removed after the mana shield, e.g. 0.2 turns 100 into 80.
	/// </summary>
	[HideInInspector]
	public float absorbDamageValue = 0f;

	// stun immunity value
	[HideInInspector]
	public float stunImmunityValue = 0f;

	[HideInInspector]
	public float pumpkinHexDuration = 0f;

    /// <summary>
    /// Called with each status that AddRPGEffect successfully applies.
    /// </summary>
    [HideInInspector]
    public AddRPGEffectDelegate addRPGEffect;

    [HideInInspector]
    public RemoveRPGEffectDelegate removeRPGEffect;

    [HideInInspector]
    public ClearRPGEffectDelegate clearRPGEffect;

    [HideInInspector]
    public SkillRefreshDelegate skillRefresh;

    [HideInInspector]
    public ItemEquip itemEquip;

    /// <summary>
    /// Compared as a mask against a passive skill's dealtDamageAnimation when DealtDamage triggers
    /// fire, so only attacks with a matching animation proc it.
    /// </summary>
    [HideInInspector]
    public RPGSkill.AttackAnimation previousAttackAnimation;

    /// <summary>
    /// Checked on AI targets only when this actor is an NPC or Ally; a false value makes the target
    /// unpickable.
    /// </summary>
    [HideInInspector]
    public bool isEnabled = true;

	/// <summary>
	/// Only the ordinal matters: AutomatedRPGValues uses it to index the base damage tables, so
	/// members keep their positions in step with those tables.
	/// </summary>
	public enum DamageMask
	{
		DAMAGE_05 = 0,
		DAMAGE_06,
		DAMAGE_07,
		DAMAGE_08,
		DAMAGE_09,
		DAMAGE_10,
		DAMAGE_11,
		DAMAGE_12,
		DAMAGE_13,
		DAMAGE_14,
		DAMAGE_15,
		DAMAGE_16,
		DAMAGE_17,
		DAMAGE_18,
		DAMAGE_19,
		DAMAGE_20,
		DAMAGE_25,
		DAMAGE_30,
		DAMAGE_35,
		DAMAGE_40,
	}

	// attack and damage styles and types
	public enum DamageType
	{
		Physical, // subject to armor value
		Magic, // subject to magic resistance value
		Pure // not subject to anything
	}

	/// <summary>
	/// Chooses the branch in GetWeaponDamageMinMax.
	/// </summary>
	public enum DamageSlot
	{
		Mainhand,
		Offhand
	}

	public enum DamageAttribute
	{
		None,
		Strength,
		Agility,
		Endurance,
		Willpower
	}

	// Resistance categories
	public enum ResistanceCategory
	{
		None,
		Vulnerable,
		Low,
		Average,
		High,
		Resistant
	}

	// Every damage has an elemental type
	public enum ElementType
	{
		None,
		Blunt,
		Slash,
		Pierce,
		Fire,
		Ice,
		Lightning,
		Poison,
		Dark,
		Earth,
        Divine
	}
	/// <summary>
	/// Counts the names including None, so each per-element array has 11 slots and is indexed
	/// directly by (int)ElementType.
	/// </summary>
	public static readonly int ElementTypeCount = Enum.GetNames(typeof(ElementType)).Length;

    /// <summary>
    /// Bit flags for the immunity and heal masks; they do not follow the ElementType ordinals, so
    /// the _HasElemental* overloads translate with a switch.
    /// </summary>
    public enum ElementalMask
    {
        None      = 0,
        Blunt     = 1 << 0,
        Slash     = 1 << 1,
        Pierce    = 1 << 2,
        Fire      = 1 << 3,
        Ice       = 1 << 4,
        Lightning = 1 << 5,
        Poison    = 1 << 6,
        Dark      = 1 << 7,
        Earth     = 1 << 8,
        Divine    = 1 << 9
    }

    /// <summary>
    /// True when any bit of flag is also set in elementalImmunities.
    /// </summary>
    private bool _HasElementalImmunity(ElementalMask flag)
    {
        return (((uint)flag & elementalImmunities) != 0);
    }

    /// <summary>
    /// Maps an ElementType to its single mask bit; None and any value outside the switch report no
    /// immunity.
    /// </summary>
    private bool _HasElementalImmunity(RPGActor.ElementType flag)
    {
        switch (flag)
        {
            case RPGActor.ElementType.Blunt:
                return _HasElementalImmunity(ElementalMask.Blunt);
            case RPGActor.ElementType.Slash:
                return _HasElementalImmunity(ElementalMask.Slash);
            case RPGActor.ElementType.Pierce:
                return _HasElementalImmunity(ElementalMask.Pierce);
            case RPGActor.ElementType.Fire:
                return _HasElementalImmunity(ElementalMask.Fire);
            case RPGActor.ElementType.Ice:
                return _HasElementalImmunity(ElementalMask.Ice);
            case RPGActor.ElementType.Lightning:
                return _HasElementalImmunity(ElementalMask.Lightning);
            case RPGActor.ElementType.Poison:
                return _HasElementalImmunity(ElementalMask.Poison);
            case RPGActor.ElementType.Earth:
                return _HasElementalImmunity(ElementalMask.Earth);
            case RPGActor.ElementType.Dark:
                return _HasElementalImmunity(ElementalMask.Dark);
            case RPGActor.ElementType.Divine:
                return _HasElementalImmunity(ElementalMask.Divine);
            default:
                break;
        }

        return false;
    }

    /// <summary>
    /// True when any bit of flag is also set in elementalHeal.
    /// </summary>
    private bool _HasElementalHeal(ElementalMask flag)
    {
        return (((uint)flag & elementalHeal) != 0);
    }

    /// <summary>
    /// Same translation as the immunity overload, read against elementalHeal.
    /// </summary>
    private bool _HasElementalHeal(RPGActor.ElementType flag)
    {
        switch (flag)
        {
            case RPGActor.ElementType.Blunt:
                return _HasElementalHeal(ElementalMask.Blunt);
            case RPGActor.ElementType.Slash:
                return _HasElementalHeal(ElementalMask.Slash);
            case RPGActor.ElementType.Pierce:
                return _HasElementalHeal(ElementalMask.Pierce);
            case RPGActor.ElementType.Fire:
                return _HasElementalHeal(ElementalMask.Fire);
            case RPGActor.ElementType.Ice:
                return _HasElementalHeal(ElementalMask.Ice);
            case RPGActor.ElementType.Lightning:
                return _HasElementalHeal(ElementalMask.Lightning);
            case RPGActor.ElementType.Poison:
                return _HasElementalHeal(ElementalMask.Poison);
            case RPGActor.ElementType.Earth:
                return _HasElementalHeal(ElementalMask.Earth);
            case RPGActor.ElementType.Dark:
                return _HasElementalHeal(ElementalMask.Dark);
            case RPGActor.ElementType.Divine:
                return _HasElementalHeal(ElementalMask.Divine);
            default:
                break;
        }

        return false;
    }

    /// <summary>
    /// Bit values let masks such as Humanoid | Undead reach AddDamageAgainst, while the
    /// per-creature arrays use a type's position in CreatureTypes rather than its bit value.
    /// </summary>
    public enum CreatureType
	{
        Undefined = 0,
		Humanoid = 1 << 0,
		Animal = 1 << 1,
		Vermin = 1 << 2,
		Ghost = 1 << 3,
		Demon = 1 << 4,
		Undead = 1 << 5,
		Spirit = 1 << 6,
		Beast = 1 << 7,
		Elemental = 1 << 8
	}

	// Category of enemy dificulty
	public enum RPGCategory
	{
		/// <summary>
		/// Custom (0) keeps inspector values; the other members index Game tables at value - 1.
		/// </summary>
		Custom = 0,
		Minion = 1,
		Normal = 2,
		Veteran = 3,
		MiniBoss = 4,
		Boss = 5,
        Playable = 6
	}

    /// <summary>
    /// Enum.GetValues returns the values sorted by magnitude, which here matches declaration order,
    /// so index i of every per-creature array belongs to CreatureTypes[i]; both the list and the
    /// count hold 10 entries.
    /// </summary>
    public static readonly List<CreatureType> CreatureTypes = Enum.GetValues(typeof(CreatureType)).Cast<CreatureType>().ToList();
    public static readonly int CreatureTypeCount = Enum.GetNames(typeof(CreatureType)).Length;

    // Actor classes
	public enum RPGClass
	{
		/// <summary>
		/// The class decides which attribute gets the main, medium and low tables in
		/// AutomatedRPGValues and which modifier damageFromClass returns.
		/// </summary>
		WARRIOR,
		HUNTER,
		MAGE,
		DEMON
	}

	public enum SkillSet
	{
		/// <summary>
		/// Keys of m_skills; each helper is stored under the set named by its own skillSet.
		/// </summary>
		Set1,
		Set2,
		Set3,
		Set4,
		Set5
	}

    public enum ModifierType
	{
		/// <summary>
		/// Each member maps to one attribute and a fixed factor in GetModifier.
		/// </summary>
		StrengtElementResistance,
		WillpowerElementResistance,
		EnduranceElementResistance,
		WarriorDamage,
		HunterDamage,
		MageDamage,
		DemonDamage,
		CriticalMultiplier,
		CriticalChance,
		Health,
		Mana,
		HealthRegeneration,
		ManaRegeneration,
		AttackSpeed,
        WillpowerSkillDamage
	}

	public static float MpDefaultLifeAdjustment = 0.75f; // MP: AI health is being reduced to this multiplier at the start of the multiplayer level

	public static float MpBossLifeAdjustment = 0.35f; // MP: Boss AI health is being reduced to this multiplier at the start of the multiplayer level

	public static float MpMinibossLifeAdjustment = 0.5f; // MP: Miniboss AI health is being reduced to this multiplier at the start of the multiplayer level

    protected static RPGEffectStatus g_visualStatus = new RPGEffectStatus();

    // Resistances provided by the concrete actor types
    public abstract float _bluntResistance { get; }
    /// <summary>
    /// Each element has a base and a per-level value; GetElementResistance adds level times the
    /// per-level value to the base and the bonus array.
    /// </summary>
    public abstract float _bluntResistancePerLevel { get; }
    public abstract float _slashResistance { get; }
    public abstract float _slashResistancePerLevel { get; }
    public abstract float _pierceResistance { get; }
    public abstract float _pierceResistancePerLevel { get; }
    public abstract float _fireResistance { get; }
    public abstract float _fireResistancePerLevel { get; }
    public abstract float _iceResistance { get; }
    public abstract float _iceResistancePerLevel { get; }
    public abstract float _lightningResistance { get; }
    public abstract float _lightningResistancePerLevel { get; }
    public abstract float _earthResistance { get; }
    public abstract float _earthResistancePerLevel { get; }
    public abstract float _poisonResistance { get; }
    public abstract float _poisonResistancePerLevel { get; }
    public abstract float _darkResistance { get; }
    public abstract float _darkResistancePerLevel { get; }
    public abstract float _divineResistance { get; }
    public abstract float _divineResistancePerLevel { get; }

    /// <summary>
    /// Fills an array of candidates within range and angle, sorted as asked, and reports through
    /// size how many entries are valid; the NearestEnemy trigger reads only the first size entries.
    /// </summary>
    protected abstract IPickable[] GetTargetableArray(float range, float angle, Vector3 forward, PickSortType sort, out int size);

	/// <summary>
	/// Example: initialHealth 100, endurance modifier 20, healthBonus 0, level 3, hitpointsPerLevel
	/// 20 and both multipliers 1 give (100 + 20 + 0 + 2 * 20) * 1 * 1 = 160.
	/// </summary>
	public override float maximumLife {
        get {
			return ( initialHealth + GetModifier(ModifierType.Health) + healthBonus + (level - 1) * hitpointsPerLevel ) * healthMultiplier * hitpointsModifier;
		}
	}

    /// <summary>
    /// Same shape as maximumLife but without hitpointsModifier.
    /// </summary>
    public override float maximumMana {
        get {
			return ( initialMana + GetModifier(ModifierType.Mana) + manaBonus + (level - 1) * manaPerLevel ) * manaMultiplier;
		}
	}

    /// <summary>
    /// Reads the shared s_maximumRage from the base actor; subclasses may override it.
    /// </summary>
    virtual public float maximumRage {
        get {
            return s_maximumRage;
        }
    }

	/// <summary>
	/// Flat rate plus endurance modifier, scaled by healthRegenMultiplier, then the percent share
	/// of maximumLife; the total is clamped at 0 so negative regeneration cannot drain life.
	/// </summary>
	public virtual float healthRegeneration {
		get {
            return Mathf.Max((baseHealthRegeneration + healthRegenBonus + GetModifier(ModifierType.HealthRegeneration)) * healthRegenMultiplier + healthRegenPercent*maximumLife, 0);
        }
    }

	/// <summary>
	/// Same formula as healthRegeneration using the willpower mana modifier and maximumMana.
	/// </summary>
	public virtual float manaRegeneration {
		get {
            return Mathf.Max((baseManaRegeneration + manaRegenBonus + GetModifier(ModifierType.ManaRegeneration)) * manaRegenMultiplier + manaRegenPercent*maximumMana, 0);
        }
    }

    /// <summary>
    /// Total experience; AddExperience derives m_level from it.
    /// </summary>
    protected ulong m_experience = 0;
    public ulong experience { get { return m_experience; } set { m_experience = value; } }

    /// <summary>
    /// The getter returns m_level + bonusLevel floored at 1, while the setter stores m_level only,
    /// so after level = 5 with bonusLevel 2 the getter returns 7.
    /// </summary>
    public override int level {
        get {
            int value = m_level + bonusLevel;
            
            if (value < 1)
                value = 1;

            return value;
        }
        set {
            m_level = value;
        }
    }

	public Transform attackOrigin {
		get {
			return (attackTransform == null) ? transform : attackTransform;
		}
	}

    /// <summary>
    /// True only when bwu exists and its speed is zero or less.
    /// </summary>
    public bool isFrozen {
        get {
            return bwu != null ? bwu.speed <= 0f : false;
        }
    }

    /// <summary>
    /// Written only by DetermineEquipment when an item enters or leaves the Mainhand slot.
    /// </summary>
    private Item m_mainhand;
    private Item m_offhand;

    public Item mainhand {
        get {
            return m_mainhand;
        }
    }

    [HideInInspector]
	public bool _debugCriticalChance;
	
	public Item talisman {
		get {
			return null;
		}
	}

	public Item offhand {
		get {
			return m_offhand;
		}
	}

	public Item bodyArmor {
		get {
			Item[] tempArray = GetInventoryBySlot(Item.Slot.Body);
			return tempArray[0];
		}
	}

    protected int m_canAnimImpairedStack = 0; // if this value is greater than 0 then the actor is not able to animate anything whatsoever, not even idle
    /// <summary>
    /// Setting false pushes one impairment and true pops one, floored at 0, so each source sets
    /// true once when it ends; two overlapping freezes leave the count at 1 after the first ends,
    /// and the actor still cannot animate.
    /// </summary>
    public bool canAnim {
        get { return m_canAnimImpairedStack == 0; }
        set
        {
            if (value == false)
                m_canAnimImpairedStack++;
            else
            {
                m_canAnimImpairedStack--;
                m_canAnimImpairedStack = Mathf.Max(m_canAnimImpairedStack, 0);
            }
        }
    }

    protected int m_attackImpairedStack = 0;
    /// <summary>
    /// Same counter scheme as canAnim.
    /// </summary>
    public virtual bool canAttack {
        get { return m_attackImpairedStack == 0; }
        set
        {
            if (value == false)
                m_attackImpairedStack++;
            else
            {
                m_attackImpairedStack--;
                m_attackImpairedStack = Mathf.Max(m_attackImpairedStack, 0);
            }
        }
    }

    protected int m_movementImpairedStack = 0; 
    /// <summary>
    /// Same counter scheme; the player stun analytics event fires only on the first push from 0.
    /// </summary>
    public bool canMove
    {
        get { return m_movementImpairedStack == 0; }
        set
        {
            if (value == false)
            {
                if (m_movementImpairedStack == 0 && this is PlayerController)
                    GameAnalytics.OnPlayerStunned((PlayerController)this);

                m_movementImpairedStack++;
            }
            else
            {
                m_movementImpairedStack--;
                m_movementImpairedStack = Mathf.Max(m_movementImpairedStack, 0);
            }
        }
    }

    protected int m_turnImpairedStack = 0;
    /// <summary>
    /// Same counter scheme as canAnim.
    /// </summary>
    public virtual bool canTurn {
        get { return m_turnImpairedStack == 0; }
        set
        {
            if (value == false)
                m_turnImpairedStack++;
            else
            {
                m_turnImpairedStack--;
                m_turnImpairedStack = Mathf.Max(m_turnImpairedStack, 0);
            }
        }
    }
    
    public virtual bool isCastingInterruptable { // Can't interrupt uninterruptible states!
        get { return !isCasting || m_castSkill.interruptable; }
    }

    protected bool m_castMoveInterrupt = true; // Force movement cancels any casting state 
    public virtual bool canCastMoveInterrupt {
        get { return m_castMoveInterrupt;  }
        set { m_castMoveInterrupt = value; }
    }

    protected int m_castingImpairedStack = 0;
    /// <summary>
    /// Same counter scheme; isStunned reads it together with the other counters.
    /// </summary>
    public bool canCastSpells
    {
        get { return m_castingImpairedStack == 0; }
        set
        {
            if (value == false)
                m_castingImpairedStack++;
            else
            {
                m_castingImpairedStack--;
                m_castingImpairedStack = Mathf.Max(m_castingImpairedStack, 0);
            }
        }
    }
    
    protected int m_silenceStack = 0; // Silence just prevents casting any skill
    /// <summary>
    /// Reversed compared to the can* properties: setting true pushes a silence and false pops one,
    /// floored at 0.
    /// </summary>
    public virtual bool isSilenced
    {
        get { return m_silenceStack != 0; }
        set
        {
            if (value == true)
                m_silenceStack++;
            else
            {
                m_silenceStack--;
                m_silenceStack = Mathf.Max(m_silenceStack, 0);
            }
        }
    }

    public bool isChanneling {
        get { return m_castingState == CastingState.Channeling; }
    }

    /// <summary>
    /// A cast counts as running while its repeat counter is below numRepeats, even when the state
    /// has returned to None.
    /// </summary>
    public bool isCasting {
        get
        {
            if (m_castSkill && m_castRepeatCounter < m_castSkill.numRepeats)
                return true;

            return m_castingState != CastingState.None;
        }
        // Only false has an effect. Ending a live cast calls CastEnd(false) on the previous
        // instance, fires and clears the one-shot m_onSkillCast, fires onCastFinished and fades
        // spawned FX; state, skill and target are then cleared whether or not a cast was running.
        set {
            if (!value)
            {
                if (isCasting)
                {
                    if (m_previousCastSkillInstance)
                        m_previousCastSkillInstance.CastEnd(false);

                    if (m_castSkill != null)
                    {
                        if (m_onSkillCast != null)
                        {
                            m_onSkillCast(this, m_castSkill); // for ai skills
                            m_onSkillCast = null;
                        }

                        if (onCastFinished != null)
                        {
                            onCastFinished.Invoke(this, m_castSkill);
                        }
                    }

                    FadeOutSpawnedAnimFx();
                }

                if (isChanneling)
                {
                    SetAnimatorBool("channeling", false);
                }

                m_castingState = CastingState.None;
                m_castSkill = null;
                m_castTarget = null;
            }
        }
    }
    
    public bool hasCasted {
        get { return m_castingState == CastingState.MidCast; }
    }
    
    public bool isPrecasting {
        get { return m_castingState == CastingState.PreCast; }
    }

    public CastingState castingState {
        get { return m_castingState; }
    }

    public ActiveRPGSkill previousCastInstance {
        get { return m_previousCastSkillInstance; }
    }

    protected float m_rage = 0f;
    public float rage {
        get { return m_rage;  }
        set { m_rage = value; }
    }

    /// <summary>
    /// GuiConsole.supamida forces true regardless of m_raging.
    /// </summary>
    public bool isRaging {
        get { return GuiConsole.supamida || m_raging; }
    }

    /// <summary>
    /// Current fill of the rage bar, e.g. rage 50 with maximumRage 100 and rageMultiplier 1 gives
    /// 0.5; the 0.1 floor keeps the divisor positive when the multiplied maximum is 0.
    /// </summary>
    public float rageFactor {
        get { return rage / Mathf.Max(maximumRage * rageMultiplier, 0.1f); }
    }

    public float rageTimer {
        get { return m_ragingTimer; }
    }

    protected float m_ragingTimer = 0f;
    protected bool m_raging = false;
    protected bool m_knockback = false;
    protected bool m_invisible = false;
    protected bool m_reflecting = false;

    protected float m_reflectionChance = 0f;

    protected float m_stamina = 0f;

    /// <summary>
    /// Effects added for the current rage with this gameObject as source; StopRage removes and
    /// clears them.
    /// </summary>
    protected List<RPGEffect> m_ragingEffects = new List<RPGEffect>();

    /// <summary>
    /// Per-hand attack intervals; bat averages them for dual-wielding players.
    /// </summary>
    protected float m_currentBat = 0f;
	protected float m_currentBatOff = 0f;

    protected Transform m_slotNode;

    protected bool m_lastDamageWasCritical = false;
    protected bool m_lastDamageWasSlay = false;
	/// <summary>
	/// Set in OnDamage and cleared at the end of UpdateRpgActor, so it reads true from the hit
	/// until the next RPG update.
	/// </summary>
	protected bool m_takenDamageThisFrame = false;
	protected bool m_attackedThisFrame = false;

    /// <summary>
    /// Gates UpdateRpgActor in Update; the code here sets it to true in AddRPGEffect and nowhere
    /// back to false.
    /// </summary>
    protected bool m_rpgUpdateEnabled;

    protected uint m_healCharges = 4;

    protected NavMeshPath m_path; // Cached navmesh for faster pathing 

    protected Transform m_mainhandFxMarker;
    protected Transform m_offhandFxMarker;

    protected bool m_overrideMove;

    /// <summary>
    /// Built in Awake from shared materials; RegisterOriginalMaterial later replaces entries with
    /// the instanced materials that equipping assigns.
    /// </summary>
    protected Dictionary<Renderer, Material[]> m_originalMaterials;

    /// <summary>
    /// m_visualEffects maps a status to its visual type and m_visualEffectsByType counts live
    /// statuses per type; AddRPGEffect, RemoveEffectStatus and OnDespawn keep the two in step.
    /// </summary>
    protected Dictionary<RPGEffectStatus, VisualEffectType> m_visualEffects = new Dictionary<RPGEffectStatus, VisualEffectType>();
    protected int[] m_visualEffectsByType = new int[Enum.GetNames(typeof(VisualEffectType)).Length];

    /// <summary>
    /// Every live status, grouped by the GameObject that applied it; removal by source relies on
    /// this grouping.
    /// </summary>
    protected MultiMap<GameObject, RPGEffectStatus> m_effects = new MultiMap<GameObject, RPGEffectStatus>();
    /// <summary>
    /// Reusable snapshot buffers for iterating and removing effects without allocating; they start
    /// at 32, grow to twice the live count, and a null entry marks the end of valid data.
    /// </summary>
    protected RPGEffectStatus[] m_effectsIteration = new RPGEffectStatus[32];
    protected RPGEffectStatus[] m_effectsToRemove = new RPGEffectStatus[32];

    /// <summary>
    /// Equipped slots and the general inventory share m_inventory; m_stash holds stashed weapons
    /// keyed by slot.
    /// </summary>
    protected InventoryContainer m_inventory = new InventoryContainer();
    protected InventoryContainer m_stash = new InventoryContainer();

    /// <summary>
    /// When true, Start refills mana to maximumMana.
    /// </summary>
    protected bool _resetManaOnStart = true;

    public virtual uint inventoryCountTakeItem {
        get {
            return m_inventory.countItemInInventory;
        }
    }

    public virtual bool enableInventoryCap {
        set {
            m_inventory.enableInventoryCap = value;
        }
    }

    /// <summary>
    /// Reset to 0 on every ResetRPGStatus.
    /// </summary>
    protected float m_inventoryCapBonus = 0;

    public float inventoryCapBonus {
        get { return m_inventoryCapBonus; }
        set { m_inventoryCapBonus = value; }
    }

    public virtual uint inventoryCap {
        get { 
            return m_inventory.countCapInventory;
        }
    }

    public short healthLevelBonus {
        get;
        set;
    }

    public short damageLevelBonus {
        get;
        set;
    }

    public short attackSpeedLevelBonus {
        get;
        set;
    }

    public short resistanceLevelBonus {
        get;
        set;
    }

    public short armorLevelBonus {
        get;
        set;
    }

    public bool isKnockback {
        get { return m_knockback; }
        set { m_knockback = value; }
    }

    /// <summary>
    /// SendAttackersHome runs only on a change from visible to invisible; setting the current value
    /// again does nothing.
    /// </summary>
    public bool isInvisible {
        get { return m_invisible; }
        set {
            if (m_invisible != value)
            {
                if (value)
                {
                    SendAttackersHome();
                }

                m_invisible = value;
            }
        }
    }

    public bool isReflecting {
        get { return m_reflecting; }
        set { m_reflecting = value; }
    }

    public float reflectChance {
        get { return m_reflectionChance; }
        set { m_reflectionChance = value; }
    }

	// Element resistance specific
	protected float[] m_elementResistanceBonus;
	/// <summary>
	/// The four per-element arrays are allocated in Awake with ElementTypeCount entries and reset
	/// each update to 0 for bonuses and 1 for multipliers.
	/// </summary>
	protected float[] m_elementResistanceMultiplier;

	protected float[] m_elementDamageBonus;
	protected float[] m_elementDamageMultiplier;

    /// <summary>
    /// Per-creature damage multipliers indexed like CreatureTypes, reset to 1 each update and
    /// multiplied by MultiplyDamageAgainst.
    /// </summary>
    protected float[] m_creatureDamageMultiplier;

    public float[] elementResistanceBonus {
        get { return m_elementResistanceBonus; }
        set { m_elementResistanceBonus = value; }
    }

	public float[] elementResistanceMultiplier {
        get { return m_elementResistanceMultiplier; }
        set { m_elementResistanceMultiplier = value; } 
    }

	public float[] elementDamageBonus {
        get { return m_elementDamageBonus; }
        set { m_elementDamageBonus = value; }
    }

	public float[] elementDamageMultiplier {
        get { return m_elementDamageMultiplier; }
        set { m_elementDamageMultiplier = value; }
    }

	public float[] creatureDamageMultiplier {
        get { return m_creatureDamageMultiplier; }
        set { m_creatureDamageMultiplier = value; }
    }

	protected float m_manaPerSoulMultiplier = 1;
	public float manaPerSoulMultiplier {
		get { return m_manaPerSoulMultiplier; }
		set { m_manaPerSoulMultiplier = value; }
	}

	protected float m_enchantPriceMultiplier = 1;
	public float enchantPriceMultiplier {
		get { return m_enchantPriceMultiplier; }
		set { m_enchantPriceMultiplier = value; }
	}

	public float strength {
		get {
			return rpgStrength.value;
		}
	}

	public float agility {
		get {
			return rpgAgility.value;
		}
	}

	public float endurance {
		get {
			return rpgEndurance.value;
		}
	}

    /// <summary>
    /// Fixed factor of 5.
    /// </summary>
    public float soulsFromInteligenceMultiplier {
        get { return 5f; }
    }

    public float intelligence {
		get {
			return rpgWillpower.value;
		}
	}
    
    /// <summary>
    /// Example: baseEvasion 5, evasionBonus 5 and evasionMultiplier 1.5 give 15, a 15 percent dodge
    /// chance in OnDamage.
    /// </summary>
    public float evasion {
		get {
			return ( baseEvasion + evasionBonus ) * evasionMultiplier;
		}
	}

	public float block {
		get {
			return ( baseBlock + blockBonus ) * blockMultiplier;
		}
	}

    public float missChance {
        get {
            return (baseMissChance + missChanceBonus) * missChanceMultiplier;
        }
    }
    
    /// <summary>
    /// Floored at 1. Example: baseArmor 30 at level 10 with 3.5 per level and no bonus gives (30 +
    /// 35 + 0) * 1 = 65.
    /// </summary>
    public float armor {
        get {
			float arm = ( baseArmor + level * baseArmorPerLevel + armorBonus ) * armorMultiplier;

			return Mathf.Max(arm, 1f);
		}
	}

	/// <summary>
	/// A third of willpower is added, so willpower 30 adds 10 points before
	/// magicResistanceMultiplier.
	/// </summary>
	public float magicResistance {
		get {
			return ( baseMagicResistance + level * baseMagicResistancePerLevel + rpgWillpower.value / 3f + magicResistanceBonus ) * magicResistanceMultiplier;
		}
	}

	/// <summary>
	/// Willpower 30 gives 1 - 30 / 3 / 100 = 0.9.
	/// </summary>
	public float skillCooldownModifier {
		get {
			return 1f - rpgWillpower.value / 3f / 100f;
		}
    }

    public float exposure {
		get {
			return 0f;
		}
	}

    // return damage for backstab
	public float returnDamage {
		// Fraction of the final damage sent back to attackers in OnDamage.
		get {
			return baseReturnDamage + returnDamageBonus;
        }
	}
    
    // block arc
	public float blockArc {
		// Total block arc in degrees, compared against the planar angle to the attacker.
		get {
            return baseBlockArc + blockArcValue;
        }
	}

	public float slay {
		// Percent chance that the target's OnDamage rolls for an outright kill.
		get {
			return slayBonus + baseSlay;
		}
	}

	public float lifesteal {
		// Fraction of the life removed that the attacker heals.
		get {
			return baseLifesteal + lifestealBonus;
		}
	}

	public float criticalLifesteal {
		get {
			return criticalLifestealBonus;
		}
	}

	public float manasteal {
		get {
			return manastealBonus;
		}
	}

	/// <summary>
	/// Two weapons average their values, e.g. 10 and 20 give 15; a mainhand alone uses its own
	/// value; unarmed uses baseCriticalChance. The bonus and agility modifier are added before
	/// criticalChanceMultiplier.
	/// </summary>
	public virtual float criticalChance {
		get {
            float chance = baseCriticalChance;
            if (hasEquippedTwoSingleWeapons)
            {
                chance = (criticalChanceValueMainhand + criticalChanceValueOffhand) / 2f;
            }
            else if (mainhand)
            {
                chance = criticalChanceValueMainhand;
            }

            return (chance + criticalChanceBonus + GetModifier(ModifierType.CriticalChance)) * criticalChanceMultiplier;
		}
	}

	/// <summary>
	/// Mainhand-only form of the same formula, ignoring the offhand and the unarmed base.
	/// </summary>
	public float criticalChanceMainhand {
		get {
			return (criticalChanceValueMainhand + criticalChanceBonus + GetModifier(ModifierType.CriticalChance)) * criticalChanceMultiplier;
		}
	}

	public float criticalChanceOffhand {
		get {
			return (criticalChanceValueOffhand + criticalChanceBonus + GetModifier(ModifierType.CriticalChance)) * criticalChanceMultiplier;
		}
	}

	public float stunChance {
		get {
			return stunChanceValue;
		}
	}

	public float stunDuration {
		get {
			return stunDurationValue;
		}
	}

	public float tripleDamageChance
	{
		get { 
            return tripleDamageChanceValue;
		}
	}

	public float enemySlowChance
	{
		get {
			return enemySlowChanceValue;
		}
	}

	public float enemySlowDuration
	{
		get {
			return enemySlowDurationValue;
		}
	}

	public float enemySlow {
		get {
			return enemySlowValue;
		}
	}

	public float stunImunity
	{
		get {
			return stunImmunityValue;
		}
	}

	public float knockbackChance	{
		get {
			return knockbackChanceValue;
		}
	}

	public float knockback {
		get {
			return knockbackValue;
		}
	}

    /// <summary>
    /// Picks the multiplier the same way as criticalChance, then adds the strength modifier scaled
    /// by 0.01 and multiplies by criticalMultiplierMultiplier; OnDamage only applies results above
    /// 1.
    /// </summary>
    public virtual float criticalMultiplier {
		get {
            float multiplier = baseCriticalMultiplier;
            if (hasEquippedTwoSingleWeapons)
            {
                multiplier = (criticalMultiplierMainhand + criticalMultiplierOffhand) / 2f;
            }
            else if (mainhand)
            {
                multiplier = criticalMultiplierMainhand;
            }

            return (multiplier + GetModifier(ModifierType.CriticalMultiplier) * 0.01f) * criticalMultiplierMultiplier;
		}
	}

	/// <summary>
	/// Per-hand value with criticalMultiplierBonus added before criticalMultiplierMultiplier.
	/// </summary>
	public float criticalMultiplierMainhand {
		get {
			return (criticalMultiplierValueMainhand + criticalMultiplierBonus) * criticalMultiplierMultiplier;
		}
	}

	public float criticalMultiplierOffhand {
		get {
			return (criticalMultiplierValueOffhand + criticalMultiplierBonus) * criticalMultiplierMultiplier;
		}
	}

	public float criticalImmunity {
		get {
			return criticalImunityValue;
		}
	}

	public float cooldownMultiplier {
		get {
			return cooldownMultiplierMultiplier;
		}
    }

    public float slow {
        get {
            return slowValue;
        }
    }

    /// <summary>
    /// Passive skills registered through RegisterPassiveSkill, whether permanent or triggered.
    /// </summary>
    protected List<RPGSkillHelper> m_skillsPassive = new List<RPGSkillHelper>(); // Passive skills only

    public List<RPGSkillHelper> skillsPassive {
        get {
            return m_skillsPassive;
        }
    }

    public float stamina {
        get
        {
            return m_stamina;
        }

        set
        {
            m_stamina = value;
        }
    }

	/// <summary>
	/// Returns the damage modifier of the attribute tied to rpgClass; a value outside the switch
	/// falls back to the warrior modifier.
	/// </summary>
	public virtual float damageFromClass {
		get {
			switch( rpgClass ) {
				case RPGClass.WARRIOR:
					return GetModifier(ModifierType.WarriorDamage);
				case RPGClass.HUNTER:
					return GetModifier(ModifierType.HunterDamage);
				case RPGClass.MAGE:
					return GetModifier(ModifierType.MageDamage);
				case RPGClass.DEMON:
					return GetModifier(ModifierType.DemonDamage);
			}
			return GetModifier(ModifierType.WarriorDamage);
		}
	}

	/// <summary>
	/// GuiConsole.speedm gives players a flat 1.5 in place of the armor and slow terms. Otherwise,
	/// e.g. speedFactor 1, armorSpeedFactor 0.8, penalty multiplier 0.5 and slow 0.5 give 1 * 0.9 *
	/// 0.5 = 0.45.
	/// </summary>
	public float _moveSpeedFactor {
		get {
            if (GuiConsole.speedm && type == ActorType.Player)
            {
                return speedFactor * 1.5f;
            }
            else
            {
                return speedFactor * (armorSpeedFactor + (1 - armorSpeedFactor) * armorSpeedPenaltyMultiplier) * slow; // any entity might have slowness debuff!
            }
		}
	}

	/// <summary>
	/// Zero while no mainhand is equipped, whatever the bonus holds.
	/// </summary>
	public float damageMainhand {
		get {
			if (mainhand)
				return damageMainhandBonus;
			return 0;
		}
	}

	public float damageOffhand {
		get {
			if (offhand)
				return damageOffhandBonus;
			return 0;
		}
	}

	/// <summary>
	/// Any mainhand item makes the hand Physical; baseDamageType applies only to an empty hand.
	/// </summary>
	public DamageType damageTypeMainhand {
		get {
			if (mainhand != null)
				return DamageType.Physical;
			return baseDamageType;
		}
	}

	public DamageType damageTypeOffhand {
		get {
			if (offhand != null)
				return DamageType.Physical;
			return baseDamageType;
		}
	}

	public ElementType elementType {
		get {
			return elementTypeMainhand;
		}
	}

	/// <summary>
	/// An equipped item's element comes from RPGUtils; the setter writes baseElementType, which
	/// both hands share.
	/// </summary>
	public ElementType elementTypeMainhand {
		get {
			if (mainhand != null)
				return RPGUtils.GetElementType(mainhand);
			return baseElementType;
		}

		set {
			baseElementType = value;
		}
	}

	public ElementType elementTypeOffhand {
		get {
			if (offhand != null)
				return RPGUtils.GetElementType(offhand);
			return baseElementType;
		}

		set {
			baseElementType = value;
		}
	}

    // the lower the value the faster the animation
    public float bat {
        // Looks up PlayerController on each read; a dual-wielding player gets the mean of both
        // hands, e.g. 1.2 and 0.8 give 1.0, everyone else the mainhand interval.
        get {
			var p = GetComponent<PlayerController>();
			if (p != null && p.isDualWield)
				return (m_currentBat + m_currentBatOff) / 2f;
            return m_currentBat;         
        }
		// Writes the mainhand interval only; the offhand one goes through batOffHand.
		set {
			m_currentBat = value;
		}			
    }

	protected float batOffHand {
		set
		{
			m_currentBatOff = value;
		}
	}

    /// <summary>
    /// Special attacks scale the interval by m_specialAttackMultiplier.
    /// </summary>
    public float batIncludingSpecialAttackModifier {
        get {
            return bat * m_specialAttackMultiplier;
        }
    }

    /// <summary>
    /// Example: agility modifier 0.25, attackSpeedBonus 0.1, multiplier 1 and slow 0.5 give (1 +
    /// 0.25 + 0.1) * 1 * 0.5 = 0.675. A stunned actor drops to 0 and is lifted to the 0.1 floor;
    /// the ceiling of 5 is applied before the GuiConsole.speeda factor of 1.8, so that path can
    /// exceed 5.
    /// </summary>
    public virtual float attackSpeed {
		get {
			float attackSpeed = 1f + GetModifier( ModifierType.AttackSpeed );
			attackSpeed += attackSpeedBonus;
			attackSpeed *= attackSpeedMultiplier;
            attackSpeed *= slow;

			if( isStunned )
				attackSpeed = 0f;
	
			if( attackSpeed < 0.1f )
				attackSpeed = 0.1f;

			if( attackSpeed > 5f )
				attackSpeed = 5f;

            if (GuiConsole.speeda)
            {
                return attackSpeed * 1.8f;
            }
            else
            {
                return attackSpeed;
            }
		}
	}

	public float rageFromDamage {
        get {
            return rageFromDamageValue;
        }
	}

    /// <summary>
    /// Scales GetDamage and bat for special attacks; 1 means none.
    /// </summary>
    protected float m_specialAttackMultiplier = 1.0f;

    public float specialAttackMultiplier {
        get
        {
            return m_specialAttackMultiplier;
        }
        set
        {
            m_specialAttackMultiplier = value;
        }
    }

    public virtual float finalSkillDamageMultiplier {
        get { return skillDamageMultiplier; }
    }

	/// <summary>
	/// DetermineEquipment sets the shield, bow and staff flags from item types.
	/// </summary>
	public bool hasEquippedShield { get; protected set; }
	public bool hasEquippedBow { get; protected set; }
	public bool hasEquippedAxe { get; protected set; }
	public bool hasEquippedHammer { get; protected set; }
	public bool hasEquippedHeavyWeapon { get; protected set; }
	public bool hasEquippedHeavySword { get; protected set; } 
	public bool hasEquippedStaff { get; protected set; }

	/// <summary>
	/// True only when both hands hold weapon items; a shield in the offhand makes it false.
	/// </summary>
	public bool hasEquippedTwoSingleWeapons {
		get {
			if( mainhand && offhand ) {
				return mainhand.isWeapon && offhand.isWeapon;
			}

			return false;
		}
	}

	/// <summary>
	/// True when no bow is equipped and the offhand is empty or holds a non-weapon.
	/// </summary>
	public bool hasEquippedSingleWeapon {
		get {
			return !hasEquippedBow && (offhand == null || !offhand.isWeapon);
		}
	}

    protected KnockbackConfig m_knockbackConfig;

    public KnockbackConfig _knockbackConfig {
        get {
            return m_knockbackConfig;
        }
    }

	// skills
	protected MultiMap<SkillSet, RPGSkillHelper> m_skills = new MultiMap<SkillSet, RPGSkillHelper>();
	/// <summary>
	/// One item may hold several cooldown statuses; CooldownFor reports the longest, and
	/// UpdateRpgActor removes them once they reach 0.
	/// </summary>
	protected MultiMap<Item, ItemStatus> m_itemStatuses = new MultiMap<Item, ItemStatus>();
    /// <summary>
    /// Passive and aura helpers keyed by the event that fires them; ProcessTriggeredSkills reads
    /// this.
    /// </summary>
    protected MultiMap<RPGSkill.SkillEvent, RPGSkillHelper> m_triggeredSkills = new MultiMap<RPGSkill.SkillEvent, RPGSkillHelper>();
    
    /// <summary>
    /// One helper per skill object; _AddSkill uses it to ignore duplicates and ShouldTurnFor reads
    /// castTurn from it.
    /// </summary>
    protected Dictionary<RPGSkill, RPGSkillHelper> m_skillHelpers = new Dictionary<RPGSkill, RPGSkillHelper>();

	/// <summary>
	/// Reusable removal buffer for expired cooldowns, grown by _PrepareItemsForIteration.
	/// </summary>
	protected ItemStatus[] m_itemsToRemove = new ItemStatus[8];

	/// <summary>
	/// Counts projectile hits on actors in OnProjectileHit.
	/// </summary>
	protected int m_attackCount = 0;

	/// <summary>
	/// Renderer of the weapon currently shown per hand slot, kept by SaveActiveWeapon and cleared
	/// on load.
	/// </summary>
	protected Dictionary<Item.Slot, SkinnedMeshRenderer> m_lastEquipModel = new Dictionary<Item.Slot, SkinnedMeshRenderer>();

    public GameObject castTarget {
        get {
            return m_castTarget;
        }
    }

	public MultiMap<GameObject, RPGEffectStatus> effects {
		get {
			return m_effects;
		}
	}

	public Transform attackTransform {
        get {
			return ( weaponOffset == null) ? transform : weaponOffset; // weapon offset can be null
		}
	}

	// animation states
	public enum CastingState {
		None,
		PreCast,
		MidCast,
		Channeling
	}

    protected enum EquipmentMode
    {
        Equip,
        Unequip,
    }

	protected Rigidbody m_body;

	/// <summary>
	/// The skill being cast; cleared whenever isCasting is set false.
	/// </summary>
	protected ActiveRPGSkill m_castSkill;

    protected ActiveRPGSkill m_previousCastSkillInstance;

    protected GameObject m_castTarget;

	protected CastingState m_castingState;

	/// <summary>
	/// Compared with the skill's numRepeats in isCasting.
	/// </summary>
	protected int m_castRepeatCounter;

    /// <summary>
    /// One-shot callback fired and cleared when a cast ends.
    /// </summary>
    protected OnSkillCast m_onSkillCast;

    /// <summary>
    /// Effects applied to each actor hit by a projectile, deduplicated by AddOnAttackEffect.
    /// </summary>
    protected List<RPGEffect> onAttackEffects = new List<RPGEffect>();

    /// <summary>
    /// All four action counters must be impaired while animation stays allowed, so a full freeze
    /// with canAnim false does not count as a stun.
    /// </summary>
    public bool isStunned {
		get { return ( !canTurn && !canMove && !canAttack && !canCastSpells && canAnim ); }
	}

	public bool isLastDamageWasCritical {
		get { return m_lastDamageWasCritical; }
        set { m_lastDamageWasCritical = value; }
    }

	public Transform armorItemTransform { get; set; }
	public Transform headTransform { get; set; }

	/// <summary>
	/// Example: baseRollMultiplier 1, shieldRollMultiplier 0.6 and shieldRollPenaltyMultiplier 0.5
	/// give 1 * (0.6 + 0.4 * 0.5) = 0.8; a penalty multiplier of 1 cancels the shield factor.
	/// </summary>
	public float rollMultiplier {
		get { return baseRollMultiplier * (shieldRollMultiplier + (1 - shieldRollMultiplier) * shieldRollPenaltyMultiplier); }
	}

	public bool takenDamageThisFrame {
		get { return m_takenDamageThisFrame; }
	}

	public bool attackedThisFrame {
		get { return m_attackedThisFrame; }
	}

    /// <summary>
    /// Cleared at the end of every Update, after UpdateRpgActor.
    /// </summary>
    protected bool m_spawnedFootstepThisFrame = true;
    
    public bool spawnedFootstepThisFrame {
        get { return m_spawnedFootstepThisFrame; }
    }

	public bool overrideMove {
		get { return m_overrideMove; }
		set { m_overrideMove = value; }
	}

    /// <summary>
    /// FX spawned during cast animations, faded when a cast ends.
    /// </summary>
    protected List<FX> m_spawnedAnimFxList = new List<FX>();

	/// <summary>
	/// Fades every listed FX over 3 seconds and empties the list, so each one is faded once.
	/// </summary>
	public void FadeOutSpawnedAnimFx() {
		for( int i = 0; i < m_spawnedAnimFxList.Count; i++ ) {
			m_spawnedAnimFxList[i].FadeOut( FX.ComponentMask.All, 3.0f );
		}

        m_spawnedAnimFxList.Clear();
	}

	public ActiveRPGSkill currentCastSpell {
		get {
			return m_castSkill;
		}
	}

    #region Unity

    /// <summary>
    /// Order matters: the per-element arrays must exist before ResetRPGStatus touches them, and
    /// maximumLife depends on the level set just before it is read.
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        // Sized by ElementTypeCount so (int)ElementType indexes them directly; ResetRPGStatus
        // below fills them.
        elementDamageBonus = new float[ElementTypeCount];
        elementDamageMultiplier = new float[ElementTypeCount];
        elementResistanceBonus = new float[ElementTypeCount];
        elementResistanceMultiplier = new float[ElementTypeCount];
        creatureDamageMultiplier = new float[CreatureTypeCount];

        m_rage = 0f;
        m_currentBat = baseBat;
        m_currentBatOff = baseBat;
        m_stamina = baseStamina;

        if (Game.Instance)
        {
            // m_level 0 still reads as level 1 through the getter's floor; AI actors take the
            // game's default monster level instead.
            m_level = 0;
            if (this is AIController)
            {
                m_level = Game.Instance.defaultMonsterLevel;
            }

            PoolItems();

            // Life and mana start full at the level just chosen; Start may refill them again after
            // recomputing stats.
            m_life = maximumLife;
            m_mana = maximumMana;
            if (hasShield)
            {
                m_shield = maximumShield;
            }
        }

        m_body = GetComponent<Rigidbody>();

        if (bwu)
        {
            bwu.logWarnings = false;
        }

        // Skills are not registered in the main menu scene; elsewhere entries without a skill are
        // skipped.
        if (SceneManager.GetActiveScene().name != Game.GetMainMenuScene())
        {
            foreach (RPGSkillHelper helper in skills.list)
            {
                if (helper.skill == null)
                    continue;

                _AddSkill(helper);
            }
        }

        // AutomatedRPGValues writes the table bases before ResetRPGStatus resets attribute
        // modifiers at the current level.
        _ClearEffectsForIteration();
        AutomatedRPGValues();
        ResetRPGStatus();

        // Records each renderer's shared materials so later material swaps can be tracked, and
        // turns motion vectors off for all of them.
        if (m_renderers != null)
        {
            m_originalMaterials = new Dictionary<Renderer, Material[]>();
            for (int i = 0; i < m_renderers.Length; i++)
            {
                Renderer rend = m_renderers[i];
                if (!rend)
                    continue;

                rend.motionVectorGenerationMode = MotionVectorGenerationMode.ForceNoMotion;
                m_originalMaterials.Add(rend, rend.sharedMaterials);
            }
        }
    }

    /// <summary>
    /// Repeats the stat rebuild from Awake once other components are set up, then runs one full
    /// UpdateRpgActor so effects applied so far are reflected.
    /// </summary>
    public override void Start()
    {
        base.Start();

        if (skillRefresh != null)
        {
            skillRefresh();
        }

        AutomatedRPGValues();
        ResetRPGStatus();

        // Life and shield refill only when no deserialization has run, so loaded values are kept.
        if (m_deserializeCounter == 0)
        {
            m_life = maximumLife;
            if (hasShield)
            {
                m_shield = maximumShield;
            }
        }

        // The shield FX spawns once, for non-AI actors and for summoned AI only.
        if (hasShield && shield > 0 && shieldFX.fx != null && m_shieldFx == null)
        {
            AIController ai = this as AIController;
            if ((ai && ai.isSummoned) || ai == null)
            {
                // Spawns only when the shield's world type allows the current world: in the
                // dreamworld unless it is REALWORLD-only, in the real world unless it is
                // DREAMWORLD-only.
                if ((Game.isDreamworld && shieldWorldType != WorldType.REALWORLD) || (!Game.isDreamworld && shieldWorldType != WorldType.DREAMWORLD))
                {
                    m_shieldFx = FX.Spawn<FX>(shieldFX.fx, GetBodyMarker(shieldFX.marker), true, true);
                }
            }
        }

        if (_resetManaOnStart)
        {
            m_mana = maximumMana;
        }

        UpdateRpgActor();
    }

    /// <summary>
    /// Effects are ticked only after something enabled m_rpgUpdateEnabled; the footstep flag is
    /// cleared every frame.
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (m_rpgUpdateEnabled)
        {
            UpdateRpgActor();
        }

        m_spawnedFootstepThisFrame = false;
    }

    /// <summary>
    /// A skill that disables its caster keeps its cast alive through the disable; otherwise
    /// disabling ends the cast.
    /// </summary>
    public override void OnDisable()
    {
        base.OnDisable();

        if (m_castSkill == null || !m_castSkill.disableCaster)
        {
            isCasting = false;
        }
    }

    #endregion

    #region Cooldowns and resources

    /// <summary>
    /// Each call adds a new status instead of replacing one, with the duration scaled by
    /// cooldownMultiplier; CooldownFor reads the longest of them.
    /// </summary>
    public void TriggerCooldown(Item item)
    {
        ItemStatus status = new ItemStatus();
        status.instance = item;
        status.cooldownLeft = item.cooldown * cooldownMultiplier;
        m_itemStatuses.Add(item, status);
    }

    /// <summary>
    /// A null item reports 0; otherwise the largest remaining time, where negative leftovers read
    /// as 0 because the maximum starts at 0.
    /// </summary>
    public float CooldownFor(Item item)
    {
        if (!item)
            return 0f;

        float cooldown = 0f;
        var values = m_itemStatuses.GetValues(item);
        if (values != null)
        {
            foreach (ItemStatus status in values)
            {
                cooldown = Mathf.Max(cooldown, status.cooldownLeft);
            }
        }

        return cooldown;
    }

    public bool IsOnCooldown(Item item)
    {
        return CooldownFor(item) > 0f;
    }

    /// <summary>
    /// Full scaled duration, independent of any running cooldown.
    /// </summary>
    public float MaxCooldownFor(Item item)
    {
        if (!item)
            return 0f;

        return item.cooldown * cooldownMultiplier;
    }

    /// <summary>
    /// Unarmed example: baseDamage 10, level 3, BaseDamagePerLevelMultiplier 0.5 and
    /// baseDamagePerLevel 2 give min 9 + 10 + 4 = 23 and max 11 + 10 + 4 = 25. The offhand uses
    /// that formula only when both hands are empty, a weapon's own range when it holds a weapon,
    /// and 0 to 0 otherwise, such as with a shield.
    /// </summary>
    public void GetWeaponDamageMinMax(out float min, out float max, DamageSlot slot)
    {
        float minDamage = 0f;
        float maxDamage = 0f;

        switch (slot)
        {
            case DamageSlot.Mainhand:
                if (mainhand == null)
                {
                    minDamage = baseDamage * 0.9f + baseDamage * (level - 1) * BaseDamagePerLevelMultiplier + baseDamagePerLevel * (level - 1);
                    maxDamage = baseDamage * 1.1f + baseDamage * (level - 1) * BaseDamagePerLevelMultiplier + baseDamagePerLevel * (level - 1);
                }
                else
                {
                    minDamage = mainhand.minWeaponDamage;
                    maxDamage = mainhand.maxWeaponDamage;
                }
                break;
            case DamageSlot.Offhand:
                if (offhand == null && mainhand == null)
                {
                    minDamage = baseDamage * 0.9f + baseDamage * (level - 1) * BaseDamagePerLevelMultiplier + baseDamagePerLevel * (level - 1);
                    maxDamage = baseDamage * 1.1f + baseDamage * (level - 1) * BaseDamagePerLevelMultiplier + baseDamagePerLevel * (level - 1);
                }
                else if (offhand != null && offhand.isWeapon)
                {
                    minDamage = offhand.minWeaponDamage;
                    maxDamage = offhand.maxWeaponDamage;
                }
                break;
        }

        min = minDamage;
        max = maxDamage;
    }

    /// <summary>
    /// Refills life only, not mana, and calls _OnSpawn on an attached HitCountLimiter.
    /// </summary>
    public void Heal()
    {
        m_life = maximumLife;

        HitCountLimiter hcl = GetComponent<HitCountLimiter>();
        if (hcl)
        {
            hcl._OnSpawn();
        }
    }

    /// <summary>
    /// No cost while raging or with GuiConsole.disableCooldown; otherwise the result is clamped to
    /// 0..baseStamina.
    /// </summary>
    public void SpendStamina(float value)
    {
        if (isRaging || GuiConsole.disableCooldown)
            return;

        m_stamina -= value;
        m_stamina = Mathf.Clamp(m_stamina, 0f, baseStamina);
    }

    public virtual float GetComboBloodMultiplier()
    {
        return 1f;
    }

    /// <summary>
    /// The result is capped at maximumMana but not floored.
    /// </summary>
    public virtual void SetMana(float value)
    {
        mana = value;
        mana = Mathf.Min(maximumMana, mana);
    }

    /// <summary>
    /// The level is recomputed from total experience and written straight to m_level. Gaining
    /// several levels in one call fires addLevel and Heal once, and neither happens while loading a
    /// save.
    /// </summary>
    public void AddExperience(ulong value, bool loadSave = false) {
        int currentLevel = GameStats.ComputeActorLevel(experience);

        m_experience += value;

        int newLevel = GameStats.ComputeActorLevel(experience);

		m_level = newLevel;

        if (newLevel > currentLevel && !loadSave) {
            if (GameStats.addLevel != null) {
                GameStats.addLevel();
            }

			Heal();
        }
    }

    /// <summary>
    /// A negative amount is routed to SpendMana, so the result stays within 0..maximumMana.
    /// </summary>
    public virtual void AddMana(float value)
    {
        if (value < 0f)
        {
            SpendMana(-value);
            return;
        }

        mana += value;
        mana = Mathf.Min(maximumMana, mana);
    }

    public virtual void SetTrailPoint()
    {
    }

    /// <summary>
    /// Zero and negative amounts are ignored; the result is floored at 0.
    /// </summary>
    public virtual void SpendMana(float value, bool showDamageText = false)
    {
        if (value > 0f)
        {
            mana -= value;
            mana = Mathf.Max(0f, mana);
        }
    }

    #endregion

	/// <summary>
	/// Grows the removal buffer to twice the status count when too small and returns that count;
	/// the clear after resizing zeroes the fresh array.
	/// </summary>
	protected int _PrepareItemsForIteration()
	{
		var count = m_itemStatuses.GetCount();
		if (m_itemsToRemove.Length < count)
		{
			m_itemsToRemove = new ItemStatus[count * 2];
			_ClearItemsToRemove(); // fail safe inside resize
		}
		return count;
	}

	protected void _ClearItemsToRemove()
	{
		Array.Clear(m_itemsToRemove, 0, m_itemsToRemove.Length);
	}

	/// <summary>
	/// Copies every live status into m_effectsIteration so effects can be added or removed during
	/// the update without disturbing enumeration of m_effects. Both buffers grow together, e.g. 40
	/// statuses into 32-slot buffers give 80 slots each.
	/// </summary>
	protected void _PrepareEffectsForIteration()
	{
		var count = m_effects.GetCount();
		if (m_effectsIteration.Length < count)
		{
			m_effectsIteration = new RPGEffectStatus[count * 2];
			m_effectsToRemove = new RPGEffectStatus[count * 2];
			_ClearEffectsToRemove();
		}

		int index = 0;
		foreach (KeyValuePair<GameObject, HashSet<RPGEffectStatus>> kvp in m_effects)
		{
			var values = m_effects.GetValues(kvp.Key);
			if (values != null)
			{
				foreach (RPGEffectStatus status in values)
				{
					m_effectsIteration[index] = status;
					index++;
				}
			}
		}

		// Nulls the tail so loops stop at the first null entry.
		Array.Clear(m_effectsIteration, index, m_effectsIteration.Length - index);
	}

	protected void _ClearEffectsForIteration()
	{
		Array.Clear(m_effectsIteration, 0, m_effectsIteration.Length);
	}

	protected void _ClearEffectsToRemove()
	{
		Array.Clear(m_effectsToRemove, 0, m_effectsToRemove.Length);
	}

	/// <summary>
	/// Updates the shield, bow and staff flags from the item type and the hand references for
	/// Mainhand and Offhand slots, then notifies skillRefresh. hasEquippedHeavyWeapon takes the
	/// value for whichever item was passed last, in any slot.
	/// </summary>
	protected void DetermineEquipment(EquipmentMode mode, Item item, Item.Slot slot)
	{
		var isEquipped = (mode == EquipmentMode.Equip);
		switch (item.itemType) {
			case Item.ItemType.LIGHT_SHIELD:	
			case Item.ItemType.HEAVY_SHIELD:
				hasEquippedShield = isEquipped;
				break;
			case Item.ItemType.LIGHT_BOW:
			case Item.ItemType.HEAVY_BOW:
				hasEquippedBow = isEquipped;
				break;
			case Item.ItemType.STAFF:
				hasEquippedStaff = isEquipped;
				break;
		}

		hasEquippedHeavyWeapon = item.isHeavyWeapon && isEquipped;
		if (slot == Item.Slot.Offhand)
			m_offhand = isEquipped ? item : null;
		if (slot == Item.Slot.Mainhand)
			m_mainhand = isEquipped ? item : null;

		if (skillRefresh != null)
		{
			skillRefresh();
		}
	}

    /// <summary>
    /// A skill already registered is skipped, so a skill object listed twice is added once; Preload
    /// runs before the helper is stored.
    /// </summary>
    protected virtual void _AddSkill(RPGSkillHelper helper)
	{
        if (m_skillHelpers.ContainsKey(helper.skill))
            return;

        helper.skill.Preload();
        m_skills.Add(helper.skillSet, helper);
        m_skillHelpers.Add(helper.skill, helper);
    }

    /// <summary>
    /// Collects first and removes afterward because RemoveEffectStatus edits m_effects, which
    /// cannot change while being enumerated.
    /// </summary>
    public void RemoveSkillsBuffsRPGEffectStatuses() {
        HashSet<RPGEffectStatus> buffs = new HashSet<RPGEffectStatus>();

        foreach (KeyValuePair<GameObject, HashSet<RPGEffectStatus>> kvp in m_effects)
        {
            var values = kvp.Value;
            if (values != null)
            {
                foreach (RPGEffectStatus status in values)
                {
                    if (status.effectSource == RPGEffectStatus.RPGEffectSource.Skill_buff)
                    {
                        buffs.Add(status);
                    }
                }
            }
        }

        foreach (RPGEffectStatus status in buffs)
        {
            RemoveEffectStatus(status);
        }
    }

    /// <summary>
    /// Same two-pass removal as the buff version, for Skill_debuff statuses.
    /// </summary>
    public void RemoveSkillsDebuffsRPGEffectStatuses() {
        HashSet<RPGEffectStatus> debuffs = new HashSet<RPGEffectStatus>();

        foreach (KeyValuePair<GameObject, HashSet<RPGEffectStatus>> kvp in m_effects)
        {
            var values = kvp.Value;
            if (values != null)
            {
                foreach (RPGEffectStatus status in values)
                {
                    if (status.effectSource == RPGEffectStatus.RPGEffectSource.Skill_debuff)
                    {
                        debuffs.Add(status);
                    }
                }
            }
        }

        foreach (RPGEffectStatus status in debuffs)
        {
            RemoveEffectStatus(status);
        }
    }

    /// <summary>
    /// A passive without a trigger event applies its self effects permanently with this gameObject
    /// as source and may start its aura; one with a trigger is stored in m_triggeredSkills for
    /// ProcessTriggeredSkills. UnregisterPassiveSkill undoes both.
    /// </summary>
    protected virtual void RegisterPassiveSkill(RPGSkillHelper helper)
	{
		if (helper.skill is PassiveRPGSkill)
		{
			m_skillsPassive.Add(helper);
			var passive = helper.skill as PassiveRPGSkill;
			if (passive.triggerEvent == RPGSkill.SkillEvent.None)
			{
				foreach (var ef in passive.self)
				{
					AddRPGEffect(ef, gameObject);
				}

				if ((helper.skill as PassiveRPGSkill).isAura)
				{
					EnableAura((helper.skill as PassiveRPGSkill).aura, BodyMarker.BodyCenter);
				}
			}
			else
			{
				m_triggeredSkills.Add(passive.triggerEvent, helper);
			}
		}
	}

    /// <summary>
    /// Fills bases from Game tables for every category except Custom.
    /// </summary>
    public virtual void AutomatedRPGValues()
    {
        if (rpgCategory == RPGCategory.Custom)
            return;

        // The category becomes a zero-based table index: Minion 0, Normal 1, up to Playable 5.
        int category = (int)rpgCategory - 1;
        int damageIndex = (int)damageMask;

        // Health and mana read the same base and per-level tables.
        initialHealth = Game.HpAndManaBase[category];
        hitpointsPerLevel = Game.HpAndManaPerLevel[category];
        initialMana = Game.HpAndManaBase[category];
        manaPerLevel = Game.HpAndManaPerLevel[category];
        baseDamage = Game.BaseDamage[damageIndex];
        baseDamagePerLevel = Game.BaseDamagePerLevel[damageIndex];
        baseArmor = 30f;
        baseArmorPerLevel = 3.5f;

        // Each class gets the main tables for one attribute, the medium tables for a second and
        // the low tables for the other two; HUNTER, for example, puts main on agility and medium
        // on strength.
        switch (rpgClass)
        {
            case RPGClass.WARRIOR:
                rpgStrength._base = Game.mainAbility[category];
                rpgStrength._per_level = Game.mainAbilityPerLevel[category];
                rpgEndurance._base = Game.mediumAbility[category];
                rpgEndurance._per_level = Game.mediumAbilityPerLevel[category];
                rpgAgility._base = Game.lowAbility[category];
                rpgAgility._per_level = Game.lowAbilityPerLevel[category];
                rpgWillpower._base = Game.lowAbility[category];
                rpgWillpower._per_level = Game.lowAbilityPerLevel[category];
                break;
            case RPGClass.HUNTER:
                rpgAgility._base = Game.mainAbility[category];
                rpgAgility._per_level = Game.mainAbilityPerLevel[category];
                rpgStrength._base = Game.mediumAbility[category];
                rpgStrength._per_level = Game.mediumAbilityPerLevel[category];
                rpgEndurance._base = Game.lowAbility[category];
                rpgEndurance._per_level = Game.lowAbilityPerLevel[category];
                rpgWillpower._base = Game.lowAbility[category];
                rpgWillpower._per_level = Game.lowAbilityPerLevel[category];
                break;
            case RPGClass.MAGE:
                rpgWillpower._base = Game.mainAbility[category];
                rpgWillpower._per_level = Game.mainAbilityPerLevel[category];
                rpgAgility._base = Game.mediumAbility[category];
                rpgAgility._per_level = Game.mediumAbilityPerLevel[category];
                rpgEndurance._base = Game.lowAbility[category];
                rpgEndurance._per_level = Game.lowAbilityPerLevel[category];
                rpgStrength._base = Game.lowAbility[category];
                rpgStrength._per_level = Game.lowAbilityPerLevel[category];
                break;
            case RPGClass.DEMON:
                rpgEndurance._base = Game.mainAbility[category];
                rpgEndurance._per_level = Game.mainAbilityPerLevel[category];
                rpgAgility._base = Game.mediumAbility[category];
                rpgAgility._per_level = Game.mediumAbilityPerLevel[category];
                rpgWillpower._base = Game.lowAbility[category];
                rpgWillpower._per_level = Game.lowAbilityPerLevel[category];
                rpgStrength._base = Game.lowAbility[category];
                rpgStrength._per_level = Game.lowAbilityPerLevel[category];
                break;
        }
    }

    /// <summary>
    /// Returns every derived modifier to its neutral value so UpdateRpgActor can rebuild them from
    /// live effects. Life and rage keep their share of the maximum: 50 of 200 life (25 percent)
    /// becomes 37.5 if the maximum falls to 150.
    /// </summary>
    protected void ResetRPGStatus()
    {
        // Captured before the reset, so these hold the values built by the previous update.
        _oldDamageMainhand = GetDamage();
        _oldDamageMainhandWeapon = damageMainhandBonus;
        _oldDamageOffhandWeapon = damageOffhandBonus;

        // Keep the attribute percentages steady
        var lifePercent = Mathf.Min(life / maximumLife, 1f);
        // The shares are read before the reset, while the maxima still include the old bonuses.
        var ragePercent = Mathf.Min(rage / maximumRage, 1f);

        speedFactor = 1f;
        armorSpeedFactor = 1f;
        armorSpeedPenaltyMultiplier = 0f;
        damageBonus = 0f;
        damageMultiplier = 1f;
        skillDamageMultiplier = 1f;
        damageMainhandBonus = 0f;
        damageOffhandBonus = 0f;
        healthBonus = 0f;
        healthMultiplier = 1f;
        healthRegenBonus = 0f;
        healthRegenPercent = 0f;
        healthRegenMultiplier = 1f;
        manaBonus = 0f;
        manaMultiplier = 1f;
        manaRegenBonus = 0f;
        manaRegenPercent = 0f;
        manaRegenMultiplier = 1f;
        manastealBonus = 0f;
        returnDamageBonus = 0f;
        randomReturnDamageBonus = 0f;
        randomReturnDamageChance = 0f;
        armorBonus = 0f;
        armorMultiplier = 1f;
        blockArcValue = 0f;
        lifestealBonus = 0f;
        criticalLifestealBonus = 0f;
        slayBonus = 0f;
        slowValue = 1f;
        criticalChanceValueMainhand = 0f;
        criticalMultiplierValueMainhand = 0f;
        criticalChanceValueOffhand = 0f;
        criticalMultiplierValueOffhand = 0f;
        criticalMultiplierBonus = 0f;
        // Stun and knockback values restart from the base fields rather than 0, so effects add on
        // top of them.
        stunChanceValue = baseStunChance;
        stunDurationValue = baseStunDuration;
        knockbackChanceValue = baseKnockbackChance;
        tripleDamageChanceValue = 0f;
        manaShieldChance = 0f;
        manaShieldValue = 0f;
        enemySlowChanceValue = 0f;
        enemySlowValue = 0f;
        enemySlowDurationValue = 0f;
        knockbackValue = baseKnockbackValue;
        attackSpeedMultiplier = 1f;
        criticalChanceMultiplier = 1f;
        criticalMultiplierMultiplier = 1f;
        criticalChanceBonus = 0f;
        cooldownMultiplierMultiplier = 1f;
        exposureProtectionMultiplier = 1f;
        exposureProtectionValue = 0f;
        baseRollMultiplier = 1f;
        shieldRollMultiplier = 1f;
        shieldRollPenaltyMultiplier = 0f;
        rageMultiplier = 1f;
        rageGainMultiplier = 1f;
        rageFromDamageValue = 0f;
        rageDurationMultiplier = 1f;
        bloodDropBonus = 0f;
        bloodDropMultiplier = 1f;
        comboBloodMultiplierBonus = 0f;
        comboTresholdMultiplier = 1f;
        experienceMultiplier = 1f;
        rangeBonus = 0f;
        goldMultiplier = 1f;
        staminaRegenMultiplier = 1f;
        sinkSlowMultiplier = 1f;
        runestoneDrop = 0f;
        runeSocketPrice = 1f;

        for (int i = 0; i < ElementTypeCount; i++)
        {
            elementResistanceBonus[i] = 0f;
            elementResistanceMultiplier[i] = 1f;
            elementDamageBonus[i] = 0f;
            elementDamageMultiplier[i] = 1f;
        }

        for (int i = 0; i < CreatureTypeCount; i++)
        {
            creatureDamageMultiplier[i] = 1f;
        }

        stunImmunityValue = 0f;

        // maximumLife is recomputed here with flat bonuses and multipliers already cleared.
        life = maximumLife * lifePercent;
        rage = maximumRage * ragePercent;

        // Attribute modifiers are reset after the life line above, so that line still sees the
        // attributes' previous modifiers.
        rpgStrength.ResetModifiers(level);
        rpgAgility.ResetModifiers(level);
        rpgEndurance.ResetModifiers(level);
        rpgWillpower.ResetModifiers(level);

        evasionBonus = 0f;
        evasionMultiplier = 1f;
        missChanceBonus = 0f;
        missChanceMultiplier = 1f;
        criticalImunityValue = 0f;
        blockBonus = 0f;
        blockMultiplier = 1f;
        attackSpeedBonus = 0f;
        magicResistanceBonus = 0f;
        magicResistanceMultiplier = 1f;
        moveSpeedBonus = 0f;
        recieveDamageMultiplier = 1f;
        healingMultiplier = 1f;
        hexImmunityPercent = 0;
        silenceImmunityPercent = 0;
        freezeImmunityPercent = 0;

        for (int i = 0; i < damageBonusCreatures.Length; i++)
        {
            damageBonusCreatures[i] = 0f;
        }

        for (int i = 0; i < armorBonusCreatures.Length; i++)
        {
            armorBonusCreatures[i] = 0f;
        }

        manaPerSoulMultiplier = 1f;
        enchantPriceMultiplier = 1f;
        inventoryCapBonus = 0f;
        reflectChance = 0f;
    }

	/// <summary>
	/// One RPG tick: record life and rage shares, wipe all modifiers, tick each effect in three
	/// passes against that clean state, restore life and rage from the shares, remove finished
	/// effects, then age item cooldowns. Because everything is rebuilt, a modifier lasts only while
	/// an effect re-applies it in these passes.
	/// </summary>
	protected void UpdateRpgActor()
	{
		// Keep the attribute percentages steady when equiping/unequipping etc
		var life = Mathf.Min(this.life/maximumLife, 1f);
		var rage = Mathf.Min(this.rage/maximumRage, 1f);

		ResetRPGStatus();

        // Animator values are refreshed each tick; in_knockback mirrors isKnockback.
        SetAnimatorFloat("remaining_cast_time", 0);
		SetAnimatorBool("in_knockback", isKnockback);

		_PrepareEffectsForIteration();
		int removeCount = 0; // index into m_effectsToRemove

		#region EffectIterationStep1: tick effects before the update
		// Pre-update pass over the snapshot; the loop stops at the null that ends it.
		for (var i=0;i<m_effectsIteration.Length; ++i)
		{
			var status = m_effectsIteration[i];
			if (status == null)
				break;
			status.effect.Tick(this, status, 16); // pre update values
		}
		#endregion

		#region EffectIterationStep2 : tick the rest of the effects & place removal effects in array
		// Timed effects lose the capped frame time; expired ones and those whose update Tick
		// returns false are queued and skip the rest of this pass.
		for (var i=0;i<m_effectsIteration.Length; ++i)
		{
			var status = m_effectsIteration[i];
			if (status == null)
				break;
	        if (!status.effect.infinite)
			{
				status.timeLeft -= Utils.deltaTimeCap;

				// For AI actors, once real time since the effect was obtained exceeds its
				// duration, a whole duration is subtracted: duration 5, obtained 6 s ago with 1.5
				// s left drops below 0 and the effect is queued.
				if (this is AIController)
				{
					var timeDiff = Time.realtimeSinceStartup - status.timeObtained;
					if (timeDiff > status.effect.duration)
					{
						status.timeLeft -= status.effect.duration;
					}
				}

				if (status.timeLeft <= 0)
				{
					m_effectsToRemove[removeCount++] = status;
					continue;
				}
			}

			if (!status.effect.Tick(this, status, 1)) // update
			{
				m_effectsToRemove[removeCount++] = status;
				continue;
			}
		}
		#endregion

		// Adjust current values based upon their old percentage: current = maximum * %
		if (!isDead)
			this.life = maximumLife * life;

		// Rage is rescaled even for a dead actor, while life above is restored only when alive.
		this.rage = maximumRage * rage;

		#region EffectIterationStep3: tick post update effect values
		// The post-update pass runs over every snapshot entry, including those already queued for
		// removal.
		for (var i=0;i<m_effectsIteration.Length; ++i)
		{
			var status = m_effectsIteration[i];
			if (status == null)
				break;
			status.effect.Tick(this, status, 2); // post update values
		}
		#endregion

		#region EffectIterationFinish: Dispose effect array and begin removal of effects
		// The snapshot is cleared before removals begin.
		_ClearEffectsForIteration();

		for (int i = 0; i < removeCount; ++i)
		{
			var status = m_effectsToRemove[i];
			// A stacking effect removes only this status; a non-stacking one removes every status
			// of the same effect from that source.
			if (status.effect.stacks)
			{
				RemoveEffectStatus(status);
			}
			else
			{
				RemoveRPGEffect(status.effect, status.source);
			}
		}
		_ClearEffectsToRemove();
		#endregion

		#region RemoveItemStatus (for removing cooldown time)
		// Statuses at or below 0 are collected before their time is reduced, so one is removed on
		// the update after it crosses 0; this part uses Time.deltaTime, not the capped frame time
		// used for effects.
		var count = _PrepareItemsForIteration();
		if (count > 0)
		{
			var removeCount2 = 0;
			foreach (Item item in m_itemStatuses.Keys)
			{
				var values = m_itemStatuses.GetValues(item);
				if (values != null)
				{
					foreach (var status in values)
					{
						if (status.cooldownLeft <= 0f)
						{
							m_itemsToRemove[removeCount2++] = status;
						}
						status.cooldownLeft -= Time.deltaTime;
					}
				}
			}

			for (var i = 0; i < removeCount2; ++i)
			{
				var status = m_itemsToRemove[i];
				m_itemStatuses.Remove(status.instance, status);
			}
			_ClearItemsToRemove();
		}
		#endregion

		// The per-frame hit flags are cleared at the end of each RPG update.
		m_takenDamageThisFrame = false;
		m_attackedThisFrame = false;
	}

	/// <summary>
	/// Looks for a child named slots directly under the actor first, then under each descendant in
	/// GetComponentsInChildren order; the first match wins and null means none exists.
	/// </summary>
	protected Transform FindWeaponNode() {
        Transform[] children = gameObject.GetComponentsInChildren<Transform>();
        Transform slotNode = transform.Find("slots");
        if (slotNode == null) {
			for( int i = 0; i < children.Length; i++ ) {
				slotNode = children[ i ].Find( "slots" );
				if( slotNode ) {
					break;
				}
			}
        }

		return slotNode;
    }

    /// <summary>
    /// Shows or hides an item's mesh under the matching slot child of m_slotNode and toggles the
    /// default meshes the opposite way. The mesh is found by meshName, or the item name when
    /// meshName is empty, and offhand meshes carry an o_ prefix. Equipping applies materials,
    /// unequipping removes item FX, and weapon slots also adjust bat. It returns true on every
    /// path, even when a mesh is missing.
    /// </summary>
    protected virtual bool SetVisibleItemModel(Item item, Item.Slot slot, bool value) {
        string meshName = item.meshName;

        if (meshName.Equals(string.Empty)) {
            meshName = item.name;
        }

        if (m_slotNode) {
            switch (slot) {
                case Item.Slot.Mainhand:
                    Transform slot_mainhand = m_slotNode.Find("slot_mainhand");

                    if (slot_mainhand) {
                        Transform mainhand = slot_mainhand.Find(meshName);

                        if (mainhand) {
                            // The renderer is recorded before the mesh is toggled, so
                            // GetLastEquipModel returns the mainhand model while it is shown.
                            SaveActiveWeapon(value, Item.Slot.Mainhand, mainhand.gameObject.GetComponent<SkinnedMeshRenderer>());

                            mainhand.gameObject.SetActive(value);
                            SetVisibleDefault(slot_mainhand, !value);
                            ApplyItemFx(item, value, Item.Slot.Mainhand);
                            ApplyRPGItemBat(item, value, Item.Slot.Mainhand);

                            if (value)
                            {
                                SetMaterialModel(item, mainhand);
                            }
                        }
                        else {
                            Debug.LogError(string.Format("{0} missing mesh {1} for item {2}", name, meshName, item.name));
                        }
                    }
                    break;
                case Item.Slot.Offhand:
                    Transform slot_offhand = m_slotNode.Find("slot_offhand");

                    if (slot_offhand) {
                        Transform offhand = slot_offhand.Find("o_" + meshName);

                        if (offhand) {
                            SaveActiveWeapon(value, Item.Slot.Offhand, offhand.gameObject.GetComponent<SkinnedMeshRenderer>());

                            offhand.gameObject.SetActive(value);
                            SetVisibleDefault(slot_offhand, !value);
                            ApplyItemFx(item, value, Item.Slot.Offhand);

                            // Shields in the offhand leave the offhand interval unchanged.
                            if (!item.isShield)
                            {
                                ApplyRPGItemBat(item, value, Item.Slot.Offhand);
                            }

                            if (value) {
                                SetMaterialModel(item, offhand);
                            }
                        }
                        else {
                            Debug.LogError(string.Format("{0} missing mesh {1} for item {2}", name, meshName, item.name));
                        }
                    }
                    break;
                case Item.Slot.Body:
                    Transform slot_body = m_slotNode.Find("slot_body");
                    Transform slot_neck = m_slotNode.Find("slot_neck");

                    Transform ArmorNeck = null;

                    if (slot_neck) {
                        ArmorNeck = slot_neck.Find("neck");
                        if (ArmorNeck) {
                            // The neck piece is toggled for every body item except one whose mesh
                            // name is default.
                            if (!meshName.Equals("default")) {
                                ArmorNeck.gameObject.SetActive(value);
                            }
                        }
                        else {
                            Debug.LogError(string.Format("{0} missing mesh {1} for item {2}", name, meshName, item.name));
                        }
                    }

                    if (slot_body) {
                        Transform Armor = slot_body.Find(meshName);

                        if (Armor) {
                            Armor.gameObject.SetActive(value);
                            SetVisibleDefault(slot_body, !value);
                            ApplyItemFx(item, value, Item.Slot.Body);

                            if (value) {
                                SetMaterialModel(item, Armor);
                                // armorItemTransform ends up pointing at the most recently
                                // equipped armor piece.
                                armorItemTransform = Armor;
                            }
                        }
                        else {
                            Debug.LogError(string.Format("{0} missing mesh {1} for item {2}", name, meshName, item.name));
                        }
                    }
                    break;
                case Item.Slot.Helm:
                    Transform slot_helm = m_slotNode.Find("slot_helm");
                    bool HelmDisplayEnabled = true; // Only used for players

                    // Players follow the saved helm display setting; other actors show or hide the
                    // helm as requested.
                    if (this is PlayerController && VikingSerialization.settings != null)
                    {
                        HelmDisplayEnabled = VikingSerialization.settings.helmDisplayEnabled;
                    }

                    if (slot_helm) {
                        Transform Helm = slot_helm.Find(meshName);
                       
                        if (Helm) {
                            if(HelmDisplayEnabled)
                            {
                                Helm.gameObject.SetActive(value);
                                SetVisibleDefault(slot_helm, !value);
                                ApplyItemFx(item, value, Item.Slot.Helm);

                                if (value)
                                {
                                    SetMaterialModel(item, Helm);
                                    armorItemTransform = Helm;
                                }
                            }
                            else
                            {
                                // With the display off the helm stays hidden and the default helm
                                // shows, whether equipping or unequipping.
                                Helm.gameObject.SetActive(false);
                                SetVisibleDefault(slot_helm, true);
                            }
                        }
                        else {
                            Debug.LogError(string.Format("{0} missing mesh {1} for item {2}", name, meshName, item.name));
                        }
                    }
                    break;
                case Item.Slot.Boots:
                    Transform slot_boots = m_slotNode.Find("slot_boots");

                    if (slot_boots) {
                        Transform Boots = slot_boots.Find(meshName);

                        if (Boots) {
                            Boots.gameObject.SetActive(value);

                            SetVisibleDefault(slot_boots, !value);
                            ApplyItemFx(item, value, Item.Slot.Boots);

                            if (value) {
                                SetMaterialModel(item, Boots);
                                armorItemTransform = Boots;
                            }
                        }
                        else {
                            Debug.LogError(string.Format("{0} missing mesh {1} for item {2}", name, meshName, item.name));
                        }
                    }
                    break;
                case Item.Slot.Hands:
                    Transform slot_hands = m_slotNode.Find("slot_hands");

                    if (slot_hands) {
                        Transform Hands = slot_hands.Find(meshName);

                        if (Hands) {
                            Hands.gameObject.SetActive(value);
                            SetVisibleDefault(slot_hands, !value);
                            ApplyItemFx(item, value, Item.Slot.Hands);

                            if (value) {
                                SetMaterialModel(item, Hands);
                                armorItemTransform = Hands;
                            }
                        }
                        else {
                            Debug.LogError(string.Format("{0} missing mesh {1} for item {2}", name, meshName, item.name));
                        }
                    }
                    break;
            }

            // Process animation by players
            PawnController p = null;

            // Pawn controllers also register visual skills for the item in this slot.
            if (this is PawnController) {
                p = this as PawnController;

                if (p) {
                    p.RegisterVisualSkill(item, slot, value);
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Dictionary.Add throws on a key already present, so each show must be matched by a hide for
    /// the same slot before the next show.
    /// </summary>
    protected void SaveActiveWeapon(bool value, Item.Slot itemSlot, SkinnedMeshRenderer itemModel)
    {
        // Adds or removes the last active and visible weapon of a given itemSlot
        if (value)
		{
			m_lastEquipModel.Add(itemSlot, itemModel);
		}
		else
		{
			m_lastEquipModel.Remove(itemSlot);
		}
    }

    protected void SetVisibleAll(Transform slot_node, bool visible) {
        for (int i = 0; i < slot_node.childCount; i++) {
            Transform child = slot_node.GetChild(i);

            child.gameObject.SetActive(visible);
        }
    }

    /// <summary>
    /// Toggles every child whose name contains default, not only one named exactly default.
    /// </summary>
    protected void SetVisibleDefault(Transform slot_node, bool visible) {
        for (int i = 0; i < slot_node.childCount; i++) {
            Transform child = slot_node.GetChild(i);

            if (child.name.Contains("default")) {
                child.gameObject.SetActive(visible);
            }
        }
    }

    /// <summary>
    /// Only items with a positive itemBat change the interval: equipping sets the hand's interval
    /// to itemBat, e.g. 0.8, and unequipping restores baseBat. An item with itemBat 0 leaves the
    /// current interval as it is.
    /// </summary>
    protected void ApplyRPGItemBat(Item item, bool value, Item.Slot slot)
    {
        if (value)
        {
            if (item.itemBat > 0)
            {
                if (slot == Item.Slot.Mainhand)
					bat = item.itemBat;
                else
                    batOffHand = item.itemBat;
            }
        }
        else
        {
            if(item.itemBat > 0)
            {
                if (slot == Item.Slot.Mainhand)
					bat = baseBat;
				else
                    batOffHand = baseBat;
            }
        }
    }

    /// <summary>
    /// Only removal happens here; equipping adds no FX through this method.
    /// </summary>
    protected void ApplyItemFx(Item item, bool value, Item.Slot equipedSlot) {
        if (value == false)
        {
            RemoveItemFX(item, equipedSlot);   
        }
    }

    /// <summary>
    /// Spawns the FX on the body marker, moves it to the inventory_fx layer and tracks it under
    /// that marker in m_bodyFX.
    /// </summary>
    protected void ApplyFx(SlotFx slotFX, BodyMarker marker) {	
        GameObject fxObj = FX.Spawn(slotFX.fx, GetBodyMarker(marker), slotFX.stay, true);

        FX fx = fxObj.GetComponent<FX>();
        fx.SetLayer("inventory_fx");

        m_bodyFX.Add(marker, fx);
    }
    
    /// <summary>
    /// FX are matched by their origin prefab. Those flagged stayOnSheated are respawned either way;
    /// the rest fade over 3 seconds, or stop at once with instantFadeout, when sheathed, and
    /// respawn when drawn.
    /// </summary>
    protected void SetItemFxSheathed(Item item, bool sheated, bool instantFadeout = false) {
		if (item)
        {
            foreach (SlotFx slotFx in item.slotFxs)
            {
                HashSet<FX> fxValues = null;

                if (slotFx.stayOnSheated)
                {
                    fxValues = m_itemFX.GetValues(slotFx.marker);
                    if (fxValues != null)
                    {
                        foreach (FX fx in fxValues)
                        {
                            if (fx.origin.Equals(slotFx.fx))
                            {
                                fx.OnSpawn();
                            }
                        }
                    }
                }
                else
                {
                    fxValues = m_itemFX.GetValues(slotFx.marker);
                    if (fxValues != null)
                    {
                        foreach (FX fx in fxValues)
                        {
                            if (fx.origin.Equals(slotFx.fx))
                            {
                                if (sheated)
                                {
                                    if (!instantFadeout)
                                    {
                                        fx.FadeOut(FX.ComponentMask.All, 3.0f);
                                    }
                                    else
                                    {
                                        fx.Stop();
                                    }
                                }
                                else
                                {
                                    fx.OnSpawn();
                                }
                            }
                        }
                    }
                }
            }
		}
	}

    /// <summary>
    /// Offhand items use the Off variants of the ItemA markers, so their FX are looked up there.
    /// Map entries are dropped only after every RemoveFx call, since RemoveFx enumerates those same
    /// sets.
    /// </summary>
    protected void RemoveItemFX(Item item, Item.Slot equipedSlot) {
        if (item) {
			List<SlotFx> removeList = new List<SlotFx>();
            foreach (SlotFx slotFx in item.slotFxs)
            {
                BodyMarker marker = slotFx.marker;

                if (equipedSlot == Item.Slot.Offhand)
                {
					switch( slotFx.marker ) {
						case BodyMarker.ItemA1:
							marker = BodyMarker.ItemA1Off;
							break;
						case BodyMarker.ItemA2:
							marker = BodyMarker.ItemA2Off;
							break;
						case BodyMarker.ItemA3:
							marker = BodyMarker.ItemA3Off;
							break;
						case BodyMarker.ItemA4:
							marker = BodyMarker.ItemA4Off;
							break;
					}
                }
				
				var tmp = RemoveFx(slotFx, marker, true);
				removeList.AddRange(tmp); // remove fx but keep reference to purge list from HashSet later
			}
            
			foreach (SlotFx slotFX in removeList)
			{
				m_itemFX.Remove(slotFX.marker, slotFX.fx); // remove hashset entry
			}
        }
    }

    /// <summary>
    /// Fades each FX spawned from slotFX.fx at the marker, removes infinite ones from the scene,
    /// and returns marker and instance pairs for the caller to drop from its map.
    /// </summary>
    protected List<SlotFx> RemoveFx(SlotFx slotFX, BodyMarker marker, bool isItem = false) {

        HashSet<FX> fxValues = null;

        if (isItem)
        {
            fxValues = m_itemFX.GetValues(marker);
        }
        else
        {
            fxValues = m_bodyFX.GetValues(marker);
        }

		List<SlotFx> removeList = new List<SlotFx>();
		if (fxValues != null)
        {
            foreach (FX fx in fxValues)
            {
                if (fx.origin.Equals(slotFX.fx)) // Find the corresponding fx
                {
                    fx.FadeOut(FX.ComponentMask.All, 3.0f);

                    removeList.Add(new SlotFx(marker, fx));

					if (fx != null && fx.type == FX.FXType.Infinite) {
						fx.RemoveFromScene(true, true);
					}
                }
            }
        }

		return removeList;
	}

	// will register the material, will not change the renderer state in any way
	protected void RegisterOriginalMaterial(Renderer rend)
	{
		// Reading materials in Unity instantiates per-renderer copies, so the stored array holds
		// this renderer's own instances rather than the shared assets Awake recorded.
		if (m_originalMaterials != null)
        {
            if (m_originalMaterials.ContainsKey(rend))
                m_originalMaterials[rend] = rend.materials;
            else
                m_originalMaterials.Add(rend, rend.materials);
        }
	}

  	#region item materials
    /// <summary>
    /// Material layers, later ones winning: the item's meshMaterial, then for each material entry
    /// whose ownerName matches the owner its defaultMaterial, then model entries, where one named
    /// like the item replaces the root material and others go to the child of that name. Assigned
    /// materials get a fade mask if missing and are registered with Game.
    /// </summary>
    protected virtual Renderer SetMaterialModel(Item item, Transform item_model) {

        Renderer r = item_model.gameObject.GetComponent<Renderer>();

        // set actual mesh material
        if (r && item.meshMaterial != null) {
            r.material = item.meshMaterial;
            EnsureMaterialHasFadeMask(r.material);

            Game.RegisterInstantiatedMaterial(r.material);
        }

        // check if ownername matches and set default material for this owner
        Renderer t = null;

        // Only entries for the current owner apply; Equip sets item.owner before it shows the
        // model.
        foreach (ItemMaterial m in item.materials) {
			if (m.ownerName.Equals(item.owner.uniqueName) ) { //match ownername
				if( m.defaultMaterial != null ) {
					r.material = m.defaultMaterial;
                    if (r.material != null)
                    {
                        r.material.SetFloat(Uniforms._XRayFactor, 0f);
                    }
                    EnsureMaterialHasFadeMask(r.material);
					Game.RegisterInstantiatedMaterial(r.material);
				}

				List<ItemEntitiesMaterials> equipMats = m.materials;
				if (equipMats.Count > 0) {
                    foreach (ItemEntitiesMaterials material in equipMats) {
						if (material.modelName.Equals(item.name) ) { //match item model name
							if (material.material == null)
							{
								continue;
							}
								
							r.material = material.material;
                            if (r.material != null)
                            {
                                r.material.SetFloat(Uniforms._XRayFactor, 0f);
                            }
							EnsureMaterialHasFadeMask(r.material);

							Game.RegisterInstantiatedMaterial(r.material);
						}	
						else if (!string.IsNullOrEmpty(material.modelName)) { // apply to the named child model
							Transform tmpModel = item_model.Find (material.modelName);
							if (tmpModel == null) {
								// When no child has that name, the model root itself is used if
								// its own name matches.
								if (item_model.name.Equals(material.modelName)) {
									tmpModel = item_model.transform; //set root element
								}
							}
							
							if (tmpModel != null)
							{
								if (material.material == null)
								{
									continue;
								}

								t = tmpModel.gameObject.GetComponent<Renderer>();
								t.material = material.material;
								if (r.material != null)
								{
									r.material.SetFloat(Uniforms._XRayFactor, 0f);
								}
                                RegisterOriginalMaterial(t); // this child model has its own material
								EnsureMaterialHasFadeMask(t.material);
								Game.RegisterInstantiatedMaterial(t.material);
							}
						}
                    }
                }
            }
        }

        // Registers the root renderer's instanced materials, replacing any earlier entry.
        RegisterOriginalMaterial(r); // keep track for later...

        return r;
    }

    /// <summary>
    /// Only materials with a _FadeMask slot and no texture in it get the game's default fade mask
    /// and the _FADE_MASK keyword.
    /// </summary>
    private void EnsureMaterialHasFadeMask(Material mat)
    {
        if (mat != null && mat.HasProperty(Uniforms._FadeMask) && mat.GetTexture(Uniforms._FadeMask) == null && Game.Instance != null)
        {
            mat.EnableKeyword("_FADE_MASK");
            mat.SetTexture(Uniforms._FadeMask, Game.Instance.defaultFadeMask);
        }
    }
	#endregion

	#region RPG stuff

    protected virtual void _OnProjectileHitPassed() { }

    /// <summary>
    /// Stops the channeling animation and ends the cast through isCasting, which fires the cast-end
    /// callbacks.
    /// </summary>
    protected virtual void _DoCastEnd()
    {
        SetAnimatorBool("channeling", false);
        isCasting = false;
    }

    /// <summary>
    /// Checks if there is any item equiped in the given slot, for two-handed weapons the mainhand slot is the one to check with !
    /// </summary>
    /// <returns>equiped item or null</returns>
    protected Item CheckEquip(Item.Slot slot, int counter = -1) {
        Item[] equipedItems = GetInventoryBySlot(slot);
        // With counter -1 the first item is returned only when the slot array is non-empty and has
        // no null entries, so [ringA, null] gives null. Otherwise counter picks a position, and
        // positions past the end give null.
        if (counter == -1)
        {
            var differentFromCounted = false;
            for (var i = 0; i < equipedItems.Length; ++i)
            {
                if (equipedItems[i] == null)
                    differentFromCounted = true;
            }

            if (equipedItems.Length > 0 && !differentFromCounted)
                return equipedItems.First();
            return null;
        }
        return (counter >= equipedItems.Length) ? null : equipedItems[counter];
    }

    /// <summary>
    /// First stashed item for the slot, or null when there is none.
    /// </summary>
    protected Item CheckStash(Item.Slot slot) {
        Item[] stash = GetStashBySlot(slot);
		if ( stash != null && stash.Length > 0 )
			return stash[ 0 ];
		return null;
	}

    /// <summary>
    /// Turns a raw hit into the amount passed to Actor.OnDamage. Order: attacker miss, evasion,
    /// block, TakenDamage triggers, slay, creature and element bonuses, triple damage, armor,
    /// immunity, resistance, critical, multipliers and difficulty, leech and on-hit procs, mana
    /// shield, absorb and channel interruption. Returning false means the hit was avoided, turned
    /// into healing or came to zero.
    /// </summary>
    protected override bool OnDamage(float damage, GameObject damager, DamageConfig cfg) {
		var isCritical = cfg.forceCritical;
        var isCriticalHit = false;
        var slay = false;
		// Players receive the difficulty damage modifier further down.
		var isPayable = (this is PlayerController);

		RPGActor rpgDamager = null;
		if (damager)
		{
			rpgDamager = damager.GetComponent<RPGActor>();
		}

		// Attacker miss applies only to base attacks and uses the attacker's missChance.
		if ( rpgDamager!=null && cfg.baseAttack && Random.Range( 0, 100 ) < rpgDamager.missChance ) {
			if(InfobarController.Instance) {
                InfobarController.Instance.AddInfobarText(rpgDamager, GFLanguageManager.GetTextValue(23123) /*Missed!*/, GuiInfoBarText.TextType.Damage);
            }

			return false;
		}

        // Evasion needs a hit that is allowed to miss and can be blocked.
        if ( !cfg.noMiss && Random.Range( 0, 100 ) < evasion && cfg.canBeBlocked ) {
			if(InfobarController.Instance) {
                InfobarController.Instance.AddInfobarText(this, GFLanguageManager.GetTextValue(23124) /*Evaded!*/, GuiInfoBarText.TextType.Damage);
            }

            return false;
		}

        // Block needs a positive chance, a base attack, a blockable hit and a known damager; the
        // arc test accepts attackers whose planar angle from facing is at most blockArc, so 30
        // covers 30 degrees to either side.
        if ( !cfg.noMiss && block > 0 && cfg.baseAttack && cfg.canBeBlocked && (bool) damager ) {
            if (Random.Range( 0, 100 ) < block ) {
                Vector3 dir = damager.transform.position - transform.position;
                Vector3 toOtherPlanar = Vector3.ProjectOnPlane( dir, Vector3.up );
                Vector3 forwardPlanar = Vector3.ProjectOnPlane( transform.forward, Vector3.up );

                // blocking works only from the side we are looking at
                if( Vector3.Angle( toOtherPlanar, forwardPlanar ) % 360 <= blockArc ) {
                    PawnController pwn = GetComponent<PawnController>();

                    if( pwn ) {
                        if( pwn.onBlockEffect ) {
                            FX.Spawn(pwn.onBlockEffect, attackTransform, false, true); // attackTransform holds the item
                        }
                    }

                    InfobarController.Instance.AddInfobarText(this, GFLanguageManager.GetTextValue(2173) /*Blocked!*/, GuiInfoBarText.TextType.Info);
                    return false;
                }
            }
        }

        // TakenDamage triggers fire once the hit got past miss, evasion and block, before slay and
        // immunity checks.
        ProcessTriggeredSkills(RPGSkill.SkillEvent.TakenDamage);

		if (rpgDamager != null)		
		{
            // A raging attacker marks the hit critical for m_lastDamageWasCritical only; the
            // critical multiplier and critical procs depend on isCriticalHit below.
            if (rpgDamager.isRaging)
            {
                isCritical = true;
            }

		    // Slay kills outright and returns false; a slay-immune target shows a message and
		    // takes the hit normally.
		    if( Random.Range( 0, 100 ) < rpgDamager.slay && cfg.damageType == DamageType.Physical && cfg.baseAttack ) {
                if (!IsImmuneAgainst(ImmunityType.Slay)) {
                    slay = true;
					InfobarController.Instance.AddInfobarText(this, GFLanguageManager.GetTextValue(202852) /*Slay!*/, GuiInfoBarText.TextType.Damage, false, cfg.elementType);
                    Kill();

                    return false;
                }
                else {
                    InfobarController.Instance.AddInfobarText(this, GFLanguageManager.GetTextValue(202851) /*Slay immune!*/, GuiInfoBarText.TextType.Info);
                }
			}
		}

	    m_lastDamageWasSlay = slay;
		if( rpgDamager != null ) {
			// The flat bonus against this actor's creature type is added before the multiplier,
			// e.g. 100 + 20 with 1.5 gives 180; the element bonus is added after.
			damage += rpgDamager.GetDamageAgainst( creatureType );
		}

		if( rpgDamager != null ) {
			damage *= rpgDamager.GetDamageMultiplierAgainst( creatureType );
		}
		damage += GetElementBonusDamage(cfg.elementType);

		// triple damage effect
		if ((rpgDamager != null) && cfg.baseAttack && Random.Range( 0, 100 ) < rpgDamager.tripleDamageChance ) {
            // Triple damage is an extra hit of three times the damage so far, with miss, block,
            // push and hit animation turned off; the original hit then continues as well.
            var newConfig = new DamageConfig();

		    newConfig = cfg;
            newConfig.canBeBlocked = false;
            newConfig.hitAnimation = false;
            newConfig.noMiss = true;
            newConfig.noPush = true;
            newConfig.source = DamageSource.None;

            DealDamage( damage * 3, rpgDamager.gameObject, newConfig);
		}

        var rawDamage = damage;

        // Base attacks are divided by the attacker's interval (bat / attackSpeed) before armor,
        // e.g. 100 with bat 1 and attackSpeed 2 becomes 200, and are multiplied back by that
        // interval further down.
        if( rpgDamager != null && cfg.baseAttack )
            rawDamage = damage / (rpgDamager.bat / rpgDamager.attackSpeed);

        // Armor adds the bonus this actor holds against the attacker's creature type.
        var actorArmor = armor;
        // add actor armor against the damager creature type if exists
        if (rpgDamager != null)
            actorArmor += GetArmorAgainst(rpgDamager.creatureType);

        // Armor curve for non-Pure damage: 10 * (d + 30) * (d + 30) / (d + 30 + (armor + 30) *
        // 38.5). With d = 100 and armor 65 that is 10 * 130 * 130 / 3787.5, about 44.6; d = 0 with
        // armor 1 still gives about 7.4.
        if ( cfg.damageType != DamageType.Pure)
            rawDamage = 10*(rawDamage + 30) * ((rawDamage + 30) / (rawDamage + 30 + (actorArmor+30)*38.5f));

        // Element immunity is checked after the armor step and ends the hit with an Immune text.
        if( _HasElementalImmunity(cfg.elementType) ) {
            InfobarController.Instance.AddInfobarText(this, GFLanguageManager.GetText(2171)/*Immune*/, GuiInfoBarText.TextType.Damage, false, cfg.elementType);
            return false;
        }

        // While a shield has points left, element resistance is treated as 0.
        float elementResistance = hasShield && shield > 0 ? 0 : GetElementResistance( cfg.elementType );
        // Resistance from 99.9 to 100.1 counts as immunity.
        if(elementResistance > 99.9f && elementResistance < 100.1f)
        {
            InfobarController.Instance.AddInfobarText(this, GFLanguageManager.GetText(2171)/*Immune*/, GuiInfoBarText.TextType.Damage, false, cfg.elementType);
            return false;
        }

        // Below 100 the share is removed, so 25 turns 40 into 30; negative values add, so -20
        // turns 40 into 48; above 100.1 the hit heals instead, scaled by the attacker's interval
        // and the excess, so 150 heals by half of that. Exactly 0 leaves the damage unchanged.
        if ( elementResistance > 0 && elementResistance < 100 ) {
            elementResistance = elementResistance / 100f;
            rawDamage -= rawDamage * elementResistance;
        } else if ( elementResistance < 0 ) {
            elementResistance = -elementResistance/100;
            rawDamage += rawDamage * elementResistance;
        } 
        else if (elementResistance > 100) // more than 100% resistance heals the actor
        {
            float heal = rawDamage;
            if (rpgDamager != null)
            {
                heal = rawDamage * (rpgDamager.bat / rpgDamager.attackSpeed) * ((elementResistance - 100) / 100);
            }

            OnHeal(heal);
            return false;
        }

		// A critical needs a base attack from an RPG attacker: one roll must beat
		// criticalImmunity, a second must fall under the attacker's criticalChance, and the target
		// must not be critical immune. A multiplier of 1 or less is skipped.
		if((rpgDamager != null) && cfg.baseAttack) {
            if( Random.Range( 0, 100 ) > criticalImmunity ) {
                if( Random.Range( 0, 100 ) < rpgDamager.criticalChance ) {
                    if (!IsImmuneAgainst(ImmunityType.Critical))
                    {
                        var critMul = rpgDamager.criticalMultiplier;

                        if (critMul > 1)
                        {
                            isCritical = true;
                            rawDamage *= critMul;
                            isCriticalHit = true;
                        }
                    }
                    else {
                        InfobarController.Instance.AddInfobarText(this, GFLanguageManager.GetTextValue(2171) /*Immune!*/, GuiInfoBarText.TextType.Info);
                    }
                }
			}
		}

		m_lastDamageWasCritical = isCritical;

		damage = rawDamage;
        // The config's final multiplier applies here; a result of 0 or less ends the hit as
        // Immune.
        damage *= cfg.finalDamageMultiplier;

        if (damage <= 0)
        {
            InfobarController.Instance.AddInfobarText(this, GFLanguageManager.GetText(2171) /*Immune!*/, GuiInfoBarText.TextType.Damage, false, cfg.elementType);
            return false;
        }

        // For base attacks the interval division from before the armor step is undone, starting
        // again from rawDamage.
        if(rpgDamager != null && cfg.baseAttack) {
            damage = rawDamage * (rpgDamager.bat / rpgDamager.attackSpeed);
        }

        // Incoming damage increase/decrease before any lifesteal etc has been calculated.
	    cfg.damageMultiplierDamage = damage * recieveDamageMultiplier - damage;
		// The change this causes was stored in cfg.damageMultiplierDamage just above, e.g. 100
		// with 1.2 records 20.
		damage *= recieveDamageMultiplier;

		if (isPayable)
		{
			// Only players take the difficulty modifier.
			damage *= GameStats.getDifficultyDamageModifier();
		}

        // Leech uses the life actually lost, capped at current life, while return damage uses the
        // full amount.
        float lost = damage;

        // cannot deal more damage than actors life
        if( m_life - lost < 0 )
            lost = m_life;

        // Forced lifesteal rolls inclusively (<=) and heals the given percent of the life lost.
        if (rpgDamager != null && cfg.forcedLifestealChance > 0 && Random.Range(0, 100) <= cfg.forcedLifestealChance)
        {
            var forcedLifesteal = lost * (cfg.forcedLifestealPercentage / 100);
            if (forcedLifesteal > 0)
            {
                rpgDamager.OnHeal(forcedLifesteal);
            }
        }

		// Leech example: 40 life lost with lifesteal 0.1 heals 4; critical lifesteal adds only on
		// a real critical hit, and manasteal goes to mana.
		if(rpgDamager != null && cfg.baseAttack) {
            var _lifesteal = rpgDamager.lifesteal;
            var lifesteal = lost * _lifesteal;
			
            if (lifesteal > 0)
                rpgDamager.OnHeal(lifesteal);

            _lifesteal = rpgDamager.criticalLifesteal;
            lifesteal = lost * _lifesteal;

            if (lifesteal > 0 && isCriticalHit)
                rpgDamager.OnHeal(lifesteal);

            _lifesteal = rpgDamager.manasteal;
            lifesteal = lost * _lifesteal;
            if (lifesteal > 0)
                rpgDamager.AddMana(lifesteal);

			// Returned hits are dealt with canBeReturned false, so they cannot come back again,
			// and they cannot miss or be blocked.
			if (returnDamage > 0 && cfg.canBeReturned && !IsImmuneAgainst(ImmunityType.ReturnDamage))
			{
				var c = new DamageConfig(cfg);
				c.canBeReturned = false;
				c.canBeBlocked = false;
				c.hitAnimation = false;
				c.noMiss = true;
				c.noPush = true;
				c.source = DamageSource.ReturnDamage;
				rpgDamager.DealDamage(damage * returnDamage, gameObject, c);
			}

            if (randomReturnDamageChance > 0 && randomReturnDamageBonus > 0 && cfg.canBeReturned && Random.Range(0, 100) < randomReturnDamageChance)
            {
                var c = new DamageConfig(cfg);
                c.canBeReturned = false;
                c.canBeBlocked = false;
                c.hitAnimation = false;
                c.noMiss = true;
                c.noPush = true;
                c.source = DamageSource.ReturnDamage;
                rpgDamager.DealDamage(damage * randomReturnDamageBonus, gameObject, c);
            }

			// Stun, slow and knockback each roll separately against the attacker's chances.
			if( Random.Range( 0, 100 ) < rpgDamager.stunChance ) {
				OnStun( rpgDamager.stunDuration, rpgDamager.gameObject );
			}

			if( Random.Range( 0, 100 ) < rpgDamager.enemySlowChance ) {
				OnSlow( rpgDamager.enemySlow, rpgDamager.enemySlowDuration, rpgDamager.gameObject );
			}

			if( Random.Range( 0, 100 ) < rpgDamager.knockbackChance ) { 
                var cfg1 = new KnockbackConfig();

                cfg1.force = rpgDamager.knockback;
                cfg1.source = attackTransform.position;
                cfg1.distanceFactor = 1f;
                cfg1.type = KnockbackType.NavMesh;
                cfg1.duration = 0.5f;
				cfg1.origin = damager;
				
				OnKnockback( cfg1 );
            }

			// A real critical fires this actor's CriticalHit triggers and the attacker's
			// LandedCriticalHit triggers.
			if (isCriticalHit) {
                ProcessTriggeredSkills( RPGSkill.SkillEvent.CriticalHit );
                rpgDamager.ProcessTriggeredSkills(RPGSkill.SkillEvent.LandedCriticalHit);
            }
		}

		// Mana shield example: 100 damage with manaShieldValue 0.3 moves 30 to mana, or only what
		// mana holds; shares under 1 are ignored.
		if (Random.Range(0, 100) < manaShieldChance)
        { 
			var amountToMana = damage * manaShieldValue;
			if ( amountToMana >= 1 ) {
                if(mana < amountToMana) {
                    amountToMana = mana;
                }

                damage -= amountToMana;

                SpendMana (amountToMana);
            }
		}

        // ================ ABSORB DAMAGE ================
        if (absorbDamageValue > 0.0001f)
        {
            // Absorb removes its share after the mana shield, e.g. 0.2 turns 70 into 56.
            var amountHit = damage * absorbDamageValue;
            damage -= amountHit;
        }

        // Handle channeling breaking
        if ( isChanneling ) {
            // Channeled skills with Damage interruption end on any hit that reaches this point.
            ChanneledRPGSkill ch = m_castSkill as ChanneledRPGSkill;

            if( ch.interruption == ChanneledRPGSkill.InterruptionType.Damage ) {
                _DoCastEnd();
            }
        }

        // Set only for hits that were not avoided; UpdateRpgActor clears it.
        m_takenDamageThisFrame = true;

        return base.OnDamage(damage, damager, cfg);
    }

    /// <summary>
    /// Adds a second label when the element resistance lies between 69.9 and 99.9, using the same
    /// shield rule as OnDamage.
    /// </summary>
    public override void ShowDamageText( string damageText, bool isCritical, ElementType elementyType ) {
        base.ShowDamageText( damageText, isCritical, elementyType );
        float elementResistance = hasShield && shield > 0 ? 0 : GetElementResistance( elementyType );
        if(elementResistance > 69.9 && elementResistance < 99.9f)
        {
			InfobarController.Instance.AddInfobarText(this, GFLanguageManager.GetText(202834), GuiInfoBarText.TextType.Damage, false, elementyType); // Showing vulnerable
        }
    }

	/// <summary>
	/// Each type passes a fixed factor to one attribute's GetModifier; mana regeneration uses
	/// GetManaRegenModifier instead, and dual-wielding players use a smaller attack speed factor,
	/// 0.0015 instead of 0.0025.
	/// </summary>
	public float GetModifier( ModifierType modifierType ) {
		switch( modifierType ) {
			case ModifierType.StrengtElementResistance:
				return rpgStrength.GetModifier( 0.2f );
			case ModifierType.WillpowerElementResistance:
				return rpgWillpower.GetModifier( 0.2f );
			case ModifierType.EnduranceElementResistance:
				return rpgEndurance.GetModifier( 0.2f );
			case ModifierType.WarriorDamage:
				return rpgStrength.GetModifier( 0.45f );
			case ModifierType.HunterDamage:
				return rpgAgility.GetModifier( 0.3f );
			case ModifierType.MageDamage:
				return rpgWillpower.GetModifier( 0.3f );
			case ModifierType.DemonDamage:
				return rpgEndurance.GetModifier( 0.3f );
			case ModifierType.CriticalMultiplier:
				return rpgStrength.GetModifier( 0.5f );
			case ModifierType.CriticalChance:
				return rpgAgility.GetModifier( 0.1f );
			case ModifierType.Health:
				return rpgEndurance.GetModifier( 10f );
			case ModifierType.Mana:
				return rpgWillpower.GetModifier( 10f );
			case ModifierType.HealthRegeneration:
				return rpgEndurance.GetModifier( 0.1f );
			case ModifierType.ManaRegeneration:
				return rpgWillpower.GetManaRegenModifier(0.2f);
			case ModifierType.AttackSpeed:
				return (this is PlayerController && ((PlayerController)this).isDualWield) ? rpgAgility.GetModifier( 0.0015f ) : rpgAgility.GetModifier( 0.0025f );
            case ModifierType.WillpowerSkillDamage:
                return rpgWillpower.GetModifier(0.005f);
        }
		return 0;
	}
	
	/// <summary>
	/// Only players add attribute bonuses: blunt, pierce and slash take magicInc from strength,
	/// fire, ice, lightning and earth take willInc from willpower, and poison, dark and divine take
	/// resInc from endurance. None returns 0.
	/// </summary>
	public float GetBaseElementResistance(ElementType element_type) {
		float magicInc = 0;
		float willInc = 0;
		float resInc = 0;

		if (this is PlayerController)
		{
			magicInc = GetModifier(ModifierType.StrengtElementResistance);
			willInc = GetModifier(ModifierType.WillpowerElementResistance);
			resInc = GetModifier(ModifierType.EnduranceElementResistance);
		}
		switch(element_type)
		{
			case ElementType.Blunt:
				return _bluntResistance + magicInc;
			case ElementType.Pierce:
				return _pierceResistance + magicInc;
			case ElementType.Slash:
				return _slashResistance + magicInc;
			case ElementType.Fire:
				return _fireResistance + willInc;
			case ElementType.Ice:
				return _iceResistance + willInc;
			case ElementType.Lightning:
				return _lightningResistance + willInc;
            case ElementType.Earth:
                return _earthResistance + willInc;
            case ElementType.Poison:
				return _poisonResistance + resInc;
            case ElementType.Dark:
                return _darkResistance + resInc;
            case ElementType.Divine:
                return _divineResistance + resInc;
		}
		return 0;
	}

	public float GetElementResistanceBonusPerLevel(ElementType element_type) {
		switch(element_type)
		{
		case ElementType.Blunt:
			return _bluntResistancePerLevel;
		case ElementType.Pierce:
			return _pierceResistancePerLevel;
		case ElementType.Slash:
			return _slashResistancePerLevel;
		case ElementType.Fire:
			return _fireResistancePerLevel;
		case ElementType.Ice:
			return _iceResistancePerLevel;
		case ElementType.Lightning:
			return _lightningResistancePerLevel;
		case ElementType.Earth:
			return _earthResistancePerLevel;
		case ElementType.Poison:
			return _poisonResistancePerLevel;
        case ElementType.Dark:
            return _darkResistancePerLevel;
        case ElementType.Divine:
            return _divineResistancePerLevel;
		}
		return 0;
	}

    // actual element resistance
    public float GetElementResistance(ElementType element_type) {
		// (base + bonus + level * per-level) * multiplier, e.g. (10 + 5 + 10 * 1) * 1.2 = 30 at
		// level 10. An array too short for the element counts as a bonus of 1 and a multiplier of
		// 1.
		float resistance = 
			(GetBaseElementResistance(element_type)
			 + ( elementResistanceBonus.Length > (int) element_type ? elementResistanceBonus[ (int) element_type ] : 1 )
			 + level*GetElementResistanceBonusPerLevel(element_type) )
			* ( elementResistanceMultiplier.Length > (int) element_type ? elementResistanceMultiplier[ (int) element_type ] : 1 );
		
		return resistance;
	}

    // actual element resistance
    public float GetElementResistanceUnityEditor(ElementType element_type)
    {
        // Same formula, but also tolerates null arrays, as found before Awake allocates them.
        float resistance =
            (GetBaseElementResistance(element_type)
             + (elementResistanceBonus != null && elementResistanceBonus.Length > (int)element_type ? elementResistanceBonus[(int)element_type] : 1)
             + level * GetElementResistanceBonusPerLevel(element_type))
            * (elementResistanceMultiplier != null && elementResistanceMultiplier.Length > (int)element_type ? elementResistanceMultiplier[(int)element_type] : 1);

        return resistance;
    }

    // element damage
    public float GetElementBonusDamage(ElementType element_type) {
		// Indexes the arrays directly, so it needs Awake to have allocated them.
		return elementDamageBonus[(int)element_type] * elementDamageMultiplier[(int)element_type];
	}

    /// <summary>
    /// Null when no weapon model is recorded for the slot.
    /// </summary>
    public SkinnedMeshRenderer GetLastEquipModel(Item.Slot itemSlot) {
        if (m_lastEquipModel.ContainsKey(itemSlot))
        {
            return m_lastEquipModel[itemSlot];
        }

        return null;
    }

    protected abstract void TriggerKnockback(); // Depends on actor type

    public enum KnockbackType {
        NavMesh,
        NavMeshFalling, // from smth high
        Physical
    }

    // knockback config
    public struct KnockbackConfig {
        public float force;
        public Vector3 source;
        public float distanceFactor;
        public KnockbackType type;
        public float duration;
        public GameObject origin;
        public float scatterDamage;
    }

    protected static float KnockbackTimeout = 1.0f;

    /// <summary>
    /// Refused when dead, already knocked back, immune or in an uninterruptible cast; otherwise the
    /// cast ends, the config is stored for the subclass's TriggerKnockback, and pending hit, attack
    /// and stun triggers are reset.
    /// </summary>
    public virtual bool OnKnockback(KnockbackConfig cfg) {
        if (isDead)
            return false;

        if (isKnockback)
            return false;

        if (IsImmuneAgainst(ImmunityType.Knockback))
            return false;

		if (!isCastingInterruptable)
		{
			return false;
		}

		isCasting = false;
        isKnockback = true;
        m_knockbackConfig = cfg;
        TriggerKnockback();

        ResetAnimatorTrigger("hit");
        ResetAnimatorTrigger("attack");
        ResetAnimatorTrigger("stun");

        return true;
    }

    // Can be triggered multiple times! renew the fear timer field
    public virtual void OnFear(float time) {
        if (isDead)
            return;

        // The feared message is shown before the cast check, so an uninterruptible caster still
        // gets it; only AIController actors get the fear timer, animation and FX.
        if (IsImmuneAgainst(ImmunityType.Fear))
        {
            InfobarController.Instance.AddInfobarText(this, GFLanguageManager.GetTextValue(203924) /*Feared immune!*/, GuiInfoBarText.TextType.Info);
            return;
        }
		else
		{
			InfobarController.Instance.AddInfobarText(this, GFLanguageManager.GetTextValue(204242) /*Feared!*/, GuiInfoBarText.TextType.Info);
		}

		if (!isCastingInterruptable)
		{
            return;
        }		
		isCasting = false;

		AIController ai = this as AIController;
        if (ai)
        {
            ResetAnimatorTrigger("idle");
            SetAnimatorTrigger("fear");
            ai.fearTimer = time;
            if (Game.Instance && Game.Instance.fearFx)
            {
                FX.Spawn(Game.Instance.fearFx, transform);
            }

            InfobarController.Instance.AddInfobarText(this, GFLanguageManager.GetTextValue(203049) /*Feared!*/, GuiInfoBarText.TextType.Info);
        }		
	}

	/// This method stuns the actor for the given duration seconds
	/// returns if stun was activated or not 
	public virtual bool OnStun(float duration, GameObject hitter) {
		// Refused when dead, immune, on a stunImunity roll or in an uninterruptible cast. The stun
		// is a fresh timed effect with a Stun attribute applied with the hitter as source; without
		// a hitter it is applied only when duration is 0 or less.
		if (isDead)
			return false;

        if (IsImmuneAgainst(ImmunityType.Stun))
        {
            InfobarController.Instance.AddInfobarText(this, GFLanguageManager.GetTextValue(203925) /*Stunned immune!*/, GuiInfoBarText.TextType.Info);
            return false;
        }

        if (Random.Range(0, 100) < stunImunity)
        {
            InfobarController.Instance.AddInfobarText(this, GFLanguageManager.GetTextValue(2171) /*Immune!*/, GuiInfoBarText.TextType.Info);
            return false;
        }
			
        if (!isCastingInterruptable) {
			return false;
        }

        RPGEffect effect = new RPGEffect();
        effect.duration = duration;
        effect.infinite = false;

        RPGEffectAttribute st = new RPGEffectAttribute();
        st.type = RPGEffectAttribute.RPGAttributeType.Stun;
        effect.attributes.Add(st);

        if (hitter) {
            AddRPGEffect(effect, hitter, hitter.transform.position);
		} else if (duration <= 0) {
            AddRPGEffect(effect, null);
        }

		return true;
	}
	#endregion

    #region Actor

    public virtual void OnRpgAttributeApply(RPGEffectAttribute attr) { }

    public virtual void OnRpgAttributeRemove(RPGEffectAttribute attr) { }

    /// This method slows RPG Actor.
    public bool OnSlow(float value, float duration, GameObject hitter) {
        // Same pattern as OnStun with a Slow attribute carrying value, without an immunity roll.
        if (isDead)
            return false;

        if (IsImmuneAgainst(ImmunityType.Slow))
            return false;

        if (!isCastingInterruptable)
            return false;		

		RPGEffect effect = new RPGEffect();
        effect.duration = duration;
        effect.infinite = false;

        RPGEffectAttribute st = new RPGEffectAttribute();
        st.type = RPGEffectAttribute.RPGAttributeType.Slow;
        st.value = value;

        effect.attributes.Add(st);

        if (hitter) {
            AddRPGEffect(effect, hitter, hitter.transform.position);
        } else if (duration <= 0) {
            AddRPGEffect(effect, null);
        }

        return true;
    }

    /// <summary>
    /// Restarts the stun animation, cancelling pending hit and stun_end triggers.
    /// </summary>
    public void ApplyStunAnimation()
    {
        ResetAnimatorTrigger("hit");
        ResetAnimatorTrigger("stun_end");
        SetAnimatorTrigger("stun_start");
    }

    #endregion

    // status stuff
    public override void OnHeal(float heal) {
        base.OnHeal (heal * healingMultiplier);
    }

    /// <summary>
    /// Triggered auras are registered under both their start and end events with a new helper
    /// wrapping m_aura; always-active auras register nothing.
    /// </summary>
    public override void EnableAura(AuraRPGSkill aura, BodyMarker auraPoint) {
        base.EnableAura(aura, auraPoint);

		// For triggered auras the skill is added to the dictionary, enabling triggering
        if (aura == null || m_aura == null ) {
            return;
        }

        RPGSkillHelper helper = new RPGSkillHelper(m_aura);

        if (!m_aura.alwaysActive)
        {
            if (m_aura.startEvent != RPGSkill.SkillEvent.None)
                m_triggeredSkills.Add(m_aura.startEvent, helper);

            if (m_aura.endEvent != RPGSkill.SkillEvent.None)
                m_triggeredSkills.Add(m_aura.endEvent, helper);
        }
    }

    /// <summary>
    /// Removes the aura's trigger entries, then disables the aura through the base actor.
    /// </summary>
    public void DisableAuraInstance(AuraRPGSkill aura) {
        if (aura == null || m_aura == null) {
            return;
        }

        RPGSkillHelper helper = new RPGSkillHelper(m_aura);

        if (!m_aura.alwaysActive)
        {
            // Remove triggers
            if ((m_aura.startEvent) != RPGSkill.SkillEvent.None)
                m_triggeredSkills.Remove(m_aura.startEvent, helper);

            if ((m_aura.endEvent) != RPGSkill.SkillEvent.None)
                m_triggeredSkills.Remove(m_aura.endEvent, helper);
        }

        DisableAura();
    }

	/// <summary>
	/// Applies an effect and returns its status, or null when refused. Order: pick check (skipped
	/// while deserializing), null and chance checks, visual bookkeeping, base hook and effect.Hit,
	/// a second pick check, same-source checks, then effect.Apply. Hit runs on every accepted call,
	/// also when the outcome is only a refreshed timer.
	/// </summary>
	public override RPGEffectStatus AddRPGEffect(RPGEffect effect, GameObject source, Vector3 point, Projectile proj = null)
	{
        Actor rpgSourceActor = source.GetComponent<Actor>();
        // If entity is not pickable/targettable - return
        if ( !_CanPickActor(this,rpgSourceActor) && !VikingSerialization.isDeserializing) {
            return null;
        }

        if( effect == null ) {
            return null;
        }

        // The roll is 0 to 99 and the effect is dropped when it is above chance, so chance 30
        // keeps rolls 0 to 30; chance 100 or more skips the roll.
        if (effect.chance < 100 && Random.Range(0, 100) > effect.chance)
        {
            return null;
        }

        // Any effect arriving turns on the per-frame RPG update.
        m_rpgUpdateEnabled = true;

        RPGEffectStatus status = new RPGEffectStatus();
        status.source = source; // Caster
        status.effect = effect;
        status.timeLeft = effect.GetRealDuration(this);
        // Statuses flagged givenByAddedActorAllPuppetsEffect take timeObtainedOverride instead of
        // the current real time.
        status.timeObtained = status.effect.givenByAddedActorAllPuppetsEffect ? status.effect.timeObtainedOverride : Time.realtimeSinceStartup;
        
        if (effect.infinite || effect.GetRealDuration(this) > 0)
        {
            if (effect.visualEffect != VisualEffectType.None)
            {
                m_visualEffects.Add(status, effect.visualEffect);
                m_visualEffectsByType[(int)effect.visualEffect]++;
            }
        }
        
        base.AddRPGEffect(effect, source, point, proj);
        effect.Hit(this, source, point, proj);

        // check again after the effect hit, the actor may have left the level
        if (!_CanPickActor(this, rpgSourceActor) && !VikingSerialization.isDeserializing)
        {
            return null;
        }

        // Check for previous statuses from the same source
        if (source != null)
        {
            var res = m_effects.GetValues(source);
            if (res != null)
            {
                // Non-stacking: an existing status of the same effect from the same source gets
                // its timer refreshed and is returned, and the new status's visual count is
                // undone.
                if (!effect.stacks)
                {
                    foreach (var eff in res)
                    {
                        if (eff.effect.guid == effect.guid)
                        {
                            eff.timeLeft = effect.GetRealDuration(this);
                            if (effect.visualEffect != VisualEffectType.None)
                            {
                                m_visualEffects.Remove(status);
                                m_visualEffectsByType[(int)effect.visualEffect]--;
                            }

                            return eff;
                        }
                    }
                }
                else
                {
                    // Stacking with a cap: at maxStacks matching statuses the last one found is
                    // returned and nothing new is stored; -1 means no cap.
                    if (effect.maxStacks != -1)
                    {
                        // effect.stacks = true means that multiple statuses of this rpgeffect can come from this source
                        int countStacksOfMatchingEffects = 0;
                        RPGEffectStatus statusForMatchingEffect = null;
                        foreach (var eff in res)
                        {
                            // Skip if this is not the right effect
                            if (eff.effect.guid != effect.guid)
                                continue;

                            countStacksOfMatchingEffects++;
                            statusForMatchingEffect = eff;
                        }
                            
                        if (countStacksOfMatchingEffects >= effect.maxStacks)
                        {
                            return statusForMatchingEffect;
                        }
                    }
                }
            }
        }

		// Only infinite or timed effects are stored; when Apply returns false the visual count is
		// undone and the unstored status is still returned.
		if( effect.infinite || effect.duration > 0 ) {
			if( effect.Apply( this, status ) ) {
				m_effects.Add( source, status );

                if(addRPGEffect != null)
                    addRPGEffect.Invoke( status );

                if (this is AIController)
                {
                    ((AIController)this).SetHealthBar(false);
                }
            } else {
				if (effect.visualEffect != VisualEffectType.None)
				{
					m_visualEffects.Remove(status);
					m_visualEffectsByType[( int ) effect.visualEffect]--;
				}
			}

			return status;
		} else {
			return null;
		}
	}

    /// <summary>
    /// Removes every status of this effect, matched by guid, from this source; they are collected
    /// first because removal edits the set.
    /// </summary>
    public override void RemoveRPGEffect(RPGEffect effect, GameObject source) {
        base.RemoveRPGEffect(effect, source);

        var res = m_effects.GetValues(source);
        if (res != null)
        {
            HashSet<RPGEffectStatus> tempForRemoving = new HashSet<RPGEffectStatus>();
            foreach (var eff in res)
            {
                if (eff.effect.guid == effect.guid)
                {
                    tempForRemoving.Add(eff);
                }
            }

            foreach (var status in tempForRemoving)
            {
                RemoveEffectStatus(status);
            }
        }
    }

    // Removes at most removeSameStatusesCount statuses of the given effect from the source
    public override void RemoveRPGEffect(RPGEffect effect, GameObject source, int removeSameStatusesCount) {
        // Which matching statuses are taken is not defined, since HashSet enumeration order is
        // unspecified.
        base.RemoveRPGEffect(effect, source, removeSameStatusesCount);

        int numStatusesRemoved = 0;

        var res = m_effects.GetValues(source);
        if (res != null)
        {
            HashSet<RPGEffectStatus> tempForRemoving = new HashSet<RPGEffectStatus>();
            foreach (var eff in res)
            {
                if (eff.effect.guid == effect.guid)
                {
                    tempForRemoving.Add(eff);
                    numStatusesRemoved++;

                    if (numStatusesRemoved >= removeSameStatusesCount)
                        break;
                }
            }

            foreach (var status in tempForRemoving)
            {
                RemoveEffectStatus(status);
            }
        }
    }

    public override void RemoveRPGEffect(GameObject source) {
        // Copies the source's status set before removal, because RemoveEffectStatus edits it.
        base.RemoveRPGEffect(source);

        if (source == null)
            return;
		
        if (m_effects != null && m_effects.Count > 0 && m_effects.GetValues(source) != null) {
            HashSet<RPGEffectStatus> tempForRemoving = new HashSet<RPGEffectStatus>(m_effects.GetValues(source));
			if( tempForRemoving != null ) {
				foreach( var status in tempForRemoving) {
					RemoveEffectStatus( status );
				}
			}
		}
    }

	/// <summary>
	/// True when any live status has an attribute of this type.
	/// </summary>
	public bool HasRPGAttributeOfType(RPGEffectAttribute.RPGAttributeType type)
	{
		var statuses = m_effects.Values;

		foreach (var hashSet in statuses)
		{
			foreach (var status in hashSet)
			{
				var effect = status.effect;

				if (effect.ContainsAttributeOfType(type))
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// First matching effect in enumeration order, or null.
	/// </summary>
	public RPGEffect GetRpgEffectByAttributeType(RPGEffectAttribute.RPGAttributeType type)
	{
		var statuses = m_effects.Values;
		foreach (var hashSet in statuses)
		{
			foreach (var status in hashSet)
			{
				var effect = status.effect;
				if (effect.ContainsAttributeOfType(type))
				{
					return effect;
				}
			}
		}

		return null;
	}

    /// <summary>
    /// Returns null rather than an empty list when nothing is shared.
    /// </summary>
    public List<RPGEffectStatus> GetSharedRpgEffects()
    {
        List<RPGEffectStatus> outputList = new List<RPGEffectStatus>();
        var statuses = m_effects.Values;

        foreach (var hashSet in statuses)
        {
            foreach (var status in hashSet)
            {
                if (status.effect.allPuppetsAffected)
				{
                    outputList.Add(status);
                }
            }
        }

        return outputList.Count > 0 ? outputList : null;
    }

	/// <summary>
	/// Counts statuses, so two stacks of one effect count twice.
	/// </summary>
	public int CountRPGAttributeOfType(RPGEffectAttribute.RPGAttributeType type)
	{
		int count = 0;
		var statuses = m_effects.Values;

		foreach (var hashSet in statuses)
		{
			foreach (var status in hashSet)
			{
				var effect = status.effect;
				if (effect.ContainsAttributeOfType(type))
				{
					count++;
				}
			}
		}

		return count;
	}

    /// <summary>
    /// Only the required level is checked here; subclasses may add rules.
    /// </summary>
    public virtual bool CanEquip(Item item, Item.Slot slot, bool showRequiredMessage) {
        bool canEquip = (item.requiredLvl <= level);
        if (!canEquip && showRequiredMessage)
        {
            MessageBox.Show(string.Format(GFLanguageManager.GetTextValue(90048), item.requiredLvl));
        }
        return canEquip;
    }

    /// <summary>
    /// Equips a newly taken item when its slot allows. An empty slot the item may use first marks
    /// it seen and updates the notification counters. Shields go in when the mainhand is empty, or
    /// holds a non-two-handed weapon (or a heavy one for heavy-and-shield wielders) and the slot is
    /// free. Other items fill a free slot, fall back to a free offhand, or take a free ring slot.
    /// </summary>
    public void AutoEquip(Item item)
    {
        Item current = CheckEquip(item.slotType);
        Item currentOff = CheckEquip(Item.Slot.Offhand);
        Item currentMain = CheckEquip(Item.Slot.Mainhand);

        PlayerController p = this as PlayerController;
        var heavyAndShieldWield = p ? p.isHeavyAndShieldWield : false;

        if (current == null && CanEquip(item, item.slotType, false))
        {
            item.isSeen = true;

            if ( GuiMain.Instance )
            {
                // update inventory notificator icons
                bool ignoreQuest;
                GuiMain.Instance.notificatorItemCounter.Decrement(item.slotType, item.itemRarity, out ignoreQuest);
                GuiMain.Instance.inventory.topBar.RefreshNotificators();
            }
        }

        // Shields equip differently than weapons in order to not override the equiped weapons in mainhand or offhand
        if (item.isShield)
        {
            if (currentMain == null || (currentMain != null && ((!currentMain.isTwoHandedWeapon || currentMain.isHeavyWeapon && heavyAndShieldWield) && current == null && item.slotType != Item.Slot.Inventory)))
            {
                Equip(item, item.slotType, -1, false, false);
            }
        }
        else // Weapons and others
        {
            if (item.isTwoHandedWeapon && (currentOff == null || ((item.isHeavyWeapon && currentOff.isShield && heavyAndShieldWield))))
            {
                if (current == null && item.slotType != Item.Slot.Inventory)
                {
                    Equip(item, item.slotType, -1, false, false);
                }
            }
            else if (current == null && item.slotType != Item.Slot.Inventory)
            {
                Equip(item, item.slotType, -1, false, false);
            }
            else if (current != null && item.slotType != Item.Slot.Inventory && !current.isTwoHandedWeapon && currentOff == null && item.isOffhand)
            {
                Equip(item, Item.Slot.Offhand, -1, false, false);
            }
            else if (current != null && item.slotType == Item.Slot.RingL &&  m_inventory.IsFreeRingSlot())
            {
                Equip(item, item.slotType, -1, true, false);
            }
        }
    }

    // eqiupCounter is used for slots that take more than one item
    public virtual bool Equip(Item item, Item.Slot slot, int eqiupCounter = -1, bool refreshInventory = true, bool showRequiredMessage = true) {
        // An item already equipped is refused, so Equip does not move an item between slots.
        if (item == null || item.equipped)
            return false;

        // soulstones are handled by the main player
        if( slot == Item.Slot.Soulstone && ( ( this as PlayerController ) != Game.dreamPlayer ) ) {
            // Soulstones are equipped on the dream player instead of this actor.
            return Game.dreamPlayer.Equip( item, slot, eqiupCounter, refreshInventory, showRequiredMessage );
        }

        if (!CanEquip(item, slot, showRequiredMessage))
        {
            return false;
        }

        // itemEquip fires before any other item is displaced.
        if (itemEquip != null)
            itemEquip(item, slot); 

        PlayerController p = this as PlayerController;
        var heavyAndShieldWield = p ? p.isHeavyAndShieldWield : false;

        // unequip offhand when equiping two-hand weapon
        if (item.isTwoHandedWeapon && !item.stashed )
        {
            // A two-handed weapon pushes out the offhand, except a shield kept by a
            // heavy-and-shield wielder.
            Item currentOff = CheckEquip(Item.Slot.Offhand);
            if (currentOff)
            {
                if (!heavyAndShieldWield || !currentOff.isShield)
                {
                    Unequip(currentOff, Item.Slot.Offhand, -1, false);
                }
            }
        }

        // unequip non-light mainhand weapon when equiping offhand
        if (slot == Item.Slot.Offhand && !item.stashed )
        {
            // An offhand item pushes out a mainhand that is not light, except a heavy weapon kept
            // by a heavy-and-shield wielder.
            Item currentMain = CheckEquip(Item.Slot.Mainhand);
            if (currentMain && !currentMain.isLightWeapon) {
                if(!heavyAndShieldWield || !currentMain.isHeavyWeapon) {
                    Unequip(currentMain, Item.Slot.Mainhand, -1, true);
                }
            }
        }

        Item current = null;
        current = CheckEquip(slot, eqiupCounter);

        // An occupied position is handled by SwapItems, which applies the new item's effects
        // itself, and Equip returns early.
        if (current != null && current != item) // Ensures we do not check against the same item we are trying to equip
        {
            SwapItems(current, item);

            DetermineEquipment(EquipmentMode.Equip, item, slot);

            // refresh soulstones
            if( slot == Item.Slot.Soulstone ) {
                Game.Instance.RefreshActorSoulstoneEffects();
            }

            return true;
        }

		// add passive item effects
        foreach (RPGEffect e in item.effectsPassive) {
            // Item and rune effects use the item's gameObject as source, so Unequip can remove
            // them by that source.
            AddRPGEffect(e, item.gameObject);
        }

 		// add rune effects passively
        if (RuneManager.Instance != null)
        {
	        foreach (var rune in item.runes)
	        {
		        var r = RuneManager.Instance.GetPassiveRPGEffectItem(rune, item);
			        
		        if (r != null)
		        {
			        AddRPGEffect(r, item.gameObject);
		        }
		    }
        }

        item.equipped = true;
        item.eqiuppedSlot = slot;

        // The item leaves the general inventory before it is added to the slot.
        Item[] inventory = GetInventoryBySlot(Item.Slot.Inventory);
        Item _equip = null;
        for (int j = 0; j < inventory.Length; j++)
        {
            if (inventory[j] != null && inventory[j].Equals(item))
            {
                _equip = item;
                break;
            }
        }

		// Removing from inventory if item was in inventory!
	    if (_equip != null)
	    {
		    RemoveInventoryBySlot(Item.Slot.Inventory, _equip);
	    }

		// store equipped position in equipped inventory
		item.equippedPosition = GetInventoryCount(item.slotType);
		// adds to equipped array
        AddInventoryBySlot(slot, item, eqiupCounter);  

        // DetermineEquipment runs after the item is in the slot, and the model is shown last.
        DetermineEquipment(EquipmentMode.Equip, item, slot);
        item.owner = this as PawnController;

		// shows actual item on the model
        SetVisibleItemModel(item, slot, true);

        // refresh soulstones
        if( slot == Item.Slot.Soulstone ) {
            Game.Instance.RefreshActorSoulstoneEffects();
        }

        return true;
    }

    /// <summary>
    /// Soulstone effects are unregistered before the checks below, even when the call is then
    /// refused. The item must be equipped in exactly this slot. Effects go first, then the item
    /// returns to the inventory at pos, listeners are told, and the model is hidden before
    /// DetermineEquipment clears the hand reference.
    /// </summary>
    public virtual bool Unequip(Item item, Item.Slot slot, int pos = -1, bool refreshInventory = true) {
        if( slot == Item.Slot.Soulstone ) { // unregister all connected passives first
            Game.Instance.UnregisterAllSoulstoneEffects();
        }

        if (item == null || !item.equipped || item.eqiuppedSlot != slot) {
            return false;
        }

        // soulstones are handled by the main player
        if( slot == Item.Slot.Soulstone && ( ( this as PlayerController ) != Game.dreamPlayer ) ) {
            return Game.dreamPlayer.Unequip( item, slot, pos, refreshInventory );
        }
		
		// remove passive item effects
        foreach (RPGEffect e in item.effectsPassive)
        {
			RemoveRPGEffect(e, item.gameObject);
        }

	    foreach (var rune in item.runes)
	    {
			if (RuneManager.Instance)
			{
				var r = RuneManager.Instance.GetPassiveRPGEffectItem(rune, item);
				if (r != null)
					RemoveRPGEffect(r, item.gameObject);
			}
	    }

		item.equipped = false;
        item.eqiuppedSlot = Item.Slot.Inventory;
       
	    Item[] equipped = GetInventoryBySlot(slot);
	    Item _unequip = null;
	    for (int j = 0; j < equipped.Length; j++)
	    {
		    if (equipped[j] != null && equipped[j].Equals(item))
		    {
			    _unequip = item;
		    }
	    }

		// Removing from equipped inventory!
	    if (_unequip != null)
	    {
		    RemoveInventoryBySlot(slot, _unequip);
	    }

		item.equippedPosition = -1;
      
		// add item to inventory
		AddInventoryBySlot(Item.Slot.Inventory, item, pos);

		if (Game.inventoryChange != null && refreshInventory)
		{
		    var filters = new FilterOptions();
		    filters.slots = new List<Item.Slot> { slot };
		    Game.inventoryChange(filters);
		}

        SetVisibleItemModel(item, slot, false);
        DetermineEquipment(EquipmentMode.Unequip, item, slot);

        return true;
    }

	/// <summary>
	/// Moves an item into the stash for its slot. A bow, staff or heavy weapon that is not equipped
	/// frees the stashed offhand; stashing into the offhand frees a stashed mainhand that is not
	/// light. An occupied stash slot swaps instead.
	/// </summary>
	public virtual void Stash(Item item, Item.Slot slot, bool refreshInventory = true)
	{
		// bail if item already stashed or slot is inventory
		if (item.stashed || item.slotType == Item.Slot.Inventory)
		{
			return;
		}

		// stash offhand as well if its two hand and remove
		if (item.isHeavyWeapon || item.isStaff || item.isBow )
		{
            if(!item.equipped) { // avoid automatically unstashing the offhand when unstashing a two handed weapon
			    Item currentOff = CheckStash(Item.Slot.Offhand);
			    if (currentOff)
			    {
				    Unstash(currentOff, Item.Slot.Offhand, true);
			    }
            }
		}

        // clear offhand if its used by single hand weapon
        if (slot == Item.Slot.Offhand && !item.equipped) {
            Item currentMain = CheckStash(Item.Slot.Mainhand);
            if (currentMain && !currentMain.isLightWeapon) {
                Unstash(currentMain, currentMain.slotType, true);
            }
        }

		// Check what item is currently stashed in this location!
		Item current = CheckStash(slot);
        if (current != null && current != item)
        {
            SwapItems(current, item);
            return;
        }

        item.stashed = true;

        Item[] inventory = GetInventoryBySlot(Item.Slot.Inventory);
        Item inventory_item = null;
        
        for (int j = 0; j < inventory.Length; j++)
        {
            if (inventory[j] != null && inventory[j].Equals(item))
            {
                inventory_item = item;
            }
        }

		// remove from inventory
        if (inventory_item != null) {
            RemoveInventoryBySlot(Item.Slot.Inventory, inventory_item);
        }

        AddStashBySlot(slot, item);

		if (Game.inventoryChange != null && refreshInventory)
		{
		    var filters = new FilterOptions();
		    filters.slots = new List<Item.Slot> { slot };
		    Game.inventoryChange(filters);
		}
	}

	/// <summary>
	/// Clears the stashed flag, takes the item out of the stash slot and puts it into the
	/// inventory; the refresh filter uses the item's own slot type.
	/// </summary>
	public virtual void Unstash(Item item, Item.Slot slot, bool refreshInventory = true)
	{
		// bail if its not stashed
		if (!item.stashed)
		{
			return;
		}

		item.stashed = false;

		Item[] stashed = GetStashBySlot(slot);
        Item stashed_item = null;

        for (int j = 0; j < stashed.Length; j++)
        {
			if (stashed[j] != null && stashed[j].Equals(item))
			{
				stashed_item = item;
			}
        }
        
		// remove from stash
        if (stashed_item != null)
        {
			RemoveStashBySlot(slot, stashed_item);
        }
        
        AddInventoryBySlot(Item.Slot.Inventory, item);

		if (Game.inventoryChange != null && refreshInventory)
		{
		    var filters = new FilterOptions();
		    filters.slots = new List<Item.Slot> { item.slotType };
		    Game.inventoryChange(filters);
		}
	}

	/// <summary>
	/// Stackable items are destroyed only once their count reaches 0; other items are destroyed
	/// after removal.
	/// </summary>
	public virtual void DestroyItem(Item item, Item.Slot slot)
	{
		RemoveInventoryBySlot(slot, item);

		if (item.stackable && item.count == 0)
		{
			Destroy(item);
		}
		else if (!item.stackable)
		{
			Destroy(item);
		}
	}

	/// <summary>
	/// Each GetInventoryBySlot call returns a copy, so Unequip can edit the slot while the loop
	/// runs.
	/// </summary>
	public void ResetUnequip() {
        Item[] tempArray;
        tempArray = GetInventoryBySlot(Item.Slot.Body);
        foreach (Item item in tempArray) {
            Unequip(item, Item.Slot.Body);
        }
        tempArray = GetInventoryBySlot(Item.Slot.Belt);
        foreach (Item item in tempArray) {
            Unequip(item, Item.Slot.Belt);
        }
        tempArray = GetInventoryBySlot(Item.Slot.Boots);
        foreach (Item item in tempArray) {
            Unequip(item, Item.Slot.Boots);
        }
        tempArray = GetInventoryBySlot(Item.Slot.Offhand);
        foreach (Item item in tempArray) {
            Unequip(item, Item.Slot.Offhand);
        }
        tempArray = GetInventoryBySlot(Item.Slot.Amulet);
        foreach (Item item in tempArray) {
			Unequip(item, Item.Slot.Amulet);
        }
        tempArray = GetInventoryBySlot(Item.Slot.Mainhand);
        foreach (Item item in tempArray) {
            Unequip(item, Item.Slot.Mainhand);
        }
        tempArray = GetInventoryBySlot(Item.Slot.Helm);
        foreach (Item item in tempArray) {
            Unequip(item, Item.Slot.Helm);
        }
        tempArray = GetInventoryBySlot(Item.Slot.Hands);
        foreach (Item item in tempArray) {
            Unequip(item, Item.Slot.Hands);
        }
        tempArray = GetInventoryBySlot(Item.Slot.RingL);
        foreach (Item item in tempArray) {
            Unequip(item, Item.Slot.RingL);
        }
    }

    /// <summary>
    /// Gold and candy go to GameStats, notes and books do nothing, and everything else enters the
    /// inventory; players auto-equip unless UnityUtils.Unmask matches their capabilities against
    /// 16u.
    /// </summary>
    public virtual void Take(Item item, bool callRPC = true, bool silent = false) {
        ItemResource item_res = null;

        switch (item.itemType) {
            case Item.ItemType.GOLD:
                GameStats.SetStatistic(GameStats.StatisticType.CollectedGold, GameStats.GetStatistic(GameStats.StatisticType.CollectedGold) + 1);

                item_res = (ItemResource)item;
                GameStats.AddGold(item_res.count);
                break;

            case Item.ItemType.NOTE:
                break;

            case Item.ItemType.BOOK:
                break;

            case Item.ItemType.CANDY:
                item_res = (ItemResource)item;
                GameStats.AddCandy(item_res.count);
                break;

            default:
                AddInventoryBySlot(Item.Slot.Inventory, item);

				PlayerController p = GetComponent<PlayerController>();
				if( p && !UnityUtils.Unmask( p.capabilities, 16u ) ) {
					AutoEquip(item);
				}
                break;
        }
    }

    /// <summary>
    /// Runes are counted in GameStats and their object is destroyed.
    /// </summary>
    public virtual void Take(Gem rune, int count)
    {
        GameStats.AddRune(rune, count);
        Destroy(rune.gameObject);
    }

    /// <summary>
    /// The item is unequipped, removed from the inventory, parented to the actor and dropped at a
    /// position ItemSnapper finds 2 units behind it; items without a guid get a spawned one.
    /// </summary>
    public virtual void Drop(Item item) {
        Unequip(item, item.slotType); // Unequip possibly equipped item
        RemoveInventoryBySlot(Item.Slot.Inventory, item); // Remove item from inventory

        item.isSeen = false;

        item.transform.parent = transform;
		Vector3 droppedPosition = ItemSnapper.Instance.CalculateDropPos(transform.position + -transform.forward * 2.0f, -transform.forward);
        item.Dropped(transform.position, droppedPosition);
        item.OnSpawn();

		// dropped items need a guid
		if( string.IsNullOrEmpty( item.guid ) ) {
			item.guid = Game.GetSpawnedItemGuid();
		}
	}

    /// <summary>
    /// Swap items directly in Item.Slot.Inventory
    /// </summary>
    /// <param name="item_this">item equiped already</param>
    /// <param name="item_for">item looking for replacement</param>
    public void SwapItems(Item item_this, Item item_for) {
        // Finds each item's slot in the inventory or the stash, depending on its stashed flag.
        Item.Slot slot_this;
        if (!item_this.stashed)
        {
            slot_this = GetInventoryItemSlot(item_this);
        }
        else
        {
            slot_this = GetStashItemSlot(item_this);
        }

        Item.Slot slot_for;
        if (!item_for.stashed)
        {
            slot_for = GetInventoryItemSlot(item_for);
        }
        else
        {
            slot_for = GetStashItemSlot(item_for);
        }

        SwapItems(item_this, slot_this, item_for, slot_for);
    }

    public void SwapItems(Item item_this, Item.Slot slot_this, Item item_for, Item.Slot slot_for) {
        // Positions come from the container each item lives in.
        uint posItem_this;
        if (!item_this.stashed)
        {
            posItem_this = GetInventoryPos(item_this);
        }
        else
        {
            posItem_this = GetStashPos(item_this);
        }

        uint posItem_for;
        if (!item_for.stashed)
        {
            posItem_for = GetInventoryPos(item_for);
        }
        else
        {
            posItem_for = GetStashPos(item_for);
        }

        SwapItems(posItem_this, slot_this, item_this.stashed, posItem_for, slot_for, item_for.stashed);
    }

    /// <summary>
    /// Exchanges two items between slot positions, each in the inventory or stash. Both are taken
    /// out first and unequipped if equipped, then each goes into the other's slot; entering a real
    /// equipment slot equips it with its passive and rune effects and shows its model. Listeners
    /// and skillRefresh are told at the end.
    /// </summary>
    public void SwapItems(uint posItem_this, Item.Slot slot_this, bool stashed_this, uint posItem_for, Item.Slot slot_for, bool stashed_for)
    {
        Item[] items_this;
        if (!stashed_this)
        {
            items_this = GetInventoryBySlot(slot_this);
        }
        else
        {
            items_this = GetStashBySlot(slot_this);
        }
        Item item_this = items_this[posItem_this];

        Item[] items_for;
        if (!stashed_for)
        {
            items_for = GetInventoryBySlot(slot_for);
        }
        else
        {
            items_for = GetStashBySlot(slot_for);
        }
        Item item_for = items_for[posItem_for];

        // Equipped items stay in place here; Unequip below takes them out.
        if (!stashed_this && !item_this.equipped)
        {
            RemoveInventoryBySlot(slot_this, item_this);
        }
        else if (stashed_this)
        {
            item_this.stashed = false;
            RemoveStashBySlot(slot_this, item_this);
        }

        if (!stashed_for && !item_for.equipped)
        {
            RemoveInventoryBySlot(slot_for, item_for);
        }
        else  if (stashed_for) {
            item_for.stashed = false;
            RemoveStashBySlot(slot_for, item_for);
        }

        if (slot_this != Item.Slot.Inventory && item_this.equipped && !stashed_this)
        {
            Unequip(item_this, slot_this, -1, false);
        }

        if (slot_for != Item.Slot.Inventory && item_for.equipped && !stashed_for)
        {
            Unequip(item_for, slot_for, -1, false);
        }

        // Equips item_for into slot_this when that is a real equipment slot; item_for was
        // unequipped above if needed.
        if (slot_this != Item.Slot.Inventory && !item_for.equipped && !stashed_this)
        {
            foreach (RPGEffect e in item_for.effectsPassive)
            {
                AddRPGEffect(e, item_for.gameObject);
            }

            // swap rune effects
            foreach (var rune in item_for.runes)
            {
                var r = RuneManager.Instance.GetPassiveRPGEffectItem( rune, item_for );

                if (r != null)
                {
                    AddRPGEffect(r, item_for.gameObject);
                }
            }

            item_for.equipped = true;
            item_for.equippedPosition = GetInventoryCount(item_for.slotType);
            item_for.eqiuppedSlot = slot_this;
            SetVisibleItemModel(item_for, slot_this, true);
        }

        // item_for goes into the container item_this came from.
        if (!stashed_this)
        {
            AddInventoryBySlot(slot_this, item_for);
        }
        else {
            item_for.stashed = true;
            AddStashBySlot(slot_this, item_for);
        }

        if (slot_for != Item.Slot.Inventory && !item_this.equipped && !stashed_for)
        {
            // Apply effects for the right item
            foreach (RPGEffect e in item_this.effectsPassive)
            {
                AddRPGEffect(e, item_this.gameObject);
            }

            // swap rune effects
            foreach (var rune in item_this.runes)
            {
                var r = RuneManager.Instance.GetPassiveRPGEffectItem( rune, item_this );

                if (r != null)
                {
                    AddRPGEffect(r, item_this.gameObject);
                }
            }

            item_this.equipped = true;
            item_this.equippedPosition = GetInventoryCount(item_this.slotType);
            item_this.eqiuppedSlot = slot_for;
            SetVisibleItemModel(item_this, slot_for, true);
        }

        if (!stashed_for)
        {
            AddInventoryBySlot(slot_for, item_this);
        }
        else {
            item_this.stashed = true;
            AddStashBySlot(slot_for, item_this);
        }

        // Update HUD inventory, so a swap in the player window is shown right away
        if (Game.inventoryChange != null)
        {
            FilterOptions filters = new FilterOptions();
            filters.slots = GuiMain.Instance.LastRefreshInventory;
            Game.inventoryChange(filters);
        }

        if (skillRefresh != null)
        {
            skillRefresh();
        }
    }

    /// <summary>
    /// Returns a copy, so callers can change the slot while iterating.
    /// </summary>
    public virtual Item[] GetInventoryBySlot(Item.Slot type, bool ignoreFakeInventory = false) {
		return m_inventory.GetItems(type, ignoreFakeInventory).ToArray();
    }

    /// <summary>
    /// Stackable items merge into an inventory stack with the same slot type and name and a
    /// positive count: the stack grows by 1 and the incoming object is destroyed. The search covers
    /// the Inventory slot even when type names another slot.
    /// </summary>
    public virtual void AddInventoryBySlot(Item.Slot type, Item item, int pos = -1) {
        if (item.stackable) {
	        bool merged = false;
			Item[] inv = GetInventoryBySlot(Item.Slot.Inventory);
			for (var i = 0; i < inv.Length; ++i)
			{
				if (inv[i] && inv[i].slotType == item.slotType && inv[i].serializableName == item.serializableName && inv[i].count > 0)
				{
					inv[i].count = inv[i].count + 1;
					Destroy(item.gameObject);
					merged = true;
				}
			}

			if (!merged)
				m_inventory.AddItem(type, item, pos);
		}
	    else
	    {
			m_inventory.AddItem(type, item, pos);
		}
    }

	/// <summary>
	/// Both the item name and the unique inventory id must match; the inventory is searched first,
	/// then the stash.
	/// </summary>
	public virtual Item FindItemBySlot(string itemId, string inventoryId, Item.Slot itemSlot)
	{
		if (string.IsNullOrEmpty(itemId))
		{
			return null;
		}

        Item[] inventoryItems = m_inventory.GetItems(itemSlot).ToArray();
        foreach (Item item in inventoryItems)
		{
			if (item != null && item.serializableName == itemId && item.inventoryUniqueId == inventoryId)
			{
				return item;
			}
		}

		// look in the stash
		inventoryItems = m_stash.GetItems(itemSlot).ToArray();
		foreach (Item item in inventoryItems)
		{
			if (item != null && item.serializableName == itemId && item.inventoryUniqueId == inventoryId)
			{
				return item;
			}
		}

		return null;
	}

	public string GetItemId(Item item)
	{
		if (item != null)
		{
			return item.serializableName;
		}

		return string.Empty;
	}

    public virtual void RemoveInventoryBySlot(Item.Slot type, Item value) {
        m_inventory.RemoveItem(type, value);
    }

    public Item[] GetStashBySlot(Item.Slot type) {
        return m_stash.GetItems(type).ToArray();
    }

    public void AddStashBySlot(Item.Slot type, Item item) {
        m_stash.AddItem(type, item);
    }

    public virtual void RemoveStashBySlot(Item.Slot type, Item value) {
        m_stash.RemoveItem(type, value);
    }

    public Item.Slot GetStashItemSlot(Item item) {
        return m_stash.GetItemsSlot(item);
    }

    public uint GetStashPos(Item item) {
        return m_stash.GetInventoryPos(item);
    }

    public Item GetArmor() {
        Item[] tempArray = GetInventoryBySlot(Item.Slot.Body);
        return tempArray[0];
    }

	public virtual int GetInventoryCount(Item.Slot type) {
		return m_inventory.CountItem(type);
	}

	public virtual uint GetInventoryPos(Item item) {
		return m_inventory.GetInventoryPos(item);
	}

	public virtual Item.Slot GetInventoryItemSlot(Item item) {
		return m_inventory.GetItemsSlot(item);
	}

	public virtual Item GetInventoryItemName(string name) {
		return m_inventory.GetItemName( Item.Slot.Inventory, name );
	}

	public List<ItemResource> GetInventoryCollectiblesItems() { 
		List<ItemResource> items = new List<ItemResource>();
		return items;
	}

	public void RemoveInventoryCollectiblesItems() {
		// cleanup collectibles from inventory
		List<ItemResource> items = GetInventoryCollectiblesItems();
		foreach (ItemResource item in items)
		{
			RemoveInventoryBySlot(Item.Slot.Inventory, item);
		}
	}

	/// <summary>
	/// Example: 7 ores at 3 per gold give 2 gold, remove 6 ores and report numOre 7; orePerGold 0
	/// throws DivideByZeroException.
	/// </summary>
	public int ConvertOre(Item.ItemType oreType, ref int numOre, int orePerGold) {
		List<Item> ores = new List<Item>();

		// count ores
		Item[] tmpArray = m_inventory.GetItems(Item.Slot.Inventory).ToArray();
		for (int j = 0; j < tmpArray.Length; j++) {
			if (tmpArray[j] != null) {
				if (tmpArray[j].itemType == oreType) {
					ores.Add(tmpArray[j]);
				}
			}
		}

		numOre = ores.Count;

		int numGold = ores.Count / orePerGold;
		int total = numGold * orePerGold; 

		// remove traded ores from inventory
		for (int j = 0; j < total; j++) {
			RemoveInventoryBySlot(Item.Slot.Inventory, ores[j]);
		}

		return numGold;
	}

    /// <summary>
    /// Counts items of one type in a slot, read from a copy of the slot.
    /// </summary>
    public int GetItemCount(Item.Slot slot, Item.ItemType itemType) {
        int count = 0;
		Item[] temp = m_inventory.GetItems(slot).ToArray();

        for (int i = 0; i < temp.Length; i++) {
            if (temp[i] != null) {
                if (temp[i].itemType == itemType) {
                    count++;
                }
            }
        }

        return count;
    }

    #region SKILL

	// get & set skill
    public RPGSkill GetSkill(SkillSet skillSet, RPGSkillHelper.SlotPosition slotPosition) {
        if (!m_skills.ContainsKey(skillSet)) {
            return null;
        }

        RPGSkill skill = null;

        HashSet<RPGSkillHelper> skillSetValues = m_skills[skillSet];
        foreach (RPGSkillHelper rpgSkill in skillSetValues) {
            if (rpgSkill.slotPosition == slotPosition && rpgSkill.skillSet == skillSet) {
                skill = rpgSkill.skill;
            }
        }

        return skill;
    }

	/// <summary>
	/// Checks only Slot1 to Slot3 of the current skillSet; by default any skill name containing
	/// compareName counts, and with equalNames it must match exactly.
	/// </summary>
	public bool HasActiveSkill( string compareName, bool equalNames = false) {
		bool ret = false;
		
        if (!m_skills.ContainsKey(skillSet)) {
            return false;
		}
		
		// The check guards the lookup of the current skillSet field, whose values are read below.
		HashSet<RPGSkillHelper> skillSetValues = m_skills[skillSet];
        foreach (RPGSkillHelper rpgSkill in skillSetValues) {
            if (rpgSkill.slotPosition == RPGSkillHelper.SlotPosition.Slot1 ||
                    rpgSkill.slotPosition == RPGSkillHelper.SlotPosition.Slot2 ||
                    rpgSkill.slotPosition == RPGSkillHelper.SlotPosition.Slot3) {
				if (!equalNames ) {
					if (rpgSkill.skill.name.Contains(compareName)) {
						ret = true;
					}
				} else {
					if (rpgSkill.skill.name == compareName) {
						ret = true;
					}
				}
			}
        }
		
		return ret;
	}

    /// <summary>
    /// Null when the set has no skills, an empty list when nothing matches.
    /// </summary>
    public List<RPGSkillHelper> GetSkillsHelpers(SkillSet skillSet, RPGSkillHelper.SlotPosition slotPosition) {
        if (!m_skills.ContainsKey(skillSet)) {
            return null;
        }

        List<RPGSkillHelper> skills = new List<RPGSkillHelper>();

        HashSet<RPGSkillHelper> skillSetValues = m_skills[skillSet];
        foreach (RPGSkillHelper rpgSkill in skillSetValues) {
            if (rpgSkill.slotPosition == slotPosition && rpgSkill.skillSet == skillSet) {
                skills.Add(rpgSkill);
            }
        }

        return skills;
    }

    /// <summary>
    /// Null when the set or the skill is not found.
    /// </summary>
    public RPGSkillHelper GetSkillsHelpers(SkillSet skillSet, RPGSkill skill) {
        if (!m_skills.ContainsKey(skillSet)) {
            return null;
        }

        RPGSkillHelper helper = null;

        HashSet<RPGSkillHelper> skillSetValues = m_skills[skillSet];
        foreach (RPGSkillHelper rpgSkill in skillSetValues) {
            if (rpgSkill.skill == skill && rpgSkill.skillSet == skillSet) {
                helper = rpgSkill;
            }
        }

        return helper;
    }

	// get skill by index
    public RPGSkill GetSkill(int index) {
        // Null when index is past the end of the list.
        if (skills.list.Count <= index) {
            return null;
        }
        return skills.list[index].skill;
	}

	// get skill by name
    public RPGSkill GetSkill(string name) {
        // First skill with that name, or null.
        for (int i = 0; i < skills.list.Count; i++) {
            if (skills.list[i].skill.name == name) {
                return skills.list[i].skill;
            }
        }
        return null;
    }

	/// <summary>
	/// Starts the cooldown of every listed skill.
	/// </summary>
	public void TriggerCooldownForAllSkills()
	{
		for (int i = 0; i < skills.list.Count; i++)
		{
			if (skills.list[i] != null)
			{
                TriggerCooldown(skills.list[i].skill, null);
			}
		}
	}

    /// <summary>
    /// Only the first skill with the name is affected.
    /// </summary>
    public void TriggerCooldown(string name) {
        for (int i = 0; i < skills.list.Count; i++) {
            if (skills.list[i].skill.name == name) {
                TriggerCooldown(skills.list[i].skill, null);
                break;
            }
        }
    }

    public void SetCooldown(string name, float newCd) {
        for (int i = 0; i < skills.list.Count; i++) {
            if (skills.list[i].skill.name == name) {
                SetCooldown(skills.list[i].skill, null, newCd);
                break;
            }
        }
    }

    /// <summary>
    /// Only active skills take this flag; other skill types are left alone after the first name
    /// match.
    /// </summary>
    public void SetSkillUseAnimation(string name, bool enableAnimation) {
        for (int i = 0; i < skills.list.Count; i++) {
            if (skills.list[i].skill.name == name) {
                if (skills.list[i].skill is ActiveRPGSkill) {
                    (skills.list[i].skill as ActiveRPGSkill).noAnimation = !enableAnimation;
                }
                break;
            }
        }
    }

    public void SetSkillInstaCast(string name, bool instaCast) {
        for (int i = 0; i < skills.list.Count; i++) {
            if (skills.list[i].skill.name == name) {
                if (skills.list[i].skill is ActiveRPGSkill) {
                    (skills.list[i].skill as ActiveRPGSkill).instaCast = instaCast;
                }
                break;
            }
        }
    }

	public void SetSkillManaCost(string name, float manaCost) {
        for (int i = 0; i < skills.list.Count; i++) {
            if (skills.list[i].skill.name == name) {
                if (skills.list[i].skill is ActiveRPGSkill) {
					(skills.list[i].skill as ActiveRPGSkill).manaCost = manaCost;
                }
                break;
            }
        }
	}
 
    // called when swapping items
    public void UnregisterPassiveSkill(RPGSkill skill) {
        // Undoes RegisterPassiveSkill: the self effects applied with this gameObject as source,
        // the aura and its triggers, and the entries under the skill's trigger event, including
        // helpers whose skill is null.
        if (skill is PassiveRPGSkill) {
            PassiveRPGSkill p = skill as PassiveRPGSkill;

            foreach (var ef in p.self) {
                RemoveRPGEffect(ef, gameObject);
            }

            if ((skill as PassiveRPGSkill).isAura) {
                DisableAuraInstance((skill as PassiveRPGSkill).aura); // prevents the skill from triggering the aura skill more than once!
            }

            // Remove all references from all events
            HashSet<RPGSkillHelper> temp = m_triggeredSkills.GetValues(p.triggerEvent);

            List<RPGSkillHelper> tempForRemoving = new List<RPGSkillHelper>();

            if (temp != null) {
                foreach (RPGSkillHelper i in temp) {
                    if (i.skill == p || i.skill == null) {
                        tempForRemoving.Add(i);
                    }
                }

                for (int i = 0; i < tempForRemoving.Count; i++) {
                    m_triggeredSkills.Remove(p.triggerEvent, tempForRemoving[i]);
                }
            }
        }
    }

    /// <summary>
    /// Fires triggers without a source position.
    /// </summary>
    public void ProcessTriggeredSkills(RPGSkill.SkillEvent e) {
        ProcessTriggeredSkills(e, Vector3.zero);
    }

    /// <summary>
    /// Runs every helper registered for the event. DealtDamage passives proc only when
    /// previousAttackAnimation matches their mask; the roll is 0 to 100 inclusive and must not
    /// exceed triggerChance, so 100 fires every time and 0 still fires on a roll of 0.
    /// </summary>
    public void ProcessTriggeredSkills(RPGSkill.SkillEvent e, Vector3 source) {
        HashSet<RPGSkillHelper> values = m_triggeredSkills.GetValues(e);
        if (values != null) {
            foreach (RPGSkillHelper helper in values) {
                if (helper.skill == null) {
                    continue;
                }

                if (helper.skill is PassiveRPGSkill) {
                    PassiveRPGSkill passiveSkill = helper.skill as PassiveRPGSkill;

                    if( e == RPGSkill.SkillEvent.DealtDamage ) {
                        if( !UnityUtils.Unmask( ( int ) previousAttackAnimation, passiveSkill.dealtDamageAnimation ) ) {
                            continue;
                        }
                    }
                    // Randomly check for a spell being triggered
                    int rand = Random.Range(0, 101);
                    if (rand <= passiveSkill.triggerChance) {
	                    passiveSkill.StartCasting(this);
                        // Self applies effects to this actor; Target casts at the current target
                        // and applies effects with the target as source; NearestEnemy picks the
                        // closest active actor in attackMask within interactRange.
                        switch (passiveSkill.triggerTarget) {
                            case PassiveRPGSkill.CastTarget.Self:
                                passiveSkill.Cast(this, transform);
                                foreach (var ef in passiveSkill.self) {
                                    AddRPGEffect(ef, gameObject, source);
                                }
                                break;
	                        case PassiveRPGSkill.CastTarget.Target:
		                        passiveSkill.Cast(this, target ? target.transform : null);
								if (target != null)
								{
									foreach (var ef in passiveSkill.self)
									{
										target.AddRPGEffect(ef, target.gameObject, source);
									}
								}
		                        break;
                            case PassiveRPGSkill.CastTarget.NearestEnemy:
                                int size = 0;
                                IPickable[] array = GetTargetableArray(interactRange, 360, transform.forward, PickSortType.Closest, out size);

                                for (int i = 0; i < size; i++)
                                {
                                    var ac = array[i] as Actor;
                                    if (!ac || !ac.gameObject.activeSelf || !UnityUtils.IsInLayer(ac.gameObject.layer, attackMask)) continue;

                                    foreach (var ef in passiveSkill.self) {
                                        ac.AddRPGEffect(ef, ac.gameObject, source);
                                    }

                                    passiveSkill.Cast(this, ac.transform);
                                    break;
                                }
                                break;
                        }
                    }
                }
                else if (helper.skill is AuraRPGSkill)
                {
                    // Auras switch on at their start event and off at their end event; when both
                    // events are the same the aura is switched on and then off in one call.
                    try
                    {
                        AuraRPGSkill aura = helper.skill as AuraRPGSkill;

                        if (aura.startEvent == e)
                        {
                            aura.AuraSetActive(true);
                        }
                        if (aura.endEvent == e)
                        {
                            aura.AuraSetActive(false);
                        }
                    }
                    catch (Exception)
                    {
                        // Aura skills are not removed from actors when the pawn inventory and items are edited.
                    }    
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Fills array with summoned active enemies, all players, summoned active allies and
    /// destroyable active objects for the layers in the mask, stopping when the array is full. The
    /// return value is the number written, while size reports the total of those lists before
    /// filtering, e.g. 5 enemies and 2 players with both layers set and a 4-slot array give size 7.
    /// </summary>
    public static int GetTargetableArrayBasedOnAttackMask(LayerMask mask, ref Actor[] array, out int size)
    {
        int sz = 0;
        int max = 0;

        if (UnityUtils.IsInLayer(LayerMask.NameToLayer("enemy"), mask))
        {
            max += Game.Instance.enemies.Count;
            for (int i = 0; i < Game.Instance.enemies.Count; i++)
            {
                if (sz >= array.Length)
                    break;
                var enemy = Game.Instance.enemies[i];
                if (enemy.isSummoned && enemy.gameObject.activeSelf)
                {
                    array[sz++] = enemy;
                }
            }
        }

        if (UnityUtils.IsInLayer(LayerMask.NameToLayer("player"), mask))
        {
            max += Game.players.Count;
            for (int i = 0; i < Game.players.Count; i++)
            {
                if (sz >= array.Length)
                    break;
                var player = Game.players[i];
                array[sz++] = player;
            }
        }

        if (UnityUtils.IsInLayer(LayerMask.NameToLayer("ally"), mask))
        {
            max += Game.Instance.allies.Count;
            for (int i = 0; i < Game.Instance.allies.Count; i++)
            {
                if (sz >= array.Length)
                    break;
                var ally = Game.Instance.allies[i] as AIController;
                if (ally && ally.isSummoned && ally.gameObject.activeSelf)
                {
                    array[sz++] = ally;
                }
            }
        }

        if (UnityUtils.IsInLayer(LayerMask.NameToLayer("object"), mask))
        {
            max += Game.Instance.objects.Count;
            for (int i = 0; i < Game.Instance.objects.Count; i++)
            {
                if (sz >= array.Length)
                    break;
                var obj = Game.Instance.objects[i];
                if (obj.destroyable || obj.destroyableOnDestroyObjectEffect)
                {
                    if (obj.gameObject.activeSelf)
                    {
                        array[sz++] = obj;
                    }
                }
            }
        }

        size = max;
        return sz;
    }

	/// <summary>
	/// Decides whether this actor may pick actor. Objects must be alive, pass CheckInteract and
	/// have a mode other than Never; AI targets must be summoned, alive, not slaved, visible and
	/// targettable; players must be visible, in a matching world and reachable; other types only
	/// need to be alive.
	/// </summary>
	public bool _CanPickActor(Actor actor, Actor source = null)
	{
        switch (actor.type)
		{
			case ActorType.Object:
				var c = actor as ObjectController;
				if (actor.isDead || !c.CheckInteract(this))
					return false;

				if (c.targetWith == ObjectController.TargettableType.Never)
					return false;

				if (c.CheckDestroyable())
				{
					// the object is attackable, pick the appropriate match, by ranged or melee
					var isMeleeRanged = false;
					// isMeleeRanged is true for ranged pawns: ranged pickers cannot pick MeleeOnly
					// objects, and others cannot pick RangedOnly ones.
					if (this is PawnController)
					{
						 isMeleeRanged = (this as PawnController).ranged;
					}

					if (isMeleeRanged)
					{
						// not pickable if object accepts melee attacks only
						return c.targetWith != ObjectController.TargettableType.MeleeOnly;
					}

					// not pickable if object accepts ranged attacks only
					return c.targetWith != ObjectController.TargettableType.RangedOnly;
				}
				// A non-destroyable object that passed the checks above is pickable.
				break;
			case ActorType.Enemy:
			case ActorType.NPC:
			case ActorType.Ally:
				var ai = actor as AIController;
				if (!ai.isSummoned || ai.isDead || ai.isSlave || ai.isInvisible)
					return false;

				if (!ai.aiOnlyTargettable && !ai.targettable)
					return false;

				if (ai.aiType == AIController.AIType.Trickster && !ai.tricksterActive)
				{
					return false;
				}

				// When this actor is an NPC or Ally, the target also needs isEnabled and, while
				// the AI count is under the platform limit and the agent is active, a complete
				// navmesh path.
				if (type == ActorType.NPC || type == ActorType.Ally)
				{
                    if (!ai.isEnabled) {
                        return false;
                    }

					// Pathfinding is only computed while the number of active AI actors is below the platform limit
					if (Game.Instance.allies.Count + Game.Instance.npc.Count + Game.Instance.enemies.Count < PlatformSettings.MaxActiveAIsForPathToCalculate && m_agent && m_agent.isActiveAndEnabled)
					{
						if (m_path == null)
						{
							m_path = new NavMeshPath();
						}

						if (!m_agent.CalculatePath(ai.transform.position, m_path))
						{
							return false;
						}

						if (m_path.status != NavMeshPathStatus.PathComplete)
						{
							return false;
						}
					}
				}
				break;
			case ActorType.Player:
				var p = actor as PlayerController;
				if (p.isInvisible)
					return false;

		        if (switcher != WorldType.BOTH && actor.switcher != switcher)
                    return false;

                // AI sources can only pick the main player.
                if (source != null && source is AIController && p != Game.player)
                {
                    return false;
                }

			    if (!ComputePathTo(actor.transform.position))
			    {
				    return false;
			    }

				return !actor.isDead;
			default:
				return !actor.isDead;
		}
		return true;
	}

    /// <summary>
    /// Actors with skills or a projectile skip path checks unless the AI forces them. Without an
    /// active agent on the navmesh the navmesh step is skipped, and a blocked lightweight obstacle
    /// raycast returns false.
    /// </summary>
    public bool ComputePathTo(Vector3 target)
    {
        var pwn = this as PawnController;
        var ai = this as AIController;

        // Do not compute for actors with skills or a projectile unless forced
        bool shouldCompute = true;
        if (!ai || !ai.forcePathCheck)
        {
			if ((skills.list != null && skills.list.Count > 0) || (pwn && pwn.projectile))
			{
				shouldCompute = false;
			}
        }

        if (shouldCompute && m_agent && m_agent.isActiveAndEnabled && m_agent.isOnNavMesh)
        {
            if (m_path == null)
            {
                m_path = new NavMeshPath();
            }

            if (!m_agent.CalculatePath(target, m_path))
            {
                return false;
            }

            if (m_path.status != NavMeshPathStatus.PathComplete)
            {
                return false;
            }
        }

        if (shouldCompute && PlatformSettings.UseLightweightObstacleSystem)
        {
            NavMeshHit hit = new NavMeshHit();
            if (LightweightObstacleSystem.Raycast(transform.position, target, out hit))
            {
                return false;
            }
        }

        return true;
    }

    protected bool m_skillTurningEnabled = true;

    /// <summary>
    /// Reads castTurn from the registered helper; unknown skills and disabled turning give false.
    /// </summary>
    public bool ShouldTurnFor(RPGSkill skill) {
        if (skill == null || !m_skillTurningEnabled) {
            return false;
        }

        if (m_skillHelpers.ContainsKey(skill)) {
            return m_skillHelpers[skill].castTurn;
        }

        return false;
    }

    /// <summary>
    /// After the base revive, life and mana refill, invisibility clears and cooldowns reset; rage
    /// is cleared only for a revive from death.
    /// </summary>
    public override bool Revive(bool onlyWhenDead = true) {
        if (!base.Revive(onlyWhenDead))
            return false;

        m_life = maximumLife;
        m_mana = maximumMana;

        m_invisible = false;

        if (onlyWhenDead)
        {
            m_rage = 0;
            StopRage();
        }

        overrideIgnoreOcclusion = false;

        ResetCooldowns();
		m_itemStatuses.Clear();
		m_previousCastSkillInstance = null;
        
        isInvisible = false;

        return true;
    }

    /// <summary>
    /// Clears every effect and runs one RPG update so stats match the cleared state.
    /// </summary>
    public override void OnSpawn() {
        base.OnSpawn();

        RemoveAllRPGEffects(RemoveRPGEffectsType.All);
        UpdateRpgActor();

        HitCountLimiter hcl = GetComponent<HitCountLimiter>();
        if (hcl) {
            hcl._OnSpawn();
        }
    }

    /// <summary>
    /// Clears effects and zeroes the visual counters for reuse.
    /// </summary>
    public override void OnDespawn() {
        base.OnDespawn();

        RemoveAllRPGEffects(RemoveRPGEffectsType.All);
        m_visualEffects.Clear();
        foreach (int i in Enum.GetValues(typeof(VisualEffectType)))
        {
            m_visualEffectsByType[i] = 0;
        }
    }

    /// <summary>
    /// An actor re-enabled while stunned restarts the stun animation.
    /// </summary>
    public override void OnEnable() {
        base.OnEnable();

        if (isStunned) {
            ApplyStunAnimation();
        }
    }

    public enum RemoveRPGEffectsType {
        All,
        NotFromSelf,
        NotFromItem
    }

    /// <summary>
    /// Works from a snapshot so removals do not disturb the loop. NotFromSelf keeps statuses this
    /// actor gave itself; NotFromItem keeps those whose source has an Item or Gem component.
    /// Removal goes by effect and source, so all matching statuses go at once.
    /// </summary>
    public void RemoveAllRPGEffects(RemoveRPGEffectsType type = RemoveRPGEffectsType.All) {
        _PrepareEffectsForIteration();

        for (int i = 0; i < m_effectsIteration.Length; i++)
        {
            RPGEffectStatus status = m_effectsIteration[i];
            if (status == null)
            {
                break;
            }

            switch (type) {
                case RemoveRPGEffectsType.NotFromSelf:
                    if (status.source == gameObject) {
                        continue;
                    }
                    break;
                case RemoveRPGEffectsType.NotFromItem:
                    if (status.source.GetComponent<Item>() != null || status.source.GetComponent<Gem>() != null) {
                        continue;
                    }
                    break;
            }

            RemoveRPGEffect(status.effect, status.source);
            m_effectsIteration[i] = null;
        }

        _ClearEffectsForIteration();
    }

	/// <summary>
	/// Undoes the effect, drops the status from m_effects and the visual counters, then notifies
	/// listeners and refreshes the AI health bar.
	/// </summary>
	private void RemoveEffectStatus(RPGEffectStatus status)
	{
		status.effect.Remove(this);
		m_effects.Remove(status.source, status);

        if (m_visualEffects.ContainsKey(status)) {
            VisualEffectType visualEffectType = m_visualEffects[status];
            m_visualEffects.Remove(status);
            m_visualEffectsByType[(int)visualEffectType]--;
        }

		if (removeRPGEffect != null)
			removeRPGEffect(status);

		if (GameStats.playerAttributeChanged != null)
		{
			GameStats.playerAttributeChanged();
		}

        if (this is AIController)
        {
            ((AIController)this).SetHealthBar(false);
        }
	}

	/// <summary>
	/// Ends any cast and rage after the base death handling.
	/// </summary>
	public override void OnDeath(GameObject killer, DamageConfig cfg) {
        base.OnDeath(killer, cfg);

        isCasting = false;

        StopRage();

		if ( creatureType == CreatureType.Vermin ) {			
			ShadowNetwork.SendEvent(ShadowNetwork.EventType.INSECTICIDE, NetworkManager.EventValueOp.Add);
		}
    }

    /// <summary>
    /// Per-frame regeneration, skipped while dead; life, mana and stamina rise toward their maxima
    /// and are capped there.
    /// </summary>
    protected override void UpdateRegeneration() {
        if (isDead)
            return;

        var max = maximumLife;
        if (m_life < max) {
            m_life += healthRegeneration * Time.deltaTime;
            if (m_life > max)
                m_life = max;
        }

        var maxMana = maximumMana;
        if (mana < maxMana) {
            mana += manaRegeneration * Time.deltaTime;
            if (mana > maxMana)
                mana = maxMana;
        }

		if( m_stamina < baseStamina ) {
			m_stamina += baseStaminaRegen * staminaRegenMultiplier * Time.deltaTime;
			if( m_stamina > baseStamina ) {
				m_stamina = baseStamina;
			}
		}

        // While raging, rage drains at maximumRage * 0.1 * (2 - rageDurationMultiplier) per
        // second: a maximum of 100 with multiplier 1 drains 10 per second, 10 seconds of rage, and
        // 1.5 halves it to 5 per second. Partly filled rage outside raging decays at 0.3 percent
        // of the maximum per second; a full bar does not decay.
        float oldRage = m_rage;
        if (isRaging || (m_rage != maximumRage && m_rage > 0)) {
            float druation = maximumRage * 0.1f * (1 - (rageDurationMultiplier - 1));

            float normalIncrease = maximumRage * 0.003f;
            m_rage -= (isRaging ? druation : normalIncrease) * Time.deltaTime;
            m_rage = Mathf.Clamp(m_rage, 0, maximumRage);
        }

        // The timer runs whenever rage is above 0; reaching 0 from above stops rage and fires
        // RageEnd triggers.
        if (m_rage > 0) {
            m_ragingTimer += Time.deltaTime;
        } else if (oldRage > 0) {
            StopRage();
            ProcessTriggeredSkills(RPGSkill.SkillEvent.RageEnd);
		}
    }

    /// <summary>
    /// Resets rage and removes every effect added for it.
    /// </summary>
    protected void StopRage() {
        m_rage = 0;
        m_raging = false; // unset raging flag
        m_ragingTimer = 0;
        // clean-up rage effects
        foreach (RPGEffect i in m_ragingEffects) {
            RemoveRPGEffect(i, this.gameObject);
        }
        m_ragingEffects.Clear();
    }

    /// <summary>
    /// True when the bar is full and rage is not already running.
    /// </summary>
    public bool CanRage() {
        return m_rage >= maximumRage && !m_raging;
    }

    // shooting bow in particular
    protected void FireProjectile(Projectile p, Vector3 target) {
        // The projectile targets what this actor attacks and reports hits to OnProjectileHit.
        p.targetMask = attackMask;
        p.hitDelegate += OnProjectileHit;
        p.targetPosition = target;

        p.Launch(this);
    }

    /// <summary>
    /// Resolves a projectile hit on an actor found on the object or a parent. A hit that deals no
    /// damage may bounce for pawns; a hit that lands adds secondary damage, the hook, on-attack
    /// effects and mainhand effects. DealtDamage triggers fire either way.
    /// </summary>
    public virtual void OnProjectileHit(Projectile proj, GameObject go) {
        // attack went through
        Actor actor = go.GetComponent<Actor>();

        if (actor || (actor = go.GetComponentInParent<Actor>()) != null) {

            // monsters who are targettable but can't be attacked
            AIController ai = actor as AIController;
            if (ai && !ai.canBeAttacked)
                return;

            ++m_attackCount;

            DamageConfig dc = new DamageConfig();
            dc.hitAnimation = true;
            dc.source = DamageSource.Ranged;
            dc.damageType = damageTypeMainhand;
            dc.elementType = elementTypeMainhand;
            dc.noMiss = false;
            dc.canBeBlocked = proj.blockable;
            dc.projectile = proj;
            dc.ray.direction = proj.transform.forward;
            dc.ray.origin = proj.transform.position;

            if(!actor.DealDamage(GetDamage(), gameObject, dc)) {
                // if the attack did not go through, the projectile may bounce off
                if(this is PawnController && UnityEngine.Random.Range(0, 100) < proj.bounceChance) {
                    proj.Bounce((this as PawnController).projectile);
                }
            } else {
                ApplySecondaryDamage(proj, actor);
                _OnProjectileHitPassed();

                ApplyOnAttackEffects(actor);

                // When dealing damage, apply mainhand item effects on actor with this actor as the owner
                if (mainhand)
                {
                    mainhand.ApplyEffects(gameObject, actor);
                }
            }

            ProcessTriggeredSkills(RPGSkill.SkillEvent.DealtDamage, proj.transform.position);

            PlayerController pc = this as PlayerController;
            if (pc && ai) {
                pc.ProcessPumpkinHex(ai);
            }
        }
    }

    // if projectile damage is proceed, apply secondary damage
    public void ApplySecondaryDamage(Projectile proj, Actor hitActor) {
        // Only unarmed actors add the secondary hit, which cannot miss, be blocked or be returned.
        if (mainhand == null && secondaryDamage > 0 && hitActor) {
            var dc = new DamageConfig();
            dc.hitAnimation = true;
            dc.source = DamageSource.Ranged;
            dc.elementType = secondaryDamageElementType;
            dc.noMiss = true; // no miss - always hit (no evasion chance)
            dc.canBeBlocked = false;
            dc.projectile = proj;
            dc.canBeReturned = false;

            if (proj) {
                dc.ray.direction = proj.transform.forward;
                dc.ray.origin = proj.transform.position;
            }

            hitActor.DealDamage(secondaryDamage + level * secondaryDamagePerLevel, gameObject, dc);
        }
    }

    /// <summary>
    /// Spawns the projectile from the pool at the attack transform facing the target, names it
    /// after the prefab and the shooter, and fires it; a null prefab gives null.
    /// </summary>
    public virtual Projectile DoShoot(Projectile projectile, Vector3 target) {
        if (projectile == null) {
            return null;
        }

        Vector3 fromPos = (attackTransform == null) ? this.transform.position : attackTransform.position;

        Vector3 dir = (target - fromPos);
        dir.Normalize();

        // Instantiate projectile at attack position
        Projectile p = LeanPool.Spawn<Projectile>(projectile, fromPos, Quaternion.LookRotation(dir));
        
        p.name = string.Format("Projectile ({0}) [by: {1}]", projectile.name, this.name);

        FireProjectile(p, target);

        return p;
    }

    #region Mesh Variations

    [System.Serializable]
    public class ActorMeshVariation {
        public GameObject mesh;
        public AnimatorOverrideController controller;
        public Avatar avatar;
    }

    /// <summary>
    /// Ignores bad indexes and empty entries; otherwise hides all variations, shows the chosen one
    /// as first sibling and rebinds the animator when it has a controller.
    /// </summary>
    public virtual void SwitchToMeshVariation(int index) {
        if (index < 0 || index >= actorMeshVariations.Length) {
            return;
        }

        if (actorMeshVariations[index].mesh == null) {
            return;
        }

        // Safely deactivate all variations
        for (int i = 0; i < actorMeshVariations.Length; i++) {
            if (actorMeshVariations[i].mesh != null) {
                actorMeshVariations[i].mesh.SetActive(false);
            }
        }

        // Activate wanted variation
        actorMeshVariations[index].mesh.SetActive(true);

		actorMeshVariations[ index ].mesh.transform.SetAsFirstSibling();

        // Apply mesh controller
        if (actorMeshVariations[index].controller != null) {
            animator.runtimeAnimatorController = actorMeshVariations[index].controller;
            animator.Rebind();
        }
    }

    #endregion

    public virtual void ChangeSkillSet(SkillSet newSkillSet) {
        skillSet = newSkillSet;
    }

    /// <summary>
    /// Only the first skill with the name is reset.
    /// </summary>
    public void ResetCooldown(string skillName) {
        for (int i = 0; i < skills.list.Count; i++) {
            if (skills.list[i].skill.name == skillName) {
                ResetCooldown(skills.list[i].skill);
                break;
            }
        }
    }

	/// <summary>
	/// Example with random 1: baseDamage 10, level 3, BaseDamagePerLevelMultiplier 0.5 and
	/// baseDamagePerLevel 2 give 10 + 10 + 4 = 24; adding damageFromClass 6 with all multipliers 1
	/// gives 30. Enemy AI is then scaled by the game's monster damage modifier; noRandom drops the
	/// 0.9 to 1.1 roll.
	/// </summary>
	public virtual float GetDamage( bool noRandom = false ) {

		float random = noRandom ? 1 : Random.Range( 0.9f, 1.1f );

		float damage = baseDamage * random + baseDamage * (level - 1) * BaseDamagePerLevelMultiplier
						+ baseDamagePerLevel * (level - 1);

		float finalDamage = (damage + damageBonus + damageFromClass)
							* damageMultiplier * damageModifier * m_specialAttackMultiplier;

		if (this is AIController && ((AIController) this).type == ActorType.Enemy && Game.Instance)
		{
			finalDamage *= Game.Instance.monsterDamageModifier;
		}

        return finalDamage;
    }

    /// <summary>
    /// Example: 100 gives 0.001 * 100 / 1.5 * 3 + 0.07 = 0.27; 0 gives 0.07.
    /// </summary>
    public float GetArmorReduction(float value) {
        return 0.001f * value / (1 + 0.005f * value) * 3f + 0.07f;
    }

    /// <summary>
    /// Adds value to every creature entry whose flag UnityUtils.Unmask matches against the mask.
    /// </summary>
    public void AddDamageAgainst(uint creatureMask, float value)
    {
        for (int i = 0; i < CreatureTypes.Count; ++i)
        {
            uint creature = (uint)CreatureTypes[i];
            if (UnityUtils.Unmask(creature, creatureMask))
            {
                damageBonusCreatures[i] += value;
            }
        }
    }

    /// <summary>
    /// Multiplies instead of adding, so two calls with 1.5 give 2.25.
    /// </summary>
    public void MultiplyDamageAgainst(uint creatureMask, float value)
    {
        for (int i = 0; i < CreatureTypes.Count; ++i)
        {
            uint creature = (uint)CreatureTypes[i];
            if (UnityUtils.Unmask(creature, creatureMask))
            {
                creatureDamageMultiplier[i] *= value;
            }
        }
    }

    public void AddArmorAgainst(uint creatureMask, float value)
    {
        for (int i = 0; i < CreatureTypes.Count; ++i)
        {
            uint creature = (uint)CreatureTypes[i];
            if (UnityUtils.Unmask(creature, creatureMask))
            {
                armorBonusCreatures[i] += value;
            }
        }
    }
  
    /// <summary>
    /// Linear search for the type's index; an unknown type gives no bonus.
    /// </summary>
    public float GetDamageAgainst( CreatureType c_type ) {
		for (int i = 0; i < CreatureTypes.Count; ++i)
        {
			if (c_type == CreatureTypes[i])
			{
				return damageBonusCreatures[i];
			}
		}
		return 0;
	}
  
	/// <summary>
	/// Unknown types give a multiplier of 1.
	/// </summary>
	public float GetDamageMultiplierAgainst( CreatureType c_type ) {
		for (int i = 0; i < CreatureTypes.Count; ++i)
		{
			if (c_type == CreatureTypes[i])
			{
				return creatureDamageMultiplier[i];
			}
		}

		return 1;
	}
 
	public float GetArmorAgainst( CreatureType c_type ) {
		for (int i = 0; i < CreatureTypes.Count; ++i)
		{
			if (c_type == CreatureTypes[i])
			{
				return armorBonusCreatures[i];
			}
		}

		return 0;
	}

    #region OnAttackTriggerEffects

    /// <summary>
    /// An effect already in the list is ignored, so it applies once per hit.
    /// </summary>
    public void AddOnAttackEffect(RPGEffect effect)
    {
        if (!onAttackEffects.Contains(effect))
        {
            onAttackEffects.Add(effect);
        }
    }

	public void RemoveOnAttackEffect(RPGEffect effect)
    {
        if (onAttackEffects.Contains(effect))
        {
            onAttackEffects.Remove(effect);
        }
    }

    // applying onattack effects after attack is triggered with hitting something
    public void ApplyOnAttackEffects(Actor target) {
        // Applies every on-attack effect to the target with this actor as source.
        for (int i = 0; i < onAttackEffects.Count; i++) {
            target.AddRPGEffect(onAttackEffects[i], this.gameObject);
        }
    }
    #endregion

    #region Serialization

    /// <summary>
    /// The destination must already have the same length; empty positions stay null and each stored
    /// entry records its position.
    /// </summary>
    public void StoreItems(ref Item[] items, ref SerializableItem[] serializedItems)
    {
        for (uint i = 0; i < items.Length; i++)
        {
            if (items[i] != null)
            {
                serializedItems[i] = new SerializableItem(items[i]);
                serializedItems[i].index = i;
            }
        }
    }

    /// <summary>
    /// Rebuilds each saved item from its resource, places it at its saved position, and equips
    /// those marked equipped without messages or refresh; unnamed entries and unknown names are
    /// skipped.
    /// </summary>
    protected virtual void RestoreItems(Item.Slot slot, ref SerializableItem[] items)
    {
        if (items == null)
            return;

        foreach (SerializableItem serialized in items)
        {
            if (serialized != null && !string.IsNullOrEmpty(serialized.name))
            {
                Item itemResource = Items.Instance.GetItem(serialized.name, true);
                if (itemResource != null)
                {
                    Item item = _CreateItemFromSerializable(itemResource, serialized);
                    m_inventory.SetItem(slot, item, serialized.index);
                    if (serialized.equipped)
                    {
                        Equip(item, slot, -1, false, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds a fresh item from the resource and saved fields. Artefacts are forced to quest drop
    /// rarity with their parts cleared. Saved attribute groups are appended before the random
    /// attributes are regenerated for seeds above -1, and saved runes replace the resource's runes.
    /// </summary>
    public static Item ConstructItem(Item itemResource, SerializableItem i)
    {
        Item item = Instantiate<Item>(itemResource);
        item.name = itemResource.name;
        item.itemIsGamePlus = i.itemIsGamePlus;
        item.isSeen = i.isSeen;
        item.inventoryUniqueId = i.inventoryId;
        item.junked = i.junked;
        item.RefreshRPGEffect();
        item.dropRarity = i.dropRarity;
        item.itemRarity = i.itemRarity;
        item.seed = i.seed;

        if (item.itemRarity == IItem.ItemRarity.ARTEFACT)
        {
            item.dropRarity = IItem.DropRarity.QUEST;
            item.itemParts.Clear();
        }

        if (i.randomAttributeGroup != null)
        {
            item.randomAttributeGroup.AddRange(i.randomAttributeGroup);
        }

        if (item.seed > -1)
        {
            item.GenerateRandomAttribute(true);
        }

        item.count = i.count;

        if (i.runes != null)
        {
            item.runes.Clear();
            foreach (Gem.GemType rune in i.runes)
            {
                item.runes.Add(rune);
            }
        }

        return item;
    }

    /// <summary>
    /// For pawns the new item is passed to Picked with false.
    /// </summary>
    public Item _CreateItemFromSerializable(Item itemResource, SerializableItem i)
    {
        Item item = ConstructItem(itemResource, i);
        if (this is PawnController)
        {
            item.Picked(this as PawnController, false);
        }
        return item;
    }

    /// <summary>
    /// Places each saved stash item at its position and then runs Stash on it with a refresh.
    /// </summary>
    private void RestoreStashItems(ref SerializableItem[] items, Item.Slot slot)
    {
        if (items == null)
            return;

        foreach (SerializableItem serialized in items)
        {
            if (serialized != null && !string.IsNullOrEmpty(serialized.name))
            {
                Item itemResource = Items.Instance.GetItem(serialized.name, true);
                if (itemResource != null)
                {
                    Item item = _CreateItemFromSerializable(itemResource, serialized);
                    m_stash.SetItem(slot, item, serialized.index);
                    Stash(item, slot, true);
                }
            }
        }
    }

    /// <summary>
    /// Only players write RPG data; other actors stop after the base data. Fake inventory entries
    /// are left out, and soulstones are saved only by the dream player.
    /// </summary>
    public override bool Serialize(ref SaveList data)
    {
        if (!base.Serialize(ref data))
            return false;

        if (type != ActorType.Player)
            return true;

        RPGActorSerializeStorage storage = new RPGActorSerializeStorage();

        Item[] inventory = GetInventoryBySlot(Item.Slot.Inventory, true);
        Item[] talismans = GetInventoryBySlot(Item.Slot.Amulet, true);
        Item[] armors = GetInventoryBySlot(Item.Slot.Body, true);
        Item[] mainhands = GetInventoryBySlot(Item.Slot.Mainhand, true);
        Item[] offhands = GetInventoryBySlot(Item.Slot.Offhand, true);
        Item[] stashMainhands = GetStashBySlot(Item.Slot.Mainhand);
        Item[] stashOffhands = GetStashBySlot(Item.Slot.Offhand);
        Item[] boots = GetInventoryBySlot(Item.Slot.Boots, true);
        Item[] hands = GetInventoryBySlot(Item.Slot.Hands, true);
        Item[] belts = GetInventoryBySlot(Item.Slot.Belt, true);
        Item[] ringsLeft = GetInventoryBySlot(Item.Slot.RingL, true);
        Item[] ringsRight = GetInventoryBySlot(Item.Slot.RingR, true);
        Item[] helms = GetInventoryBySlot(Item.Slot.Helm, true);
        Item[] cloaks = GetInventoryBySlot(Item.Slot.Cloak, true);
        Item[] soulstones = (this as PlayerController) == Game.dreamPlayer ? GetInventoryBySlot(Item.Slot.Soulstone, true) : new Item[0];

        storage.items_inventory = new SerializableItem[inventory.Length];
        storage.items_talisman = new SerializableItem[talismans.Length];
        storage.items_armor = new SerializableItem[armors.Length];
        storage.items_mainhand = new SerializableItem[mainhands.Length];
        storage.items_offhand = new SerializableItem[offhands.Length];
        storage.stash_mainhand = new SerializableItem[stashMainhands.Length];
        storage.stash_offhand = new SerializableItem[stashOffhands.Length];
        storage.items_heal = new SerializableItem[boots.Length];
        storage.items_accessory = new SerializableItem[hands.Length];
        storage.items_belt = new SerializableItem[belts.Length];
        storage.items_ring = new SerializableItem[ringsLeft.Length];
        storage.items_ring2 = new SerializableItem[ringsRight.Length];
        storage.items_helm = new SerializableItem[helms.Length];
        storage.items_cloak = new SerializableItem[cloaks.Length];
        storage.items_soulstone = new SerializableItem[soulstones.Length];

        StoreItems(ref inventory, ref storage.items_inventory);
        StoreItems(ref talismans, ref storage.items_talisman);
        StoreItems(ref armors, ref storage.items_armor);
        StoreItems(ref mainhands, ref storage.items_mainhand);
        StoreItems(ref offhands, ref storage.items_offhand);
        StoreItems(ref stashMainhands, ref storage.stash_mainhand);
        StoreItems(ref stashOffhands, ref storage.stash_offhand);
        StoreItems(ref boots, ref storage.items_heal);
        StoreItems(ref hands, ref storage.items_accessory);
        StoreItems(ref belts, ref storage.items_belt);
        StoreItems(ref ringsLeft, ref storage.items_ring);
        StoreItems(ref ringsRight, ref storage.items_ring2);
        StoreItems(ref helms, ref storage.items_helm);
        StoreItems(ref cloaks, ref storage.items_cloak);
        StoreItems(ref soulstones, ref storage.items_soulstone);

        storage.experience = experience;
        storage.level = level;
        storage.healthLevelBonus = healthLevelBonus;
        storage.damageLevelBonus = damageLevelBonus;
        storage.attackSpeedLevelBonus = attackSpeedLevelBonus;
        storage.resistanceLevelBonus = resistanceLevelBonus;
        storage.armorLevelBonus = armorLevelBonus;
        storage.rpgAgilityLevelBonus = rpgAgility._level_up_bonus;
        storage.rpgEnduranceLevelBonus = rpgEndurance._level_up_bonus;
        storage.rpgStrengthLevelBonus = rpgStrength._level_up_bonus;
        storage.rpgWillpowerLevelBonus = rpgWillpower._level_up_bonus;

        return Serialization.Serialize<RPGActorSerializeStorage>(storage, ref data);
    }

    /// <summary>
    /// Effects are cleared for every actor type; players also drop all equipment, containers,
    /// models and effects before restoring. Experience and level come back first because Equip
    /// checks the required level. Returns false when no RPG data is stored.
    /// </summary>
    public override bool Deserialize(ref SaveList data)
    {
        if (!base.Deserialize(ref data))
            return false;

        RemoveAllRPGEffects(RemoveRPGEffectsType.All);

        if (type != ActorType.Player)
            return true;

        // ResetUnequip runs before the containers are cleared, so equipped items' effects are
        // removed first.
        ResetUnequip();
        m_inventory.Clear();
        m_stash.Clear();
        m_lastEquipModel.Clear();
        m_effects.Clear();

        if (clearRPGEffect != null)
        {
            clearRPGEffect();
        }

        _ClearEffectsForIteration();

        RPGActorSerializeStorage storage;
        if ((storage = Serialization.Deserialize<RPGActorSerializeStorage>(ref data)) != null)
        {
            m_experience = storage.experience;
            // The saved level already included bonusLevel and is written to m_level here.
            level = storage.level;

            RestoreItems(Item.Slot.Inventory, ref storage.items_inventory);
            RestoreItems(Item.Slot.Amulet, ref storage.items_talisman);
            RestoreItems(Item.Slot.Body, ref storage.items_armor);
            RestoreItems(Item.Slot.Mainhand, ref storage.items_mainhand);
            RestoreItems(Item.Slot.Offhand, ref storage.items_offhand);
            RestoreStashItems(ref storage.stash_mainhand, Item.Slot.Mainhand);
            RestoreStashItems(ref storage.stash_offhand, Item.Slot.Offhand);
            RestoreItems(Item.Slot.Boots, ref storage.items_heal);
            RestoreItems(Item.Slot.Hands, ref storage.items_accessory);
            RestoreItems(Item.Slot.Belt, ref storage.items_belt);
            RestoreItems(Item.Slot.RingL, ref storage.items_ring);
            RestoreItems(Item.Slot.RingR, ref storage.items_ring2);
            RestoreItems(Item.Slot.Helm, ref storage.items_helm);
            RestoreItems(Item.Slot.Cloak, ref storage.items_cloak);
            RestoreItems(Item.Slot.Soulstone, ref storage.items_soulstone);

            healthLevelBonus = storage.healthLevelBonus;
            damageLevelBonus = storage.damageLevelBonus;
            attackSpeedLevelBonus = storage.attackSpeedLevelBonus;
            resistanceLevelBonus = storage.resistanceLevelBonus;
            armorLevelBonus = storage.armorLevelBonus;

            if (GameStats.playerAttributeChanged != null)
            {
                GameStats.playerAttributeChanged();
            }

            rpgAgility._level_up_bonus = storage.rpgAgilityLevelBonus;
            rpgEndurance._level_up_bonus = storage.rpgEnduranceLevelBonus;
            rpgStrength._level_up_bonus = storage.rpgStrengthLevelBonus;
            rpgWillpower._level_up_bonus = storage.rpgWillpowerLevelBonus;

            // Soulstone effects are refreshed after every slot has been restored.
            if (Game.Instance)
            {
                Game.Instance.RefreshActorSoulstoneEffects();
            }

            return true;
        }

        return false;
    }

    #endregion
}
