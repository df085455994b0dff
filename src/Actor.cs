/*
 * Base behaviour for characters and objects in the scene. It keeps life, mana and an optional
 * shield, sends incoming damage through DealDamage, OnDamage and OnDeath, and answers
 * target-picking queries over the brireto.IPickable list it is given. Awake gathers components,
 * resolves body marker names into m_bodyMarkers and computes the inner pick radius; it must run
 * before anything reads markers, the material property block or the animator hash cache. Start
 * then records the starting transform that Serialize and Deserialize compare against. Each Update
 * applies regeneration, counts down skill cooldowns kept in a MultiMap, refreshes the
 * hold-to-interact bar, advances any fade and fires a pending interaction. Loot is prepared by
 * PoolItems, which rolls categories and seeds, and spent later by DropLoot, which needs that data
 * in place.
 */
using UnityEngine;
using UnityEngine.AI;
using Lean;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

[SelectionBase]
public abstract class Actor : UniqueMonoBehaviour, brireto.IPickable, brireto.ISwitchable
{
	/// <summary>
	/// Which world the actor belongs to. switchedInThisWorld is true for BOTH, for DREAMWORLD while
	/// Game.isDreamworld holds, and for REALWORLD otherwise. Awake also writes it to the shaders:
	/// _DreamSwitchable is 0 for BOTH and 1 otherwise, and _DreamType is 0 for DREAMWORLD and 1
	/// otherwise.
	/// </summary>
	public WorldType switcherType = WorldType.BOTH;
	/// <summary>
	/// Game statistic raised by one in OnDeath when the killer carries a PlayerController.
	/// </summary>
	public GameStats.StatisticType statisticType = GameStats.StatisticType.None;
	
	//Only used for AIController
	[Tooltip("Only used for AIController")]
	public bool dropSouls = true;

	#region Enums

	/// <summary>
	/// The values are distinct bits (Object = 0x8, Tower = 0x20), so several types can be ORed into
	/// one mask. Within this class the enum is used only by the obsolete type property.
	/// </summary>
	public enum ActorType
	{
		Unknown = 0x0,
		Player = 0x1,
		Enemy = 0x2,
		NPC = 0x4,
		Object	= 0x8,
		Critter = 0x10,
		Tower = 0x20,
		Trap = 0x40,
		Ally = 0x80
	}

	/// <summary>
	/// Each member's integer value is an index into m_bodyMarkers, which is sized from the member
	/// count, so new markers can be appended without touching other indices. Inserting one in the
	/// middle shifts the index of every later marker and changes what serialized fields such as
	/// selectionMarkerPosition and reparentWeaponTipPoint resolve to.
	/// </summary>
	public enum BodyMarker
	{
		OverHead,
		BodyCenter,
		WeaponOffset,
		Spawn,
		ItemA1,
		ItemA2,
		[UnityUtils.HiddenField]ItemA1Off,
		[UnityUtils.HiddenField]ItemA2Off,
		RagdollCenter,
		MainBody,
		Pivot,
		HitPoint,
		ItemA3,
		ItemA4,
		[UnityUtils.HiddenField]ItemA3Off,
		[UnityUtils.HiddenField]ItemA4Off,
		ItemA5,
		WeaponTip,
		DialogueOffset,
		ItemSelf,
		Arrow,
		BodyBase
	}

	public enum EnemyType
	{
		Normal = 0,
		Miniboss = 1,
		Boss = 2
	}
	
	public enum FadeType 
	{
		None,
		FadeIn, 
		FadeOut, 
		FadedOut
	}
	
	/// <summary>
	/// Flags ORed into the immunity field and tested by IsImmuneAgainst. Bits 4 and 14 are
	/// unassigned. Every value sits below bit 31, so the mask stays a positive int.
	/// </summary>
	public enum ImmunityType		// === remember to show this in the Immunity icons count in ActorInspector ===
	{
		None		= 0,
		Slay		= 1<<0,
		Fear		= 1<<1,
		Stun		= 1<<2,
		Slow		= 1<<3,
		Silence		= 1<<5,
		Freeze		= 1<<6,
		Root		= 1<<7,
		Knockback	= 1<<8,
		Push		= 1<<9,
		Hit			= 1<<10,
		Damage		= 1<<11,
		Exposure	= 1<<12,
		Hex			= 1<<13,
		Charm		= 1<<15,
		Critical	= 1<<16,
		Sleep		= 1<<17,
		Hook		= 1<<18,
		WorldPull	= 1<<19,
		Feast		= 1<<20,
		LifeSwap	= 1<<21,
		DestroyObject = 1<<22,
		ReturnDamage = 1<<23,
		Imprisonment = 1<<24
	}

	// This enum is shared with InventoryController - be careful
	public enum PickSortType
	{
		None,
		Closest
	}

	/// <summary>
	/// Bit flags stored in serializationFlags and tested in Serialize. ForceSerializeTransform
	/// writes position and rotation even when the actor has not moved.
	/// ForceIgnoreSerializeTransform suppresses them in every case, and it wins when both are set.
	/// </summary>
	public enum SerializationFlags
	{
		None = 0,
		ForceSerializeTransform = 1 << 1,
		ForceIgnoreSerializeTransform = 1 << 2
	}

	#endregion

	#region Delegates

	public delegate void OnAgroDelegate();
	public delegate void OnAttackDelegate(DamageConfig damage);
	public delegate void OnAttackDelegateSourceTarget(DamageConfig damage, Actor source, Actor target);
	public delegate void OnDamageAttemptDelegateSource(Actor source, float damage, GameObject damager, DamageConfig cfg);
	public delegate void OnDamageDelegate(float damage, GameObject damager, DamageConfig cfg);
	/// <summary>
	/// Handlers return an amount that OnDamage adds to the incoming damage, not a replacement
	/// value, so returning 0 leaves the hit unchanged.
	/// </summary>
	public delegate float OnDamageDelegateOverride(float damage, GameObject damager, DamageConfig cfg);
	public delegate void OnDamageDelegateSource(Actor source, float damage, GameObject damager, DamageConfig cfg);
	public delegate void OnDeathDelegate();
	public delegate void OnDeathDelegateSource(Actor source);
	public delegate void OnDeathDelegateSourceKiller(Actor source, GameObject killer);
	public delegate void OnInteractDelegate();
	public delegate void OnResurrectDelegate();
	public delegate void OnSpawnDelegate();
	public delegate void DespawningDelegate(Actor actor);
	/// <summary>
	/// Raised by DealDamage after the dead and cutscene checks but before the immunity check, so it
	/// also fires for hits that immunity then blocks.
	/// </summary>
	[HideInInspector] public OnDamageAttemptDelegateSource onDamageAttemptSource;
	[HideInInspector] public OnDamageDelegate onDamageDelegate;
	//Important: This events will process the damage first and then send the modified damage to the OnDamageDelegate events above (you want to subscribe this one if to modify the outgoing damage before recieving the damage)
    [HideInInspector] public OnDamageDelegateOverride onBeforeDamageDelegate; 
	[HideInInspector] public OnDamageDelegateSource onDamageDelegateSource;
	[HideInInspector] public OnDeathDelegate onDeathDelegate;
	[HideInInspector] public OnDeathDelegateSource onDeathDelegateSource;
	//Use this to get notified of the enemy dying with the killer object
	[HideInInspector] public OnDeathDelegateSourceKiller onDeathDelegateSourceKiller;
	[HideInInspector] public OnInteractDelegate onInteractDelegate;
	[HideInInspector] public OnInteractDelegate onInteractEndDelegate;
	[HideInInspector] public OnAttackDelegate onAttackDelegate;
	[HideInInspector] public OnAttackDelegateSourceTarget onAttackDelegateSourceTarget;
	[HideInInspector] public OnAgroDelegate onAgroDelegate;
	[HideInInspector] public OnSpawnDelegate onSpawnDelegate;
	[HideInInspector] public OnResurrectDelegate onResurrectDelegate;
	/// <summary>
	/// Invoked at the end of OnDespawn, after body and item FX have started fading.
	/// </summary>
	[HideInInspector] public DespawningDelegate onDespawningDelegate;

	#endregion
	#region MAIN SETTINGS

	[Header("Main Actor settings")]

	[Tooltip("Uniquely identifies this actor for scripts etc.")]
	public string uniqueName;
	[Tooltip("Uniquely identifies this actor for footsteps - will = uniqueName if empty")]
	public string footstepGroup;
	public TranslatableText	displayName;
	public Sprite portret;
	public Sprite portretInventory;

	public EnemyType enemyType;
	
	[Tooltip("What layers are considered to be attackable")]
	public LayerMask attackMask;

	[Tooltip("What layers are considered to be interactable")]
	public LayerMask	interactionMask;

	public float baseHealthRegeneration;
	public float baseManaRegeneration;
	
	/// <summary>
	/// Bitmask of ImmunityType values, edited in the inspector and by AddImmunity/RemoveImmunity.
	/// It is independent of the isImmune and isImmuneToDamage counters. RemoveImmunity clears bits
	/// no matter who set them, including inspector values.
	/// </summary>
	[Immunity, SerializeField] protected int immunity;

	[HideInInspector]
	public const float s_maximumRage = 1000f;

	/// <summary>
	/// Use this to check if the Actor is dead
	/// </summary>
	public bool isDead
	{
		// Dead means life below 0.001, not exactly zero. A remainder such as 0.0005 already counts
		// as dead and blocks damage, healing and regeneration.
		get { return m_life < 0.001f; }
	}

	#endregion
	#region INITIAL MAIN SETTINGS

	[Header("Secondary Actor settings")]

	[Tooltip("Actor life value")]
	[SerializeField] protected float initialHealth = 100.0f;
	/// <summary>
	/// Protected and not marked SerializeField, so the inspector never sets it. It stays 100 unless
	/// the maximumMana setter writes it.
	/// </summary>
	protected float initialMana = 100.0f;

	[Header("Target selection locking")]
	public Vector2 selectionSize = Vector2.zero;
	public float selectionDecalScale = 1f;
	public BodyMarker selectionMarkerPosition = BodyMarker.Pivot;
	public float	selectionYOffset;

	[Header("Interaction")]
	public float	interactRange = 2f;
	public float	interactRangeBonus;
	public float	interactRangeMouseBonus;
	[Tooltip("Time needed to hold the interact button to invoke interraction events. 0 = Instant (default).")]
	public float	timeToInteract;

	public bool		enableTopBar = true;
	[ShowWhen("enableTopBar", ShowWhenAttribute.Condition.Equals, false)]
	[UnityEngine.Serialization.FormerlySerializedAs("enableTooltip")]
	public bool		enableOverheadBar;
	public TranslatableText tooltipText;

	[SerializeField] protected float innerSphereFallback = 1f;
	/// <summary>
	/// When this list has entries, Awake sets the inner pick radius to 0, and picking and hit
	/// points measure against the closest sphere instead of the collider.
	/// </summary>
	public List<CullingSphere> extraTargettables = new List<CullingSphere>();

	#endregion
	#region INTERNAL MAIN VARIABLES

	/// <summary>
	/// Rarity floor applied in DropLoot to pooled random loot: when it is not NONE, a rolled rarity
	/// that compares lower is raised to this value. Specific item drops keep their own rarity.
	/// </summary>
	public IItem.DropRarity minimalRarity = IItem.DropRarity.NONE;

	[Header("Drop Loot values")]

	[Tooltip("Chance to drop random loot on dead")]
	public int dropLootChance; // 0-100
	[Tooltip("Number of randomnly dropped loot")]
	public int dropLootNum;

	[Tooltip("Chance to drop random rune on dead")]
	public int dropRuneChance; // 0-100
	[Tooltip("Number of randomnly dropped rune")]
	public int dropRuneNum;
	
	[Tooltip("Chance to drop random loot on dead")]
	public int dropGoldChance; // 0-100
	[Tooltip("Number of randomnly dropped loot")]
	public int dropGoldNum;
	[Tooltip("Drop silver if no items were dropped")]
	public bool dropSilverOnFail;
	
	[HideInInspector] public Item.DroppableMask lootCategory;

	/// <summary>
	/// One configured drop. For randomItem entries PoolItems writes the rolled category into
	/// _category. That field is not serialized, so it is empty on an instance until PoolItems runs
	/// there.
	/// </summary>
	[System.Serializable] 
	public class SpecificLootDrop
	{
		[Tooltip("When 'randomItem' is true 'item' field is ignored")]
		public bool randomItem;
		[Tooltip("This field is ignored when 'randomItem' is true")]
		public Item item;
		public int dropChance; // 0-100
		public IItem.DropRarity rarity;
		[System.NonSerialized] public IItem.DropCategory _category;
	}

	public SpecificLootDrop[] specificItems;
	public bool	dropLootForward;

	[Header("Occlusion")]
	public CullingSphere occlusionSphere;
	[ShowWhen("occlusionSphere")]
	public bool overrideMaxDistanceWithCullingSphere;
	public bool ignoreOcclusion;
	[ShowWhen("ignoreOcclusion", ShowWhenAttribute.Condition.Equals, false)]
	public bool ignoreOccluderBoxes;

	#endregion
	#region FX'S

	[Header("FX's")]
	public FX spawnFx;

	[System.Serializable]
	public struct BodyAttachFx
	{
		public SlotFx slot;
	}

	public BodyAttachFx[] attachFx;
	#endregion
	#region BODY MARKERS

	[Header("Body markers")]

	[SerializeField] protected Transform overHead;	// Optional
	[SerializeField] protected Transform bodyCenter;
	[SerializeField] protected Transform weaponOffset;
	[SerializeField] protected Transform dialogueOffset;
	[Tooltip("Will be attached to first valid item transform")]
	[SerializeField] protected Transform weaponTip;
	[SerializeField] protected Transform hitPoint;

	public bool reparentWeaponTip = true;
	public BodyMarker reparentWeaponTipPoint = BodyMarker.ItemA1;

	/// <summary>
	/// Marker lookup table indexed by (int)BodyMarker. Slots stay null until InitBodyMarkers fills
	/// them from the serialized transforms and names. Pivot always points at the actor's own
	/// transform.
	/// </summary>
	protected Transform[]	m_bodyMarkers = new Transform[System.Enum.GetValues(typeof(BodyMarker)).Length];

	public float feetRotation;

	/// <summary>
	/// Child names resolved by FindBodyMarker in InitBodyMarkers. An empty name leaves the marker
	/// null, so GetBodyMarker falls back. A name that matches nothing resolves to the actor's root
	/// transform instead.
	/// </summary>
	public string spawnTransform		= string.Empty;
	public string itemA1Transform		= string.Empty;
	public string itemA2Transform		= string.Empty;
	public string itemA3Transform		= string.Empty;
	public string itemA4Transform		= string.Empty;
	public string itemA1OffTransform	= string.Empty;
	public string itemA2OffTransform	= string.Empty;
	public string itemA3OffTransform	= string.Empty;
	public string itemA4OffTransform	= string.Empty;
	public string ragdollCenterTransform	= string.Empty;
	public string itemA5Transform		= string.Empty;
	public string arrowTransform		= string.Empty;
	public string mainBodyTransform		= string.Empty;
	public string bodyBaseTransform     = string.Empty;

	/// <summary>
	/// Names resolved into m_attackTransforms. When weaponOffset is unassigned, the first resolved
	/// entry becomes the WeaponOffset marker.
	/// </summary>
	public string[]	attackTransforms;

	/// <summary>
	/// Each name is resolved in Awake and appended to feetTransform in the same order. An empty
	/// name appends null; an unknown one appends the root transform.
	/// </summary>
	public List<string>	feet = new List<string>();
	[HideInInspector] public List<Transform>	feetTransform = new List<Transform>();

	#endregion
	#region SHIELD

	[Header("Shield")]
	
	public bool hasShield = false;
	/// <summary>
	/// Shield capacity as a fraction of maximumLife: 0.5 on a 200-life actor gives maximumShield
	/// 100. Negative values yield a capacity of 0.
	/// </summary>
	[ShowWhen("hasShield")] public float shieldModifier;
	[ShowWhen("hasShield")] public SlotFx shieldFX;
	[ShowWhen("hasShield")] public FX shieldHitFX;
	[ShowWhen("hasShield")] public FX shieldEndFX;
	[ShowWhen("hasShield")] public WorldType shieldWorldType = WorldType.BOTH;
	/// <summary>
	/// While the actor is in the real world with shield left, the Damage bit is set in immunity by
	/// Awake, OnEnable, RestoreShield and SwitchToRealworld, so damage is blocked there.
	/// SwitchToDreamworld clears the bit.
	/// </summary>
	[ShowWhen("hasShield")] public bool invincibleInRealworld = false;
	
