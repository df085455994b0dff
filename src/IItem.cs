/*
 * Abstract base for items placed in the world that can be picked up. OnSpawn registers an item
 * with Game and RemoveFromScene unregisters it, clears its infobar entries and returns its object
 * to the Lean pool. Rolled content comes from a seed: InitializeSeed must run before
 * InitializeCategory, which draws from the generator it creates. GenerateRandomAttribute rebuilds
 * its own generator from the same seed, so one seed always yields the same rarity roll and gem
 * draws. Serialize and Deserialize store the transform, inventory id and game-plus flag, and
 * restoring either re-spawns the item or removes it again.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Reflection;

public abstract class IItem : UniqueMonoBehaviour, brireto.IPickable
{
    public static float PickRadiusSq = 0.8f;
    public Sprite icon;
    public string uniqueName = string.Empty;
    public TranslatableText itemName;
    public TranslatableText itemDescription;
    public List<string> itemParts = new List<string>();

    /// <summary>
    /// Edited as a set of flags drawn from Item.DroppableMask rather than as a single value.
    /// </summary>
    [BitMask(typeof(Item.DroppableMask))]
    public int lootCategory;

    public enum DropRarity
    {
        COMMON,
        MAGIC,
        RARE,
        UNIQUE,
        QUEST,
        NONE,
        LOOTCOMMON,
        LOOTMAGIC,
        LOOTRARE,
        LOOTMAGICRARE,
        LOOTUNIQUE,
        LOOTRAREUNIQUE,
    }
    /// <summary>
    /// Passed to RandomItemRarity in GenerateRandomAttribute as the base chance for the item's
    /// rolled rarity.
    /// </summary>
    [HideInInspector] public DropRarity dropRarity;
    public enum DropCategory
    {
        A,
        B,
        C,
        D,
        E,
        F,
        G,
        H,
        I,
        J,
        K,
        L,
        M,
        N,
        O,
        P,
        R,
        S,
        NONE,
    }

    public DropCategory dropCategory = DropCategory.NONE;
    public DropCategory dropCategory2 = DropCategory.NONE;

    public enum ItemRarity
    {
        COMMON,
        MAGIC,
        RARE,
        UNIQUE,
        QUEST,
        NONE,
        ARTEFACT,
    }
    /// <summary>
    /// May be raised by GenerateRandomAttribute but never lowered by it.
    /// </summary>
    public ItemRarity itemRarity;

    [HideInInspector] public bool itemIsGamePlus = false;

    public int priceGold;
    public int priceBlood;
    public int priceIron;
    public int priceSteel;
    public int priceJotunjarn;

    public int seed { get; set; }
    /// <summary>
    /// Filled by InitializeCategory with one picked attribute index per additional-effect category.
    /// </summary>
    protected List<int> m_randomAttributeGroup = new List<int>();
    public List<int> randomAttributeGroup { get { return m_randomAttributeGroup;} }
    public string inventoryUniqueId { get; set; }

    protected RandomGenerator m_randomGenerator;
    protected RandomGenerator m_randomGeneratorAtributeCategory;

    public virtual void RemoveFromScene()
    {

        if (Game.Instance)
        {
            Game.Instance._RemoveItem(this);
        }
        if (InfobarController.Instance)
        {
            InfobarController.Instance.HideName(gameObject);
            InfobarController.Instance.DeleteBar(gameObject);
        }
        // Despawns with no delay, so the object goes back to the pool at once rather than being
        // destroyed.
        Lean.LeanPool.Despawn(gameObject, 0f, false);
    }

    public virtual void OnSpawn()
    {
        if (InfobarController.Instance)
        {
        }


        if (Game.Instance)
        {
            // Entries added here are removed again by RemoveFromScene.
            Game.Instance._AddItem(this);
        }
    }

    public void InitializeSeed()
    {
        // A fresh seed is kept in the public seed property so the same rolls can be reproduced
        // later, for example by passing it to the other overload.
        seed = UnityEngine.Random.Range(0, 1000000);
        m_randomGeneratorAtributeCategory = new RandomGenerator(seed);
    }

    public void InitializeSeed(int customSeed)
    {
        seed = customSeed;
        m_randomGeneratorAtributeCategory = new RandomGenerator(seed);
    }

    /// <summary>
    /// Counts the additional-effect attributes in each category, then picks one attribute index per
    /// category in a flat numbering in which each category starts after the previous ones. With
    /// counts A=3 and B=2, A's pick is Range(0, 3) + 0 and B's is Range(0, 2) + 3, so B's value
    /// lies at 3 or above. Categories are visited in the dictionary's enumeration order. It returns
    /// early, leaving the list untouched, when the object has no Item or there is no matching
    /// effect.
    /// </summary>
    public void InitializeCategory()
    {
        Item item = gameObject.GetComponent<Item>();

        if (item)
        {
            Dictionary<RPGEffectAttribute.AdditionalEffectCategory, int> numAdditionalEffectPerCategory = new Dictionary<RPGEffectAttribute.AdditionalEffectCategory, int>();

            RPGEffect additionalRpgEffect = GetAdditionalRpgEffectForWeaponType(item);
            if (additionalRpgEffect == null) return;

            foreach (RPGEffectAttribute attribute in additionalRpgEffect.attributes)
            {
                int numAdditionalEffects = 1;

                if (numAdditionalEffectPerCategory.ContainsKey(attribute.additionalEffectCategory))
                {
                    numAdditionalEffects = numAdditionalEffectPerCategory[attribute.additionalEffectCategory] + 1;
                    numAdditionalEffectPerCategory[attribute.additionalEffectCategory] = numAdditionalEffects;
                }
                else
                {
                    numAdditionalEffectPerCategory.Add(attribute.additionalEffectCategory, numAdditionalEffects);
                }
            }

            int currentCategoryIndex = 0;
            
            // Replacing the list drops any picks from an earlier call.
            m_randomAttributeGroup = new List<int>(numAdditionalEffectPerCategory.Count);
            foreach (KeyValuePair<RPGEffectAttribute.AdditionalEffectCategory, int> pair in numAdditionalEffectPerCategory)
            {
                m_randomAttributeGroup.Add(m_randomGeneratorAtributeCategory.Range(0, pair.Value) + currentCategoryIndex);
                currentCategoryIndex += pair.Value;
            }
        }
    }

    public void GenerateRandomAttribute(bool fromSave = false)
    {
        Item item = gameObject.GetComponent<Item>();

        if (item)
        {
            // A new generator from the stored seed makes every call replay the same sequence of
            // draws.
            m_randomGenerator = new RandomGenerator(seed);

            const int host_max = 20;
            const int host_min = 1;

            // host_max + 1 is passed as the upper bound so that host_max itself can be drawn; the
            // result feeds the rarity roll.
            int gem_host_index = m_randomGenerator.Range(host_min, host_max+1);


            ItemRarity oldRarity = itemRarity;
            // Artefacts, gold and candy keep their rarity; every other item is rerolled from
            // dropRarity.
            if (itemRarity != ItemRarity.ARTEFACT && item.itemType != Item.ItemType.GOLD && item.itemType != Item.ItemType.CANDY)
                itemRarity = Game.Instance.randomEffectManager.RandomItemRarity(dropRarity, gem_host_index);
            // A roll below the previous rarity is undone, so rarity can only stay the same or
            // rise.
            if (oldRarity > itemRarity)
            {
                itemRarity = oldRarity;
            }
            else 
            {
                // When restoring from a save, only the rarity is replayed and no gems are added.
                if (fromSave)
                    return;

                if (itemRarity > oldRarity)
                {
                    int numGemHosts = item.runes.Count;
                    int numFilledRunes = Game.Instance.randomEffectManager.GetNumFilledRunes(itemRarity);


                    // Tier choice by required level: above 19, a roll above 70 gives Tier5, above
                    // 30 gives Tier3, otherwise Tier1. From 10 to 19, a roll above 50 gives Tier3.
                    // Lower levels always get Tier1. For example, requiredLvl 25 with a roll of 45
                    // gives Tier3.
                    int tier = m_randomGenerator.Range(0, 100);
                    Gem.GemTier tierType = Gem.GemTier.Tier1;
                    if (item.requiredLvl > 19)
                    {
                        if (tier > 70)
                        {
                            tierType = Gem.GemTier.Tier5;
                        }
                        else if (tier > 30)
                        {
                            tierType = Gem.GemTier.Tier3;
                        }
                    }
                    else if (item.requiredLvl > 9)
                    {
                        if (tier > 50)
                        {
                            tierType = Gem.GemTier.Tier3;
                        }
                    }

                    // Keeps drawing gem types until the item holds as many runes as the new rarity
                    // calls for, giving up after 100 draws so that a tier with too few suitable
                    // gems cannot loop forever.
                    for (int gemHostIndex = 0; numGemHosts < numFilledRunes && gemHostIndex < 100; gemHostIndex++)
                    {
                        Array values = Enum.GetValues(typeof(Gem.GemType));
                        // The lower bound of 1 skips the first GemType value.
                        int index = m_randomGenerator.Range(1, Enum.GetNames(typeof(Gem.GemType)).Length);

                        // A gem is accepted only if it matches the chosen tier and its rune
                        // category is not already on the item.
                        if (RuneManager.Instance.GetRuneTier((Gem.GemType)values.GetValue(index)) == tierType
                            && !item.ContainsRuneCategory(RuneManager.Instance.GetRuneCategory((Gem.GemType)values.GetValue(index))))
                        {
                            item.AddGem((Gem.GemType)values.GetValue(index));
                            numGemHosts++;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns null when there is no Game instance or when the item is not a weapon, armor, shield,
    /// helm, belt, rune accessory or ring.
    /// </summary>
    public RPGEffect GetAdditionalRpgEffectForWeaponType(Item item)
    {
        RPGEffect rpgEffect = null;
        if (Game.Instance)
        {
            if (item.isWeapon)
            {
                rpgEffect = Game.Instance.randomEffectManager.GetRpgEffect(RandomEffectsManager.AdditionalEffectType.Weapon);
            }
            else if (item.isArmor || item.isShield || item.isHelm)
            {
                rpgEffect = Game.Instance.randomEffectManager.GetRpgEffect(RandomEffectsManager.AdditionalEffectType.Armor);
            }
            else if (item.itemType == Item.ItemType.BELT || item.itemType == Item.ItemType.RUNE_ACCESSORIES || item.itemType == Item.ItemType.RING)
            {
                rpgEffect = Game.Instance.randomEffectManager.GetRpgEffect(RandomEffectsManager.AdditionalEffectType.Others);
            }
        }

        return rpgEffect;
    }

    /// <summary>
    /// Adds a new RPGEffect to the destination, appends each attribute of the original's RPGEffect
    /// to it, then uses reflection to copy every public instance field of the original's type that
    /// is neither const nor readonly.
    /// </summary>
    private Component CopyComponent(Component original, GameObject destination)
    {
        System.Type type = original.GetType();
        var dst = destination.AddComponent<RPGEffect>();
        RPGEffect currentRpgEffect = original.GetComponent<RPGEffect>();

        for (int i = 0; i < currentRpgEffect.attributes.Count; i++)
        {
            RPGEffectAttribute attribute = currentRpgEffect.attributes[i];
            RPGEffectAttribute newAttribute = attribute;
            dst.attributes.Add(newAttribute);
        }

        FieldInfo[] fields = type.GetFields();
        foreach (var field in fields)
        {
            if (field.IsLiteral == false && field.IsInitOnly == false)
            {
                field.SetValue(dst, field.GetValue(original));
            }
        }
        return dst;
    }

    protected uint m_count = 1;
    public uint count
    {
        get
        {
           return m_count;
        }
        set
        {
            m_count = value;
        }
    }

    /// <summary>
    /// The keys written here are the ones Deserialize reads back. "spawn_guid" is not written here
    /// but is read there when it is present.
    /// </summary>
    public override bool Serialize(ref SaveList data)
    {
        SerializationStorage save = new SerializationStorage();

        save.set<bool>("active", this.gameObject.activeSelf);
        save.set<SerializableVector3>("pos", this.transform.position);
        save.set<SerializableQuaternion>("rot", this.transform.rotation);
        save.set<SerializableVector3>("scale", this.transform.localScale);
        save.set<string>("inventory_id", inventoryUniqueId);
        save.set<bool>("item_game_plus", itemIsGamePlus);

        return Serialization.Serialize(save, ref data);
    }

    public override bool Deserialize(ref SaveList data)
    {
        SerializationStorage save = null;

        if( (save = Serialization.Deserialize<SerializationStorage>(ref data)) != null)
        {
            // The item is detached first so that the saved position and rotation are applied in
            // world space.
            this.transform.parent = null;

            this.transform.position = save.get<SerializableVector3>("pos");
            this.transform.rotation = save.get<SerializableQuaternion>("rot");
            this.transform.localScale = save.get<SerializableVector3>("scale");

            if (save.contains("spawn_guid"))
            {
                guid = save.get<string>("spawn_guid");
            }

            if (save.contains("inventory_id"))
            {
                inventoryUniqueId = save.get<string>("inventory_id");
            }

			// Older saves without this key load as a non-game-plus item.
			itemIsGamePlus = save.get<bool>("item_game_plus", false);

            // Restoring the active flag through RemoveFromScene or OnSpawn also restores Game's
            // item registration and pool state, not just visibility.
            if (false == save.get<bool>("active"))
            { // was despawned
                this.RemoveFromScene();
            }
            else
            { // was active
                this.gameObject.SetActive(true);
                this.OnSpawn();
            }
            return true;
        }
        // False means the stored data could not be read back as SerializationStorage, and the item
        // is left unchanged.
        return false;
    }

    /// <summary>
    /// Hit point, inner sphere, extra targets, collider and game object must be supplied by each
    /// concrete item type.
    /// </summary>
    public abstract Vector3 GetHitPoint(Transform from);

    public abstract float GetInnerSphere();

    public abstract List<CullingSphere> GetExtraTargettables();

    public abstract Collider GetCollider();

    public abstract GameObject GetGameObject();

}
