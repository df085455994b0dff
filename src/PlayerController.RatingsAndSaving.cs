/*
 * Turns the player's current stats into three gear-score numbers (attack, defence and
 * survivability), each a weighted sum rounded up. The "For(item)" variants swap in a candidate
 * item's figures in place of what is equipped. The class also saves and restores player-only state
 * through a PlayerSerializeStorage record. That record is written after the base class's data in
 * the same SaveList, so Serialize and Deserialize must both call the base first and then the
 * player record, in that order. Debug keypad input for teleporting and changing time scale lives
 * here too.
 */
using UnityEngine;
using System.Collections.Generic;


public sealed partial class PlayerController : PawnController, UnityEngine.ISerializationCallbackReceiver
{
	/// <summary>
	/// Holds a GameObject together with an int layer number named prevLayer.
	/// </summary>
	private class ActorAttribIgnore
	{
		public GameObject gameObject;
		public int prevLayer;
	}


	/// <summary>
	/// The FullSerializer object attribute tags this record with the version string "v1". Serialize
	/// builds a fresh instance, so the field initialisers below are what gets written for anything
	/// Serialize leaves untouched.
	/// </summary>
	[FullSerializer.fsObjectAttribute("v1")]
	[System.Serializable]
	public class PlayerSerializeStorage
	{
		public int skillPoints = 0;
		public float rageValue = 0;
		public int attributePoint = 0;
		public List<GiftBase> gifts = new List<GiftBase>();
		/// <summary>
		/// Each entry pairs a slot number with the int _key of a talent's skillName. Deserialize
		/// matches that key against Talents.GetTalents() to rebuild the slot map.
		/// </summary>
		public List<TalentContainer> storedTalentSlots = new List<TalentContainer>();
		/// <summary>
		/// Names of passive skills; on load they are looked up by name, and names with no match are
		/// skipped.
		/// </summary>
		public List<string> talents = new List<string>();
        /// <summary>
        /// Holds guids of the non-null registered top-bar characters in array order; null slots are
        /// skipped, so positions are not kept.
        /// </summary>
        public List<string> topBarCharacterGuids = new List<string>();
		/// <summary>
		/// An empty name means no switched player was recorded; Deserialize only acts on a
		/// non-empty value.
		/// </summary>
		public string switchedPlayerName = string.Empty;
        public SerializableVector3 switchedPlayerPosition = Vector3.zero;
        public SerializableQuaternion switchedPlayerRotation = Quaternion.identity;
        public List<float> cooldownSkillForGui = new List<float>();
		public string soulStone = string.Empty;
		/// <summary>
		/// -1 is a sentinel. Deserialize restores mana only when the stored value is &gt;= 0, so a
		/// record that never set mana leaves current mana and _resetManaOnStart alone.
		/// </summary>
		public float mana = -1f;
        /// <summary>
        /// Serialize assigns the player's array here by reference rather than copying it, so both
        /// point at the same three flags until the record is written.
        /// </summary>
        public bool[] lvlupNotificators = new bool[3];
	}

	/// <summary>
	/// talentName is an int key, not a name string, because Serialize stores skillName._key and
	/// Deserialize compares keys.
	/// </summary>
	[System.Serializable]
	public class TalentContainer
	{
		public int slot;
		public int talentName;
		public TalentContainer(int slot, int talentName)
		{
			this.slot = slot;
			this.talentName = talentName;
		}
	}

	public enum AttackAnimState
	{
		None,
		PreAttack,
		InAttack,
		PostAttack,
	}

    public enum BarkType
    {
        BARK_COMBAT_INIT,
        BARK_SKILL_USE,
        BARK_SKILL_USE_ULT,
        BARK_DAMAGE_LOW,
        BARK_DAMAGE_HIGH,
        BARK_LOW_HP,
        BARK_LOW_SOULS,
        BARK_HEALING,
        BARK_FLEE_AWAY,
        BARK_END_FIGHT,
        BARK_END_FIGHT_LOWHP,
        BARK_PUPPET_SWAP,
        BARK_PUPPET_DEAD,
        BARK_SUBBOSS_DEAD,
        BARK_WEAK_ENEMIES,
        BARK_MONSTER_NEW,
        BARK_LOCATION_NEW,
        BARK_LOCATION_AGAIN,
        BARK_BRIDGE,
        BARK_LOCKED,
        BARK_ITEM_PICKUP,
        BARK_QUEST_COMPLETED,
        BARK_LEVEL_UP,
        BARK_TRAP,
        BARK_URN,
        BARK_SKILL_NEW,
        BARK_IDLE,
        BARK_PUPPET_DEAD_ALL,
        BARK_HEAL_ITEM,
    }


