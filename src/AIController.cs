/*
 * Drives a non-player pawn's AI on top of PawnController: target search, spell selection,
 * blocking, knockback, summoning, trickster hiding, bird flight, hex and master/slave riding,
 * owner-linked fake death and resurrection, and world switching. Each frame, Update checks several
 * modes in turn (owner resurrection wait, slave riding, hex countdown, fear), returning early from
 * the first that applies, before the normal combat and movement logic runs. The summon state, the
 * ally and hostile flags, and the Game instance's enemy, NPC, ally and priority lists are shared
 * state that OnEnable, OnDisable, MakeHostile, MakeAlly and OnDeath keep in step. Serialize and
 * Deserialize write and read the actor-script block and then one storage record, in that order.
 */
using UnityEngine;
using UnityEngine.AI;
using Lean;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using NavMeshExtension;

[RequireComponent(typeof(Collider))]
[AddComponentMenu("LorvoZa/Actors/AI Controller")]
public class AIController : PawnController {
	/// <summary>
	/// Maps slave states to the master animator state names that UpdateSlave watches; the scan runs
	/// in array order, and entry 0 (Death) is also taken when the master is dead, whatever the
	/// animator shows. None and Hit have no entry, so they are never chosen by the scan.
	/// </summary>
	private static readonly SlaveStateAnim[] m_slaveStateAnims = {
		new SlaveStateAnim(SlaveState.Death, "death"),
		new SlaveStateAnim(SlaveState.Patrol, "patrol"),
		new SlaveStateAnim(SlaveState.Idle, "idle"),
		new SlaveStateAnim(SlaveState.Chase, "chase"),
		new SlaveStateAnim(SlaveState.Bored, "bored"),
		new SlaveStateAnim(SlaveState.Attack_01, "attack_01"),
		new SlaveStateAnim(SlaveState.Attack_02, "attack_02"),
		new SlaveStateAnim(SlaveState.Attack_03, "attack_03"),
		new SlaveStateAnim(SlaveState.Cast_01, "cast_01"),
		new SlaveStateAnim(SlaveState.Cast_02, "cast_02"),
		new SlaveStateAnim(SlaveState.Cast_03, "cast_03"),
		new SlaveStateAnim(SlaveState.Cast_04, "cast_04"),
		new SlaveStateAnim(SlaveState.Cast_05, "cast_05"),
		new SlaveStateAnim(SlaveState.Cast_06, "cast_06"),
		new SlaveStateAnim(SlaveState.Cast_07, "cast_07"),
		new SlaveStateAnim(SlaveState.Cast_08, "cast_08"),
	};

	/// <summary>
	/// Pairs a slave state with the animator state name that is both matched on the master and
	/// cross-faded on the slave.
	/// </summary>
	private struct SlaveStateAnim {
		public SlaveState state;
		public string anim;

		public SlaveStateAnim(SlaveState ss, string an) {
			state = ss;
			anim = an;
		}
	}

	/// <summary>
	/// Position makes Update copy only the pin point's position each frame; PositionRotation also
	/// copies its rotation.
	/// </summary>
	public enum PinType {
		Position,
		PositionRotation
	}

	/// <summary>
	/// Bird stops the pawn being NavMesh based and skips fire events; Tower searches by rangedRange
	/// instead of chase distance; Trickster hides and reappears inside its TricksterArea.
	/// </summary>
	public enum AIType {
		Invalid = -1,
		Following = 0,
		Trickster,
		Bird,
		Roamer,
		Idle,
		Tower,
		Spline
	}

	/// <summary>
	/// Stored as bit flags in tacticType; only None is defined here.
	/// </summary>
	public enum TacticType {
		None = 0
	}

	/// <summary>
	/// Hidden pawns are invisible to target search and have their colliders and agent off;
	/// Summoning plays the summon animation; Summoned turns colliders and agent back on.
	/// </summary>
	public enum SummonState {
		None = 0,
		Hidden,
		Summoning,
		Summoned
	}

	public enum SpecialAbilities {
		ShadowShield = 0,
		Summoner,
		Teleportation,
		Root,
		PoisonAttack,
		FreezingAttack,
		StunningAttack,
		ShadowRegeneration,
		WolfProtection,
		Silence,
		ManaLeak,
		Healing
	}

	public enum BarkType {
		Undefined = 0, //doesn't have voices
		Barbarian,
		Crusader,
		ImperialSoldier,
		Jarnung_Shieldmaiden,
		Jarnung_Warrior,
		Painted_Shieldmaiden,
		Paladin,
		Svanung_Shieldmaiden,
		Svanung_Warrior
	}

	public enum SummonAnimation {
		Animation1 = 0,
		Animation2,
		Animation3
	}

	/// <summary>
	/// OnMinimumLife makes OnMinimumLifeReached start the vulnerable animation the first time
	/// minimum life is reached.
	/// </summary>
	public enum VulnerableTrigger {
		None = 0,
		OnMinimumLife
	}

	/// <summary>
	/// Heal makes the vulnerable phase add a ten-second healing RPGEffect in OnMinimumLifeReached.
	/// </summary>
	public enum VulnerableStyle {
		None = 0,
		Heal
	}

	/// <summary>
	/// AirPlusLand lets UpdateBird switch between air and ground on a timer and applies the bird
	/// move and turn speed bonuses.
	/// </summary>
	public enum BirdMode {
		AirOnly,
		AirPlusLand
	}

	/// <summary>
	/// DREAMVERSION and WEREWOLF pawns copy the owner's position and rotation; REVENANT pawns join
	/// the owner's puppet list and fake their death while the owner lives.
	/// </summary>
	public enum OwnerType {
		DREAMVERSION,
		REVENANT,
		WEREWOLF
	}

	/// <summary>
	/// Picks which flag ramps the block shield emission up in Update: blocking state,
	/// vulnerability, or neither.
	/// </summary>
	public enum BlockShieldEmissionControl {
		Blocking,
		Vulnerability,
		None
	}

	/// <summary>
	/// Explicit values keep the numbering stable; the slave state is reset to None whenever a
	/// master is joined or left.
	/// </summary>
	protected enum SlaveState {
		None		= 0,
		Idle		= 1,
		Chase		= 2,
		Patrol		= 3,
		Hit			= 4,
		Bored		= 5,	
		Death		= 6,
		Attack_01	= 7,
		Attack_02	= 8,
		Attack_03	= 9,
		Cast_01		= 10,
		Cast_02		= 11,
		Cast_03		= 12,
		Cast_04		= 13,
		Cast_05		= 14,
		Cast_06		= 15,
		Cast_07		= 16,
		Cast_08		= 17,
	};

	/// <summary>
	/// Delegates fired by ChaseSignal, by starting a summon, and by a fake death in OnDeath.
	/// </summary>
	public delegate void OnChaseSignalDelegate(GameObject target);
	public delegate void OnSummoningDelegate();
	public delegate void OnFakeDeathDelegate(Actor source);

	/// <summary>
	/// Sentinel written into immunity by MakeAttackable(false); IsAttackable and Deserialize
	/// compare against this exact value.
	/// </summary>
	public const int NonAttackableImmunity = int.MaxValue;
	/// <summary>
	/// Squared distance, so 100 means 10 units: a follower more than 10 units from the player finds
	/// no target.
	/// </summary>
	public const float MaxFollowerAttackRangeSq = 100.0f;

	/// <summary>
	/// Holds TacticType flags as a bit mask and is hidden from the inspector.
	/// </summary>
	[Tooltip("How tactical enemies move")]
	[BitMask(typeof(TacticType))]
	[HideInInspector]
	public int tacticType = 0;
	
	[Tooltip("Defines how the AI behaves")]
	public AIType aiType = AIType.Following;
	/// <summary>
	/// The type property checks ally before hostile, so MakeAlly, which sets both true, still
	/// reports the pawn as an ally.
	/// </summary>
	[Tooltip("Marks that this entity is ally to the player")]
	public bool ally = false;
	[Tooltip("Marks that this entity is hostile")]
	public bool hostile = true;
	/// <summary>
	/// Start turns this into SetImmortal(true, true): minimum life 1 plus a healing vulnerable
	/// phase.
	/// </summary>
	[Tooltip("Marks that this entity cannot be killed (will go into Vulnerable state)")]
	public bool immortal = false;
	public bool aiOnlyTargettable = false;
	[Tooltip("When checked, this enemy will NOT be respawned when player respawns at checkpoint.")]
	public bool excludeFromCheckpoint = false;
	public bool npcIgnoreCamera = false;
	[Tooltip("When checked, will force path check even if this enemy has skills or uses projectiles")]
	public bool forcePathCheck = false;
	[Tooltip("if this ai chase other enemies")]
	public bool isChasing = true;
	/// <summary>
	/// ShouldRetreat rolls 0..99 against this on every call, so 0 never retreats and 100 always
	/// does when in range.
	/// </summary>
	[Tooltip("chance (percentile) that this AI retreats")]
	[Range(0, 100)]
	public int retreatChance = 0;
	[Tooltip("if this AI should never retreat from fight")]
	public bool noRetreat = false;
	[Tooltip("chance (percentile) that this AI retreats after autoattack")]
	[Range(0, 100)]
	public int retreatAfterAttackChance = 0;

	public bool targettable = true;

	[Tooltip("Attacks on this actor will be ignored on false")]
	public bool canBeAttacked = true;
	public bool canInteract = true;
	[ShowWhen("canInteract")]
	public bool interactionUI = true;
	public bool enableLifebar = true;
	public float experienceModifier = 1.0f;
	public bool talkAnimationDialogue = true;
	public bool shuffleSkillsAfterCast = true;
	/// <summary>
	/// Start assigns this with the manual flag set, so FindTarget keeps it until a closer
	/// attackable ally comes within manualTargetChaseDistance.
	/// </summary>
	public Actor initialAttackTarget;

	[Header("AI (RPG bases)")]

	[Header("Player Elemental Resistances")]
	public float bluntResistance  = 0.0f;
	public float slashResistance  = 0.0f;
	public float pierceResistance = 0.0f;
	public float fireResistance   = 0.0f;
	public float iceResistance 	  = 0.0f;
	public float lightningResistance = 0.0f;
	public float earthResistance 	 = 0.0f;
	public float poisonResistance 	 = 0.0f;
	public float darkResistance 	 = 0.0f;
	public float divineResistance 	 = 0.0f;
	
	[Header("AI settings")]
	public SpecialAbilities[] specialAbilities;

	public BarkType barkType = BarkType.Undefined;
	
	/// <summary>
	/// Multiplied into maximumLife for the starting life in Awake, Start and OnSpawn; 0.5 on a 200
	/// HP enemy spawns it at 100 HP.
	/// </summary>
	[Tooltip("status of hitpoints when the enemy spawns (to have an option for wounded enemies in game)")]
	public float woundedFactor = 1.0f;

	
	[Header("AI (Chasing)")]
	[Tooltip("Distance at which enemy will start chasing target")]
	public float chaseDistance = 8;
	[Tooltip("Radius in which other enemies will be notices they should chase target")]
	public float chaseSignalRadius = 4;
	[Tooltip("How far will this AI follow it's target before returning")]
	public float chaseFollowRadius = 10;
	/// <summary>
	/// While a manual target is held, FindTarget only drops it when an attackable ally is within
	/// this distance.
	/// </summary>
	public float manualTargetChaseDistance = 5;
	[Tooltip("Follow distance.")]
	public float followDistance = 6;
	[Tooltip("When checked, will search new targets even if already attacking other NPC/Object/Enemy.")]
	public bool constantlySearchTargets = true;
	
	[Header("AI (Attack)")]
	[Tooltip("Distance at which this enemy will attack target (melee only)")]
	public float attackDistance = 2;
	[Tooltip("Interval (in seconds) between attacks")]
	public float attackInterval = 1;
	[Tooltip("at what distance this enemy retreats")]
	public float retreatDistance = 3;
	[Tooltip("duration of retreat")]
	public float retreatAfterAttackDuration = 2;
	[Tooltip("Move speed during stampede state.")]
	public float stampedeMoveSpeed = 10;
	
	[Header("AI (Blocking)")]
	[Tooltip("Chance that enemy goes into blocking state after receiving damage.")]
	[Range(0, 100)]
	public int blockChance = 0;
	[Tooltip("Chance that enemy goes into blocking state when its target is approaching.")]
	[Range(0, 100)]
	public int blockApproachChance = 0;
	[Tooltip("Distance to approaching target at which approach blocking can be triggered.")]
	public float blockApproachDistance = 5.0f;
	[Tooltip("How long should AI be blocking")]
	public RandomFloat blockDuration = new RandomFloat(1.5f, 2.5f);
	[Tooltip("Turn speed during block.")]
	public float blockTurnSpeed = 1.9f;
	public BlockShieldEmissionControl blockShieldControl = BlockShieldEmissionControl.Blocking;
	[Tooltip("Chance that enemy will counter-attack after block")]
	[Range(0, 100)]
	public int counterAttackChance = 20;
	public bool reflectingProjectiles = false;
	/// <summary>
	/// Body-marker name; Awake caches the object and its emission colour so the block glow can be
	/// scaled later.
	/// </summary>
	public string blockShield = String.Empty;
	
	[Tooltip("Speed of idle animation")]
	public float idleAnimationSpeed = 1.0f;
	[Tooltip("time to stay in boring mode (boring animation must be looped)")]
	public float boringTime = 5;
	/// <summary>
	/// Actual timer during looping mode
	/// </summary>
	[HideInInspector]
	public float boringTimer = 0;
	[Tooltip("chance to enter boring faze during patrol")]
	[Range(0, 100)]
	public int boringChance = 10;
	/// <summary>
	/// is currently patrolling
	/// </summary>
	[HideInInspector]
	public bool isPatrolling = false;
	[Header("AI (Roamer)")]
	public NavMeshExtension.NavMeshObject chaseArea;
	[Tooltip("Distance to roam/patrol from spawn position")]
	public float patrolDistance = 10f;
	[Tooltip("Interval to change position during patrol")]
	public float patrolInterval = 3f;
	/// <summary>
	/// Patrol timer
	/// </summary>
	[HideInInspector]
	public float patrolTimer = 0;
	[Tooltip("chance that this AI starts to patroling")]
	[Range(0, 100)]
	public int patrolChance = 100;
	[Tooltip("Patrol path")]
	public BezierSpline patrolPath;
	public GameObject[] patrolPathPoints;
	/// <summary>
	/// Destination to go if roamer designed to chase one place
	/// </summary>
	[HideInInspector]
	public Transform manualPatrolDestination = null;
	
	[HideInInspector]
	public float fearTimer = 0;
	[HideInInspector]
	public bool isFear = false;
	[HideInInspector]
	public bool fearFleeDir = false;
	[Header("AI (Trickster)")]
	public Vector2 aggresiveDuration = new Vector2(2.0f, 5.0f);
	public Vector2 passiveDuration = new Vector2(5.0f, 10.0f);
	public FX tricksterJumpIn = null;
	public FX tricksterHide = null;
	[HideInInspector]
	public bool tricksterActive = false;
	/// <summary>
	/// Found in Awake as the first TricksterArea whose NavMeshObject contains the spawn position;
	/// null when none does.
	/// </summary>
	[HideInInspector]
	public TricksterArea m_tricksterArea = null;
	/// <summary>
	/// Set once the trickster has been shown, which stops the player trigger from summoning it
	/// again and lets SetSummonState hide renderers.
	/// </summary>
	private bool m_tricksterEverShown = false;
	public bool tricksterForceFollow = false;
	
	public Helper manualTarget = null;
	[HideInInspector]
	public bool aggresive = false;
	[HideInInspector]
	public bool wasAlerted = false;
	[HideInInspector]
	public bool vulnerable = false;
	[HideInInspector]
	public FX boredFXInstance = null;
	
	/// <summary>
	/// FadeOutRagdoll waits this long before fading; the bump limit of 1 allows the fade to be
	/// postponed at most once per death.
	/// </summary>
	protected const float RagdollTimeout = 4.0f;
	protected const int RagdollBumpLimit = 1;
	
	protected Transform m_pinPoint = null;
	protected PinType m_pinPointType = PinType.Position;
	
	/// <summary>
	/// Immunity as set up at Awake; MakeAttackable(true) restores it and Serialize saves immunity
	/// only when it differs.
	/// </summary>
	protected int m_spawnImmunity = 0;

	[Header("AI (Bird)")]
	public float birdFlyHeight = 3.5f;
	public BirdFlyZone flyZone = null;
	public BirdMode birdMode = BirdMode.AirOnly;
	/// <summary>
	/// Random time spent on ground (for Air+Land bird).
	/// </summary>
	[Tooltip("Random time spent on ground (for Air+Land bird).")]
	public Vector2 birdTimeOnGround = new Vector2(4f, 8f);
	/// <summary>
	/// Random time spent in air (for Air+Land bird).
	/// </summary>
	[Tooltip("Random time spent in air (for Air+Land bird).")]
	public Vector2 birdTimeInAir = new Vector2(4f, 8f);
	public float birdAttackDistance = 0.0f;
	public float birdMoveSpeedBonus = 0.0f;
	public float birdTurnSpeedBonus = 0.0f;
	[Tooltip("FX spawned on ground when bird starts landing.")]
	public FX birdLandingFX = null;
	[Tooltip("FX spawned on ground when bird starts taking off from ground.")]
	public FX birdTakeoffFX = null;
	
	[Tooltip("Master actor (like boar, horse, etc...)")]
	public AIController master = null;
	[Tooltip("This is the slave animator controller. The override controller that has 'slave_controller' as base.")]
	public RuntimeAnimatorController slaveController = null;
	[Tooltip("When checked, will kill this slave in the moment master is killed.")]
	public bool killOnMasterDeath = false;
	
	[Tooltip("Owner actor (usually real world actor)")]
	public AIController owner = null;
	[ShowWhen("owner")]
	public OwnerType ownerType = OwnerType.DREAMVERSION;
	[ShowWhen("ownerType", ShowWhenAttribute.Condition.Equals, OwnerType.WEREWOLF)]
	public bool isMaster = false;
	[ShowWhen("ownerType", ShowWhenAttribute.Condition.Equals, OwnerType.WEREWOLF)]
	public RPGEffect passiveEffectOnMaster = null;
	[Tooltip("Ignore resurrectDelay and wait for owner to cast ResurrectPuppetsRPGSkill")]
	public bool waitForResurrect = false;
	[Tooltip("Start actor in dead state - works only when actor has revenant owner")]
	public bool initialyDead = false;
	[Tooltip("When checked, FXs will animate during game pause (shoppers etc.)")]
	public bool animateWhenPaused = false;

	[Header("AI (Aura)")]
	public AuraRPGSkill aura = null;
	[ShowWhen("aura")]
	public BodyMarker auraPoint = BodyMarker.Pivot;
	[ShowWhen("aura")]
	public bool auraFromStart = true;

	[ShowWhen("owner")]
	public float resurrectDelay = 4f;
	
	/// <summary>
	/// How long to wait after death to start sinking into ground. 
	/// </summary>
	[Header("AI misc.")]
	[Tooltip("How long to wait after death to start sinking into ground.")]
	public float deathSinkDelay = 4f;
	/// <summary>
	/// After death sink into ground duration. Fatty enemies require larger value.
	/// </summary>
	[Tooltip("After death sink into ground duration. Fatty enemies require larger value.")]
	public float deathSinkDuration = 4f;
	/// <summary>
	/// How fast will sinking into ground be after death. Fatty enemies require larger value.
	/// </summary>
	[Tooltip("How fast will sinking into ground be after death. Fatty enemies require larger value.")]
	public float deathSinkSpeed = 0.25f;

	[Tooltip("Whether this enemy summons (hidden by default, spawns with summon anim. when player is near)")]
	public bool summons = false;
	[Header("Summoning")]
	[Tooltip("Speed of summon animation")]
	public float summonAnimationSpeed = 1;
	[Tooltip("If this enemy is summonable by signal from other enemies")]
	[ShowWhen("summons")]
	public bool canBeSummonedBySignal = true;
	
	public bool ignoreSummonOcclusion = false;
	[Tooltip("When checked will override summon optimisations")]
	public bool forceSummon = false;
	[ShowWhen("summons")]
	public SummonAnimation summonAnimation = SummonAnimation.Animation1;
	
	[Tooltip("Summon trigger game object (it should be child of self like 'summon_trigger'")]
	[ShowWhen("summons")]
	public Collider summonTrigger = null;
	[ShowWhen("summons")]
	public float maxSummonHeightDiff = 1.0f;
	
	public FX onSummonEffect = null;
	[ShowWhen("summons")]
	public bool attachOnSummonEffect = false;
	[Tooltip("Should the enemy be hidden before it summons?")]
	[ShowWhen("summons")]
	public bool hiddenBeforeSummons = false;

	public GameObject meshBase = null;

	[Header("Carving")]
	[Tooltip("When checked, stationary AI will carve NavMesh obstacle under it, improving player pathfinding.")]
	public bool carveWhenStationary = false;
	
	[HideInInspector]
	public OnChaseSignalDelegate onChaseSignalDelegate = null;
	[HideInInspector]
	public OnSummoningDelegate onSummoningDelegate = null;
	[HideInInspector]
	public OnFakeDeathDelegate onFakeDeath = null;
	
