/*
 * Models a game item that can be picked up, dropped and equipped. It also holds the enums, bit
 * masks and ItemType category tests used to classify items, plus inspector data for stats, runes
 * and effects. Awake sorts the serialized effects into active, passive and to-target lists, which
 * ApplyEffects, the Parse helpers and the stat properties then read. Picked hides the item,
 * returns gold, candy, notes and books to the pool, and stops world switching. Dropped starts a
 * short arc that LateUpdate or SnapManual finishes, and the item becomes pickable again once
 * Update runs m_currentDelay down to zero. SwitchToRealworld and SwitchToDreamworld show or hide
 * it by switcherType, except while m_picked is set.
 */
using System;
using System.Collections.Generic;
using Lean;
using UnityEngine;

using Object = UnityEngine.Object;

[AddComponentMenu("Fjordworks/Game/Item")]
public class Item : IItem, brireto.ISwitchable
{
    public enum DLCType
    {
        None,
        Preorder
    }

    /// <summary>
    /// Each member is a distinct single bit, so values can be OR-ed into one mask and tested with
    /// AND. none takes bit 0 (value 1) rather than zero, so a mask of 0 matches no member.
    /// </summary>
    public enum DroppableMask
    {
        none = 1 << 0,
        drop_human_meleed = 1 << 1,
        drop_human_ranged = 1 << 2,
        drop_human_magic = 1 << 3,
        drop_undead = 1 << 4,
        drop_demon = 1 << 5,
        drop_spirit = 1 << 6,
        drop_beast = 1 << 7,
        drop_ironclad = 1 << 8,
        drop_wardragon = 1 << 9,
        drop_wasp = 1 << 10,
        drop_wood_elemental = 1 << 11,
        drop_treasure01 = 1 << 12,
        drop_treasure02 = 1 << 13,
        drop_treasure03 = 1 << 14,
        drop_treasure04 = 1 << 15,
        drop_treasure05 = 1 << 16,
        drop_treasure06 = 1 << 17,
        drop_treasure07 = 1 << 18,
        drop_treasure08 = 1 << 19,
        drop_treasure09 = 1 << 20,
        drop_treasure10 = 1 << 21,
        drop_sebekan = 1 << 22,
    }

    /// <summary>
    /// Members are single bits starting at 1 &lt;&lt; 1 (value 2). Bit 0 has no member, and each
    /// shop kind can be combined into one int mask.
    /// </summary>
    public enum ShopTypeMask
    {
        smith = 1 << 1,
        armorer = 1 << 2,
        skald = 1 << 3,
        special = 1 << 4,
        itemPart = 1 << 5,
        others = 1 << 6,
        merchant = 1 << 7,
        smithing = 1 << 8,
        mining = 1 << 9,
        jeweler = 1 << 10,
        searching = 1 << 11,
        skining = 1 << 12,
        anatomy = 1 << 13,
        herbology = 1 << 14,
        alchemy = 1 << 15,
        enchanting = 1 << 16,
    }

    /// <summary>
    /// Seconds that Dropped puts into m_forceShowTimer; Update then counts it down to zero at one
    /// unit per second.
    /// </summary>
    public const float ForceShowAfterDropFor = 2f;
    public const float ForceShowDistance = 20f;
    public const float RegularShowDistance = 3f;

    public enum Tier
    {
        None,
        Tier1,
        Tier2,
        Tier3,
        Tier4,
        Tier5,
    }

    /// <summary>
    /// Marked serializable so the Unity inspector can edit the name/state entries of
    /// questShopRequirements.
    /// </summary>
    [System.Serializable]
    public class QuestHelperShopRequirement
    {
        public string name;
        public int state;
    }