	#endregion
	#region SERIALIZATION

	[Header("Serialization")]
	
	[BitMask(typeof(SerializationFlags))]
	public uint serializationFlags;
	
	#endregion MEMBERS

	/// <summary>
	/// Maps each attacker to the realtimeSinceStartup of its first registration. Repeated
	/// _AddAttacker calls keep the original time.
	/// </summary>
	protected Dictionary<Actor, float> m_attackers = new Dictionary<Actor, float>();
	/// <summary>
	/// FX spawned per marker by SpawnBodyFXs; WipeBodyFXs detaches and clears them. m_itemFX is
	/// wiped the same way by OnDespawn.
	/// </summary>
	protected MultiMap<BodyMarker, FX> m_bodyFX = new MultiMap<BodyMarker, FX>();
	protected MultiMap<BodyMarker, FX> m_itemFX = new MultiMap<BodyMarker, FX>();
	[HideInInspector] public int cachedCullingIndex = -1;

	#region EDITOR

	public abstract Actor target { get; }

	[System.Obsolete("Actor.type is obsolete. Use is-keyword instead.")]
	public abstract ActorType type { get; }
	
	#endregion DRIVER

	private ColliderComparer		m_colliderComparer = new ColliderComparer();
	/// <summary>
	/// Shared result buffer of PickCollidersFromArray. Callers must read only the first size
	/// entries, and must copy them before the next pick, which clears the buffer and may reallocate
	/// it.
	/// </summary>
	protected brireto.IPickable[]		m_collidersHit = new brireto.IPickable[DefaultCollidersHitSize];
	protected const int	DefaultCollidersHitSize = 16;
	/// <summary>
	/// Horizontal body radius computed in Awake and added to the pick range, so larger bodies are
	/// reached from farther away.
	/// </summary>
	private float innerSphere;

	#region GETTERS

	public CapsuleCollider capsule
	{
		get { return m_capsule; }
	}

	public virtual bool canAttackMoveAgainst
	{
		get { return true; }
	}
	
	public Dictionary<Actor, float> attackers
	{
		get { return m_attackers; }
	}

	public float lifeInitial
	{
		get { return initialHealth; }
	}

	public float life
	{
		get { return m_life; }
		set { m_life = value; }
	}

	public virtual float mana
	{
		get { return m_mana; }
		set { m_mana = value; }
	}

	public float lifePercent
	{
		// Fraction of maximumLife: 50 of 200 gives 0.25. AdjustMultiplayerLife uses it to keep the
		// fraction across a change.
		get { return this.life / this.maximumLife; }
	}

	public float shieldPercent
	{
		get {
			// Guards the division, so an actor without shield capacity reports 0 instead of NaN or
			// infinity.
			if (maximumShield <= 0) return 0;
			return this.shield / this.maximumShield;
		}
	}

	public float minimumLife
	{
		get { return m_minimumLife; }
		// Clamped into 0..maximumLife. OnDamage clamps life to at least this floor, so a positive
		// value keeps the actor alive through damage until Kill zeroes it.
		set
		{
			float prevLife = m_minimumLife;
			m_minimumLife = Mathf.Clamp(value, 0.0f, this.maximumLife);
		}
	}

	public float minimumLifePercent
	{
		get { return m_minimumLife / this.maximumLife; }
		// Stores the fraction as an absolute value: 0.25 on a 400-life actor sets the floor to
		// 100. Later changes to maximumLife do not move it.
		set
		{
			float prevLife = m_minimumLife;
			m_minimumLife = this.maximumLife * Mathf.Clamp01(value);
		}
	}

	/// <summary>
	/// Base actors report false and discard assignments.
	/// </summary>
	public virtual bool isFakeDead
	{
		get { return false; }
		set {}
	}
	
	/// <summary>
	/// Maximum mana of this actor according to his stats.
	/// Base actors uses initialMana value for this.
	/// </summary>
	public virtual float maximumMana
	{
		get { return initialMana; }
		set { initialMana = value; }
	}

	/// <summary>
	/// Maximum life of this actor according to his stats.
	/// Base actors uses initialHealth value for this.
	/// </summary>
	public virtual float maximumLife
	{
		get { return initialHealth; }
		// Assignments are discarded in the base class. The base value comes from initialHealth,
		// which _initialHealth writes.
		set {}
	}

	public virtual float maximumShield
	{
		get { return Mathf.Max(maximumLife*shieldModifier,0f); }
	}

	public float shield
	{
		get { return m_shield; }
	}

	public bool isShieldActive {
		get {
			return hasShield && shield > 0 && ((shieldWorldType == WorldType.BOTH) || (shieldWorldType == WorldType.DREAMWORLD && Game.isDreamworld) || (shieldWorldType == WorldType.REALWORLD && !Game.isDreamworld));
		}
	}

	public float _initialHealth
	{
		get { return initialHealth; }
		set { initialHealth = value; }
	}

	public float _initialMana
	{
		get { return initialMana; }
	}

	public bool outlineDisplayed
	{
		get { return m_outlineDisplayed; }
	}

	public Outline[] outlines
	{
		get { return m_outlines; }
	}

	public float overlayIntensity
	{
		get { return m_overlayIntensity; }
	}

	public Texture2D overlayTexture
	{
		get { return m_overlayTexture; }
	}

	public NavMeshAgent agent
	{
		get { return m_agent; }
	}

	public float agentOrObstacleRadius
	{
		// Uses the NavMeshAgent radius when there is an agent, else the first child
		// NavMeshObstacle's radius, else 1.
		get { return (m_agent != null) ? m_agent.radius : (m_obstacles != null && m_obstacles.Count > 0) ? m_obstacles[0].radius : 1.0f; }
	}

	public Animator animator
	{
		get { return bwu; }
	}

	public float maximumScaleDimension
	{
		// Largest local scale axis: (1, 2, 1.5) gives 2. Awake multiplies collider radii by it.
		// Parent scale is not included.
		get { return Mathf.Max(Mathf.Max(transform.localScale.x, transform.localScale.y), transform.localScale.z); }
	}

	public Collider actorCollider
	{
		get { return m_collider; }
	}

	public Vector3 startingPosition
	{
		get { return m_startingPosition; }
		set { m_startingPosition = value; }
	}

	public Vector3 startDirection
	{
		get { return m_startDirection; }
	}

	public Vector3 startPosition
	{
		get { return m_startPosition; }
	}

	public Quaternion startingRotation
	{
		get { return m_startingRotation; }
		set { m_startingRotation = value; }
	}

	public Vector3 deathPosition
	{
		get { return m_deathPosition; }
	}

	public bool isImmune
	{
		get { return m_immunityStack > 0; }
		// A counter, not a flag. Every true adds one and every false removes one, floored at 0, so
		// nested effects must pair their calls: two trues and one false still leave the actor
		// immune.
		set
		{
			if(value)
				m_immunityStack++;
			else
			{
				m_immunityStack--;
				m_immunityStack = Mathf.Max(m_immunityStack, 0);
			}
		}
	}

	public bool isImmuneToDamage
	{
		get { return m_damageImmunityStack > 0; }
		// Counts the same way as isImmune, but IsImmuneAgainst reads it only for
		// ImmunityType.Damage.
		set {
			if(value)
				m_damageImmunityStack++;
			else {
				m_damageImmunityStack--;
				m_damageImmunityStack = Mathf.Max(m_damageImmunityStack, 0);
			}
		}
	}

	public ObjectController objController
	{
		get { return m_objectController; }
	}

	public virtual bool isNavMeshBased
	{
		get { return true; }
	}

	/// <summary>
	/// Actor.Awake does not set it. The animator helpers and CheckAnimationEventValidity do nothing
	/// until something sets it to true.
	/// </summary>
	public bool awakeWasCalled {
		get; set;
	}

	#endregion
	#region MEMBERS

	protected Animator				bwu;
	protected Dictionary<string, int> m_animatorHash;

	/// <summary>
	/// Maps each skill to its active cooldown statuses; one skill can have several. The first
	/// SetCooldown or TriggerCooldown creates the map and both 3-slot buffers. The iteration buffer
	/// is a null-terminated flat copy, so statuses can be edited and removed without changing the
	/// map while it is being enumerated.
	/// </summary>
	protected MultiMap<RPGSkill, RPGSkillStatus>	m_skillStatuses;
	protected RPGSkillStatus[]						m_skillStatusesIteration;
	protected RPGSkillStatus[]						m_skillStatusesToRemove;

	protected float m_life;
	protected float m_mana;
	protected float m_shield;
	protected int m_level;
	protected float m_minimumLife;	//AKA plateau

	protected FX m_shieldFx;
	protected Outline[] m_outlines;
	protected MeshRenderer m_renderer;
	protected Renderer[] m_renderers;
	protected NavMeshAgent m_agent;
	protected CapsuleCollider m_capsule;
	protected VisualLevel m_visualLevel;

	protected bool m_outlineDisplayed;
	protected float m_overlayIntensity;
	protected Texture2D m_overlayTexture;
	protected List<ItemDropGeneratedData> m_itemDropGeneratedData;
	protected class ItemDropGeneratedData
	{
		public IItem.DropCategory _category = IItem.DropCategory.NONE;
		public IItem.DropRarity _rarity = IItem.DropRarity.NONE;
	}
	/// <summary>
	/// Per-category counter passed by ref to DropIndexItem and incremented after each drop, so two
	/// drops of one category get different values. PoolItems seeds it with Random.Range(0, 20), an
	/// int from 0 to 19.
	/// </summary>
	protected Dictionary<IItem.DropCategory, int> m_itemDropRotation;
	/// <summary>
	/// Both seeds come from a fresh Guid hash on every PoolItems call. The attribute seed goes to
	/// DropLootManager and the drop seed to DropLoot's RandomGenerator.
	/// </summary>
	protected int m_itemAttributeSeed;
	protected int m_itemDropSeed;
	
	/// <summary>
	/// Fade state. FadeIn returns to None when it finishes; FadeOut ends in FadedOut with renderers
	/// disabled. Update advances only the two moving states.
	/// </summary>
	protected FadeType m_fadeType;

	protected float m_fadeTimer;
	protected float m_fadeDuration = 1.0f;

	protected Collider m_collider;

	protected string[] m_fadeMaterialNames;

	protected Vector3 m_startingPosition = Vector3.zero;
	protected Vector3 m_deathPosition;
	protected Vector3 m_startDirection = Vector3.zero;
	protected Vector3 m_startPosition = Vector3.zero;
	protected Quaternion m_startingRotation = Quaternion.identity;
	protected bool m_startingTransformValid;
	protected AuraRPGSkill m_aura;
	protected int m_immunityStack = 0;
	protected int m_damageImmunityStack = 0;
	protected float m_lifeBeginTime;
	protected float m_originalInitialHealth = 100.0f;
	protected float m_originalInitialMana = 100.0f;
	protected Transform m_cachedTransform;
	protected string m_prototype = string.Empty;
	protected int m_mpPlayerAdjustment = 1;
	/// <summary>
	/// Number of GUI elements registered for this actor. UnregisterGuiElement never drops it below
	/// 0.
	/// </summary>
	protected int m_guiVisibleElements;
	protected ObjectController m_objectController;
	protected List<NavMeshObstacle> m_obstacles;

	[HideInInspector] public bool overrideIgnoreOcclusion = false;
	[HideInInspector] public Collider occlusionCollider;

	protected Transform[] m_attackTransforms;
	protected Transform m_origWeaponOffset;

	protected MaterialPropertyBlock m_materialPropertyBlock;
	/// <summary>
	/// Incremented once per successful Deserialize.
	/// </summary>
	protected int m_deserializeCounter;

	/// <summary>
	/// Maps an effect guid to its FX. RemoveRPGEffectFX starts fading an entry and moves it to
	/// m_toRemoveRpgEffectsFXs, where it waits until RefreshRPGEffectFxs despawns it.
	/// </summary>
	protected Dictionary<string, FX> m_rpgEffectsFXs = new Dictionary<string, FX>();
	protected List<FX> m_toRemoveRpgEffectsFXs = new List<FX>();

	/// <summary>
	/// Shader property IDs resolved once through Shader.PropertyToID, so the per-frame
	/// MaterialPropertyBlock calls pass ints instead of hashing strings.
	/// </summary>
	public static class Uniforms
	{
		public static readonly int _OverlayMap = Shader.PropertyToID("_OverlayMap");
		public static readonly int _OverlayFactor = Shader.PropertyToID("_OverlayFactor");
		public static readonly int _CutFactor = Shader.PropertyToID("_CutFactor");
		public static readonly int _DreamSwitchable = Shader.PropertyToID("_DreamSwitchable");
		public static readonly int _DreamType = Shader.PropertyToID("_DreamType");
		public static readonly int _XRayFactor = Shader.PropertyToID("_XRayFactor");
		public static readonly int _DecalFactor = Shader.PropertyToID("_DecalFactor");
		public static readonly int _RimRage = Shader.PropertyToID("_RimRage");
		public static readonly int _RimRageGlobal = Shader.PropertyToID("_RimRageGlobal");
		public static readonly int _EmissionColor = Shader.PropertyToID("_EmissionColor");
		public static readonly int _Color = Shader.PropertyToID("_Color");
		public static readonly int _MainTex = Shader.PropertyToID("_MainTex");
		public static readonly int _BumpMap = Shader.PropertyToID("_BumpMap");
		public static readonly int _Diffuse = Shader.PropertyToID("_Diffuse");
		public static readonly int _Bump = Shader.PropertyToID("_Bump");
		public static readonly int _HitFactor = Shader.PropertyToID("_HitFactor");
		public static readonly int _PawnFactor = Shader.PropertyToID("_PawnFactor");
		public static readonly int _TintColor = Shader.PropertyToID("_TintColor");
		public static readonly int _Opacity = Shader.PropertyToID("_Opacity");
		public static readonly int _FadeMask = Shader.PropertyToID("_FadeMask");
	}

	public bool switchedInThisWorld{
		get {
			return (switcherType == WorldType.BOTH || (switcherType == WorldType.DREAMWORLD && Game.isDreamworld) || (switcherType == WorldType.REALWORLD && !Game.isDreamworld));
		}
	}

	public string prototype
	{
		get	{ return m_prototype; 	}
		set { m_prototype = value; 	}
	}

	/// <summary>
	/// Two OnInteract calls closer than this many seconds count as consecutive. UpdateGUI shows an
	/// error overlay once more than one consecutive call has been counted.
	/// </summary>
	private static float ConsecutiveInteractionThreshold = 0.333f;

	#endregion

	#region UNITY

	protected virtual void OnDrawGizmos()
	{
	}

	protected virtual void OnDrawGizmosSelected()
	{
	}

