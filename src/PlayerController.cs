/*
 * Drives the player-controlled pawn, a NavMeshAgent-based PawnController that ties input, root
 * motion, combat state and scene registration together. Awake prepares the weapon and body meshes,
 * the input handler, the lights and animator capability flags; Start zeroes agent motion,
 * registers the character with the GUI and then calls InitGameplay. Each Update either runs a
 * reduced paused path or moves the pawn, reads input only for the active player, fires queued
 * casts, sets navmesh avoidance priority and counts down timers. OnEnable and OnDisable add and
 * remove the player from the ally list, the minimap and the GUI, and the trigger callbacks slow
 * movement near pushable puzzles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;

[AddComponentMenu("Northwind Studio/Actors/Player Controller")]
[RequireComponent(typeof(NavMeshAgent))]
public sealed partial class PlayerController : PawnController, ISerializationCallbackReceiver {
	/// <summary>
	/// Written to m_maxMoveFactor when a pushable puzzle obstacle in the active player's world is
	/// entered; leaving any puzzle trigger puts it back to 1.
	/// </summary>
	public const float PuzzleInteractionMovementFactor = 0.35f;
	public const float RespawnDelay = 2f;
	public const float SheathDelay = 5f;
	public const float AfterAttackFaceDirDelay = 0.2f;
	public const float AfterFireRotationDelay = 0.2f;
	public const float AttackAnimTurnLockPercent = 0.25f;

	[Header("Player Elemental Resistances")]
	public float bluntResistance;
	private float bluntResistancePerLevel;
	public float slashResistance;
	private float slashResistancePerLevel;
	public float pierceResistance;
	private float pierceResistancePerLevel;
	public float fireResistance;
	private float fireResistancePerLevel;
	public float iceResistance;
	private float iceResistancePerLevel;
	public float lightningResistance;
	private float lightningResistancePerLevel;
	public float earthResistance;
	private float earthResistancePerLevel;
	public float poisonResistance;
	private float poisonResistancePerLevel;
	public float darkResistance;
	private float darkResistancePerLevel;
	public float divineResistance;
	private float divineResistancePerLevel;

	[Header("Player settings")]
	public bool hasHumanRig;
	public RootMotionMode rootMotionMode;
	[HideInInspector]
	public bool[] lvlupNotificators = new bool[3];
	public bool canDialogue = true;
	public bool canInteract = true;
	public bool isDualWield;
	public bool isHeavyAndShieldWield;
	public bool isDefaultShield;
	public Transform mainhandAttachSlot;
	public Transform offhandAttachSlot;
	public GameObject defaultMainhandMesh;
	public GameObject defaultOffhandMesh;
	[Tooltip("Arrow bone - will be hidden on fire projectile and reenabled when attack animation ends/starts.")]
	public GameObject arrowBone;
	public VisualEffectType defaultWeaponVisualEffect;
	[HideInInspector]
	public List<MotionClipInfo> _motionClips;
	[HideInInspector]
	public List<SlotFx> defaultMainhandSlotFxs = new List<SlotFx>();
	[HideInInspector]
	public List<SlotFx> defaultOffhandSlotFxs = new List<SlotFx>();
	[Tooltip("Light affecting player (but not environment)")]
	public GameObject playerLight;
	[Range(-180f, 180f)]
	public float playerLightYaw;
	[Range(-180f, 180f)]
	public float playerLightPitch = 45f;
	[Range(0f, 3f)]
	public float playerLightDistance = 2f;
	[Range(0f, 3f)]
	public float playerLightOffset;
	[Tooltip("Light affecting environment (but not player)")]
	public GameObject environmentLight;
	[Range(-180f, 180f)]
	public float environmentLightYaw;
	[Range(-180f, 180f)]
	public float environmentLightPitch = 45f;
	[Range(0f, 6f)]
	public float environmentLightDistance = 2f;
	[Range(0f, 6f)]
	public float environmentLightOffset;
	public PlayerClass playerClass;
	public CharacterClass characterClass;
	public float attackMoveSpeed = 35f;
	public float idleSpeed = 1f;
	[BitMask(typeof(PlayerCapabilities))]
	public uint capabilities;
	public string playerName = string.Empty;
	public GameObject playerMeshBase;
	public List<Item.ItemType> usableItemTypes = new List<Item.ItemType>();
	public List<Item.Slot> usableItemSlot = new List<Item.Slot>();

	[Header("Jump attack settings")]
	public float minJumpToDistanceSq = 9f;
	public float maxJumpToDistanceSq = 48f;
	public float jumpToSpeed = 2f;
	public int jumpToAnimation = 3;

	[Header("MultiPlayer FX")]
	public FX onMultiplayerReviveFX;
	public FX onMultiplayerRevivingFX;

	[Header("Gamepad only settings")]
	public float manualTargetingMaxRange = 3.5f;

	[Tooltip("Names of bones that should be disabled during Actor Attrib shader rendering.")]
	public List<string> attribShaderIgnoreChilds;

	[Header("Available Skills")]
	public List<RPGSkill> availableSkills = new List<RPGSkill>();

	[HideInInspector]
	public OnSelectActorDelegate onSelectActorDelegate;
	[HideInInspector]
	public OnSelectItemDelegate onSelectItemDelegate;
	[HideInInspector]
	public bool ignoreActivationEvents;
	[HideInInspector]
	public VisualEffectType effectExposureVisualType;
	[HideInInspector]
	public float effectExposureIndex;
	[HideInInspector]
	public bool unlockPremonitions;
	[HideInInspector]
	public Dictionary<CraftingTalentType, int> craftingTalents = new Dictionary<CraftingTalentType, int>() {
		{ CraftingTalentType.Alchemy, 0 },
		{ CraftingTalentType.Anatomy, 0 },
		{ CraftingTalentType.Enchanting, 0 },
		{ CraftingTalentType.Herbology, 0 },
		{ CraftingTalentType.Jeweler, 0 },
		{ CraftingTalentType.Mining, 0 },
		{ CraftingTalentType.Searching, 0 },
		{ CraftingTalentType.Skining, 0 },
		{ CraftingTalentType.Smithing, 0 },
	};
	[HideInInspector]
	public string activeSoulStone = string.Empty;

	protected float m_exposure;
	protected Dictionary<int, TalentRPGSkill> m_storedTalents = new Dictionary<int, TalentRPGSkill>();
	protected Dictionary<RPGEffect, GameObject> m_exposureAreaEffects = new Dictionary<RPGEffect, GameObject>();
	protected Dictionary<RPGEffect, GameObject> m_exposureSceneEffects = new Dictionary<RPGEffect, GameObject>();
	protected VisualEffectType m_exposureType;
	protected VisualEffectType m_exposureVisualType;
	protected PawnController.AttackSequence m_currentHand;

	protected VInput.InputDevice m_currentInput;
	protected PlayerInput m_input;
	protected Vector3 m_previousPosition = Vector3.zero;

	protected bool m_findPath;
	protected bool m_moving;
	protected bool m_standing;
	protected bool m_attacking;
	protected bool m_attackSequence;
	protected bool _jumpAttack;
	protected Plane _jumpAttackPlane;
	protected bool m_rolling = false;
	protected float m_rollTimer;
	/// <summary>
	/// m_rollTimer is counted down in Update and never goes below zero.
	/// </summary>
	protected float m_rollDelay = 3f;
	protected float m_rollPrice = 100;
	protected bool m_rollImmunity;
	protected Vector3 m_controlDirection = Vector3.zero;
	protected bool m_inputIgnore;
	protected int m_comboCount;
	protected float m_comboTimer;
	protected int m_maxComboCount;
	protected Camera m_inventoryCamera;
	private float _inventoryAnimTimer;
	private int[] _inventoryBreakAnims;
	private int _currentInventoryBreakAnim;


	protected float m_currentSpeed;
	protected float m_currentSpeedVel;
	protected float m_stopAgentTimer;
	protected float m_idleTimer;
	protected float m_barkIdleTimer;
	protected List<GiftBase> m_learnGift = new List<GiftBase>();
	protected float m_prevBloodMultiplier = 1;
	protected Dictionary<string, Transform> m_backSlots = new Dictionary<string, Transform>();
	protected AudioSource m_lowHpSound;
	protected float m_lowHpTimer;
	protected float m_rageOverburnTimer;
	protected GameObject m_multiPlayerSpot;
	protected float m_inventoryIsFullTimer;
	protected Collider m_currentTrigger;
	protected TesselationMask[] m_tesselationMasks;
	protected string m_switchToPlayer;

	#region Multikill control vars
	private uint m_pickedBloodValue;
	private float m_bloodCheckTimer;
	private float m_enemyKillTimer;
	private uint m_enemyKillCount;
	/// <summary>
	/// Window, in seconds, for counting enemy kills together.
	/// </summary>
	private const float m_enemyMaxTimer = 0.3f;
	#endregion

	#region Switcher
	private PlayerController m_switchedPlayer;
	private string m_switchedPlayerName;
	private Vector3 m_switchedPlayerPosition;
	private Quaternion m_switchedPlayerRotation;
	#endregion

	#region Inventory vars
	private PlayerInventoryContainer m_globalInventory;
	private JunkItemsContainter _globalJunkInventory;
	#endregion

	private float m_walkRunFactor = 0f;
	private float m_walkRunFactorVel = 0f;
	private int m_currentAnimationLayer = 0;
	private float _wallSlideFactor = 1;
	private float m_autoSheatheTimer = 0;
	private bool m_isSheathingWeapon;
	private GameObject m_mainhandModel;
	private GameObject m_offhandModel;
	/// <summary>
	/// Clip name to average speed, rebuilt from _motionClips in Awake.
	/// </summary>
	private Dictionary<string, float> m_motionClips = new Dictionary<string, float>();
	private int m_attackFrame = 0;
	private bool m_inCombatThisFrame = false;
	/// <summary>
	/// Stays 1 except while touching a pushable puzzle in the matching world.
	/// </summary>
	private float m_maxMoveFactor = 1;
	private float m_dreamDamageTimer = 0;
	private float m_silenceMsgTimer = 0;
	private float m_lowManaMsgTimer = 0f;
	private bool _manualMoveWalkNearTarget = true;
	private List<ActorAttribIgnore> _actorAttribIgnores;
	private bool _hasRangedAnimatorController;
	private float _lastFireEventTime;
	private bool _hasDestroyItemAttackAnim;
	private Coroutine _enableArrowBoneDelayedImpl;
	private const float PumpkinHexAuraRadius = 3.5f;
	private const float PumpkinHexAuraNonMinionChance = 5f;
	private List<Actor> _pumpkinHexActorsProcessed = new List<Actor>();

	protected override void OnDrawGizmosSelected() {
		base.OnDrawGizmosSelected();
	}

	public override void Awake() {
		base.Awake();
		hasFootsteps = true;

		// Walks each group under the weapon node except "customizations" groups. Parts whose name
		// lacks "default" are hidden. Because "body_default" and "head_default" both contain
		// "default", they stay visible and are also stored as the armor and head transforms; any
		// other default part just stays visible.
		Transform weaponNode = FindWeaponNode();
		if (weaponNode) {
			for (int i = 0; i < weaponNode.childCount; i++) {
				Transform group = weaponNode.GetChild(i);
				if (group.name.Contains("customizations"))
					continue;

				for (int j = 0; j < group.childCount; j++) {
					Transform part = group.GetChild(j);
					if (!part.name.Contains("default"))
						part.gameObject.SetActive(false);
					else if (part.name.Contains("body_default"))
						armorItemTransform = part.transform;
					else if (part.name.Contains("head_default"))
						headTransform = part.transform;
				}
			}
		}

		// The first child Camera is the inventory camera; it stays inactive until shown, and the
		// paused branch of Update plays inventory animations only while it is active.
		m_inventoryCamera = GetComponentInChildren<Camera>();
		if (m_inventoryCamera)
			m_inventoryCamera.gameObject.SetActive(false);

		if (VInput.gamepadConnectedOrConsole)
			SwitchInputSource(VInput.InputDevice.Gamepad);
		else
			SwitchInputSource(VInput.InputDevice.KeyboardMouse);

		InitBackSlots();
		StopMovement(true);
		m_slotNode = FindWeaponNode();
		m_tesselationMasks = GetComponentsInChildren<TesselationMask>(true);

		if (GameStats.playerPortrait != null)
			portret = GameStats.playerPortrait;

		m_globalInventory = PlayerInventoryContainer.Instance;
		_globalJunkInventory = JunkItemsContainter.Instance;
		VikingSerialization.RegisterPlayer(this);

		// Clearing first keeps a repeated Awake from leaving stale entries; the ContainsKey check
		// makes duplicate clip names keep their first speed.
		m_motionClips.Clear();
		foreach (MotionClipInfo clipInfo in _motionClips) {
			if (!m_motionClips.ContainsKey(clipInfo.clipName))
				m_motionClips.Add(clipInfo.clipName, clipInfo.averageSpeed);
		}

		SwitchActor(false);
		ShowDefaultItems();
		awakeWasCalled = true;

		if (!PlatformSettings.PlayerShadowsAllowed && playerLight != null) {
			Light light = playerLight.GetComponent<Light>();
			light.shadows = LightShadows.None;
		}

		if (environmentLight != null) {
			Light light = environmentLight.GetComponent<Light>();
			if (!PlatformSettings.PlayerShadowsAllowed)
				light.shadows = LightShadows.None;

			// The intensity is scaled once per Awake by the game's modifier, except for the actor
			// named "devourer_meta".
			if (Game.Instance != null && uniqueName != "devourer_meta")
				light.intensity *= Game.Instance.playerEnviroLightIntensityModifier;
		}

		if (attribShaderIgnoreChilds != null && attribShaderIgnoreChilds.Count > 0) {
			_actorAttribIgnores = new List<ActorAttribIgnore>();
			foreach (string boneName in attribShaderIgnoreChilds) {
				if (string.IsNullOrEmpty(boneName))
					continue;

				Transform bone = UnityUtils.Search(transform, boneName, false);
				if (bone != null) {
					ActorAttribIgnore attribIgnore = new ActorAttribIgnore();
					attribIgnore.gameObject = bone.gameObject;
					attribIgnore.prevLayer = bone.gameObject.layer;
					_actorAttribIgnores.Add(attribIgnore);
				}
			}
		}

		// With an override controller the name check uses its base controller. Any controller
		// whose name does not start with "player_controller_2" counts as ranged.
		if (animator != null && animator.runtimeAnimatorController != null) {
			AnimatorOverrideController overrideController = animator.runtimeAnimatorController as AnimatorOverrideController;
			RuntimeAnimatorController baseController = overrideController != null ? overrideController.runtimeAnimatorController : animator.runtimeAnimatorController;
			_hasRangedAnimatorController = !baseController.name.StartsWith("player_controller_2");

			// Only an override that maps "attack_destroy_items" to a non-null clip enables the
			// destroy-items attack.
			if (overrideController != null) {
				var overrides = new List<KeyValuePair<AnimationClip, AnimationClip>>(overrideController.overridesCount);
				overrideController.GetOverrides(overrides);
				for (int i = 0; i < overrides.Count; i++) {
					if (overrides[i].Key.name == "attack_destroy_items" && overrides[i].Value != null) {
						_hasDestroyItemAttackAnim = true;
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Calling again with the device already in use keeps the existing handler. None and any
	/// unknown device fall back to gamepad input, and each real switch creates a fresh handler
	/// bound to this controller.
	/// </summary>
	public void SwitchInputSource(VInput.InputDevice device) {
		if (m_currentInput == device && m_input != null)
			return;

		switch (device) {
			case VInput.InputDevice.KeyboardMouse:
				m_input = new MousePlayerInput(this);
				break;
			case VInput.InputDevice.Gamepad:
			case VInput.InputDevice.None:
			default:
				m_input = new GamepadPlayerInput(this);
				break;
		}

		m_currentInput = device;
	}

	/// <summary>
	/// Game lists are only cleaned when a Game instance still exists; references are dropped before
	/// PlayerManager is told the instance is gone.
	/// </summary>
	public override void OnDestroy() {
		base.OnDestroy();
		VikingSerialization.UnregisterPlayer(this);

		if (InfobarController.Instance)
			InfobarController.Instance.HideOwnerBar(gameObject);

		if (Game.Instance != null) {
			Game.players.Remove(this);
			Game.Instance.allies.Remove(this);
			Game.Instance.allyUnactive.Remove(this);
		}

		m_input = null;
		portret = null;
		m_globalInventory = null;
		PlayerManager.NotifyPlayerInstanceDestroyed(this);
	}

	/// <summary>
	/// A rolling player ignores knockback. A knockback that succeeds cancels the attack and attack
	/// sequence flags, any attack move and the queued cast, so no attack resumes afterwards.
	/// </summary>
	public override bool OnKnockback(RPGActor.KnockbackConfig cfg) {
		if (isRolling)
			return false;

		bool didKnockback = base.OnKnockback(cfg);
		if (didKnockback) {
			isAttacking = false;
			isAttackSequence = false;
			StopAttackMove();
			ResetQueuedCast();
		}

		return didKnockback;
	}

	public override void Start() {
		base.Start();

		if(Game.Instance)
			Game.Instance.enabled = true;

		m_previousPosition = transform.position;
		SetAnimatorFloat("move_speed",0f);
		SetAnimatorFloat("idle_speed",idleSpeed);

		// Velocity is zeroed whenever the agent is active, but Stop is only called while the agent
		// is on the navmesh.
		if(m_agent && m_agent.isActiveAndEnabled) {
			m_agent.velocity = Vector3.zero;

			if(m_agent.isOnNavMesh)
				m_agent.Stop();
		}

		InitLowHP();
		SetItemAnimLayer(null, true);

		// Subscribes to InfobarController.Instance without a null check, unlike the GUI manager
		// lookup below.
		onSelectItemDelegate += InfobarController.Instance.SetItems;

		// The character is registered under its index in Game.usableActors; a uniqueName not in
		// that array is not registered.
		if (GuiCharactersManager.Instance) {
			for (int i = 0; i < Game.usableActors.Length; i++)
			{
				if (uniqueName == Game.usableActors[i])
				{
					GuiCharactersManager.Instance.RegisterCharacter(this, string.Empty, i );
					break;
				}
			}
		}

		InitGameplay();
	}

	public override void Update() {

		if (Game.Instance == null) return;

		// Exposure display values are cleared every frame before any other work.
		effectExposureIndex = 0;
		effectExposureVisualType = VisualEffectType.None;

		// While paused only the RPG actor update and inventory animations run, and the original
		// ratings are refreshed, then the frame ends early.
		if (Game.Instance.paused) {
			UpdateRpgActor();
			if (m_inventoryCamera != null && m_inventoryCamera.gameObject.activeSelf)
				UpdateInventoryAnimations();

			if (isEnabled)
			{
				attackRatingOriginal = attackRating;
				defenceRatingOriginal = defenceRating;
				survivabilityOriginal = survivability;
			}

			return;
		}

		// While enabled, the "original" ratings copy the current ratings every frame.
		if (isEnabled)
		{
			attackRatingOriginal = attackRating;
			defenceRatingOriginal = defenceRating;
			survivabilityOriginal = survivability;
		}

		// A disabled player hides its mesh and after the base update is just pinned to
		// Game.player's position.
		if (!isEnabled && playerMeshBase.activeSelf == true) {
			playerMeshBase.SetActive(false);
		}

		base.Update();

		if (!isEnabled)
		{
			transform.position = Game.player.transform.position;
			return;
		}

		// If the position became NaN or infinite, or changed height by more than 1 unit since
		// m_previousPosition, it is snapped back while the agent is enabled. TeleportTo updates
		// m_previousPosition first so a deliberate teleport is not undone.
		if (UnityUtils.NanOrInfinity(transform.position) || Mathf.Abs(m_previousPosition.y - transform.position.y) > 1f) {
			if (m_agent && m_agent.enabled) {
				transform.position = m_previousPosition;
			}
		}

		if(m_agent)
			m_agent.speed = realMoveSpeed * moveSpeedFactor;

		PlayerMove();

		// Cleared after PlayerMove, so it only holds a value set later in this frame.
		isMoving = false;

		// Only the active Game.player reads input, and not while it is being moved to a
		// destination.
		if (!manualMoveToDestination && Game.player == this)
			UpdateInput();

		// Queued casts fire only when no cast or roll is running.
		if (!isCasting && !isRolling) {
			CastEnqueued();
		}

		if (m_barkIdleTimer > BarkScript.IdleThreshold) {
			Game.player.Bark(BarkType.BARK_IDLE);
			m_barkIdleTimer = 0f;
		}

		UpdatePlayerLights();

		// 0.016666668 is 1/60, so speed is per 60 Hz frame. With attackMoveSpeed 35, no bonus,
		// multiplier 1 and special multiplier 1 the step is 35/60 ≈ 0.583; a special multiplier of
		// 2 halves it to ≈ 0.292. The 0.01 floor turns a multiplier of 0 into a divider of 100
		// instead of dividing by zero.
		if (isAttackMove) {
			var speedDivider = 1.0f / Mathf.Max(0.01f, m_specialAttackMultiplier);
			var moveSpeed = (attackMoveSpeed + m_attackMoveSpeed) * 0.016666668f * m_attackMoveSpeedMulti * speedDivider;
			Move(moveSpeed, true, false, true);
		}

		UpdateCombo();
		UpdateLowHP();

		// Unity treats a lower avoidancePriority as more important. A standing player (49) ranks
		// slightly above a walking one (51), and attack moves use 1, 51 or 99 by
		// m_attackMovePriority. The priority stays unchanged while rolling.
		if (!isRolling) {
			if (!isAttackMove)
				m_attackMovePriority = AttackMovePriority.Normal;

			if (!m_moving) {
				m_agent.avoidancePriority = 49;
			} else if (!isAttackMove) {
				m_agent.avoidancePriority = 51;
			} else {
				switch (m_attackMovePriority) {
					case AttackMovePriority.High:
						m_agent.avoidancePriority = 1;
						break;
					case AttackMovePriority.Normal:
						m_agent.avoidancePriority = 51;
						break;
					case AttackMovePriority.Low:
						m_agent.avoidancePriority = 99;
						break;
				}
			}
		}

		m_rollTimer -= Time.deltaTime;
		if (m_rollTimer < 0f)
			m_rollTimer = 0f;

		ProcessSphericalCollisions();
		UpdateAutoSheath();
		UpdatePumpkinHexAura();

		if (m_inventoryIsFullTimer > 0f)
			m_inventoryIsFullTimer -= Time.deltaTime;

		// The timer only counts down while a picked value is held. Once it reaches zero, the next
		// frame with a value clears that value and restarts a 3 second window.
		if (m_pickedBloodValue > 0) {
			if (m_bloodCheckTimer <= 0f) {
				m_bloodCheckTimer = 3f;
				m_pickedBloodValue = 0;
			} else {
				m_bloodCheckTimer -= Time.deltaTime;
			}
		}

		if(m_silenceMsgTimer > 0) {
			m_silenceMsgTimer -= Time.deltaTime;
		}

		if(m_lowManaMsgTimer > 0) {
			m_lowManaMsgTimer -= Time.deltaTime;
		}

		CheckCombat();
		UpdateMultikillMessage();
	}

	/// <summary>
	/// Root motion is applied only with a human rig, no scripted destination move, and movement
	/// allowed.
	/// </summary>
	private void OnAnimatorMove() {
		if(hasHumanRig && !manualMoveToDestination && canMove) {
			if (rootMotionMode == RootMotionMode.Default ) {
				// The 1/1024 floor avoids dividing by a zero deltaTime when the animator delta is
				// turned into an agent velocity.
				float deltaTime = Mathf.Max(0.0009765625f, Time.deltaTime);
				if(!float.IsNaN(deltaTime) && !Utils.IsNanOrInfinity(animator.deltaPosition)) {
					Vector3 velocity = animator.deltaPosition / deltaTime;
					if(!Utils.IsNanOrInfinity(velocity))
						m_agent.velocity = velocity;
				}
			} else if (rootMotionMode == RootMotionMode.Partial) {
				// Partial mode places the transform directly and keeps the agent's nextPosition in
				// step so the agent does not pull it back.
				transform.position = animator.rootPosition;
				if(m_agent.isActiveAndEnabled)
					m_agent.nextPosition = animator.rootPosition;
			}
		}
	}

	protected override void LateUpdate() {
		base.LateUpdate();
		// When the game is paused but the player is not, animator speed is the inverse of
		// pauseFactor; for example 0.25 gives speed 4. The 0.0001 floor guards against division by
		// zero.
		if(Game.Instance != null && Game.Instance.gameObject.activeSelf && Game.Instance.paused && !Game.Instance.pausePlayer) {
			float unscaledTimeBasedMultipler = 1f / Mathf.Max(Game.Instance.pauseFactor, 0.0001f);
			animator.speed = unscaledTimeBasedMultipler;
		}
	}

	public override void OnEnable() {
		// With ignoreActivationEvents set, even the base enable logic is skipped; OnDisable
		// follows the same rule.
		if (ignoreActivationEvents) { return; }
		base.OnEnable();

		if (Game.Instance) {
			Game.Instance._AddAlly(this);
		}

		if(MiniMapConroller.Instance) {
			MiniMapConroller.Instance.CreatePlayer(this);
			MiniMapConroller.Instance.SetShowMinimap(this, isEnabled);
		}

		// The mainhand layer is set even when mainhand is null; the offhand layer only when an
		// offhand exists.
		SetItemAnimLayer(mainhand, true);
		if (offhand != null)
			SetItemAnimLayer(offhand, true);

		StopMovement(false);
	}

	public override void OnDisable() {
		if (ignoreActivationEvents) { return; }
		base.OnDisable();
		if (Game.Instance) {
			Game.Instance._RemoveAlly(this, true);
		}

		if(MiniMapConroller.Instance) {
			MiniMapConroller.Instance.DestroyActorInMinimap(this);
		}

		if(onSelectActorDelegate != null) {
			onSelectActorDelegate(null, false);
		}

		if (GuiCharactersManager.Instance)
			GuiCharactersManager.Instance.UnregisterCharacter(this);

		// Attacker keys are copied to a list so the loop does not enumerate m_attackers itself
		// while each attacker drops its target.
		var attackersList = new List<Actor>();
		attackersList.AddRange(m_attackers.Keys);

		foreach (var a in attackersList) {
			a.SetTarget(null);
		}

		StopMovement(true);
		SetTarget(null);
		// The agent is disabled last, after movement has been stopped and the target cleared.
		m_agent.enabled = false;
	}

	/// <summary>
	/// Only a puzzle that is not pushable or is inactive resets the move factor here; pushable ones
	/// keep the factor set by OnTriggerEnter.
	/// </summary>
	public void OnTriggerStay(Collider col) {
		switch(col.gameObject.tag) {
			case "presenceTrigger":
				m_currentTrigger = col;
				break;

			case "puzzle":
				PushableObstacle po = col.gameObject.GetComponent<PushableObstacle>();
				if(po != null) {
					if(!po.CanBePushed || !po.isActiveAndEnabled) {
						m_maxMoveFactor = 1f;
					}
				}
				break;
		}
	}

	public void OnTriggerEnter(Collider col) {
		switch(col.tag) {
			case "item":
			case "rune":
				break;
			case "puzzle":
				PushableObstacle po = col.gameObject.GetComponent<PushableObstacle>();
				// The nested checks reduce to: an active, pushable obstacle in the active player's
				// world or in both worlds slows movement; a puzzle without a PushableObstacle
				// changes nothing.
				if((po && po.CanBePushed) || po == null) {
					if(po != null && po.isActiveAndEnabled) {
						if(po.world == Game.player.switcherType || po.world == WorldType.BOTH) {
							m_maxMoveFactor = PuzzleInteractionMovementFactor;
						}
					}
				}
				break;

			default:
				// Any other collider whose parent is tagged "enemy" tells the nearest AIController
				// above it that the player entered.
				if(col.gameObject.transform.parent && col.gameObject.transform.parent.tag == "enemy") {
					AIController ai = col.gameObject.GetComponentInParent<AIController>();
					if(ai) {
						ai.OnPlayerTriggerEnter(this);
					}
				}
				break;
		}
	}

	public void OnTriggerExit(Collider col) {
		if(col.gameObject.tag == "presenceTrigger") {
			m_currentTrigger = null;
		}
		// Leaving any puzzle trigger, pushable or not, restores full movement.
		switch(col.tag) {
			case "puzzle":
				m_maxMoveFactor = 1f;
				break;

			default:
				break;
		}
	}

	public override void AutomatedRPGValues() {
		// Sets base health and mana per class; classes not listed keep their current values.
		// Minions stop here, and the base calculation runs for every other category.
		switch (rpgClass) {
			case RPGClass.WARRIOR:
				initialHealth = 500f;
				hitpointsPerLevel = 90f;
				initialMana = 200f;
				manaPerLevel = 20f;
				break;

			case RPGClass.HUNTER:
				initialHealth = 420f;
				hitpointsPerLevel = 75f;
				initialMana = 300f;
				manaPerLevel = 30f;
				break;

			case RPGClass.MAGE:
				initialHealth = 250f;
				hitpointsPerLevel = 60f;
				initialMana = 500f;
				manaPerLevel = 50f;
				break;

			case RPGClass.DEMON:
				initialHealth = 700f;
				hitpointsPerLevel = 100f;
				initialMana = 400f;
				manaPerLevel = 40f;
				break;
			
		}

		if (rpgCategory == RPGCategory.Minion)
			return;

		base.AutomatedRPGValues();
	}

	public void ResetExposure() {
		m_exposure = 0;
	}

	public override void TeleportTo(Vector3 destination) {
		// Set first so the jump guard in Update accepts the new position instead of reverting it.
		m_previousPosition = destination;
		base.TeleportTo(destination);
	}

	public void SetIgnoreInput(bool ignore) {
		// Interaction is reset only when input changes from accepted to ignored; repeat calls do
		// nothing.
		if (m_inputIgnore != ignore) {
			m_inputIgnore = ignore;
			if (m_inputIgnore) {
				ResetInteraction();
			}
		}
	}

	/// <summary>
	/// Input also counts as ignored while the fake loading screen is active, unless
	/// checkForFakeLoading is false.
	/// </summary>
	public bool IsIgnoreInput(bool checkForFakeLoading = true) {
		return m_inputIgnore ||
			   (checkForFakeLoading && GuiFakeLoading.Instance && GuiFakeLoading.Instance.gameObject.activeSelf);
	}

	public override void SetTarget(Actor a, bool force = false) {
		// With manual gamepad targeting only forced calls can change the target.
		if (Game.ManualGamepadTargeting && !force)
			return;

		// Switching to a different actor cancels a pending jump attack and puts the attack move
		// multiplier back to 1.
		if (_jumpAttack && a != m_clickActor) {
			_jumpAttack = false;
			SetAttackMoveSpeedMulti(1);
		}

		// Clearing the target ends an interaction still showing a progress bar on the old actor,
		// updates that actor once, and then drops its progress bar.
		if(m_clickActor != null && a == null) {
			if(m_clickActor.interactProgressBar) {
				m_clickActor.OnInteractEnd(this);
				m_clickActor.Update();
			}
			m_clickActor.interactProgressBar = null;
		}

		m_clickActor = a;
	}
}