    /// <summary>
    /// Exact-match test over the heavy helm ItemType values. Unlike the boots, gloves and armor
    /// tests below, it also accepts a SPECIAL variant. LIGHT_HELM and the rune or creature heads
    /// return false.
    /// </summary>
    public static bool IsHeavyHelm(ItemType type)
    {
        switch (type)
        {
            case ItemType.HEAVY_HELM_EVIA:
            case ItemType.HEAVY_HELM_JASKER:
            case ItemType.HEAVY_HELM_KALIG:
            case ItemType.HEAVY_HELM_TIER1:
            case ItemType.HEAVY_HELM_TIER2:
            case ItemType.HEAVY_HELM:
            case ItemType.HEAVY_HELM_SPECIAL:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Static, so callers can classify a raw ItemType without an Item instance. It accepts the
    /// plain heavy boots, the three suffixed variants and the two tier variants, and nothing else.
    /// </summary>
    public static bool IsHeavyBoots(ItemType type)
    {
        switch (type)
        {
            case ItemType.HEAVY_BOOTS_EVIA:
            case ItemType.HEAVY_BOOTS_JASKER:
            case ItemType.HEAVY_BOOTS_KALIG:
            case ItemType.HEAVY_BOOTS_TIER1:
            case ItemType.HEAVY_BOOTS_TIER2:
            case ItemType.HEAVY_BOOTS:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Same shape as IsHeavyBoots: six heavy glove types and no others.
    /// </summary>
    public static bool IsHeavyGloves(ItemType type)
    {
        switch (type)
        {
            case ItemType.HEAVY_GLOVES_EVIA:
            case ItemType.HEAVY_GLOVES_JASKER:
            case ItemType.HEAVY_GLOVES_KALIG:
            case ItemType.HEAVY_GLOVES_TIER1:
            case ItemType.HEAVY_GLOVES_TIER2:
            case ItemType.HEAVY_GLOVES:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Six heavy body armor types; IRONCLAD_ARMOR, RUNE_BODY and the creature bodies return false
    /// here even though isArmor accepts them.
    /// </summary>
    public static bool IsHeavyArmor(ItemType type)
    {
        switch (type)
        {
            case ItemType.HEAVY_ARMOR_EVIA:
            case ItemType.HEAVY_ARMOR_JASKER:
            case ItemType.HEAVY_ARMOR_KALIG:
            case ItemType.HEAVY_ARMOR_TIER1:
            case ItemType.HEAVY_ARMOR_TIER2:
            case ItemType.HEAVY_ARMOR:
                return true;
            default:
                return false;
        }
    }


    #region Editor Exposed
    public enum MinimapMarker
    {
        None,
        Quest,
    }

    public enum HairType
    {
        HairType_A,
        HairType_B,
        HairType_C,
        HairType_D
    }

    public enum HeadType
    {
        HeadType_A,
        HeadType_B,
        HeadType_C
    }

    public enum Slot
    {
        Inventory,
        Helm,
        Cloak,
        Body,
        Amulet,
        Mainhand,
        Belt,
        Offhand,
        RingL,
        Boots,
        Hands,
        Collar,
        RingR,
        Craft,
        Shop,
        Soulstone,
        Gem
    }

    public enum ExperienceCategory
    {
        Sword,
        Axe,
        Hammer,
        Spear,
        Bow,
        Staff,
        None,
        TalismanThor,
        TalismanOdin,
        TalismanHel,
        TalismanLoki,
        TalismanSkathi,
        TalismanTyr,
        Shield,
        NoOffhand,
        TwoHanded,
        TwoWeapon,
        BodySkill,
        OneHanded,
        TalismanBaldur,
        TalismanBragi,
        TalismanFreya,
        TalismanFreyr,
        TalismanFrigg,
        TalismanHeimdali,
        TalismanNjord,
        TalismanSol,
        TalismanVidarr,
        TalismanHodr,
        SoulStoneBind,
    }

    public Sprite iconCooldown;
    public Sprite iconSkill;
    public Sprite iconSkillCooldown;
    public Sprite iconSkillUnUsable;


    /// <summary>
    /// Raw level set in the inspector; the 0–30 range is enforced by the editor only. Other code
    /// reads requiredLvl, which adds 29 for game-plus items.
    /// </summary>
    [Range(0, 30)]
    [SerializeField]
    private int requiredLevel;

    [HideInInspector] public string meshName = string.Empty;

    [HideInInspector] public Material meshMaterial;

    [HideInInspector] public List<ItemMaterial> materials = new List<ItemMaterial>();

    [HideInInspector] public GameObject attachedMesh;
    [HideInInspector] public List<SlotFx> slotFxs = new List<SlotFx>();

    public List<QuestHelperShopRequirement> questShopRequirements = new List<QuestHelperShopRequirement>();

    public Tier tier;

    [Header("Shop Requirements")] public int minShopLvl;
    

    /// <summary>
    /// Unity stores enum fields as their integer value. Inserting or reordering members would
    /// change the type of every item already saved in prefabs or scenes, so new members belong at
    /// the end.
    /// </summary>
    public enum ItemType
    {
        LIGHT_ARMOR,
        HEAVY_ARMOR,
        LIGHT_BOOTS,
        HEAVY_BOOTS,
        LIGHT_GLOVES,
        HEAVY_GLOVES,
        LIGHT_HELM,
        HEAVY_HELM,

        LIGHT_BLADE,
        LIGHT_BLUNT,
        HEAVY_BLADE,
        HEAVY_BLUNT,
        LIGHT_BOW,
        HEAVY_BOW,
        STAFF,

        LIGHT_SHIELD,
        HEAVY_SHIELD,
        RING,
        NECKLACE,
        BELT,
        CLOAK,
        KEY,
        NOTE,
        GEM,
        MISCELLANEOUS,
        POTION,
        COLLAR,
        FIST,

        RUNE_MAGIC,
        RUNE_MELEE,
        RUNE_RANGED,
        RUNE_BODY,
        RUNE_ACCESSORIES,

        INGREDIENT,
        GOODS,
        IRONCLAD_ARMOR,
        ISHKAI_BODY,
        ISHKAI_HEAD,
        RUNE_HELM,
        RUNE_COLLAR,
        RUNE_RING,

        SEBEKAN_HEAD,
        SEBEKAN_BODY,
        RECIPE,
        WOOD_BODY,
        WOOD_HANDS,
        WASP_BODY,
        WASP_PINCER,
        GOLD,
        DEFAULT,

        SOULSTONE,

        HEAVY_ARMOR_EVIA,
        HEAVY_ARMOR_JASKER,
        HEAVY_ARMOR_KALIG,

        HEAVY_GLOVES_EVIA,
        HEAVY_GLOVES_JASKER,
        HEAVY_GLOVES_KALIG,

        HEAVY_BOOTS_EVIA,
        HEAVY_BOOTS_JASKER,
        HEAVY_BOOTS_KALIG,

        HEAVY_HELM_EVIA,
        HEAVY_HELM_JASKER,
        HEAVY_HELM_KALIG,
        HEAVY_BLADE_KALIG,
        STAFF_EVIA,

        LIGHT_BOW_JASKER,

        BOOK,

        LIGHT_BLADE_ASSASSIN,

        HEAVY_ARMOR_TIER1,
        HEAVY_ARMOR_TIER2,
        HEAVY_HELM_TIER1,
        HEAVY_HELM_TIER2,
        HEAVY_GLOVES_TIER1,
        HEAVY_GLOVES_TIER2,
        HEAVY_BOOTS_TIER1,
        HEAVY_BOOTS_TIER2,
        HEAVY_HELM_SPECIAL,

        CANDY,
    }

    public ExperienceCategory experienceCategory = ExperienceCategory.None;

    public Item.ItemType itemType = ItemType.DEFAULT;

    [Header("Item type")] public Slot slotType;


    public VisualEffectType baseVisualEffect;

    public bool stackable;
    public bool consumable;
    public DLCType dlcType = DLCType.None;

    [HideInInspector] public bool isSeen = false;

    public MinimapMarker minimapMarker;

    public Projectile itemProjectile;

    [Header("RPG Effects")]
    [SerializeField] private List<ItemEffect> effects = new List<ItemEffect>();

    /// <summary>
    /// Divisor in ParseItemDamage: the average of the damage range is divided by it. 1.0 leaves the
    /// average unchanged, and larger values lower the result.
    /// </summary>
    public float itemBat = 1.0f;
    public float itemRange = 1.0f;

    public float attackAngle = 30.0f;


    public float cooldown = 0f;
    public float manaCost = 0f;
    public float manaTreshold = 0f; 
    public uint maxCharges = 3;

    public int healValue;
    public int manaValue;


    /// <summary>
    /// Runes socketed in this item. AddGem appends until the list holds RuneCount entries.
    /// ApplyEffects, ContainsRuneCategory and weaponDealDamage turn each entry into an effect
    /// through RuneManager.
    /// </summary>
    public List<Gem.GemType> runes = new List<Gem.GemType>();
    /// <summary>
    /// Backing value for RuneCount; an item starts with 4 rune slots.
    /// </summary>
    private int m_runeCount = 4;

    /// <summary>
    /// Radius returned by GetInnerSphere and drawn as the red wire sphere around GetHitPoint when
    /// the object is selected.
    /// </summary>
    [HideInInspector] public float innerSphere = 1;
    /// <summary>
    /// Radius of the circle gizmo drawn when the object is selected.
    /// </summary>
    public float interactRange = 2f;
   

    /// <summary>
    /// Copied into m_itemVisualSettings by Awake, keyed by nameSkill. Two entries with the same
    /// nameSkill make Dictionary.Add throw there.
    /// </summary>
    public List<ItemSettings> skillEffect = new List<ItemSettings>();


    [Header("Visual Effects")]
    public FX spawnFx;
    public FX dropSound;
    public FX pickupSound;
    public FX pickupInventorySound;
    public FX activateFx;
    public Material trailMaterial;
    public FX attackSound;

    public HairType hairType;
    public HeadType headType;

    public bool equipAnimated = true;

    #endregion

    /// <summary>
    /// Seconds left before the item may be picked. Picked and Dropped set it to pickDelay, Update
    /// lowers it to a floor of zero, and pickable is true only at zero.
    /// </summary>
    private float m_currentDelay;
    private PawnController m_owner;
    private bool m_equipped;

	private bool m_stashed = false;
	private bool m_junked = false;

    /// <summary>
    /// Starts at -1 and is only read or written through equippedPosition.
    /// </summary>
    private int m_guiEquippedPosition = -1;

    /// <summary>
    /// Live instance of spawnFx attached to this transform. RemoveSpawnFX nulls it, which lets
    /// _SpawnDropSound spawn a fresh one.
    /// </summary>
    private FX m_spawnFx;

    private Outline _outline;

    private ItemPart m_itemReferencesObjectPart;

    // Dictionary that contains for each graphical element attach point (in inspector) the original data about it
    // so it can be restored. This is too keep prefab clean.
    private Dictionary<Transform, SlotConfig> m_attachConfig = new Dictionary<Transform, SlotConfig>();
    /// <summary>
    /// Filled by RefreshRPGEffect from effects according to each entry's ItemEffectType. The
    /// passive list feeds every stat property below.
    /// </summary>
    private List<RPGEffect> m_effectsActive = new List<RPGEffect>();
    private List<RPGEffect> m_effectsPassive = new List<RPGEffect>();
    private List<RPGEffect> m_effectsToTarget = new List<RPGEffect>();
    /// <summary>
    /// Limits the drop sound to once per spawn; OnSpawn clears it.
    /// </summary>
    private bool m_spawnedDropSound;


    private Vector3 m_dir = new Vector3(0, -10, 0);

    private Dictionary<string, ItemSettings> m_itemVisualSettings = new Dictionary<string, ItemSettings>();

    /// <summary>
    /// True from Dropped until LateUpdate or SnapManual lands the item; snapped returns its
    /// inverse.
    /// </summary>
    protected bool m_snapping;
    /// <summary>
    /// Counts down from m_dropTime in LateUpdate; reaching zero ends the arc and lands the item.
    /// </summary>
    protected float m_snapTimer;
    protected Vector3 m_dropPosition = new Vector3();
    /// <summary>
    /// Start point of the horizontal lerp in LateUpdate; m_dropPosition is its end point.
    /// </summary>
    protected Vector3 m_horizontalPos = new Vector3();
    /// <summary>
    /// Current height of the falling item, carried across frames. LateUpdate adds a per-frame
    /// vertical step to it instead of computing height from progress.
    /// </summary>
    protected float m_dropY;
    /// <summary>
    /// Rises from 0 toward 1 at two units per second, so it spans the same 0.5 s as m_dropTime.
    /// </summary>
    protected float m_dropProgress = 0f;
    protected Quaternion m_dropRotation = Quaternion.identity;
    private const float m_dropTime = 0.5f;
    private const float m_dropTimeAlt = 2f;
    /// <summary>
    /// Scale of the vertical step in units per second; Dropped sets it to 14.
    /// </summary>
    private float m_yOffset;
    private float m_forceShowTimer;
    /// <summary>
    /// Set by Picked and cleared by Dropped. While true, both world-switch methods return without
    /// touching the object.
    /// </summary>
    private bool m_picked;

    public WorldType switcherType = WorldType.BOTH;

    /// <summary>
    /// Awake overwrites any inspector value with 0.75 seconds.
    /// </summary>
    [Tooltip("How long can item not be taken after it was dropped")]
    public float pickDelay = 1.5f;

    private Rigidbody _rigidBody;

    /// <summary>
    /// Snapshot of an attach point's parent and active flag. CreateSlotConfig takes it and
    /// GetAndRemoveSlotConfig hands it back.
    /// </summary>
    protected struct SlotConfig
    {
        public Transform parent;
        public bool enabled;
    }

    #region API

    public bool snapped
    {
        get
        {
            return !m_snapping;
        }
    }

    /// <summary>
    /// Runs when the object first becomes active. It spawns spawnFx only if no instance exists yet
    /// and caches the Rigidbody and Outline, either of which may be null. It then sorts effects
    /// into the three lists and indexes skillEffect by skill name.
    /// </summary>
    public void Awake()
    {
        pickDelay = 0.75f;
        _rigidBody = GetComponent<Rigidbody>();
        if (this.spawnFx != null && m_spawnFx == null)
        {
            m_spawnFx = FX.Spawn<FX>(this.spawnFx, this.transform, true, true);
            m_spawnFx.transform.rotation = new Quaternion(0, 0, 0, 0);
        }
        _outline = GetComponent<Outline>();
        RefreshRPGEffect();

        foreach (var v in skillEffect)
        {
            m_itemVisualSettings.Add(v.nameSkill, v);
        }
    }

    public void Start()
    {
        // The assert fails unless the GameObject's tag is exactly "item".
        Utils.Assert(gameObject.tag == "item", "Must be tagged item to work!");

        // Registers with Game so world switches reach this item; Picked and OnDestroy undo this.
        RegisterSwitchable();
        // Also runs OnSpawn's reset and layer setup for the first placement.
        this.OnSpawn();
    }

    /// <summary>
    /// Warms the LeanPool with PlatformSettings.ItemFxPreloadCount copies of each effect prefab and
    /// of the projectile, so later spawns can reuse instances.
    /// </summary>
    public void PreLoad()
    {
        int cnt = PlatformSettings.ItemFxPreloadCount;
        LeanPool.Preload(this.spawnFx, cnt);
        LeanPool.Preload(this.dropSound, cnt);
        LeanPool.Preload(this.pickupSound, cnt);
        LeanPool.Preload(this.pickupInventorySound, cnt);
        LeanPool.Preload(this.activateFx, cnt);
        LeanPool.Preload(this.attackSound, cnt);

        LeanPool.Preload(itemProjectile, cnt);
    }

    /// <summary>
    /// Resets state that an earlier use may have left behind. Picked sets the owner and the
    /// "player" layer, and the drop sound flag stays set after the first collision.
    /// </summary>
    public override void OnSpawn()
    {
        base.OnSpawn();

        m_owner = null;
        m_spawnedDropSound = false;

        UnityUtils.SetLayerRecursively(this.gameObject, LayerMask.NameToLayer("items"));
    }

    public void Update()
    {
        // Counts the pick delay down once per frame and clamps it at zero, so pickable turns true
        // and stays true.
        m_currentDelay -= Time.deltaTime;
        m_currentDelay = Mathf.Max(m_currentDelay, 0f);

        m_forceShowTimer = Mathf.Max(m_forceShowTimer - Time.deltaTime, 0f);
    }

    public void LateUpdate()
    {
        // Runs only while a drop started by Dropped is still in flight. A timer at zero means
        // SnapManual or an earlier frame has already landed the item.
        if (m_snapping && m_snapTimer > 0)
        {
            m_snapTimer -= Time.deltaTime;

            if (m_snapTimer <= 0)
            {
                // Random offset of up to 0.15 on x and z, applied to the final resting position.
                m_dropPosition.x += UnityEngine.Random.Range(-0.15f, 0.15f);
                m_dropPosition.z += UnityEngine.Random.Range(-0.15f, 0.15f);
                transform.position = m_dropPosition;
                transform.rotation = m_dropRotation;

                m_snapping = false;

                ItemSnapper.Instance.RemoveDroppedItem(m_dropPosition);

                // Plays the drop sound and restores the spawn effect if either is still pending.
                SnapToNavMesh();
                m_snapTimer = 0;
                // Progress is reset here because Dropped does not zero it for the next drop.
                m_dropProgress = 0;
            }
            else
            {
                
                // Progress rises by 2 per second, so it reaches 1 after about 0.5 s, the same span
                // as m_snapTimer. Vector3.Lerp clamps anything past 1.
                m_dropProgress += Time.deltaTime * 2f;
                var horizontalPos = Vector3.Lerp(m_horizontalPos, m_dropPosition, m_dropProgress);
                horizontalPos.y = m_dropY;
				// Vertical step per frame. -cos((1 - p) * PI) goes from +1 at p = 0, through 0 at
				// p = 0.5, to -1 at p = 1, so the item rises and then falls. With m_yOffset 14 at
				// 60 fps (dt ≈ 0.0167), the first step is about +0.23 and the last about -0.23.
				var yMov = -Mathf.Cos((1f - m_dropProgress) * Mathf.PI) * (m_yOffset * Time.deltaTime);
				horizontalPos.y += yMov;
				// Stored so that the next frame's step builds on this height.
				m_dropY = horizontalPos.y;

                // Turns from no rotation toward the random yaw chosen in Dropped as progress
                // grows.
                var rot = Quaternion.Slerp(Quaternion.identity, m_dropRotation, m_dropProgress);
                transform.rotation = rot;
                transform.position = horizontalPos;
            }
        }
    }

    public void OnCollisionEnter(Collision col)
    {
        // Any collision may trigger this; _SpawnDropSound itself keeps the sound to once per
        // spawn.
        _SpawnDropSound();
    }

    public void OnDestroy()
    {
        if (InfobarController.Instance)
        {
            InfobarController.Instance.DeleteBar(this.gameObject);
        }

        RemoveSwitchable();
    }

    /// <summary>
    /// Editor drawing when selected: a circle of interactRange around the item's vertical axis and
    /// a red wire sphere of innerSphere at GetHitPoint.
    /// </summary>
    protected virtual void OnDrawGizmosSelected() {
        DebugExtension.DrawCircle(transform.position, Vector3.up, new Color(1f, 0.5f, 0.5f), this.interactRange);
        DebugExtension.DebugWireSphere(GetHitPoint(transform), Color.red, innerSphere);
    }

    /// <summary>
    /// Clears all three lists first, so calling this again after effects changes rebuilds them
    /// without duplicates. Entries with a null effect are skipped. Each remaining entry goes into
    /// exactly one list by its type, and a type outside the three cases is left out.
    /// </summary>
    public void RefreshRPGEffect()
    {
        m_effectsActive.Clear();
        m_effectsPassive.Clear();
        m_effectsToTarget.Clear();
        foreach (var e in effects)
        {
            if (e.effect == null)
            {
                continue;
            }
            switch (e.type)

            {
                case ItemEffect.ItemEffectType.Active:
                    m_effectsActive.Add(e.effect);
                    break;
                case ItemEffect.ItemEffectType.Passive:
                    m_effectsPassive.Add(e.effect);
                    break;
                case ItemEffect.ItemEffectType.ToTarget:
                    m_effectsToTarget.Add(e.effect);
                    break;
            }
        }
    }

    /// <summary>
    /// Hides the item and marks it picked, which both world-switch methods honour. picker may be
    /// null; then owner becomes null and mapScript.OnPickItem is skipped.
    /// </summary>
    public void Picked(PawnController picker, bool playSound = true)
    {
        m_owner = picker;

        // Restarts the pick delay, so pickable stays false for pickDelay seconds.
        m_currentDelay = pickDelay;
        gameObject.SetActive(false);
        m_picked = true;
        bool hasPicker = picker != null;
        
        // Gold, candy, notes and books do not stay as objects: they return to the pool, and notes
        // and books are first recorded in GameStats by object name and text keys. Every other type
        // is detached from its parent and moved to the "player" layer.
        switch(itemType)
        {
            case ItemType.GOLD:
                LeanPool.Despawn(this.gameObject);
                break;
            case ItemType.CANDY:
                LeanPool.Despawn(this.gameObject);
                break;
            case ItemType.NOTE:
                GameStats.AddBook(base.name, itemName._key, itemDescription._key, GameStats.BookInfo.BookType.Note);
                LeanPool.Despawn(this.gameObject);
                break;
            case ItemType.BOOK:
                GameStats.AddBook(base.name, itemName._key, itemDescription._key, GameStats.BookInfo.BookType.Book);
                LeanPool.Despawn(this.gameObject);
                break;
            default:
                this.transform.parent = null;
                UnityUtils.SetLayerRecursively(this.gameObject, LayerMask.NameToLayer("player"));
                break;
        }

        if (minimapMarker != MinimapMarker.None && MiniMapConroller.Instance)
        {
            MiniMapConroller.Instance.DestroyQuestInMinimap(this.gameObject.transform);
        }

        // Passing playSound false picks the item up silently.
        if (pickupSound != null && playSound)
        {
            FX.Spawn(pickupSound, this.gameObject.transform);
        }

        RemoveSpawnFX();

        if (_outline != null)
        {
            _outline.SetVisible(false);
        }

        Game.SetXRayEnabled(this.gameObject, true);

        if (Game.Instance)
        {
            // Takes the item out of Game's item list; the world-switch methods add it back only
            // after m_picked is cleared.
            Game.Instance._RemoveItem(this);
        }

        if (InfobarController.Instance)
        {
            InfobarController.Instance.HideName(this.gameObject);
        }

        // Map progress is recorded only for a real picker and not while VikingSerialization is
        // restoring a save.
        if (Game.Instance && Game.Instance.mapScript && !VikingSerialization.isDeserializing && hasPicker)
        {
            Game.Instance.mapScript.OnPickItem(uniqueName);
        }

        // Stops world switching for this item; Dropped registers it again only in some cases.
        RemoveSwitchable();
    }

    /// <summary>
    /// position is where the fall starts and dropPosition is where it lands; the item must not be
    /// equipped. Sets up the arc that LateUpdate plays over m_dropTime. It then sets visibility for
    /// the current world, lifts the item above ground if nothing lies below, and makes it visible
    /// and pickable again after pickDelay.
    /// </summary>
    public void Dropped(Vector3 position, Vector3 dropPosition)
    {
        // Holds forceShowTimer at 2 s right after the drop; Update counts it down.
        m_forceShowTimer = ForceShowAfterDropFor;

        Utils.Assert(!this.equipped, "No drop equiped ittem call Drop in PlayerController.cs");

        if (m_owner != null)
        {
            this.gameObject.transform.position = m_owner.attackTransform.position;
        }

        // Kinematic and gravity off, so physics does not move the item while LateUpdate drives its
        // position.
        if (_rigidBody)
        {
            _rigidBody.useGravity = false;
            _rigidBody.isKinematic = true;
        }

        // Cleared before the switch calls below, which return early while it is set.
        m_picked = false;

        var p = position;
        m_snapping = true;
		m_snapTimer = m_dropTime;
        m_dropPosition = dropPosition;
		// Random yaw of 45 to 180 degrees with a coin-flip sign. The final angle lies in [-180,
		// -45] or [45, 180], never close to no turn.
		float dropAngle = UnityEngine.Random.Range(45f, 180f);
		dropAngle *= UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f ? 1 : -1;
		m_dropRotation = Quaternion.AngleAxis (dropAngle, Vector3.up);
		m_yOffset = 14f;
		// The arc starts at the start height; LateUpdate then adds its steps to m_dropY.
		m_dropY = position.y;
        m_horizontalPos = position;

        this.gameObject.transform.position = p;

        // Sets the active state and Game item-list membership to match the world that is current
        // now.
        if (Game.isDreamworld)
        {
            SwitchToDreamworld();
        }
        else
        {
            SwitchToRealworld();
        }


        // True exactly when the switch call above has just deactivated the object: BOTH in the
        // dream world, or DREAMWORLD in the real world. In that case SnapManual is scheduled to
        // land the item after m_dropTime. The item is also registered again, so a later world
        // switch can show it.
        if ((switcher == WorldType.BOTH && Game.isDreamworld) || (switcher == WorldType.DREAMWORLD && !Game.isDreamworld))
        {
            Invoke("SnapManual", m_dropTime);
            RegisterSwitchable();
        }


        this.transform.parent = null;

        RaycastHit hit;
        // If no ground collider lies within 100 units below, look up to 100 units above and place
        // the item 0.5 above that hit, bringing an item below the ground back on top. If neither
        // ray hits, the position stays as it is.
        if (!Physics.Raycast(transform.position, Vector3.down, out hit, 100, (int)Game.Instance.groundMask))
        {
            if (Physics.Raycast(transform.position, Vector3.up, out hit, 100, (int)Game.Instance.groundMask))
            {
                transform.position = hit.point + Vector3.up * 0.5f;
            }
        }

        // Restarts the pick delay, so the item cannot be picked again for pickDelay seconds.
        m_currentDelay = pickDelay;

        UnityUtils.SetLayerRecursively(this.gameObject, LayerMask.NameToLayer("items"));
        m_owner = null;
        // Quest items get their minimap marker again; Picked removed it.
        if (minimapMarker != MinimapMarker.None)
        {
            MiniMapConroller.Instance.CreateQuestMarker(this.gameObject.transform, null, null, -1);
        }

        Game.SetXRayEnabled(this.gameObject, false);
        this.SetOutlineVisible(true);
    }

    // Outline is dynamically attached in case it is missing(should not happen!).
    public void SetOutlineVisible(bool visible)
    {
        if (_outline != null)
        {
            _outline.SetVisible(visible);
        }
        else
        {
            _outline = gameObject.AddComponent<Outline>();
            _outline.color = Outline.OutlineColor.Items;
            _outline.SetVisible(visible);
        }
    }

    /// <summary>
    /// Adds each to-target effect to the target actor with source as the cause, then one effect per
    /// rune from RuneManager. Runes with no to-target effect yield null and are skipped. Active and
    /// passive effects are not applied here.
    /// </summary>
    public void ApplyEffects(GameObject source, Actor o)
    {
        foreach (var e in m_effectsToTarget)
        {
            o.AddRPGEffect(e, source);
        }

        foreach (Gem.GemType r in runes)
        {
            RPGEffect e = RuneManager.Instance.GetToTargetRPGEffectItem(r, this);
            if (e != null)
            {
                o.AddRPGEffect(e, source);
            }
        }
    }

    /// <summary>
    /// Only the active list is applied, with no rune effects.
    /// </summary>
    public void ApplyEffectsActiveOnly(GameObject source, Actor o)
    {
        foreach (var e in m_effectsActive)
        {
            o.AddRPGEffect(e, source);
        }
    }

    /// <summary>
    /// Appends the rune only while fewer than RuneCount are socketed. With the default of 4 and
    /// four runes present, it returns false and nothing changes. If the item is equipped, the
    /// rune's passive effect goes on the owner at once, which requires owner to be set whenever
    /// equipped is true.
    /// </summary>
    public bool AddGem(Gem.GemType runeType)
    {
        if (runes.Count < RuneCount)
        {
            runes.Add(runeType);
            if (this.equipped)
            {
                RPGEffect e = RuneManager.Instance.GetPassiveRPGEffectItem(runeType, this);
                if (e != null)
                {
                    owner.AddRPGEffect(e, this.gameObject);
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns the object to the LeanPool instead of destroying it.
    /// </summary>
    public void Delete()
    {
        LeanPool.Despawn(this.gameObject);
    }

    /// <summary>
    /// Returns the ItemSettings registered in Awake for skillName, or null if there is none.
    /// </summary>
    public ItemSettings GetVisualSettings(string skillName)
    {
        if (m_itemVisualSettings.ContainsKey(skillName))
        {
            return m_itemVisualSettings[skillName];
        }
        return null;
    }

    /// <summary>
    /// Also removes the attached spawn effect so it does not outlive the item in the scene.
    /// </summary>
    public override void RemoveFromScene()
    {
        base.RemoveFromScene();
        RemoveSpawnFX();
    }

    /// <summary>
    /// Returns true at the first rune whose category from RuneManager equals rc, and false for an
    /// empty rune list.
    /// </summary>
    public bool ContainsRuneCategory(Gem.GemCategory rc)
    {
        bool containsRune = false;
        foreach (Gem.GemType r in runes)
        {
            if (RuneManager.Instance.GetRuneCategory(r) == rc)
            {
                containsRune = true;
                break;
            }
        }
        return containsRune;
    }

    #endregion


    #region Internal

    /// <summary>
    /// Spawns dropSound at most once per spawn. Separately, it recreates the spawn effect whenever
    /// none is attached, such as after Picked removed it.
    /// </summary>
    protected void _SpawnDropSound()
    {

        if (!m_spawnedDropSound)
        {
            m_spawnedDropSound = true;
            if (dropSound != null)
            {
                FX.Spawn(dropSound, transform, true, true);
            }
        }
        if (this.spawnFx != null && m_spawnFx == null)
        {
            m_spawnFx = FX.Spawn<FX>(this.spawnFx, this.transform, true, true);
        }
    }

    /// <summary>
    /// Records obj's current parent and active flag so the attach point can be put back later. Each
    /// transform may hold one record at a time, and the assert fires if one already exists. Pair
    /// each call with GetAndRemoveSlotConfig.
    /// </summary>
    protected void CreateSlotConfig(Transform obj)
    {
        Utils.Assert(!m_attachConfig.ContainsKey(obj), "Slot config already created!");

        SlotConfig config;
        config = new SlotConfig();
        config.parent = obj.parent;
        config.enabled = obj.gameObject.activeSelf;

        m_attachConfig[obj] = config;
    }

    /// <summary>
    /// Returns the record and deletes it, so a later CreateSlotConfig for the same transform is
    /// allowed. The assert fires if no record exists.
    /// </summary>
    protected SlotConfig GetAndRemoveSlotConfig(Transform obj)
    {
        Utils.Assert(m_attachConfig.ContainsKey(obj), "Slot config already removed!");

        SlotConfig config = m_attachConfig[obj];
        m_attachConfig.Remove(obj);
        return config;
    }

    /// <summary>
    /// Nulls the reference after removal, so repeated calls do nothing and _SpawnDropSound can
    /// spawn a new effect.
    /// </summary>
    protected void RemoveSpawnFX()
    {
        if (m_spawnFx != null)
        {
            m_spawnFx.RemoveFromScene(true, true);
            m_spawnFx = null;
        }
    }

    /// <summary>
    /// Scans every attribute of every non-null effect. Each AddDamage attribute overwrites the
    /// result, so the last one wins rather than adding up. The result is the average of value and
    /// value2 divided by itemBat: 10 and 20 with itemBat 1.25 give 15 / 1.25 = 12. It returns 0
    /// when no AddDamage attribute exists.
    /// </summary>
    public float ParseItemDamage(List<RPGEffect> thisEffects)
    {
        float itemDamage = 0;
        foreach (var e in thisEffects)
        {
            if (e == null)
            {
                continue;
            }
            for (int i = 0; i < e.attributes.Count; ++i)
            {
                RPGEffectAttribute attr = e.attributes[i];

                RPGEffectAttribute.RPGAttributeType type = attr.type;

                switch (type)
                {
                    case RPGEffectAttribute.RPGAttributeType.AddDamage:
                        itemDamage = (attr.value + attr.value2) / 2.0f / itemBat;
                        break;
                    default:
                        break;
                }
            }
        }

        return itemDamage;
    }

    /// <summary>
    /// Same scan as ParseItemDamage, but returns value of the last AddDamage attribute unchanged:
    /// the low end of the range.
    /// </summary>
    public float ParseItemDamageMin(List<RPGEffect> thisEffects)
    {
        float itemDamage = 0;
        foreach (var e in thisEffects)
        {
            if (e == null)
            {
                continue;
            }
            for (int i = 0; i < e.attributes.Count; ++i)
            {
                RPGEffectAttribute attr = e.attributes[i];

                RPGEffectAttribute.RPGAttributeType type = attr.type;

                switch (type)
                {
                    case RPGEffectAttribute.RPGAttributeType.AddDamage:
                        itemDamage = attr.value;
                        break;
                    default:
                        break;
                }
            }
        }

        return itemDamage;
    }

    /// <summary>
    /// Same scan, returning value2 of the last AddDamage attribute: the high end of the range.
    /// </summary>
    public float ParseItemDamageMax(List<RPGEffect> thisEffects)
    {
        float itemDamage = 0;
        foreach (var e in thisEffects)
        {
            if (e == null)
            {
                continue;
            }
            for (int i = 0; i < e.attributes.Count; ++i)
            {
                RPGEffectAttribute attr = e.attributes[i];

                RPGEffectAttribute.RPGAttributeType type = attr.type;

                switch (type)
                {
                    case RPGEffectAttribute.RPGAttributeType.AddDamage:
                        itemDamage = attr.value2;
                        break;
                    default:
                        break;
                }
            }
        }

        return itemDamage;
    }

    /// <summary>
    /// Last AddArmor value, floored: 12.7 gives 12 and -0.5 gives -1. Returns 0 if there is none.
    /// </summary>
    public float ParseItemArmor(List<RPGEffect> thisEffects)
    {
        float itemArmor = 0;
        foreach (var e in thisEffects)
        {
            if (e == null)
            {
                continue;
            }
            for (int i = 0; i < e.attributes.Count; ++i)
            {
                RPGEffectAttribute attr = e.attributes[i];

                RPGEffectAttribute.RPGAttributeType type = attr.type;

                switch (type)
                {
                    case RPGEffectAttribute.RPGAttributeType.AddArmor:
                        itemArmor = (int)Math.Floor(attr.value);
                        break;
                    default:
                        break;
                }
            }
        }

        return itemArmor;
    }

    /// <summary>
    /// Last AddMaxHealth value rounded down to a whole number, or 0 if there is none.
    /// </summary>
    public float ParseItemHealth(List<RPGEffect> thisEffects)
    {
        float itemHealth = 0;
        foreach (var e in thisEffects)
        {
            if (e == null)
            {
                continue;
            }
            for (int i = 0; i < e.attributes.Count; ++i)
            {
                RPGEffectAttribute attr = e.attributes[i];

                RPGEffectAttribute.RPGAttributeType type = attr.type;

                switch (type)
                {
                    case RPGEffectAttribute.RPGAttributeType.AddMaxHealth:
                        itemHealth = (float)Math.Floor(attr.value);
                        break;
                    default:
                        break;
                }
            }
        }

        return itemHealth;
    }

    /// <summary>
    /// Last SetCriticalChance value rounded down, so 7.9 gives 7.
    /// </summary>
    public float ParseItemCriticalChance(List<RPGEffect> thisEffects)
    {
        float itemCriticalChance = 0;
        foreach (var e in thisEffects)
        {
            if (e == null)
            {
                continue;
            }
            for (int i = 0; i < e.attributes.Count; ++i)
            {
                RPGEffectAttribute attr = e.attributes[i];

                RPGEffectAttribute.RPGAttributeType type = attr.type;

                switch (type)
                {
                    case RPGEffectAttribute.RPGAttributeType.SetCriticalChance:
                        itemCriticalChance = (float)Math.Floor(attr.value);
                        break;
                    default:
                        break;
                }
            }
        }

        return itemCriticalChance;
    }

    /// <summary>
    /// Last SetCriticalMultiplier value rounded to one decimal through double Math.Round: 1.46
    /// gives 1.5.
    /// </summary>
    public float ParseItemCriticalMultiplier(List<RPGEffect> thisEffects)
    {
        float itemCriticalMultiplier = 0.0f;
        foreach (var e in thisEffects)
        {
            if (e == null)
            {
                continue;
            }
            for (int i = 0; i < e.attributes.Count; ++i)
            {
                RPGEffectAttribute attr = e.attributes[i];

                RPGEffectAttribute.RPGAttributeType type = attr.type;

                switch (type)
                {
                    case RPGEffectAttribute.RPGAttributeType.SetCriticalMultiplier:
                        itemCriticalMultiplier = (float)Math.Round(attr.value, 1);
                        break;
                    default:
                        break;
                }
            }
        }

        return itemCriticalMultiplier;
    }

    /// <summary>
    /// Finishes a LateUpdate landing through _SpawnDropSound, which plays the drop sound and
    /// restores the spawn effect; it does not move the item.
    /// </summary>
    void SnapToNavMesh()
    {
        _SpawnDropSound();
    }


    /// <summary>
    /// Landing used when Dropped left the object inactive, run by Invoke after m_dropTime. It
    /// applies the same ±0.15 jitter as LateUpdate, but with a random whole-degree yaw from 0 to
    /// 359 instead of m_dropRotation. It leaves m_dropProgress and the drop sound untouched.
    /// </summary>
    void SnapManual()
    {
        m_dropPosition.x += UnityEngine.Random.Range(-0.15f, 0.15f);
        m_dropPosition.z += UnityEngine.Random.Range(-0.15f, 0.15f);
        transform.position = m_dropPosition;

        m_snapping = false;

        ItemSnapper.Instance.RemoveDroppedItem(m_dropPosition);

        transform.rotation = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0);
        m_snapTimer = 0;
    }

    #endregion

    #region Properties



    /// <summary>
    /// False for pickDelay seconds after Picked or Dropped, until Update brings m_currentDelay to
    /// zero.
    /// </summary>
    public bool pickable
    {
        get { return m_currentDelay <= 0f; }
    }


    public Slot eqiuppedSlot
    {
        get; set;
    }

    public bool equipped
    {
        get { return m_equipped; }
        set { m_equipped = value; }
    }

    public bool junked
    {
        get { return m_junked; }
        set { m_junked = value; }
    }

    public bool stashed
    {
        get { return m_stashed; }
        set { m_stashed = value; }
    }

    public PawnController owner
    {
        get { return m_owner; }
        set { m_owner = value; }
    }

    public int equippedPosition
    {
        get { return m_guiEquippedPosition; }
        set { m_guiEquippedPosition = value; }
    }

    public List<RPGEffect> effectsPassive
    {
        get { return m_effectsPassive; }
    }

    public List<RPGEffect> effectsActive
    {
        get { return m_effectsActive; }
    }

    public List<RPGEffect> effectsToTarget
    {
        get { return m_effectsToTarget; }
    }

    /// <summary>
    /// Any blade type, light or heavy.
    /// </summary>
    public bool isSwordWeapon
    {
        get
        {
            switch (itemType)
            {
                case ItemType.LIGHT_BLADE:
                case ItemType.HEAVY_BLADE:
                case ItemType.HEAVY_BLADE_KALIG:
                case ItemType.LIGHT_BLADE_ASSASSIN:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }
    }

    /// <summary>
    /// Heavy blades and heavy blunts only; bows and staves are checked separately.
    /// </summary>
    public bool isHeavyWeapon
    {
        get
        {
            switch (itemType)
            {
                case ItemType.HEAVY_BLADE:
                case ItemType.HEAVY_BLUNT:
                case ItemType.HEAVY_BLADE_KALIG:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }
    }
    public bool isFist
    {
        get
        {
            switch (itemType)
            {
                case ItemType.FIST:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }
    }

    public bool isRuneWeapon
    {
        get
        {
            switch (itemType)
            {
                case ItemType.RUNE_MAGIC:
                case ItemType.RUNE_MELEE:
                case ItemType.RUNE_RANGED:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }
    }

    public bool isStaff
    {
        get
        {
            switch (itemType)
            {
                case ItemType.STAFF:
                case ItemType.STAFF_EVIA:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }
    }

    public bool isHelm
    {
        get
        {
            switch (itemType)
            {
                case ItemType.ISHKAI_HEAD:
                case ItemType.RUNE_HELM:
                case ItemType.SEBEKAN_HEAD:
                case ItemType.HEAVY_HELM_EVIA:
                case ItemType.HEAVY_HELM_JASKER:
                case ItemType.HEAVY_HELM_KALIG:
                case ItemType.LIGHT_HELM:
                case ItemType.HEAVY_HELM:
                case ItemType.HEAVY_HELM_TIER1:
                case ItemType.HEAVY_HELM_TIER2:
                case ItemType.HEAVY_HELM_SPECIAL:
                    {
                        return true;
                    }
                default:
                    {
                        return false;
                    }
            }
        }
    }

    /// <summary>
    /// MISCELLANEOUS and WASP_PINCER also count as light weapons, and therefore as weapons in
    /// isWeapon.
    /// </summary>
    public bool isLightWeapon
    {
        get
        {
            switch (itemType)
            {
                case ItemType.LIGHT_BLADE:
                case ItemType.LIGHT_BLUNT:
                case ItemType.MISCELLANEOUS:
                case ItemType.WASP_PINCER:
                case ItemType.LIGHT_BLADE_ASSASSIN:
                    return true;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// Returns false for every item type.
    /// </summary>
    public bool isTalisman
    {
        get
        {
            return false;
        }
    }

    public bool isSoulstone
    {
        get
        {
            switch (itemType)
            {
                case ItemType.SOULSTONE:
                    return true;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// Union of the weapon checks; shields and armor are not weapons.
    /// </summary>
    public bool isWeapon
    {
        get
        {
            return isHeavyWeapon || isLightWeapon || isBow || isStaff || isFist || isRuneWeapon;
        }
    }

    public bool isBow
    {
        get
        {
            switch (itemType)
            {
                case ItemType.LIGHT_BOW:
                case ItemType.HEAVY_BOW:
                case ItemType.LIGHT_BOW_JASKER:
                    return true;
                default:
                    return false;
            }
        }
    }

    public bool isGold
    {
        get
        {
            return itemType == ItemType.GOLD;
        }
    }

    public bool isCandy
    {
        get
        {
            return itemType == ItemType.CANDY;
        }
    }

    public bool isShield
    {
        get
        {
            switch (itemType)
            {
                case ItemType.HEAVY_SHIELD:
                case ItemType.LIGHT_SHIELD:
                    return true;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// Heavy weapons, bows and staves. Fists, rune weapons and light weapons do not count as
    /// two-handed here.
    /// </summary>
    public bool isTwoHandedWeapon
    {
        get { return (isHeavyWeapon || isBow || isStaff); }
    }

    public Outline outline
    {
        get { return _outline; }
        set { _outline = value; }
    }

    /// <summary>
    /// Light blades and light blunts count as offhand as well as weapons, so one item can pass both
    /// isLightWeapon and isOffhand.
    /// </summary>
    public bool isOffhand
    {
        get
        {
            switch (itemType)
            {
                case ItemType.LIGHT_BLADE:
                case ItemType.LIGHT_BLUNT:
                case ItemType.LIGHT_SHIELD:
                case ItemType.HEAVY_SHIELD:
                case ItemType.LIGHT_BLADE_ASSASSIN:
                    return true;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// Body pieces and most helms. LIGHT_HELM is not in this list even though isHelm accepts it,
    /// and gloves, boots, belt and cloak fall under isCloth instead.
    /// </summary>
    public bool isArmor
    {
        get
        {
            switch (itemType)
            {
                case ItemType.IRONCLAD_ARMOR:
                case ItemType.ISHKAI_BODY:
                case ItemType.ISHKAI_HEAD:
                case ItemType.RUNE_HELM:
                case ItemType.SEBEKAN_HEAD:
                case ItemType.SEBEKAN_BODY:
                case ItemType.WOOD_BODY:
                case ItemType.WASP_BODY:
                case ItemType.HEAVY_ARMOR_EVIA:
                case ItemType.HEAVY_ARMOR_JASKER:
                case ItemType.HEAVY_ARMOR_KALIG:
                case ItemType.HEAVY_ARMOR_TIER1:
                case ItemType.HEAVY_ARMOR_TIER2:
                case ItemType.HEAVY_HELM_TIER1:
                case ItemType.HEAVY_HELM_TIER2:
                case ItemType.HEAVY_HELM_SPECIAL:
                case ItemType.HEAVY_HELM_EVIA:
                case ItemType.HEAVY_HELM_JASKER:
                case ItemType.HEAVY_HELM_KALIG:
                case ItemType.LIGHT_ARMOR:
                case ItemType.HEAVY_ARMOR:
                case ItemType.HEAVY_HELM:
                case ItemType.RUNE_BODY:
                    return true;
                default:
                    return false;
            }
        }
    }

    public bool isCloth
    {
        get
        {
            switch (itemType)
            {
                case ItemType.HEAVY_GLOVES_EVIA:
                case ItemType.HEAVY_GLOVES_JASKER:
                case ItemType.HEAVY_GLOVES_KALIG:
                case ItemType.HEAVY_BOOTS_EVIA:
                case ItemType.HEAVY_BOOTS_JASKER:
                case ItemType.HEAVY_BOOTS_KALIG:
                case ItemType.LIGHT_BOOTS:
                case ItemType.HEAVY_BOOTS:
                case ItemType.LIGHT_GLOVES:
                case ItemType.HEAVY_GLOVES:
                case ItemType.HEAVY_GLOVES_TIER1:
                case ItemType.HEAVY_GLOVES_TIER2:
                case ItemType.HEAVY_BOOTS_TIER1:
                case ItemType.HEAVY_BOOTS_TIER2:
                case ItemType.BELT:
                case ItemType.CLOAK:
                case ItemType.WOOD_HANDS:
                    return true;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// SOULSTONE counts as a jewel and also passes isSoulstone.
    /// </summary>
    public bool isJewel
    {
        get
        {
            switch (itemType)
            {
                case ItemType.RING:
                case ItemType.NECKLACE:
                case ItemType.RUNE_COLLAR:
                case ItemType.RUNE_RING:
                case ItemType.COLLAR:
                case ItemType.RUNE_ACCESSORIES:
                case ItemType.SOULSTONE:
                    return true;
                default:
                    return false;
            }
        }
    }

    /// <summary>
    /// Unity appends "(Clone)" to the names of instantiated objects. Removing it gives back the
    /// prefab name for saving.
    /// </summary>
    public string serializableName
    {
        get
        {
            return Utils.RemoveSubstring(this.name, "(Clone)");
        }
    }

    public ItemPart itemReferencesObjectPart
    {
        get { return m_itemReferencesObjectPart; }
    }


    /// <summary>
    /// Returns average damage per hit divided by the item's attack time
    /// </summary>
    /// <value>Damage per second.</value>
    public float dpsWeapon
    {
        // Reads only the passive effects; rune effects do not count.
        get
        {
            float price = 0;

            price = ParseItemDamage(m_effectsPassive);

            return price;
        }
    }

    public float minWeaponDamage
    {
        get {
            float price = 0;

            price = ParseItemDamageMin(m_effectsPassive);

            return price;
        }
    }

    /// <summary>
    /// Built only from the to-target effects of socketed runes, not from the item's own effects,
    /// and evaluated by UtilsGui.ParseItemDealDamage.
    /// </summary>
    public float weaponDealDamage
    {
        get
        {
            float damagePerHit = 0.0f;
            
            List<RPGEffect> buffs = new List<RPGEffect>();
            foreach(Gem.GemType r in runes)
            {
                buffs.Add(RuneManager.Instance.GetToTargetRPGEffectItem(r, this));
            }
            damagePerHit = UtilsGui.ParseItemDealDamage(buffs);
        
            return damagePerHit;
        }
    }

    public float maxWeaponDamage
    {
        get
        {
            float price = 0;

            price = ParseItemDamageMax(m_effectsPassive);

            return price;
        }
    }

    public float criticalChanceWeapon
    {
        get
        {
            float price = 0;

            price = ParseItemCriticalChance(m_effectsPassive);

            return price;
        }
    }

    public float criticalMultiplierWeapon
    {
        get
        {
            float price = 0;

            price = ParseItemCriticalMultiplier(m_effectsPassive);

            return price;
        }
    }


    /// <summary>
    /// Returns armor value
    /// </summary>
    /// <value>Armor as float.</value>
    public float armorValue
    {
        get
        {
            float price = 0;

            price = ParseItemArmor(m_effectsPassive);

            return price;
        }
    }

    /// <summary>
    /// Returns health value
    /// </summary>
    /// <value>Health as float.</value>
    public float healthValue
    {
        get
        {
            float price = 0;

            price = ParseItemHealth(m_effectsPassive);

            return price;
        }
    }

    /// <summary>
    /// Game-plus items need 29 more levels: a raw requiredLevel of 10 becomes 39.
    /// </summary>
    public int requiredLvl {
        get
        {
            return itemIsGamePlus ? requiredLevel + 29 : requiredLevel;
        }
    }

    public VisualEffectType visualEffect
    {
        get
        {
            return this.baseVisualEffect;
        }
    }

    /// <summary>
    /// Targeting treats the item as a point at its own position; from is ignored.
    /// </summary>
    public override Vector3 GetHitPoint(Transform from)
    {
        return transform.position;
    }

    public override float GetInnerSphere()
    {
        return this.innerSphere;
    }

    /// <summary>
    /// Items report no extra culling spheres and, below, no collider.
    /// </summary>
    public override List<CullingSphere> GetExtraTargettables()
    {
        return null;
    }

    public override Collider GetCollider()
    {
        return null;
    }

    public override GameObject GetGameObject()
    {
        return gameObject;
    }

    /// <summary>
    /// Does nothing for a picked item. BOTH items are shown and added to Game's item list, and
    /// DREAMWORLD items are hidden and removed. Any other switcher value is only made active,
    /// leaving the item list as it is.
    /// </summary>
    public void SwitchToRealworld()
    {
        if (m_picked)
        {
            return;
        }
        else
        {
            if (this.switcher == WorldType.BOTH)
            {
                gameObject.SetActive(true);
                Game.Instance._AddItem(this);
            }
            else if (this.switcher == WorldType.DREAMWORLD)
            {
                gameObject.SetActive(false);
                Game.Instance._RemoveItem(this);
            }
            else
            {
                gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Mirror of SwitchToRealworld: BOTH items are hidden and removed, DREAMWORLD items are shown
    /// and added, and any other value is only made active.
    /// </summary>
    public void SwitchToDreamworld()
    {
        if (m_picked)
        {
            return;
        }
        else
        {
            if (this.switcher == WorldType.BOTH)
            {
                gameObject.SetActive(false);
                Game.Instance._RemoveItem(this);
            }
            else if (this.switcher == WorldType.DREAMWORLD)
            {
                gameObject.SetActive(true);
                Game.Instance._AddItem(this);
            }
            else
            {
                gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Skipped when no Game instance exists, so registration may not happen at that point.
    /// </summary>
    public void RegisterSwitchable()
    {
        if (Game.Instance != null)
        {
            Game.Instance._AddSwitchableObject(this);
        }
    }

    public void RemoveSwitchable()
    {
        if (Game.Instance != null)
        {
            Game.Instance._RemoveSwitchableObject(this);
        }
    }

    public WorldType switcher
    {
        get
        {
            return switcherType;
        }
    }

    /// <summary>
    /// Cap used by AddGem. Lowering it below the current rune count keeps the existing runes but
    /// blocks further adds.
    /// </summary>
    public int RuneCount
    {
        get
        {
            return m_runeCount;
        }
        set
        {
            m_runeCount = value;
        }
    }

    public float forceShowTimer
    {
        get { return m_forceShowTimer; }
        set { m_forceShowTimer = value; }
    }

    #endregion
}