	/// <summary>
	/// Order matters here. The property block exists before ApplyMaterialPropertyBlock runs,
	/// markers are resolved before the Arrow marker and feet are read, and OnPreload runs last. An
	/// override that skips this base call leaves the caches that most other methods read unset.
	/// </summary>
	public virtual void Awake()
	{
		//Basic components setup:
		m_cachedTransform = transform;
		m_origWeaponOffset = weaponOffset;
		bwu = GetComponent<Animator>();
		if(bwu)
			m_animatorHash = new Dictionary<string, int>();

        m_visualLevel = GetComponent<VisualLevel>();
		m_objectController = GetComponent<ObjectController>();
		m_outlines = GetComponentsInChildren<Outline>();
		m_renderer = GetComponentInChildren<MeshRenderer>();
		m_renderers = GetComponentsInChildren<Renderer>(true);
        // GetComponentsInChildren returns an empty array rather than null, so the property block
        // is created on every Awake. SetXRayEnabled, SetOverlay and UpdateFading use it without a
        // null check.
        if (m_renderers != null) {
            m_materialPropertyBlock = new MaterialPropertyBlock();
			m_materialPropertyBlock.SetFloat(Uniforms._DreamSwitchable, switcherType == WorldType.BOTH ? 0.0f : 1.0f);
			//Dreamworld = 0, Realworld = 1
            m_materialPropertyBlock.SetFloat(Uniforms._DreamType, switcherType == WorldType.DREAMWORLD ? 0.0f : 1.0f);
            ApplyMaterialPropertyBlock();
        }

		m_rpgEffectsFXs.Clear();
		m_toRemoveRpgEffectsFXs.Clear();

		// An empty uniqueName takes the GameObject's name, and an empty footstepGroup then takes
		// uniqueName.
		if(uniqueName.Length == 0) {
			uniqueName = name;
		}
		if(footstepGroup == string.Empty)
			footstepGroup = uniqueName;
			
		// Life and mana start full from the inspector values. The originals are saved before
		// anything else can change initialHealth or initialMana.
		m_originalInitialHealth = initialHealth;		
		m_life = initialHealth;

		m_originalInitialMana = initialMana;
		m_mana = initialMana;
		
		// A shielded actor starts with a full shield. In the real world, with
		// invincibleInRealworld set, the Damage immunity bit is set at once.
		if(hasShield)
		{
			m_shield = maximumShield;
			if( !Game.isDreamworld && invincibleInRealworld) AddImmunity(ImmunityType.Damage);
		}

		InitBodyMarkers();
		// If the Arrow marker has a SkinnedMeshRenderer, it stops casting shadows.
		Transform mb = m_bodyMarkers[(int)BodyMarker.Arrow];
		if(mb != null) {
			SkinnedMeshRenderer mr = mb.GetComponent<SkinnedMeshRenderer>();
			if(mr != null) {
				mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
			}
		}
		foreach (string foot in feet)
		{
			feetTransform.Add(FindBodyMarker(foot));
		}

		m_agent = GetComponent<NavMeshAgent>();
		if (m_agent) {
            _agentInitEnabled = m_agent.enabled;
        }

		m_collider = GetComponent<Collider>();
		// Inner pick radius from the collider, scaled by the largest axis. A capsule of radius 0.5
		// at scale 2 gives 1. A box of size (2, 1, 2) gives the horizontal half diagonal,
		// sqrt(1+1) ≈ 1.41, times scale. A sphere uses its radius. Any other collider, or none,
		// uses innerSphereFallback. With extra targetables the radius is 0, since picking then
		// measures to sphere surfaces.
		if (extraTargettables.Count == 0)
		{
			if (m_collider)
			{
				if (m_collider is CapsuleCollider)
				{
					m_capsule = m_collider as CapsuleCollider;
					innerSphere = m_capsule.radius * maximumScaleDimension;
				}
				else if (m_collider is BoxCollider)
				{
					BoxCollider box = m_collider as BoxCollider;
					Vector3 halfSize = box.size / 2;
					innerSphere = new Vector3(halfSize.x, 0, halfSize.z).magnitude * maximumScaleDimension;
				}
				else if (m_collider is SphereCollider)
				{
					SphereCollider sphere = m_collider as SphereCollider;
					innerSphere = sphere.radius * maximumScaleDimension;
				}
				else
				{
					innerSphere = innerSphereFallback;
				}
			}
			else
			{
				innerSphere = innerSphereFallback;
			}
		}
		else
		{
			innerSphere = 0;
		}

		// Copies the child NavMeshObstacles into a list; agentOrObstacleRadius reads its first
		// entry.
		var navMeshObstacles = GetComponentsInChildren<NavMeshObstacle>();
		if (navMeshObstacles != null) {
			m_obstacles = new List<NavMeshObstacle>(navMeshObstacles.Length);
			foreach (var navMeshObstacle in navMeshObstacles) {
				m_obstacles.Add(navMeshObstacle);
			}
		}
		OnPreload();
	}

	/// <summary>
	/// Registers with Game on each enable. While a shield is up, it also re-derives the Damage
	/// immunity bit from the current world.
	/// </summary>
	public virtual void OnEnable()
	{
		if(Game.Instance)
		{
			Game.Instance._AddActor(this);
		}

		if(InfobarController.Instance != null)
			InfobarController.Instance.CheckQuestMarker(this.gameObject);

		if(hasShield && shield > 0)
		{
			// With shield left, the Damage bit is set in the real world for invincible actors and
			// cleared otherwise. Clearing it also removes a Damage bit set in the inspector.
			if(!Game.isDreamworld && invincibleInRealworld)	AddImmunity(ImmunityType.Damage);
			else RemoveImmunity(ImmunityType.Damage);
		}
	}

	public virtual void OnDisable()
	{
		if(InfobarController.Instance != null && !isDead)
		{
			InfobarController.Instance.HideHealtBar(this);
			InfobarController.Instance.HideOwnerBar(this.gameObject);
		}
		
		if(Game.Instance)
		{
			Game.Instance._RemoveActor(this, true);
		}
	}

	/// <summary>
	/// Records the starting transform once Awake is done. m_startingTransformValid tells Serialize
	/// whether to compare the current position against it, and tells Deserialize whether to rebuild
	/// it.
	/// </summary>
	public virtual void Start()
	{
		SpawnBodyFXs();

		m_startingPosition = transform.position;
		m_startPosition = transform.position;
		m_startDirection = transform.forward;
		m_startingRotation = transform.rotation;
		m_startingTransformValid = true;

		ResetLifeTime();

		RegisterSwitchable();
	}

	/// <summary>
	/// Per frame: regeneration, cooldown countdown and interaction bar, then fading while FadeIn or
	/// FadeOut is running, then the living lifetime, and last the hold-to-interact countdown, which
	/// can call DoInteract.
	/// </summary>
	public virtual void Update()
	{
		UpdateRegeneration();
		UpdateSkillCooldowns();
		UpdateGUI();

		if(m_fadeType != FadeType.None && m_fadeType != FadeType.FadedOut)
			UpdateFading();

		// lifeTime uses realtimeSinceStartup, so it ignores Time.timeScale, and it freezes at its
		// last value once the actor dies.
		if(!isDead)
			lifeTime = Time.realtimeSinceStartup - m_lifeBeginTime;

		if(_interactionTimer > 0f)
			UpdateInteraction();
	}

	public virtual void FixedUpdate()
	{
	}

	public virtual void OnDestroy()
	{
		if(Game.Instance != null)
		{
			Game.Instance._RemoveActor(this, false);
		}

		RemoveSwitchable();
	}

	/// <summary>
	/// Preloads six pooled instances of the spawn FX and six of each attach FX.
	/// </summary>
	public virtual void OnPreload()
	{
		LeanPool.Preload(spawnFx, 6);
		if(attachFx != null)
		{
			foreach(BodyAttachFx fx in attachFx)
			{
				LeanPool.Preload(fx.slot.fx, 6);
			}
		}
	}

	/// <summary>
	/// CheckBodyMarker and TryGetBodyMarker return the raw slot, which can be null; GetBodyMarker
	/// never returns null.
	/// </summary>
	public Transform CheckBodyMarker(BodyMarker marker)
	{
		return m_bodyMarkers[(int)marker];
	}

	/// <summary>
	/// The fallback marker is resolved first and is itself never null. The chain therefore tries
	/// the marker, then the fallback marker, then the root.
	/// </summary>
	public Transform GetBodyMarker(BodyMarker marker, BodyMarker fallback)
	{
		var fallbackTransform = GetBodyMarker(fallback);
		return GetBodyMarker(marker, fallbackTransform);
	}

	public Transform GetBodyMarker(BodyMarker marker, Transform fallback)
	{
		Transform result = m_bodyMarkers[(int)marker];
		if(result != null)
		{
			return result;
		}
		else if(fallback != null) {
			return fallback;
		}
		return transform;
	}

	public Transform GetBodyMarker(BodyMarker marker)
	{
		Transform result = m_bodyMarkers[(int)marker];
		if(result != null)
		{
			return result;
		}
		else {
			// lets just always return something, or our pretty markers wont be all that useful
			return transform;
		}
	}

	public Transform TryGetBodyMarker(BodyMarker marker)
	{
		return m_bodyMarkers[(int)marker];
	}

	/// <summary>
	/// Before the actor returns to the pool, occlusion is forced off, body and item FX fade out
	/// from their current positions, and then listeners are told.
	/// </summary>
	public virtual void OnDespawn ()
	{
		this.overrideIgnoreOcclusion = true;
		WipeBodyFXs(false);
		WipeItemFXs(false);

		if(onDespawningDelegate != null)
			onDespawningDelegate(this);
	}
	/// <summary>
	/// After leaving the pool, Revive(true) refills life and mana and respawns body FX, but only if
	/// the actor died before despawning. The actor then re-registers as switchable.
	/// </summary>
	public virtual void OnSpawn ()
	{
		this.overrideIgnoreOcclusion = false;
		Revive(true);
		RegisterSwitchable();

		if(onSpawnDelegate != null)
			onSpawnDelegate();
	}

	/// <summary>
	/// Prepares loot ahead of DropLoot, which reads m_itemDropGeneratedData, m_itemDropRotation and
	/// both seeds. Run it again after any change to specificItems or dropLootNum. Under game plus
	/// the level drops by 30 with a floor of 1: level 35 pools at 5 and level 20 at 1. PoolItem
	/// receives that value plus 2.
	/// </summary>
	public void PoolItems()
	{
		int lvl = level;
		if(GameStats.isGamePlus)
		{
			lvl -= 30;
			if(lvl < 1) lvl = 1;
		}
		m_itemAttributeSeed = System.Guid.NewGuid().GetHashCode();
		m_itemDropRotation = new Dictionary<IItem.DropCategory, int>();
		for (int i = 0; i < specificItems.Length; ++i)
		{
			var loot = specificItems[i];
			if (loot.randomItem)
			{
				IItem.DropRarity newRarity;
				// loot is a reference to the array element, so the out parameter writes the rolled
				// category straight into specificItems[i]. The rolled rarity is discarded;
				// DropLoot uses the entry's configured rarity.
				DropLootManager.Instance.PoolItem(lvl + 2, m_itemAttributeSeed, out newRarity, out loot._category);

				//kill then split drop categories as a splitting byproduct the same category will have very close parent ids
				//they need to generate different items and to do this we seed them differently
				m_itemDropRotation[loot._category] = UnityEngine.Random.Range(0, 20);
			}
		}

		if (dropLootNum > 0)
		{
			// One record per dropLootNum slot. DropLoot indexes this list from 0 to dropLootNum -
			// 1.
			m_itemDropGeneratedData = new List<ItemDropGeneratedData>();
			for (int i = 0; i < dropLootNum; ++i)
			{
				var itemDropData = new ItemDropGeneratedData();
				DropLootManager.Instance.PoolItem(lvl + 2, m_itemAttributeSeed, out itemDropData._rarity, out itemDropData._category);
				m_itemDropGeneratedData.Add(itemDropData);
				// A repeated category overwrites the start value, so there is one counter per
				// category, not per drop.
				m_itemDropRotation[itemDropData._category] = UnityEngine.Random.Range(0, 20);
			}
		}

		if (dropGoldChance > 0 || dropSilverOnFail)
		{
			// Silver is pooled whenever DropLoot might spawn it, through dropGoldChance or
			// dropSilverOnFail.
			DropLootManager.Instance.PoolItem("silver", IItem.DropCategory.NONE);
		}

		if(Game.CurrentHolidayType() == HolidaySwitcher.HolidayType.Halloween)
		{
			for(int i=0;i<CandiesItems.Length;++i)
			{
				DropLootManager.Instance.PoolItem(CandiesItems[i], IItem.DropCategory.NONE);
			}
		}

		m_itemDropSeed = System.Guid.NewGuid().GetHashCode();
	}

	public virtual void SetTarget(Actor a, bool force = false) {}

	/// <summary>
	/// Convenience overload with a fixed range and half-angle for every candidate and no validity
	/// filter.
	/// </summary>
	public brireto.IPickable[] PickCollidersFromArray<T>(float range, float angle, Vector3 testForward, ref List<T> array, PickSortType sortType, out int size, Transform origin) where T : brireto.IPickable {
		return PickCollidersFromArray(actor => range, actor => { return true; }, actor => angle, testForward, ref array, sortType, out size, origin);
	}

	public delegate float RangeChecker<T>(T actor);
	public delegate bool ValidityChecker<T>(T actor);
	public delegate float AngleChecker<T>(T actor);

	/// <summary>
	/// Filters array into m_collidersHit and writes the accepted count to size. It skips invalid
	/// entries and measures to the best targetable sphere surface or to the hit point. It rejects
	/// candidates beyond range plus their inner radius or with a disabled collider. Anything within
	/// 0.5 units horizontally is accepted; otherwise the flattened direction must lie within the
	/// angle of testForward. The result is then optionally sorted.
	/// </summary>
	protected brireto.IPickable[] PickCollidersFromArray<T>(RangeChecker<T> rangeChecker, ValidityChecker<T> validityChecker, AngleChecker<T> angleChecker, Vector3 testForward, ref List<T> array, PickSortType sortType, out int size, Transform origin) where T : brireto.IPickable {
		_PrepareAndClearCollidersHitForIteration(array.Count());

		int finalSize = 0;
		
		Transform origTransform = origin;
		Vector3 origPosition = origTransform.position;
		Vector3 hitVector;
		for (int i = 0; i < array.Count; ++i) {
			T g = array[i];
			// A null entry ends the scan, so the list must have no gaps before its last valid
			// element.
			if(g == null)
				break;

			if(!validityChecker(g))
				continue;

			//Gets the best sphere to project will try to find best targettable or fallback to center
			float finalSqrMag = float.MaxValue;
			hitVector = Vector3.zero;
			List<CullingSphere> targetables = g.GetExtraTargettables();
			if (targetables != null && targetables.Count > 0) {
				CullingSphere closestTargetable = GetClosestTargetable(targetables, origPosition, testForward);
				// Distance to the sphere surface, squared to compare with the squared range: a
				// centre 5 units away with radius 1 gives 16. If every sphere lies behind
				// testForward, none is returned and finalSqrMag stays at float.MaxValue, so the
				// candidate is rejected.
				if (closestTargetable) {
					hitVector = closestTargetable.cachedCullTransform.position - origPosition;
					finalSqrMag = hitVector.magnitude - closestTargetable.radius;
					finalSqrMag *= finalSqrMag;
				}
			} else {
				var hitPoint = g.GetHitPoint(origTransform);
				hitVector = hitPoint - origPosition;
				finalSqrMag = hitVector.sqrMagnitude;
			}

			// Range plus the candidate's inner radius, squared: range 3 and inner radius 1 give
			// 16. A hit point exactly 4 units away still passes, since only values above 16 are
			// rejected.
			float checkRangeSqr = rangeChecker(g) + g.GetInnerSphere();
			checkRangeSqr *= checkRangeSqr;

			if (finalSqrMag > checkRangeSqr)
				continue;

			var col = g.GetCollider();
			if(col != null && !col.enabled) continue;

			//Char is too close, just add him
			hitVector.y = 0;
			if (hitVector.sqrMagnitude < 0.25f)
			{
				m_collidersHit[finalSize++] = g;
				continue;
			}

			//Char is not too close, check angle first
			Vector3 projectedHitVector = Vector3.ProjectOnPlane(hitVector, Vector3.up);
			Vector3 projectedTestForward = Vector3.ProjectOnPlane(testForward, Vector3.up);

			// Vector3.Angle returns the unsigned angle from 0 to 180, so the checker value is a
			// half-width: 45 accepts targets up to 45 degrees on either side of testForward.
			if (Vector3.Angle(projectedHitVector, projectedTestForward) % 360 > angleChecker(g))
				continue;

			m_collidersHit[finalSize++] = g;
		}

		if (sortType == PickSortType.Closest)
		{
			// Sorting measures from this actor's own position, not from origin.
			m_colliderComparer.Setup(transform.position, testForward);
			System.Array.Sort(m_collidersHit, 0, finalSize, m_colliderComparer);
		}

		size = finalSize;
		return m_collidersHit;
	}

	/// <summary>
	/// When too small, the buffer grows to twice the needed count: 20 candidates with 16 slots
	/// gives 40. Every slot is then nulled, so nothing from an earlier pick survives past size.
	/// </summary>
	protected void _PrepareAndClearCollidersHitForIteration(int count)
	{
		//if we need more space than we currently have let's grow
		if (m_collidersHit.Length < count)
		{
			m_collidersHit = new brireto.IPickable[count * 2];
		}

		System.Array.Clear(m_collidersHit, 0, m_collidersHit.Length);
	}

	/// <summary>
	/// Scores each candidate as 0.9 times its squared distance from the line through the actor
	/// along forward, plus 0.1 times its squared distance to the actor. With a unit forward, a
	/// target 10 units straight ahead scores 10, while one 2 ahead and 2 aside scores 0.9*4 + 0.1*8
	/// = 4.4 and sorts first. The line extends both ways, so a target behind scores like one ahead
	/// at the same distance.
	/// </summary>
	public class ColliderComparer : IComparer<brireto.IPickable>
	{
		private Vector3 m_position;
		private Ray m_selfRay = new Ray();

		public int Compare(brireto.IPickable col1, brireto.IPickable col2)
		{
			var targetVector = col1.GetGameObject().transform.position - m_selfRay.origin;
			var dist1 = Vector3.Cross(m_selfRay.direction, targetVector).sqrMagnitude;
			targetVector = col2.GetGameObject().transform.position - m_selfRay.origin;
			var dist2 = Vector3.Cross(m_selfRay.direction, targetVector).sqrMagnitude;

			targetVector = m_position - col1.GetGameObject().transform.position;
			var distance1 = targetVector.sqrMagnitude;
			targetVector = m_position - col2.GetGameObject().transform.position;
			var distance2 = targetVector.sqrMagnitude;

			var finalDist1 = dist1 * 0.9f + distance1 * (1f - 0.9f);
			var finalDist2 = dist2 * 0.9f + distance2 * (1f - 0.9f);

			return finalDist1.CompareTo(finalDist2);
		}