	/// <summary>
	/// Static count shared by every AIController: OnEnable adds each boss and OnDisable removes it;
	/// while it is positive, summon caps are lifted and spawned pawns ignore occlusion.
	/// </summary>
	protected static int activeBossCount = 0;
	
	protected Actor m_target;
	protected Actor m_previousTarget = null;
	protected float m_targetFindInterval = 1.0f;
	protected float m_targetFindTimer;
	/// <summary>
	/// Counts down every enabled frame; canAttack needs it at or below 0.001, and UpdateBird treats
	/// values under -1 as over a second without attacking.
	/// </summary>
	protected float m_attackTimer = 0;

	/// <summary>
	/// Runs only for physical knockback while the body still touches ground; if it reaches
	/// KnockbackTimeout the knockback is cleared.
	/// </summary>
	protected bool m_knockbackTakeoffTimerRunning = false;
	protected float m_knockbackTakeoffTimer = 0f;

	protected bool m_bumpRagdollFade = false;
	protected int m_bumpRagdollCount = 0;
	
	protected SummonState m_summonState;

	private bool m_agentPaused = false;
	private Vector3 m_lastVelocity = Vector3.zero;
	
	private bool m_xrayFadedIn = false;
	/// <summary>
	/// Rigidbody and capsule flags saved by TriggerKnockback so ClearKnockback can restore them
	/// after a physical knockback.
	/// </summary>
	private bool m_wasKinematic = true;
	private bool m_wasTrigger = true;

	private NavMeshKnockbackData m_navMeshKnockbackData = default(NavMeshKnockbackData);
	/// <summary>
	/// Enemies already hurt by scatter damage in the current NavMesh knockback; cleared when one
	/// starts, so each is hit at most once per knockback.
	/// </summary>
	protected HashSet<AIController> m_knockbackHitAllies = new HashSet<AIController>();
	
	private float m_blockTimer = 0f;
	private float m_blockDuration = 0;
	private float m_blockShieldIntensity = 0.0f;
	private GameObject m_blockShield = null;
	private Color m_blockShieldColor = Color.black;
	
	/// <summary>
	/// Scripts present at Awake or OnSpawn; OnDespawn destroys any ActorScript added later so
	/// pooled pawns return clean.
	/// </summary>
	private HashSet<ActorScript> m_initialActorScripts = null;
	
	protected SlaveState m_slaveState = SlaveState.None;
	protected RuntimeAnimatorController m_slavePrevController = null;
	protected AIController m_master = null;
	protected AIController m_slave = null;
	protected Animator m_masterAnimator = null;
	
	/// <summary>
	/// m_hexMaster is set on the spawned hex actor and points back at the pawn it replaced;
	/// m_hexSlave is set on that replaced pawn.
	/// </summary>
	protected AIController m_hexMaster = null;
	protected AIController m_hexSlave = null;
	protected float m_hexDuration = 0;
	protected bool m_hexOverrideIgnoreOcclussion = false;
	protected bool _wasPumpkinHexed = false;
	
	protected TesselationMask m_tesselationMask = null;

	/// <summary>
	/// Revenant puppets registered through SetOwner; cleared when this pawn truly dies.
	/// </summary>
	private List<AIController> m_puppets = new List<AIController>();

	/// <summary>
	/// Last world switched to, so repeated SwitchTo calls for the same world return at once.
	/// </summary>
	private WorldType _switchedWorld = WorldType.BOTH;

	private bool m_wasUseGravity = false;
	
	private float m_deathOffScreenTime = 0.0f;
	
	/// <summary>
	/// Position at the end of the last LateUpdate; the carving check compares against it to detect
	/// standing still.
	/// </summary>
	protected Vector3 m_previousPosition;
	
	protected float m_chaseDelayTimer = 0.0f;
	protected GameObject m_chaseDelayTarget = null;
	protected bool m_followPlayer = false;
	protected ActorSummonExtension m_summonExtension = null;

	/// <summary>
	/// Keeps a chase-area summoner visible once shown, until OnDisable or a desummon resets it.
	/// </summary>
	private bool m_chaseAreaSummonEverShown = false;
	private float m_currentPassiveDuration = 0f;
	private float m_currentAggresiveDuration = 0f;
	
	private float m_resurrectionTimer = 0;
	public float resurrectionTimer { get { return m_resurrectionTimer; } }
	private bool m_waitingForResurrect = false;
	/// <summary>
	/// Permutation of indices into skills.list that ProcessSpells walks; built on first use.
	/// </summary>
	protected int[] m_skillShuffle = null;

	protected Coroutine m_deathSinkCoroutine = null;

	private bool m_birdIsInGroundMode = false;
	private float m_birdTimer = 0f;
	private float m_birdLayerWeight = 0f;
	
	/// <summary>
	/// Fixed at Start, so isNavMeshBased stays false even if aiType later stops being Bird.
	/// </summary>
	private bool _startedAsBird = false;
	/// <summary>
	/// Guards InitializeWerewolf so the passive effect is added to the master once.
	/// </summary>
	private bool _werewolfInit = false;
	private float _buryDelayTimer = 0;
	public float buryDelayTimer { get { return _buryDelayTimer; } set { _buryDelayTimer = value; } }
 
	public bool isTrickster { get { return aiType == AIType.Trickster; } }

	protected override void OnDrawGizmosSelected() {
		base.OnDrawGizmosSelected();
	}

	/// <summary>
	/// Finishes setup that needs other components and the Game instance: speed and chase jitter,
	/// range fixes, master and owner links, starting life and bird timers.
	/// </summary>
	public override void Start() {
		base.Start();
		if (ranged) {
			m_attackType = AttackType.Ranged;
		} else {
			m_attackType = AttackType.Melee;
		}
		SetAnimatorBool("summons", summons);

		var outline = gameObject.GetComponent<Outline>();
		if (outline != null) {
			outline.color = hostile ? Outline.OutlineColor.Enemy : Outline.OutlineColor.NPC;
		}

		// Rotation is turned by the controller itself, and a ±5% speed jitter keeps groups of the
		// same enemy from moving in lockstep.
		if (m_agent) {
			m_agent.updateRotation = false;
			moveSpeed *= UnityEngine.Random.Range(0.95f, 1.05f);
			patrolSpeed *= UnityEngine.Random.Range(0.95f, 1.05f);
		}

		chaseDistance = chaseDistance * UnityEngine.Random.Range(0.95f, 1.05f);

		if (chaseDistance >= chaseFollowRadius) {
			chaseDistance = chaseFollowRadius * 0.95f;
		}
		
		// Example: attackDistance 2, meleeRange 1, rangeBonus 0.5 gives 1.5 < 2, so meleeRange
		// becomes 1.5.
		if (!ranged && (meleeRange + rangeBonus) < attackDistance) {
			meleeRange = attackDistance - rangeBonus;
		}

		Game.SetXRayEnabled(gameObject, false);

		if (master != null) {
			JoinMaster(master);
		}

		if (auraFromStart) {
			EnableAura(aura, auraPoint);
		}

		if (immortal) {
			SetImmortal(true, true);
		}

		if(initialAttackTarget) {
			_SetTarget(initialAttackTarget, true);
		}

		// Level is set before life because maximumLife may depend on it; SetHealthBar(false) then
		// hides or shows the bar for the new life.
		if(Game.Instance) {
			SetLevel();

			m_originalInitialHealth = maximumLife * woundedFactor;
			m_life = (maximumLife * woundedFactor);
			SetHealthBar(false);
		}

		if (owner) {
			SetOwner(owner, ownerType);
		}
		// dead from start - this only works when owner is revenant actor
		if (owner && !owner.isDead && ownerType == OwnerType.REVENANT && initialyDead) {
			m_life = 0;
			OnDeath(null, null);
		}

		// A werewolf master asks its owner to apply the passive effect; any other pawn runs its
		// own InitializeWerewolf, which only acts for a werewolf puppet.
		if(owner && isMaster && ownerType == OwnerType.WEREWOLF) {
			owner.InitializeWerewolf();
		} else {
			InitializeWerewolf();
		}

		// Birds start airborne with full bird layer weight and an air timer; other pawns start in
		// ground mode with a ground timer.
		m_birdIsInGroundMode = !(aiType == AIType.Bird);
		m_birdLayerWeight = m_birdIsInGroundMode ? 0f : 1f;
		_startedAsBird = aiType == AIType.Bird;

		if (m_birdIsInGroundMode) {
			m_birdTimer = UnityEngine.Random.Range(birdTimeOnGround.x, birdTimeOnGround.y);
		} else {
			m_birdTimer = UnityEngine.Random.Range(birdTimeInAir.x, birdTimeInAir.y);
		}

		if(!isEnabled) {
			SetMaterialFloat(Uniforms._PawnFactor, 0.5f);
		}

		// We need to set isEnabled again purely for the ability to switch this in the editor after dialog end.
		var visible = (switcherType == WorldType.BOTH) ||
			(switcherType == WorldType.DREAMWORLD && Game.isDreamworld) ||
			(switcherType == WorldType.REALWORLD && !Game.isDreamworld);
		isEnabled = visible;
	}

	/// <summary>
	/// Strips footsteps, wading and tesselation according to platform settings before base.Awake,
	/// so the base setup never uses them.
	/// </summary>
	public override void Awake() {
		if (!PlatformSettings.AIFootsteps && !PlatformSettings.AIOverrideFootsteps(this)) {
			hasFootsteps = false;
		}

		if (!PlatformSettings.AIWaterWading) {
			hasWaterWading = false;
		}

		if (!PlatformSettings.AITesselation) {
			var ss = GetComponentInChildren<TesselationMask>();
			// The mask lives on a child, so its whole child object is destroyed.
			if (ss && ss != this.gameObject) {
				Destroy(ss.gameObject);
			}
		}

		base.Awake();
		
		// hack to fix physics in muster battle
		if(m_body) {
			m_body.constraints = RigidbodyConstraints.None;
		}
			
		// Snapshot taken after base.Awake so scripts added later can be told apart by
		// RemoveInvalidActorScripts.
		m_initialActorScripts = new HashSet<ActorScript>(GetComponents<ActorScript>());
		
		if (aiType == AIType.Trickster) {
			m_currentAggresiveDuration = UnityEngine.Random.Range(aggresiveDuration.x, aggresiveDuration.y);
			var tricksters = UnityUtils.GetAllObjectsInScene<TricksterArea>();
			for (var i = 0; i < tricksters.Count; ++i) {
				var t = tricksters[i];
				var o = t.GetComponent<NavMeshExtension.NavMeshObject>();
				if (o.IsPointInside(transform.position)) {
					m_tricksterArea = t;
					break;
				}
			}
		}

		// Captured after base.Awake so it reflects the configured immunity before any runtime
		// change.
		m_spawnImmunity = immunity;
		m_tesselationMask = GetComponentInChildren<TesselationMask>();
		m_summonExtension = GetComponent<ActorSummonExtension>();

		if (Game.Instance) {
			SetLevel();
			
			m_originalInitialHealth = maximumLife * woundedFactor;
			m_life = (maximumLife * woundedFactor);
		}
		
		CreateGUI();

		if (blockShield.Length > 0) {
			var trans = FindBodyMarker(blockShield);
			if (trans) {
				m_blockShield = trans.gameObject;
				m_blockShieldColor = m_blockShield.GetComponent<Renderer>().sharedMaterial.GetColor(Uniforms._EmissionColor);
				_SetBlockShieldIntensity(m_blockShieldIntensity);
			}
		}

		if (summons) {
			SetSummonState(SummonState.Hidden);
		}

		// Combined critical death needs the ragdoll death prefab to be supported on this platform,
		// otherwise the default death is used.
		switch (criticalDeathType) {
		case CriticalDeathType.Combined:
			if (!Utils.IsSupportedOnThisPlatform(ragdollDeath)) {
				criticalDeathType = CriticalDeathType.Default;
			}
			break;
		}

		RestoreLayers();

		// Carving is temporarily disabled (only enabled based on a platform flag).
		if (carveWhenStationary && PlatformSettings.StationaryAICarvingEnabled) {
			_carvingObstacle = gameObject.AddComponent<NavMeshObstacle>();
			_carvingObstacle.shape = NavMeshObstacleShape.Capsule;
			_carvingObstacle.size = new Vector3(m_agent.radius, m_agent.height, m_agent.radius);
			_carvingObstacle.radius = m_agent.radius * 0.5f;
			_carvingObstacle.enabled = false;
			_carvingObstacle.carving = true;
			_carvingObstacle.carveOnlyStationary = false;

			NavMesh.onPreUpdate += OnNavMeshPreUpdate;
		}

		awakeWasCalled = true;
	}

	/// <summary>
	/// Removes the pawn from whichever Game list matches its role, plus the dead-enemy and priority
	/// lists, drops its target and resets trickster and chase-area summon flags.
	/// </summary>
	public override void OnDisable()
	{
		base.OnDisable();

		boredFXInstance = null;

		if (Game.Instance != null)
		{
			if (ally) {
				Game.Instance._RemoveAlly(this);
			} else if(!hostile) {
				Game.Instance._RemoveNPC(this);
			} else {
				Game.Instance._RemoveEnemy(this);
			}
			Game.Instance._RemoveDeadEnemy(this);
			Game.Instance._RemovePriorityObject(this);
		}
		
		SetTarget(null, false);
		
		// A manual target keeps m_previousTarget so the pawn can resume on it.
		if (!hasManualTarget) {
			m_previousTarget = null;
		}
		
		if (enemyType == EnemyType.Boss) {
			--activeBossCount;
		}

		if (GuiConsole.debugEnemies && MiniMapConroller.Instance) {
			MiniMapConroller.Instance.SetShowMinimap(this, false);
		}

		// A visible trickster is hidden again so it can reappear through the player trigger after
		// being re-enabled.
		if (summons) {
			if (aiType == AIType.Trickster && isSummonHidden == false) {
				SetSummonState(AIController.SummonState.Hidden);
				TricksterDisable(m_target);
				m_tricksterEverShown = false;
			}
		}

		if (chaseArea != null && summons) {
			m_chaseAreaSummonEverShown = false;
		}
		
		if (InfobarController.Instance) {
			InfobarController.Instance.HideHealtBar(this);
		}
	}

	/// <summary>
	/// Re-registers with Game, syncs with a dream or werewolf owner, restarts the animator in the
	/// pose matching the summon state, and restores a pending fake death.
	/// </summary>
	public override void OnEnable()
	{
		base.OnEnable();
		
		// PREVIEW ----
		if (owner) {
			if (ownerType == OwnerType.DREAMVERSION || ownerType == OwnerType.WEREWOLF || owner.ownerType == OwnerType.WEREWOLF) {
				if (canMove) {
					transform.position = owner.transform.position;
					transform.rotation = owner.transform.rotation;
				}
			}
			// A dream version takes the owner's life fraction: owner at 40% makes this pawn 40% of
			// its own maximum.
			if (ownerType == OwnerType.DREAMVERSION) {
				if (owner.awakeWasCalled) {
					life = maximumLife * owner.lifePercent;
				}
			}
		}
		// ---- PREVIEW
		
		if(InfobarController.Instance != null && !VikingSerialization.isDeserializing) {
			EnableAllyHealthBar();
		}

		if(ally) {
			Game.Instance._AddAlly(this);
		} else if(!hostile) {
			Game.Instance._AddNPC(this);
		} else {
			Game.Instance._AddEnemy(this);

			// Enemy will be removed from the list of enemies when he despawns - that could
			// be a problem if we have 10+ of them hidden and waiting for player to approach.
			if ((summons && summonState == SummonState.Summoned) || summons == false) {
				Game.Instance._AddPriorityObject(this);
			}
		}
		
		// Set summonAnimationSpeed
		SetAnimatorFloat("summon_speed", summonAnimationSpeed);

		// The state is read before the animator is re-enabled so the initial pose can be replaced
		// with idle.
		if (bwu) {
			bool wasInInitialState = bwu.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.initial_state");
			// Disable animator voodoo once this enemy gets enabled
			bwu.speed = 1.0f;
			bwu.enabled = true;

			// Trigger summoning patterns
			if (m_summonState == SummonState.Summoned) {
				SetAnimatorBool("summons", false);

				if (isEnabled == false && wasInInitialState) {
					bwu.Play("idle", -1, 0.0f);
				}

			} else if (m_summonState == SummonState.Summoning) {
				SetAnimatorInteger("summon_index", (int) summonAnimation);
				SetAnimatorBool("summons", summons);
				SetAnimatorTrigger("summon");
			} else {
				SetAnimatorBool("summons", summons);
				
				// Dreamworld initial pose correction
				if (summons == false && isEnabled == false && wasInInitialState) {
					bwu.Play("idle", -1, 0.0f);
				}
			}

			// Just in case...
			if (patrolPath != null && aiType != AIType.Idle) {
				SetAnimatorTrigger("patrol");
			}
			if(aiType == AIType.Roamer || aiType == AIType.Bird) {
				if (!summons || summonState == SummonState.Summoned) {
					SetAnimatorTrigger("patrol");
				}
			}
		}
		
		if (enemyType == EnemyType.Boss) {
			++activeBossCount;
		}
		
		if (GuiConsole.debugEnemies && MiniMapConroller.Instance) {
			MiniMapConroller.Instance.SetShowMinimap(this, true);
		}

		// A pawn disabled while waiting to resurrect comes back dead with the fake-death trigger
		// set, so it keeps waiting instead of standing up.
		if (m_waitingForResurrect || m_resurrectionTimer > 0) {
			bwu.SetTrigger("fake_death");
			bwu.ResetTrigger("resurrect");
			if (isDead == false) {
				m_life = 0f;
				OnDeath(null, null);
			}
		}
		
		// Always set previous position to current position on enable so we don't get incorrect sinking.
		m_previousPosition = transform.position;
	}
	
	/// <summary>
	/// Resets a pooled pawn for reuse: visibility for the current world, script snapshot, layers,
	/// summon state, level and starting life.
	/// </summary>
	public override void OnSpawn() {
		base.OnSpawn();

		var visible = (switcherType == WorldType.BOTH) || 
			(switcherType == WorldType.DREAMWORLD && Game.isDreamworld) || 
			(switcherType == WorldType.REALWORLD && !Game.isDreamworld);
		isEnabled = visible;
		
		m_initialActorScripts = new HashSet<ActorScript>(GetComponents<ActorScript>());

		RestoreLayers();
		
		// Forced to None first so SetSummonState(Hidden) is not skipped by its same-state check.
		m_summonState = SummonState.None;

		if (summons) {
			SetSummonState(SummonState.Hidden);
		}

		if (bwu) {
			// Disable animator voodoo once this enemy gets enabled
			bwu.speed = 1.0f;
			bwu.enabled = true;
			SetAnimatorBool("summons", summons);
		}
		
		if (Game.Instance) {
			m_level = Game.Instance.defaultMonsterLevel;
			if(GameStats.isGamePlus) {
				m_level += Game.GamePlusLevelAddition;
			}

			m_originalInitialHealth = (maximumLife * woundedFactor);
			m_life = (maximumLife * woundedFactor);
		}

		if (activeBossCount > 0) {
			ignoreOcclusion = true;
		}
	}
	
	public override void OnDespawn() {
		base.OnDespawn();

		DisableAura();

		RemoveInvalidActorScripts();
	}

	/// <summary>
	/// Removes Game list entries and unhooks the NavMesh pre-update callback added in Awake.
	/// </summary>
	public override void OnDestroy() {
		base.OnDestroy();

		if (Game.Instance != null)
		{
			if (ally) {
				Game.Instance._RemoveAlly(this, false);
			} else if(!hostile) {
				Game.Instance._RemoveNPC(this, false);
			} else {
				Game.Instance._RemoveEnemy(this, false);
			}

			Game.Instance._RemovePriorityObject(this);
			Game.Instance._RemoveDeadEnemy(this);
		}

		if (_carvingObstacle != null) {
			NavMesh.onPreUpdate -= OnNavMeshPreUpdate;
		}
	}