	public enum CharacterClass
	{
		Warrior = 0, Hunter, Mage, Devourer, None
	}

	public enum CraftingTalentType
	{
		Smithing = 0,
		Mining,
		Jeweler,
		Searching,
		Skining,
		Anatomy,
		Herbology,
		Alchemy,
		Enchanting
	}

    [System.Serializable]
    public struct MotionClipInfo
    {
        public string clipName;
        public float averageSpeed;
    }

	
	
	public enum PlayerClass { Male_01 = 0, Female_01, Other }

	/// <summary>
	/// Each non-zero value is a distinct bit (1, 2, 4, 8, 16), so the capabilities can be combined
	/// and tested with bitwise operators.
	/// </summary>
	public enum PlayerCapabilities
	{
		None = 00,
		NoRolling = 01,
		NoInventory = 02,
        NoItemPicking = 04,
		InstantAttack = 08,
        IgnoreStashing = 16,
	}

	public enum RootMotionMode
	{
		Default,
		Partial,
	}

	public delegate void OnSelectActorDelegate(Actor selectActor, bool force);
	public delegate void OnSelectItemDelegate(List<IItem> selectItems, bool guiEnable);

    #region EXPERIMENTAL
    /// <summary>
    /// Rates attack as if the given item were in use. A weapon item contributes its own min/max
    /// damage after the player's flat bonuses and multipliers are applied. A non-weapon item leaves
    /// the currently equipped hands' damage in place. Example: min 10, max 20, damageBonus +
    /// damageFromClass = 2, multiplier product 1.5 gives 18 and 33, so the average is 25.5.
    /// </summary>
    public double GetAttackRatingFor(Item item)
    {
        float minWeaponDamage = 0;
        float maxWeaponDamage = 0;
        float minWeaponDamageOff = 0;
        float maxWeaponDamageOff = 0;
        float avgDamage = 0;

        if(item.isWeapon)
        {
            maxWeaponDamage = item.maxWeaponDamage;
            minWeaponDamage = item.minWeaponDamage;
            minWeaponDamage += damageBonus + damageFromClass;
            minWeaponDamage *= damageMultiplier * damageModifier * m_specialAttackMultiplier;
            maxWeaponDamage += damageBonus + damageFromClass;
            maxWeaponDamage *= damageMultiplier * damageModifier * m_specialAttackMultiplier;

            avgDamage = (minWeaponDamage + maxWeaponDamage) / 2;
            // When dual wielding, the item's slot decides which other hand is read back. If the
            // slot is neither hand, the other-hand values stay 0 and the average below comes out
            // half of the item's own average.
            if (isDualWield)
            {
                if (item.eqiuppedSlot == Item.Slot.Mainhand)
                {
                    GetDamageMinMax(out minWeaponDamageOff, out maxWeaponDamageOff, DamageSlot.Offhand);
                }

                if (item.eqiuppedSlot == Item.Slot.Offhand)
                {
                    GetDamageMinMax(out minWeaponDamageOff, out maxWeaponDamageOff, DamageSlot.Mainhand);
                }

                avgDamage = ((minWeaponDamage + maxWeaponDamage) / 2 + (minWeaponDamageOff + maxWeaponDamageOff) / 2) / 2;
            }
        }
        else
        {
            // A non-weapon item adds no damage of its own, so the equipped mainhand (and offhand
            // when dual wielding) supply the average.
            GetDamageMinMax(out minWeaponDamage, out maxWeaponDamage, DamageSlot.Mainhand);
            avgDamage = (minWeaponDamage + maxWeaponDamage) / 2;
            if (isDualWield)
            {
                GetDamageMinMax(out minWeaponDamageOff, out maxWeaponDamageOff, DamageSlot.Offhand);
                avgDamage = ((minWeaponDamage + maxWeaponDamage) / 2 + (minWeaponDamageOff + maxWeaponDamageOff) / 2) / 2;
            }
        }        
        
        // Starts from the base multiplier and switches to the mainhand value when the item is a
        // weapon or a mainhand is equipped.
        float critMulti = baseCriticalMultiplier;
        if ((item.isWeapon)||(mainhand!=null))
        {
            critMulti = criticalMultiplierMainhand;
        }
        if (isDualWield)
        {
            // With two single weapons equipped, the two current per-hand multipliers are averaged
            // whatever the item is. Otherwise the item's slot is paired with the other hand's
            // value, or with the base value when that hand is empty.
            if (hasEquippedTwoSingleWeapons)
            {
                critMulti = (criticalMultiplierMainhand + criticalMultiplierOffhand) / 2.0f;
            }
            else
            {
                if (item.eqiuppedSlot == Item.Slot.Mainhand)
                {
                    float c = baseCriticalMultiplier;
                    if (offhand)
                    {
                        c = criticalMultiplierOffhand;
                    }
                    critMulti = (c + criticalMultiplierMainhand) / 2.0f;
                }
                if (item.eqiuppedSlot == Item.Slot.Offhand)
                {
                    float c = baseCriticalMultiplier;
                    if (mainhand)
                    {
                        c = criticalMultiplierMainhand;
                    }
                    critMulti = (c + criticalMultiplierOffhand) / 2.0f;
                }
            }
        }


        // The CriticalMultiplier modifier is stored in percent, hence the 0.01. Example: critMulti
        // 1.5 plus modifier 20 gives 1.7; times criticalMultiplierMultiplier 1.1 gives 1.87.
        float allCrit = (critMulti + GetModifier(ModifierType.CriticalMultiplier) * 0.01f) * criticalMultiplierMultiplier;

        //crit chance

        float critChance = baseCriticalChance;
        if ((item.isWeapon) || (mainhand != null))
        {
            critChance = criticalChanceValueMainhand;
        }
        if (isDualWield)
        {
            if (hasEquippedTwoSingleWeapons)
            {
                critChance = (criticalChanceValueMainhand + criticalChanceValueOffhand) / 2.0f;
            }
            else
            {
                if (item.eqiuppedSlot == Item.Slot.Mainhand)
                {
                    float c = baseCriticalChance;
                    if (offhand)
                    {
                        c = criticalChanceValueOffhand;
                    }
                    critChance = (c + criticalChanceValueMainhand) / 2.0f;
                }
                if (item.eqiuppedSlot == Item.Slot.Offhand)
                {
                    float c = baseCriticalChance;
                    if (mainhand)
                    {
                        c = criticalChanceValueMainhand;
                    }
                    critChance = (c + criticalChanceValueOffhand) / 2.0f;
                }
            }
        }
        // Unlike the multiplier, the chance modifier is added as percentage points without
        // scaling; the expected-damage formula divides by 100 later.
        float allCritChance = (critChance + criticalChanceBonus + GetModifier(ModifierType.CriticalChance)) * criticalChanceMultiplier;

        // A dual-wielded weapon averages its itemBat with the other hand's current value. A single
        // weapon uses its own itemBat, and a non-weapon keeps the player's current bat. bat1 is a
        // divisor: with float maths a zero gives an infinite term rather than an exception.
        float bat1 = bat;
        if( (isDualWield) && (item.isWeapon) )
        {
            if (item.eqiuppedSlot == Item.Slot.Mainhand)
            {
                bat1 = (item.itemBat + m_currentBatOff) / 2.0f;
            }

            if (item.eqiuppedSlot == Item.Slot.Offhand)
            {
                bat1 = (m_currentBat + item.itemBat) / 2.0f;
            }

        }
        else if (item.isWeapon)
        {
            bat1 = item.itemBat;
        }

        // Expected hit value is avg + avg*(crit-1)*chance/100, scaled by attackSpeed/bat1 and
        // rounded to one decimal with midpoints away from zero. Example: avg 25.5, allCrit 2,
        // chance 10 gives 28.05; with attackSpeed 1 and bat1 1.5 this becomes 18.7.
        double d1 = System.Math.Round((float)((avgDamage + (avgDamage * allCrit - avgDamage) * (allCritChance / 100)) * attackSpeed * (1.0f / bat1)), 1, System.MidpointRounding.AwayFromZero);

        // Sums the damage bonus against every creature type; it stays 0 when CreatureTypes is
        // empty.
        float slayerAll = 0.0f;
        for(int i = 0; i < CreatureTypes.Count; ++i)
        {
            slayerAll += GetDamageAgainst(CreatureTypes[i]);
        }

        float weaponDamage = 0.0f;

        // A weapon item counts only its own weaponDealDamage. Any other item counts whatever is
        // equipped in both hands.
        if(item)
        {
            if(item.isWeapon)
            {
                weaponDamage = item.weaponDealDamage;
            }
            else
            {
                if(mainhand)
                {
                    weaponDamage += mainhand.weaponDealDamage;
                }
                if (offhand)
                {
                    weaponDamage += offhand.weaponDealDamage;
                }
            }
        }


        // Multipliers enter as (value - 1), so a neutral 1.0 adds nothing. Example: avgDamage
        // 25.5, bat1 1.5, weaponDamage 4, attackSpeed 1.2, everything else neutral or zero: 34 +
        // 10 + 60 = 104, and the ceiling keeps 104.
        double finalAttackRating = System.Math.Ceiling(avgDamage * (1.0f / bat1) * 2 + 
                                weaponDamage * 2.5
                                + (base.finalSkillDamageMultiplier - 1) * 200
                                + (attackSpeed - 1) * 300
                                + (criticalMultiplierMultiplier-1)*250
                                + criticalChanceBonus * 8
								+ enemySlowChance * 4
								+ stunChance * 4
	                            + slay * 10
	                            + slayerAll * 2
                                + rpgStrength._add * 5
                                + rpgAgility._add * 7
                                + rpgWillpower._add * 2);

        return finalAttackRating;
    }