		/// <summary>
		/// Must be called before sorting. forward is used as given, so a non-unit vector scales the
		/// off-line term by its squared length.
		/// </summary>
		public void Setup(Vector3 position, Vector3 forward)
		{
			m_position = position;
			m_selfRay.origin = m_position;
			m_selfRay.direction = forward;
		}
	}

	/// <summary>
	/// Only one aura at a time: a call while one exists is ignored. The copy is parented to the
	/// marker and driven through StartCasting, Cast and CastEnd in that order.
	/// </summary>
	public virtual void EnableAura(AuraRPGSkill aura, BodyMarker auraPoint)
	{
		if (m_aura || aura == null) return;

		var auraTransform = GetBodyMarker(auraPoint);
		var newAura = (GameObject)Instantiate(aura.gameObject, auraTransform.position, auraTransform.rotation);
		newAura.name = string.Format("[Aura] {0} by {1}", aura.name, name);
        newAura.transform.SetParent(auraTransform);
		m_aura = newAura.GetComponent<AuraRPGSkill>();
		m_aura.StartCasting(this);
		m_aura.Cast(this, null);
		m_aura.CastEnd(false);
	}

	public virtual void DisableAura()
	{
		if (m_aura) {

			m_aura.Remove();
			m_aura = null;
		}
	}

	/// <summary>
	/// An empty name returns null. A name that UnityUtils.Search does not find returns the actor's
	/// root transform, so callers cannot tell a missing child from the root.
	/// </summary>
	public Transform FindBodyMarker(string name)
	{
		Transform trn = null;

		if(name.Length > 0)
		{
			trn = UnityUtils.Search(transform, name, false);
			if(trn == null)
			{
				trn = transform;
			}
		}

		return trn;
	}

	public void _AddAttacker(Actor a)
	{
		// Only the first registration time is kept.
		if(!m_attackers.ContainsKey(a))
		{
			m_attackers.Add(a, Time.realtimeSinceStartup);
		}
	}

	public void _RemoveAttacker(Actor a)
	{
		m_attackers.Remove(a);
	}

	/// <summary>
	/// isImmune blocks every type; isImmuneToDamage adds only to the Damage check. With only
	/// isImmuneToDamage set, Stun returns false and Damage returns true.
	/// </summary>
	public bool IsImmuneAgainst(ImmunityType type)
	{
		if (type == ImmunityType.Damage)
			return UnityUtils.Unmask((int)type, immunity) || isImmune || isImmuneToDamage;
		else
			return UnityUtils.Unmask((int)type, immunity) || isImmune;
	}

	/// <summary>
	/// AddImmunity and RemoveImmunity edit the serialized mask directly, so a remove also clears
	/// bits that were set in the inspector.
	/// </summary>
	public void AddImmunity(ImmunityType type) {

		immunity |= (int)type;
	}

	public void AddImmunity(int mask) {

		immunity |= mask;
	}

	public void RemoveImmunity(ImmunityType type) {

		immunity &= ~(int)type;
	}

	public void RemoveImmunity(int mask) {

		immunity &= ~mask;
	}

	/// <summary>
	/// Aims at a ring around dest. The inner radius is the two agent radii summed, and the outer
	/// adds this agent's radius again: radii 0.5 and 0.4 give 0.9 to 1.3 units. Returns true once a
	/// teleport happened, whatever position UnityUtils chose.
	/// </summary>
	public bool TeleportNear(Actor dest)
	{
		if (dest == null || dest.agent == null || m_agent == null) return false;

		//Try to teleport somewhere around the target actor that is not occupied by other agents and where the agent can fit.
		float minDist = dest.agent.radius + m_agent.radius;
		float maxDist = minDist + m_agent.radius;
		Vector3 position = UnityUtils.GetClosestPointOnNavMesh(dest.transform.position, minDist, maxDist);
		TeleportTo(position);

		return true;
	}
	
	public virtual void TeleportTo(Vector3 destination)
	{
		// An inactive object is activated for the move and deactivated afterwards. That runs
		// OnEnable and OnDisable, which add the actor to Game and then remove it.
		bool wasObjAct = gameObject.activeSelf;
		if(!wasObjAct)
			gameObject.SetActive(true);

		if(m_agent)
		{
			// The agent is switched off around the move so it does not keep its old navmesh
			// position, then restored to whatever enabled state it had.
			bool states = m_agent.enabled;
			m_agent.enabled = false;
			transform.position = destination;
			m_agent.enabled = states;
		}
		else
		{
			transform.position = destination;
		}
		if(!wasObjAct)
			gameObject.SetActive(false);
	}

	/// <summary>
	/// Projects the down the given position towards the ground. It relies on the navmesh to achieve this.
	/// </summary>
	/// <param name="position">The position where the raycast will be casted.</param>
	public void PickOnGround(Vector3 position, float navMeshSearchRadius = 5f, float maxHeightDiff = 5f) {
		// Does nothing without a Game instance. The NavMesh.Raycast hit is kept only within
		// maxHeightDiff of the requested height: a request at y 10 with a hit at y 3 and a limit
		// of 5 falls back to the requested point. Where possible the result is snapped with
		// SamplePosition within navMeshSearchRadius. When nothing is found, the actor is
		// teleported onto its current position.
		if (Game.Instance == null) return;

		var endPosition = position + Vector3.down * 100;
		var startPosition = position + Vector3.up * 100;
		NavMeshHit hit;
		if(NavMesh.Raycast(startPosition, endPosition, out hit, NavMesh.AllAreas))
		{
			var finalPos = hit.position;
			if(Mathf.Abs(finalPos.y - position.y) > maxHeightDiff) {
				finalPos = position;
			}
			NavMeshHit navMeshHit;
			if(NavMesh.SamplePosition(finalPos, out navMeshHit, navMeshSearchRadius, NavMesh.AllAreas)) {
				TeleportTo(navMeshHit.position);
			} else {
				TeleportTo(finalPos);
			}
		}
		else
		{
			if(NavMesh.SamplePosition(position, out hit, navMeshSearchRadius, NavMesh.AllAreas)) {
				TeleportTo(hit.position);
			} else {
				TeleportTo(transform.position);
			}
		}
	}

	/// <summary>
	/// GetComponentsInChildren includes the object itself, so passing false deactivates the actor's
	/// own GameObject along with every descendant.
	/// </summary>
	public void ActivateAll(bool active = true)
	{
		Component[] childs = GetComponentsInChildren(typeof(Transform), true);
		foreach (Component ct in childs)
		{
			ct.gameObject.SetActive(active);
		}
	}

	/// <summary>
	/// Zeroes the minimum-life floor so it cannot keep the actor up, and goes straight to OnDeath
	/// without the damage delegates or immunity checks.
	/// </summary>
	public virtual void Kill(DamageConfig cfg = null)
	{
		m_life = 0;
		m_minimumLife = 0;
		OnDeath(null, cfg);
	}

	public virtual void Kill(GameObject killer, DamageConfig cfg = null)
	{
		m_life = 0;
		m_minimumLife = 0;
		OnDeath(killer, cfg);
	}

	public void ForceInteract(Actor source)
	{
		DoInteract(source);
	}

	/// <summary>
	/// Tap mode interacts at once. Hold mode only stores the source and starts the timer, which
	/// Update counts down before calling DoInteract. Calls less than
	/// ConsecutiveInteractionThreshold apart raise _interactConsecutiveCalls: three presses 0.1 s
	/// apart leave it at 2, enough for UpdateGUI to flash the error overlay.
	/// </summary>
	public virtual void OnInteract(Actor source)
	{
		if (!isHoldToInteract)
		{
			DoInteract(source);
		}
		else
		{
			_interactionSource = source;
			_interactionTimer = timeToInteract;
		}

		var time = Time.time;
		if ((time - _lastInteractionTime) < ConsecutiveInteractionThreshold)
		{
			++_interactConsecutiveCalls;
		}
		else
		{
			_interactConsecutiveCalls = 0;
		}
		_lastInteractionTime = time;
	}

	/// <summary>
	/// Setting the timer to zero cancels a pending hold interaction before it fires.
	/// </summary>
	public virtual void OnInteractEnd(Actor source)
	{
		if(onInteractEndDelegate != null)
			onInteractEndDelegate();

		_interactionTimer = 0f;
		UpdateGUI();
	}
	
	/// <summary>
	/// Death sequence: record the position, fade body FX, raise the three death delegates in order,
	/// fade the shield FX, remove the minimap quest entry, count the kill statistic for players,
	/// hide the health bar.
	/// </summary>
	public virtual void OnDeath(GameObject killer, DamageConfig cfg)
	{
		m_deathPosition = transform.position;	//Should be defined first just in case death delegates need the death position
		WipeBodyFXs(false);

		if(onDeathDelegate != null)
			onDeathDelegate();
		if(onDeathDelegateSource != null)
			onDeathDelegateSource(this);
		if(onDeathDelegateSourceKiller != null)
			onDeathDelegateSourceKiller(this, killer);

		if(hasShield && m_shieldFx != null)
		{
			m_shield = 0;
			m_shieldFx.FadeOut(FX.ComponentMask.All, 3.0f);
			m_shieldFx = null;
		}
		MiniMapConroller.Instance.DestroyQuestInMinimap(this.gameObject.transform, null);

		if ((killer != null)) {
			var playerController = killer.GetComponent<PlayerController>();
			if(playerController != null) {
				
				GameStats.SetStatistic(statisticType, GameStats.GetStatistic(statisticType) + 1);
			}
		}
		InfobarController.Instance.HideHealtBar(this);
	}

	/// <summary>
	/// Refills life and mana and restarts lifeTime, nothing more; Revive also handles FX, movement
	/// and the health bar.
	/// </summary>
	public virtual void Respawn()
	{
		// This actor has been revived, so reinitialise anything we need to
		m_life = maximumLife;
		m_mana = maximumMana;		
		ResetLifeTime();
	}

	/// <summary>
	/// With onlyWhenDead, a living actor is left alone and false is returned. Otherwise body FX are
	/// removed at once and respawned, movement stops, life and mana refill to their maximums and
	/// the health bar resets.
	/// </summary>
	public virtual bool Revive(bool onlyWhenDead = true)
	{
		if(onlyWhenDead && !isDead) return false;

		WipeBodyFXs(true);
		StopMovement(true);
		
		m_life = maximumLife;
		m_mana = maximumMana;
		SpawnBodyFXs();
		
		if(InfobarController.Instance != null)
		{
			InfobarController.Instance.ResetHealtBar(this);
		}

		ResetLifeTime();
		
		return true;
	}

	/// <summary>
	/// Will call OnDamage on Actor or child if it passes immunity tests.
	/// Actor's based class should override OnDamage to build their behaviour when recieving damage.
	/// </summary>
	/// <returns>True if the Actor doesn't have any immunities.</returns>
	/// <param name="damage">Damage.</param>
	/// <param name="damager">Damager.</param>
	public virtual bool DealDamage(float damage, GameObject damager, DamageConfig cfg)
	{
		if(isDead) return false;
		if(Script.cutscene.isCutscene) return false;

		if(onDamageAttemptSource != null)
			onDamageAttemptSource(this, damage, damager, cfg);

		if(IsImmuneAgainst(ImmunityType.Damage)) return false;
		
		return OnDamage(damage, damager, cfg);
	}

	public virtual void ShowDamageText(string damageText, bool isCritical, RPGActor.ElementType elementyType)
	{
		if(!(this is PlayerController))
			InfobarController.Instance.SetVisibleHealthBar(this, true, false);

		InfobarController.Instance.AddInfobarText(this, damageText, GuiInfoBarText.TextType.Damage, isCritical, elementyType, null);
	}

	protected virtual bool OnDamage(float damage, GameObject damager, DamageConfig cfg)
	{
		// NaN or infinite damage is rejected before any delegate, shield or life change.
		if(float.IsNaN(damage) || float.IsInfinity(damage)) return false;

		PlayerController pc = null;
		if(damager) pc = damager.GetComponent<PlayerController>();

		// Each handler receives the original damage, and its return value is added to a running
		// total: 10 damage with handlers returning -3 and 2 becomes 9. DynamicInvoke is called per
		// handler so every return value is collected, not only the last.
		if(onBeforeDamageDelegate != null) {
			float modDamage = damage;
			var invokeList = onBeforeDamageDelegate.GetInvocationList();
			foreach(var invoke in invokeList) {
				var param = new object[]{damage, damager, cfg};
				modDamage += (float)invoke.DynamicInvoke(param);
			}
			damage = modDamage;
		}
		
		// True only when this hit crosses the floor. With life 50, floor 20 and damage 35, 15 ≤
		// 20, so it fires. At life 20 it cannot fire again.
		bool reachedMinimumLife = false;
		if(m_life > m_minimumLife && m_life-damage <= m_minimumLife)
			reachedMinimumLife = true;

		// Captured so OnDeath runs only on the transition from alive to dead.
		bool wasDead = isDead;

		//Actor has shield
		if(hasShield && shield > 0)
		{
			float dmgTemp = damage;
			// Hits below 1 bypass the shield and go to life. Larger hits are absorbed completely:
			// damage becomes 0 and the shield loses at most what it holds. A 50 hit on a 30 shield
			// empties it, shows 30 and leaves life untouched.
			if(dmgTemp >= 1.0f)
			{
				if(shield < dmgTemp)
				{
					dmgTemp = shield;
				}
				
				damage = 0.0f;
				m_shield = Mathf.Clamp(shield - dmgTemp, 0, maximumShield);
				
				int dmgInt = Mathf.CeilToInt(dmgTemp);
				string dmgTxt = dmgInt.ToString();

				//Critical text on shield breaking
				bool isCriticalForText = false;
				var raj = this as RPGActor;
				if(raj != null && raj.isLastDamageWasCritical && !cfg.forceCritical)
				{
					isCriticalForText = true;
					dmgTxt += "!";
					Game.Instance.isometricCamera.Shake(10.0f, 0.5f);
				}
				InfobarController.Instance.AddInfobarText(this, dmgTxt, GuiInfoBarText.TextType.Damage, isCriticalForText, RPGActor.ElementType.Ice, null);

				// Hit FX spawn only while Game's hit FX timer is below MaxHitFXs times
				// HitFXThrottle, and never for continual damage.
				bool limitVFX = Game.Instance.GetHitFXTimer() < PlatformSettings.MaxHitFXs * PlatformSettings.HitFXThrottle;
				if(shieldHitFX && limitVFX && !cfg.isContinual)
				{
					Transform effectPivot = GetBodyMarker(BodyMarker.RagdollCenter, bodyCenter);
					FX fx = null;
					if(effectPivot) fx = FX.Spawn<FX>(shieldHitFX, effectPivot);
					
					if(fx)
					{
						fx.temporary = true;
						switch(fx.rotationFX)
						{
						case FX.RotationFX.DirectionAndAngle:
							if(fx && damager)
							{
								// Points from the pivot toward the damager on the horizontal
								// plane, then turns by cfg.angle degrees around up.
								Vector3 finalDirection = -(effectPivot.position - damager.transform.position);
								finalDirection.y = 0.0f;
								
								Quaternion rotation = Quaternion.LookRotation(finalDirection.normalized) * Quaternion.AngleAxis(cfg.angle,Vector3.up);
								
								fx.transform.rotation = rotation;
							}
							break;
						}
					}
				}

				// A broken shield fades its looping FX and plays shieldEndFX at the body centre.
				if(shield <= 0.0f)
				{
					if(m_shieldFx != null)
						m_shieldFx.FadeOut(FX.ComponentMask.All,3.0f);
					m_shieldFx = null;
					
					if(shieldEndFX)
						FX.Spawn(shieldEndFX,GetBodyMarker(BodyMarker.BodyCenter));
				}
			}
		}

		// Life is clamped between the floor and the maximum, so negative damage heals but cannot
		// exceed maximumLife: life 90 of 100 with damage -20 ends at 100.
		m_life = Mathf.Clamp(m_life - damage, m_minimumLife, maximumLife);
		if(reachedMinimumLife)
		{
			OnMinimumLifeReached();
		}

		// No number is shown for zero damage, so a fully absorbed hit displays only the shield
		// text.
		if(InfobarController.Instance && damage != 0)
		{
			int intDmg = Mathf.CeilToInt(damage);
			string strDmg = UtilsGui.GetFormattedNumber(intDmg);
			bool isCritical = false;
			
			//Critical text when killing blow
			var raj = this as RPGActor;
			if(raj != null && raj.isLastDamageWasCritical && !cfg.forceCritical)
			{
				isCritical = true;
				strDmg += "!";
				Game.Instance.isometricCamera.Shake(10.0f, 0.5f);
			}

			//Multipliers text when killing blow has multipliers
			if(raj != null && raj.recieveDamageMultiplier > 1.0f)
			{
				// Splits the display into base and multiplier parts: damage 30 with
				// damageMultiplierDamage 10 reads 20 + 10. This replaces the critical exclamation
				// suffix.
				float dmg = damage - cfg.damageMultiplierDamage;
				int intExtraDmg = Mathf.CeilToInt(dmg);
				int intMultiDmg = Mathf.CeilToInt(cfg.damageMultiplierDamage);
				strDmg = intExtraDmg.ToString() + " + " + intMultiDmg.ToString();
			}

			ShowDamageText(strDmg, isCritical, cfg.elementType);
		}

		// Listeners see the damage after the before-damage handlers and shield absorption. cfg is
		// read above and written just below without null checks, so callers must pass a
		// DamageConfig.
		if(onDamageDelegate != null)
			onDamageDelegate(damage, damager, cfg);
		if(onDamageDelegateSource != null)
			onDamageDelegateSource(this, damage, damager, cfg);

		// Lets record what damage was dealt after all the reductions
		cfg.finalDamageDoneOut = damage;

		// On the death transition, life is pinned to exactly 0 and OnDeath runs with the damager
		// as killer.
		if(isDead && !wasDead)
		{
			m_life = 0;
			OnDeath(damager, cfg);
		}

		if(pc != null)
		{
			// Only hits whose damager has a PlayerController count toward TotalDamageGranted,
			// rounded up after adding.
			GameStats.SetStatistic(GameStats.StatisticType.TotalDamageGranted, Mathf.CeilToInt(GameStats.GetStatistic(GameStats.StatisticType.TotalDamageGranted) + damage));
		}

		return true;
	}