	/// <summary>
	/// With a carving obstacle, the obstacle is disabled and the move is deferred to
	/// MoveToConditional until NavMesh has processed the change; true only means the move was
	/// scheduled.
	/// </summary>
	public override bool MoveTo(Vector3 destination)
	{
		// Handle carved AI
		if (_carvingObstacle != null)
		{
			if (isStunned || !gameObject.activeSelf || !canMove) {
				return false;
			}

			_navMeshDirty = true;
			_carvingObstacle.enabled = false;

			// NavMesh.onPreUpdate clears _navMeshDirty, which releases the wait.
			StartCoroutine(MoveToConditional(destination, () => {
				return _navMeshDirty == false;
			}));

			return true;
		}
		else
		{
			if (base.MoveTo(destination) == false) {
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Seconds the pawn has barely moved; reset as soon as it moves.
	/// </summary>
	float _stationaryTime = 0;
	/// <summary>
	/// Per-frame driver, see the comments below for the order of early returns.
	/// </summary>
	public override void Update() {
		// The carving swap only runs while the last input device is keyboard and mouse.
		if (_carvingObstacle != null && isEnabled && VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
		{
			// We don't want to update actors that are paused.
			float d = Utils.DistanceSq(m_previousPosition, transform.position);

			// 0.001 is a squared distance, so under about 0.03 units per frame counts as standing
			// still.
			if (d < 0.001f)
			{
				_stationaryTime += Time.deltaTime;

				// After a quarter second still, with no path pending and the destination reached,
				// the agent is turned off and the carving obstacle takes its place.
				if (_stationaryTime > 0.25 &&
					m_agent.enabled &&
					m_agent.pathPending == false &&
					AgentReachedDestination())
				{
					m_agent.enabled = false;
					_carvingObstacle.enabled = true;
					_carvingObstacle.carving = true;
				}
			}
			else
			{
				_stationaryTime = 0;
			}
		}

		// Revenant and werewolf puppets waiting on the resurrection timer skip all other logic
		// except fading; if the owner has died, the wait is cancelled and OnDeath finalises the
		// death.
		if (owner) {
			if (ownerType == OwnerType.REVENANT || ownerType == OwnerType.WEREWOLF) {
				if (!owner.isDead) {
					if (m_resurrectionTimer > 0 && isEnabled) {
						m_resurrectionTimer -= Time.deltaTime;
						if (m_resurrectionTimer <= 0) {
							Resurrect();
						}
						if (m_fadeType != FadeType.None && m_fadeType != FadeType.FadedOut) {
							UpdateFading();
						}
						return;
					}
				} else if (m_resurrectionTimer > 0 || m_waitingForResurrect) {
					m_resurrectionTimer = 0;
					m_waitingForResurrect = false;
					m_agent.enabled = true;
					OnDeath(null, null);
				}
			}
		}

		if (isEnabled) {
			// A slave only mirrors its master's animation; a hex actor returns once UpdateHex has
			// ended the hex.
			if (m_master != null) {
				// HACK -- Canine hoods spawn when actor is idle!
				base.Update();
				UpdateSlave();
				return;
			} else if (m_hexMaster && !UpdateHex()) {
				return;
			}

			// This is used for the mysterious boxes.
			if (m_chaseDelayTimer > 0 && m_chaseDelayTarget != null) {
				m_chaseDelayTimer -= Time.deltaTime;
				if (m_chaseDelayTimer < 0) {
					ChaseSignal(m_chaseDelayTarget);
					m_chaseDelayTimer = 0;
					m_chaseDelayTarget = null;
				}
			}

			// Speed
			if (m_agent) {
				if (isPatrolling) {
					m_agent.speed = patrolSpeed * moveSpeedFactor;
				} else if (isStampede) {
					m_agent.speed = stampedeMoveSpeed * moveSpeedFactor;
				} else {
					m_agent.speed = realMoveSpeed * moveSpeedFactor;
				}
				
				// Priority 0 is the most important in Unity's avoidance, so other agents steer
				// around NPCs.
				if(isNpc) {
					m_agent.avoidancePriority = 0;
				}
			}
			
			// If pinned - stay there
			if (isPinned) {
				transform.position = m_pinPoint.position;
				
				switch (m_pinPointType) {
					case PinType.PositionRotation: {
						transform.rotation = m_pinPoint.rotation;
						} break;
				}
			}

			// While afraid and not sliding from a hit, only the base update runs and the fear
			// timer runs out, then the pawn stops and idles.
			if (fearTimer > 0 && isHitSlide == false) {
				base.Update();
				if (!ShouldRetreat()) {
					fearTimer -= Time.deltaTime;
				}
				if (fearTimer <= 0) {
					isFear = false;
					fearTimer = 0;
					StopMovement(false);
					SetAnimatorTrigger("idle");
				}
				return;
			}
			
			if (!isDead) {
				// Qeued casts go first always
				if (m_queuedCast.skill != null && !isCasting) {
					if (Cast(m_queuedCast.target, m_queuedCast.skill, true, false, m_queuedCast.castEvent)) {
						ResetQueuedCast();
					}
				}

				// Pawns without an animator controller do their targeting, facing, shooting and
				// spell casting here directly.
				if (!bwu || bwu.runtimeAnimatorController == null) {
					if (!isDead && isSummoned) {
						if (constantlySearchTargets == true || target == null || target.isDead == true) {
							FindTarget();
						}
						
						Actor t = target;
						if (t != null) {
							bool hasTarget = true;
							hasTarget = !t.isDead;
							if (hasTarget) {
								Vector3 tr = t.transform.position - transform.position;
								if (canTurn) {
									Face2D(tr);
									if (CanShoot(t.gameObject)) {
										// The timer is set before shooting so the next shot waits
										// a full aiAttackInterval.
										m_attackTimer = aiAttackInterval; // retrigger attack
										DoShoot(t);
									}
								}
								if (canCastSpells) {
									float targetDistance = tr.magnitude;
									ProcessSpells(targetDistance, true);
								}
							}
						}
					}
				}
			}
			
			// While the takeoff timer runs, knockback is cleared if it does not leave the ground
			// in time; otherwise NavMesh knockback is advanced.
			if (m_knockbackTakeoffTimerRunning) {
				m_knockbackTakeoffTimer += Time.deltaTime;
				if (m_knockbackTakeoffTimer >= KnockbackTimeout) {
					ClearKnockback();
				}
			} else if (isKnockback) {
				UpdateKnockback();
					
				// During physical knockback, a pawn over ground from which no NavMesh path leads
				// back to it is killed.
				if (_knockbackConfig.type == KnockbackType.Physical) {
					bool ground = false;
					RaycastHit groundHit;
					if (Physics.Raycast(transform.position, Vector3.down, out groundHit, Mathf.Infinity, Game.Instance.groundMask.value))
					{
						NavMeshPath path = new NavMeshPath();
						if (!NavMesh.CalculatePath(groundHit.point, transform.position, -1, path))
						{
							ground = true;
						}
					}
					
					if (ground) {
						ClearKnockback();
						Kill(null);
					}
				}
			}

				// Here the pawn drives its owner, the reverse of OnEnable, which moved the pawn to
				// the owner.
				if (owner) {
				if (ownerType == OwnerType.DREAMVERSION || ownerType == OwnerType.WEREWOLF || owner.ownerType == OwnerType.WEREWOLF) {
					if (owner.canMove) {
						owner.transform.position = transform.position;
						owner.transform.rotation = transform.rotation;
					}
				}
			}
		}

		base.Update();
		
		if (!isEnabled) {
			return;
		}
		
		if (aiType == AIType.Bird) {
			m_moveFactor = 1.0f;
		}

		m_attackTimer -= Time.deltaTime;

		if (isAttackMove == true) {
			UpdateAttackMove();
		}
		
		// blockEndTime is refreshed every blocking frame, so after the block it holds the moment
		// it ended.
		if (isBlockingDamage) {
			if (m_blockTimer >= m_blockDuration) {
				BlockDamage(false);
			}
			
			blockEndTime = Time.realtimeSinceStartup;
		}
		
		switch (blockShieldControl) {
			case BlockShieldEmissionControl.Blocking: {
				ApplyShieldBlockEmissionIntensity(isBlockingDamage);
			} break;
			case BlockShieldEmissionControl.Vulnerability: {
				ApplyShieldBlockEmissionIntensity(vulnerable);
			} break;
		}
		
		// Advanced after the checks, so BlockDamage's reset to 0 starts the count on the next
		// frame.
		m_blockTimer += Time.deltaTime;

		// Trickster logic goes here ( DO NOT put this inside taunt )
		if (aiType == AIType.Trickster && target && m_tricksterArea && !isDead && tricksterActive) {
			var tric = m_tricksterArea.GetComponent<NavMeshObject>();
			if (!tric.IsPointInside(target.transform.position) && tricksterForceFollow == false) {
				TricksterDisable(target);
			}
		}

		// A negative sink delay means no sink coroutine, so removal depends on being off screen.
		if (isDead && deathSinkDelay < 0) {
			UpdateInvisibleDeathRemoval();
		}
		
		if (birdMode == BirdMode.AirPlusLand || aiType == AIType.Bird) {
			if (isDead == false) {
				UpdateBird();
			}
		}
		
		SetAnimatorFloat("npc_factor", hostile ? 0 : 1);
	}

	/// <summary>
	/// Stores the end-of-frame position that the carving check and OnEnable rely on.
	/// </summary>
	protected override void LateUpdate() {
		base.LateUpdate();
		m_previousPosition = transform.position;
	}

	/// <summary>
	/// Preloads six pooled instances of each FX so spawning them later does not allocate.
	/// </summary>
	public override void OnPreload() {
		base.OnPreload();

		LeanPool.Preload(onSummonEffect, 6);
		LeanPool.Preload(birdLandingFX, 6);
		LeanPool.Preload(birdTakeoffFX, 6);
		LeanPool.Preload(tricksterJumpIn, 6);
		LeanPool.Preload(tricksterHide, 6);

		if (aura) {
			aura.Preload();
		}
	}

	public override void OnInteract(Actor source) {
		if (!canInteract) {
			return;
		}

		base.OnInteract(source);
	}

	public void SetAttackMask(LayerMask mask) {
		if (attackMask.value == mask.value) {
			return;
		}

		attackMask = mask;
	}

	public void SetAIType(AIType type) {
		if (type == aiType) {
			return;
		}

		aiType = type;
	}

	/// <summary>
	/// Sets every drop chance to zero; item slots with no item are left as they are.
	/// </summary>
	public void ClearLoot() {
		dropGoldChance = 0;
		dropLootChance = 0;
		dropRuneChance = 0;

		for (int i = 0; i < specificItems.Length; ++i) {
			if (specificItems[i].item == null) {
				continue;
			}
			specificItems[i].dropChance = 0;
		}
	}

	/// <summary>
	/// Stops a running sink and removes the pawn at once.
	/// </summary>
	public void ForceInstantDeathFade() {
		if (m_deathSinkCoroutine != null) {
			StopCoroutine(m_deathSinkCoroutine);
		}

		SetRagdollEnabled(false);
		RemoveFromScene();
	}

	/// <summary>
	/// Writes to sharedMaterial, so every renderer sharing that material changes alpha too.
	/// </summary>
	public static void SetMaterialAlpha(GameObject go, float alpha) {
		var renderer = go.GetComponent<Renderer>();
		if (renderer && renderer.sharedMaterial) {
			var color = renderer.sharedMaterial.GetColor(Uniforms._Color);
			color.a = alpha;
			renderer.sharedMaterial.SetColor(Uniforms._Color, color);
		}
	}

	/// <summary>
	/// The bump count is reset in OnDeath, so each death can delay the fade once.
	/// </summary>
	public bool CanBumpRagdollFade() {
		return m_bumpRagdollCount < RagdollBumpLimit;
	}

	public bool BumpRagdollFade() {
		if (!CanBumpRagdollFade()) {
			return false;
		}

		m_bumpRagdollFade = true;
		return true;
	}

	/// <summary>
	/// While a delayed signal is pending, later requests are ignored, so the first delay and target
	/// win.
	/// </summary>
	public void ChaseSignalDelayed(GameObject chaseTarget, float delay) {
		if (m_chaseDelayTimer > 0) {
			return;
		}

		m_chaseDelayTarget = chaseTarget;
		m_chaseDelayTimer = delay;
	}

	/// <summary>
	/// Refreshing lastDamageTime makes the chase signal count like recent damage.
	/// </summary>
	public void ChaseSignal(GameObject chaseTarget) {
		if (chaseTarget != null) {
			lastDamageTime = Time.realtimeSinceStartup;
			if (onChaseSignalDelegate != null) {
				onChaseSignalDelegate(chaseTarget.gameObject);
			}
		}
	}

	/// <summary>
	/// Applies a summon state: visibility, colliders, agent, animator, layers, tesselation mask and
	/// the summon trigger; does nothing while disabled or when the state is unchanged.
	/// </summary>
	public void SetSummonState(SummonState state) {
		if (!isEnabled) {
			return;
		}

		if (m_summonState == state) {
			return;
		}

		bool summoned = state == SummonState.Summoned;
		if (summoned) {
			Game.Instance._AddPriorityObject(this);
		}

		// Renderers are only toggled for pawns that hide before summoning or tricksters already
		// shown; a chase-area summoner already shown is only ever turned visible here.
		if (hiddenBeforeSummons || m_tricksterEverShown) {
			bool canHide = true;
			if (chaseArea && summons && m_chaseAreaSummonEverShown) {
				canHide = false;
			}

			bool visible = summoned || state == SummonState.Summoning;
			if (visible || canHide) {
				ShowAllRenderers(visible);
			}
		}

		// Colliders and agent are on only when Summoned, so Summoning pawns cannot be hit or move.
		var colliders = GetComponents<Collider>();
		for (int i = 0; i < colliders.Length; ++i) {
			colliders[i].enabled = summoned;
		}

		if (m_agent) {
			m_agent.enabled = summoned;
			if (summoned && m_agent.isOnNavMesh) {
				m_agent.isStopped = false;
			}
		}

		if (state == SummonState.Summoning) {
			SetAnimatorInteger("summon_index", (int) summonAnimation);
			SetAnimatorBool("summons", summons);
			SetAnimatorTrigger("summon");
			if (summonTrigger) {
				summonTrigger.gameObject.SetActive(false);
			}
			// The enemy_ignore layer keeps the pawn out of targeting while the summon animation
			// plays.
			ChangeMeshLayersRecursive(transform, "enemy_ignore");

			if (bwu) {
				// A tiny animator step applies the summon trigger in this frame.
				bwu.Update(0.01f);
			}

			if (onSummonEffect) {
				FX.Spawn(onSummonEffect, transform, attachOnSummonEffect);
			}
		} else if (state == SummonState.Summoned) {
			if (summonTrigger) {
				summonTrigger.gameObject.SetActive(false);
			}

			if (ally) {
				ChangeMeshLayersRecursive(transform, "ally");
			} else if (isHostile) {
				ChangeMeshLayersRecursive(transform, "enemy");
			} else if (npcIgnoreCamera) {
				ChangeMeshLayersRecursive(transform, "npc_ignore_camera");
			} else {
				ChangeMeshLayersRecursive(transform, "npc");
			}

			if (m_tesselationMask) {
				m_tesselationMask.SetActive(true);
			}
		} else if (state == SummonState.Hidden) {
			if (summonTrigger) {
				summonTrigger.gameObject.SetActive(true);
			}

			if (m_tesselationMask) {
				m_tesselationMask.SetActive(false);
			}
		}

		// The state is stored last, so the branches above still see the old value.
		m_summonState = state;

		if (m_summonExtension) {
			m_summonExtension.NotifySummonStateChange(m_summonState);
		}
	}

	/// <summary>
	/// Clears the target; followers and stunned pawns stay put, tricksters idle and others trigger
	/// the return animation.
	/// </summary>
	public void ReturnToStart() {
		SetTarget(null, false);

		if (followPlayer) {
			return;
		}

		if (isStunned) {
			return;
		}

		if (aiType == AIType.Trickster) {
			SetAnimatorTrigger("idle");
		} else {
			SetAnimatorTrigger("return_to_start");
		}
	}

	/// <summary>
	/// A non-null point stops the agent and optionally disables it; null unpins and re-enables the
	/// agent, resuming it when on the NavMesh.
	/// </summary>
	public void PinTo(Transform transform, bool navAgentEnabled = false, PinType pinType = PinType.Position) {
		m_pinPoint = transform;
		m_pinPointType = pinType;

		if (m_pinPoint) {
			if (m_agent) {
				if (m_agent.isActiveAndEnabled) {
					m_agent.velocity = Vector3.zero;
					m_agent.Stop();
					m_agent.ResetPath();
				}
				m_agent.enabled = navAgentEnabled;
			}
		} else if (m_agent) {
			m_agent.enabled = true;
			if (m_agent.isOnNavMesh) {
				m_agent.Resume();
			}
		}
	}

	/// <summary>
	/// Tries the skills in shuffled order and casts or uses the first that passes every filter and
	/// its chance roll, returning true then; event uses (death, hit, attack) pass a non-None
	/// useType and skip the casting and CanCast checks.
	/// </summary>
	public bool ProcessSpells(float distance, bool triggerCooldown, bool support = false, RPGSkillHelper.UseType useType = RPGSkillHelper.UseType.None, GameObject customTarget = null) {
		if (isCasting && useType == RPGSkillHelper.UseType.None) {
			return false;
		}

		if (isDead && useType != RPGSkillHelper.UseType.OnDeathSelf && useType != RPGSkillHelper.UseType.OnDeathSource) {
			return false;
		}

		if (skills.list.Count == 0) {
			return false;
		}

		if (!isSummoned) {
			return false;
		}

		if (skillsSyncedWithAttacks && useType == RPGSkillHelper.UseType.None && !canAttack) {
			return false;
		}

		// Built on first call so skills added during setup are included.
		if (m_skillShuffle == null) {
			_ShuffleSkillsSequence();
		}

		for (int i = 0; i < m_skillShuffle.Length; ++i) {
			var helper = skills.list[m_skillShuffle[i]];
			if (helper != null && helper.skillSet != skillSet) {
				continue;
			}

			// Only active skills are considered; each filter below skips to the next skill.
			if (helper.skill is ActiveRPGSkill) {
				var skill = helper.skill as ActiveRPGSkill;

				if (helper.useType != useType) {
					continue;
				}

				if (IsOnCooldown(skill)) {
					continue;
				}

				if (support && !skill.support) {
					continue;
				}

				switch (helper.castWorld) {
					case WorldType.REALWORLD:
						if (Game.isDreamworld) {
							continue;
						}
						break;
					case WorldType.DREAMWORLD:
						if (!Game.isDreamworld) {
							continue;
						}
						break;
				}

				// castRange.x is the minimum and y the maximum distance: range (2, 10) rejects
				// targets at 1.5 or 12.
				if (distance > skill.castRange.y || distance < skill.castRange.x) {
					continue;
				}

				if (!skill.ignoreCastConditionOnCaster) {
					switch (skill.castCondition) {
						case ActiveRPGSkill.CastCondition.OutOfMeleeRange:
							if (distance < meleeRange + skill.minimalCastRangeBonus) {
								continue;
							}
							break;
						case ActiveRPGSkill.CastCondition.InMeleeRange:
							if (distance > meleeRange + skill.minimalCastRangeBonus) {
								continue;
							}
							break;
						case ActiveRPGSkill.CastCondition.PlayerCloseby: {
							float playerDistance = (transform.position - Game.player.transform.position).magnitude;
							if (playerDistance > skill.minimalCastRangeBonus) {
								continue;
							}
						} break;
						// Example: maximumLife 200 gives a threshold of 40, so the skill passes at
						// life 35 and is skipped at 45; HalfHealth uses 100.
						case ActiveRPGSkill.CastCondition.LowHealth:
							if (life > maximumLife * 0.2f) {
								continue;
							}
							break;
						case ActiveRPGSkill.CastCondition.HalfHealth:
							if (life > maximumLife * 0.5f) {
								continue;
							}
							break;
						case ActiveRPGSkill.CastCondition.CanMove:
							if (!canMove) {
								continue;
							}
							break;
						case ActiveRPGSkill.CastCondition.LimitedSummonsCount: {
							var summonSkill = skill as SummonRPGSkill;
							// -1 means no summon limit; otherwise the skill waits while that many
							// summon skills are active.
							if (summonSkill && summonSkill.maximumSummonSkills != -1 && m_activeSummonSkills.Count >= summonSkill.maximumSummonSkills) {
								continue;
							}
						} break;
						case ActiveRPGSkill.CastCondition.None:
							break;
					}
				}

				if (skill is ResurrectPuppetsRPGSkill && !IsAnyPuppetDead()) {
					continue;
				}

				GameObject skillTarget = target ? target.gameObject : null;
				if (customTarget) {
					skillTarget = customTarget;
				}

				// A skill may replace the target, and a null replacement skips the skill.
				if (skillTarget) {
					skillTarget = skill.OverrideTarget(this, skillTarget);
					if (!skillTarget) {
						continue;
					}
				}

				if (!skill.CanCast(this, skillTarget) && useType == RPGSkillHelper.UseType.None) {
					continue;
				}

				// Example: castChance 0.3 and a roll of 0.5 fails, and the skill goes on cooldown
				// if triggerCooldown is set, so it is not retried next frame.
				float chance = UnityEngine.Random.Range(0f, 1f);
				// count 0 means used up; a negative count is never decremented, so it allows
				// unlimited uses.
				if (chance < helper.castChance && helper.count != 0) {
					if (useType == RPGSkillHelper.UseType.None) {
						if (Cast(skillTarget, skill, true, false, null)) {
							if (shuffleSkillsAfterCast) {
								_ShuffleSkillsSequence();
							}
							if (helper.count > 0) {
								helper.count--;
							}
							return true;
						}
					} else {
						UseSkill(skill, skillTarget);
						if (helper.count > 0) {
							helper.count--;
						}
						return true;
					}
				} else if (triggerCooldown) {
					TriggerCooldown(skill, null);
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Sets the cast skill and target and fires it through InstantCast, with no cast animation.
	/// </summary>
	public void UseSkill(ActiveRPGSkill skill, GameObject skillTarget) {
		if (skill == null) {
			return;
		}

		m_castSkill = skill;
		m_castTarget = skillTarget;
		InstantCast();
	}

	/// <summary>
	/// Only moves the remembered starting position; the pawn does not move now.
	/// </summary>
	public void Goto(Vector3 position) {
		m_startingPosition = position;
	}

	/// <summary>
	/// Teleports to the starting position through the agent when active, otherwise through the
	/// transform, then idles.
	/// </summary>
	public void WarpToSpawn() {
		if (!m_startingTransformValid) {
			return;
		}

		if (m_agent && m_agent.isActiveAndEnabled) {
			m_agent.Warp(startingPosition);
			m_agent.velocity = Vector3.zero;
			m_agent.Stop();
			m_agent.ResetPath();
		} else {
			transform.position = startingPosition;
		}

		SetAnimatorTrigger("idle");
	}

	public override bool OnKnockback(KnockbackConfig cfg) {
		if (base.OnKnockback(cfg)) {
			m_knockbackTakeoffTimer = 0f;
			// The takeoff timer only runs for physical knockback.
			m_knockbackTakeoffTimerRunning = cfg.type == KnockbackType.Physical;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Example: retreatChance 30, retreatDistance 3 and a target 2 units away retreats on 30% of
	/// calls; farther targets never cause retreat.
	/// </summary>
	public bool ShouldRetreat() {
		if (noRetreat || m_target == null || m_agent == null || !m_agent.isActiveAndEnabled) {
			return false;
		}

		if (UnityEngine.Random.Range(0, 100) < retreatChance) {
			float distanceSq = Utils.DistanceSq(transform.position, m_target.transform.position);
			return distanceSq < retreatDistance * retreatDistance;
		}

		return false;
	}

	/// <summary>
	/// Checks the immunity flags captured at spawn, plus any current immunity.
	/// </summary>
	public bool SpawnImmuneAgainst(ImmunityType type) {
		return UnityUtils.Unmask((int) type, m_spawnImmunity) || isImmune;
	}

	/// <summary>
	/// Picks the nearest valid target and updates attacker links and aggro; returns null while
	/// hidden, afraid, too far from the player as a follower, or during cutscenes and dialogue.
	/// </summary>
	public Actor FindTarget(bool playFindFX = true) {
		bool wasManualTarget = hasManualTarget;

		if (summonState == SummonState.Hidden && aiType != AIType.Trickster) {
			return null;
		}

		// A manual target is kept and nothing is returned unless another attackable ally comes
		// within manualTargetChaseDistance, which clears it and starts a normal search.
		if (hasManualTarget) {
			float closestAllySq = float.MaxValue;
			float manualDistanceSq = Utils.Squared(manualTargetChaseDistance);
			Actor closestAlly = _FindClosestTarget(Game.Instance.allies, manualDistanceSq, ref closestAllySq);
			if (closestAlly != null && closestAlly != m_target && UnityUtils.IsInLayer(closestAlly.gameObject.layer, attackMask)) {
				SetTarget(null, false);
			} else {
				return null;
			}
		}

		float closestDistanceSq = float.MaxValue;
		float findDistanceSq = 0f;
		Actor previous = m_target;
		// Cleared first so every early return below leaves no target; the finally block then
		// unlinks the previous one.
		m_target = null;

		try {
			if (fearTimer > 0) {
				return null;
			}

			if (followPlayer && Game.player && Utils.DistanceSq(transform.position, Game.player.transform.position) > MaxFollowerAttackRangeSq) {
				return null;
			}

			if (type != ActorType.Ally) {
				if (Script.cutscene.isCutscene || Script.dialogue.isDialogue || Game.Instance.isometricCamera.isCutsceneMode ||
					(GuiFaderController.Instance != null && GuiFaderController.Instance.isActive)) {
					return null;
				}
			}

			// Example: chaseDistance 8 and attackDistance 2 give 64, 576 if injured or alerted (24
			// units); aggressive with chaseFollowRadius 10 takes the largest of 100 and those
			// values.
			if (aiType == AIType.Tower) {
				findDistanceSq = rangedRange * rangedRange;
			} else {
				float chaseSq = chaseDistance * chaseDistance;
				if (IsInjured() || wasAlerted) {
					chaseSq *= 9f;
				}
				float attackSq = attackDistance * attackDistance;
				findDistanceSq = chaseSq > attackSq ? chaseSq : attackSq;
				if (aggresive) {
					findDistanceSq = Mathf.Max(chaseFollowRadius * chaseFollowRadius, Mathf.Max(chaseSq, attackSq));
				}
			}

			switch (type) {
				case ActorType.Enemy:
				case ActorType.Ally:
					// closestDistanceSq carries over between lists, so NPCs, objects and other
					// enemies only win when strictly closer than the best found so far.
					if (type == ActorType.Enemy) {
						SetTarget(_FindClosestTarget(Game.Instance.allies, findDistanceSq, ref closestDistanceSq), false);
						if (m_target == null && UnityUtils.IsInLayer(LayerMask.NameToLayer("npc"), attackMask)) {
							SetTarget(_FindClosestTarget(Game.Instance.npc, findDistanceSq, ref closestDistanceSq), false);
						}
						if (m_target == null && UnityUtils.IsInLayer(LayerMask.NameToLayer("object"), attackMask)) {
							SetTarget(_FindClosestTarget(Game.Instance.objects, findDistanceSq, ref closestDistanceSq), false);
						}
						if (UnityUtils.IsInLayer(gameObject.layer, attackMask)) {
							Actor enemy = _FindClosestTarget(Game.Instance.enemies, findDistanceSq, ref closestDistanceSq);
							if (enemy != null) {
								SetTarget(enemy, false);
							}
						}
						if (m_target) {
							m_previousTarget = m_target;
						}
					} else if (type == ActorType.Ally) {
						SetTarget(_FindClosestTarget(Game.Instance.enemies, findDistanceSq, ref closestDistanceSq), false);
						if (m_target) {
							m_previousTarget = m_target;
						}
					}

					// Trickster phases: past the aggressive time it hides; before the passive time
					// it finds nothing; afterwards it keeps only a previous target inside its
					// area, or anywhere with force follow.
					if (aiType == AIType.Trickster) {
						if (aggresiveTimer > m_currentAggresiveDuration) {
							TricksterDisable(m_target);
						} else if (passiveTimer < m_currentPassiveDuration) {
							m_target = null;
						} else if (m_previousTarget && m_tricksterArea) {
							var tricksterNav = m_tricksterArea.GetComponent<NavMeshObject>();
							if (tricksterNav.IsPointInside(m_previousTarget.transform.position)) {
								if (UnityUtils.IsInLayer(m_previousTarget.gameObject.layer, attackMask)) {
									m_target = m_previousTarget;
								} else {
									m_target = null;
								}
							} else if (tricksterForceFollow && UnityUtils.IsInLayer(m_previousTarget.gameObject.layer, attackMask)) {
								m_target = m_previousTarget;
							} else {
								m_target = null;
							}
						} else {
							m_target = null;
						}

						// On reappearing, it teleports to a random point around the target between
						// meleeRange and attackDistance (less 0.05), pulled back into its area
						// when outside.
						if (m_target && !previous && !tricksterActive && m_tricksterEverShown) {
							var rotation = Quaternion.AngleAxis(UnityEngine.Random.Range(0f, 360f), Vector3.up);
							var position = target.transform.position + rotation * target.transform.forward * (UnityEngine.Random.Range(meleeRange, attackDistance) - 0.05f);
							if (m_tricksterArea) {
								var areaNav = m_tricksterArea.GetComponent<NavMeshObject>();
								if (!areaNav.IsPointInside(position)) {
									position = areaNav.NearestPointXZ(position);
								}
							}
							TricksterEnable(m_target, position);
						}
					}

					if (m_target && chaseArea != null && !chaseArea.IsPointInside(m_target.transform.position)) {
						m_target = null;
					}

					if (m_target) {
						aggresive = true;
						Game.Instance.SignalChaseTarget(this, m_target.gameObject, wasManualTarget);
					}
					break;
			}

			if (m_target && !previous && playFindFX && onAgroFX) {
				FX.Spawn(onAgroFX, GetBodyMarker(BodyMarker.BodyCenter), true);
			}

			return m_target;
		} finally {
			if (!m_target && previous) {
				previous._RemoveAttacker(this);
			} else if (m_target && !previous) {
				m_target._AddAttacker(this);
				if (onAgroDelegate != null) {
					onAgroDelegate();
				}
			} else if (m_target != previous) {
				previous._RemoveAttacker(this);
				m_target._AddAttacker(this);
				if (onAgroDelegate != null) {
					onAgroDelegate();
				}
			}
		}
	}

	/// <summary>
	/// Animation event at the end of summoning; ignored in the wrong world or when disabled.
	/// </summary>
	public void OnSummonedEvent() {
		if ((switcherType == WorldType.REALWORLD && Game.isDreamworld) ||
			(switcherType == WorldType.DREAMWORLD && !Game.isDreamworld) ||
			!isEnabled) {
			return;
		}

		SetSummonState(SummonState.Summoned);
		SpawnBodyFXs();

		if (m_summonExtension && m_summonExtension.eventDriven) {
			m_summonExtension.NotifySummon();
		}

		// Spawns the shield FX only if it does not exist yet, so repeated summons don't stack it.
		if (hasShield && shield > 0f && shieldFX.fx != null && m_shieldFx == null) {
			m_shieldFx = FX.Spawn<FX>(shieldFX.fx, GetBodyMarker(shieldFX.marker), true, true);
		}
	}

	/// <summary>
	/// Animation event after desummoning; hides renderers only if the pawn is still Hidden at that
	/// point.
	/// </summary>
	public void OnDesummonedEvent() {
		if (m_summonState == SummonState.Hidden) {
			ShowAllRenderers(false);
			m_chaseAreaSummonEverShown = false;

			if (InfobarController.Instance) {
				InfobarController.Instance.HideHealtBar(this);
			}
		}
	}

	/// <summary>
	/// Starts a summon when the player enters the trigger at a similar height, unless too many
	/// enemies are active; a boss in play or forceSummon lifts that cap.
	/// </summary>
	public void OnPlayerTriggerEnter(PlayerController player) {
		if (!isEnabled) {
			return;
		}

		if (player && m_summonState == SummonState.Hidden && !m_tricksterEverShown) {
			float heightDiff = Mathf.Abs(transform.position.y - player.transform.position.y);
			if (heightDiff < maxSummonHeightDiff) {
				if (forceSummon || Game.Instance.enemies.Count < PlatformSettings.MaxActiveEnemiesAllowingSummon || activeBossCount > 0) {
					SetSummonState(SummonState.Summoning);
					if (onSummoningDelegate != null) {
						onSummoningDelegate();
					}
				}
			}

			// A trickster takes the player as its target straight away and marks itself shown.
			if (aiType == AIType.Trickster) {
				SetTarget(player, false);
				m_previousTarget = player;
				m_tricksterEverShown = true;
				tricksterActive = true;
			}

			if (chaseArea != null && summons) {
				m_chaseAreaSummonEverShown = true;
			}
		}
	}

	/// <summary>
	/// Handles death: a revenant or werewolf puppet only fakes death; otherwise death skills fire,
	/// and layers, lists, loot, the hex and the master link are resolved.
	/// </summary>
	public override void OnDeath(GameObject killer, DamageConfig cfg) {
		RemoveAllRPGEffects(RemoveRPGEffectsType.All);
		DisableAura();

		// Effects and aura are removed before the fake-death check, so a faked death also loses
		// them.
		if (ProcessFakeDeath(true)) {
			if (onFakeDeath != null) {
				onFakeDeath(this);
			}
			return;
		}

		initialyDead = false;
		m_puppets.Clear();
		isCasting = false;

		if (killer) {
			float killerDistance = (transform.position - killer.transform.position).magnitude;
			// Death-source skills are tried at the killer's distance, death-self skills at a fixed
			// 2.
			ProcessSpells(killerDistance, true, false, RPGSkillHelper.UseType.OnDeathSource, killer.gameObject);
		}
		ProcessSpells(2f, true, false, RPGSkillHelper.UseType.OnDeathSelf, gameObject);

		// A dying werewolf master carries its owner to this spot and kills it for real.
		if (owner && ownerType == OwnerType.WEREWOLF && isMaster) {
			owner.transform.position = transform.position;
			owner.isFakeDead = false;
			owner.Kill(null);
		}

		base.OnDeath(killer, cfg);

		if (bwu) {
			if (deathType == DeathType.Animation) {
				ResetAnimatorParameters();
				SetAnimatorTrigger("death");
			}
			bwu.speed = 1f;
		}

		m_bumpRagdollFade = false;
		m_bumpRagdollCount = 0;

		switch (deathType) {
			case DeathType.Destroy:
				break;
			case DeathType.Animation:
				// Animation deaths only sink while active; ragdoll deaths are removed at once when
				// inactive, sink when a delay is set, or fade the ragdoll after RagdollTimeout.
				if (deathSinkDelay >= 0f && gameObject.activeSelf) {
					m_deathSinkCoroutine = StartCoroutine(DeathFade(deathSinkDelay, deathSinkDuration, deathSinkSpeed));
				}
				break;
			case DeathType.RagDoll:
			default:
				if (!gameObject.activeSelf) {
					RemoveFromScene();
				} else if (deathSinkDelay >= 0f) {
					m_deathSinkCoroutine = StartCoroutine(DeathFade(deathSinkDelay, deathSinkDuration, deathSinkSpeed));
				} else {
					Invoke("FadeOutRagdoll", RagdollTimeout);
				}
				break;
		}

		if (m_ragDoll && m_ragDoll.enabled) {
			ChangeMeshLayersRecursive(transform, "ragdoll");
		} else {
			ChangeMeshLayersRecursive(transform, "Ignore Raycast");
		}

		SetXRayEnabled(false);

		if (ally) {
			Game.Instance._RemoveAlly(this, false);
		}
		if (!hostile) {
			Game.Instance._RemoveNPC(this, false);
		} else {
			Game.Instance._RemoveEnemy(this, false);
		}
		Game.Instance._RemovePriorityObject(this);

		// Only hostile non-slave enemies drop loot, and kill statistics count only player kills of
		// non-hex enemies.
		if (type == ActorType.Enemy && !isSlave) {
			if (!isHex && killer) {
				var player = killer.GetComponent<PlayerController>();
				if (player) {
					player.EnemyKilled();
					GameStats.SetStatistic(GameStats.StatisticType.KillEnemies, GameStats.GetStatistic(GameStats.StatisticType.KillEnemies) + 1);
				}
			}
			DropLoot(transform.position, level, aiType);
		}

		SetOutline(false);
		Game.Instance._AddDeadEnemy(this);
		SetTarget(null, false);

		if (m_obstacles != null) {
			foreach (var o in m_obstacles) {
				o.enabled = false;
			}
		}

		if (GuiCharactersManager.Instance != null) {
			GuiCharactersManager.Instance.UnregisterCharacter(this);
		}

		// A dying hex actor also kills the pawn it replaced, without blood or death effects.
		if (m_hexMaster) {
			var hexCfg = new DamageConfig(cfg);
			hexCfg.noBlood = true;
			hexCfg.noDeathEffects = true;
			m_hexMaster.OnDeath(killer, hexCfg);
			RemoveSwitchable();
			m_hexMaster.RemoveSwitchable();
		}

		if (m_master != null) {
			LeaveMaster();
		}

		RemoveHexMasterFromScene();
	}

	/// <summary>
	/// After the base attack, on-attack skills run against the target and then against self.
	/// </summary>
	public override void DoAttack(DamageConfig damageCfg) {
		base.DoAttack(damageCfg);

		if (target && target.gameObject) {
			float targetDistance = (transform.position - target.transform.position).magnitude;
			ProcessSpells(targetDistance, true, false, RPGSkillHelper.UseType.OnAttackTarget, target.gameObject);
		}
		ProcessSpells(2f, true, false, RPGSkillHelper.UseType.OnAttackSelf, gameObject);
	}

	/// <summary>
	/// Filters damage before the base handler: slaves, bosses while a player is dead, and pawns
	/// from the other world take none; then blocking, combat status, frozen shatter and on-hit
	/// skills follow.
	/// </summary>
	protected override bool OnDamage(float damage, GameObject damager, DamageConfig cfg) {
		if (isSlave) {
			return false;
		}

		if (isHostile && enemyType == EnemyType.Boss && Game.Instance.AnyPlayerDead()) {
			return false;
		}

		Actor attacker = null;
		if (damager != null) {
			attacker = damager.GetComponent<Actor>();
		}

		if (switcherType != WorldType.BOTH) {
			if ((switcherType == WorldType.REALWORLD && Game.isDreamworld) ||
				(switcherType == WorldType.DREAMWORLD && !Game.isDreamworld)) {
				return false;
			}
		}

		if (cfg.baseAttack) {
			// Blocking is tried first so the base handler sees the block state for this hit.
			TryStartBlockingDamage(damager);
		}

		// For one second after a block ended in a counter-attack, damage is ignored.
		if (!isBlockingDamage && blockCounterAttack && Time.realtimeSinceStartup - blockEndTime < 1f) {
			return false;
		}

		blockCounterAttack = false;

		if (!base.OnDamage(damage, damager, cfg)) {
			return false;
		}

		if (cfg.hitAnimation) {
			SpawnHitEffect(0.12f, 0.5f);
		}

		aggresive = true;
		Game.Instance.SignalChaseTarget(this, damager, false);

		if (attacker != null && attacker.type == ActorType.Player) {
			bool killedByPlayer = isDead && slave == null && hostile;
			if (criticalDeathType == CriticalDeathType.Combined && !Utils.IsSupportedOnThisPlatform(ragdollDeath)) {
				killedByPlayer = false;
			}

			if (killedByPlayer) {
				if (Game.player.isRaging) {
					Game.player.DoRageOverburn();
				}
				if (!Game.player.inCombat) {
					GameStats.SetCombatStatus(false);
				}
			} else if (!GameStats.IsInCombat()) {
				GameStats.SetCombatStatus(true);
			}
		}

		// A frozen pawn that dies is shattered: its frozen visual is hidden and the pawn removed
		// from the scene.
		if (isDead && slave == null && GuiConsole.GoreEnabled) {
			if (HasVisualEffect(VisualEffectType.Frozen) || (cfg.visualEffect == VisualEffectType.Frozen && cfg.applyVisualEffectOnDeath)) {
				for (int i = 0; i < actorEffects.list.Count; ++i) {
					var effect = actorEffects.list[i];
					if (effect.type == VisualEffectType.Frozen) {
						if (effect.visualFx != null) {
							effect.Hide();
							RemoveFromScene();
						}
						break;
					}
				}
			}
		}

		if (damager) {
			float damagerDistance = (transform.position - damager.transform.position).magnitude;
			ProcessSpells(damagerDistance, true, false, RPGSkillHelper.UseType.OnHitSource, damager);
		}
		ProcessSpells(2f, true, false, RPGSkillHelper.UseType.OnHitSelf, gameObject);

		if (damager && damager.GetComponent<PlayerController>()) {
			hasManualTarget = false;
		}

		// A pawn busy with another AI turns on a player who hits it.
		if (!isDead && target is AIController && attacker is PlayerController) {
			SetTarget(attacker, false);
		}

		return true;
	}

	/// <summary>
	/// Starting a block is refused during knockback; a change of state resets the block timer and
	/// either extends the block length or re-allows attacks.
	/// </summary>
	public override void BlockDamage(bool enabled) {
		if (enabled && isKnockback) {
			return;
		}

		bool changed = isBlockingDamage != enabled;
		base.BlockDamage(enabled);

		if (changed) {
			m_blockTimer = 0f;
			isAttackMove = false;
			if (enabled) {
				SetBlockTimer();
			} else {
				m_blockDuration = 0f;
				canAttack = true;
			}
		}
	}

	/// <summary>
	/// Only base attacks that can be blocked are handled; after more than two seconds of blocking a
	/// counter-attack may end the block, otherwise the block is extended.
	/// </summary>
	public override bool OnBlockDamage(float damage, GameObject damager, DamageConfig cfg) {
		if (!cfg.baseAttack || !cfg.canBeBlocked) {
			return false;
		}

		if (!base.OnBlockDamage(damage, damager, cfg)) {
			return false;
		}

		if (damager != null) {
			bool reflect = reflectingProjectiles && cfg.projectile != null;
			// A reflected projectile never triggers a counter-attack.
			bool counterAttack = !reflect && UnityEngine.Random.Range(0, 100) < counterAttackChance;

			if (m_blockTimer > 2f && counterAttack) {
				blockCounterAttack = true;
				BlockDamage(false);
				OnAttack();
				// The counter-attack plays at six times speed; OnAttack sets the speed back to 1.
				SetAnimatorFloat("attack_anim_speed", 6f);
				SetAnimatorTrigger("attack");
			} else {
				SetBlockTimer();
			}

			if (reflect) {
				ReflectProjectile(cfg.projectile, damager);
			}

			Face2D(damager.transform.position - transform.position);
		}

		return true;
	}

	public override void OnFireEvent(AnimationEvent evt) {
		if (aiType == AIType.Bird) {
			return;
		}

		base.OnFireEvent(evt);
	}

	public override void OnAttack() {
		base.OnAttack();
		m_attackTimer = aiAttackInterval;
		SetAnimatorFloat("attack_anim_speed", 1f);
	}

	/// <summary>
	/// Stores the agent velocity and zeroes it; ResumeAgent restores it.
	/// </summary>
	public void PauseAgent() {
		m_lastVelocity = agent.velocity;
		agent.velocity = Vector3.zero;
		m_agentPaused = true;
	}

	public void ResumeAgent() {
		agent.velocity = m_lastVelocity;
		m_agentPaused = false;
	}

	public bool IsAgentPaused() {
		return m_agentPaused;
	}

	/// <summary>
	/// Shows the bar when forced or locked on by gamepad; otherwise shows it when wounded or
	/// carrying effects, and hides it in every other case.
	/// </summary>
	public void SetHealthBar(bool force = false) {
		if (InfobarController.Instance == null || life <= 0f || VikingSerialization.isDeserializing) {
			return;
		}

		if (force || (GamepadManualTargeting.Instance && GamepadManualTargeting.Instance.CurrentLockedTarget == this && isEnabled)) {
			InfobarController.Instance.SetVisibleHealthBar(this, enableLifebar, false);
			return;
		}

		if (!UnityUtils.FastApproximately(life, maximumLife, 0.01f) && life > 0f && isEnabled && !isHexed) {
			InfobarController.Instance.SetVisibleHealthBar(this, enableLifebar, false);
		} else if ((InfobarController.Instance.HasActiveRpgEffects(this) || m_effects.Count > 0) &&
			isEnabled && gameObject.activeSelf && Game.Instance && !Game.Instance.IsSwitchingWorlds && !isHexed) {
			InfobarController.Instance.SetVisibleHealthBar(this, enableLifebar, false);
		} else {
			InfobarController.Instance.HideHealtBar(this);
		}
	}

	new public bool isPinned {
		get {
			return m_pinPoint != null;
		}
	}

	new public Transform currentPinPoint {
		get {
			return m_pinPoint;
		}
	}

	new public bool tricksterShouldHide {
		get {
			return (aggresiveTimer > m_currentAggresiveDuration);
		}
	}

	new public SummonState summonState {
		get { return m_summonState; }
	}
	
	/// <summary>
	/// Backs the target with m_target so this class controls attacker links itself.
	/// </summary>
	public override Actor target {
		get {
			return m_target;
		}
	}

	/// <summary>
	/// The force flag is ignored, and the target is always set as non-manual, which clears
	/// hasManualTarget.
	/// </summary>
	public override void SetTarget(Actor target, bool force = false) {
		_SetTarget(target, false);
	}

	/// <summary>
	/// Keeps the target's attacker list in step: removes this pawn from the old target and adds it
	/// to the new one.
	/// </summary>
	public void _SetTarget(Actor target, bool manualTarget) {
		if (m_target && !target) {
			m_target._RemoveAttacker(this);
		} else if (!m_target && target) {
			target._AddAttacker(this);
		} else if (m_target != target) {
			m_target._RemoveAttacker(this);
			target._AddAttacker(this);
		}

		hasManualTarget = (manualTarget && target != null);
		m_target = target;
	}

	/// <summary>
	/// Fires the aggro delegate before assigning, even when the target is unchanged.
	/// </summary>
	public void ForceTarget(Actor target, bool manualTarget) {
		if(target != null && onAgroDelegate != null) {
			onAgroDelegate.Invoke();
		}

		_SetTarget(target, manualTarget);
	}

	public bool isSummonHidden {
		get { return m_summonState == SummonState.Hidden; }
	}

	/// <summary>
	/// Pawns that don't summon always count as summoned.
	/// </summary>
	public bool isSummoned {
		get { return (m_summonState == SummonState.Summoned || summons == false); }
	}

	public bool isSummoning {
		get { return m_summonState == SummonState.Summoning; }
	}

	public override ActorType type {
		get {
			if (ally) return ActorType.Ally;
			if (hostile) return ActorType.Enemy;
			return ActorType.NPC;
		}
	}
	
	/// <summary>
	/// Base permission plus an expired attack timer.
	/// </summary>
	public override bool canAttack {
		get {
			return base.canAttack && m_attackTimer <= 0.001f;
		}
		set {
			base.canAttack = value;
		}
	}

	public new bool isHostile {
		get { return hostile; }
		set { MakeHostile(value); }
	}

	public bool isSlave {
		get {
			return m_master != null;
		}
	}
	
	public AIController slave {
		get { return m_slave; }
		protected set { m_slave = value; }
	}

	public bool isHex {
		get {
			return m_hexMaster != null;
		}
	}

	public bool isHexed {
		get {
			return m_hexSlave != null;
		}
	}

	public AIController hexMaster {
		get {
			return m_hexMaster;
		}
	}

	public override bool isCastingInterruptable {
		get {
			return !isStampede && base.isCastingInterruptable;
		}
	}

	public override float _bluntResistance { get { return bluntResistance; } }
	public override float _bluntResistancePerLevel { get { return 0f; } }
	public override float _darkResistance { get { return darkResistance; } }
	public override float _darkResistancePerLevel { get { return 0f; } }
	public override float _divineResistance { get { return divineResistance; } }
	public override float _divineResistancePerLevel { get { return 0f; } }
	public override float _earthResistance { get { return earthResistance; } }
	public override float _earthResistancePerLevel { get { return 0f; } }
	public override float _fireResistance { get { return fireResistance; } }
	public override float _fireResistancePerLevel { get { return 0f; } }
	public override float _iceResistance { get { return iceResistance; } }
	public override float _iceResistancePerLevel { get { return 0f; } }
	public override float _lightningResistance { get { return lightningResistance; } }
	public override float _lightningResistancePerLevel { get { return 0f; } }
	public override float _pierceResistance { get { return pierceResistance; } }
	public override float _pierceResistancePerLevel { get { return 0f; } }
	public override float _poisonResistance { get { return poisonResistance; } }
	public override float _poisonResistancePerLevel { get { return 0f; } }
	public override float _slashResistance { get { return slashResistance; } }
	public override float _slashResistancePerLevel { get { return 0f; } }

	/// <summary>
	/// While blocking, turning eases from the normal speed to blockTurnSpeed over the first second:
	/// at 0.5 s it is halfway.
	/// </summary>
	public override float realTurnSpeed {
		get {
			if (isBlockingDamage) {
				// There is a timer we set on a block duration because now its not playing the whole animation during the block duration
				// So we need to instead start looping the block end animation
				return Mathf.Lerp(base.realTurnSpeed, blockTurnSpeed, Mathf.Clamp01(m_blockTimer));
			}
			float ret = base.realTurnSpeed;
			// Bird control
			if (birdMode == BirdMode.AirPlusLand && aiType == AIType.Bird) {
				ret += birdTurnSpeedBonus;
			}
			return ret;
		}
	}

	/// <summary>
	/// Example: interval 1 with a 0.8 difficulty modifier waits 0.8 seconds between attacks.
	/// </summary>
	public float aiAttackInterval {
		get {
			return attackInterval * GameStats.getDifficultyAttackIntervalModifier();
		}
	}
	
	public float blockEndTime {
		get; private set;
	}

	public bool blockCounterAttack {
		get; private set;
	}

	public bool isStampede {
		get; set;
	}

	public bool followPlayer {
		get {
			return m_followPlayer;
		}
		set {
			m_followPlayer = value;
		}
	}

	public float nextRetreatTime {
		get; set;
	}
	
	public VulnerableTrigger vulnerableTrigger {
		get; set;
	}
	
	public VulnerableStyle vulnerableStyle {
		get; set;
	}

	public bool hasManualTarget {
		get; private set;
	}

	public override bool isNavMeshBased {
		get {
			return aiType != AIType.Bird && _startedAsBird == false;
		}
	}

	/// <summary>
	/// A ragdoll is allowed under the platform cap, or always when the death FX has no wrecks or
	/// the pawn carries a slave.
	/// </summary>
	public override bool spawningRagdollAllowed {
		get {
			return RagDoll.activeCount < PlatformSettings.MaxRagdollsActive || 
					m_criticalDeathFXHasWrecks == false ||
					slave != null;
		}
	}

	public bool isNpc {
		get { return !isHostile && !ally; }
	}

	public bool isWaitingForResurrect {
		get {
			return m_waitingForResurrect;
		}
	}

	/// <summary>
	/// Only dead pawns can be fake dead; setting true starts either the owner-wait or the
	/// resurrectDelay timer, and false clears both.
	/// </summary>
	public override bool isFakeDead {
		get {
			if (isDead) { 
				return (m_resurrectionTimer > 0 || m_waitingForResurrect == true);
			}
			return false;
		}
		set {
			if (!value) {
				m_resurrectionTimer = 0;
				m_waitingForResurrect = false;
			} else {
				if (waitForResurrect) {
					m_waitingForResurrect = true;
					m_resurrectionTimer = 0;
				} else {
					m_waitingForResurrect = false;
					m_resurrectionTimer = resurrectDelay;
				}
			}
		}
	}

	/// <summary>
	/// Example: base 100, difficulty modifier 1.5, and for enemies a monster modifier 1.2, give
	/// 180.
	/// </summary>
	public override float maximumLife {
		get {
			var hpMod = base.maximumLife * GameStats.getDifficultyHPModifier(rpgCategory);

			if(type == ActorType.Enemy && Game.Instance) {
				hpMod *= Game.Instance.monsterHPModifier;
			}

			return hpMod;
		}
	}

	public override float realMoveSpeed {
		get {
			var ret = base.realMoveSpeed;
			//(if bird mode has land bonus, add it to moveSpeed)
			if (birdMode == BirdMode.AirPlusLand && aiType == AIType.Bird) {
				ret += birdMoveSpeedBonus;
			}
			return ret;
		}
	}

	public Vector3 previousPosition {
		get {
			return m_previousPosition;
		}
	}

	new public float attackTimer {
		get {
			return m_attackTimer;
		}
	}
	
	/// <summary>
	/// Writes the base data, then the actor-script block, then one storage record; Deserialize
	/// reads them back in the same order.
	/// </summary>
	public override bool Serialize(ref SaveList data) {

		if (!base.Serialize(ref data)) {
			return false;
		}

		SerializationStorage storage = new SerializationStorage();
		storage.set<float>("chaseDistance", this.chaseDistance);
		storage.set<float>("attackInterval", this.attackInterval);
		storage.set<float>("attackDistance", this.attackDistance);
		storage.set<float>("chaseSignalRadius", this.chaseSignalRadius);
		storage.set<int>("attackMask", this.attackMask.value);
		storage.set<bool>("initialyDead", this.initialyDead);
		// A summon in progress is saved as finished, so loading never resumes halfway through the
		// animation.
		if (m_summonState == SummonState.Summoning) {
			storage.set<SummonState>("summonState", SummonState.Summoned);
		} else {
			storage.set<SummonState>("summonState", m_summonState);
		}
		if (summons) {
			storage.set<bool>("summons", true);
		}
		if (ally) {
			storage.set<bool>("ally", true);
		}
		if (hostile) {
			storage.set<bool>("hostile", true);
		}
		if (followPlayer) {
			storage.set<bool>("followsPlayer", true);
		}
		if (hasManualTarget && m_target) {
			storage.set<string>("manualTarget", m_target.guid);
		}
		if (targettable != true) {
			storage.set<bool>("targettable", false);
		}
		if (master != null) {
			storage.set<string>("masterGUID", master.guid);
		}
		if (immunity != m_spawnImmunity) {
			storage.set<int>("immunity", immunity);
		}
		storage.set<float>("resurrectionTimer", m_resurrectionTimer);
		if (m_waitingForResurrect) {
			storage.set<bool>("waitingForResurrect", true);
		}

		// Serialize all component scripts
		var scripts = GetComponents<ActorScript>();
		if (scripts != null && scripts.Length > 0) {
			data.Add("<actor_scripts>");
			foreach (var s in scripts) {
				data.Add(s.GetType().Name);
				s.Serialize(ref data);
			}
			data.Add("</actor_scripts>");
		}

		var esr = GetComponent<EnemySetRandomizer>();
		if (esr) {
			uint packedConfig = esr.GetPackedConfig();
			storage.set<uint>("esr.conf", packedConfig);
		}

		var aer = GetComponent<AttackElementRandomizer>();
		if (aer) {
			uint packedConfig = aer.GetPackedConfig();
			storage.set<uint>("attackElementRandomizer.conf", packedConfig);
		}

		return Serialization.Serialize<SerializationStorage>(storage, ref data);
	}
	
	/// <summary>
	/// Restores state in the order Serialize wrote it, then reapplies roles, summon state, targets,
	/// master, position and immunity.
	/// </summary>
	public override bool Deserialize(ref SaveList data) {
		m_pinPoint = null;
		
		if (!base.Deserialize(ref data)) {
			return false;
		}
		
		// The script block is a start tag, then a type name and that script's data per script,
		// then an end tag.
		if (data.front as string == "<actor_scripts>") {
			// Pull initial tag
			string member = data.Pull() as string;

			// Find component script
			do {
				string script = data.Pull() as string;
				var comp = GetComponent(script) as ActorScript;

				// If no component script found, we need to skip whole block.
				if (comp) {
					comp.Deserialize(ref data);
				} else {
					member = data.Pull() as string;
				}
				
			} while (data.front as string != "</actor_scripts>");
			
			// Pull ending tag
			member = data.Pull() as string;
		}

		SerializationStorage storage;
		if ((storage = Serialization.Deserialize<SerializationStorage>(ref data)) != null) {
			summons = storage.contains("summons");
			chaseDistance = storage.get<float>("chaseDistance");
			attackInterval = storage.get<float>("attackInterval");
			attackDistance = storage.get<float>("attackDistance");
			chaseSignalRadius = storage.get<float>("chaseSignalRadius");
			followPlayer = storage.contains("followsPlayer");
			attackMask.value = storage.get<int>("attackMask");
			initialyDead = storage.get<bool>("initialyDead");
			targettable = storage.get<bool>("targettable", true);
			
			// Hostile is only written when true, so its absence means not hostile.
			bool isHostile = storage.get<bool>("hostile", false);
			MakeHostile(isHostile);

			m_resurrectionTimer = storage.get<float>("resurrectionTimer");
			m_waitingForResurrect = storage.get<bool>("waitingForResurrect", false);

			// Ally is reset before MakeAlly, since MakeAlly returns early when ally is already
			// set.
			ally = false;

			if (storage.contains("ally")) {
				MakeAlly();
			}
			
			// A non-trickster saved as summoned stops being a summoner, so it loads straight into
			// its final state.
			SummonState state = storage.get<SummonState>("summonState");
			if (state == SummonState.Summoned && isTrickster == false) {
				// Initial summons should always be correct because that way we might get into weird situations,
				// but we reset this on the save loading.
				summons = false;
				SetAnimatorBool("summons", false);
				SetSummonState(SummonState.Summoned);
			}

			if (summons) {
				SetSummonState(storage.get<SummonState>("summonState"));

				if (animator) {
					animator.enabled = true;

					// Tricksters restore their visible or hidden phase; other summoners restart
					// idle or the initial pose.
					if (m_summonState == SummonState.Summoned || m_summonState == SummonState.Summoning) {	
						animator.Play("idle");
						if (isTrickster) {
							TricksterEnable(null, transform.position);
						}
					} else if (m_summonState == SummonState.Hidden) {
						SetAnimatorBool("summons", true);

						if (isTrickster) {
							TricksterDisable(null);
							ShowAllRenderers(false);
						} else {
							animator.Play("initial_state", 0, 0f);
						}
					}
				}
				
				// Need to call it second time to setup events correctly
				SetSummonState(state);
			} 
			
			if (storage.contains("manualTarget")) {
				string id = storage.get<string>("manualTarget");
				Actor manual = Game.Instance.FindActorByGUID(id);

				_SetTarget(manual, true);
			}
			
			if (storage.contains("masterGUID")) {
				string id = storage.get<string>("masterGUID");
				AIController m = Game.Instance.FindActorByGUID(id) as AIController;
				JoinMaster(m);
			}

			// Reset the enemies to their startup positions.
			if (ally == false && hostile && m_startingTransformValid && enemyType != EnemyType.Boss) {
				transform.position = m_startingPosition;

				if (m_agent && m_agent.isActiveAndEnabled) {
					TeleportTo(transform.position);
				}
			}
			
			// Only the non-attackable sentinel makes the pawn unattackable; any other saved value
			// restores the spawn immunity.
			int savedImmunity = storage.get<int>("immunity", m_spawnImmunity);
			MakeAttackable(savedImmunity != NonAttackableImmunity);

			EnemySetRandomizer esr = GetComponent<EnemySetRandomizer>();
			if (esr && storage.contains("esr.conf")) {
				uint packedConfig = storage.get<uint>("esr.conf");
				esr.InitFromPackedConfig(packedConfig);
			}

			AttackElementRandomizer aer = GetComponent<AttackElementRandomizer>();
			if (aer && storage.contains("attackElementRandomizer.conf")) {
				uint packedConfig = storage.get<uint>("attackElementRandomizer.conf");
				aer.InitFromPackedConfig(packedConfig);
			}

			if(owner) {
				SetOwner(owner, ownerType);

				// An initially dead puppet is revived and then put back into fake death without
				// checking the owner.
				if(isDead && initialyDead) {
					Revive(true);
					m_life = 0;
					this.ProcessFakeDeath(false); 
				}
			}

			m_yPrevPos = transform.position.y;

			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Freezes or unfreezes a pawn that is alive or fake dead: animator speed, agent, collider and
	/// the ghost look; a dead pawn only gets the visual change.
	/// </summary>
	public void SetDreamFreeze(bool freez, bool applyVisualEffect = true) {
		if (!isDead || (m_resurrectionTimer > 0f || m_waitingForResurrect)) {
			if (bwu != null) {
				// A tiny non-zero speed keeps the animator in its pose instead of stopping it.
				bwu.speed = freez ? 0.000001f : 1f;
			}

			if (aiType != AIType.Bird && m_agent != null) {
				// During a time stop the agent goes back to its initial enabled state instead of
				// following the freeze.
				bool agentEnabled = draconite_time_stop.isTimeStopped ? _agentInitEnabled : !freez;

				if (draconite_time_stop.isTimeStopped && freez && m_agent && m_agent.isActiveAndEnabled) {
					m_agent.velocity = Vector3.zero;
				}

				if (_carvingObstacle != null) {
					_carvingObstacle.enabled = false;
				}

				if (isSummoned) {
					m_agent.enabled = agentEnabled;
				} else {
					m_agent.enabled = false;
				}
			}

			if (m_collider != null && !isDead) {
				m_collider.enabled = true;
			}

			isEnabled = !freez;

			if (!isDead && m_ragDoll != null) {
				m_ragDoll.SetBodiesEnabled(false, false, default(Vector3), 0f);
			}
		}

		if (freez && !isSummonHidden && applyVisualEffect) {
			ActivateVisualEffect(VisualEffectType.Ghost, true, true);
			SetMaterialFloat(Uniforms._PawnFactor, 0.5f);
		} else if (!freez) {
			ActivateVisualEffect(VisualEffectType.Ghost, false, false);
			SetMaterialFloat(Uniforms._PawnFactor, 1f);
		}
	}

	/// <summary>
	/// Reacts to entering the real world: real-world pawns wake and sync with a dream owner,
	/// dream-only pawns are deactivated, and pawns in both worlds retarget and swap shield FX.
	/// </summary>
	public override void SwitchToRealworld() {
		if (_switchedWorld == WorldType.REALWORLD) {
			return;
		}

		_switchedWorld = WorldType.REALWORLD;
		base.SwitchToRealworld();

		if (switcherType == WorldType.REALWORLD) {
			if (owner) {
				if (ownerType == OwnerType.DREAMVERSION || (ownerType == OwnerType.WEREWOLF && !isMaster)) {
					if (!isDead) {
						bool activate = true;
						if (owner.isDead && ownerType == OwnerType.DREAMVERSION) {
							activate = false;
						}

						if (activate) {
							gameObject.SetActive(true);
							if (ownerType == OwnerType.DREAMVERSION) {
								// Cooldowns and effect timers are copied to the owner so both
								// versions share them.
								owner.SyncSkillCooldown(m_skillStatuses);
								owner.SyncSkillEffectTimeLeft(gameObject, m_effects);
							}
						}
					}
				}
			}

			if (owner) {
				if (ownerType == OwnerType.DREAMVERSION || ownerType == OwnerType.WEREWOLF || owner.ownerType == OwnerType.WEREWOLF) {
					transform.position = owner.transform.position;
					transform.rotation = owner.transform.rotation;
				}
			}

			SetDreamFreeze(false, true);
			SetHealthBar(false);

			if (isDead) {
				if (m_agent != null) {
					m_agent.enabled = false;
				}
				SetTarget(null, false);
			}

			if (hasShield && shield > 0f && shieldWorldType == WorldType.REALWORLD) {
				if (m_shieldFx != null && m_shieldFx.IsFadedOut()) {
					m_shieldFx.OnSpawn();
				} else if (m_shieldFx == null && shieldFX.fx != null && isSummoned) {
					m_shieldFx = FX.Spawn<FX>(shieldFX.fx, GetBodyMarker(shieldFX.marker), true, true);
				}
			}
		} else if (switcherType == WorldType.DREAMWORLD) {
			gameObject.SetActive(false);
			isEnabled = false;
			SetHealthBar(false);
			DisableTrails();
		} else if (switcherType == WorldType.BOTH) {
			FindTarget(true);

			if (hasShield && shield > 0f && m_shieldFx != null && shieldWorldType == WorldType.DREAMWORLD) {
				m_shieldFx.FadeOut(FX.ComponentMask.All, 3f);
			} else if (shieldWorldType == WorldType.REALWORLD) {
				if (m_shieldFx != null && m_shieldFx.IsFadedOut()) {
					m_shieldFx.OnSpawn();
				} else if (m_shieldFx == null && shieldFX.fx != null && isSummoned) {
					m_shieldFx = FX.Spawn<FX>(shieldFX.fx, GetBodyMarker(shieldFX.marker), true, true);
				}
			}

			if (this is HexAIController && m_hexSlave == null && m_hexMaster == null) {
				InfobarController.Instance.HideHealtBar(this);
			}
		}

		StopAttackMove();
	}

	/// <summary>
	/// Mirror of SwitchToRealworld: real-world pawns freeze or hand over to their owner, and dream
	/// pawns become active where the camera can see them.
	/// </summary>
	public override void SwitchToDreamworld() {
		if (_switchedWorld == WorldType.DREAMWORLD) {
			return;
		}

		_switchedWorld = WorldType.DREAMWORLD;
		base.SwitchToDreamworld();

		if (switcherType == WorldType.REALWORLD) {
			isCasting = false;

			if (owner && (ownerType == OwnerType.DREAMVERSION || ownerType == OwnerType.WEREWOLF)) {
				gameObject.SetActive(false);
				if (ownerType == OwnerType.DREAMVERSION) {
					owner.SyncSkillCooldown(m_skillStatuses);
					owner.SyncSkillEffectTimeLeft(gameObject, m_effects);
				}
			} else {
				SetDreamFreeze(true, true);
			}

			DisableTrails();

			if (hasShield && shield > 0f && m_shieldFx != null && shieldWorldType == WorldType.REALWORLD) {
				m_shieldFx.FadeOut(FX.ComponentMask.All, 3f);
			}
		} else if (switcherType == WorldType.DREAMWORLD && (!isDead || isFakeDead)) {
			if (ShouldBeVisible() && !isHexed) {
				gameObject.SetActive(true);
			}

			if (owner) {
				if (ownerType == OwnerType.DREAMVERSION || ownerType == OwnerType.WEREWOLF || owner.ownerType == OwnerType.WEREWOLF) {
					transform.position = owner.transform.position;
					transform.rotation = owner.transform.rotation;
				}
			}

			SetDreamFreeze(false, true);
			SetHealthBar(false);

			if (this is HexAIController && m_hexSlave == null && m_hexMaster == null) {
				gameObject.SetActive(false);
				InfobarController.Instance.HideHealtBar(this);
			}
		} else if (switcherType == WorldType.BOTH) {
			FindTarget(true);

			if (hasShield && shield > 0f) {
				if (shieldWorldType == WorldType.REALWORLD && m_shieldFx != null) {
					m_shieldFx.FadeOut(FX.ComponentMask.All, 3f);
				} else if (shieldWorldType == WorldType.DREAMWORLD) {
					if (m_shieldFx != null && m_shieldFx.IsFadedOut()) {
						m_shieldFx.OnSpawn();
					} else if (m_shieldFx == null && shieldFX.fx != null && isSummoned) {
						m_shieldFx = FX.Spawn<FX>(shieldFX.fx, GetBodyMarker(shieldFX.marker), true, true);
					}
				}
			}

			if (this is HexAIController && m_hexSlave == null && m_hexMaster == null) {
				InfobarController.Instance.HideHealtBar(this);
			}
		}

		StopAttackMove();
	}

	/// <summary>
	/// Applies the current world straight away: a real-world pawn in the dream world is frozen, and
	/// a dream pawn in the real world is deactivated.
	/// </summary>
	public override void RegisterSwitchable() {
		base.RegisterSwitchable();

		if (switcher == WorldType.REALWORLD && Game.isDreamworld) {
			SetDreamFreeze(true, true);
		} else if (switcher == WorldType.DREAMWORLD && !Game.isDreamworld) {
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Moves the pawn between enemy and NPC, also ending ally status, and updates Game lists,
	/// layers, outline and target.
	/// </summary>
	public void MakeHostile(bool state) {
		if (hostile == state && !ally)
			return;

		if(ally)
			Game.Instance._RemoveAlly(this, false);

		ally = false;
		hostile = state;

		// reset target outline
		SetOutline(false);

		ResetQueuedCast();

		if(hostile) {
			Game.Instance._RemoveNPC(this, false);

			bool visible = true;
			if(switcherType == WorldType.DREAMWORLD && !Game.isDreamworld) {
				visible = false;
			}
			if(visible)
			Game.Instance._AddEnemy(this);

			if ((summons && summonState == SummonState.Summoned) || summons == false) {
				Game.Instance._AddPriorityObject(this);
			}

			ChangeColliderLayerRecursive(transform, "enemy");

			gameObject.GetComponent<Outline>().color = Outline.OutlineColor.Enemy;
			SetHealthBar();
		} else {
			Game.Instance._AddNPC(this);
			Game.Instance._RemoveEnemy(this, false);
			Game.Instance._RemovePriorityObject(this);
			if(npcIgnoreCamera) {
				ChangeMeshLayersRecursive(transform, "npc_ignore_camera");
			} else {
				ChangeMeshLayersRecursive(transform, "npc");
			}
			
			gameObject.GetComponent<Outline>().color = Outline.OutlineColor.NPC;
		}

		SetTarget(null);
	}

	/// <summary>
	/// Turns the pawn into an ally: removes it from the enemy or NPC list, sets both flags and
	/// stops any cast.
	/// </summary>
	public void MakeAlly() {
		if (ally) {
			return;
		}

		if (hostile) {
			Game.Instance._RemoveEnemy(this, false);
			Game.Instance._RemovePriorityObject(this);
		} else {
			Game.Instance._RemoveNPC(this, false);
		}

		hostile = true;
		ally = true;

		// reset target outline
		SetOutline(false);

		Game.Instance._AddAlly(this);
		ChangeColliderLayerRecursive(transform, "ally");

		gameObject.GetComponent<Outline>().color = Outline.OutlineColor.NPC;

		EnableAllyHealthBar();

		// Stop all casts as well
		isCasting = false;
		ResetQueuedCast();

		SetTarget(null);
	}

	// allied monsters use the monster infobar instead of the ally infobar
	public void EnableAllyHealthBar() {
		var ai = gameObject.GetComponent<AIController>();
		if(ai != null) {
			if (ai.ally)
				SetHealthBar(true);
			else
				SetHealthBar(false);
		}
	}

	public void MakeTargettable(bool _targettable) {
		targettable = _targettable;
	}

	/// <summary>
	/// Runs once until OnPlayerRespawned clears the flag.
	/// </summary>
	public void FadeInXray() {
		if (m_xrayFadedIn == false) {
			m_xrayFadedIn = true;
			StartCoroutine(XRayFadeIn(1f));
		}
	}

	public void RestoreBlocking() {
		if (!bwu) {
			return;
		}
		
		ResetAnimatorTrigger("blocking_end");
		ResetAnimatorTrigger("blocking_hit");
		SetAnimatorTrigger("blocking_start");
	}

	/// <summary>
	/// Auto-block only when not attack-moving, blocking, channeling or stunned, at least one second
	/// after the last block ended, and on the blockChance roll.
	/// </summary>
	public bool TryStartBlockingDamage(GameObject damager) {
		if (isChanneling) {
			return false;
		}

		if (damager) {
			var raGiver = damager.GetComponent<RPGActor> ();
			if (raGiver && raGiver.isRaging) { 
				// Do not grant raging ID players that throw you into ragdoll cinematics.
				return false;
			}
		}

		// Check autoblock
		if (isAttackMove == false && isBlockingDamage == false && 
			isStunned == false && (Time.realtimeSinceStartup - blockEndTime) > 1.0f && UnityEngine.Random.Range(0, 100) < blockChance) {

			if (damager) {
				Face2D(damager.transform.position - transform.position);
			}

			BlockDamage(true);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Replaces this pawn with a hex actor for the given duration: spawns it at this spot, copies
	/// life and settings through SetAsHex, and hides this pawn; returns null when refused.
	/// </summary>
	public Actor Hex(float duration, bool pumpkinHex = false) {
		GameObject pumpkinHexActor = null;
		if (pumpkinHex) {
			pumpkinHexActor = Game.Instance.GetRandomPumpkinHex();
		}

		var hexadention = pumpkinHex ? pumpkinHexActor : Game.Instance.hexActor;
		// Refused when there is no hex prefab, the pawn is dead, already a hex or already hexed.
		if (hexadention == null || isDead || isHex || m_hexSlave) {
			return null;
		} else if (IsImmuneAgainst(ImmunityType.Hex) || aiType == AIType.Bird) {
			// You cannot hex this monster type.
			InfobarController.Instance.AddInfobarText(this, GFLanguageManager.GetTextValue(203929), GuiInfoBarText.TextType.Info);
			return null;
		} else if (UnityEngine.Random.Range(0, 100) < hexImmunityPercent) {
			// Hex failure chance.
			InfobarController.Instance.AddInfobarText(this, GFLanguageManager.GetTextValue(203929), GuiInfoBarText.TextType.Info);
			return null;
		}

		var safeLocation = transform.position;
		StopAttackMove();

		// Stop agent before we start this magic.
		if (m_agent.isActiveAndEnabled) {
			m_agent.Stop();
			m_agent.ResetPath();
		} 
		
		// The current occlusion override is kept so UnHex can restore it.
		m_hexOverrideIgnoreOcclussion = overrideIgnoreOcclusion;
		overrideIgnoreOcclusion = true;

		// Should use the flying hex actor type based on the aiType of the master
		var slave = Game.Spawn(
			(aiType == AIType.Bird) ? Game.Instance.hexActorFlying : hexadention,
			safeLocation, 
			transform.forward).gameObject;

		slave.transform.position = safeLocation;
		slave.transform.rotation = transform.rotation;
		
		m_hexSlave = slave.GetComponent<AIController>();
		
		if (pumpkinHex) {
			// Alt world setup
			m_hexSlave.switcherType = switcherType;
			if (Game.isDreamworld) {
				m_hexSlave.SwitchToDreamworld();
			} else {
				m_hexSlave.SwitchToRealworld();
			}
		}

		// Setup health of hex
		var h = m_hexSlave as HexAIController;
		if (h) {
			h.maximumLife = maximumLife;
		}

		// Turn off pawn material trails.
		if (m_trails != null) {
			for (int i = 0; i < m_trails.Length; ++i) {
				if (m_trails[i]) 
					m_trails[i].Deactivate();
			}
		}

		isEnabled = false;
		gameObject.SetActive(false);
		
		var fx = pumpkinHex ? Game.Instance.hexPumpkinFX : Game.Instance.hexFX;
		if (fx) {
			FX.Spawn(fx, bodyCenter);
		}
		
		// Fix Bind shields by disabling and enabling shield fx
		slave.SetActive(false);
		slave.SetActive(true);
		
		m_hexSlave.startingPosition = safeLocation;
		m_hexSlave.TeleportTo(safeLocation);
		
		// Force invoke FX
		m_hexSlave.m_previousPosition = safeLocation;

		// Start waiting game object activation
		Game.DoCoroutine(HexImpl(m_hexSlave, safeLocation, this, duration, pumpkinHex));
		InfobarController.Instance.AddInfobarText(this, GFLanguageManager.GetTextValue(204246), GuiInfoBarText.TextType.Info);

		// Indicate when disabled that the object will restore with a pumpkin fx or a regular fx.
		_wasPumpkinHexed = pumpkinHex;
		
		return m_hexSlave;
	}
	
	/// <summary>
	/// SetAsHex waits a frame so the spawned actor has finished enabling, and the second teleport
	/// waits another frame.
	/// </summary>
	IEnumerator HexImpl(Actor hex, Vector3 pos, AIController master, float dur, bool pumpkin = false) {
		// Wait till next frame.
		yield return new WaitForEndOfFrame();
		
		(hex as AIController).SetAsHex(master, dur, pos, pumpkin);
		
		yield return new WaitForEndOfFrame();
		
		hex.TeleportTo(pos);
	}

	/// <summary>
	/// After the base revive, layers and GUI are restored and the off-screen timer and aura reset.
	/// </summary>
	public override bool Revive(bool onlyWhenDead = true) {

		if (base.Revive(onlyWhenDead) == false) {
			return false;
		}

		if (isHostile) {
			ChangeMeshLayersRecursive(transform, "enemy");
		} else if (npcIgnoreCamera) {
			ChangeMeshLayersRecursive(transform, "npc_ignore_camera");
		} else {
			ChangeMeshLayersRecursive(transform, "npc");
		}

		// Create minimap marker for alive enemies.
		CreateGUI();

		m_deathOffScreenTime = 0.0f;

		if (auraFromStart) {
			EnableAura(aura, auraPoint);
		}

		return true;
	}

	// Called by player on respawn event
	public void OnPlayerRespawned() {
		m_xrayFadedIn = false;
		Game.SetXRayEnabled(gameObject, false);
	}

	/// <summary>
	/// Resets a pawn to its spawn state: movement, obstacles, fear and stampede, life, coroutines,
	/// summon state and animator triggers, then rejoins its master.
	/// </summary>
	public override void Respawn() {
		m_pinPoint = null;		

		gameObject.SetActive(true);

		if (m_agent) {
			m_agent.enabled = true;
			StopMovement(false);
		}

		if (m_obstacles != null) {
			foreach (var o in m_obstacles) {
				o.enabled = true;
			}
		}
		
		m_targetDirection = transform.forward;
		m_turnVelocity = 0.0f;
		m_sinkDepth = 0.0f;
		
		isAttackMove = false;
		isFear = false;
		fearTimer = 0;
		isStampede = false;
		
		m_currentSinkArea = null;
		m_currentExposureArea = null;
		
		// Revive runs before base.Respawn; StopAllCoroutines afterwards also ends any sink
		// coroutine.
		Revive(true);

		base.Respawn();
		
		StopAllCoroutines();
		
		if (bwu) {
			bwu.enabled = true;
		}

		if (summons) {
			SetSummonState(SummonState.Hidden);
		}

		if (bwu) {
			SetAnimatorBool("summons", summons);
			
			ResetAnimatorTrigger("death");
			ResetAnimatorTrigger("hit");
			ResetAnimatorTrigger("summon");
			ResetAnimatorTrigger("chase");
			ResetAnimatorTrigger("return_to_start");
			ResetAnimatorTrigger("idle");
			ResetAnimatorTrigger("attack");
			ResetAnimatorTrigger("cast");
			ResetAnimatorTrigger("cast_interupt");
			ResetAnimatorTrigger("tactic");
			ResetAnimatorTrigger("patrol");
			ResetAnimatorTrigger("bored");
			ResetAnimatorTrigger("fear");
			ResetAnimatorTrigger("retreat");
			
			bwu.Play("initial_state", -1, 0f);
		}

		if (master != null) {
			JoinMaster(master);
		}
		
		SetTarget(null);
	}

	/// <summary>
	/// Non-attackable sets the sentinel immunity, disables colliders and hides the bar; attackable
	/// restores the spawn immunity; both cancel casting.
	/// </summary>
	public void MakeAttackable(bool attackable = true) {
		if (attackable) {
			immunity = m_spawnImmunity;
		} else {
			immunity = NonAttackableImmunity;
			// Hide all healthbars on non attackable
			if (InfobarController.Instance) InfobarController.Instance.HideHealtBar(this);
		}
		
		var colliders = GetComponents<Collider>();
		for(var i = 0; i < colliders.Length; i++) {
			colliders[i].enabled = attackable;
		}
		
		isCasting = false;
	}

	public bool IsAttackable() {
		return !(immunity == NonAttackableImmunity);
	}

	public bool IsInjured() {
		return life < maximumLife;
	}

	/// <summary>
	/// A dummy is unattackable with its agent off, and optionally its animator too.
	/// </summary>
	public void MakeDummy(bool dummy, bool includeAnimator) {
		MakeAttackable(!dummy);
		
		if (m_agent) {
			m_agent.enabled = !dummy;
		}
		if (includeAnimator && bwu) {
			bwu.enabled = !dummy;
		}
	}

	public void Summon() {
		if (!summons) return;
		SetSummonState(SummonState.Summoning);
		if (onSummoningDelegate != null) {
			onSummoningDelegate();
		}
	}
	
	public override void RemoveFromScene() {
		m_deathSinkCoroutine = null;
		
		Game.Instance._RemoveDeadEnemy(this);
		RemoveHexMasterFromScene();
		m_hexSlave = null;
		base.RemoveFromScene();
	}

	/// <summary>
	/// intParameter 1 starts the vulnerable animation and any other value ends it.
	/// </summary>
	public void OnVulnerableEvent(AnimationEvent evt) {
		// Use this check to fix #24873
		if (!CheckAnimationEventValidity(evt)) {
			return;
		}
		SetVulnerable((evt.intParameter == 1));
	}
	
	public void SetVulnerable(bool enabled) {
		if (bwu) {
			ResetAnimatorTrigger("vulnerable");
			ResetAnimatorTrigger("vulnerable_end");
			SetAnimatorTrigger((enabled ? "vulnerable" : "vulnerable_end"));
		}
	}
	
	/// <summary>
	/// Enabled keeps life at or above 1 and can add the healing vulnerable phase; disabled clears
	/// both.
	/// </summary>
	public void SetImmortal(bool enabled, bool healsDuringVulnerable) {
		if (enabled) {
			minimumLife = 1f;
			if (healsDuringVulnerable) {
				vulnerableTrigger = VulnerableTrigger.OnMinimumLife;
				vulnerableStyle = VulnerableStyle.Heal;
			}
		} else {
			minimumLife = 0f;
			vulnerableTrigger = VulnerableTrigger.None;
			vulnerableStyle = VulnerableStyle.None;
		}
	}

	public override void _InitializeNavMeshKnockback(ref NavMeshKnockbackData data) {
		base._InitializeNavMeshKnockback(ref data);
		
		m_knockbackHitAllies.Clear();
	}
	
	/// <summary>
	/// While the knockback is still moving, scatter damage hits each enemy near the segment from
	/// the old to the new position once.
	/// </summary>
	public override bool _ProcessNavMeshKnockback(ref NavMeshKnockbackData data) {
		var oldPos = transform.position;
		
		if (base._ProcessNavMeshKnockback(ref data) == false)
		{
			if (_knockbackConfig.scatterDamage > 0.01f) {
				var enemies = new List<AIController>(Game.Instance.enemies);
				for (int i = 0; i < enemies.Count; ++i) {
					var enemy = enemies[i];
					if (enemy == this || enemy.isDead || m_knockbackHitAllies.Contains(enemy))
						continue;

					// Example: inner spheres of 0.5 and 0.5 plus 0.5 give a reach of 1.5, so
					// squared distances up to 2.25 are hit.
					float radius = Utils.Squared(GetInnerSphere() + enemy.GetInnerSphere() + 0.5f);
					float dist = Utils.DistancePointSegmentSq(enemy.transform.position, oldPos, transform.position);
					if (dist <= radius) {
						m_knockbackHitAllies.Add(enemy);
						enemy.DealDamage(_knockbackConfig.scatterDamage, gameObject, DamageConfig.light);
					}
				}
			}
			
			return false;
		}
		
		return true;
	}

	public void SetLevel() {
		m_level = Game.Instance.defaultMonsterLevel;
		if(GameStats.isGamePlus) {
			m_level += Game.GamePlusLevelAddition;
		}
	}
	
	public void StartBirdTrails() {
		for (int i = 0; i < m_trails.Length; ++i) {
			Xft.XWeaponTrail trail = m_trails[i];
		 	if (trail.gameObject.activeSelf == false) {
		   		trail.ResetInit();
		  	}
			trail.gameObject.SetActive(true);
			trail.Activate(); 
		}
	}
	
	public void StopBirdTrails() {
		for (int i = 0; i < m_trails.Length; ++i) {
		    Xft.XWeaponTrail trail = m_trails[i];
		    trail.StopSmoothly(0.4f);
		}
	}
	
	/// <summary>
	/// Ramps emission by 1.3 per second, from near 0 to 1 in about 0.77 s, kept just above zero.
	/// </summary>
	public void ApplyShieldBlockEmissionIntensity(bool inc) {
		if (m_blockShield) {
			m_blockShieldIntensity = Mathf.Clamp((m_blockShieldIntensity + (Time.deltaTime * 1.3f) * (inc ? 1f : -1f)), 0.00001f, 1f);
			_SetBlockShieldIntensity(m_blockShieldIntensity);
		}
	}

	public void ResetShieldBlockEmissionIntensity() {
		if (m_blockShield) {
			m_blockShieldIntensity = 0.0f;
			_SetBlockShieldIntensity(m_blockShieldIntensity);
		}
	}

	/// <summary>
	/// Sets this spawned actor up as the hex of master: same life fraction, copied loot and
	/// category, and a fear timer one second longer than the hex.
	/// </summary>
	public void SetAsHex(AIController master, float duration, Vector3 spawnPosition, bool pumpkin = false) {
		// Example: master at 60 of 120 gives 0.5, so a hex with 80 maximum life starts at 40.
		float q = master.life / master.maximumLife;

		RestoreLayers();

		this.life = 0;
		Revive(true);

		this.life = maximumLife * q;
		if (master.aiType != AIType.Bird) {
			StopMovement(false);
			m_agent.enabled = true;
		}

		m_hexMaster = master;
		m_hexSlave = null;
		m_hexDuration = duration;
		overrideIgnoreOcclusion = true;
		if (master) {
			master.m_hexSlave = this;
		}

		deathSinkDelay = master.deathSinkDelay;
		deathSinkDuration = master.deathSinkDuration;
		deathSinkSpeed = master.deathSinkSpeed;
		dropSouls = master.dropSouls;
		specificItems = master.specificItems;
		dropGoldChance = master.dropGoldChance;
		dropGoldNum = master.dropGoldNum;
		goldMultiplier = master.goldMultiplier;
		enemyType = master.enemyType;
		rpgCategory = master.rpgCategory;

		summons = false;
		ResetAnimatorTrigger("idle");
		bwu.speed = 1.0f;
		
		// This is important to have this set for hexActor
		transform.position = master.transform.position;
		transform.rotation = master.transform.rotation;
		
		TeleportTo(spawnPosition);
		
		if (!pumpkin) { 
			if (master.aiType == AIType.Bird) {
				aiType = master.aiType;
				SetAnimatorTrigger("patrol");
			} else {
				aiType = AIType.Following;
				SetAnimatorTrigger("fear");
			}
		}

		//If actor being hexed has target. its infobar should go. Hexed actor should get lifebar if masters health under 100%
		InfobarController.Instance.HideHealtBar(master);
		if(InfobarController.Instance && q <= 0.99f) {
			SetHealthBar();
		}
		
		if (m_agent && m_agent.isActiveAndEnabled) {
			m_agent.Warp(spawnPosition);
		}
		
		switch (switcherType) {
			case WorldType.REALWORLD:
				isEnabled = !Game.isDreamworld;
				break;
			case WorldType.DREAMWORLD:
				isEnabled = Game.isDreamworld;
				break;
			case WorldType.BOTH:
				isEnabled = true;
				break;
		}
		
		if (!pumpkin) {
			fearTimer = duration + 1;
		}
		
		// Force not landing for boars.
		m_yPrevPos = master.transform.position.y;
	} 

	/// <summary>
	/// Ends the hex: the master takes the hex actor's life fraction and position, the hex actor is
	/// removed, and the world state is reapplied.
	/// </summary>
	public void UnHex() {
		if (!m_hexSlave) {
			return;
		}

		float hp = m_hexSlave.life / m_hexSlave.maximumLife;
		life = maximumLife * hp;

		// Unhide master character
		gameObject.SetActive(true);

		// Recalculate orientation
		TeleportTo(m_hexSlave.transform.position);
		gameObject.transform.rotation = m_hexSlave.transform.rotation;
		
		overrideIgnoreOcclusion = m_hexOverrideIgnoreOcclussion;
		
		float nhp = life / maximumLife;

		// If slave enemy was dead when health restored - we need to manually remove his healthbar here.
		InfobarController.Instance.HideHealtBar(m_hexSlave);
		
		if(InfobarController.Instance && nhp <= 0.99f) {
			SetHealthBar();
		}

		// Remove slave form scene
		m_hexSlave.m_hexMaster = null;
		m_hexSlave.RemoveFromScene();
		m_hexSlave = null;

		// Unhide and move master
		var fx = _wasPumpkinHexed ? Game.Instance.hexPumpkinFX : Game.Instance.hexFX;
		if (fx) {
			FX.Spawn(fx, bodyCenter);
		}

		switch (switcherType) {
			case WorldType.REALWORLD:
				isEnabled = !Game.isDreamworld;
				break;
			case WorldType.DREAMWORLD:
				isEnabled = Game.isDreamworld;
				break;
			case WorldType.BOTH:
				isEnabled = true;
				break;
		}

		// Re-restore freeze when being unhexed. Because you could just unhex an enemy going through the cube from the other world.
		if (Game.isDreamworld) {
			SwitchToDreamworld();
		} else {
			SwitchToRealworld();
		}
	}
	
	public void SetNavAgentEnabled(bool enabled) {
		if (m_agent == null)
			return;

		m_agent.enabled = enabled;
	}
	
	public void SetParent(GameObject parent) {
		if (parent) {
			gameObject.transform.SetParent(parent.transform);
		} else {
			gameObject.transform.SetParent(null);
		}
	}
	
	public void SetEnabled(bool enabled) {
		this.enabled = enabled;
	}

	public void AwardExperience(GameObject who) {
		if (who && who.GetComponent<PlayerController>()) {
			GameStats.AddExperience(GetKillExperience(), false);
		}
	}
	
	/// <summary>
	/// 10 × 1.6 raised to level + 1, times the category factor: level 2 Normal gives 10 × 4.096 ×
	/// 0.5 = 20.48, so 20.
	/// </summary>
	public uint GetKillExperience() {
		float value = 10;
		
		// Dividing experience by too much...
		for (var i = 0; i < level; ++i) {
			value *= 1.6f;
		}
		value *= 1.6f;

		switch (rpgCategory) {
			case RPGCategory.Minion: value *= 0.2f; break;
			case RPGCategory.Normal: value *= 0.5f; break;
			case RPGCategory.Veteran: value *= 1.2f; break;
			case RPGCategory.MiniBoss: value *= 2.0f; break;
			case RPGCategory.Boss: value *= 8.0f; break;
		}
		
		return (uint) value;
	}
	
	public uint GetDropSoulNum() {
		switch (rpgCategory) {
			case RPGCategory.Minion: return 1;
			case RPGCategory.Normal: return 2;
			case RPGCategory.Veteran: return 3;
			case RPGCategory.MiniBoss: return 5;
			case RPGCategory.Boss: return 10;
		}
		
		return 1;
	}
	
	public void AddPuppet(AIController puppet) {
		if (m_puppets.Contains(puppet) == false) {
			m_puppets.Add(puppet);
		}
	}
	
	/// <summary>
	/// Revenant owners add this pawn to their puppet list so they can resurrect it.
	/// </summary>
	public void SetOwner(AIController newOwner, OwnerType type) {
		owner = newOwner;
		ownerType = type;
		
		if (ownerType == OwnerType.REVENANT && owner) {
			owner.AddPuppet(this);
		}
	}
	
	public void OnReviveEvent(AnimationEvent evt) {
		m_agent.enabled = true;
		SetXRayEnabled(true);
		Revive();
	}
	
	/// <summary>
	/// Coroutine that waits the delay, pausing while time is stopped, then resurrects.
	/// </summary>
	public IEnumerator WerewolfResurrect(float delay) {
		var timer = 0f;
		while (timer < delay) {
			if (!draconite_time_stop.isTimeStopped) { 
				timer += Time.deltaTime;
			}
			yield return new WaitForEndOfFrame();
		}

		Resurrect();
	}

	/// <summary>
	/// Restores full life and plays the resurrect trigger; a werewolf puppet whose owner is dead is
	/// only cleared.
	/// </summary>
	public void Resurrect() {
		if (owner && owner.isDead && ownerType == OwnerType.WEREWOLF && isMaster == false) {
			m_resurrectionTimer = 0;
			m_waitingForResurrect = false;
			return;
		}

		if (ownerType == OwnerType.WEREWOLF) {
			FadeIn(1f);
			m_agent.enabled = true;
			
			// Apply passive effect on master again if he has one
			if (passiveEffectOnMaster != null && owner && owner.isMaster) {
				owner.RemoveRPGEffect(passiveEffectOnMaster, gameObject);
				owner.AddRPGEffect(passiveEffectOnMaster, gameObject);
			}
		}
		
		m_life = maximumLife;
		m_resurrectionTimer = 0;
		m_waitingForResurrect = false;
		bwu.SetTrigger("resurrect");
		bwu.ResetTrigger("fake_death");
		
		if (onResurrectDelegate != null) {
			onResurrectDelegate();
		}
	}
	
	public void ResurrectAllPuppets() {
		for (int i = 0; i < m_puppets.Count; ++i) {
			m_puppets[i].Resurrect();
		}
	}

	/// <summary>
	/// Resurrects a rounded-up share of the dead puppets in list order: 3 dead and 0.5 revive 2.
	/// </summary>
	public void ResurrectPuppets(float percentage, List<AttachFx> attachFx) {
		int totalDead = 0;
		for (int i = 0; i < m_puppets.Count; ++i) {
			if (m_puppets[i].isDead) {
				totalDead++;
			}
		}
		if (totalDead == 0) {
			return;
		}
		var toRespawn = Mathf.CeilToInt(totalDead * percentage);
		for (int i = 0; i < m_puppets.Count; ++i) {
			if (toRespawn <= 0) {
				break;
			}
			if (m_puppets[i].isDead) {
				m_puppets[i].Resurrect();
				
				foreach (var a in attachFx) {
					var bone = RPGSkill.GetAttachTransform(m_puppets[i], a.attach);
					FX.Spawn(a.fx, bone, a.stay);
				}
				
				toRespawn--;
			}
		}
	}

	public bool IsAnyPuppetDead() {
		for (int i = 0; i < m_puppets.Count; ++i) {
			if (m_puppets[i].isDead) {
				return true;
			}
		}
		return false;
	}
	
	public void PlayCustomIdleAnimation(int index) {
		bwu.SetTrigger("custom_idle");
		bwu.SetInteger("custom_idle_index", index);
	}
	
	/// <summary>
	/// When unpausing while the game is still paused, animation and particles are sped up by the
	/// inverse pause factor: a factor of 0.1 gives 10×.
	/// </summary>
	public override void SetPaused(bool paused) {
		base.SetPaused(paused);
	
		// Fix cursed cultist animation speed to 0 after dialog.
		if (!paused && Game.Instance.paused) {
			var effectivePauseFactor = 1f / Mathf.Max(Game.Instance.pauseFactor, 0.0001f);

			_animatorPausedSpeed = bwu.speed;
			bwu.speed *= effectivePauseFactor;
			var ffx = GetComponentsInChildren<FX>(true);
			foreach (var fx in ffx) {
				fx.SetParticleSpeed(effectivePauseFactor);
			}
		} else if (!paused) {
			bwu.speed = _animatorPausedSpeed;
			var ffx = GetComponentsInChildren<FX>(true);
			foreach (var fx in ffx) {
				fx.SetParticleSpeed(1f);
			}
		}
	}
	
	/// <summary>
	/// Copies cooldowns from matching skill instances in the other list.
	/// </summary>
	public void SyncSkillCooldown(MultiMap<RPGSkill, RPGSkillStatus> skillStatuses) {
		if (skillStatuses == null || m_skillStatuses == null) {
			return;
		}
		
		HashSet<RPGSkillStatus> skillStatusValues = null;
		foreach (var kv in skillStatuses) {
			if (m_skillStatuses.TryGetValue(kv.Key, out skillStatusValues)) {
				foreach (var src in kv.Value) {
					foreach (var dest in skillStatusValues) {
						if (src != null && dest != null && src.instance == dest.instance) {
							dest.cooldownLeft = src.cooldownLeft;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Copies remaining time of effects from the given source that share an effect guid.
	/// </summary>
	public void SyncSkillEffectTimeLeft(GameObject source, MultiMap<GameObject, RPGEffectStatus> _statuses)
	{
		if (_statuses == null || m_effects == null)
			return;
		
		var destStatuses	= m_effects.GetValues(source, false);
		var srcStatuses		= _statuses.GetValues(source, false);

		if (destStatuses != null && srcStatuses != null)
		{
			foreach (var dest in destStatuses)
			{
				foreach (var src in srcStatuses)
				{
					if (dest.effect.guid == src.effect.guid) {
						dest.timeLeft = src.timeLeft;
					}
				}
			}
		}
	}

	public void InitializeWerewolf() {
		if (passiveEffectOnMaster != null && owner && owner.isMaster && ownerType == OwnerType.WEREWOLF && !_werewolfInit) {
			_werewolfInit = true;
			owner.AddRPGEffect(passiveEffectOnMaster, gameObject);
		}
	}

	/// <summary>
	/// Allies pick enemies; hostiles pick allies, then objects or other enemies if those layers are
	/// in the attack mask and nothing was found; everything else picks enemies.
	/// </summary>
	protected override brireto.IPickable[] GetTargetableArray(float range, float angle, Vector3 forward, Actor.PickSortType sort, out int size) {
		if (type == ActorType.Ally) {
			return this.PickCollidersFromArray<AIController>(range, angle, forward, ref Game.Instance.enemies, sort, out size, attackOrigin);
		} else if (isHostile) {
			brireto.IPickable[] cs = this.PickCollidersFromArray<PawnController>(range, angle, forward, ref Game.Instance.allies, sort, out size, attackOrigin);
			if (size == 0 && UnityUtils.IsInLayer(LayerMask.NameToLayer("object"), attackMask)) {
				cs = this.PickCollidersFromArray<ObjectController>(range, angle, forward, ref Game.Instance.objects, sort, out size, attackOrigin);
			}
			if (size == 0 && UnityUtils.IsInLayer(gameObject.layer, attackMask)) {
				cs = this.PickCollidersFromArray<AIController>(range, angle, forward, ref Game.Instance.enemies, sort, out size, attackOrigin);
			}
			return cs;
		}

		return this.PickCollidersFromArray<AIController>(range, angle, forward, ref Game.Instance.enemies, sort, out size, attackOrigin);
	}

	protected override void HideAllVisualEffects() {
		base.HideAllVisualEffects();
		_HideMaterialsFromVisualffects();
	}
	
	protected override void HideVisualEffects(VisualEffectType type) {
		base.HideVisualEffects(type);
		_HideMaterialsFromVisualffects();
	}
	
	protected void _HideMaterialsFromVisualffects() {
		if (m_originalMaterials == null) {
			return;
		}
		
		foreach (var kv in m_originalMaterials) {
			if (kv.Key != null && kv.Value != null) {
				kv.Key.sharedMaterials = kv.Value;
			}
		}
	}

	/// <summary>
	/// Shows the trickster at position facing the target, makes it attackable and starts a new
	/// aggressive phase; skipped when dead or mid-summon.
	/// </summary>
	protected void TricksterEnable(Actor target, Vector3 position) {
		// DO NOT do this when dead or when already enabled
		if (isDead || (summons && m_summonState == SummonState.Summoning)) {
			return;
		}

		m_currentAggresiveDuration = UnityEngine.Random.Range(aggresiveDuration.x, aggresiveDuration.y);
		m_currentPassiveDuration = 0f;
		
		MakeAttackable(true);
		TeleportTo(position);
		if(target != null)
			Face2DInstantly(target.transform.position - transform.position);
		if (tricksterJumpIn) {
			FX.Spawn(tricksterJumpIn, transform);
		}

		// hack for cutscenes
		if (summons) {
			SetSummonState(SummonState.Summoning);
			if (onSummoningDelegate != null) {
				onSummoningDelegate();
			}
		}
		
		_FinalizeTrickster(true);

		// Cast auras if not cast already.
		if (m_bodyFX.Count == 0) {
			SpawnBodyFXs();
		}
	}

	/// <summary>
	/// Hides the trickster, drops its target and foreign effects, and starts a new passive phase;
	/// skipped when dead, mid-summon or casting.
	/// </summary>
	protected void TricksterDisable(Actor target) {
		// FIX CUTSCENE BUG! DO NOT DISABLE IF SUMMONING!!!
		if (isDead || (summons && m_summonState == SummonState.Summoning)) {
			return;
		}

		if (isCasting) { // Trickster should never close when casing. Hide when he is done.
			return;
		}

		m_tricksterEverShown = true;
		
		SetTarget(null);
		RemoveAllRPGEffects(RemoveRPGEffectsType.NotFromSelf);
		m_currentPassiveDuration = UnityEngine.Random.Range(passiveDuration.x, passiveDuration.y);
		m_currentAggresiveDuration = 0f;
		
		if (tricksterHide) {
			FX.Spawn(tricksterHide, transform);
		}
		
		MakeAttackable(false);

		if (summons) {
			SetSummonState(SummonState.Hidden);
		}

		// Disable agent only after client plays fade out animation
		if (bwu) {
			ShowAllRenderers(true);
			SetAnimatorTrigger("desummon");
		} else {
			if (m_summonState == SummonState.Summoned) {
				ShowAllRenderers(false);
			}
		}
		
		_FinalizeTrickster(false);

		// Remove all body effects - same way as player does.
		WipeBodyFXs(false);
	}

	/// <summary>
	/// Non-summoner tricksters toggle renderers, agent and colliders here; summoners leave that to
	/// SetSummonState.
	/// </summary>
	protected void _FinalizeTrickster(bool enabled) {

		tricksterActive = enabled;
		
		if (!summons) {
			ShowAllRenderers(enabled);
			if (agent) {
				agent.enabled = enabled;
				if (enabled) {
					m_agent.Resume();
				}
			}
			var colliders = GetComponents<Collider>();
			for (var i = 0; i < colliders.Length; i++) {
				colliders[i].enabled = enabled;
			}
		}
	}

	protected void ShowAllRenderers(bool visible) {
		for (int i = 0; i < m_renderers.Length; ++i) {
			Renderer r = m_renderers[i];
			if (!r) {
				continue;
			}
			r.enabled = visible;
		}
	}
	
	/// <summary>
	/// Waits the delay, then sinks: delay 4, duration 4 and speed 0.25 lower the body by about 1
	/// unit before removal.
	/// </summary>
	IEnumerator DeathFade(float buryDelay, float buryDuration, float burySpeed) {
		_buryDelayTimer = 0;
		while (_buryDelayTimer < buryDelay) {
			_buryDelayTimer += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}

		SetRagdollEnabled(false);
		
		while (buryDuration > 0) {
			buryDuration -= Time.deltaTime;
			transform.position += new Vector3(0f, -Time.deltaTime * burySpeed, 0f);
			yield return null;
		}
		
		RemoveFromScene();
	}

	/// <summary>
	/// X-ray factor goes from 1 to 0 over the duration and stops early if the pawn dies.
	/// </summary>
	IEnumerator XRayFadeIn(float duration) {
		var cooldown = Mathf.Max(duration, 0.01f);
		while (duration > 0f) {
			if (isDead) {
				break;
			}
			
			duration -= Time.deltaTime;
			float factor = Mathf.Clamp01(duration / cooldown);

			m_materialPropertyBlock.SetFloat(Uniforms._XRayFactor, factor);
			ApplyMaterialPropertyBlock();
			
			yield return null;
		}
	}
	
	/// <summary>
	/// On first reaching minimum life, starts vulnerability and with the Heal style adds a
	/// ten-second effect healing by maximumLife each second.
	/// </summary>
	protected override void OnMinimumLifeReached() {
		base.OnMinimumLifeReached();

		if (vulnerableTrigger == VulnerableTrigger.OnMinimumLife && !vulnerable) {
			SetVulnerable(true);
			switch (vulnerableStyle) {
				case VulnerableStyle.Heal:
					var effect = new RPGEffect();
					effect.duration = 10.0f;
					effect.infinite = false;
			
					var atrib = new RPGEffectAttribute();
						atrib.type = RPGEffectAttribute.RPGAttributeType.Heal;
						atrib.period = 1.0f;
						atrib.value = maximumLife;
					effect.attributes.Add(atrib);
				
					AddRPGEffect(effect, gameObject);
				break;
			}
		}
	}

	/// <summary>
	/// Moves the pawn through Warp: forward at attack-move speed scaled by animation speed, or
	/// along the jump line until its duration ends.
	/// </summary>
	protected void UpdateAttackMove() {		
		if (m_agent == null) {
			return;
		}
		
		var newposition = transform.position;
		switch (m_attackMoveType) {
			case AttackMoveType.ForwardOnly:
			case AttackMoveType.Default:
			{
				float animSpeed = 1.0f;
				if (animator) {
					animSpeed = animator.GetFloat("attack_anim_speed");
				}
				newposition = transform.position + transform.forward * m_attackMoveSpeed * Time.deltaTime * animSpeed;
				break;

			}
			case AttackMoveType.JumpTo:
			{	
				var currTime = m_attackMoveTimer / m_attackMoveDuration;
				if (currTime >= 1.0f) {
					currTime = 1.0f;
					StopAttackMove();
				}
			
				var facing = (m_attackMoveTarget - m_attackMoveSource).normalized;
				newposition = Vector3.Lerp(m_attackMoveSource, m_attackMoveTarget, currTime);
				
				Face2D(facing);
				
				break;
			}
		}

		if (m_agent.isActiveAndEnabled) {
			m_agent.Warp(newposition);
		}

		m_attackMoveTimer += Time.deltaTime;
	}

	/// <summary>
	/// Extends the block when little is left: block length 2.0, timer 1.2 and minimum 1.5 give 1.2
	/// ≥ 0.5, so a new random length is added.
	/// </summary>
	private void SetBlockTimer() {
		if (m_blockTimer >= m_blockDuration - blockDuration.from) {
			m_blockDuration += blockDuration.Randomize();
		}
	}
	
	/// <summary>
	/// Birds never sink into sink areas.
	/// </summary>
	protected override void UpdateSink(SinkArea sink) {
		if (aiType == AIType.Bird) {
			// Birds dont sink into ground
			m_sinkSlowdown = 0f;
			m_sinkDepth = 0f;
			m_sinking = false;
		} else {
			base.UpdateSink(sink);
		}
	}
	
	/// <summary>
	/// Resets the mesh layer for the current role and keeps the summon trigger on ignore_attack.
	/// </summary>
	protected void RestoreLayers() {
		if (ally) {
			ChangeMeshLayersRecursive(transform, "ally");
		} else if (isHostile) {
			ChangeMeshLayersRecursive(transform, "enemy");
		} else if (npcIgnoreCamera) {
			ChangeMeshLayersRecursive(transform, "npc_ignore_camera");
		} else {
			ChangeMeshLayersRecursive(transform, "npc");
		}

		if (summonTrigger != null) {
			summonTrigger.gameObject.layer = LayerMask.NameToLayer("ignore_attack");
		}
	}
	
	protected void RemoveInvalidActorScripts () {
		var scripts = GetComponents<ActorScript>();
		if (scripts != null) {
			foreach (var s in scripts) {
				// If we find component that doesn't exist in initial list - we remove it.
				if (m_initialActorScripts.Contains(s) == false) {
					Destroy(s);
				}
			}
		}
	}

	/// <summary>
	/// Attaches to a master: agent off, slave animator swapped in, parented at the master's origin;
	/// UpdateSlave then mirrors its animation.
	/// </summary>
	protected void JoinMaster(AIController master) {
		if (m_master == master || master == null) {
			return;
		}
		
		m_master = master;
		m_agent.enabled = false;
		
		if (slaveController != null) {
			m_slavePrevController = bwu.runtimeAnimatorController;
			if (bwu) {
				bwu.runtimeAnimatorController = slaveController;
			}
		}
		
		m_masterAnimator = m_master.GetComponent<Animator>();
		transform.parent = m_master.transform;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		
		m_master.slave = this;
		m_slaveState = SlaveState.None;
	}
	
	/// <summary>
	/// Restores agent, animator controller and parent and clears both sides of the link.
	/// </summary>
	protected void LeaveMaster () {
		if (m_master == null) {
			return;
		}
		
		m_agent.enabled = true;
		
		if (m_slavePrevController != null) {
			if (bwu) {
				bwu.runtimeAnimatorController = m_slavePrevController;
			}
			m_slavePrevController = null;
			
			if (isDead == false && bwu) {
				bwu.Play("idle");
			}
		}
		
		transform.parent = null;
		m_master.slave = null;
		m_master = null;
		m_masterAnimator = null;
		m_slaveState = SlaveState.None;
	}
	
	/// <summary>
	/// Keeps the slave at the master's origin and cross-fades to the master's next state from the
	/// table; after the death animation it leaves, and optionally dies.
	/// </summary>
	protected void UpdateSlave() {
		m_agent.enabled = false;
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;

		var cur = m_masterAnimator.GetCurrentAnimatorStateInfo(0);
		var next = m_masterAnimator.GetNextAnimatorStateInfo(0);

		bwu.speed = m_masterAnimator.speed;
		
		if (m_slaveState != SlaveState.Death) {
			if (cur.shortNameHash != next.shortNameHash || m_slaveState == SlaveState.None || m_master.isDead) {
				var len = m_slaveStateAnims.Length;
				for (int i = 0; i < len; ++i) {
					var a = m_slaveStateAnims[i];
					if (next.IsName(a.anim) || (i == 0 && master.isDead)) {
						if (m_slaveState != a.state) {
							bwu.CrossFadeInFixedTime(a.anim, 0.1f, 0, (next.normalizedTime * next.length));
							m_slaveState = a.state;
							break;
						}
					}
				}
			}
		}
		
		if (outlineDisplayed != m_master.outlineDisplayed) {
			SetOutline(m_master.outlineDisplayed);
		}

		if (m_slaveState == SlaveState.Death) {
			var state = bwu.GetCurrentAnimatorStateInfo(0);
			if (state.IsName("death") && state.normalizedTime >= 0.99) {
				LeaveMaster();
				
				if (killOnMasterDeath) {
					Kill(null);
				}
			}
		}
	}
	
	/// <summary>
	/// Counts down the hex and unhexes the master at zero, returning false that frame.
	/// </summary>
	protected bool UpdateHex() {
		m_hexDuration -= Time.deltaTime;
		if (m_hexDuration <= 0.0f) {
			m_hexMaster.UnHex();
			m_hexMaster = null;
			m_hexDuration = 0.0f;
			return false;
		}
		return true;
	}

	protected void CreateGUI() {
		if (GuiConsole.debugEnemies && MiniMapConroller.Instance) {
			MiniMapConroller.Instance.CreateEnemy(this);
		}
	}
	
	/// <summary>
	/// Removes the master this hex replaced, together with any slave it carried.
	/// </summary>
	protected void RemoveHexMasterFromScene() {
		if (m_hexMaster != null) {
			if (m_hexMaster.slave) {
				var s = m_hexMaster.slave;
				s.gameObject.SetActive(true);
				s.LeaveMaster();
				s.RemoveFromScene();
			}

			m_hexMaster.gameObject.SetActive(true);
			m_hexMaster.RemoveFromScene();
			m_hexMaster = null;
		}
	}
	
	protected override void UpdateGUI() {
		if (isSummoned) {
			if (GuiConsole.debugEnemies && MiniMapConroller.Instance) {
				MiniMapConroller.Instance.SetShowMinimap(this, true);
				MiniMapConroller.Instance.UpdateDebugActorInMinimap(this);
			}

			if (m_guiVisibleElements > 0) {
				base.UpdateGUI();
			}
		}
	}

	/// <summary>
	/// NavMesh knockback starts a slide; physical knockback turns the body into a dynamic rigidbody
	/// and pushes it up, off-centre when distanceFactor is under 1, which also tips it.
	/// </summary>
	protected override void TriggerKnockback() {
		if (isDead) {
			return;
		}

		switch (_knockbackConfig.type) {
			case KnockbackType.NavMesh:
			case KnockbackType.NavMeshFalling: {
				if (agent && agent.isActiveAndEnabled) {
					_InitializeNavMeshKnockback(ref m_navMeshKnockbackData);
				}
				break;
			}
			case KnockbackType.Physical: {
				if (m_agent.isActiveAndEnabled) {
					StopMovement(false);
					m_agent.enabled = false;
				}
 
				m_wasKinematic = m_body.isKinematic;
				m_wasUseGravity = m_body.useGravity;
				m_wasTrigger = m_capsule.isTrigger;

				m_body.isKinematic = false;
				m_body.useGravity = true;
				m_capsule.isTrigger = false;
				
				Vector3 upforce = Vector3.up * _knockbackConfig.force;
				if (_knockbackConfig.distanceFactor >= 1) {
					GetComponent<Rigidbody>().AddForce(upforce, ForceMode.VelocityChange);
				} else {
					GetComponent<Rigidbody>().AddForceAtPosition(upforce, Vector3.Lerp(_knockbackConfig.source, transform.position - Vector3.up, _knockbackConfig.distanceFactor), ForceMode.VelocityChange);
				}
			} break;
		}
	}
	
	void UpdateKnockback() {
		switch (_knockbackConfig.type) {
			case KnockbackType.NavMesh:
			case KnockbackType.NavMeshFalling: {
				if (agent && agent.isActiveAndEnabled && _ProcessNavMeshKnockback(ref m_navMeshKnockbackData)) {
					ClearKnockback();
				}
				break;
			}
		}
		
		if (bwu) {
			bwu.speed = 1f;
		}
	}

	/// <summary>
	/// Restores the rigidbody and capsule flags saved by TriggerKnockback and turns the agent back
	/// on.
	/// </summary>
	protected override void ClearKnockback() {
		base.ClearKnockback();

		m_knockbackTakeoffTimer = 0f;
		m_knockbackTakeoffTimerRunning = false;

		switch (_knockbackConfig.type) {
		case KnockbackType.Physical: {
			m_body.isKinematic = m_wasKinematic;
			m_body.useGravity = m_wasUseGravity;
			m_capsule.isTrigger = m_wasTrigger;
			m_body.velocity = Vector3.zero;
			
			if (m_agent) {
				m_agent.enabled = true;
			}
		} break;
		}
	}

	/// <summary>
	/// Touching ground after the pawn has left the ground ends a physical knockback.
	/// </summary>
	public void OnCollisionEnter(Collision collision) {
		if (isKnockback && !m_knockbackTakeoffTimerRunning && UnityUtils.IsInLayer(collision.collider.gameObject.layer, Game.Instance.groundMask))
		{
			ClearKnockback();
		}
	}
	
	protected override void _DoCastEnd() {
		base._DoCastEnd();

		if (skillsSyncedWithAttacks) {
			m_attackTimer = aiAttackInterval;
		}
	}

	/// <summary>
	/// Leaving the ground stops the takeoff timer, so the next ground contact ends the knockback.
	/// </summary>
	public void OnCollisionExit(Collision collision) {
		if (isKnockback && m_knockbackTakeoffTimerRunning && UnityUtils.IsInLayer(collision.collider.gameObject.layer, Game.Instance.groundMask))
		{
			m_knockbackTakeoffTimer = 0f;
			m_knockbackTakeoffTimerRunning = false;
		}
	}
	
	/// <summary>
	/// A bump postpones the fade once more; otherwise the ragdoll fades over one second.
	/// </summary>
	protected void FadeOutRagdoll() {
		if (m_ragDoll) {
			if (m_bumpRagdollFade) {
				m_bumpRagdollCount++;
				Invoke("FadeOutRagdoll", RagdollTimeout);
			} else {
				m_ragDoll.FadeOut(1f);
			}
		}
		m_bumpRagdollFade = false;
	}
	
	/// <summary>
	/// Removes the dead pawn after three seconds with no visible renderer inside the camera bounds.
	/// </summary>
	protected void UpdateInvisibleDeathRemoval() {
		bool thereIsARenderer = false;

		for (int i = 0; i < m_renderers.Length; ++i) {
			Renderer r = m_renderers[i];
			if (!r || !r.gameObject.activeSelf) {
				continue;
			}
			if (r.isVisible) {
				if (r.bounds.extents.sqrMagnitude > 0.01f && Game.Instance.isometricCamera.TestAABB(r.bounds)) {
					thereIsARenderer = true;
					break;
				}
			}
		}

		if (!thereIsARenderer) {
			m_deathOffScreenTime += Time.deltaTime;
			if (m_deathOffScreenTime >= 3.0f) { 
				RemoveFromScene();
			}
		} else {
			m_deathOffScreenTime = 0f;
		}
	}

	/// <summary>
	/// Puts a revenant or werewolf puppet into fake death with a resurrection wait instead of
	/// dying; returns false when this does not apply.
	/// </summary>
	protected bool ProcessFakeDeath(bool ownerMustBeAlive) {
		if (owner && ownerType == AIController.OwnerType.REVENANT) {
			if (ownerMustBeAlive == false || owner.isDead == false) {
				bwu.SetTrigger("fake_death");
				bwu.ResetTrigger("resurrect");

				// Launch the resurrection timer if we don't want to wait for owner to resurrect us.
				if (waitForResurrect) {
					m_waitingForResurrect = true;
					m_resurrectionTimer = 0;
				} else {
					m_waitingForResurrect = false;
					m_resurrectionTimer = resurrectDelay;
				}
				SetXRayEnabled(false);
				m_agent.enabled = false;
				SetTarget(null, false);
				
				// Turn off hit effect straigth away
				m_hitEffectEnabled = false;
				m_hitEffectTimer = 0f;
				return true;
			}
		}

		if (owner && ownerType == OwnerType.WEREWOLF && isMaster == false && owner.isMaster) {
			if (ownerMustBeAlive == false || owner.isDead == false) {
				bwu.SetTrigger("fake_death");
				bwu.ResetTrigger("resurrect");

				FadeOut(1f);
				
				if (passiveEffectOnMaster != null) {
					owner.RemoveRPGEffect(passiveEffectOnMaster, gameObject);
				}

				// Launch the resurrection timer if we don't want to wait for owner to resurrect us.
				if (waitForResurrect) {
					m_waitingForResurrect = true;
					m_resurrectionTimer = 0;
				} else {
					// Werewolf puppets stay marked as waiting even while the timed coroutine runs.
					m_waitingForResurrect = true;
					m_resurrectionTimer = resurrectDelay;
					Game.DoCoroutine(WerewolfResurrect(resurrectDelay));
				}

				m_agent.enabled = false;
				SetTarget(null, false);
				
				// Turn off hit effect straigth away
				m_hitEffectEnabled = false;
				m_hitEffectTimer = 0f;
				return true;
			}
		}
		return false;
	}
	
	new public void ChangeMeshLayersRecursive(Transform trans, string name) {
		_ChangeMeshLayersRecursion(trans, LayerMask.NameToLayer(name), 0);
	}
	
	/// <summary>
	/// The root always takes the layer; children only with a non-particle renderer; objects on the
	/// tesselation layer keep theirs.
	/// </summary>
	void _ChangeMeshLayersRecursion(Transform trans, int layer, int depth) {
		var tesselationMask = (1 << LayerMask.NameToLayer("tesselation"));
		
		var meshRenderer = trans.GetComponent<Renderer>();
		if ((meshRenderer && (meshRenderer is ParticleSystemRenderer) == false) || depth == 0) {
			if (!UnityUtils.IsInLayer(trans.gameObject.layer, tesselationMask)) {
				trans.gameObject.layer = layer;
			}
		}
		
		for (int i = 0; i < trans.childCount; ++ i) {
			_ChangeMeshLayersRecursion(trans.GetChild(i), layer, depth + 1);
		}
	}
	
	new public void ChangeColliderLayerRecursive(Transform trans, string name) {
		_ChangeColliderLayerRecursive(trans, name, 0);
	}
	
	/// <summary>
	/// The root always takes the layer; children only when they have a non-trigger collider.
	/// </summary>
	void _ChangeColliderLayerRecursive(Transform trans, string name, int depth) {
		var coll = trans.GetComponent<Collider>();
		
		if (coll || depth == 0) {
			if (depth == 0) {
				trans.gameObject.layer = LayerMask.NameToLayer(name);
			} else {
				if (!coll.isTrigger) {
					trans.gameObject.layer = LayerMask.NameToLayer(name);
				}
			}
		}
		
		for (int i = 0; i < trans.childCount; ++ i) {
			_ChangeColliderLayerRecursive(trans.GetChild(i), name, depth + 1);
		}
		
	}

	/// <summary>
	/// Returns the closest valid actor within findDistanceSq that is also closer than
	/// closestDistanceSq, lowering that value so later calls must beat it.
	/// </summary>
	protected Actor _FindClosestTarget(System.Collections.IList targets, float findDistanceSq, ref float closestDistanceSq) {
		Actor ret = null;

		for (int i = 0; i < targets.Count; ++ i) {
			var actor = targets[i] as Actor;
			
			if (actor == null || actor == this)
				continue;

			if (!UnityUtils.IsInLayer(actor.gameObject.layer, attackMask))
				continue;

			if (_CanPickActor(actor, this) == false)
				continue;

			{
				var ai = actor as AIController;
				if (ai) {
					// Don't attach to friends, muted or trickster summons.
					if (ai.vulnerable || ai.aiType == AIType.Bird || ai.summonState == SummonState.Hidden || ai.isEnabled == false) {
						continue;
					}

					if (ai.gameObject.layer == gameObject.layer && creatureType == ai.creatureType) {
						continue;
					}
				} else {
					var aobj = actor as ObjectController;
					if (aobj && (aobj.CheckDestroyable() == false || aobj.destroyed || aobj.isDead)) {
						continue;
					}
					var player = actor as PlayerController;
					if (player != null && player != Game.player)
						continue;
				}
			}

			float actorSq = (transform.position - actor.transform.position).sqrMagnitude;
			if (actorSq < findDistanceSq && actorSq < closestDistanceSq) {
				closestDistanceSq = actorSq;
				ret = actor;
			}
		}

		return ret;
	}

	/// <summary>
	/// Spawns the critical death FX at the ragdoll centre facing the damager, and aligns wrecks to
	/// the skeleton for combined deaths.
	/// </summary>
	bool SpawnCriticalDeathFX(GameObject damager) {
		if (onCriticalDeathEffect == null) {
			return false;
		}
		
		// Find the right position to spawn the critical FX at.
		var marker = GetBodyMarker(BodyMarker.RagdollCenter, bodyCenter);

		// Compute rotation
		var rot = this.transform.rotation;
		if (damager != null) {
			rot = Quaternion.LookRotation(Utils.DirectionTo(this.transform.position, damager.transform.position), Vector3.up);
		}
		
		// Spawn particles
		var fx = FX.Spawn(onCriticalDeathEffect, marker.position, rot);
		
		var visual = fx.GetComponent<FX>();
		visual.temporary = true;
		
		if (visual.wreckSpawner && visual.wreckSpawner.attachToBones.Count > 0 && criticalDeathType == CriticalDeathType.Combined) {
			// Spawns ragdoll on FX wreck spawner - only this extra feature version!
			visual.wreckSpawner.AlignWrecksToSkeleton(this, damager);
		}

		fx.transform.parent = marker;

		return true;
	}

	protected override void _AddSkill(RPGSkillHelper helper) {
		base._AddSkill(helper);
		
		RegisterPassiveSkill(helper);
	}

	//
	// NAVMESH CARVING:
	//

	NavMeshObstacle _carvingObstacle = null;
	bool _navMeshDirty = false;
	
	void OnNavMeshPreUpdate() {
		_navMeshDirty = false;
	}

	/// <summary>
	/// Waits until the condition holds and one more frame, then re-enables the agent and moves,
	/// unless the pawn was disabled meanwhile.
	/// </summary>
	IEnumerator MoveToConditional(Vector3 destination, System.Func<bool> condition)
	{
		// Wait until the navmesh is ready.
		yield return new WaitUntil(() => { return condition(); });

		yield return null;

		if (!isEnabled)
			yield break;

		m_agent.enabled = true;
		
		base.MoveTo(destination);
	}

	void _SetBlockShieldIntensity(float i) {
		var renderer = m_blockShield.GetComponent<Renderer>();
		renderer.sharedMaterial.SetColor(Uniforms._EmissionColor, m_blockShieldColor * i);
	}

	/// <summary>
	/// Creates the identity order on first call and shuffles it only when shuffleSkillsAfterCast is
	/// set.
	/// </summary>
	private void _ShuffleSkillsSequence() {
		if (m_skillShuffle == null) {
			// Initialize shuffle array
			m_skillShuffle = new int[skills.list.Count];
			for (int i = 0; i < skills.list.Count; ++i) {
				m_skillShuffle[i] = i;
			}
		}
		
		if (shuffleSkillsAfterCast) {
			UnityUtils.Shuffle(m_skillShuffle);
		}
	}

	/// <summary>
	/// Body FX are spawned only once summoned and only when none exist.
	/// </summary>
	public override void SpawnBodyFXs() {
		if (isSummoned == false || m_bodyFX.Count > 0) {
			return;
		}
		
		base.SpawnBodyFXs();
	}

	/// <summary>
	/// Blends the bird layer at 3 per second (about a third of a second), and for air-and-land
	/// birds swaps ground and air when the timer runs out after more than a second without
	/// attacking; a close target keeps the timer at 1 or more.
	/// </summary>
	private void UpdateBird() {
		float w = m_birdIsInGroundMode ? 0f : 1f;
		if (m_birdLayerWeight < w) {
			m_birdLayerWeight += Time.deltaTime * 3f;
			if (m_birdLayerWeight > w)
				m_birdLayerWeight = w;
		}
		else if (m_birdLayerWeight > w) {
			m_birdLayerWeight -= Time.deltaTime * 3f;
			if (m_birdLayerWeight < w)
				m_birdLayerWeight = w;
		}
		SetAnimationLayerWeight("bird", m_birdLayerWeight);
		
		if (birdMode == BirdMode.AirPlusLand &&
			Script.dialogue.isDialogue == false &&
			Script.cutscene.isCutscene == false &&
			m_attackTimer < -1f) {
			bool canResetTimer = true;
			if (m_target != null) {
				float distance = UnityUtils.DirectionXZ(transform.position, m_target.transform.position).sqrMagnitude;
				if (distance < attackDistance*attackDistance || distance < birdAttackDistance*birdAttackDistance) {
					canResetTimer = false;
					m_birdTimer = Mathf.Max(m_birdTimer, 1f);
				}
			}
			
			if (canResetTimer) {
				m_birdTimer -= Time.deltaTime;
				if (m_birdTimer <= 0f) {
					// Time to switch ground/air modes
					if (m_birdIsInGroundMode) {
						m_birdTimer = UnityEngine.Random.Range(birdTimeInAir.x, birdTimeInAir.y);
						SetAnimatorTrigger("bird_takeoff");
					} else {
						m_birdTimer = UnityEngine.Random.Range(birdTimeOnGround.x, birdTimeOnGround.y);
						SetAnimatorTrigger("bird_land");
					}
					m_birdIsInGroundMode = !m_birdIsInGroundMode;
				}
			}
		}
	}

	/// <summary>
	/// Pawns that ignore occlusion or don't use the NavMesh always count as visible; others test
	/// the occlusion sphere or a 4-unit sphere against the camera.
	/// </summary>
	private bool ShouldBeVisible() {
		if (ignoreOcclusion || isNavMeshBased == false) {
			return true;
		}
		
		var cam = Game.camera;
		if (occlusionSphere != null) {
			return cam.TestSphere(occlusionSphere.transform.position, occlusionSphere.radius);
		} else {
			return cam.TestSphere(transform.position, 4.0f);
		}
	}
}