    /// <summary>
    /// Same weighted formula as GetAttackRatingFor, but it reads only the equipped gear: the
    /// mainhand always, and the offhand averaged in when dual wielding.
    /// </summary>
    public double attackRating
    {
        get
        {            
            float minWeaponDamage;
            float maxWeaponDamage;

            GetDamageMinMax(out minWeaponDamage, out maxWeaponDamage, DamageSlot.Mainhand);

            float minWeaponDamageOff = 0;
            float maxWeaponDamageOff = 0;

            float avgDamage = 0;

            avgDamage = (minWeaponDamage + maxWeaponDamage) / 2;
            if (isDualWield)
            {
                GetDamageMinMax(out minWeaponDamageOff, out maxWeaponDamageOff, DamageSlot.Offhand);
                avgDamage = ((minWeaponDamage + maxWeaponDamage) / 2 + (minWeaponDamageOff + maxWeaponDamageOff) / 2) / 2;
            }     

            // Uses the combined criticalMultiplier and criticalChance properties and the player's
            // own bat, instead of the per-slot averaging done for a candidate item.
            double d1 = System.Math.Round((float)((avgDamage + (avgDamage * criticalMultiplier - avgDamage) * (criticalChance/100)) * attackSpeed * (1.0f/bat)), 1, System.MidpointRounding.AwayFromZero);

            float slayerAll = 0.0f;
            for (int i = 0; i < CreatureTypes.Count; ++i)
            {
                slayerAll += GetDamageAgainst(CreatureTypes[i]);
            }

            float weaponDamage = 0.0f;
            // Dual wield adds both hands' weaponDealDamage; otherwise only the mainhand counts,
            // and an empty mainhand leaves 0.
            if (isDualWield)
            {
                if (offhand)
                {
                    weaponDamage = offhand.weaponDealDamage;
                }
                if (mainhand)
                {
                    weaponDamage += mainhand.weaponDealDamage;
                }
            }
            else
            {
                if (mainhand)
                {
                    weaponDamage = mainhand.weaponDealDamage;
                }
            }

            double finalAttackRating = System.Math.Ceiling(avgDamage * (1.0f/bat) * 2  
                                    + weaponDamage * 2.5
                                    + (base.finalSkillDamageMultiplier - 1) * 200
                                    + (attackSpeed - 1) * 300
                                    + (criticalMultiplierMultiplier - 1) * 250
                                    + criticalChanceBonus * 8
                                    + enemySlowChance * 4
                                    + stunChance * 4
                                    + slay * 10
                                    + slayerAll * 2
                                    + rpgStrength._add * 5
                                    + rpgAgility._add * 7
                                    + rpgWillpower._add * 2
                                    );
            return finalAttackRating;
        }
    }