	/// <summary>
	/// Adds life to the actor and uses infobar text to display it.
	/// </summary>
	/// <param name="heal">Heal.</param>
	public virtual void OnHeal(float heal)
	{
		_OnHeal(heal, true);
	}

	/// <summary>
	/// Dead actors cannot be healed. Life is capped at maximumLife, but the popup shows the
	/// requested amount: healing 30 at 90 of 100 sets life to 100 and shows 30. An inactive
	/// PawnController still gains the life and only skips the popup.
	/// </summary>
	public void _OnHeal(float heal, bool showPopup = true)
	{
		if(isDead)
		{
			return;
		}

		float prevLife = m_life;
		m_life += heal;
		m_life = Mathf.Min(maximumLife, m_life);

		if(showPopup && InfobarController.Instance != null && gameObject.activeSelf)
		{
			PawnController pc = this as PawnController;
			if(pc != null && !pc.isEnabled) return;
			
			string txt = UtilsGui.GetFormattedNumber(Mathf.CeilToInt(heal));
			InfobarController.Instance.AddInfobarText(this, txt, GuiInfoBarText.TextType.Heal, false, RPGActor.ElementType.Blunt, null);
		}
	}

	public virtual void FullHeal()
	{
		// FullHeal shows the popup through OnHeal; _FullHealRaw applies the same amount without
		// it.
		float heal = maximumLife - m_life;
		OnHeal(heal);
	}

	public void _FullHealRaw()
	{
		float heal = maximumLife - m_life;
		_OnHeal(heal, false);
	}

	/// <summary>
	/// The shield FX spawns only when refilling from exactly 0 with a positive value and no FX
	/// running, and only if the shield world does not exclude the current one. The new value is
	/// clamped to 0..maximumShield.
	/// </summary>
	public void RestoreShield(float value)
	{
		if(hasShield && shield == 0 && value > 0f && shieldFX.fx != null && m_shieldFx == null)
		{
			if(Game.isDreamworld && shieldWorldType != WorldType.REALWORLD || !Game.isDreamworld && shieldWorldType != WorldType.DREAMWORLD)
				m_shieldFx = FX.Spawn<FX>(shieldFX.fx,GetBodyMarker(shieldFX.marker));
		}

		m_shield = Mathf.Clamp(shield + value, 0, maximumShield);

		//Important: IE in MiniCubes if value = 0 or negative if will break!
		if( hasShield && shield > 0 && !Game.isDreamworld && invincibleInRealworld)
		{
			 AddImmunity(ImmunityType.Damage);
			if(GuiMain.Instance != null)
				GuiMain.Instance.bossBar.ChangeRpgEffect();
		}
	}

	/// <summary>
	/// The stored flag also decides whether UpdateFading shows the outlines at the end of a
	/// fade-in.
	/// </summary>
	public void SetOutline(bool enabled)
	{
		m_outlineDisplayed = enabled;

		if( m_outlines != null )
		{
			for (int i = 0; i < m_outlines.Length; i++)
			{
				m_outlines[i].SetVisible(enabled);
			}
		}
	}

	public void SetXRayEnabled(bool enabled)
	{
		// The mapping is inverted: enabling writes 0 and disabling writes 1.
		m_materialPropertyBlock.SetFloat(Uniforms._XRayFactor, enabled ? 0f : 1f);
		ApplyMaterialPropertyBlock();
	}
	
	/// <summary>
	/// SetPropertyBlock replaces a renderer's whole block, so every property this actor sets must
	/// live in this one block. Destroyed renderers and those tagged ignore_material_block are
	/// skipped.
	/// </summary>
	public void ApplyMaterialPropertyBlock()
    {
        if (m_renderers != null)
        {
            for (int i = 0; i < m_renderers.Length; i++)
            {
                Renderer renderer = m_renderers[i];
                if (renderer == null)
                    continue;
                if (renderer.gameObject.tag == "ignore_material_block")
                    continue;
                renderer.SetPropertyBlock(m_materialPropertyBlock);
            }
        }
    }

	public virtual RPGEffectStatus AddRPGEffect(RPGEffect effect, GameObject source)
	{
		return AddRPGEffect(effect, source, default(Vector3), null);
	}

	public virtual RPGEffectStatus AddRPGEffect(RPGEffect effect, GameObject source, Vector3 point, Projectile proj = null)
	{
		// Base actors accept no effects and return null; the removal overloads below do nothing.
		return null;
	}

	public virtual void RemoveRPGEffect(RPGEffect effect, GameObject source)
	{
	}

	public virtual void RemoveRPGEffect(GameObject source)
	{
	}

	public virtual void RemoveRPGEffect(RPGEffect effect, GameObject source, int removeSameStatusesCount)
	{

	}
	
	public virtual void Rename(string name)
	{
		// Game.Renamed receives the previous uniqueName along with the actor, which by then
		// already carries the new one.
		string uName = uniqueName;
		uniqueName = name;
		this.name = name;
		Game.Instance.Renamed(uName, this);
	}

	public void SetOverlay(Texture2D tex, float intensity = 0f, bool forceApplyValues = false)
	{
		// Skips the write when the texture matches and the intensity is within 0.01, unless
		// forced. A null texture leaves the previous texture in the block and changes only the
		// factor.
		if (!forceApplyValues && m_overlayTexture == tex && UnityUtils.FastApproximately(m_overlayIntensity, intensity, 0.01f))
		{
			return;
		}

		m_overlayIntensity = intensity;
		m_overlayTexture = tex;
        if (tex != null)
        {
			m_materialPropertyBlock.SetTexture(Uniforms._OverlayMap, tex);
        }
		m_materialPropertyBlock.SetFloat(Uniforms._OverlayFactor, intensity);
		ApplyMaterialPropertyBlock();
	}

	/// <summary>
	/// Writes to sharedMaterials and bypasses the property block, so the change reaches every
	/// renderer that uses those material assets, not just this actor.
	/// </summary>
	public void SetDecalFactor(float factor)
	{
		if (m_renderers != null)
		{
			for (int i = 0; i < m_renderers.Length; i++)
			{
				Renderer renderer = m_renderers[i];
				if (renderer == null)
					continue;

				for (int j = 0; j < renderer.sharedMaterials.Length; j++)
				{
					Material material = renderer.sharedMaterials[j];
					if (material && material.HasProperty(Uniforms._DecalFactor))
						material.SetFloat(Uniforms._DecalFactor, factor);
				}
			}
		}
	}
	
	public virtual void StopMovement(bool resetTargets = false)
	{
		// Acts only on an active, enabled agent, and clears the path only while the agent is on
		// the navmesh.
		if (m_agent && m_agent.isActiveAndEnabled) {
			m_agent.velocity = Vector3.zero;
			
			if (m_agent.isOnNavMesh) {
				m_agent.ResetPath();
				m_agent.Stop();
			}
		}
	}

	public void SetMaterialFloat(string propName, float value, bool checkHasProperty = true, string[] materialNames = null)
	{
		int propertyNameID = Shader.PropertyToID(propName);
		SetMaterialFloat(propertyNameID, value, checkHasProperty, materialNames);
	}
	
	/// <summary>
	/// Logs an error instead of writing when Awake has not yet created the property block.
	/// </summary>
	public void SetMaterialFloat(int propertyNameID, float value, bool checkHasProperty = true, string[] materialNames = null)
	{
		if (m_materialPropertyBlock != null) {
			m_materialPropertyBlock.SetFloat(propertyNameID, value);
			ApplyMaterialPropertyBlock();
		} else {
			Debug.LogError("Actor's: " + uniqueName + " m_materialPropertyBlock is null when trying to SetMaterialFloat()");
		}
	}

	/// <summary>
	/// Longest remaining time among the statuses stored under skill, or 0 when there are none.
	/// Lookup is by the skill key passed to SetCooldown or TriggerCooldown.
	/// </summary>
	public float CooldownFor(RPGSkill skill)
	{
		if(m_skillStatuses == null || !skill)
		{
			return 0f;
		}

		float cooldown = 0f;
		var status = m_skillStatuses.GetValues(skill, false);
		if(status != null)
		{
			foreach (var skillStatus in status)
			{
				cooldown = Mathf.Max(cooldown, skillStatus.cooldownLeft);
			}
		}

		return cooldown;
	}

	/// <summary>
	/// Returns the longest stored full cooldown times the current cooldownMultiplier. With no
	/// status map at all it uses skill.DisplayCooldown; with a map but no status for skill it
	/// returns 0.
	/// </summary>
	public float MaxCooldownFor(RPGSkill skill)
	{
		if (!skill)
		{
			return 0f;
		}

		float cooldownMultiplier = 1f;
		if(this is RPGActor)
		{
			var rpgActor = this as RPGActor;
			cooldownMultiplier = rpgActor.cooldownMultiplier;
		}

		float cooldown = 0f;
		if (m_skillStatuses != null)
		{
			var status = m_skillStatuses.GetValues(skill, false);
			if (status != null)
			{
				foreach (var skillStatus in status)
				{
					cooldown = Mathf.Max(cooldown, skillStatus.cooldown);
				}
			}
		}
		else
		{
			cooldown = skill.DisplayCooldown;
		}
		return cooldown * cooldownMultiplier;
	}

    public bool IsOnCooldown(RPGSkill skill)
    {
        return CooldownFor(skill) > 0f;
    }

	/// <summary>
	/// Adds a new status on each call rather than replacing one. Calls with 5 and 3 give two
	/// statuses, and CooldownFor reports 5 until the longer expires. For an RPGActor both times are
	/// scaled by cooldownMultiplier: 4 s at 0.5 stores 2 s.
	/// </summary>
	public void SetCooldown(RPGSkill skill, RPGSkill instance, float newCd)
	{
		RPGSkillStatus newStatus = new RPGSkillStatus();
		float cooldownMultiplier = 1f;
		if(this is RPGActor)
		{
			var rpgActor = this as RPGActor;
			cooldownMultiplier = rpgActor.cooldownMultiplier;
		}
		newStatus.skill = skill;
		newStatus.instance = instance;
		newStatus.cooldownLeft = newCd * cooldownMultiplier;
		newStatus.cooldown = newCd * cooldownMultiplier;

		if (m_skillStatuses == null)
		{
			m_skillStatuses = new MultiMap<RPGSkill, RPGSkillStatus>();
			m_skillStatusesIteration = new RPGSkillStatus[3];
			m_skillStatusesToRemove = new RPGSkillStatus[3];
		}
		m_skillStatuses.Add(skill, newStatus);
	}

	/// <summary>
	/// Works like SetCooldown with skill.DisplayCooldown as the length; skill must not be null.
	/// </summary>
	public void TriggerCooldown(RPGSkill skill, RPGSkill instance = null)
	{
		RPGSkillStatus newStatus = new RPGSkillStatus();
		float cooldownMultiplier = 1f;
		if(this is RPGActor)
		{
			var rpgActor = this as RPGActor;
			cooldownMultiplier = rpgActor.cooldownMultiplier;
		}
		newStatus.skill = skill;
		newStatus.instance = instance;
		newStatus.cooldownLeft = skill.DisplayCooldown * cooldownMultiplier;
		newStatus.cooldown = skill.DisplayCooldown * cooldownMultiplier;

		if (m_skillStatuses == null)
		{
			m_skillStatuses = new MultiMap<RPGSkill, RPGSkillStatus>();
			m_skillStatusesIteration = new RPGSkillStatus[3];
			m_skillStatusesToRemove = new RPGSkillStatus[3];
		}
		m_skillStatuses.Add(skill, newStatus);
	}

	public void TriggerCooldown(RPGSkill skill, RPGSkill instance, float cooldown)
	{
		RPGSkillStatus newStatus = new RPGSkillStatus();
		float cooldownMultiplier = 1f;
		if(this is RPGActor)
		{
			var rpgActor = this as RPGActor;
			cooldownMultiplier = rpgActor.cooldownMultiplier;
		}
		newStatus.skill = skill;
		newStatus.instance = instance;
		newStatus.cooldownLeft = cooldown * cooldownMultiplier;
		newStatus.cooldown = cooldown * cooldownMultiplier;

		if (m_skillStatuses == null)
		{
			m_skillStatuses = new MultiMap<RPGSkill, RPGSkillStatus>();
			m_skillStatusesIteration = new RPGSkillStatus[3];
			m_skillStatusesToRemove = new RPGSkillStatus[3];
		}
		m_skillStatuses.Add(skill, newStatus);
	}

	public MaterialPropertyBlock GetMaterialPropertyBlock()
	{
		return m_materialPropertyBlock;
	}

	public Renderer[] GetRenderers()
	{
		return m_renderers;
	}

	/// <summary>
	/// Zeroes and removes every status whose skill or instance is the given skill. Removal waits
	/// until the iteration copy is cleared, so the map is never changed while being enumerated.
	/// </summary>
	public void ResetCooldown(RPGSkill skill)
	{
		if(!IsOnCooldown(skill))
		{
			return;
		}

		if(m_skillStatuses == null || m_skillStatuses.GetCount() == 0)
		{
			return;
		}
		
		_PrepareSkillStatusesForIteration();

		int toRemoveCount = 0;
		for(int i = 0; i < m_skillStatusesIteration.Length; ++i)
		{
			if(m_skillStatusesIteration[i] == null)
			{
				break;
			}

			var status = m_skillStatusesIteration[i];
			if(status.skill == skill || status.instance == skill)
			{
				status.cooldownLeft = 0f;
				m_skillStatusesToRemove[toRemoveCount++] = status;
			}
		}

		_ClearSkillStatusesForIteration();

		for(int i = 0; i < toRemoveCount; ++i)
		{
			var toRemove = m_skillStatusesToRemove[i];
			m_skillStatuses.Remove(toRemove.skill, toRemove);
		}

		_ClearSkillStatusesToRemove();
	}

	/// <summary>
	/// Drops every status the same way, whatever its skill.
	/// </summary>
	public void ResetCooldowns()
	{
		if (m_skillStatuses == null || m_skillStatuses.GetCount() == 0)
		{
			return;
		}

		_PrepareSkillStatusesForIteration();

		int toRemoveCount = 0;
		for (int i = 0; i < m_skillStatusesIteration.Length; ++i)
		{
			if (m_skillStatusesIteration[i] == null)
			{
				break;
			}

			var status = m_skillStatusesIteration[i];
			status.cooldownLeft = 0f;
			m_skillStatusesToRemove[toRemoveCount++] = status;
		}

		_ClearSkillStatusesForIteration();

		for (int i = 0; i < toRemoveCount; ++i)
		{
			var toRemove = m_skillStatusesToRemove[i];
			m_skillStatuses.Remove(toRemove.skill, toRemove);
		}

		_ClearSkillStatusesToRemove();
	}

	/// <summary>
	/// Plays a fade animation in N duration and opacity from 0 to 1
	/// </summary>
	/// <param name="duration">Fade animation time.</param>
	public void FadeIn(float duration = 1f, string[] materialNames = null)
	{
		// A second FadeIn during one is ignored. Renderers are re-enabled first because a finished
		// fade-out disabled them. A duration under 0.001 shows the actor at once and leaves no
		// fade running.
		if (m_fadeType == FadeType.FadeIn)
		{
			return;
		}

		if( m_renderers != null )
		{
			for( int i = 0; i < m_renderers.Length; i++)
			{
				Renderer renderer = m_renderers[i];
				if(renderer != null && renderer.sharedMaterial != null)
					renderer.enabled = true;
			}
		}

		FadeBodyFXs(true, duration);
		
		if (duration < 0.001f)
		{
			//Stop fading
			SetMaterialFloat(Uniforms._CutFactor, 0f, true, materialNames);
			SetMaterialFloat(Uniforms._Opacity, 1.0f, true, materialNames);

			m_fadeType = FadeType.None;
			m_fadeDuration = 0.0f;
			m_fadeTimer = 0.0f;
			return;
		}

		// Outlines stay hidden during the fade. UpdateFading restores them on the last frame if
		// SetOutline last enabled them.
		SetOutline(false);
		
		m_fadeType = FadeType.FadeIn;
		m_fadeDuration = duration;
		m_fadeTimer = 0f;
		m_fadeMaterialNames = materialNames;
		
		// Starts fully cut and transparent; UpdateFading ramps both toward visible.
		SetMaterialFloat(Uniforms._CutFactor, 1f, true, materialNames);
		SetMaterialFloat(Uniforms._Opacity, 0.0f, true, materialNames);
	}

	/// <summary>
	/// Plays a fade animation in N duration and opacity from 1 to 0
	/// </summary>
	/// <param name="duration">Fade animation time.</param>
	public void FadeOut(float duration = 1f, string[] materialNames = null)
	{
		// Ignored while fading out or already faded. An instant fade-out disables the renderers
		// directly and leaves m_fadeType unchanged.
		if (m_fadeType == FadeType.FadeOut || m_fadeType == FadeType.FadedOut)
		{
			return;
		}

		SetOutline(false);
		FadeBodyFXs(false, duration);
		
		if (duration < 0.001f)
		{
			//Stop fading
			SetMaterialFloat(Uniforms._CutFactor, 1f, true, materialNames);
			SetMaterialFloat(Uniforms._Opacity, 0.0f, true, materialNames);
			if( m_renderers != null )
			{
				for( int i = 0; i < m_renderers.Length; i++)
				{
					Renderer renderer = m_renderers[i];
					if(renderer != null && renderer.sharedMaterial != null)
						renderer.enabled = false;
				}
			}
			return;
		}

		m_fadeType = FadeType.FadeOut;
		m_fadeDuration = duration;
		m_fadeTimer = 0f;
		m_fadeMaterialNames = materialNames;
	}

	/// <summary>
	/// Animation event hook. intParameter 0 fades out and any other value fades in; floatParameter
	/// is the duration and stringParameter an optional comma-separated material list. Events from a
	/// state being left mid-transition are dropped.
	/// </summary>
	public void OnFadeEvent(AnimationEvent evt)
	{
		if (!CheckAnimationEventValidity(evt))
		{
			return;
		}

		string[] materialNames = null;
		if (!string.IsNullOrEmpty(evt.stringParameter))
		{
			materialNames = evt.stringParameter.Split(',');
		}

		if (evt.intParameter == 0)
		{
			FadeOut(evt.floatParameter, materialNames);
		}
		else
		{
			FadeIn(evt.floatParameter, materialNames);
		}
	}

	/// <summary>
	/// Use this function to completely remove us from the scene
	/// Use Deactivate() instead if we might reappear and carry our state with us.
	/// Destroy() doesn't work well with pooling we can NOT use that here.
	/// </summary>
	public virtual void RemoveFromScene()
	{
		// Permanent removal through the pool. UI bars and minimap entries are cleaned up first.
		// Child FX are then told the parent died and are detached when they ask for it. Last,
		// LeanPool.Despawn returns the object.
		if(InfobarController.Instance != null)
		{
			InfobarController.Instance.HideOwnerBar(gameObject);
			MiniMapConroller.Instance.DestroyQuestInMinimap(this.gameObject.transform, null);
			InfobarController.Instance.DeleteBarDelayed(this, 5f);
			MiniMapConroller.Instance.DestroyActorInMinimap(this);
		}

		FX[] fxs = GetComponentsInChildren<FX>(true);
		foreach(FX fx in fxs)
		{
			fx.UpdateParentDeath();
			if(fx.detachOnParentActorRemove)
			{
				fx.transform.parent = null;
			}
		}

		if(InfobarController.Instance)
		{
			InfobarController.Instance.DeactiveAllTexBar(this);
		}

		LeanPool.Despawn(gameObject);
	}

	public Transform GetFaceTransform(Transform origin, out float cullingSphereRadius, bool rayCheck = true)
	{
		if (extraTargettables.Count > 0)
		{
			Ray ray = new Ray(origin.position, origin.forward);
			return GetFaceTransform(ray, out cullingSphereRadius, rayCheck);
		}
		
		cullingSphereRadius = 0;
		return transform;
	}

	/// <summary>
	/// Returns the extra targetable nearest the ray, or nearest its origin when rayCheck is false,
	/// together with that sphere's radius; null entries are skipped. Without extra targetables, the
	/// root transform and radius 0 come back.
	/// </summary>
	public Transform GetFaceTransform(Ray ray, out float cullingSphereRadius, bool rayCheck = true)
	{
		if (extraTargettables.Count > 0)
		{
			Transform shortestTransform = transform;
			float shortestDistance = float.MaxValue;
			cullingSphereRadius = 0;
			foreach (CullingSphere cs in extraTargettables)
			{
				if (cs == null) continue;
				float p = rayCheck ? Utils.Distance(ray, cs.transform.position) : Utils.Distance(ray.origin, cs.transform.position);
				if (p < shortestDistance)
				{
					shortestDistance = p;
					shortestTransform = cs.transform;
					cullingSphereRadius = cs.radius;
				}
			}
			return shortestTransform;
		}
		
		cullingSphereRadius = 0;
		return transform;
	}

	#endregion
	#region ANIMATOR HELPERS

	/// <summary>
	/// Sets animator's trigger
	/// </summary>
	/// <param name="name">Animator's trigger parameter name.</param>
	public void SetAnimatorTrigger(string name)
	{
		// Triggers work on dead actors; the float, bool and integer setters below ignore calls
		// once the actor is dead.
		if (bwu && awakeWasCalled) {
			bwu.SetTrigger(_GetCachedAnimatorHash(name));
		}
	}
	
	/// <summary>
	/// Resets animator's trigger
	/// </summary>
	/// <param name="name">Animator's trigger parameter name.</param>
	public void ResetAnimatorTrigger(string name)
	{
		if (bwu && awakeWasCalled) {
			bwu.ResetTrigger(_GetCachedAnimatorHash(name));
		}
	}
	
	/// <summary>
	/// Sets animator's float
	/// </summary>
	/// <param name="name">Animator's float parameter name.</param>
	/// <param name="value">New animator's float value.</param>
	public void SetAnimatorFloat(string name, float value)
	{
		if(isDead) return;

		if (bwu && awakeWasCalled)
			bwu.SetFloat(_GetCachedAnimatorHash(name), value);
	}

	/// <summary>
	/// Sets animator's boolean
	/// </summary>
	/// <param name="name">Animator's boolean parameter name.</param>
	/// <param name="value">New animator's boolean value.</param>
	public void SetAnimatorBool(string name, bool value)
	{
		if(isDead) return;

		if (bwu && awakeWasCalled)
			bwu.SetBool(_GetCachedAnimatorHash(name), value);
	}

	/// <summary>
	/// Sets animator's int
	/// </summary>
	/// <param name="name">Animator's int parameter name.</param>
	/// <param name="value">New animator's int value.</param>
	public void SetAnimatorInteger(string name, int value)
	{
		if(isDead) return;

		if (bwu && awakeWasCalled)
			bwu.SetInteger(_GetCachedAnimatorHash(name), value);
	}

	/// <summary>
	/// Resets the animator parameters.
	/// Used on pooling logic to reset the state machine on spawn, otherwise if the actor is despawned in the middle of an animation it's undesired behaviour will be carried over
	/// </summary>
	public void ResetAnimatorParameters()
	{
		// Restores each parameter to its controller default and clears pending triggers, so a
		// pooled actor does not resume an animation from before its despawn.
		if (bwu != null)
		{
			foreach (var animatorParameter in bwu.parameters)
			{
				switch (animatorParameter.type)
				{
					case AnimatorControllerParameterType.Bool:
						bwu.SetBool(animatorParameter.nameHash, animatorParameter.defaultBool);
						break;
					
					case AnimatorControllerParameterType.Float:
						bwu.SetFloat(animatorParameter.nameHash, animatorParameter.defaultFloat);
						break;
					
					case AnimatorControllerParameterType.Int:
						bwu.SetInteger(animatorParameter.nameHash, animatorParameter.defaultInt);
						break;

					case AnimatorControllerParameterType.Trigger:
						bwu.ResetTrigger(animatorParameter.nameHash);
						break;
				}
			}
		}
	}

	/// <summary>
	/// m_animatorHash exists only when Awake found an Animator. Every caller here checks bwu first,
	/// which keeps the dictionary non-null.
	/// </summary>
	public int _GetCachedAnimatorHash(string name)
	{
		if(!m_animatorHash.ContainsKey(name))
		{
			m_animatorHash[name] = Animator.StringToHash(name);
		}

		return m_animatorHash[name];
	}

	/// <summary>
	/// During a transition, an event is rejected when its state is the current one and a different,
	/// non-zero next state is coming, so events from the animation being left do not fire.
	/// </summary>
	public bool CheckAnimationEventValidity(AnimationEvent evt)
	{
		if (!awakeWasCalled)
		{
			return false;
		}

		if (bwu != null && bwu.IsInTransition(0))
		{
			AnimatorStateInfo currentState = bwu.GetCurrentAnimatorStateInfo(0);
			AnimatorStateInfo nextState = bwu.GetNextAnimatorStateInfo(0);
			if (evt.animatorStateInfo.shortNameHash == currentState.shortNameHash && currentState.shortNameHash != nextState.shortNameHash && nextState.shortNameHash != 0)
			{
				return false;
			}
		}

		return true;
	}

	#endregion
	#region EXTERNAL CALLS

	/// <summary>
	/// Multiplayer helper class.
	/// </summary>
	/// <param name="playerCount">Player count.</param>
	public void AdjustMultiplayerLife(int playerCount)
	{
		// Keeps the life fraction across the change: at 60 of 120 (0.5), a maximumLife that then
		// reads 240 gives life 120. The player count is stored before maximumLife is read again.
		float prevLife = lifePercent;
		m_mpPlayerAdjustment = playerCount;
		m_life = maximumLife * prevLife;
	}

	public void RegisterGUIElement()
	{
		m_guiVisibleElements++;
	}

	public void UnregisterGuiElement()
	{
		if(m_guiVisibleElements > 0)
			m_guiVisibleElements--;
	}

	public void SendAttackersHome()
	{
		// Collects the AI attackers into a separate list first, so m_attackers is not being
		// enumerated while ReturnToStart runs.
		List<AIController> aiControllers = new List<AIController>();
		foreach(KeyValuePair<Actor, float> kvp in m_attackers)
		{
			AIController ai = kvp.Key as AIController;
			if(ai == null)
				continue;
			
			aiControllers.Add(ai);
		}
		
		foreach(AIController ai in aiControllers)
		{
			ai.ReturnToStart();
		}
	}
	
	public void ReparentMarker(BodyMarker marker, Transform parent)
	{
		// Never reparents the root transform, which unknown marker names resolve to.
		Transform itemMarker = TryGetBodyMarker(marker);
		if(itemMarker != null && itemMarker != transform)
			itemMarker.SetParent(parent, false);
	}

	public void SetDefaultWeaponOffset()
	{
		// Restores the weaponOffset captured in Awake, from before InitBodyMarkers could replace
		// an empty one with the first attack transform.
		if(m_origWeaponOffset != null)
		{
			weaponOffset = m_origWeaponOffset;
			m_bodyMarkers[(int)BodyMarker.WeaponOffset] = weaponOffset;
		}
	}

	public bool ContainsEffectFX(string rpgEffectGuid)
	{
		return m_rpgEffectsFXs.ContainsKey(rpgEffectGuid);
	}

	public void AddRPGEffectFX(string rpgEffectGuid, FX spawnedFX)
	{
		// The first FX registered for a guid is kept; later ones are ignored.
		if(!m_rpgEffectsFXs.ContainsKey(rpgEffectGuid))
		{
			m_rpgEffectsFXs.Add(rpgEffectGuid, spawnedFX);
		}
	}

	public void RemoveRPGEffectFX(string rpgEffectGuid)
	{
		// Fades the FX and queues it once for RefreshRPGEffectFxs, which despawns it.
		if(m_rpgEffectsFXs.ContainsKey(rpgEffectGuid))
		{
			m_rpgEffectsFXs[rpgEffectGuid].FadeOut(FX.ComponentMask.All, 3f);
			if(!m_toRemoveRpgEffectsFXs.Contains(m_rpgEffectsFXs[rpgEffectGuid]))
			{
				m_toRemoveRpgEffectsFXs.Add(m_rpgEffectsFXs[rpgEffectGuid]);
			}
			m_rpgEffectsFXs.Remove(rpgEffectGuid);
		}
	}

	public void RefreshRPGEffectFxs()
	{
		// Fades, despawns and removes every queued FX, then empties the queue.
		for(int i = 0; i < m_toRemoveRpgEffectsFXs.Count; i++)
		{
			m_toRemoveRpgEffectsFXs[i].FadeOut(FX.ComponentMask.All, 3f);
			m_toRemoveRpgEffectsFXs[i].OnDespawn();
			m_toRemoveRpgEffectsFXs[i].RemoveFromScene(true, true);
		}
		m_toRemoveRpgEffectsFXs.Clear();
	}
	
	#endregion

	protected virtual void DoInteract(Actor source)
	{
		if(onInteractDelegate != null)
			onInteractDelegate();
	}

	/// <summary>
	/// Rates are per second: 2 life per second over a 0.5 s frame adds 1. Life and mana are then
	/// clamped to 0..maximum. Dead actors do not regenerate.
	/// </summary>
	protected virtual void UpdateRegeneration() 
	{
		if( isDead ) return;

		m_life += baseHealthRegeneration * Time.deltaTime;
		m_life = Mathf.Clamp(m_life,0,maximumLife);
		
		m_mana += baseManaRegeneration * Time.deltaTime;
		m_mana = Mathf.Clamp(m_mana,0,maximumMana);
	}

	#region SPAWN FXS

	public virtual void SpawnBodyFXs()
	{
		// Spawned FX are forced to the infinite type so they stay until wiped, and are stored
		// under their marker. attachFx must be non-null when this runs.
		if(spawnFx)
		{
			FX fx = FX.Spawn<FX>(spawnFx, GetBodyMarker(BodyMarker.Spawn));
			fx.OverrideType(FX.FXType.Infinite);
			m_bodyFX.Add(BodyMarker.Spawn, fx);
		}

		foreach(BodyAttachFx attach in attachFx)
		{
			if(attach.slot.fx == null) continue;

			FX fx = FX.Spawn<FX>(attach.slot.fx, GetBodyMarker(attach.slot.marker));
			fx.OverrideType(FX.FXType.Infinite);
			m_bodyFX.Add(attach.slot.marker, fx);
		}
	}

	/// <summary>
	/// A fade-in runs OnSpawn again on each FX before fading it back in. Null entries are skipped.
	/// </summary>
	public void FadeBodyFXs(bool fadeIn, float duration)
	{
		foreach(KeyValuePair<BodyMarker,HashSet<FX>> kvp in m_bodyFX)
		{
			foreach(FX fx in kvp.Value)
			{
				if(fx != null)
				{
					if(fadeIn)
					{
						fx.OnSpawn();
						fx.FadeIn(duration, FX.FadeOutStyle.Default, FX.ComponentMask.All);
					}
					else
					{
						fx.FadeOut(duration, FX.FadeOutStyle.Default, FX.ComponentMask.All, 3f);
					}
				}
			}
		}
	}
	