    public double defenceRatingOriginal { get; set; } //used for Stat Dialog to show GearScore Comparison

    public double defenceRating
    {
        get
        {
            // The eight element resistances are summed and then rounded with Math.Round's default
            // to-even mode. For example, 12.5 becomes 12 and 13.5 becomes 14.
            double resistStat = System.Math.Round(GetElementResistance(ElementType.Blunt) +
                                                  GetElementResistance(ElementType.Slash) +
                                                  GetElementResistance(ElementType.Pierce) +
                                                  GetElementResistance(ElementType.Fire) +
                                                  GetElementResistance(ElementType.Ice) +
                                                  GetElementResistance(ElementType.Lightning) +
                                                  GetElementResistance(ElementType.Poison) +
                                                  GetElementResistance(ElementType.Dark));

            // Sums the armour bonus against every creature type, mirroring slayerAll in the attack
            // formulas.
            float shredAll = 0.0f;
            for (int i = 0; i < CreatureTypes.Count; ++i)
            {
                shredAll += GetArmorAgainst(CreatureTypes[i]);
            }
            // Each stat gets a fixed weight and the total is rounded up. Example: armor 20 (80),
            // resistStat 10 (50) and evasion 2 (30) total 160, with every other term zero.
            double finalDefenceRating = System.Math.Ceiling(armor*4+
                                    resistStat*5+
                                    baseBlock*2+
                                    blockBonus*6+
                                    stunImunity*3+
                                    criticalImmunity*2.2+
                                    silenceImmunityPercent*3+
                                    freezeImmunityPercent*3+
                                    returnDamage*600+
                                    reflectChance*6+
                                    evasion*15+
                                    shredAll*2 +
                                    rpgStrength._add * 2.5 +
                                    rpgEndurance._add * 2.5 +
                                    rpgWillpower._add * 2);
            return finalDefenceRating;
        }
    }

    public double survivabilityOriginal { get; set; } //used for Stat Dialog to show GearScore Comparison

    /// <summary>
    /// A SOULSTONE item uses its own heal, mana and charges. Otherwise the active soulstone's
    /// GameStats figures are used, and with neither the term is 0. Example: heal 50, mana 30,
    /// charges 3 gives 80*3*0.01 = 2.4.
    /// </summary>
    public double GetSurvivabilityFor(Item item)
    {
        double soulsModifier = 0.0f;
        if ((item.itemType == Item.ItemType.SOULSTONE))
        {
            soulsModifier = ((item.healValue+item.manaValue) * item.maxCharges) * 0.01f;
        }
        else if (GameStats.activeSoulstone)
        {
            soulsModifier = ((GameStats.soulstoneHealValue+GameStats.soulstoneManaValue) * GameStats.maxSoulCharges) * 0.01f;        
        }

        // The multiplier terms measure distance from 1. A cooldownMultiplier below 1 adds to the
        // score (0.9 adds 50), while a move-speed or healing factor above 1 adds (1.1 move speed
        // adds 60).
        double finalSurvivability = System.Math.Ceiling(maximumLife / 8 +
                                                        maximumMana / 12 +
                                                        healthRegeneration * 18 +
                                                        manaRegeneration * 12 +
                                                        (_moveSpeedFactor - 1.0f) * 600 +
                                                        (1 - cooldownMultiplier) * 500 +
                                                        (healingMultiplier-1) * 250 +
                                                        healthBonus * 0.2f +
                                                        lifesteal * 500 +
                                                        criticalLifesteal * 250 +
                                                        rpgEndurance._add * 5 +
                                                        rpgWillpower._add * 4 +
                                                        soulsModifier);
        return finalSurvivability;
    }

    /// <summary>
    /// Same formula as GetSurvivabilityFor; only the active soulstone can feed the soul term.
    /// </summary>
    public double survivability
    {
        get
        {
            double soulsModifier = 0.0f;
            if (GameStats.activeSoulstone)
            {
                soulsModifier = ((GameStats.soulstoneHealValue + GameStats.soulstoneManaValue) * GameStats.maxSoulCharges) * 0.01f;
            }

            double finalSurvivability = System.Math.Ceiling(maximumLife / 8 +
                                                            maximumMana / 12 +
                                                            healthRegeneration * 18 +
                                                            manaRegeneration * 12 +
                                                            (_moveSpeedFactor - 1.0f) * 600 +
                                                            (1 - cooldownMultiplier) * 500 +
                                                            (healingMultiplier - 1) * 250 +
                                                            healthBonus * 0.2f +
                                                            lifesteal * 500 +
                                                            criticalLifesteal * 250 +
                                                            rpgEndurance._add * 5 +
                                                            rpgWillpower._add * 4 +
                                                            soulsModifier);
            return finalSurvivability;
        }
    }



    #endregion

    /// <summary>
    /// True only for that exact uniqueName. Deserialize uses it to decide whether the global and
    /// junk inventories are emptied before loading.
    /// </summary>
    private bool canDeserializeGlobalInventory
    {
        get
        {
            return uniqueName == "devourer_meta";
        }
    }