	public void WipeBodyFXs(bool immediate)
	{
		foreach(KeyValuePair<BodyMarker,HashSet<FX>> kvp in m_bodyFX)
		{
			foreach(FX fx in kvp.Value)
			{
				// Each FX is detached to the world first, so a fading FX stays where it was
				// instead of following the actor. Immediate removal skips the fade. The map is
				// cleared afterwards.
				fx.transform.SetParent(null, true);
				if(immediate)
				{
					fx.RemoveFromScene(true, true);
				}
				else
				{
					fx.FadeOut(FX.ComponentMask.All, 3f);
				}
			}
		}
		
		m_bodyFX.Clear();
	}

	protected void WipeItemFXs(bool immediate)
	{
		foreach (KeyValuePair<BodyMarker, HashSet<FX>> kvp in m_itemFX)
		{
			foreach (FX fx in kvp.Value)
			{
				fx.transform.SetParent(null, true);
				if (immediate)
				{
					fx.RemoveFromScene(true, true);
				}
				else
				{
					fx.FadeOut(FX.ComponentMask.All, 3f);
				}
			}
		}

		m_itemFX.Clear();
	}

	#endregion

	#region ON STEP EVENT

	[System.Obsolete("Do not use - just to avoid console warnings")]
	public void OnStepEvent()
	{
		
	}

	#endregion

	/// <summary>
	/// The expiry check runs before the decrement, so a status is removed one frame after it
	/// reaches zero. With 0.01 left and a 0.016 s frame it becomes -0.006 and is removed on the
	/// next frame. CooldownFor starts from 0, so that negative value reads as no cooldown.
	/// </summary>
	protected void UpdateSkillCooldowns()
	{
		if (m_skillStatuses == null || m_skillStatuses.GetCount() == 0)
		{
			return;
		}

		_PrepareSkillStatusesForIteration();

		int toRemoveCount = 0;
		for(int i = 0; i < m_skillStatusesIteration.Length; ++i)
		{
			if(m_skillStatusesIteration[i] == null)
			{
				break;
			}

			var status = m_skillStatusesIteration[i];
			if (status.cooldownLeft <= 0f)
			{
				m_skillStatusesToRemove[toRemoveCount++] = status;
			}

			status.cooldownLeft -= Time.deltaTime;
		}

		_ClearSkillStatusesForIteration();

		for(int i = 0; i < toRemoveCount; ++i)
		{
			var toRemove = m_skillStatusesToRemove[i];
			m_skillStatuses.Remove(toRemove.skill, toRemove);
		}

		_ClearSkillStatusesToRemove();
	}

	/// <summary>
	/// Fills the iteration buffer with every status in key order. When short, both buffers grow to
	/// twice the count (5 statuses in 3 slots gives 10). The remaining slots are nulled so loops
	/// stop at the first null. A null or empty map leaves the buffer as it was.
	/// </summary>
	protected void _PrepareSkillStatusesForIteration()
	{
		if (m_skillStatuses == null)
		{
			return;
		}

		int count = m_skillStatuses.GetCount();
		if (count == 0)
		{
			return;
		}

		//if we need more space than we currently have let's grow
		if (m_skillStatusesIteration.Length < count)
		{
			m_skillStatusesIteration = new RPGSkillStatus[count * 2];
			m_skillStatusesToRemove = new RPGSkillStatus[count * 2];
			_ClearSkillStatusesToRemove();
		}

		int newIndex = 0;
		foreach (var key in m_skillStatuses.Keys)
		{
			var status = m_skillStatuses.GetValues(key, false);
			if (status != null)
			{
				foreach (var skillStatus in status)
				{
					m_skillStatusesIteration[newIndex] = skillStatus;
					++newIndex;
				}
			}
		}

		//in case we didn't refill the buffer
		System.Array.Clear(m_skillStatusesIteration, newIndex, m_skillStatusesIteration.Length - newIndex);
	}

	protected void _ClearSkillStatusesForIteration()
	{
		System.Array.Clear(m_skillStatusesIteration, 0, m_skillStatusesIteration.Length);
	}

	protected void _ClearSkillStatusesToRemove()
	{
		System.Array.Clear(m_skillStatusesToRemove, 0, m_skillStatusesToRemove.Length);
	}

	protected void UpdateFading()
	{
		// alpha is taken before the timer advances, so the first frame of a fade uses 0. With
		// duration 1 and timer 0.5, a fade-in sets the cut to 0.5; a PlayerController's opacity
		// uses alpha to the fourth power, 0.0625. FadeIn and FadeOut finish instantly below 0.001,
		// so a running fade never divides by zero.
		float alpha = m_fadeTimer / m_fadeDuration;
		float alphaSafe = 1.0f;
		
		m_fadeTimer += Time.deltaTime;
		bool reachedLimit = false;
		if (m_fadeTimer >= m_fadeDuration)
		{
			alpha = 1;
			reachedLimit = true;
		}
		
		FadeType nextState = m_fadeType;
		switch (m_fadeType)
		{
			case FadeType.FadeIn:
			alphaSafe = Mathf.Clamp01(alpha);
			if (reachedLimit)
			{
				nextState = FadeType.None;
			}
			break;
			
			case FadeType.FadeOut:
			alphaSafe = Mathf.Clamp01(1f-alpha);
			if (reachedLimit)
			{
				nextState = FadeType.FadedOut;
				
				if( m_renderers != null )
				{
					for( int i = 0; i < m_renderers.Length; i++)
					{
						if(m_renderers[i] != null && m_renderers[i].sharedMaterial != null)
							m_renderers[i].enabled = false;
					}
				}
			}
			break;
		}

		float thiness = this is PlayerController ? Mathf.Pow(alphaSafe, 4) : alphaSafe;
		m_materialPropertyBlock.SetFloat(Uniforms._CutFactor, 1f-alphaSafe);
		m_materialPropertyBlock.SetFloat(Uniforms._Opacity, thiness );
		ApplyMaterialPropertyBlock();

		//Turn on FadeIn outline only when ending the fade        
		if( m_outlines != null )
		{
			for (int i = 0; i < m_outlines.Length; i++)
			{
				// Outlines come back only on the final frame of a fade-in, and only if SetOutline
				// left them on. Every other fade frame hides them.
				m_outlines[i].SetVisible( reachedLimit && m_outlineDisplayed && m_fadeType == FadeType.FadeIn);
			}
		}

		m_fadeType = nextState;
	}

	#region MINIMUM LIFE
	
	protected virtual void OnMinimumLifeReached()
	{
		
	}
	
	#endregion

	#region LIFE TIME HANDLING

	public float lifeTime { get; private set; }
	private void ResetLifeTime()
	{
		m_lifeBeginTime = Time.realtimeSinceStartup;
		lifeTime = 0f;
	}

	#endregion

	#region SERIALIZATION
	
	/// <summary>
	/// Optional keys are written only when they differ from what Deserialize assumes when they are
	/// absent: minLife above 0.001, occlusion flags when true, fade data while fading,
	/// agentDisabled when the agent is off.
	/// </summary>
	public override bool Serialize(ref SaveList data)
	{
		SerializationStorage st = new SerializationStorage();
		
		st.set<bool>	("active",		gameObject.activeSelf);
		st.set<float>	("life",		life);
		
		if(minimumLife > 0.001f)
			st.set<float>	("minLife", minimumLife);

		if (overrideIgnoreOcclusion)
			st.set<bool>("ovIgnorOcc", true);
		
		if(ignoreOcclusion)
			st.set<bool>("ignorOcc", ignoreOcclusion);
		
		// spos is saved only for PawnController actors whose start was recorded.
		if(m_startingTransformValid && this is PawnController)
			st.set<SerializableVector3>	("spos", m_startingPosition);
		
		// Position and rotation are saved when Start never ran, when the actor moved more than
		// 0.01 from its start, or when forced. ForceIgnoreSerializeTransform overrides all of
		// these.
		bool monsterHasMoved = !m_startingTransformValid || !Utils.CompareVector3(m_startingPosition, transform.position, 0.01f);
		if(monsterHasMoved || UnityUtils.Unmask((uint)SerializationFlags.ForceSerializeTransform, serializationFlags))
		{
			if(!UnityUtils.Unmask((uint)SerializationFlags.ForceIgnoreSerializeTransform, serializationFlags))
			{
				st.set<SerializableVector3>	("position",	transform.position);
				st.set<SerializableQuaternion>	("rotation",	transform.rotation);
			}
		}

		if(m_fadeType != FadeType.None)
		{
			st.set<FadeType>("fadeType", m_fadeType);
			st.set<float>	("fadeDuration", m_fadeDuration);
			st.set<float>	("fadeTimer",	m_fadeTimer);
		}

		if(m_agent != null && !m_agent.enabled)
			st.set<bool> ("agentDisabled", true);

		NavMeshObstacle navmeshObstacle = GetComponent<NavMeshObstacle>();
		if(navmeshObstacle)
			st.set<bool> ("navMeshObstacleEnabled",		navmeshObstacle.enabled);
		
		return Serialization.Serialize<SerializationStorage>(st, ref data);
	}
	
	public override bool Deserialize(ref SaveList data)
	{
		SerializationStorage st;
		if((st = Serialization.Deserialize<SerializationStorage>(ref data)) != null)
		{
			// Coroutines are stopped before state is restored.
			StopAllCoroutines();

			//Revive the monster or boss while deserializing before setting active = false. Monsters will show a 3D item (like a sword) on the ground if active = false
			float newLifeValue = st.@get<float>("life");
			if(isDead && newLifeValue > 0.001f)
			{
				Revive();
			}
			
			ignoreOcclusion = st.@get<bool>("ignorOcc", false);
			overrideIgnoreOcclusion = st.@get<bool>("ovIgnorOcc", false);
			
			// Life is applied before the active toggle and again after it, so the saved value wins
			// over whatever the OnDisable and OnEnable overrides do to life.
			m_life = newLifeValue;
			minimumLife = st.@get<float>("minLife", 0f);

			// The agent ends up enabled exactly when the save has no agentDisabled key.
			if(m_agent != null) m_agent.enabled = !st.contains("agentDisabled");

			//Only load up the previous position in savegames: m_startingTransformValid = false.
			if( (int)VikingSerialization.serializeMode == (int)VikingSerialization.Mode.Savegame )
			{
				// When Start has not run, the start point comes from spos or the current position
				// and is marked valid, so later saves compare against it.
				if(!m_startingTransformValid)
				{
					if( st.contains("spos") )
						m_startingPosition = st.@get<SerializableVector3>("spos");
					else
						m_startingPosition = transform.position;
					
					m_startingRotation = transform.rotation;
					m_startingTransformValid = true;
				}
				else
					m_startingPosition = st.@get<SerializableVector3>("spos", m_startingPosition);
				
				//To fix bug with navmesh position on deserialization
				transform.position = st.@get<SerializableVector3>("position", m_startingPosition);
				transform.rotation = st.@get<SerializableQuaternion>("rotation", m_startingRotation);
				
				// Placing the actor again through TeleportTo makes an enabled agent adopt the
				// restored position.
				if( m_agent && m_agent.isActiveAndEnabled ) TeleportTo(transform.position);
			}

			bool		isActive = st.@get<bool>("active");

			if(Game.Instance && !Game.Instance.IsSwitchableRegistered(this))
				RegisterSwitchable();

			Vector3 goPosition = transform.position;
			Quaternion goRotation = transform.rotation;
			// Toggling to the opposite state and back forces one OnDisable/OnEnable pair, or the
			// reverse, even when the state already matches; this re-registers the actor with Game.
			// The transform is reapplied afterwards in case those handlers moved it.
			gameObject.SetActive(!isActive);
			gameObject.SetActive(isActive);
			transform.position = goPosition;
			transform.rotation = goRotation;

			m_life = newLifeValue;

			if(isDead)
			{
				WipeBodyFXs(true);
			}
			
			
			if(st.contains("fadeType"))
			{
				FadeType fadeType = st.@get<FadeType>("fadeType");
				// Clearing the state first keeps FadeIn and FadeOut from returning early on a
				// matching current state. The saved timer is restored after them because they
				// reset it to 0. A saved FadedOut becomes an instant fade-out.
				m_fadeType = FadeType.None;
				float fadeDuration = st.@get<float>("fadeDuration");
				float fadeTimer	= st.@get<float>("fadeTimer");
				switch(fadeType)
				{
				case FadeType.FadeIn:
					FadeIn(fadeDuration);
					m_fadeTimer = fadeTimer;
					break;
				case FadeType.FadeOut:
					FadeOut(fadeDuration);
					m_fadeTimer = fadeTimer;
					break;
				case FadeType.FadedOut:
					FadeOut(0.0f);
					break;
				}
			}
			else if(m_fadeType != FadeType.None)
			{
				// When the save has no fade but one is running now, the actor finishes visible at
				// once.
				FadeIn(0.0f);
			}
			
			if(st.contains("navMeshObstacleEnabled"))
			{
				NavMeshObstacle navmeshObstacle = GetComponent<NavMeshObstacle>();
				if(navmeshObstacle)
					navmeshObstacle.enabled = st.@get<bool>("navMeshObstacleEnabled");
			}

			if(InfobarController.Instance != null)
			{
				InfobarController.Instance.ResetHealtBar(this);
			}

			++m_deserializeCounter;

			return true;
		}
		
		return false;
	}

	#endregion

	#region INTERACTION

	protected Actor _interactionSource;
	protected float _interactionTimer;
	public Actor.FadeType visibilityFadeState
	{
		get { return m_fadeType; }
	}

	public float interactionTimer { get { return _interactionTimer; } }

	private float _lastInteractionTime;
	private int _interactConsecutiveCalls;
	
	public GuiProgressBar interactProgressBar
	{
		get;
		set;
	}

	/// <summary>
	/// Hold mode needs a timeToInteract of at least 0.01 and a last active device other than
	/// keyboard and mouse. Otherwise OnInteract acts immediately.
	/// </summary>
	public bool isHoldToInteract
	{
		get { return timeToInteract >= 0.01f && VInput.lastActiveDevice != VInput.InputDevice.KeyboardMouse; }
	}

	private void InitBodyMarkers()
	{
		// Inspector transforms go in directly. Name fields are resolved only when non-empty, so
		// their markers otherwise stay null.
		m_bodyMarkers[(int)BodyMarker.OverHead] = overHead;
		m_bodyMarkers[(int)BodyMarker.BodyCenter] = bodyCenter;
		m_bodyMarkers[(int)BodyMarker.WeaponOffset] = weaponOffset;
		m_bodyMarkers[(int)BodyMarker.WeaponTip] = weaponTip;
		m_bodyMarkers[(int)BodyMarker.HitPoint] = hitPoint;
        m_bodyMarkers[(int)BodyMarker.DialogueOffset] = dialogueOffset;

		if(spawnTransform.Length > 0)
		{
			m_bodyMarkers[(int)BodyMarker.Spawn] = FindBodyMarker(spawnTransform);
		}

		if(itemA1Transform.Length > 0)
		{
			m_bodyMarkers[(int)BodyMarker.ItemA1] = FindBodyMarker(itemA1Transform);
		}

		if(itemA2Transform.Length > 0)
		{
			m_bodyMarkers[(int)BodyMarker.ItemA2] = FindBodyMarker(itemA2Transform);
		}

		// new left hand slots (offhand and offarm)						
		if (itemA1OffTransform.Length > 0)
		{
			m_bodyMarkers[(int)BodyMarker.ItemA1Off] = FindBodyMarker(itemA1OffTransform);
		}

		if (itemA2OffTransform.Length > 0)
		{
			m_bodyMarkers[(int)BodyMarker.ItemA2Off] = FindBodyMarker(itemA2OffTransform);
		}

		// extra slot transforms
		if( ragdollCenterTransform.Length > 0 )
		{
			m_bodyMarkers[(int)BodyMarker.RagdollCenter] = FindBodyMarker(ragdollCenterTransform);
		}

		if( mainBodyTransform.Length > 0 )
		{
			m_bodyMarkers[(int)BodyMarker.MainBody] = FindBodyMarker(mainBodyTransform);
		}

		if(itemA3Transform.Length > 0)
		{
			m_bodyMarkers[(int)BodyMarker.ItemA3] = FindBodyMarker(itemA3Transform);
		}

		if(itemA3OffTransform.Length > 0)
		{
			m_bodyMarkers[(int)BodyMarker.ItemA3Off] = FindBodyMarker(itemA3OffTransform);
		}

		if(itemA4Transform.Length > 0)
		{
			m_bodyMarkers[(int)BodyMarker.ItemA4] = FindBodyMarker(itemA4Transform);
		}

		if( itemA4OffTransform.Length > 0 )
		{
			m_bodyMarkers[(int)BodyMarker.ItemA4Off] = FindBodyMarker(itemA4OffTransform);
		}
		
		if( itemA5Transform.Length > 0 )
		{
			m_bodyMarkers[(int)BodyMarker.ItemA5] = FindBodyMarker(itemA5Transform);
		}

		if(arrowTransform.Length > 0)
		{
			m_bodyMarkers[(int)BodyMarker.Arrow] = FindBodyMarker(arrowTransform);
		}

        if(bodyBaseTransform.Length > 0)
        {
            m_bodyMarkers[(int)BodyMarker.BodyBase] = FindBodyMarker(bodyBaseTransform);
        }
        
        //If there's a bodybase setup in inspector this vector gets overwritten
        if(m_bodyMarkers[(int)BodyMarker.BodyBase] == null && this is PlayerController)
       {
            var pbb = new GameObject("bodyBase");
            pbb.transform.parent = this.transform;
            pbb.transform.localPosition = Vector3.zero;
            m_bodyMarkers[(int)BodyMarker.BodyBase] = pbb.transform;
        }
        
		m_bodyMarkers[(int)BodyMarker.Pivot] = transform;	

		// The weapon tip is reparented after the item markers it may attach to have been resolved.
		if (reparentWeaponTip)
		{
			ReparentWeaponTip();
		}

		if (attackTransforms != null)
		{
			m_attackTransforms = new Transform[attackTransforms.Length];
			for (int i = 0; i < attackTransforms.Length; ++i)
			{
				m_attackTransforms[i] = FindBodyMarker(attackTransforms[i]);
			}

			if (weaponOffset == null && m_attackTransforms.Length > 0)
			{
				weaponOffset = m_attackTransforms[0];
				m_bodyMarkers[(int)BodyMarker.WeaponOffset] = weaponOffset;
			}
		}
	}