    /// <summary>
    /// Adds the WillpowerSkillDamage modifier on top of the base value. The rating formulas read
    /// base.finalSkillDamageMultiplier, so this extra modifier is not counted there.
    /// </summary>
    public override float finalSkillDamageMultiplier { get { return base.finalSkillDamageMultiplier + GetModifier(ModifierType.WillpowerSkillDamage); } }

    /// <summary>
    /// KeypadMultiply teleports the player to the ground point under the cursor, snapped to the
    /// nearest NavMesh position. Plus and minus step the time scale by 0.1, and Divide restores 1.
    /// </summary>
    private void UpdateDebugInput()
    {
        if (Input.GetKeyDown(KeyCode.KeypadMultiply))
        {
            LayerMask layerMask = Game.Instance.groundMask;
            Ray ray = Game.camera.ScreenPointToRay(Input.mousePosition);
            RaycastHit rayHit;
            UnityEngine.AI.NavMeshHit navHit = new UnityEngine.AI.NavMeshHit();

            // The ray only hits groundMask layers, and the hit is then sampled onto any NavMesh
            // area at unlimited distance. If either step fails, nothing moves.
            if (Physics.Raycast(ray.origin, ray.direction, out rayHit, Mathf.Infinity, layerMask))
            {
                if (UnityEngine.AI.NavMesh.SamplePosition(rayHit.point, out navHit, Mathf.Infinity, UnityEngine.AI.NavMesh.AllAreas))
                {
                    m_previousPosition = navHit.position;
                    if (m_agent != null)
                    {
                        // With an agent, Warp relocates it on the NavMesh. Clearing the path
                        // corners drops any route still heading from the old spot. Without an
                        // agent, the transform is moved directly.
                        m_agent.Warp(navHit.position);
                        if (m_input.path != null)
                        {
                            m_input.path.ClearCorners();
                        }
                    }
                    else
                    {
                        this.transform.position = navHit.position;
                    }
                }
            }
        }

        float unscaledFixedDeltaTime = PlatformSettings.FixedTimeStep;
        if (Input.GetKeyDown(KeyCode.KeypadPlus))
        {
            // Clamped to 0..100, so repeated minus presses stop at 0. fixedDeltaTime is rescaled
            // from the unscaled platform step each time, e.g. 0.02 * 1.1 = 0.022.
            Game.timeScale = Mathf.Clamp(Game.timeScale + 0.1f, 0.0f, 100.0f);
            Game.fixedDeltaTime = unscaledFixedDeltaTime * Game.timeScale;
        }

        if (Input.GetKeyDown(KeyCode.KeypadMinus))
        {
            Game.timeScale = Mathf.Clamp(Game.timeScale - 0.1f, 0.0f, 100.0f);
            Game.fixedDeltaTime = unscaledFixedDeltaTime * Game.timeScale;
        }

        if (Input.GetKeyDown(KeyCode.KeypadDivide))
        {
            Game.timeScale = 1.0f;
            Game.fixedDeltaTime = unscaledFixedDeltaTime;
        }
    }




    /// <summary>
    /// Base data is written first; if that fails, false is returned and no player record is
    /// appended, keeping the SaveList order that Deserialize expects.
    /// </summary>
    public override bool Serialize(ref SaveList data)
    {
        if (!base.Serialize(ref data))
        {
            return false;
        }

        PlayerSerializeStorage playerState = new PlayerSerializeStorage();
        
        playerState.skillPoints = skillPoints;
        playerState.attributePoint = attributePoints;
        // Stores each occupied talent slot as its slot number plus the skill's int key, so
        // Deserialize can rebuild the map from the talent database.
        foreach (int key in m_storedTalents.Keys)
        {
            playerState.storedTalentSlots.Add(new TalentContainer(key, m_storedTalents[key].skillName._key));
        }
		playerState.rageValue = rage;
        // The record gets a new list holding the same gift objects, so later edits to m_learnGift
        // do not change the record's list.
        playerState.gifts = new List<GiftBase>(m_learnGift);
        
        foreach (var skillPassive in m_skillsPassive)
        {
            playerState.talents.Add(skillPassive.skill.name);
        }

        // When the manager is absent, no guids are saved.
        if (GuiCharactersManager.Instance != null)
        {
            for (int i = 0; i < GuiCharactersManager.Instance.registeredCharacters.Length; i++)
            {
                if (GuiCharactersManager.Instance.registeredCharacters[i] == null)
                {
                    continue;
                }
                playerState.topBarCharacterGuids.Add(GuiCharactersManager.Instance.registeredCharacters[i].guid);
            }
        }

        // A live switched player wins: its current transform is captured and the cached name is
        // cleared. Without one, values cached by a Deserialize that ran without Game.Instance are
        // written back, so they survive a save round trip.
        if (m_switchedPlayer != null)
        {
            playerState.switchedPlayerName = m_switchedPlayer.uniqueName;
            playerState.switchedPlayerPosition = m_switchedPlayer.transform.position;
            playerState.switchedPlayerRotation = m_switchedPlayer.transform.rotation;
            m_switchedPlayerName = null;
        }
        else if (!string.IsNullOrEmpty(m_switchedPlayerName))
        {
            playerState.switchedPlayerName = m_switchedPlayerName;
            playerState.switchedPlayerPosition = m_switchedPlayerPosition;
            playerState.switchedPlayerRotation = m_switchedPlayerRotation;
        }

        // Side effect: each save also records the player's position at that moment.
        lastSavePosition = this.transform.position;
		if ((GuiMain.Instance != null) && (GuiMain.Instance.panel != null) && (GuiMain.Instance.panel.skills != null))
		{
			playerState.cooldownSkillForGui.AddRange(GuiMain.Instance.panel.skills.SerializeCooldowns());
		}

		playerState.soulStone = activeSoulStone;
		playerState.mana = m_mana;
        playerState.lvlupNotificators = lvlupNotificators;

        // Appended after the base data; Deserialize reads the base first and this record second.
        return Serialization.Serialize(playerState, ref data);
    }

	/// <summary>
	/// Resets ragdoll ancestor bones, optionally empties the global inventories, then reads base
	/// data and the player record in save order. A missing player record falls through to default
	/// gift setup and returns false.
	/// </summary>
	public override bool Deserialize(ref SaveList data)
	{
        // Walks upward from the ragdoll root bone's parent, stopping at this transform, and zeroes
        // each bone's local position and rotation.
        if (m_ragDoll != null && m_ragDoll.rootBone != null)
        {
            Transform currentBone = m_ragDoll.rootBone.parent;
            while (currentBone != null && currentBone != this.transform)
            {
                currentBone.localPosition = Vector3.zero;
                currentBone.localRotation = Quaternion.identity;

                currentBone = currentBone.parent;
            }
        }

        if (canDeserializeGlobalInventory)
        {
            // Cleared before base.Deserialize runs, so anything the base load puts into these
            // inventories is kept.
            m_globalInventory.Clear();
            _globalJunkInventory.Clear();
        }

        // An early false here leaves the bone reset and inventory clearing already applied.
        if (!base.Deserialize(ref data)) { return false; }

        Script.cutscene.isCutscene = false;

        PlayerSerializeStorage playerState;
        // A null result skips all restoring and reaches the default-gift fallback at the end.
        if ((playerState = Serialization.Deserialize<PlayerSerializeStorage>(ref data)) != null)
		{
            lvlupNotificators = playerState.lvlupNotificators;

			if(playerState.mana >= 0f)
			{
				this.mana = playerState.mana;
				_resetManaOnStart = false;
			}

            skillPoints = playerState.skillPoints;
            attributePoints = playerState.attributePoint;

            List<TalentRPGSkill> skillsTalesDb = Talents.GetTalents();
			// For each saved slot, a linear search finds the talent whose key matches. Unmatched
			// keys are dropped silently and the first match wins.
			for(int i = 0; i < playerState.storedTalentSlots.Count; i++)
			{
				for(int j = 0; j < skillsTalesDb.Count; j++)
				{
					if(skillsTalesDb[j].skillName._key == playerState.storedTalentSlots[i].talentName)
					{
						m_storedTalents.Add(playerState.storedTalentSlots[i].slot, skillsTalesDb[j]);
						break;
					}
				}
			}

			activeSoulStone = playerState.soulStone;
            
            // Every current skill is removed before gifts are re-learned. The list is copied first
            // so the enumeration does not run over a collection that RemoveSkill may change.
            if (playerState.gifts != null)
            {
                m_learnGift.Clear();
                List<RPGSkill> skillsHave = new List<RPGSkill>();
                {
                    foreach (RPGSkillHelper sk in skills.list)
                    {
                        skillsHave.Add(sk.skill);
                    }
                }
                foreach (RPGSkill s in skillsHave)
                {
                    RemoveSkill(s);
                }

                // Gifts are re-learned only when GuiMain exists; otherwise m_learnGift stays empty
                // after the Clear above.
                if (GuiMain.Instance != null)
                {                        
                    // Load Gifts
                    List<GiftBase> gifts = new List<GiftBase>(playerState.gifts);
                    {
                        // First every saved gift is unlearned, then each is learned in a second
                        // pass at its saved slotPosition. Each gift is looked up by idSkill from
                        // Game.Instance.
                        foreach (GiftBase g in gifts)
                        {
                            UnlearnGift(Game.Instance.GetGift(g.idSkill));
                        }
                    }
                    foreach (GiftBase g in gifts)
                    {                            
                        LearnGift(Game.Instance.GetGift(g.idSkill), g.slotPosition);
                    }
                }
            }

            // Passive talents are re-added by name at level 1 into Set1's passive slot; names not
            // found in the database are skipped.
            foreach (string skillName in playerState.talents)
            {
                TalentRPGSkill skill = null;
                foreach (TalentRPGSkill s in skillsTalesDb)
                {
                    if (s.name == skillName)
                    {
                        skill = s;
                        break;
                    }
                }

                if(skill)
                {
                    AddSkill(skill, RPGSkillHelper.SlotPosition.SlotPassive, 1, RPGActor.SkillSet.Set1);
                }
            }


            if (mainhand)
            {
                SetItemAnimLayer(mainhand, true);
            }

			//Hack: check if we have items in stash on load, so that we can see correct animations
			Item stashedMainhand = CheckStash(Item.Slot.Mainhand);
			Item stashedOffhand = CheckStash(Item.Slot.Offhand);
            
            if ((GuiMain.Instance != null) && (GuiMain.Instance.panel != null) && (GuiMain.Instance.panel.life != null))
            {
                GuiMain.Instance.panel.life.GetComponent<GuiLife>().fastChangeProgress = true;
            }

            if ((GuiMain.Instance != null) && (GuiMain.Instance.panel != null))
            {
                GuiMain.Instance.panel.fastProgress = true;
            }

            // The rage effect is reset and stopped before the stored value is assigned, so loading
            // does not carry over an effect running from before.
            ResetRageEffect(true);
            StopRage();
            rage = playerState.rageValue;

			// With a Game instance, the switched player is found by name, and both it and this
			// player are placed at the stored pose. Without one, the object is activated and the
			// values are cached so the next Serialize can write them back.
			if (Game.Instance != null)
            {
                if (!string.IsNullOrEmpty(playerState.switchedPlayerName))
                {
                    m_switchToPlayer = playerState.switchedPlayerName;
					m_switchedPlayer = (Script.actor.getActor(playerState.switchedPlayerName) as PlayerController);
                    if (m_switchedPlayer != null)
                    {
                        m_switchedPlayer.transform.position = playerState.switchedPlayerPosition;
                        m_switchedPlayer.transform.rotation = playerState.switchedPlayerRotation;
                        this.transform.position = playerState.switchedPlayerPosition;
                        this.transform.rotation = playerState.switchedPlayerRotation;
                    }
                }
            }
            else
            {
                if (!gameObject.activeSelf)
                {
                    gameObject.SetActive(true);
                }

                m_switchedPlayerName = playerState.switchedPlayerName;
                m_switchedPlayerPosition = playerState.switchedPlayerPosition;
                m_switchedPlayerRotation = playerState.switchedPlayerRotation;
            }

            SetIgnoreInput(false);

			// saveIsLoad is set before PickOnGround runs with a value of 5 for both of its numeric
			// arguments.
			Game.saveIsLoad = true;
			PickOnGround(this.transform.position, 5, 5);

			if ((playerState.cooldownSkillForGui != null) && (GuiMain.Instance != null) && (GuiMain.Instance.panel != null) && (GuiMain.Instance.panel.skills != null))
			{
				GuiMain.Instance.panel.skills.DeserializeCooldowns(playerState.cooldownSkillForGui);
			}
            
			// Resets the movement factor to 1 after loading.
			m_maxMoveFactor = 1.0f;

            CheckDLCItems();
            return true;
        }


        // Fallback for a save without a player record: learns the gift at the Active_1 tree
        // position for this character's slot into Slot1, then reports failure.
        LearnGift(Game.Instance.GetGift(Utils.ActualCharacterSlot(this), GuiGift.TreePosition.Active_1), RPGSkillHelper.SlotPosition.Slot1);
        return false;
    }

    private void CheckDLCItems()
    {
    }
    void ISerializationCallbackReceiver.OnAfterDeserialize()
    {
    }

    void ISerializationCallbackReceiver.OnBeforeSerialize()
    {
    }


}