	/// <summary>
	/// Repeats the attack-transform step of InitBodyMarkers, for use after the attackTransforms
	/// names change.
	/// </summary>
	protected void RefreshAttackTransforms()
	{
		if (attackTransforms != null)
		{
			m_attackTransforms = new Transform[attackTransforms.Length];
			for (int i = 0; i < attackTransforms.Length; ++i)
			{
				m_attackTransforms[i] = FindBodyMarker(attackTransforms[i]);
			}

			if (weaponOffset == null && m_attackTransforms.Length > 0)
			{
				weaponOffset = m_attackTransforms[0];
				m_bodyMarkers[(int)BodyMarker.WeaponOffset] = weaponOffset;
			}
		}
	}

	private void ReparentWeaponTip()
	{
		if(weaponTip != null)
		{
			BodyMarker marker = reparentWeaponTipPoint;
			// When ItemA1 is requested but unnamed, the later checks win: with ItemA2 and ItemA4
			// named, the tip goes to ItemA4. With none named, GetBodyMarker falls back to the
			// root. SetParent with false keeps the tip's local pose.
			if(marker == BodyMarker.ItemA1 && itemA1Transform.Length == 0)
			{
				if(itemA2Transform.Length > 0) marker = BodyMarker.ItemA2;
				if(itemA3Transform.Length > 0) marker = BodyMarker.ItemA3;
				if(itemA4Transform.Length > 0) marker = BodyMarker.ItemA4;
			}
			weaponTip.SetParent(GetBodyMarker(marker), false);
		}
	}

	private void UpdateInteraction()
	{
		// When the countdown ends, the bar refreshes before DoInteract runs with the stored
		// source.
		_interactionTimer -= Time.deltaTime;
		if (_interactionTimer <= 0)
		{
			_interactionTimer = 0;
			UpdateGUI();
			DoInteract(_interactionSource);
		}
	}

	protected virtual void UpdateGUI()
	{
		if(interactProgressBar != null && isHoldToInteract)
		{
			if (_interactConsecutiveCalls > 1)
			{
				var time = Time.time;
				var delta = time - _lastInteractionTime;
				if (delta < ConsecutiveInteractionThreshold)
				{
					interactProgressBar.EnableErrorOverlay(0.15f);
				}
			}

			// The bar shows while a hold is counting down or the error overlay is up. Progress is
			// 1 minus remaining over total, so 0.5 s left of 2 s shows 0.75.
			interactProgressBar.gameObject.SetActive(_interactionTimer > 0f || interactProgressBar.isErrorOverlayDisplayed );
			if (_interactionTimer > 0.001f)
				interactProgressBar.SetProgress(1f - _interactionTimer / timeToInteract);
		}
	}

	/// <summary>
	/// Overwrites the chance of every specific drop, random or fixed.
	/// </summary>
	public void SetDropLootChance(int value)
	{
		for (int i = 0; i < specificItems.Length; ++i)
		{
			specificItems[i].dropChance = value;
		}
	}

	public void DropLoot()
	{
		DropLoot(transform.position, m_level, AIController.AIType.Following);
	}

	public void DropLoot(Vector3 position, int level, AIController.AIType aitype)
	{
		// A gold chance below 100, or an item or rune chance other than 100, is scaled by Game's
		// multiplier and halved: 60 with multiplier 1 becomes 30. Random.Range(0, 100) gives an
		// int from 0 to 99, so 30 means 30 percent and an unscaled 100 always drops.
		float _mult = 0.5f;
		
		Vector3 direction = dropLootForward ? GetBodyMarker(BodyMarker.BodyCenter).forward : new Vector3();

		// Gold amounts grow with level^1.5. Level 4 gives 8, so the float roll runs from 12 up to
		// 40; it is truncated, raised to at least 1, then scaled by the player's gold multiplier
		// and floored.
		float previsousRangeStart = Mathf.Pow(level, 1.5f);		
		float dropChance = dropGoldChance;
		if (dropChance < 100f)
		{
			dropChance *= Game.Instance.dropGoldMultiplier;
			dropChance *= _mult;
		}
		for (int i = 0; i < dropGoldNum; ++i)
		{
			if (Random.Range(0, 100) < dropChance)
			{
				float rangeStart = previsousRangeStart * 1.5f;
				float rangeEnd = previsousRangeStart * 5;
				int amount = Mathf.Max(1, (int)Random.Range(rangeStart, rangeEnd));

				amount = Mathf.FloorToInt(amount * Game.player.goldMultiplier);
				Script.spawn.spawnItem("silver", (uint)amount, position, true, string.Empty, IItem.DropRarity.COMMON, direction, -1);
			}
		}

		// Drop soul loots
		if( this is AIController && dropSouls )
		{
			AIController ai = this as AIController;
			uint soulNum = ai.GetDropSoulNum();
			uint soulValue = ai.GetKillExperience() / soulNum;
			Script.fx.shootBlood(this, (int)soulNum, soulValue, aitype == AIController.AIType.Bird ? true:false);			
		}

		var dropSeededRandom = new RandomGenerator(m_itemDropSeed);
		for (int i = 0; i < specificItems.Length; ++i)
		{
			if(specificItems[i].item == null && !specificItems[i].randomItem)
				continue;

			dropChance = specificItems[i].dropChance;
			if (dropChance != 100f)
			{
				dropChance *= Game.Instance.dropLootMultiplier;
				dropChance *= _mult;
			}
			// Random entries drop from the pooled category with their configured rarity, passing
			// the rotation counter by ref and then advancing it. Fixed entries spawn their item by
			// name.
			if (Random.Range(0, 100) < dropChance)
			{
				if (specificItems[i].randomItem)
				{
					var itemCategory = specificItems[i]._category;

					//kill then split drop categories as a splitting byproduct the same category will have very close parent ids
					//they need to generate different items and to do this we seed them differently
					int rotation = m_itemDropRotation[itemCategory];
					DropLootManager.Instance.DropIndexItem(itemCategory, specificItems[i].rarity, position, direction, ref rotation, m_itemAttributeSeed);
					m_itemDropRotation[itemCategory] = rotation + 1;
				}
				else
				{
					Script.spawn.spawnItemSynced(specificItems[i].item.name, 1, position, true, string.Empty, specificItems[i].rarity, direction);
				}
			}
		}

		//If demoGC then don't drop random loot
		if(Game.demo_mode != Game.GAME_MODE.DEMO_GAMESCON){
			bool hasDroppedItem = false;

			for (int i = 0; i < dropLootNum; ++i)
			{
				// Requires PoolItems to have filled at least dropLootNum records.
				var itemDroppedData = m_itemDropGeneratedData[i];
				dropChance = dropLootChance;
				if (dropChance != 100f)
				{
					dropChance *= Game.Instance.dropLootMultiplier;
					dropChance *= _mult;
				}
				if (Random.Range(0, 100) < dropChance)
				{
					var finalRarity = minimalRarity != IItem.DropRarity.NONE ? minimalRarity > itemDroppedData._rarity ? minimalRarity : itemDroppedData._rarity : itemDroppedData._rarity;
					var rotation = m_itemDropRotation[itemDroppedData._category];
					DropLootManager.Instance.DropIndexItem(itemDroppedData._category, finalRarity, position, direction, ref rotation, m_itemAttributeSeed);
					m_itemDropRotation[itemDroppedData._category] = rotation + 1;
					hasDroppedItem = true;
				}
			}

			// Silver replaces random loot only when no roll succeeded, using the same level-based
			// amount as gold.
			if (!hasDroppedItem && dropSilverOnFail)
			{
				float rangeStart = previsousRangeStart * 1.5f;
				float rangeEnd = previsousRangeStart * 5;
				int amount = Mathf.Max(1, (int)Random.Range(rangeStart, rangeEnd));
				
				amount = Mathf.FloorToInt(amount * Game.player.goldMultiplier);
				Script.spawn.spawnItem("silver", (uint)amount, position, true, string.Empty, IItem.DropRarity.COMMON, direction, -1);
			}
		}

		// Spawn Rune drops
		// Reduce rune drops by some factor to account for more enemies.
		dropChance = dropRuneChance;
		if (dropChance != 100f)
		{
			dropChance *= Game.Instance.dropRuneMultiplier;
			dropChance *= _mult;
		}
		for (int i = 0; i < dropRuneNum; ++i)
		{

			if (Random.Range(0, 100) < dropChance)
			{
				DropLootManager.SpawnRandomRune(level, position);
			}
		}

		// Candy
		if(Game.CurrentHolidayType() == HolidaySwitcher.HolidayType.Halloween)
		{
			// One 20 percent roll for a single candy.
			DropCandy(20f, 1, position, direction);
		}
	}

	/// <summary>
	/// DropCandy picks with Random.Range(0, 6), an int from 0 to 5, which matches these six
	/// entries; the bound does not follow the array length.
	/// </summary>
	public static readonly string[] CandiesItems = new string[] {"candy_a", "candy_b", "candy_c", "candy_d", "candy_e", "candy_f"};

	private void DropCandy(float maxDropChance, int count, Vector3 position, Vector3 direction)
	{
		if(maxDropChance > 100f)
			maxDropChance = 100f;

		if(Random.Range(0, 100) < maxDropChance)
		{
			string candyItemGuid = CandiesItems[UnityEngine.Random.Range(0,6)];
			Script.spawn.spawnItem(candyItemGuid, (uint)count, position, true, string.Empty, IItem.DropRarity.NONE, direction, -1);
		}
	}

	#endregion

	#region VISUAL LEVEL
	/// <summary>
	/// True when there is no VisualLevel component; otherwise reports whether it is active and
	/// enabled.
	/// </summary>
	public bool hasVisualLevel
	{
		get
		{
			if(m_visualLevel)
			{
				if(m_visualLevel.isActiveAndEnabled)
					return true;
				else
					return false;
			}
			else
				return true;
		}
	}
	
	#endregion

	#region LEVEL

	public virtual int level
	{
		get { return m_level; }
		set { m_level = value; }
	}
	#endregion
	#region SWITCHABLE

	public virtual void RemoveSwitchable()
	{
		if(Game.Instance != null)
		{
			Game.Instance._RemoveSwitchableObject(this);
		}
	}
	
	public virtual void RegisterSwitchable()
	{
		if(Game.Instance != null)
		{
			Game.Instance._AddSwitchableObject(this);
		}
	}
	
	public virtual void SwitchToRealworld()
	{
		// In the real world the Damage bit follows the shield: it is set while shield is left with
		// invincibleInRealworld, and cleared otherwise. The boss bar refreshes either way.
		if(hasShield) {
			if(shield > 0 && invincibleInRealworld) {
				AddImmunity(ImmunityType.Damage);
				if(GuiMain.Instance != null) {
					GuiMain.Instance.bossBar.ChangeRpgEffect();
				}
			} else {
				RemoveImmunity(ImmunityType.Damage);
				if(GuiMain.Instance != null) {
					GuiMain.Instance.bossBar.ChangeRpgEffect();
				}
			}
		}
	}

	public virtual void SwitchToDreamworld()
	{
		// Leaving the real world drops the invincibility bit for invincible shielded actors.
		if(hasShield && invincibleInRealworld) {
			RemoveImmunity(ImmunityType.Damage);
			if(GuiMain.Instance != null) {
				GuiMain.Instance.bossBar.ChangeRpgEffect();
			}
		}
	}

	public WorldType switcher
	{
		get{ return switcherType; }
	}
	#endregion
	#region MISC

	/// <summary>
	/// Priority: an explicit hitPoint first; then BodyCenter, or the cached transform, when there
	/// are no extra targetables; otherwise the targetable closest to from's forward ray.
	/// </summary>
	public Vector3 GetHitPoint(Transform from)
	{
		if (hitPoint != null) 
		{
			return hitPoint.position;
		}
		
		if (extraTargettables.Count == 0)
		{
			return GetBodyMarker(BodyMarker.BodyCenter, m_cachedTransform).position;
		}

		return GetHitPoint(from.position, from.forward);
	}

	public Vector3 GetHitPoint(Vector3 rOrigin, Vector3 rDir, float positionWeight = 0f)
	{
		var closestTransform = GetHitTransform(rOrigin, rDir, positionWeight);
		return closestTransform.position;
	}

	public Transform GetHitTransform(Vector3 rOrigin, Vector3 rDir, float positionWeight = 0f)
	{
		if (hitPoint != null)
		{
			return hitPoint;
		}

		var closestTargetable = GetClosestTargetable(rOrigin, rDir, positionWeight);
		if (closestTargetable)
		{
			return closestTargetable.cachedCullTransform;
		}

		return GetBodyMarker(BodyMarker.BodyCenter, m_cachedTransform);
	}

	/// <summary>
	/// Spheres behind the ray are skipped. The score lerps from squared distance to the ray's line
	/// (positionWeight 0) to squared distance from the origin (positionWeight 1), and the lowest
	/// wins. Returns null when none lie ahead. Uninitialized spheres are initialized on first use.
	/// </summary>
	private CullingSphere GetClosestTargetable(List<CullingSphere> targetables, Vector3 rOrigin, Vector3 rDir, float positionWeight = 0f)
	{
		var targetablesCount = targetables.Count;
		if (targetablesCount == 0)
			return null;
		
		Vector3 targetVector;
		float normDot;
		float cross;
		float dist;
		
		// initialization
		float minimalDist = float.MaxValue;
		CullingSphere hitTransform = null;
		for (int i = 0; i < targetablesCount; ++i)
		{
			CullingSphere cs = targetables[i];
			if (cs == null)
			{
				continue;
			}

			if (cs.cachedCullTransform == null)
			{
				cs.Initialize();
			}
			
			if (cs)
			{
				targetVector = cs.cachedCullTransform.position - rOrigin;
				normDot = Vector3.Dot(rDir, targetVector);
				if (normDot > 0)
				{
					cross = Vector3.Cross(rDir, targetVector).sqrMagnitude;
					dist = Utils.DistanceSq(rOrigin, cs.cachedCullTransform.position);
					float minMethod = Mathf.Lerp(cross, dist, positionWeight);
					if (minMethod < minimalDist)
					{
						minimalDist = minMethod;
						hitTransform = cs;
					}
				}
			}
		}

		return hitTransform;
	}

	private CullingSphere GetClosestTargetable(Vector3 rOrigin, Vector3 rDir, float positionWeight = 0f)
	{
		return GetClosestTargetable(extraTargettables, rOrigin, rDir, positionWeight);
	}

	public float GetInnerSphereFallback()
	{
		return innerSphereFallback;
	}

	public float GetInnerSphere()
	{
		return innerSphere;
	}

	public List<CullingSphere> GetExtraTargettables()
	{
		return extraTargettables;
	}

	public Collider GetCollider()
	{
		return actorCollider;
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}

	#endregion

    /// <summary>
    /// Whether the NavMeshAgent was enabled when Awake ran; stays true when there is no agent.
    /// </summary>
    protected bool _agentInitEnabled = true;
}
