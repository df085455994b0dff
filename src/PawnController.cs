#define USE_XWEAPON_SWORD
#define USE_XWEAPON_PARTICLE

using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xft;

[RequireComponent(typeof(Animator))]
public abstract class PawnController : RPGActor
{
	/// Radius from the center that is used for touch detection
	[Tooltip("Radius from the center that is used for touch detection")]
	protected static float SkinSize = 2.5f;

	/// <summary>
	/// Degrees between the current facing and m_targetDirection above which Update halves
	/// m_moveFactor, so a pawn moves slower while turning sharply.
	/// </summary>
	private static float TurnSlowdownAngle = 30;

	#region Public member variables

	// rpg effect that is added to target when base attack is performed
	[Header("On Self RPG Effect on base attack")]
	public RPGEffect effectOnAttack;

	[Header("On Self RPG Effect on base attack bonus")]
	public RPGEffect[] effectOnAttackBonus;

	[Tooltip("Maximum turn tilt angle")]
	public float maxTurnTiltAngle;

	[Header("Pawn settings - movement")]
	public float moveSpeed = 10f;
	public float patrolSpeed = 10f;
	[Tooltip("How much turn angle affects tilt")]
	[RangeAttribute(0.1f, 10f, "maxTurnTiltAngle", ShowWhenAttribute.Condition.Greater, 0f)]
	public float turnTiltFactor = 2f;
	public float turnSpeed = 10f;

	/// <summary>
	/// Counts seconds spent with a target; Update resets it to zero whenever the pawn has no
	/// target.
	/// </summary>
	[HideInInspector]
	public float aggresiveTimer = 0;

	/// <summary>
	/// Counts seconds spent without a target; Update resets it to zero as soon as a target exists.
	/// </summary>
	[HideInInspector]
	public float passiveTimer = 0;

	public float maximumRange
	{
		get { return m_maximumRange; }
	}
	public float moveSpeedFactor
	{
		get { return m_moveFactor; }
	}
	public bool isHit
	{
		get { return IsCurrentAnim("hit_01"); }
	}
	/// <summary>
	/// The getter reports ranged whenever a projectile is available, from the mainhand item or the
	/// base projectile; it does not read m_attackType.
	/// </summary>
	public bool ranged
	{
		get
		{
			if (mainhand != null)
			{
				if (mainhand.itemProjectile || baseProjectile)
					return true;
				return false;
			}

			if (baseProjectile)
				return true;
			return false;
		}
		// Selects Ranged only when a base projectile exists and true is assigned; any other
		// combination falls back to Melee, which is the mode OnFireEvent then uses.
		set
		{
			if (baseProjectile && value)
			{
				m_attackType = AttackType.Ranged;
			}
			else
			{
				m_attackType = AttackType.Melee;
			}
		}
	}
	[SerializeField]
	protected float rangedRange;
	/// Projectile prefab - instantiated when fire event is called
	public Projectile projectile
	{
		get
		{
			if (mainhand != null && mainhand.itemProjectile)
				return mainhand.itemProjectile;
			return baseProjectile;
		}
		set
		{
			baseProjectile = value;
		}
	}
	public bool faceBlocked;
	///
	public bool isBlockingDamage
	{
		get { return m_blockingDamage; }
	}
	[SerializeField]
	protected float meleeAngle = 30.0f;
	[SerializeField]
	protected float rangedAngle = 10.0f;
	[SerializeField]
	protected float viewAngle = 120.0f;
	/// Base projectile of this actor, can be overriden by weapon projectile
	[SerializeField]
	protected Projectile baseProjectile;
	/// Range (distance) that actor can attack at
	[SerializeField]
	[Header("Ranges")]
	public float meleeRange = 0.5f;
	/// <summary>
	/// Picks the ranged or melee distance by whether any projectile is available, then adds
	/// rangeBonus. With rangedRange 8, meleeRange 0.5 and rangeBonus 1, a pawn holding a projectile
	/// reaches 9, otherwise 1.5.
	/// </summary>
	public float attackRange
	{
		get
		{
			if (projectile)
				return rangedRange + rangeBonus;
			return meleeRange + rangeBonus;
		}
	}
	public float rangerRange
	{
		get { return rangedRange; }
		set { rangedRange = value; }
	} 
	/// <summary>
	/// A mainhand item dictates the angle outright, even for a ranged pawn; only without a mainhand
	/// does the choice between rangedAngle and meleeAngle depend on having a projectile.
	/// </summary>
	public float attackAngle
	{
		get
		{
			if (mainhand != null)
			{
				return mainhand.attackAngle;
			}
			if (projectile)
			{
				return rangedAngle;
			}
			return meleeAngle;
		}
	}
	public UnityEngine.GameObject lastDamager
	{
		get { return m_lastDamager; }
	}

	/// How the pawn should die
	[Header("Death")]
	[Tooltip("What happens with pawn after death.")]
	public DeathType deathType;
	[Tooltip("Cinematic death type (what camera effect/cutscene etc. will play after death")]
	public CinematicDeathType cinematicDeath;
	[Tooltip("Duration of cinematic death.")]
	[ShowWhen("cinematicDeath", ShowWhenAttribute.Condition.NotEquals, 0)]
	public float cinematicDeathDuration = 2f;
	[Tooltip("Distance factor of BossCamera. The more, the further the camera will be.")]
	[ShowWhen("cinematicDeath", ShowWhenAttribute.Condition.Equals, (int)CinematicDeathType.BossCamera)]
	public float bossCameraDistanceFactor = 1.5f;
	/// When ragdoll, platforms that can use it. If others will use animation instead.
	[BitMaskAttribute(typeof(Platforms))]
	public Platforms ragdollDeath = Platforms.All;
	/// Type of death on critical hit
	[Tooltip("Type of death on critical hit")]
	public CriticalDeathType criticalDeathType;
	/// GameObjects that will be deactivated on death
	[Tooltip("GameObjects that will be deactivated on death")]
	public GameObject[] deactivateObjectsOnDeath;
	/// GameObjects that will be activated on death
	[Tooltip("GameObjects that will be activated on death")]
	public GameObject[] activateObjectsOnDeath;
	/// GameObjects that will be deactivated on Critical death
	[Tooltip("GameObjects that will be deactivated on Critical death")]
	public GameObject[] deactivateObjectsOnCriticalDeath;
	/// GameObjects that will be activated on Critical death
	[Tooltip("GameObjects that will be activated on Critical death")]
	public GameObject[] activateObjectsOnCriticalDeath;
	/// Random parts that will be deactivated on critical death
	[Tooltip("Random parts that will be deactivated on critical death")]
	public GameObject[] deactivatePartsOnCriticalDeath;
	/// Is targetable by corpse skills
	[Tooltip("Is targetable by corpse skills")]
	public bool validCorpse = true;

	/// Footsteps - applies for both side
	[Header("Footsteps")]
	public bool hasFootsteps;
	public float maxFootstepRayLength = 2.0f;
	[Header("FX's")]
	public List<FX> onHitEffect;
	public FX onDeathEffect;
	public FX onBlockEffect;
	public FX onBlockRangedEffect;
	public FX onWaterSplashEffect;
	public FX onRollEffect;
	public FX onRollEventEffect;
	public FX onCriticalDeathEffect;
	public FX onBoredFX;
	public FX onAgroFX;
	public FX onMoveFX;
	public FX onStunFX;
	public FX onSleepFX;
	public FX onRagdollFallFX;
	public FX onIdleFX;
	public List<HitEffectDamageTypeHelper> onHitElementEffect = new List<HitEffectDamageTypeHelper>();

	public FX attackSound;
	public bool attackSoundOnFirePrepareEvent = false;
	[Tooltip("Will ignore even default visual effects on death.")]
	public bool ignoreVisualEffects;
	public float skinSizeBonus;
	public float hitSlidePower;
	public float hitSlideDuration;
	public Decal spotShadowDecal;
	public AnimationFX[] animationFX;
	public RandomFloat moveFXInterval = new RandomFloat(3, 9);
	public RandomFloat idleFXInterval = new RandomFloat(3, 9);
	public VisualEffectList actorEffects = new VisualEffectList();

	[RangeAttribute(0, 1)]
	[SerializeField]
	protected float waterDepthSlow;
	[RangeAttribute(0, 1)]
	[SerializeField]
	protected float waterBaseSlow;
	public bool hasWaterWading;

	/// On attack multiplier parameter
	public int attackAnimationsCount = 3;

	[HideInInspector]
	public Action moveToFinishedAction;

	public OnCastStart onCastStart;
	public OnBeforeCast onBeforeCast;
	public OnShootDelegate onShootDelegate;

	#endregion

	/// <summary>
	/// Protected so that only derived pawn types are constructed; Unity creates them as components.
	/// </summary>
	protected PawnController()
	{
	}

	/// <summary>
	/// Runs after the base Awake so agent, renderers and body markers set up there are available.
	/// It caches the agent's base offset and acceleration, which sinking and MoveTo later restore
	/// or reuse.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		if (m_agent)
		{
			m_baseOffset = m_agent.baseOffset;
			m_baseAcceleration = m_agent.acceleration;
		}
		// Ragdoll physics start disabled; without a RagDoll component a ragdoll death would have
		// nothing to drive, so it falls back to an animation death.
		m_ragDoll = GetComponent<RagDoll>();
		if (m_ragDoll != null)
		{
			m_ragDoll.SetEnabled(false);
			if (onRagdollFallFX != null)
			{
				// The fall callback is subscribed only when a fall FX is configured, so pawns
				// without one never get the call.
				m_ragDoll.onRagdollFallDelegate += OnRagdollFall;
			}
		}
		else
		{
			if (deathType == DeathType.RagDoll)
				deathType = DeathType.Animation;
		}

		m_sinkableObject = GetComponent<SinkableObject>();

		// Includes inactive children; every trail starts deactivated so none draws before an
		// attack animation enables it.
		m_trails = GetComponentsInChildren<XWeaponTrail>(true);
		if (m_trails != null)
		{
			for (int i = 0; i < m_trails.Length; ++i)
			{
				if (m_trails[i])
					m_trails[i].Deactivate();
			}
		}

		// Builds the name-to-FX lookup that OnSpawnFXEvent reads from an animation event's string
		// parameter. Entries without a prefab are skipped; each used prefab gets one pooled
		// instance preloaded. A repeated name overwrites the earlier entry.
		if (animationFX != null)
		{
			m_animationFXs = new Dictionary<string, SlotFx>();
			for (int i = 0; i < animationFX.Length; i++)
			{
				AnimationFX aFX = animationFX[i];
				if (aFX.fx.fx == null)
					continue;

				Lean.LeanPool.Preload(aFX.fx.fx, 1);
				m_animationFXs[aFX.name] = aFX.fx;
			}
		}

		_weaponHighlights = GetComponentsInChildren<WeaponHighlight>(true);

		// Each equip refits the trail start and end points to the new item's mesh through
		// SetWeaponTrail.
		itemEquip += SetWeaponTrail;

		RefreshMaximumRange();

		// Seeds the cached half angle that RotateAndTiltForward2D compares against to skip
		// redundant rotation work.
		_PrecomputeFirstForwardHalfAngle(transform.forward);

		// Starts the vertical smoothing at the spawn height so LateUpdate does not pull the pawn
		// from zero on its first frame.
		m_yPrevPos = transform.position.y;

		switch (deathType)
		{
			case DeathType.RagDoll:
				// Platforms that do not allow ragdolls downgrade to animation deaths, and the
				// critical death style is reset to Default with them.
				if (!Utils.IsSupportedOnThisPlatform(ragdollDeath))
				{
					deathType = DeathType.Animation;
					criticalDeathType = CriticalDeathType.Default;
				}
				break;
		}

		// Cached once here so the wreck search through the critical death prefab's children does
		// not repeat.
		m_criticalDeathFXHasWrecks = onCriticalDeathEffect != null && onCriticalDeathEffect.GetComponentInChildren<Wreck>() != null;

		SetDecalFactor(0f);

		// Zeroes the per-type active counter that ActivateVisualEffect increments and
		// HideVisualEffects decrements; HasVisualEffect reads it.
		foreach (int state in Enum.GetValues(typeof(VisualEffectType)))
		{
			m_visualEffectsByType[state] = 0;
		}
	}

	public override void Start()
	{
		// Missing effect types are filled from the game-wide defaults before the initialization
		// loop below, so the copies are initialized too.
		if (Game.Instance)
			AddDefaultVisualEffects();
		
		for (int i = 0; i < actorEffects.list.Count; i++)
		{
			actorEffects.list[i].Initialize(this);
		}

		base.Start();

		// Without this the pawn would turn toward a zero or stale direction on its first Update.
		m_targetDirection = transform.forward;
		
		SetRagdollEnabled(false);

		m_lastRotation = transform.rotation;

		InitWeaponTrail();
		// Both hands start with trails off; OnFirePrepareEvent or OnTrailPrepareEvent turns one on
		// during an attack.
		SetWeaponTrailEnabled(false, AttackSequence.Mainhand);
		SetWeaponTrailEnabled(false, AttackSequence.Offhand);

		SetMaterialFloat(Uniforms._PawnFactor, 1f, true);
	}

	public override void Update()
	{
		// Captured before base.Update, which may refresh the water state, so the splash check
		// further down can detect the frame on which a dead body first lands in water.
		bool wasOnWater = m_onWater;

		base.Update();

		if (isEnabled)
		{
			if (target)
			{
				aggresiveTimer += Time.deltaTime;
				passiveTimer = 0;
			}
			else
			{
				passiveTimer += Time.deltaTime;
				aggresiveTimer = 0;
			}

			// kill animator when afk
			if (!canAnim && !isDead)
			{
				if (!m_animatorStopped)
				{
					m_animatorStopped = true;
					m_animatorStopSpeed = bwu.speed;
				}
				bwu.speed = UnityUtils.GetAnimatorSpeed(0);
			}
			else if (m_animatorStopped)
			{
				m_animatorStopped = false;
				bwu.speed = m_animatorStopSpeed;
			}

			// A ForwardOnly attack move keeps the current facing for the rest of the move; other
			// move types still turn.
			bool shouldTurn = canTurn;
			if (isAttackMove && shouldTurn)
			{
				switch (m_attackMoveType)
				{
					case AttackMoveType.ForwardOnly:
						shouldTurn = false;
						break;
				}
			}
			if (shouldTurn)
			{
				// Rotates by at most realTurnSpeed times deltaTime radians per frame, so with a
				// turnSpeed of 10 a half turn (about 3.14 radians) takes roughly 0.3 seconds, or
				// half that while casting.
				var forward = Vector3.RotateTowards(transform.forward, m_targetDirection, realTurnSpeed * Time.deltaTime, 0);
				forward.Normalize();
				RotateAndTiltForward2D(ref forward, ref m_targetDirection);
			}

			if (Vector3.Angle(transform.forward, m_targetDirection) > TurnSlowdownAngle)
				m_moveFactor = 0.5f;
			else
				m_moveFactor = 1f;

			// Combines water and sink slowdowns and caps the total at full stop. Example:
			// waterDepthSlow 0.4 at depth 0.5 plus waterBaseSlow 0.2 in water gives 0.4; with no
			// sinking and an external factor of 1, a 1.0 turn factor becomes 0.6.
			float moveSlow = waterDepthSlow * m_onWaterDepth + waterBaseSlow * (m_onWater ? 1f : 0f);
			moveSlow += m_sinkSlowdown;
			m_moveFactor *= _moveSpeedFactor;
			m_moveFactor *= 1f - Mathf.Min(1, moveSlow);

			if (m_hitEffectEnabled)
			{
				UpdateHitEffect();
			}

			_UpdateSink();

			// Spawns the splash only on the transition into water while dead, not on every frame a
			// dead body lies in water.
			if (isDead && !wasOnWater)
			{
				if (m_onWater && onWaterSplashEffect != null)
				{
					UnityEngine.GameObject fx = FX.Spawn(onWaterSplashEffect, m_onWaterCollision, transform.rotation);
					fx.name = string.Format("Watersplash ({0}) [by: {1}]", onWaterSplashEffect.name, uniqueName);
				}
			}

			for (int i = 0; i < actorEffects.list.Count; i++)
			{
				actorEffects.list[i].Update();
			}

			// HIT SLIDE
			if (isHitSlide && !isDead)
			{
				UpdateHitSlide();
			}

			UpdateMoveFX();

			// Footsteps are throttled: after OnStep resets the timer, no new step is allowed until
			// MinimumFootstepDelta (0.15 s) of frames have accumulated.
			if (m_stepTimer < PawnController.MinimumFootstepDelta)
			{
				m_canStep = false;
				m_stepTimer += Time.deltaTime;
			}
			else
				m_canStep = true;
		}

		// Runs even for disabled pawns so timed item visuals still expire.
		UpdateVisualManager();
	}

	/// <summary>
	/// Refreshes environment flags and navmesh-area membership. Non-player pawns that need neither
	/// water wading nor footsteps skip all of it.
	/// </summary>
	protected void _UpdateSink()
	{
		if ((! (this is PlayerController)) && !ShouldDetermineEnvironment()) 
		{
			m_onTerrain = true;
			m_onGround = true;
			m_onTerrain = false;
			return;
		}

		// The raycast environment check only repeats after the pawn has moved more than 0.1 units
		// (squared distance above 0.01) since the last check.
		float dist = (transform.position - m_environmentCheckLastPos).sqrMagnitude;
		bool playerMoved = dist > 0.01f;
		if (playerMoved)
		{
			DetermineEnvironment();
			m_environmentCheckLastPos = transform.position;
		}

		// Navmesh sinking for AI is a platform setting; the player always continues.
		if (!PlatformSettings.AISinking && !(this is PlayerController))
			return;
		// CHECK NAVMESH AREAS
		if (!isDead && NavMeshExtension.NavMeshManager.Instance)
		{
			m_currentSinkArea = null;
			m_currentExposureArea = null;

			// Resamples overlapping areas only on movement or when the navmesh manager reports a
			// change; otherwise the previous sample in the fixed-size buffer is reused.
			if (playerMoved || NavMeshExtension.NavMeshManager.Instance.isDirty)
				m_currentNavMeshAreasCount = NavMeshExtension.NavMeshManager.Instance.SampleObjects(transform.position, MaxOverlappingNavmeshAreas, ref m_currentNavMeshAreas);

			int maxExposurePriority = -1;
			if (m_currentNavMeshAreasCount > 0)
			{
				float distanceFromWaterHack = float.MaxValue;
				NavMeshExtension.NavMeshObject distanceFromWaterHackObject = null;
				// The last sampled sink area wins; among exposure areas the highest priority wins,
				// with later entries winning ties because of the >= comparison.
				for (int i = 0; i < m_currentNavMeshAreasCount; i++)
				{
					if (m_currentNavMeshAreas[i].sinkArea)
					{
						m_currentSinkArea = m_currentNavMeshAreas[i].sinkArea;
					}

					if (m_currentNavMeshAreas[i].exposureArea && m_currentNavMeshAreas[i].priority >= maxExposurePriority)
					{
						maxExposurePriority = m_currentNavMeshAreas[i].priority;
						m_currentExposureArea = m_currentNavMeshAreas[i].exposureArea;
					}

					// For the player, the area whose object lies closest in height decides the
					// world-switch flag, so with two stacked areas the one at the player's level
					// counts.
					if (this is PlayerController)
					{
						float myDistanceFromWaterHack =
							Mathf.Abs(gameObject.transform.position.y - m_currentNavMeshAreas[i].gameObject.transform.position.y);

						if (myDistanceFromWaterHack <= distanceFromWaterHack)
						{
							distanceFromWaterHack = myDistanceFromWaterHack;
							distanceFromWaterHackObject = m_currentNavMeshAreas[i];
						}
					}
				}

				if (distanceFromWaterHackObject != null)
				{
					if (distanceFromWaterHackObject.worldSwitchBlock)
					{
						m_onSwitchNavLastState = true;
						// The global is written only when it differs, avoiding repeated assignment
						// every frame.
						if (Game.OnSwitchWorldNav != m_onSwitchNavLastState)
						{
							Game.OnSwitchWorldNav = true;
						}
					}
					else
					{
						m_onSwitchNavLastState = false;
						if (Game.OnSwitchWorldNav != m_onSwitchNavLastState)
							Game.OnSwitchWorldNav = false;
					}
				}
			}
			else if (this is PlayerController)
			{
				m_onSwitchNavLastState = false;
				if (Game.OnSwitchWorldNav != m_onSwitchNavLastState)
					Game.OnSwitchWorldNav = false;
			}
			if (type == ActorType.Player)
			{
				_UpdateExposure(m_currentExposureArea);
			}

			// Only players, enemies and allies sink; other actor types keep their offset.
			switch (type)
			{
				case ActorType.Player:
				case ActorType.Enemy:
				case ActorType.Ally:
					UpdateSink(m_currentSinkArea);
					break;
			}
		}
	}

	/// <summary>
	/// Empty hook; derived pawns react to the exposure area chosen for the player.
	/// </summary>
	protected virtual void _UpdateExposure (ExposureArea area)
	{
	}

	/// <summary>
	/// Smoothing after animation and agent movement have run lets it settle the final height of the
	/// frame.
	/// </summary>
	protected virtual void LateUpdate ()
	{
		SmoothVerticalTransform();
	}

	protected override void OnDrawGizmosSelected()
	{
		base.OnDrawGizmosSelected();
	}

	/// Preloads visual &amp; sound FX this pawn uses
	public override void OnPreload()
	{
		base.OnPreload();
		if (SceneManager.GetActiveScene().name == Game.GetMainMenuScene()) {
			return;
		}

		foreach (var fx in onHitEffect) {
			Lean.LeanPool.Preload(fx, 16);
		}

		Lean.LeanPool.Preload(onDeathEffect, 5);
		Lean.LeanPool.Preload(onBlockEffect, 5);
		Lean.LeanPool.Preload(onBlockRangedEffect, 5);
		Lean.LeanPool.Preload(onRollEffect, 5);
		Lean.LeanPool.Preload(onRollEventEffect, 5);
		Lean.LeanPool.Preload(attackSound, 5);

		// Wreck optimisations are disabled on the critical death prefab only before its first
		// preload; the flag is set on the prefab, so pooled copies made from it inherit the
		// setting.
		if (onCriticalDeathEffect != null && !Lean.LeanPool.IsPrefabPreloaded(onCriticalDeathEffect.gameObject))
		{
			Wreck[] wrecks = onCriticalDeathEffect.GetComponentsInChildren<Wreck>();
			if(wrecks != null)
			{
				for (int i = 0, n = wrecks.Length; i < n; i++)
					wrecks[i].optimisationsAllowed = false;
			}
		}
		Lean.LeanPool.Preload(onCriticalDeathEffect, 5);
		Lean.LeanPool.Preload(onBoredFX, 5);
		Lean.LeanPool.Preload(onAgroFX, 5);
		Lean.LeanPool.Preload(onMoveFX, 5);
		Lean.LeanPool.Preload(onStunFX, 5);

		// Rebuilds the element-to-FX cache read by GetHitElementEffect; a later entry with the
		// same element replaces an earlier one, and entries without an FX are skipped.
		m_onHitElementEffectCache.Clear();
		foreach (HitEffectDamageTypeHelper hit in onHitElementEffect)
		{
			if (hit.hitFX)
			{
				Lean.LeanPool.Preload(hit.hitFX, 5);
				m_onHitElementEffectCache[hit.elementType] = hit.hitFX;
			}
		}

		foreach (VisualEffect effect in actorEffects.list)
		{
			Lean.LeanPool.Preload(effect.effect.fx, 16);
			Lean.LeanPool.Preload(effect.visualFx, 8);
		}

		if (baseProjectile != null)
		{
			baseProjectile.Preload();
		}
	}

	/// <summary>
	/// Forwards the separate animation phase to the most recently cast skill, only when it is a
	/// SeparateRPGSkill; the two methods below do the same for the other phases.
	/// </summary>
	public void OnSeparate()
	{
		if (m_previousCastSkillInstance && m_previousCastSkillInstance is SeparateRPGSkill)
		{
			var skill = m_previousCastSkillInstance as SeparateRPGSkill;
			skill._OnSeparate();
		}
	}

	public void OnDeseparate()
	{
		if (m_previousCastSkillInstance && m_previousCastSkillInstance is SeparateRPGSkill)
		{
			var skill = m_previousCastSkillInstance as SeparateRPGSkill;
			skill._OnDeseparate();
		}
	}

	public void OnPreSeparate()
	{
		if (m_previousCastSkillInstance && m_previousCastSkillInstance is SeparateRPGSkill)
		{
			var skill = m_previousCastSkillInstance as SeparateRPGSkill;
			skill._OnPreSeparate();
		}
	}

	/// <summary>
	/// True while at least one activation of this effect type has not been hidden.
	/// </summary>
	public bool HasVisualEffect (VisualEffectType type)
	{
		return m_visualEffectsByType[(int)type] > 0;
	}

	/// <summary>
	/// The clicked actor takes precedence. Players fall back to their attack target; other pawns
	/// use the Actor on the queued cast target, or their attack target when no cast target is set.
	/// </summary>
	public Actor _GetCastTarget()
	{
		Actor target = m_clickActor;
		
		if (type == ActorType.Player)
		{
			if (target == null)
				target = m_attackActor;
		}
		else
		{
			if (target == null)
				target = m_castTarget ? m_castTarget.GetComponent<Actor>() : m_attackActor;
		}

		return target;
	}

	#region Item Visual

	/// <summary>
	/// Keeps the previous material on the visual record so VisualSkillResetMaterial can put it back
	/// when the skill visual expires.
	/// </summary>
	public void VisualSkillChangeMaterial(ItemVisualIsSkillActive itemVisual)
	{
		SkinnedMeshRenderer lastEquipModel = GetLastEquipModel(itemVisual.itemSlot);
		if (lastEquipModel)
		{
			itemVisual.oldMaterial = lastEquipModel.material;
			lastEquipModel.material = itemVisual.itemSettings.itemMaterial;
			Game.RegisterInstantiatedMaterial(lastEquipModel.material);
		}
	}

	public void VisualSkillResetMaterial(ItemVisualIsSkillActive itemVisual)
	{
		SkinnedMeshRenderer lastEquipModel = GetLastEquipModel(itemVisual.itemSlot);
		if (lastEquipModel)
		{
			lastEquipModel.material = itemVisual.oldMaterial;
			Game.RegisterInstantiatedMaterial(lastEquipModel.material);
		}
	}

	/// <summary>
	/// Rebuilds each trail of the slot with the skill's colour and optional material. Only the
	/// first trail's colour and material are saved as the values to restore, and every trail is
	/// left deactivated and hidden until the next attack enables it.
	/// </summary>
	public void VisualSkillChangeTrail(ItemVisualIsSkillActive itemVisual)
	{
		WeaponTrailData data = null;

		if (itemVisual.itemSlot == Item.Slot.Mainhand)
			m_weaponTrailDatum.TryGetValue(AttackSequence.Mainhand, out data);

		if (itemVisual.itemSlot == Item.Slot.Offhand)
			m_weaponTrailDatum.TryGetValue(AttackSequence.Offhand, out data);

		if (data !=  null && itemVisual.itemSettings.itemTrailSettings.useTrailSettings)
		{
			for (int i = 0; i < data.trails.Count; ++i)
			{
				XWeaponTrail trail = data.trails[i];
				if (trail)
				{
					if (i == 0)
					{
						itemVisual.oldTrailSettings = new TrailSettings(trail.MyColor, trail.MyMaterial);
						itemVisual.oldTrailSettings.useTrailSettings = true;
					}

					// ResetInit and Init bracket the change so the trail rebuilds with the new
					// material and colour; defaults are applied first so a missing skill material
					// leaves the default one.
					trail.ResetInit();
						trail.MyMaterial = trail.defaultMaterial;
						trail.MyColor = trail.defaultColor;
						if (itemVisual.itemSettings.itemTrailSettings.trailMyMaterial != null)
						{
							trail.MyMaterial = itemVisual.itemSettings.itemTrailSettings.trailMyMaterial;
						}
						trail.MyColor = itemVisual.itemSettings.itemTrailSettings.trailMyColor;
					trail.Init();

					trail.Deactivate();
					trail.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Restores trails from the settings saved by VisualSkillChangeTrail; nothing happens if no
	/// settings were saved.
	/// </summary>
	public void VisualSkillResetTrail(ItemVisualIsSkillActive itemVisual)
	{
		WeaponTrailData data = null;

		if (itemVisual.itemSlot == Item.Slot.Mainhand)
			m_weaponTrailDatum.TryGetValue(AttackSequence.Mainhand, out data);

		if (itemVisual.itemSlot == Item.Slot.Offhand)
			m_weaponTrailDatum.TryGetValue(AttackSequence.Offhand, out data);

		if (data != null && itemVisual.oldTrailSettings != null && itemVisual.oldTrailSettings.useTrailSettings)
		{
			for (int i = 0; i < data.trails.Count; ++i)
			{
				XWeaponTrail trail = data.trails[i];
				if (trail)
				{
					trail.ResetInit();
					trail.MyMaterial = trail.defaultMaterial;
					trail.MyColor = trail.defaultColor;
					if (itemVisual.oldTrailSettings.trailMyMaterial != null)
					{
						trail.MyMaterial = itemVisual.oldTrailSettings.trailMyMaterial;
					}
					trail.MyColor = itemVisual.oldTrailSettings.trailMyColor;
					trail.Init();

					trail.Deactivate();
					trail.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Picks the body marker for the skill FX from the weapon kind: heavy sword uses A4, other
	/// heavy weapons A2, light swords A3, anything else A1, with the Off variants for the offhand.
	/// The marker is stored on the settings so VisualSkillRemoveFx later removes from the same
	/// marker.
	/// </summary>
	public void VisualSkillChangeFx(ItemVisualIsSkillActive itemVisual)
	{
		if (itemVisual.itemSlot == Item.Slot.Mainhand && mainhand)
		{
			itemVisual.itemSettings.itemFx.marker = BodyMarker.ItemA1;

			if (mainhand.isHeavyWeapon)
			{
				if (mainhand.isSwordWeapon)
				{
					itemVisual.itemSettings.itemFx.marker = BodyMarker.ItemA4;
					
				}
				else
				{
					itemVisual.itemSettings.itemFx.marker = BodyMarker.ItemA2;
				}

			}
			else if (mainhand.isSwordWeapon)
			{
				itemVisual.itemSettings.itemFx.marker = BodyMarker.ItemA3;
			}
		}

		if (itemVisual.itemSlot == Item.Slot.Offhand && offhand)
		{
			
			itemVisual.itemSettings.itemFx.marker = BodyMarker.ItemA1Off;

			if (offhand.isHeavyWeapon)
			{
				if (offhand.isSwordWeapon)
				{
					itemVisual.itemSettings.itemFx.marker = BodyMarker.ItemA4Off;
				}
				else
				{
					itemVisual.itemSettings.itemFx.marker = BodyMarker.ItemA2Off;
				}

			}
			else if (offhand.isSwordWeapon)
			{
				itemVisual.itemSettings.itemFx.marker = BodyMarker.ItemA3Off;
			}
		}

		ApplyFx(itemVisual.itemSettings.itemFx, itemVisual.itemSettings.itemFx.marker);
	}

	public void VisualSkillResetFx(ItemVisualIsSkillActive itemVisual)
	{
		if (itemVisual.itemSettings != null)
			VisualSkillRemoveFx(itemVisual);
	}

	/// <summary>
	/// Removes the FX instances this skill added and also drops them from m_bodyFX, so later body
	/// FX bookkeeping does not refer to them.
	/// </summary>
	public void VisualSkillRemoveFx(ItemVisualIsSkillActive itemVisual)
	{
		List<SlotFx> sFx = new List<SlotFx>();

		sFx.AddRange(RemoveFx(itemVisual.itemSettings.itemFx, itemVisual.itemSettings.itemFx.marker, false));

		for(int i = 0; i < sFx.Count; i++)
		{
			SlotFx oFx = sFx[i];

			m_bodyFX.Remove(oFx.marker, oFx.fx);
		}
	}

	public void ApplyVisualSettings(string nameSkill)
	{
		ApplyVisualSettings(nameSkill, Item.Slot.Mainhand);
		ApplyVisualSettings(nameSkill, Item.Slot.Offhand);
	}

	/// <summary>
	/// Applies material, trail and FX changes for one hand and records them under the skill name
	/// with the skill's duration as the countdown; UpdateVisualManager undoes them once it runs
	/// out.
	/// </summary>
	public void ApplyVisualSettings(string nameSkill, Item.Slot itemSlot)
	{
		if (mainhand && itemSlot == Item.Slot.Mainhand)
		{
			ItemSettings itemSettings = mainhand.GetVisualSettings(nameSkill);
			if (itemSettings != null)
			{
				ItemVisualIsSkillActive itemVisual = new ItemVisualIsSkillActive(Item.Slot.Mainhand, itemSettings.duration, itemSettings);

				VisualSkillChangeMaterial(itemVisual);
				VisualSkillChangeTrail(itemVisual);
				VisualSkillChangeFx(itemVisual);

				m_itemVisualIsSkillActiveManager.Add(nameSkill, itemVisual);
			}
		}

		if (offhand && itemSlot == Item.Slot.Offhand)
		{
			ItemSettings itemSettings = offhand.GetVisualSettings(nameSkill);
			if (itemSettings != null)
			{
				ItemVisualIsSkillActive itemVisual = new ItemVisualIsSkillActive(Item.Slot.Offhand, itemSettings.duration, itemSettings);

				VisualSkillChangeMaterial(itemVisual);
				VisualSkillChangeTrail(itemVisual);
				VisualSkillChangeFx(itemVisual);

				m_itemVisualIsSkillActiveManager.Add(nameSkill, itemVisual);
			}
		}
	}

	/// <summary>
	/// Two passes: expired entries are first collected into m_removeVisualManager while iterating,
	/// then reset and removed, because removing from the active map during its own enumeration
	/// would break the iteration.
	/// </summary>
	public void UpdateVisualManager()
	{
		if(m_itemVisualIsSkillActiveManager.Count == 0)
		{
			return;
		}

		int count = 0;

		foreach (KeyValuePair<string, HashSet<ItemVisualIsSkillActive>> pair in m_itemVisualIsSkillActiveManager)
		{
			foreach (ItemVisualIsSkillActive itemVisual in pair.Value)
			{
				// Example: a duration of 3 expires after about 3 seconds of frames, since
				// deltaTime is subtracted every Update.
				itemVisual.cooldown -= Time.deltaTime;
				if (itemVisual.cooldown <= 0)
				{
					m_removeVisualManager.Add(pair.Key, itemVisual);
					count++;
				}
			}
		}

		if(count == 0)
		{
			return;
		}

		foreach (KeyValuePair<string, HashSet<ItemVisualIsSkillActive>> pair in m_removeVisualManager)
		{
			foreach (ItemVisualIsSkillActive itemVisual in pair.Value)
			{
				// Entries whose item was unequipped have null settings, so only their bookkeeping
				// is removed and no visuals are restored.
				if (itemVisual.itemSettings != null)
				{
					VisualSkillResetMaterial(itemVisual);
					VisualSkillResetTrail(itemVisual);
					VisualSkillResetFx(itemVisual);
				}

				m_itemVisualIsSkillActiveManager.Remove(pair.Key, itemVisual);
			}
		}

		m_removeVisualManager.Clear();
	}

	/// <summary>
	/// Keeps active skill visuals consistent across equipment changes: equipping reapplies every
	/// running skill visual to the new item (creating one if the slot had none), unequipping
	/// removes the FX and clears the settings so the later expiry skips restoring.
	/// </summary>
	public void RegisterVisualSkill(Item item, Item.Slot slot, bool value)
	{
		if (value)
		{
			foreach (string ID in m_itemVisualIsSkillActiveManager.Keys)
			{
				ItemSettings itemSettings = item.GetVisualSettings(ID);

				if (itemSettings != null)
				{
					bool create = false;
					foreach (ItemVisualIsSkillActive itemVisual in m_itemVisualIsSkillActiveManager[ID])
					{
						if (itemVisual.itemSlot == slot)
						{
							itemVisual.itemSettings = itemSettings;

							VisualSkillChangeMaterial(itemVisual);
							VisualSkillChangeTrail(itemVisual);
							VisualSkillChangeFx(itemVisual);
							create = true;
						}
					}

					if(!create)
					{
						ApplyVisualSettings(ID, slot);
					}
				}
			}
		}
		else
		{
			foreach (string ID in m_itemVisualIsSkillActiveManager.Keys)
			{
				ItemSettings itemSettings = item.GetVisualSettings(ID);

				if (itemSettings != null)
				{
					foreach (ItemVisualIsSkillActive itemVisual in m_itemVisualIsSkillActiveManager[ID])
					{
						if (itemVisual.itemSlot == slot)
						{
							VisualSkillRemoveFx(itemVisual);
								itemVisual.itemSettings = null;
						}
					}
				}
			}
		}
	}

	#endregion

	/// <summary>
	/// Replaces materials with one material, for death or status looks. The first call snapshots
	/// the original shared materials so deserialization can restore them. With a MainBody marker
	/// renderer only that renderer changes; otherwise every renderer not on the tesselation layer
	/// does.
	/// </summary>
	public virtual void SetMaterialRecursive(Material material, bool changeTexture)
	{
		if (m_originalRendererMaterials == null)
		{
			_StoreOriginalRendererMaterials();
		}

		Transform mainBody = GetBodyMarker (BodyMarker.MainBody);
		Renderer mainBodyRenderer = null;

		if (mainBody) {
			mainBodyRenderer = mainBody.GetComponent<Renderer> ();
		}

		if (mainBodyRenderer) {
			Texture diffuseTexture = null;
			Texture bumpTexture = null;

			// Textures are read before the swap because assigning the new material discards the
			// old one's textures; they are copied onto the new material afterwards when
			// changeTexture is set.
			if (changeTexture) {
				if (mainBodyRenderer.material.HasProperty (Uniforms._MainTex)) {
					diffuseTexture = mainBodyRenderer.material.GetTexture (Uniforms._MainTex);
				}

				if (mainBodyRenderer.material.HasProperty (Uniforms._BumpMap)) {
					bumpTexture = mainBodyRenderer.material.GetTexture (Uniforms._BumpMap);
				}
			}

			mainBodyRenderer.material = material;

			Material[] rendrerMaterials = mainBodyRenderer.materials;

			if (rendrerMaterials != null) {
				for (int i = 0; i < rendrerMaterials.Length; ++i) {
				  	Game.RegisterInstantiatedMaterial(rendrerMaterials[i]);
				}
			}


			if (rendrerMaterials != null) {
				// Every material slot receives the same material so multi-material meshes are
				// fully covered.
				Material[] materials = new Material[rendrerMaterials.Length];

				for (int i = 0; i < materials.Length; ++i) {
					materials[i] = material;
				}

				mainBodyRenderer.materials = materials;
			}

			if (changeTexture) {
				if (diffuseTexture && mainBodyRenderer.material.HasProperty (Uniforms._MainTex)) {
					mainBodyRenderer.material.SetTexture (Uniforms._MainTex, diffuseTexture);
				} else
				if (diffuseTexture && mainBodyRenderer.material.HasProperty (Uniforms._Diffuse)) {
					mainBodyRenderer.material.SetTexture (Uniforms._Diffuse, diffuseTexture);
				}

				if (bumpTexture && mainBodyRenderer.material.HasProperty (Uniforms._Bump)) {
					mainBodyRenderer.material.SetTexture (Uniforms._Bump, bumpTexture);
				}
			}
		} else {
			const string NoTesselationLayerName = "tesselation";
			// Renderers on this layer are left untouched.
			LayerMask tessMask = 1 << LayerMask.NameToLayer(NoTesselationLayerName);

			for (int i = 0; i < m_renderers.Length; ++i) {

				Renderer renderer = m_renderers[i];
				if (renderer == null)
					continue;

				if (UnityUtils.IsInLayer (renderer.gameObject.layer, tessMask))
					continue;

				Texture diffuseTexture = null;
				Texture bumpTexture = null;

				if (changeTexture && renderer.material) {
					if (renderer.material.HasProperty (Uniforms._MainTex)) {
						diffuseTexture = renderer.material.GetTexture (Uniforms._MainTex);
					}

					if (renderer.material.HasProperty (Uniforms._BumpMap)) {
						bumpTexture = renderer.material.GetTexture (Uniforms._BumpMap);
					}
				}
				Material[] rendrerMaterials = renderer.materials;
				if (rendrerMaterials != null) {
					for (int j = 0; j < rendrerMaterials.Length; ++j) {
						Game.RegisterInstantiatedMaterial (rendrerMaterials [j]);
					}
				}
				if (rendrerMaterials != null) {
					Material[] materials = new Material[rendrerMaterials.Length];


					for (int j = 0; j < materials.Length; ++j) {
						materials [j] = material;
						Game.RegisterInstantiatedMaterial (rendrerMaterials [j]);
					}

					renderer.materials = materials;
				}

				if (changeTexture) {
					if (diffuseTexture && renderer.sharedMaterial.HasProperty (Uniforms._MainTex)) {
						renderer.material.SetTexture (Uniforms._MainTex, diffuseTexture);
					} else if (diffuseTexture && renderer.sharedMaterial.HasProperty (Uniforms._Diffuse)) {
						renderer.material.SetTexture (Uniforms._Diffuse, diffuseTexture);
					}

					if (bumpTexture && renderer.sharedMaterial.HasProperty (Uniforms._Bump)) {
						renderer.material.SetTexture (Uniforms._Bump, bumpTexture);
					}
				}
			}
		}
	}

	/// <summary>
	/// Converts the per-frame yaw change into a sideways lean around z. Example: a delta of 350
	/// degrees reads as -10, is negated to 10, so the target lean is +1; with turnTiltFactor 2 the
	/// factor is min(10/2, 1) = 1, and the lean eases toward 1 and is scaled by maxTurnTiltAngle.
	/// </summary>
	public Quaternion UpdateTurnTilt(Quaternion rotation)
	{
		if (Game.Instance != null && Game.Instance.paused)
			return rotation;

		// Yaw deltas above 180 degrees are small turns the other way, so 350 becomes -10.
		float turnVelocityTilt = m_turnVelocity > 180 ? -(360 - m_turnVelocity) : m_turnVelocity;

		turnVelocityTilt *= -1.0f;

		float newTiltTarget = 0;
		float tiltGoToZeroMultiplier = 1;

		// How much actor has tilted itself; use for pushing on sides
		float tiltFactor = Mathf.Clamp01(Mathf.Abs(turnVelocityTilt) / Mathf.Max(0.1f, turnTiltFactor));

		// Actor is leaning to left
		if (turnVelocityTilt < -0.1f)
		{
			newTiltTarget = -1.0f;
		}
		// Actor is leaning to right
		else if (turnVelocityTilt > 0.1f)
		{
			newTiltTarget = 1.0f;
		}
		// Actor is standing straight
		else
		{
			// Returning upright eases six times faster than leaning in.
			tiltGoToZeroMultiplier = 6;
			newTiltTarget = 0;
		}

		// Current actor tilt
		m_tiltAngle += ((newTiltTarget * tiltFactor) - m_tiltAngle) * Time.deltaTime * tiltGoToZeroMultiplier;

		Vector3 eulers = rotation.eulerAngles;
		eulers.z = m_tiltAngle * maxTurnTiltAngle;

		return Quaternion.Euler(eulers);
	}

	/// <summary>
	/// Enabling uses only the first effect of that type in the list: it spawns it, records the type
	/// under the current status key and increments the type counter. Disabling hides every entry
	/// and effect of the type.
	/// </summary>
	public void ActivateVisualEffect(VisualEffectType type, bool enabled, bool spawnFx = false)
	{
		if (enabled)
		{
			for (int i = 0; i < actorEffects.list.Count; ++i)
			{
				VisualEffect effect = actorEffects.list[i];
				if (effect.type == type)
				{
					effect.SpawnEffects();

					if (spawnFx)
					{
                        effect.SpawnVisualEffects();
                    }

					// One status key maps to one type; a second activation under the same key
					// overwrites the type but still increments the counter.
					if (!m_visualEffects.ContainsKey (RPGActor.g_visualStatus))
					{
						m_visualEffects.Add(RPGActor.g_visualStatus, type);
					}
					else
					{
						m_visualEffects[g_visualStatus] = type;
					}

					m_visualEffectsByType[(int)type] = m_visualEffectsByType[(int)type] + 1;

					break;
				}
			}
		}
		else
		{
			HideVisualEffects(type);
		}
	}

	/// <summary>
	/// Compares by skill name, so any queued skill with the same name matches.
	/// </summary>
	public bool IsEnqueued(string skill)
	{
		return m_queuedCast.skill && m_queuedCast.skill.name == skill;
	}

	#region Knockback

	/// <summary>
	/// Plans a navmesh-bounded knockback. The push source lies between the configured source and
	/// the origin's position, weighted by distanceFactor. Travel is force times duration; if a
	/// navmesh edge is hit first, the destination moves to the hit and durationFactor shrinks in
	/// proportion. Example: force 4 and duration 0.5 plan 2 units; an edge at 1 unit gives
	/// durationFactor 0.5.
	/// </summary>
	public virtual void _InitializeNavMeshKnockback(ref NavMeshKnockbackData data)
	{
		if (_knockbackConfig.origin == null)
			return;

		Vector3 myPos = transform.position;

		data.durationFactor = 1;

		Vector3 knockbackSource = Vector3.Lerp(_knockbackConfig.source, _knockbackConfig.origin.transform.position, _knockbackConfig.distanceFactor);
		Vector3 normalKnockbackDirection = UnityUtils.DirectionXZ(myPos, knockbackSource).normalized;
		Vector3 normalKnockbackPath = normalKnockbackDirection * _knockbackConfig.force;

		data.destination = myPos + normalKnockbackPath * _knockbackConfig.duration;

		Vector3 direction = myPos - data.destination;

		NavMeshHit hitinfo;
		if (NavMesh.Raycast(myPos, data.destination, out hitinfo, NavMesh.AllAreas))
		{
			data.destination = hitinfo.position;

			Vector3 otherDirection = UnityUtils.DirectionXZ(myPos, data.destination);

			// The 0.1 floor avoids dividing by zero when the planned path has no length.
			data.durationFactor = Mathf.Clamp01(otherDirection.magnitude / Mathf.Max(0.1f, direction.magnitude));

			direction = otherDirection;
		}

		// Per-frame movement uses the horizontal direction from the push source toward the pawn,
		// normalized.
		data.direction = Utils.DirectionTo(knockbackSource, transform.position);
		data.direction.y = 0;
		data.direction.Normalize();
		data.timer = 0f;
	}

	/// <summary>
	/// Returns true when the knockback is over: no active agent, the shortened duration has
	/// elapsed, or the agent could not warp to the next step.
	/// </summary>
	public virtual bool _ProcessNavMeshKnockback(ref NavMeshKnockbackData data)
	{
		if (agent && agent.isActiveAndEnabled)
		{
			data.timer += Time.deltaTime;

			if (data.timer >= _knockbackConfig.duration * data.durationFactor)
			{
				return true;
			}
			else
			{
				return !agent.Warp(transform.position + data.direction * _knockbackConfig.force * Time.deltaTime);
			}
		}

		return true;
	}

	#endregion

	public void LookAt(Vector3 target)
	{
		transform.LookAt(target);
	}

	public void Face(Vector3 direction)
	{
		m_targetDirection = direction.normalized;
	}

	/// <summary>
	/// Ignores the vertical part, and directions shorter than 0.1 units keep the previous facing
	/// rather than facing a noisy vector.
	/// </summary>
	public void Face2D(Vector3 direction)
	{
		direction.y = 0;
		if (direction.sqrMagnitude > 0.01f)
			Face(direction.normalized);

	}

	/// <summary>
	/// Snaps the transform to the target direction in the same call instead of turning over frames.
	/// </summary>
	public void Face2DInstantly(Vector3 direction)
	{
		direction.y = 0;
		if (direction.sqrMagnitude > 0.01f)
			Face(direction.normalized);

		transform.forward = m_targetDirection;
	}

	/// <summary>
	/// The explosion skill is instantiated and run through start, cast and cast end in one call;
	/// the pawn's life is then zeroed and it is removed without the normal death path.
	/// </summary>
	public virtual void DoExplode()
	{
		if (onCriticalDeathEffect)
		{
			var fx = FX.Spawn<FX>(onCriticalDeathEffect, transform);
			fx.temporary = true;
		}
		if (explosionSkill)
		{
			var target = Instantiate(explosionSkill.gameObject,
				transform.position, transform.rotation) as UnityEngine.GameObject;
			var activeSkill = target.GetComponent<ActiveRPGSkill>();
			activeSkill.StartCasting(this);
			activeSkill.Cast(this, transform);
			activeSkill.CastEnd();
		}
		m_life = 0;
		RemoveFromScene();
	}

	/// <summary>
	/// Sweeps targets within attackRange and attackAngle of the pawn's forward direction and
	/// applies the melee hit to each.
	/// </summary>
	public virtual void DoAttack(DamageConfig damageCfg)
	{
		int count = 0;
		var attackables = GetTargetableArray(attackRange, attackAngle, transform.forward, PickSortType.None, out count);
		
		_ProcessAttack(count, attackables, damageCfg);
	}
	
	/// <summary>
	/// Applies one melee hit to each picked actor. Layer mask, indestructible objects, NPCs and
	/// enemies that are not summoned, attackable and enabled (or frozen by time stop) are skipped.
	/// Damage is recomputed per target, and on success self effects, combo, item effects, kill
	/// triggers and the source-target delegate run.
	/// </summary>
	protected void _ProcessAttack (int count, brireto.IPickable[] attackables, DamageConfig damageCfg)
	{
		brireto.IPickable[] hits = attackables;

		if (onAttackDelegate != null)
		{
			//non thread safe smh
			if (count > m_processAttackHits.Length)
			{
				m_processAttackHits = new brireto.IPickable[count];
			}

		    for (int i = 0; i < count; i++)
		    {
		        m_processAttackHits[i] = attackables[i];
		    }

		    hits = m_processAttackHits;
			onAttackDelegate(damageCfg);
		}

		int slainEnemies = 0;
		
		bool thisIsPlayer = this == Game.player;

		for (int i = 0; i < count; ++i)
		{
			Actor actor = hits[i] as Actor;
			if (actor && actor.gameObject.activeSelf)
			{
				damageCfg.hitAnimation = true;

				if (!UnityUtils.IsInLayer(actor.gameObject.layer, attackMask))
				{
					continue;
				}

				// object
				switch (actor.type)
				{
					case ActorType.Object:
						var other = actor as ObjectController;
						// Indestructible objects only play their damage FX and take no damage.
						if (!other.CheckDestroyable())
						{
							other._AttemptDamageFX (gameObject, damageCfg);
							continue;
						}
						break;

					case ActorType.NPC:
						continue;

					case ActorType.Enemy:
						var aiActor = actor as AIController;
						var isEnabled = aiActor.isEnabled || (!aiActor.isEnabled && draconite_time_stop.isTimeStopped);
						if (!aiActor.isSummoned || !aiActor.canBeAttacked || !isEnabled)
							continue;
						break;

					default:
						break;
				}
				
				float damage = 0;
				// Computed once per target, so any randomness in the damage rolls separately for
				// each actor.
				damage = GetDamage(false);
				
				if (actor.DealDamage(damage, gameObject, damageCfg))
				{
					// damage applied
					ApplySecondaryDamage (null, actor);
					if (effectOnAttack) {
						// These effects go on the attacker itself, once per actor successfully
						// damaged; hitting three targets applies them three times.
						AddRPGEffect (effectOnAttack, gameObject);
					}
					if (effectOnAttackBonus != null) {
						for (int j = 0; j < effectOnAttackBonus.Length; j++) {
							if (effectOnAttackBonus [j] != null) {
								AddRPGEffect (effectOnAttackBonus [j], gameObject);
							}
						}
					}

					m_attackedThisFrame = true;
					++m_attackCount;

					// combo
					if ((this == Game.player)
					    && damageCfg.canCombo)
					{
						var player = this as PlayerController;
						player.IncreaseCombo();
					}
					
					// Item and on-attack effects apply only to survivors; a kill on an AI fires
					// the Kill trigger instead.
					if (!actor.isDead)
					{
						var item = CheckEquip(Item.Slot.Mainhand);
						if (item)
						{
							item.ApplyEffects(gameObject, actor);
						}
						item = CheckEquip(Item.Slot.Offhand);
						if (item)
						{
							item.ApplyEffects(gameObject, actor);
						}

						ApplyOnAttackEffects(actor);
					}
					else if (actor is AIController)
					{
						ProcessTriggeredSkills(RPGSkill.SkillEvent.Kill);
						++slainEnemies;
					}

					var ai = actor as AIController;
					var player2 = this as PlayerController;
					if (player2 && ai)
						player2.ProcessPumpkinHex(ai);

					if (onAttackDelegateSourceTarget != null)
					{
						onAttackDelegateSourceTarget(damageCfg, this, actor);
					}
				}

				// Fires for every actor that passed the filters, whether or not DealDamage
				// accepted the hit.
				ProcessTriggeredSkills(RPGSkill.SkillEvent.DealtDamage, transform.position);
			}
		}
	}

	/// <summary>
	/// Creates the skill instance queued by Cast at the weapon offset marker, aimed at the cast
	/// target's hit transform. Cooldowns and triggers run before the skill's own Cast; success
	/// moves the state to MidCast (flagging the animator when channeled), failure returns it to
	/// None. Channeling pawns skip the call entirely.
	/// </summary>
	public virtual void DoCast()
	{
		Utils.Assert(m_castSkill != null, "No skill has been queued for casting");
		if (isChanneling)
			return;

		m_previousCastSkillInstance = null;
		canCastMoveInterrupt = false; // can no longer interrupt via slow
		
		SetWeaponTrailEnabled(false, AttackSequence.Mainhand);
		SetWeaponTrailEnabled(false, AttackSequence.Offhand);
		SetDefaultWeaponOffset();
		var casting = Instantiate(m_castSkill.gameObject, GetBodyMarker(BodyMarker.WeaponOffset).position, transform.rotation);
		if (casting)
		{
			var target = _GetCastTarget();

			casting.name = string.Format("Skill ({0}) [by: {1}] [to: {2}]", m_castSkill.name, name, target != null ? target.name : "<nothing>");
			var activeSkill = casting.GetComponent<ActiveRPGSkill>();
			var summon = activeSkill as SummonRPGSkill;
			// Registered summon skills enforce their group limits before the new skill runs.
			if (summon && summon.registerSummonSkill)
			{
				_NotifySummonSkill(summon);
			}

			m_previousCastSkillInstance = activeSkill;
			activeSkill.visualSetting = m_castSkill.visualSetting;
			activeSkill.originalName = m_castSkill.name;

			// adjust
			Transform castTarget = null;
			if (target)
			{
				Transform attackOrigin = attackTransform;
				castTarget = target.GetHitTransform(attackOrigin.position, attackOrigin.forward, 0);
			}

			if (type == ActorType.Ally)
			{
				activeSkill.overrideAttack = attackMask;
			}
			// local copy to improve thread safety
			ActiveRPGSkill castSkill = m_castSkill;

			if (onBeforeCast != null)
			{
				onBeforeCast(activeSkill);
			}

			ProcessTriggeredSkills(RPGSkill.SkillEvent.Cast);
			TriggerCooldown(castSkill, activeSkill);

            // An AI of this owner kind also puts the matching skill on its owner's cooldown, so
            // both share it.
            if(this is AIController)
            {
                AIController aiCont = this as AIController;
                if (aiCont.owner != null && aiCont.ownerType == AIController.OwnerType.DREAMVERSION)
                {
                    for (int j = 0; j < aiCont.owner.skills.list.Count; ++j)
                    {
                        if (aiCont.owner.skills.list[j].skill == castSkill)
                        {
							aiCont.owner.TriggerCooldown(castSkill, activeSkill);
                        }
                    }
                }
            }

			if (activeSkill.Cast(this, castTarget))
			{
				m_castingState = CastingState.MidCast;

				if (castSkill.isChanneled)
				{
					SetAnimatorBool("channeling", true);
				}
			}
			else
			{
				m_castingState = CastingState.None;
			}

			if (onCastStart != null)
			{
				onCastStart(castSkill);
			}
		}
	}

	/// <summary>
	/// Walks the active summon skills from the end, counting those in the same group. Once the
	/// count reaches maximumRegisteredSpawns (or for every match when it is -1) the skill is
	/// collected. Example: limit 2 and three entries in the group give counts 1, 2, 3, so the last
	/// two visited are collected. Collected spawns are destroyed only when maximumSummonSkills is
	/// -1.
	/// </summary>
	public void _NotifySummonSkill(SummonRPGSkill s)
	{
		int count = 0;
		List<SummonRPGSkill> toRemove = new List<SummonRPGSkill>();
		// search for the element with same summoning group
		// if finds any sibling that is more then allowed, process destruction
		for (int j = m_activeSummonSkills.Count - 1; j > -1; j--)
		{
			if (s.summonGroup == m_activeSummonSkills[j].summonGroup)
			{
				count++;
				if (s.maximumRegisteredSpawns == -1 ||
					(s.maximumRegisteredSpawns > 0 && count >= s.maximumRegisteredSpawns))
				{
					toRemove.Add(m_activeSummonSkills[j]);
				}
			}
		}

		if (s.maximumSummonSkills == -1)
		{
			for (int j = 0; j < toRemove.Count; j++)
			{
				toRemove[j].DestroySpawns(true);
			}
		}
	}

	/// <summary>
	/// Uses flat angles, so height differences do not count against rangedAngle; distance is
	/// compared squared to avoid a square root.
	/// </summary>
	public bool CanShoot(UnityEngine.GameObject target)
	{
		if (!isCasting && ranged && canAttack)
		{
			// determine base angle for projecting target direction
			Vector3 targetDelta = (target.transform.position - transform.position);
			Vector3 dirXZ = Vector3.ProjectOnPlane(targetDelta, Vector3.up);
			Vector3 forward = Vector3.ProjectOnPlane(transform.forward, Vector3.up);
			float angle = Vector3.Angle(dirXZ, forward) % 360;
			// check if angle is ok and target is in distance also
			if (angle <= rangedAngle && targetDelta.sqrMagnitude < rangedRange * rangedRange)
				return true;
		}
		return false;
	}

    /// <summary>
    /// Aims at the target's body center marker when it has one, otherwise at a hit point computed
    /// from the attack transform.
    /// </summary>
    public virtual Projectile DoShoot(Actor t)
	{
		Transform hitPoint = t.CheckBodyMarker(BodyMarker.BodyCenter);
		if (hitPoint)
			return DoShoot(hitPoint);
		else
			return DoShoot(t.GetHitPoint(attackTransform));
	}

	/// Creates a projectile and aims it at a target
	public virtual Projectile DoShoot(Transform target)
	{
		// A null transform falls back to shooting straight ahead.
		if (!target)
			return DoShoot();

		var nr = DoShoot(projectile, target.position);
		nr.target = target;
		nr.name = string.Format("{0} [to: {1}]", nr.name, target.name);
		return nr;
	}

	/// Creates a projectile and aims it at given point
	public virtual Projectile DoShoot(Vector3 target)
	{
		var nr = DoShoot(projectile, target);
		nr.name = string.Format("{0}", nr.name);
		return nr;
	}

	/// Creates a projectile and aims it somewhat forward
	public virtual Projectile DoShoot()
	{
		// Aims at a point 100 units straight ahead.
		Vector3 target = transform.position + (transform.forward * 100);
		return DoShoot(projectile, target);
	}
	
	/// <summary>
	/// Tries to cast now; if that fails and the pawn is alive, the request is queued unless another
	/// skill already occupies the single queue slot. Requeuing the skill already queued is refused.
	/// </summary>
	public virtual bool EnqueueCast(UnityEngine.GameObject target, ActiveRPGSkill skill, OnSkillCast castEvent = null)
	{
		if (m_queuedCast.skill && m_queuedCast.skill == skill)
			return false;

		if (!canCastSpells)
			return false;

		if (!Cast(target, skill, true, false, castEvent) && !isDead)
		{
			if (m_queuedCast.skill != null)
				return false;
			m_queuedCast.skill = skill;
			m_queuedCast.target = target;
			m_queuedCast.castEvent = castEvent;
			return true;
		}
		return true;
	}
	
	public bool IsSkillEnqueuedOrCast(UnityEngine.GameObject target, ActiveRPGSkill skill)
	{
		if (m_castSkill == skill && m_castTarget == target)
			return true;

		if (m_queuedCast.skill && m_queuedCast.skill == skill && m_queuedCast.target && m_queuedCast.target == target)
			return true;

		return false;
	}

	public bool IsSkillEnqueuedOrCast(string skillName)
	{
		bool cast = false, enqueued = false;
		if (m_castSkill != null && m_castSkill.name == skillName)
			cast = true;

		if (m_queuedCast.skill && m_queuedCast.skill.name == skillName)
			enqueued = true;

		return cast || enqueued;
	}

	/// <summary>
	/// Starts a cast: it refuses a second channel while one is active and, unless ignoreCheck is
	/// set, while casting, channeling or silenced. Skills with no animation cast instantly; others
	/// enter PreCast and trigger the cast animation, whose events drive the rest. Pawns without an
	/// animator controller fire both events immediately.
	/// </summary>
	public virtual bool Cast(UnityEngine.GameObject target, ActiveRPGSkill skill, bool callRPC = true, bool ignoreCheck = false, OnSkillCast castEvent = null)
	{
		if (!gameObject.activeSelf)
			return false;
		
		if (skill is ChanneledRPGSkill &&
			previousCastInstance != null &&
			previousCastInstance is ChanneledRPGSkill)
		{
			return false;
		}
		
		if (!ignoreCheck)
		{
			if (isCasting || isChanneling || !canCastSpells)
			{
				return false;
			}
		}

		SetWeaponTrailEnabled(false, AttackSequence.Mainhand);
		SetWeaponTrailEnabled(false, AttackSequence.Offhand);

		StopAttackMove();

		m_skillTurningEnabled = true;
		m_castSkill = skill;
		m_castTarget = target;
		m_onSkillCast = castEvent;

		// Example: a skill using Sword_02 gives sequence 10, written to the animator's
		// cast_sequence parameter; a skill marked noAnimation gives -1 and casts at once.
		int castSequence = GetSkillCastSequence();
		if (castSequence < 0)
		{
			return InstantCast();
		}

		m_castingState = CastingState.PreCast;
		ResetAnimatorTrigger("cast_interrupt");
		canCastMoveInterrupt = false;
		SetAnimatorFloat("remaining_cast_time", 0);
		SetAnimatorInteger("cast_sequence", castSequence);
		SetAnimatorTrigger("cast");
		m_castSkill.StartCasting(this);

		// Untargeted skills that are not self-cast turn toward the nearest enemy (FaceClosest acts
		// only with a gamepad or on console); targeted ones turn toward the target's face point
		// when turning is allowed.
		if (target == null && !skill.GetComponent<CastOnSelfRPGSkill> ())
		{
			FaceClosest ();
		} else if (target) {
			Actor targetActor = target.GetComponent<Actor> ();
			if (targetActor) {
				Ray ray = new Ray(transform.position, transform.forward);
				if (canTurn) {
					float unusedT;
					Face2D (Utils.DirectionTo (transform.position, targetActor.GetFaceTransform (ray, out unusedT).position));
				}
			}
		}

		if (!bwu || bwu.runtimeAnimatorController == null)
		{
			OnCastEvent(null);
			OnCastEndEvent();
		}

		// Current trail settings are saved per trail into m_tempTrail before the skill overrides
		// them, and ResetTrailSettingsSkill restores them at cast end.
		if (skill.applyTrailSettings)
		{
			foreach (WeaponTrailData wtd in m_weaponTrailDatum.Values)
			{
				foreach (XWeaponTrail trail in wtd.trails)
				{
					if (trail)
					{
						if (!trail.enabled)
							continue;
						trail.ResetInit();
						m_tempTrail.Add(new TempTrail(trail.name, trail.MaxFrame, trail.Granularity, trail.Fps, trail.MyColor, trail.MyMaterial));
						if (skill.trailMyMaterial != null)
						{
							trail.MyMaterial = skill.trailMyMaterial;
							trail.MyColor = skill.trailMyColor;
							trail.MaxFrame = skill.trailMaxFrame;
							trail.Granularity = skill.trailGranularity;
							trail.Fps = skill.trailFps;
						}
						trail.Init();
						trail.Deactivate();
						trail.gameObject.SetActive(false);
					}
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Runs the cast and end events in one call, then clears the skill unless it is channeled,
	/// because a channeled skill is still needed after this returns.
	/// </summary>
	public bool InstantCast()
	{
		if (m_castSkill != null)
		{
			m_castSkill.StartCasting(this);
		}

		OnCastEvent(null);
		OnCastEndEvent();

		if (m_castSkill != null && !m_castSkill.isChanneled)
		{
			m_castSkill = null;
		}

		canAttack = true;
		return true;
	}

	/// <summary>
	/// Refused for a null item, a dead pawn or an item on cooldown; otherwise mana is spent, active
	/// effects applied and the cooldown started.
	/// </summary>
	public bool UseItem(Item item)
	{
		if (item == null)
			return false;
	
		if (isDead)
			return false;

		if (IsOnCooldown(item))
			return false;
		
		SpendMana(item.manaCost, false);
		foreach (RPGEffect eff in item.effectsActive)
		{
			AddRPGEffect(eff, item.gameObject);
		}

		if (item.activateFx != null)
		{
			FX.Spawn(item.activateFx, transform, true);
		}
		
		TriggerCooldown(item);
		
		return true;
	}

	/// <summary>
	/// Clears the queued cast and visual effects so a pooled pawn is not re-enabled with stale
	/// state.
	/// </summary>
	public override void OnDisable()
	{
		base.OnDisable();
		ResetQueuedCast();
		HideAllVisualEffects();
		if (m_moveFxInstance != null)
		{
			m_moveFxInstance.RemoveFromScene(false, true);
			m_moveFxInstance = null;
		}
	}

	public override void OnEnable ()
	{
		base.OnEnable();

		DisableWeaponHighlights();
	}

	/// <summary>
	/// Undoes the death-time object toggles so a respawned pawn looks intact; critical parts are
	/// reset only if the last death was critical or a slay.
	/// </summary>
	public override void OnSpawn()
	{
		base.OnSpawn();
		StopAttackMove();
		ResetQueuedCast();
		HideAllVisualEffects();

		if (deactivateObjectsOnDeath != null)
		{
			foreach (UnityEngine.GameObject go in deactivateObjectsOnDeath)
				go.SetActive(true);
		}
		if (activateObjectsOnDeath != null)
		{
			foreach (GameObject go in activateObjectsOnDeath)
				go.SetActive(false);
		}

		if (m_lastDamageWasCritical || m_lastDamageWasSlay)
			ResetCriticalParts();

	}

	/// <summary>
	/// Tears the pawn down in order: trails destroyed, death look chosen, ragdoll launched,
	/// colliders and agent disabled, death FX spawned under a global throttle, death objects
	/// toggled. The base death runs last, and Destroy deaths deactivate at once and remove the
	/// object after 2 seconds.
	/// </summary>
	public override void OnDeath(UnityEngine.GameObject killer, DamageConfig cfg)
	{

		foreach (WeaponTrailData wtd in m_weaponTrailDatum.Values)
		{
			foreach (XWeaponTrail trail in wtd.trails)
			{
				if (trail)
				{
					trail.Deactivate();
					trail.Destroy();
				}
			}
		}

		// Trails not owned by a hand were not destroyed in the loop above, so they are destroyed
		// here while hand trails are skipped.
		if (m_trails != null)
		{
			foreach (XWeaponTrail trail in m_trails)
			{
				if (trail)
				{
					bool destroy = false;
					foreach (WeaponTrailData wtd in m_weaponTrailDatum.Values)
					{
						foreach (XWeaponTrail trail2 in wtd.trails)
						{
							if (trail == trail2)
							{
								destroy = true;
								break;
							}
						}
					}

					if (destroy)
					{
						continue;
					}

					trail.Deactivate();
					trail.Destroy();
				}
			}
		}

		// Death look priority: the damage config's visual effect (only if it asks to apply on
		// death), then the most recently applied status effect, then the killing player's weapon
		// effect for base attacks.
		if (deathType != DeathType.Destroy && !ignoreVisualEffects)
		{
			if (cfg != null && cfg.visualEffect != VisualEffectType.None)
			{
				if (cfg.applyVisualEffectOnDeath)
				{
					_SetFirstDefinedVisualEffectDeath(cfg.visualEffect);
				}
			}
			else if (m_visualEffects.Count > 0)
			{
				VisualEffectType effect = MostRecentVisualEffect();

				_SetFirstDefinedVisualEffectDeath(effect);
			}
			else if (cfg != null && cfg.baseAttack)
			{
				var killerAsPlayer = killer.GetComponent<PlayerController>();
				if (killerAsPlayer)
				{
					if (killerAsPlayer.weaponVisualEffect != VisualEffectType.None)
					{
						VisualEffectType effect = killerAsPlayer.weaponVisualEffect;

						_SetFirstDefinedVisualEffectDeath(effect);
					}
				}
			}
		}

		if (shouldSpawnRagdoll)
		{
			Vector3 direction = Vector3.zero;
			float velocity = 0;

			if (cfg != null)
			{
				if (killer != null && cfg.baseAttack)
					direction = transform.position - killer.transform.position;
				else if (cfg.source == DamageSource.RPGEffect)
				{
					if (!cfg.isContinual)
						direction = transform.position - cfg.ray.origin;
					else
					{
						if (m_agent && m_agent.isActiveAndEnabled)
							direction = m_agent.velocity;
					}
				}

				// Converts the damage velocity into a ragdoll force per frame. Example: 0.2 at 60
				// fps gives 0.1 / 0.0167, about 6.
				velocity = cfg.velocity * 0.5f / Mathf.Max(0.001f, Time.deltaTime);
			}

			// Critical hits and configs that forbid omitting the ragdoll spawn one even where
			// derived pawns disallow it.
			if (spawningRagdollAllowed || m_lastDamageWasCritical || (cfg != null && !cfg.canOmitRagdoll))
			{
				SetRagdollEnabled(true, direction, velocity);
			}
		}


		Collider[] colliders = GetComponents<Collider>();
		if (colliders != null)
		{
			for (int i = 0; i < colliders.Length; i++)
			{
				colliders[i].enabled = false;
			}
		}

		if (m_body)
		{
			m_body.isKinematic = true;
		}

		if (m_agent && m_agent.isActiveAndEnabled)
		{
			m_agent.Stop();
			m_agent.ResetPath();
			m_agent.enabled = false;
		}
		
		if (spotShadowDecal)
		{
			spotShadowDecal.gameObject.SetActive(false);
		}

		if (onDeathEffect)
		{
			// A critical death with its own effect replaces the normal death FX.
			if (!(m_lastDamageWasCritical && onCriticalDeathEffect != null))
			{
				// Example: with MaxDeathFXs 10 and DeathFXThrottle 0.5, death FX spawn only while
				// the shared timer is below 5; each spawn raises it.
				if (Game.Instance.GetDeathFXTimer() < PlatformSettings.MaxDeathFXs * PlatformSettings.DeathFXThrottle)
				{
					if (_ProcessDeathFX(cfg))
						Game.Instance.IncreaseDeathFXTimer();
				}
			}
		}

		_ProcessCriticalDeathSpawns();

		SetMaterialFloat(Uniforms._RimRage, 0f, true);

		if (m_stunFX != null)
		{
			m_stunFX.RemoveFromScene(true, true);
			m_stunFX = null;
		}

		base.OnDeath(killer, cfg);

		if (deathType == DeathType.Destroy)
		{
			gameObject.SetActive(false);
			Invoke("RemoveFromScene", 2.0f);
		}
	}

	public bool IsRagdollEnabled()
	{
		return m_ragDoll && m_ragDoll.enabled;
	}

	/// <summary>
	/// Reverses death: ragdoll off and back to bind pose, trails refit to the mainhand, animator
	/// reset to idle, colliders and agent re-enabled, agent offset restored.
	/// </summary>
	public override bool Revive(bool onlyWhenDead = true)
	{
		if (!base.Revive(onlyWhenDead))
			return false;

		HideAllVisualEffects();
		SetRagdollEnabled(false);
		if (m_ragDoll)
			m_ragDoll.RestoreBindPose();

		ClearKnockback();
		
		SetWeaponTrail(mainhand, Item.Slot.Mainhand);

		if (bwu)
		{
			bwu.enabled = true;
			ResetAnimatorTrigger("death");
			ResetAnimatorTrigger("knockback");
			SetAnimatorTrigger("idle");
			bwu.speed = 1;
		}

		if (GetComponents<Collider>() != null)
		{
			foreach (var c in GetComponents<Collider>())
			{
				c.enabled = true;
			}
		}

		if (m_body)
		{
			m_body.isKinematic = true;
		}

		if (m_agent != null && !m_agent.isActiveAndEnabled)
		{
			m_agent.enabled = true;
			if (m_agent.isOnNavMesh)
				m_agent.Resume();
		}
		if (onReviveDelegate != null)
			onReviveDelegate();

		if (m_agent != null)
		{
			m_agent.baseOffset = m_baseOffset;
		}

		if (spotShadowDecal)
		{
			spotShadowDecal.gameObject.SetActive(true);
		}

		if (m_ragDoll)
			m_ragDoll._SetUpdateOffscreenSkinnedMeshRenderers(false);

		return true;
	}

	/// <summary>
	/// Before base damage: cancels the attack sound, tries a projectile reflect (reflectChance is a
	/// percentage, so 25 reflects on about one roll in four) and a block; either of those prevents
	/// the damage. After it: cancels attack moves unless high priority, spawns hit and element FX,
	/// and slides the pawn back on melee hits.
	/// </summary>
	protected override bool OnDamage(float damage, UnityEngine.GameObject damager, DamageConfig cfg)
	{
		if (m_attackSoundFX && !m_attackSoundFX.IsFinished())
		{
			m_attackSoundFX.FadeOut(0.1f,
				FX.FadeOutStyle.RemoveFromScene, FX.ComponentMask.All, 3f);
		}

		bool reflect = reflectChance > 0 && UnityEngine.Random.Range(0f, 100f) <= reflectChance;
		if (isReflecting || reflect)
		{
			if (cfg.projectile != null
				&& cfg.baseAttack
				&& ReflectProjectile(cfg.projectile, damager))
			{
				return false;
			}
		}

		if (isBlockingDamage && OnBlockDamage(damage, damager, cfg))
		{
			return false;
		}

		// Hits less than 2 seconds apart count as consecutive; the count softens hit slides in
		// UpdateHitSlide.
		if (UnityEngine.Time.realtimeSinceStartup - lastDamageTime < 2.0f)
			consecutiveHitCount += 1;
		else
			consecutiveHitCount = 0;

		float myLifeBefore = life;

		if (!base.OnDamage(damage, damager, cfg))
			return false;

		// life delta is the actual damage done by rpgeffect shit
		float lifeDelta = myLifeBefore - life;


		bool damageFromIsPlayer = false;

		if (damager != null)
		{
			PlayerController player = damager.GetComponent<PlayerController>();
			if (player != null)
			{
				damageFromIsPlayer = true;
			}
		}

		if (m_attackMovePriority != AttackMovePriority.High)
		{
			isAttackMove = false;
			m_attackMoveSpeed = 0;
		}

		m_lastDamager = damager;

		// hit fx
		if (cfg.hitEffect)
		{
			if (deathType != DeathType.Destroy || !isDead)
			{
				// The shared hit FX throttle applies, except that damage from a player uses the
				// returned-damage settings instead.
				var canSpawn = Game.Instance.GetHitFXTimer() < PlatformSettings.MaxHitFXs * PlatformSettings.HitFXThrottle;
				
				if (damager != null && damageFromIsPlayer)
				{
				    canSpawn = cfg.canBeReturned || PlatformSettings.ReturnedDamageCanSpawnFXs;
				}

				if (canSpawn && !cfg.isContinual)
				{
					foreach (FX from in onHitEffect)
					{
						if (from)
						{
							var fxParent = GetBodyMarker(BodyMarker.RagdollCenter, bodyCenter);
							if (fxParent == null)
								fxParent = attackTransform;
						
							var instantiated = FX.Spawn<FX>(from, fxParent, true);
							instantiated.temporary = true;

							var destinationOfInstantiatedArrow = instantiated;
							var switcher = destinationOfInstantiatedArrow.rotationFX;
							switch (switcher)
							{
								case FX.RotationFX.None:
									break;
								// Rotates the FX to face the damager horizontally, then by the hit
								// angle carried in the config.
								case FX.RotationFX.DirectionAndAngle:
									if (instantiated && damager)
									{
										var normal = damager.transform.position - fxParent.position;
										normal.y = 0;
										var rot = Quaternion.LookRotation(normal.normalized) * Quaternion.AngleAxis(cfg.angle, Vector3.up);
										instantiated.transform.rotation = rot;
									}
									break;

								default:
									break;
							}
						}
					}

					Game.Instance.IncreaseHitFXTimer();
				}

				FX elementFX = GetHitElementEffect(cfg.elementType);
				if (elementFX)
				{
					var fxParent = bodyCenter;
					if (fxParent == null)
						fxParent = attackTransform;
					var instantiated = FX.Spawn<FX>(elementFX, fxParent);
					instantiated.temporary = true;
				}
			}
		}

		// slide (attack push back)
		if (damager
			&& cfg.baseAttack
			&& cfg.projectile == null
			&& cfg.noPush == false
			&& !IsImmuneAgainst(ImmunityType.Push))
		{
			var other = damager.GetComponent<PawnController>();
			if (other)
			{
				HitSlide(other.transform.forward, other.hitSlidePower, other.hitSlideDuration);
			}
		}

		lastDamageTime = UnityEngine.Time.realtimeSinceStartup;
		return true;
	}

	/// A method for playing attack FX
	public virtual void OnAttack()
	{
		// When attackSoundOnFirePrepareEvent is set the sound plays from OnFirePrepareEvent
		// instead; the instance is kept so OnDamage can fade it out.
		if (attackSound != null && !attackSoundOnFirePrepareEvent)
		{
			var go = FX.Spawn(attackSound, bodyCenter, false);
			if (go)
			{
				m_attackSoundFX = go.GetComponent<FX>();
			}
		}
	}

	/// <summary>
	/// Enabling starts only trails that were fitted to the weapon and are not already running;
	/// disabling lets running trails fade over 0.25 seconds instead of vanishing.
	/// </summary>
	public void SetWeaponTrailEnabled(bool enabled, AttackSequence sequence)
	{
		if (!m_weaponTrailDatum.ContainsKey(sequence))
			return;

		WeaponTrailData data = m_weaponTrailDatum[sequence];
		
		foreach (XWeaponTrail trail in data.trails)
		{
			if (trail)
			{
				if (enabled && trail.Valid)
				{
					if(!trail.isActiveAndEnabled )
                        trail.Activate();
				}
				else if (trail.isActiveAndEnabled)
                    trail.StopSmoothly(0.25f);
			}
		}
    }

	/// <summary>
	/// Skills without a helper entry run at speed 1.
	/// </summary>
	public float AnimationSpeedFor(RPGSkill skill)
	{
		if (skill == null)
		{
			return 1.0f;
		}

		if (m_skillHelpers.ContainsKey(skill))
		{
			return m_skillHelpers[skill].animationSpeed;
		}

		return 1.0f;
	}

	public void SetAnimationSpeedFor
    (RPGSkill skill, float newAnimationSpeed)
		{
		if (skill == null)
		{
			return;
		}

		if (m_skillHelpers.ContainsKey(skill))
		{
			m_skillHelpers[skill].animationSpeed = newAnimationSpeed;
		}
	}

	public RPGSkillHelper.SlotPosition SlotPositionFor(RPGSkill skill)
	{
		if (skill == null)
		{
			return RPGSkillHelper.SlotPosition.None;
		}

		if (m_skillHelpers.ContainsKey(skill))
		{
			return m_skillHelpers[skill].slotPosition;
		}

		return RPGSkillHelper.SlotPosition.None;
	}

	/// <summary>
	/// The string parameter can switch hand or other settings first; the cast is skipped if the
	/// skill is already MidCast, so a second cast event during sub-casts does not instantiate it
	/// again.
	/// </summary>
	public virtual void OnCastEvent(AnimationEvent evt)
	{
		if (!ProcessAnimationEvent(evt))
		{
			return;
		}

		// Don't do cast if the skill is in mid-cast sub-states (Sub cast).
		if (m_castSkill && m_castingState != CastingState.MidCast)
			DoCast();
	}

	/// <summary>
	/// Sub-cast events reach a multicast skill only while its cast is MidCast; the int parameter
	/// selects the sub-cast.
	/// </summary>
	public void OnCastSubEvent(AnimationEvent evt)
	{
		if (!CheckAnimationEventValidity(evt))
		{
			return;
		}

		FadeOutSpawnedAnimFx();

		if (m_previousCastSkillInstance && m_castingState == CastingState.MidCast)
		{
			var multi = m_previousCastSkillInstance as MulticastRPGSkill;
			if (multi)
			{
				multi.SubCast(evt.intParameter);
			}
		}
	}

	public void ResetQueuedCast()
	{
		m_queuedCast.skill = null;
		m_queuedCast.target = null;
	}

	/// <summary>
	/// Ignored while casting. Melee builds a damage config from the hand chosen by the event
	/// arguments and the angle in the int parameter. Ranged enemies shoot only at a target, players
	/// shoot at the clicked or attack actor or straight ahead, others straight ahead.
	/// </summary>
	public virtual void OnFireEvent(AnimationEvent evt)
	{
		if (!ProcessAnimationEvent(evt))
		{
			return;
		}

		if (!CheckAnimationEventValidity(evt))
		{
			return;
		}

		int angle = evt.intParameter;
		if (isCasting)
			return;

		FadeOutSpawnedAnimFx();

		switch (m_attackType)
		{
			case AttackType.Melee:
				{
					DamageConfig cfg = new DamageConfig();
					cfg.angle = angle;

					if (m_currentAttackSequence == AttackSequence.Offhand)
					{
						cfg.damageType = damageTypeOffhand;
						cfg.elementType = elementTypeOffhand;
					}
					else
					{
						cfg.damageType = damageTypeMainhand;
						cfg.elementType = elementTypeMainhand;
					}

					cfg.source = DamageSource.Attack;
					cfg.hitAnimation = true;

					DoAttack(cfg);
				}
				break;
			case AttackType.Ranged:
				if (projectile != null)
				{
					if (type == ActorType.Enemy)
					{
						if (target)
						{
							var nr = DoShoot(target);
							if (onShootDelegate != null && nr != null)
							{
								onShootDelegate(nr);
							}
						}
					}
					else if (type == ActorType.Player)
					{
						var cont = GetComponent<PlayerController>();
						
						Actor actor = cont.m_clickActor;
						
						if (actor == null)
							actor = cont.m_attackActor;
						
						if (actor)
						{
							var nr = DoShoot(actor);
							if (onShootDelegate != null && nr != null)
							{
								onShootDelegate(nr);
							}
						}
						else
						{
							var nr = DoShoot();
							if (onShootDelegate != null && nr != null)
							{
								onShootDelegate(nr);
							}
						}
					}
					else
					{
						var nr = DoShoot();
						if (onShootDelegate != null && nr != null)
						{
							onShootDelegate(nr);
						}
					}
				}
				break;
		}
	}

	/// <summary>
	/// Int parameter codes: 0 turns both trails off; 1 mainhand trail and mainhand sound; 2 offhand
	/// trail and offhand sound; 3 only the mainhand sound; 4 only the offhand sound. Codes 1 and 2
	/// also play the pawn's own attack sound when it is set to play here.
	/// </summary>
	public virtual void OnFirePrepareEvent(AnimationEvent evt)
	{
		if (!ProcessAnimationEvent(evt))
		{
			return;
		}

		if (!CheckAnimationEventValidity(evt))
		{
			return;
		}

		switch (evt.intParameter)
		{
			case 4:
				if (offhand && offhand.attackSound != null)
				{
					FX.Spawn(offhand.attackSound, bodyCenter, false);
				}
				break;
			case 3:
				if (mainhand && mainhand.attackSound != null)
				{
					FX.Spawn(mainhand.attackSound, bodyCenter, false);
				}
				break;
			case 2:
				SetWeaponTrailEnabled(true, AttackSequence.Offhand);
				SetWeaponTrailEnabled(false, AttackSequence.Mainhand);
				
				if (offhand && offhand.attackSound != null)
				{
					FX.Spawn(offhand.attackSound, bodyCenter, false);
				}
				if (attackSound != null && attackSoundOnFirePrepareEvent)
				{
					var go = FX.Spawn(attackSound, bodyCenter, false);
					if (go)
					{
						m_attackSoundFX = go.GetComponent<FX>();
					}
				}
				break;
			case 1:
				SetWeaponTrailEnabled(true, AttackSequence.Mainhand);
				SetWeaponTrailEnabled(false, AttackSequence.Offhand);
				
				if (mainhand && mainhand.attackSound != null)
				{
					FX.Spawn(mainhand.attackSound, bodyCenter, false);
				}
				if (attackSound != null && attackSoundOnFirePrepareEvent)
				{
					var go = FX.Spawn(attackSound, bodyCenter, false);
					if (go)
					{
						m_attackSoundFX = go.GetComponent<FX>();
					}
				}
				break;
			case 0:
				SetWeaponTrailEnabled(false, AttackSequence.Mainhand);
				SetWeaponTrailEnabled(false, AttackSequence.Offhand);
				break;
		}
	}

	/// <summary>
	/// Same trail codes 0 to 2 as OnFirePrepareEvent, without any sound.
	/// </summary>
	public void OnTrailPrepareEvent(AnimationEvent evt)
	{
		if (!CheckAnimationEventValidity(evt))
		{
			return;
		}

		switch (evt.intParameter)
		{
			case 2:
				SetWeaponTrailEnabled(true, AttackSequence.Offhand);
				SetWeaponTrailEnabled(false, AttackSequence.Mainhand);
				break;
			case 1:
				SetWeaponTrailEnabled(true, AttackSequence.Mainhand);
				SetWeaponTrailEnabled(false, AttackSequence.Offhand);
				break;
			case 0:
				SetWeaponTrailEnabled(false, AttackSequence.Mainhand);
				SetWeaponTrailEnabled(false, AttackSequence.Offhand);
				break;
		}
	}

	/// <summary>
	/// Ignored during PreCast and Channeling. A channeled skill enters Channeling and halts the
	/// agent; otherwise the cast repeats while the counter is below numRepeats, then ends. Example:
	/// numRepeats 2 gives the first cast plus two repeats, three casts in all.
	/// </summary>
	public void OnCastEndEvent()
	{
		if
        (
			m_castingState != CastingState.PreCast &&
			m_castingState != CastingState.Channeling
		)
		{
			if (m_castSkill != null && m_castSkill.isChanneled)
			{
				SetAnimatorBool("channeling", true);
				if (agent && agent.isActiveAndEnabled && agent.isOnNavMesh)
				{
					agent.Stop();
					agent.ResetPath();
				}
				m_castingState = CastingState.Channeling;
			}
			else if (m_castSkill != null && m_castRepeatCounter < m_castSkill.numRepeats)
			{
				// _DoCastEnd clears the cast skill, so it is kept and put back before recasting;
				// ignoreCheck lets the repeat start while the previous cast is still counted.
				ActiveRPGSkill skill = m_castSkill;
				_DoCastEnd();
				m_castSkill = skill;
				m_castRepeatCounter += 1;
				Cast(target ? target.gameObject : null, m_castSkill, true, true);
			}
			else
			{
				m_castRepeatCounter = 0;
				_DoCastEnd();
			}
			canCastMoveInterrupt = true;

			FadeOutSpawnedAnimFx();
		}
	}

	/// A method for playing different effects (mainly FXs)
	public virtual void OnSpawnFXEvent(AnimationEvent evt)
	{
		if (!CheckAnimationEventValidity(evt))
		{
			return;
		}

		if (m_animationFXs != null && m_animationFXs.ContainsKey(evt.stringParameter))
		{
			SlotFx sfx = m_animationFXs[evt.stringParameter];
			
			var go = FX.Spawn(sfx.fx, GetBodyMarker(sfx.marker), sfx.stay).GetComponent<FX>();

			if (evt.intParameter == 1 && go != null)
			{
				m_spawnedAnimFxList.Add(go);
			}
		}

		// Only insta-cast spells can use onPrepare event
		if (currentCastSpell != null && !currentCastSpell.isChanneled)
		{
			currentCastSpell.FXOnPrepare(this);
		}
	}

	public void RemoveAnimationFX(string name)
	{
		if (m_animationFXs != null)
		{
			m_animationFXs.Remove(name);
		}
	}

	/// <summary>
	/// Sets up an attack move that jumps next to an actor named by the string parameter ("player"
	/// means the local player), stopping at the sum of both agent radii. If a cast skill is active
	/// and the spot lies beyond its maximum cast range, the destination becomes a point that far
	/// from the pawn, along the line to the actor.
	/// </summary>
	public void JumpTo(AnimationEvent evt)
	{
		if (!CheckAnimationEventValidity(evt))
		{
			return;
		}

		Actor player = null;
		Helper helper = null;
		
		if (Utils.CompareStringsOrdinal(evt.stringParameter, "player"))
		{
			player = Game.player;
		}
		else
		{
			player = Game.Instance.GetActor(evt.stringParameter);
		}
		
		if (player != null)
		{
			var dirToPlayer = Utils.DirectionTo(player.transform.position, transform.position);

			var destination = player.transform.position + dirToPlayer * (player.agent.radius + m_agent.radius);
			if (m_castSkill != null)
			{
				var dist = (destination - transform.position).sqrMagnitude;
				var maxDist = m_castSkill.castRange.y * m_castSkill.castRange.y;
				if (dist > maxDist)
				{
					destination = transform.position + dirToPlayer * - m_castSkill.castRange.y;
				}
			}

			m_attackMoveTarget = destination;
		}

		if(player == null)
		{
			helper = Game.Instance.GetHelper(evt.stringParameter);
			
		}
		// The helper lookup only decides whether the event proceeds; its position is not used as a
		// destination.
		if(player == null && helper == null )
		{
			return;
		}
		
		isAttackMove = evt.intParameter == 1;
		m_attackMoveDuration = Mathf.Max(0.01f, evt.floatParameter);
		m_attackMoveType = AttackMoveType.JumpTo;
		m_attackMoveSource = transform.position;
		m_attackMoveTimer = 0;
		SetAnimatorFloat("attack_anim_speed", 1);
		BlockDamage(false);
	}

	/// <summary>
	/// A delay below 0.001 seconds explodes at once; otherwise DoExplode is invoked after the
	/// delay.
	/// </summary>
	public void OnExplode(AnimationEvent evt)
	{
		if (!CheckAnimationEventValidity(evt))
		{
			return;
		}

		if (evt.floatParameter < 0.001f)
			DoExplode();
		else
			Invoke("DoExplode", evt.floatParameter);
	}

	/// Makes actor issue a HP-less Kill on self
	/// hack - hacky way of forcing a death animation
	public void OnKillSelf(AnimationEvent evt)
	{
		if (!CheckAnimationEventValidity(evt))
		{
			return;
		}

		// Lowering the minimum life percentage lets Kill go through for pawns that would otherwise
		// be kept alive.
		minimumLifePercent = 0.0f;
		Kill(null);
	}

	/// Force enable attack move
	public void ForceAttackMove(float speed)
	{
		isAttackMove = true;
		m_attackMoveSpeed = speed;
		m_attackMoveType = AttackMoveType.Default;
		m_attackMoveSource = transform.position;
		SetAnimatorFloat("attack_anim_speed", 1);
		BlockDamage(false);
	}

	/// Event that simulates movement by setting velocity of the actor
	public void AttackMove(AnimationEvent evt)
	{
		if (!ProcessAnimationEvent(evt) || isDead)
		{
			return;
		}

		if (!CheckAnimationEventValidity(evt))
		{
			return;
		}

		bool can_move = true;

		bool root = HasRPGAttributeOfType (RPGEffectAttribute.RPGAttributeType.Root);
		if (root)
			return;

		isAttackMove = evt.intParameter >= 1 && (target == null || can_move);

		m_attackMoveSpeed = evt.floatParameter;
		m_attackMoveType = evt.intParameter <= 1 ? AttackMoveType.Default : AttackMoveType.ForwardOnly;
		m_attackMoveSource = transform.position;

		SetAnimatorFloat("attack_anim_speed", 1);
		BlockDamage(false);
	}

	/// Event that controls nav agent
	public void OnSetMovementUpdate(AnimationEvent evt)
	{
		if (!CheckAnimationEventValidity(evt))
		{
			return;
		}

		if ((m_agent != null) && m_agent.isActiveAndEnabled)
		{
			bool shouldUpdatePosition = evt.intParameter == 1;
			if (m_agent.updatePosition != shouldUpdatePosition)
			{
				if (!shouldUpdatePosition)
					m_savedMovementUpdatePos = m_agent.nextPosition;
				else
					m_agent.nextPosition = m_savedMovementUpdatePos;

				m_agent.updatePosition = shouldUpdatePosition;
			}
		}
	}

	/// Event for sending what skills will turn when cast
	public void OnSkillTurningEnable(AnimationEvent evt)
	{
		m_skillTurningEnabled = evt.intParameter == 1;
	}

	/// Event for spawning footstep
	public void OnStep(AnimationEvent evt)
	{
		if ((Game.Instance != null) && Game.Instance.paused)
			return;

		if (spawnedFootstepThisFrame)
		{
			return;
		}

		if (!ProcessAnimationEvent(evt))
		{
			return;
		}

		if (!CheckAnimationEventValidity(evt))
		{
			return;
		}

		if (!m_canStep)
			return;

		m_stepTimer = 0f;
		DoStep(evt.intParameter);
		m_spawnedFootstepThisFrame = true;
	}

	/// <summary>
	/// Non-players spawn steps only when a 1-unit sphere around them passes the isometric camera
	/// test. Water steps replace surface steps; otherwise the footstep controller on the surface
	/// walked on (or the active terrain) spawns them. Sinking pawns also get a wade FX at the foot,
	/// lowered by the sink depth.
	/// </summary>
	public virtual void DoStep(int foot)
	{
		if (!(this is PlayerController ) && !Game.Instance.isometricCamera.TestSphere(transform.position, 1f))
			return;

		if (m_onWater)
		{
			FootstepManager.Instance.Spawn(FootstepManager.FootstepType.Water, this, m_onWaterCollision, transform.rotation);
			return;
		}
		else
		{
			if(hasFootsteps && feet.Count != 0)
			{
				
				FootstepController fc = null;

				if (m_environmentWalkingOn != null)
					fc = m_environmentWalkingOn.GetComponent<FootstepController>();
				else
				{
					Terrain terrain = Terrain.activeTerrain;
					if(terrain != null)
						fc = Terrain.activeTerrain.GetComponent<FootstepController>();
				}

				if (fc != null)
				{
					fc.SpawnFor(this, foot);
				}
			}
		}
		
		if (m_sinking && m_currentSinkArea)
		{
			// Clamps the foot index to the last foot so an event naming more feet than the pawn
			// has still works.
			int foot2 = Mathf.Min(feet.Count - 1, foot);
			FX specificFX = m_currentSinkArea.wadeFX;

			if (m_sinkableObject.wadeFX)
				specificFX = m_sinkableObject.wadeFX;

			if (m_currentSinkArea && specificFX)
			{
				Vector3 fxPosition = feetTransform[foot2].position;
				fxPosition += new Vector3(0, -m_sinkDepth + m_baseOffset, 0);

				FX.Spawn(specificFX, fxPosition, Quaternion.identity);
			}
		}
	}

	/// <summary>
	/// Fades in highlights of the group given by the int parameter when the float is positive,
	/// using it as the duration; zero or negative fades out over its absolute value.
	/// </summary>
	public void OnHighlightWeapon(AnimationEvent evt) {
		if (_weaponHighlights != null) {
			for (int i = 0; i < _weaponHighlights.Length; ++i) {
				var item = _weaponHighlights [i];

				if (item != null 
					&& item.group == evt.intParameter 
					&& item.gameObject.activeSelf) {
					if (evt.floatParameter > 0) {
						item.FadeIn(evt.floatParameter);
					} else {
						item.FadeOut (Mathf.Abs (evt.floatParameter));
					}
				}
			}
		}
	}

	public void DisableWeaponHighlights() {
		if (_weaponHighlights != null) {
			for (int i = 0; i < _weaponHighlights.Length; ++i) {
				var item = _weaponHighlights [i];

				if (item != null
					&& item.gameObject.activeSelf) {
					item.FadeOut (0.01f);
				}
			}
		}
	}

	/// Makes actor have a red tint for a while to emulate being hit
	public void SpawnHitEffect(float duration, float intensity)
	{
		m_hitEffectEnabled = true;
		m_hitEffectDuration = duration;
		m_hitEffectTimer = duration;
		m_hitEffectIntensity = intensity;
	}

	/// <summary>
	/// Opening menus with an equip plays a click and suppresses the next sound so the equip is not
	/// heard twice.
	/// </summary>
	public override bool Equip(Item item, Item.Slot slot, int eqiupCounter = -1, bool refreshInventory = true, bool showRequiredMessage = true)
	{
		if (base.Equip(item, slot, eqiupCounter, refreshInventory, showRequiredMessage))
		{
			if (Game.Instance && GuiInventory.Instance && GuiMain.Instance)
			{
				if (Game.Instance.inMenus || GuiInventory.Instance.open || GuiMain.Instance.stats.open)
				{
					GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
					GuiAudio.SkipNextSound(true);
				}
			}

			return true;
		}
		return false;
	}

	public override void DestroyItem(Item item, Item.Slot slot)
	{
		base.DestroyItem(item, slot);
	}

	/// <summary>
	/// Hides the trail objects of the emptied hand so they cannot draw without a weapon.
	/// </summary>
	public override bool Unequip(Item item, Item.Slot slot, int pos = -1, bool refreshInventory = true)
	{
		if (base.Unequip(item, slot, pos, refreshInventory))
		{
			switch (item.slotType)
			{
				case Item.Slot.Mainhand:
					if (m_weaponTrailDatum.ContainsKey(AttackSequence.Mainhand)) {
						foreach (XWeaponTrail trail in m_weaponTrailDatum[AttackSequence.Mainhand].trails) {
							trail.gameObject.SetActive (false);
						}
					}

					break;
				case Item.Slot.Offhand:
					if (m_weaponTrailDatum.ContainsKey(AttackSequence.Offhand)) {
						foreach (XWeaponTrail trail in m_weaponTrailDatum[AttackSequence.Offhand].trails) {
							trail.gameObject.SetActive (false);
						}
					}
					break;
			}

			return true;
		}
		return false;
	}

	public override void Stash(Item item, Item.Slot slot, bool refreshInventory = true)
	{
		if (item != null)
		{
			base.Stash(item, slot, refreshInventory);
		}
	}

	public override void Unstash(Item item, Item.Slot slot, bool refreshInventory = true)
	{
		if (item != null)
		{
			base.Unstash(item, slot, refreshInventory);
		}
	}

	/// <summary>
	/// Maps the skill's cast animation to the animator's cast_sequence integer, 1 to 39. An AI can
	/// use the AI variant. -1 means cast without animation; 0 means no cast skill or an unmapped
	/// value.
	/// </summary>
	public int GetSkillCastSequence()
	{
		if (m_castSkill)
		{
			if (m_castSkill.noAnimation)
			{
				return -1;
			}
			
			// Specific for AIs, override animations
			var sequence = m_castSkill.animation;
			if (m_castSkill.overrideAnimationOnAi && this is AIController)
				sequence = m_castSkill.animationAi;
			
			switch (sequence)
			{
				case ActiveRPGSkill.CastSequence.Axe_01: return 1;
				case ActiveRPGSkill.CastSequence.Axe_02: return 2;
				case ActiveRPGSkill.CastSequence.Axe_03: return 3;
				case ActiveRPGSkill.CastSequence.Axe_04: return 4;

				case ActiveRPGSkill.CastSequence.Hammer_01: return 5;
				case ActiveRPGSkill.CastSequence.Hammer_02: return 6;
				case ActiveRPGSkill.CastSequence.Hammer_03: return 7;
				case ActiveRPGSkill.CastSequence.Hammer_04: return 8;

				case ActiveRPGSkill.CastSequence.Sword_01: return 9;
				case ActiveRPGSkill.CastSequence.Sword_02: return 10;
				case ActiveRPGSkill.CastSequence.Sword_03: return 11;
				case ActiveRPGSkill.CastSequence.Sword_04: return 12;

				case ActiveRPGSkill.CastSequence.Talisman_01: return 13;
				case ActiveRPGSkill.CastSequence.Talisman_02: return 14;
				case ActiveRPGSkill.CastSequence.Talisman_03: return 15;
				case ActiveRPGSkill.CastSequence.Talisman_04: return 16;
				case ActiveRPGSkill.CastSequence.Talisman_05: return 17;
				case ActiveRPGSkill.CastSequence.Talisman_06: return 18;

				case ActiveRPGSkill.CastSequence.Bow_01: return 19;
				case ActiveRPGSkill.CastSequence.Bow_02: return 20;
				case ActiveRPGSkill.CastSequence.Bow_03: return 21;
				case ActiveRPGSkill.CastSequence.Bow_04: return 22;

				case ActiveRPGSkill.CastSequence.Spear_01: return 23;
				case ActiveRPGSkill.CastSequence.Spear_02: return 24;
				case ActiveRPGSkill.CastSequence.Spear_03: return 25;
				case ActiveRPGSkill.CastSequence.Spear_04: return 26;

				case ActiveRPGSkill.CastSequence.Staff_01: return 27;
				case ActiveRPGSkill.CastSequence.Staff_02: return 28;
				case ActiveRPGSkill.CastSequence.Staff_03: return 29;
				case ActiveRPGSkill.CastSequence.Staff_04: return 30;

				case ActiveRPGSkill.CastSequence.Shield_01: return 31;
				case ActiveRPGSkill.CastSequence.Shield_02: return 32;
				case ActiveRPGSkill.CastSequence.Shield_03: return 33;
				case ActiveRPGSkill.CastSequence.Shield_04: return 34;

				case ActiveRPGSkill.CastSequence.Body_01: return 35;
				case ActiveRPGSkill.CastSequence.Body_02: return 36;
				case ActiveRPGSkill.CastSequence.Body_03: return 37;
				case ActiveRPGSkill.CastSequence.Body_04: return 38;
				case ActiveRPGSkill.CastSequence.Body_05: return 39;
				default:
					Utils.Assert(false, "Unhandled skill cast animation");
					break;
			}
		}

		return 0;
	}

	/// Does a damage-blocking action. Decreases dmg taken by a lot
	public virtual void BlockDamage(bool enabled)
	{
		if (m_blockingDamage != enabled)
		{
			m_blockingDamage = enabled;

			if (enabled)
			{
				ResetAnimatorTrigger("blocking_hit");
				ResetAnimatorTrigger("blocking_end");
				SetAnimatorTrigger("blocking_start");
			}
			else
			{
				SetAnimatorTrigger("blocking_end");
			}
		}
	}

	/// <summary>
	/// Blocks only configs marked blockable and only damage from within blockArc degrees of facing;
	/// damage without a damager counts as head-on. Ranged sources fire the ranged block trigger and
	/// FX, everything else the melee ones.
	/// </summary>
	public virtual bool OnBlockDamage(float damage, UnityEngine.GameObject damager, DamageConfig cfg)
	{
		// don't block some attacks
		if (!cfg.canBeBlocked)
		{
			return false;
		}

		Vector3 damagerDirection = transform.forward;
		float angle = 0.0f;
		if (damager != null)
		{
			damagerDirection = (damager.transform.position - gameObject.transform.position).normalized;
			angle = Vector3.Angle(transform.forward, damagerDirection);
		}

		if (angle < blockArc)
		{
			switch (cfg.source)
			{
				case DamageSource.Attack:
				case DamageSource.RPGEffect:
				case DamageSource.None:
				default:
					ProcessTriggeredSkills(RPGSkill.SkillEvent.BlockedMelee);
					if (onBlockEffect)
					{
						FX.Spawn(onBlockEffect, attackTransform);
					}
					
					break;

				case DamageSource.Ranged:
					ProcessTriggeredSkills(RPGSkill.SkillEvent.BlockedRanged);
					if (onBlockRangedEffect)
					{
						FX.Spawn(onBlockRangedEffect, attackTransform);
					}
					
					break;
			}

			if (faceBlocked)
			{
				Face2DInstantly(damagerDirection);
			}

			InfobarController.Instance.AddInfobarText(this, GFLanguageManager.GetTextValue(2173),
				GuiInfoBarText.TextType.Info, false, ElementType.Blunt);

			SetAnimatorTrigger("blocking_hit");
			
			return true;
		}

		return false;
	}

	/// <summary>
	/// Ignored until Awake has run; otherwise looks up the layer by name and sets the weight of the
	/// first match.
	/// </summary>
	public void SetAnimationLayerWeight(string layer, float weight, bool networkSend = true)
	{
		if (!awakeWasCalled)
		{
			return;
		}

		if (bwu == null)
		{
			bwu = GetComponent<Animator>();
		}

		for (int i = 0; i < bwu.layerCount; ++i)
		{
			if (bwu.GetLayerName(i) == layer)
			{
				bwu.SetLayerWeight(i, weight);
				break;
			}
		}
	}

	/// <summary>
	/// The pawn's own element FX override the game-wide ones; null when neither defines one.
	/// </summary>
	public FX GetHitElementEffect(RPGActor.ElementType element_type)
	{
		if (m_onHitElementEffectCache.ContainsKey(element_type))
		{
			return m_onHitElementEffectCache[element_type];
		}
		else if (Game.Instance.onHitElementEffectCache.ContainsKey(element_type))
		{
			return Game.Instance.onHitElementEffectCache[element_type];
		}

		return null;
	}

	/// Stops attack moving explicitly (that doesn't takes into account whether it's at event at the moment or not)
	public void StopAttackMove()
	{
		isAttackMove = false;
		m_attackMoveSpeed = 0.0f;
		m_attackMoveSpeedMulti = 1;
		m_attackMoveTimer = 0;
	}

	public void SetAttackMoveSpeedMulti(float value)
	{
		m_attackMoveSpeedMulti = value;
	}

	public void SetClothEnabled(bool enabled)
	{
		var cloths = GetComponentsInChildren<Cloth>();
		if (cloths != null)
		{
			foreach(var cloth in cloths)
			{
				cloth.enabled = enabled;
			}
		}
	}

	/// <summary>
	/// Picks the status whose timeObtained is most recent, returning None when no status is
	/// recorded.
	/// </summary>
	public VisualEffectType MostRecentVisualEffect()
	{
		VisualEffectType type = VisualEffectType.None;
		float valueEff = Time.realtimeSinceStartup;

		foreach (KeyValuePair<RPGEffectStatus, VisualEffectType> kvp in m_visualEffects)
		{
			float value = Time.realtimeSinceStartup - kvp.Key.timeObtained;

			if (value < valueEff)
			{
				valueEff = value;
				type = kvp.Value;
			}
		}

		return type;
	}

	/// <summary>
	/// Spawns the move FX at intervals while the agent moves; living birds spawn it while
	/// stationary too. A new instance is created only when the previous one is gone or inactive.
	/// </summary>
	public void UpdateMoveFX()
	{
		if (onMoveFX == null || m_agent == null)
		{
			return;
		}

		// temp bird owl stuff
		bool noNeedToMove = false;
		AIController aiController = this as AIController;
		if (aiController != null && aiController.aiType == AIController.AIType.Bird && !isDead)
		{
			noNeedToMove = true;
		}

		if (m_agent.velocity.sqrMagnitude < 0.0001f && !noNeedToMove)
		{
			return;
		}

		m_moveFXTimer -= Time.deltaTime;
		if (m_moveFXTimer <= 0)
		{
			if (m_moveFxInstance == null || !m_moveFxInstance.gameObject.activeSelf)
			{
				m_moveFxInstance = FX.Spawn<FX>(onMoveFX, GetBodyMarker(BodyMarker.BodyCenter), true);
			}

			m_moveFXTimer = moveFXInterval.Randomize();
		}
	}

	public override void RemoveFromScene()
	{
		base.RemoveFromScene();
		HideAllVisualEffects();

		if (m_stunFX != null)
		{
			m_stunFX.RemoveFromScene(true, true);
			m_stunFX = null;
		}
	}

	/// <summary>
	/// Stores this frame's yaw change in degrees (0 to 360) for UpdateTurnTilt.
	/// </summary>
	public void UpdateTurnVelocity(Quaternion rotation)
	{
		Quaternion diff = rotation * Quaternion.Inverse(m_lastRotation);

		m_turnVelocity = diff.eulerAngles.y;

		m_lastRotation = rotation;
	}

	/// Sets Unity's nav agent destination
	public virtual bool MoveTo(Vector3 destination)
	{
		if (isStunned)
			return false;

		if (m_agent && m_agent.isOnNavMesh && gameObject.activeSelf && m_agent.isActiveAndEnabled && canMove)
		{
			m_agent.destination = destination;
			m_agent.isStopped = false;
			m_agent.acceleration = acceleration;

			if (!m_agent.pathPending && AgentReachedDestination())
			{
				return false;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Complete and partial paths both count; arrival is within half a unit beyond the stopping
	/// distance.
	/// </summary>
	public bool AgentReachedDestination()
	{
		return m_agent && m_agent.isActiveAndEnabled
			&& (m_agent.pathStatus == NavMeshPathStatus.PathComplete || 
				m_agent.pathStatus == NavMeshPathStatus.PathPartial) &&
			m_agent.remainingDistance < (m_agent.stoppingDistance + 0.5f);
	}

	/// <summary>
	/// After the base teleport the cached facing half angle and vertical smoothing start are reset
	/// so neither blends from the old position.
	/// </summary>
	public override void TeleportTo(Vector3 destination)
	{
		base.TeleportTo(destination);
		_PrecomputeFirstForwardHalfAngle(transform.forward);

		if (m_agent && m_agent.isActiveAndEnabled && !manualMoveToDestination)
		{
			if (m_agent.isOnNavMesh)
			{
				m_agent.ResetPath();
				m_agent.Stop();
			}

			m_agent.velocity = Vector3.zero;
		}

		m_yPrevPos = transform.position.y;
	}

	/// <summary>
	/// Valid corpses must allow it, must not be already-removed Destroy deaths, and must lie within
	/// 0.2 units of the navmesh.
	/// </summary>
	public bool IsValidCorpse()
	{
		if (!validCorpse)
			return false;

		NavMeshHit hit;
		if (deathType != DeathType.Destroy || !gameObject.activeSelf)
		{
			if (NavMesh.SamplePosition(transform.position, out hit, 0.2f, NavMesh.AllAreas))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Checks priority objects first with their own range and angle. If none qualify and the weapon
	/// offset overlaps a collider, returns no targets; otherwise falls back to the ordinary range
	/// and angle sweep.
	/// </summary>
	protected brireto.IPickable[] GetTargettableArrayPriority(float range, RangeChecker<Actor> priorityRange, ValidityChecker<Actor> validityChecker, float angle, Vector3 forward, PickSortType sort, out int size)
	{
		Transform attackOrigin = bodyCenter;

		brireto.IPickable[] result = PickCollidersFromArray<Actor>(priorityRange, validityChecker, AngleForPriorityObject, forward, ref Game.Instance.priorityObjects, sort, out size, attackOrigin);

		if (size > 0)
		{
			return result;
		}
		else
		{
			if (Physics.CheckSphere(GetBodyMarker(BodyMarker.WeaponOffset).position, 0.05f, Game.ColliderLayers ,QueryTriggerInteraction.Ignore))
			{
				size = 0;
				return null;
			}
		}

		return GetTargetableArray(range, angle, forward, sort, out size);
	}

	/// <summary>
	/// Ranged searches use the maximum range, melee searches the melee range, both within
	/// viewAngle.
	/// </summary>
	public Actor GetClosestActor(Actor.ActorType actorType, AttackType attackType)
	{
		float range = 0.0f;
		float angle = viewAngle;
		switch (attackType)
		{
			case AttackType.Ranged:
				range = maximumRange;
				break;

			case AttackType.Melee:
				range = meleeRange;
				break;
		}

		return GetClosestActor(actorType, range, angle, transform.forward);
	}

	public Actor GetClosestActor(Actor.ActorType actorType, float range, float angle, Vector3 testForward)
	{
		int count = 0;
		var objects = GetTargetableArray(range, angle, testForward, PickSortType.Closest, out count);
		for (int i = 0; i < count; ++i)
		{
			Actor actor = objects[i] as Actor;
			if (actor && actor.gameObject.activeSelf && actor.type == actorType)
			{
				if (!_CanPickActor(actor, this))
					continue;

				return actor;
			}
		}

		return null;
	}

	public Actor GetRaycastActor(Ray ray)
	{
		// Only enemies, NPCs, objects and items are hit; an AI marked not targetable blocks the
		// ray and returns null instead of letting it pass through.
		LayerMask mask = 1 << LayerMask.NameToLayer("enemy") | 1 << LayerMask.NameToLayer("npc") | 1 << LayerMask.NameToLayer("object") | 1 << LayerMask.NameToLayer("items");

		RaycastHit hit;
		if (Physics.Raycast(ray.origin, ray.direction, out hit, PawnController.s_maximumRage, mask))
		{
			if (hit.collider.gameObject.GetComponent<AIController>() && !hit.collider.gameObject.GetComponent<AIController>().targettable)
			{
				return null;
			}
			else
			{ 
				return hit.collider.gameObject.GetComponent<Actor>();
			}
		}
		return null;
	}

	/// <summary>
	/// Items with a positive forceShowTimer use the RaycastWaterDepth constant (20) as their pick
	/// range instead of the requested one.
	/// </summary>
	private float ItemDisplayRangeChecker(IItem item, float range)
	{
		Item itr = item as Item;

		if (itr != null)
		{
			return itr.forceShowTimer > 0 ? PawnController.RaycastWaterDepth : range;
		}

		return range;
	}

	public void GetClosestItems(ref List<IItem> list, float range, float angle, Vector3 testForward)
	{
		int count = 0;
		var objects = this.PickCollidersFromArray<IItem>(
			item => ItemDisplayRangeChecker(item, range),
			item => true,
			item => angle,
			testForward,
			ref Game.Instance.droppedItems,
			PickSortType.Closest,
			out count,
			attackOrigin
		);

		for (int i = 0; i < count; ++i)
		{
			list.Add(objects[i] as IItem);
		}
	}

	public override void OnRpgAttributeApply(RPGEffectAttribute attr)
	{
		base.OnRpgAttributeApply(attr);

		// Sleep and stun end any block and show an overhead FX, using the pawn's own FX or the
		// game default; repeated application keeps the single existing instance.
		switch (attr.type)
		{
			case RPGEffectAttribute.RPGAttributeType.Sleep:
				BlockDamage(false);
				if (m_sleepFX == null)
				{
					FX toPlay = onSleepFX;
					if (toPlay == null)
						toPlay = Game.Instance.sleepFX;
					m_sleepFX = FX.Spawn<FX>(toPlay, GetBodyMarker(BodyMarker.OverHead), true);
				}
				break;

			case RPGEffectAttribute.RPGAttributeType.Stun:
				BlockDamage(false);
				if (m_stunFX == null)
				{
					FX toPlay = onStunFX;
					if (toPlay == null)
						toPlay = Game.Instance.stunFX;
					m_stunFX = FX.Spawn<FX>(toPlay, GetBodyMarker(BodyMarker.OverHead), true);
				}
				break;
		}
	}

	/// Called when some RPGEffect is removed from pawn
	public override void OnRpgAttributeRemove(RPGEffectAttribute attr)
	{
		base.OnRpgAttributeRemove(attr);

		switch (attr.type)
		{
			case RPGEffectAttribute.RPGAttributeType.Sleep:
				if (m_sleepFX)
				{
					m_sleepFX.RemoveFromScene(true, true);
					m_sleepFX = null;
				}
				break;

			case RPGEffectAttribute.RPGAttributeType.Stun:
				if (m_stunFX)
				{
					m_stunFX.RemoveFromScene(true, true);
					m_stunFX = null;
				}
				break;
		}
	}

	/// <summary>
	/// Restores each trail from the settings saved by Cast, matched by trail name, and leaves every
	/// trail deactivated and hidden; all saved entries are discarded afterwards.
	/// </summary>
	public void ResetTrailSettingsSkill()
	{
		if (m_tempTrail.Count > 0)
		{
			List<TempTrail> restoredTrails = new List<TempTrail>();
			foreach (WeaponTrailData wtd in m_weaponTrailDatum.Values)
			{
				foreach (XWeaponTrail trail in wtd.trails)
				{
					if (trail)
					{
						trail.ResetInit();
						foreach (TempTrail trailTemp in m_tempTrail)
						{
							if (trailTemp.nameTrail == trail.name)
							{
								trail.MyMaterial = trailTemp.trailSkillMyMaterial;
								trail.MyColor = trailTemp.trailSkillMyColor;
								trail.MaxFrame = trailTemp.trailSkillMaxFrame;
								trail.Granularity = trailTemp.trailSkillGranularity;
								trail.Fps = trailTemp.trailSkillFps;
								restoredTrails.Add(trailTemp);
								break;
							}
						}

						trail.Init();
						trail.Deactivate();
						trail.gameObject.SetActive(false);
					}
				}
			}

			foreach (TempTrail tempT in restoredTrails)
			{
				m_tempTrail.Remove(tempT);
			}

			restoredTrails.Clear();
		}

		m_tempTrail.Clear();
	}

	public void AddSummonSkill(SummonRPGSkill summonSkill, bool keepSame = false)
	{
		if (summonSkill == null)
			return;

		if (!m_activeSummonSkills.Contains(summonSkill))
		{
			m_activeSummonSkills.Add(summonSkill);
		}
	}

	public void RemoveSummonSkill(SummonRPGSkill summonSkill)
	{
		if (summonSkill == null)
			return;

		if (m_activeSummonSkills.Contains(summonSkill))
		{
			m_activeSummonSkills.Remove(summonSkill);
		}
	}

	/// <summary>
	/// Destroys the hand trails first, then any trail not owned by a hand.
	/// </summary>
	public void DisableTrails()
	{
		foreach (WeaponTrailData wtd in m_weaponTrailDatum.Values)
		{
			for (int i = 0; i < wtd.trails.Count; ++i)
			{
				XWeaponTrail trail = wtd.trails[i];
				if (trail)
				{
					trail.Deactivate();
					trail.Destroy();
				}
			}
		}

		if (m_trails != null)
		{
			for (int i = 0; i < m_trails.Length; ++i)
			{
				XWeaponTrail trail = m_trails[i];

				if (trail)
				{
					bool destroy = false;
					foreach (WeaponTrailData wtd in m_weaponTrailDatum.Values)
					{
						foreach (XWeaponTrail trail2 in wtd.trails)
						{
							if (trail == trail2)
							{
								destroy = true;
								break;
							}
						}
					}

					if (destroy)
					{
						continue;
					}

					trail.Deactivate();
					trail.Destroy();
				}
			}
		}
	}

	public virtual void SetPaused(bool paused)
	{
	}

	/// <summary>
	/// Object controllers are picked from every direction, other priority actors only within 60
	/// degrees.
	/// </summary>
	private float AngleForPriorityObject(Actor actor)
	{
		return actor.objController ? 360f : 60f;
	}

	/// <summary>
	/// Only blockable projectiles reflect, sent back toward the damager's body center.
	/// </summary>
	protected bool ReflectProjectile(Projectile proj, UnityEngine.GameObject damager)
	{
		if (proj != null && proj.blockable && damager != null)
		{
			proj.Reflect(this, damager.GetComponent<Actor>().GetBodyMarker(BodyMarker.BodyCenter));
			return true;
		}

		return false;
	}

	/// <summary>
	/// Destroy deaths attach the FX to the body center marker without parenting; other deaths spawn
	/// at the ragdoll center and follow it. Player death FX are always detached so they stay where
	/// the player fell. Returns false when the config disables death effects.
	/// </summary>
	protected bool _ProcessDeathFX(DamageConfig cfg)
	{
		if (cfg == null || !cfg.noDeathEffects)
		{
			bool spawnOnRagdoll = true;
			if (deathType == DeathType.Destroy)
			{
				spawnOnRagdoll = false;
			}

			bool attachToParent = spawnOnRagdoll;
			Transform fxParent = null;

			if (gameObject.activeSelf && spawnOnRagdoll)
			{
				fxParent = GetBodyMarker(BodyMarker.RagdollCenter, bodyCenter);
				_spawnedDeathFX = FX.Spawn<FX>(onDeathEffect, fxParent);
			}
			else
			{
				fxParent = GetBodyMarker(BodyMarker.BodyCenter);
				_spawnedDeathFX = FX.Spawn<FX>(onDeathEffect, fxParent);
				attachToParent = false;
			}

			_spawnedDeathFX.temporary = true;

			if (_spawnedDeathFX.wreckSpawner && _spawnedDeathFX.wreckSpawner.attachToBones.Count > 0)
			{
				_spawnedDeathFX.wreckSpawner.AlignWrecksToSkeleton(this, null);
			}

			if (this is PlayerController && fxParent)
			{
				attachToParent = false;
				_spawnedDeathFX.transform.parent = null;
			}

			if (attachToParent)
			{
				_spawnedDeathFX.transform.parent = fxParent;
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Applies the death-time toggles, and on critical or slay deaths the critical ones too. One
	/// random part from deactivatePartsOnCriticalDeath is hidden while the rest are shown; a slay
	/// always hides part 0.
	/// </summary>
	protected void _ProcessCriticalDeathSpawns()
	{
		if (deactivateObjectsOnDeath != null)
		{
			foreach (GameObject go in deactivateObjectsOnDeath)
				go.SetActive(false);
		}
		if (activateObjectsOnDeath != null)
		{
			foreach (GameObject go in activateObjectsOnDeath)
				go.SetActive(true);
		}

		if (m_lastDamageWasCritical || m_lastDamageWasSlay)
		{
			if (deactivateObjectsOnCriticalDeath != null)
			{
				foreach (GameObject go in deactivateObjectsOnCriticalDeath)
				{
					if (go)
						go.SetActive(false);
				}
			}
			if (activateObjectsOnCriticalDeath != null)
			{
				foreach (GameObject go in activateObjectsOnCriticalDeath)
				{
					if (go)
						go.SetActive(true);
				}
			}
			if (deactivatePartsOnCriticalDeath != null && deactivatePartsOnCriticalDeath.Length > 0)
			{
				int removedPart = UnityEngine.Random.Range(0, deactivatePartsOnCriticalDeath.Length);
				if (m_lastDamageWasSlay)
				{
					removedPart = 0;
				}

				for (int i = 0; i < deactivatePartsOnCriticalDeath.Length; i++)
				{
					if (deactivatePartsOnCriticalDeath[i] == null)
						continue;

					deactivatePartsOnCriticalDeath[i].SetActive(i != removedPart);
				}
			}
		}
	}

	#region Protected stuff

	/// <summary>
	/// Single-slot cast request kept until Cast succeeds or the queue is reset.
	/// </summary>
	protected class QueuedCast
	{
		public OnSkillCast castEvent = null;
		public UnityEngine.GameObject target = null;
		public ActiveRPGSkill skill = null;
	}

	/// <summary>
	/// Trails and bone data for one hand.
	/// </summary>
	protected class WeaponTrailData
	{
		public List<XWeaponTrail> trails = new List<XWeaponTrail>();
		// The units local coordinate of top transform under sword node.
		public Dictionary<Transform, Vector3> boneConfig = new Dictionary<Transform, Vector3>();
		// Root bone of sword.
		public Dictionary<Transform, Transform> rootBone = new Dictionary<Transform, Transform>();
	}

	/// <summary>
	/// Per-knockback state filled by _InitializeNavMeshKnockback and advanced by
	/// _ProcessNavMeshKnockback.
	/// </summary>
	public struct NavMeshKnockbackData
	{
		public Vector3 destination;
		public float durationFactor;
		public Vector3 direction;
		public float timer;
	}

	public enum AttackType
	{
		Melee,
		Ranged
	}

	public enum AttackSequence
	{
		Mainhand,
		Offhand
	}

	public enum DeathType
	{
		RagDoll,
		Destroy,
		Animation
	}

	public enum CinematicDeathType
	{
		None,
		KillCamera,
		BossCamera,
		NeverKillCam
	}

	public enum CriticalDeathType
	{
		Default,
		Combined
	}

	/// <summary>
	/// JumpTo targets m_attackMoveTarget; ForwardOnly suppresses turning in Update.
	/// </summary>
	protected enum AttackMoveType
	{
		Default,
		JumpTo,
		ForwardOnly
	}

	protected Actor m_clickActor;
	protected Actor m_interactActor;
	protected Actor m_attackActor;

	protected QueuedCast m_queuedCast = new QueuedCast();

	protected int m_currentAttackAnim = 0;
	protected AttackSequence m_currentAttackSequence;
	protected Vector3 m_moveVelocity = Vector3.zero;
	protected XWeaponTrail[] m_trails;
	protected float m_baseOffset = 0;
	protected float m_baseAcceleration = 0;
	protected bool m_onGround;
	protected bool m_onWater;
	protected bool m_onTerrain;
	protected Vector3 m_onWaterCollision;
	protected float m_onWaterDepth;
	protected bool m_sinking;
	protected float m_sinkDepth = 0;
	protected float m_sinkSlowdown = 0;
	protected SinkableObject m_sinkableObject = null;
	protected float m_sinkTesselationFactor = 0;
	protected GameObject m_environmentWalkingOn;

	protected Vector3 m_targetDirection;

	protected float m_moveFactor;

	protected AttackType m_attackType = AttackType.Melee;

	/// <summary>
	/// Built by InitWeaponTrail; a hand without trails has no key, and trail methods check for the
	/// key before use.
	/// </summary>
	protected Dictionary<AttackSequence, WeaponTrailData> m_weaponTrailDatum
		= new Dictionary<AttackSequence, WeaponTrailData>();

	protected Dictionary<RPGActor.ElementType, FX> m_onHitElementEffectCache = new Dictionary<RPGActor.ElementType, FX>();

	// Hit effect
	protected float m_hitEffectTimer = 0;
	protected float m_hitEffectDuration = 0;
	protected float m_hitEffectIntensity = 1;
	protected bool m_hitEffectEnabled = false;

	protected float m_animatorStopSpeed = 1.0f;
	protected bool m_animatorStopped;
	protected float _animatorPausedSpeed = 1f;

	protected RagDoll m_ragDoll;

	protected bool m_blockingDamage = false;

	protected float m_attackMoveSpeed = 1.0f;
	protected float m_attackMoveSpeedMulti = 1.0f;
	protected AttackMoveType m_attackMoveType = AttackMoveType.Default;
	protected Vector3 m_attackMoveSource;
	protected Vector3 m_attackMoveTarget;
	protected float m_attackMoveDuration = 1.0f;
	protected float m_attackMoveTimer = 0.0f;

	protected FX m_attackSoundFX;
	protected GameObject m_lastDamager = null;
	protected float m_maximumRange = 0;

	protected float m_turnVelocity = 0;
	private float m_tiltAngle = 0;
	protected Quaternion m_lastRotation = Quaternion.identity;

	/// <summary>
	/// Water depth in units that counts as fully deep; DetermineEnvironment divides by it, so a
	/// depth of 0.75 gives factor 0.5.
	/// </summary>
	protected const float MaximumWaterDepth = 1.5f;
	protected const float RaycastWaterDepth = 20.0f;
	protected const float MinimumFootstepDelta = 0.15f;

	protected int m_currentNavMeshAreasCount;
	/// <summary>
	/// Buffer sized by MaxOverlappingNavmeshAreas, so at most two overlapping areas are sampled.
	/// </summary>
	protected NavMeshExtension.NavMeshObject[] m_currentNavMeshAreas = new NavMeshExtension.NavMeshObject[MaxOverlappingNavmeshAreas];
	protected static int MaxOverlappingNavmeshAreas = 2;
	protected SinkArea m_currentSinkArea;
	protected ExposureArea m_currentExposureArea;
	protected Vector3 m_environmentCheckLastPos = Vector3.zero;
	protected float m_sinkUpdateTimer;

	protected float m_moveFXTimer;

	protected float m_previousForwardHalfAngle;

	protected FX m_moveFxInstance;

	protected Vector3 m_hitSlideVector = Vector3.forward;
	protected bool m_hitSlideEnabled = false;
	protected float m_hitSlideTimer = 0;

	private FX m_stunFX;
	private FX m_sleepFX;

	protected Dictionary<string, SlotFx> m_animationFXs;

	private bool m_manualMoveToDestination;

	/// <summary>
	/// High priority keeps an attack move going when the pawn is damaged; set from the agent_prio
	/// animation event argument.
	/// </summary>
	protected AttackMovePriority m_attackMovePriority = AttackMovePriority.Normal;
	protected enum AttackMovePriority
	{
		Low,
		Normal,
		High
	}

	private float m_ySmoothVel;
	protected float m_yPrevPos;

	protected bool m_criticalDeathFXHasWrecks;

	private Vector3 m_savedMovementUpdatePos;

	// material saving
	protected List<Material> m_originalRendererMaterials;
	protected bool m_weaponTrailInitialized = false;
	/// <summary>
	/// Active skill visuals by skill name; several records per name are possible, one per hand.
	/// </summary>
	protected MultiMap<string, ItemVisualIsSkillActive> m_itemVisualIsSkillActiveManager = new MultiMap<string, ItemVisualIsSkillActive>();
	/// <summary>
	/// Scratch map for expired records, cleared at the end of each UpdateVisualManager pass.
	/// </summary>
	protected MultiMap<string, ItemVisualIsSkillActive> m_removeVisualManager = new MultiMap<string, ItemVisualIsSkillActive>();

	private float m_stepTimer;
	
	protected WeaponHighlight[] _weaponHighlights;

	protected float m_manualMoveStoppingDistance = 1f;

	/// <summary>
	/// Starts at 16 entries and grows in _ProcessAttack when more targets are hit.
	/// </summary>
	protected brireto.IPickable[] m_processAttackHits = new brireto.IPickable[16];
	#endregion

	protected FX _spawnedDeathFX;
	protected List<SummonRPGSkill> m_activeSummonSkills = new List<SummonRPGSkill>();
	#region private stuff

	/// <summary>
	/// Trail settings saved by Cast before a skill's trail override, restored by name at cast end.
	/// </summary>
	private List<TempTrail> m_tempTrail = new List<TempTrail>();
	/// <summary>
	/// Snapshot of one trail's settings, identified by its object name.
	/// </summary>
	protected struct TempTrail
	{
		public string nameTrail;
		public int trailSkillMaxFrame;
		public int trailSkillGranularity;
		public float trailSkillFps;
		public Color trailSkillMyColor;
		public Material trailSkillMyMaterial;
		public TempTrail(string nameTrail, int trailSkillMaxFrame, int trailSkillGranularity, float trailSkillFps, Color trailSkillMyColor, Material trailSkillMyMaterial)
		{
			this.trailSkillMaxFrame = trailSkillMaxFrame;
			this.trailSkillGranularity = trailSkillGranularity;
			this.trailSkillFps = trailSkillFps;
			this.trailSkillMyColor = trailSkillMyColor;
			this.trailSkillMyMaterial = trailSkillMyMaterial;
			this.nameTrail = nameTrail;
		}
		
	}

	protected bool m_canStep = true;

    [Serializable]
	public struct AnimationFX
	{
		public string name;
		public SlotFx fx;
	}

	/// <summary>
	/// Last world-switch state the player reported, compared against the global flag before writing
	/// it.
	/// </summary>
	protected bool m_onSwitchNavLastState = true;

	public float lastDamageTime
	{
		get;
		protected set;
	}

	public int consecutiveHitCount
	{
		get;
		private set;
	}

	public bool isHitSlide
	{
		get { return m_hitSlideEnabled; }
	}

	public bool isRepeatCasting
	{
		get { return m_castRepeatCounter>0; }
	}

	public AttackSequence currentAttackSequence
	{
		get { return m_currentAttackSequence; }
		set { m_currentAttackAnim = (int)value; }
	}

	public float acceleration
	{
		get { return m_baseAcceleration; }
	}

	public float sinkTesselationFactor
	{
		get { return m_sinkTesselationFactor; }
	}

	/// <summary>
	/// Casting doubles the turn speed so the pawn faces its target quickly.
	/// </summary>
	public virtual float realTurnSpeed
	{
		get {
			float realTurn = turnSpeed;
			if (isCasting) {
				realTurn *= 2;
			}
			return realTurn;
		}
	}
	public bool isAttackMove { get; set; }

	/// <summary>
	/// Switching from true to false runs the finish callback once and then clears it.
	/// </summary>
	public bool manualMoveToDestination
	{
		get { return m_manualMoveToDestination; }
		set
		{
			if (m_manualMoveToDestination != value)
			{
				if(m_manualMoveToDestination)
				{
					if (moveToFinishedAction != null)
					{
						moveToFinishedAction();
						moveToFinishedAction = null;
					}
				}
				m_manualMoveToDestination = value;
			}
		}
	}

	public float manualMoveStopingDistance { get { return m_manualMoveStoppingDistance; } set { m_manualMoveStoppingDistance = value; } }

	public RagDoll ragDoll
	{
		get { return m_ragDoll; }
	}

	/// <summary>
	/// True only for ragdoll deaths on pawns that have a ragdoll.
	/// </summary>
	public bool shouldSpawnRagdoll
	{
		get { return m_ragDoll && deathType == DeathType.RagDoll; }
	}

	public virtual bool spawningRagdollAllowed
	{
		get { return true; }
	}

	public float prevYPos
	{
		get { return m_yPrevPos; }
		set { m_yPrevPos = value; }
	}

	public virtual float realMoveSpeed
	{
		get {
			return moveSpeed + moveSpeedBonus;
		}
	}

	public List<SummonRPGSkill> ActiveSummonSkills
	{
		get
		{
			return m_activeSummonSkills;
		}
	}

#endregion

#region Sub-routines

	public delegate void OnBeforeCast(ActiveRPGSkill skill);
	public delegate void OnCastStart(ActiveRPGSkill skill);
	public delegate void OnShootDelegate(Projectile projectile);

	protected virtual void ClearKnockback()
	{
		isKnockback = false;
	}

	/// <summary>
	/// Hides every actor effect and zeroes all type counters, so HasVisualEffect reports false
	/// afterwards.
	/// </summary>
	protected virtual void HideAllVisualEffects()
	{
		if (actorEffects.list != null && actorEffects.list.Count > 0)
		{
			foreach (VisualEffect actorEffect in actorEffects.list)
			{
				actorEffect.Hide();
			}
		}

		m_visualEffects.Clear();

		foreach (int state in Enum.GetValues(typeof(VisualEffectType)))
		{
			m_visualEffectsByType[state] = 0;
		}
	}

	/// <summary>
	/// Decrements the type counter once per matching status entry before removing those entries,
	/// then hides the effect objects of that type.
	/// </summary>
	protected virtual void HideVisualEffects(VisualEffectType type)
	{
		List<RPGEffectStatus> effects = new List<RPGEffectStatus>();

		foreach (KeyValuePair<RPGEffectStatus, VisualEffectType> pair in m_visualEffects)
		{
			if (pair.Value == type)
			{
				effects.Add(pair.Key);
				m_visualEffectsByType[(int)type] = m_visualEffectsByType[(int)type] - 1;
			}
		}

		foreach (RPGEffectStatus effect in effects)
		{
			m_visualEffects.Remove(effect);
		}
		

		if (actorEffects.list != null && actorEffects.list.Count > 0)
		{
			foreach (VisualEffect actorEffect in actorEffects.list)
			{
				if (actorEffect.type == type)
				{
					actorEffect.Hide();
				}
			}
		}
	}

	/// <summary>
	/// For each visual effect type the pawn does not define, copies the first game default of that
	/// type into its list.
	/// </summary>
	private void AddDefaultVisualEffects()
	{
		foreach (int state in Enum.GetValues(typeof(VisualEffectType)))
		{
			bool found = false;

			foreach (VisualEffect actorEffect in actorEffects.list)
			{
				if ((int)actorEffect.type == state)
				{
					found = true;
					break;
				}
			}

			if (found)
				continue;

			foreach (VisualEffect defActorEf in Game.Instance.defaultActorEffects.list)
			{
				if ((int)defActorEf.type == state)
				{
					VisualEffect effect = new VisualEffect(defActorEf);
					actorEffects.list.Add(effect);
					break;
				}
			}
		}
	}


	/// <summary>
	/// Checks the current and next clip on the base layer, so a transition into the clip already
	/// counts.
	/// </summary>
	protected bool IsCurrentAnim(string animName)
	{
		var clips = bwu.GetCurrentAnimatorClipInfo(0);
		if (clips.Length > 0 && clips[0].clip.name == animName)
			return true;
		clips = bwu.GetNextAnimatorClipInfo(0);
		if (clips.Length > 0 && clips[0].clip.name == animName)
			return true;
		return false;
	}

	/// <summary>
	/// Groups child trails by object name: "xtrail_main" for the mainhand, "xtrail_off" for the
	/// offhand. Birds get none. If trails exist but none has either name, the components are
	/// destroyed. Trail objects are activated but deactivated as trails, then bone data is gathered
	/// per hand.
	/// </summary>
	protected void InitWeaponTrail()
	{
		m_weaponTrailDatum.Clear();

		AIController ai = this as AIController;

		if (ai && ai.aiType == AIController.AIType.Bird)
		{
			return;
		}

		if (m_trails != null)
		{
			foreach (XWeaponTrail trail in m_trails)
			{
				if (trail)
				{
					switch (trail.name)
					{
						case "xtrail_main":
							if (!m_weaponTrailDatum.ContainsKey(AttackSequence.Mainhand)) {
								WeaponTrailData wtd = new WeaponTrailData();
								wtd.trails.Add(trail);
								m_weaponTrailDatum[AttackSequence.Mainhand] = wtd;
							} else {
								m_weaponTrailDatum[AttackSequence.Mainhand].trails.Add (trail);
							}
							break;
						case "xtrail_off":
							if (!m_weaponTrailDatum.ContainsKey(AttackSequence.Offhand)) {
								WeaponTrailData wtd = new WeaponTrailData();
								wtd.trails.Add(trail);
								m_weaponTrailDatum[AttackSequence.Offhand] = wtd;
							}
							else
							{
								m_weaponTrailDatum[AttackSequence.Offhand].trails.Add(trail);
							}
							break;
					}
				}
			}
		}

		if(m_trails != null && m_trails.Length > 0 && m_weaponTrailDatum.Count == 0)
		{
			for (int i = 0; i < m_trails.Length; ++i)
			{
				UnityEngine.Object.Destroy(m_trails[i]);
			}
			m_trails = null;
		}

		foreach (var keyValue in  m_weaponTrailDatum)
		{	
			foreach (XWeaponTrail trail in keyValue.Value.trails)
			{
				if (trail)
				{
					trail.Deactivate();
					trail.gameObject.SetActive (true);
				}
			}

			ComputeWeaponTrail (keyValue.Key);
		}

		m_weaponTrailInitialized = true;
	}
#endregion

#region protected Methods
	/// Common update for hit effect
	protected void UpdateHitEffect()
	{
		m_hitEffectTimer -= UnityEngine.Time.deltaTime;

		if (m_hitEffectTimer <= 0)
		{
			m_hitEffectTimer = 0;
			m_hitEffectEnabled = false;
		}

		float ratio = m_hitEffectTimer / Mathf.Max(0.001f, m_hitEffectDuration);
		SetMaterialFloat(Uniforms._HitFactor, ratio * 0.85f * m_hitEffectIntensity, false);
	}

	///
	public void SetRagdollEnabled(bool enabled, Vector3 direction = default(Vector3), float force = 0)
	{
		if (m_ragDoll)
			m_ragDoll.SetEnabled(enabled, direction, force);
	}

	public void SetBodyPartsEnabled(bool enabled, Vector3 direction = default(Vector3), float force = 0)
	{
		if (m_ragDoll)
		m_ragDoll.SetBodiesEnabled(enabled, false, direction, force);
	}

	// Faces towards a target transform
	protected void FaceTransform(Transform trans)
	{
		Vector3 goal = (trans.position - transform.position).normalized;
		Face(new Vector3(goal.x, 0, goal.z));
	}

	protected virtual void _StoreOriginalRendererMaterials()
	{
		if (m_renderers != null)
		{
			m_originalRendererMaterials = new List<Material>();
			for (int i = 0; i < m_renderers.Length; ++i)
			{
				Renderer r = m_renderers[i];
				if (r)
				{
					Material[] sharedMaterials = r.sharedMaterials;
					for (int j = 0; j < sharedMaterials.Length; ++j)
					{
						m_originalRendererMaterials.Add(sharedMaterials[j]);
					}
				}
				else
				{
					// This shouldn't ever trigger, but to preserve the order of things, might as well...
					m_originalRendererMaterials.Add(null);
				}
			}
		}
	}

	protected void _RestoreOriginalRendererMaterials()
	{
		if (m_originalRendererMaterials != null)
		{
			int k = 0;
			for (int i = 0; i < m_renderers.Length && k < m_originalRendererMaterials.Count; ++i)
			{
				// Walks the stored list in the same order it was filled: every slot of each
				// renderer, or one entry for a missing renderer.
				Renderer r = m_renderers[i];
				if (r != null)
				{
					Material[] materials = r.sharedMaterials;
					for (int j = 0; j < materials.Length && k < m_originalRendererMaterials.Count; ++j)
					{
						materials[j] = m_originalRendererMaterials[k++];
					}
					r.sharedMaterials = materials;
				}
				else
				{
					++k;
				}
			}
		}
	}

#endregion

#region Private methods

	/// <summary>
	/// Acts only with a gamepad connected or on console.
	/// </summary>
	protected void FaceClosest()
	{
		if(!VInput.gamepadConnectedOrConsole)
		{
			return;
		}
		Actor closest = GetClosestActor(Actor.ActorType.Enemy, AttackType.Ranged);
		if (closest)
		{
            float t = 0f;
            FaceTransform(closest.GetFaceTransform(transform, out t));
		}
	}
	//Collect the bone transform (local coordinate) that under sword node.
	protected void PopulateWeaponTrailBoneConfig(AttackSequence sequence, UnityEngine.Transform root)
	{
		if (!m_weaponTrailDatum.ContainsKey(sequence))
			return;

		WeaponTrailData data = m_weaponTrailDatum[sequence];
		data.boneConfig.Clear();

		UnityEngine.Transform[] trans = root.transform.gameObject.GetComponentsInChildren<UnityEngine.Transform>();

		for (int i = 0; i < trans.Length; i++)
		{
			for (int j = 0; j < trans[i].childCount; j++)
			{
				UnityEngine.Transform t = trans[i].GetChild(j);

				SkinnedMeshRenderer r = t.GetComponent<SkinnedMeshRenderer>();

				if (r == null)
				{
					r = t.parent.GetComponent<SkinnedMeshRenderer>();
				}

				if (r)
				{
					UnityEngine.Transform originalRootBone = r.rootBone;
					data.rootBone[t] = originalRootBone;
					for (int k = 0; k < t.childCount; k++)
					{
						UnityEngine.Transform child = t.GetChild(k);

						data.boneConfig[child] = originalRootBone.transform.InverseTransformPoint(child.transform.position);
					}
				}
			}
		}
	}

	/// <summary>
	/// Gathers bone data under the slot_mainhand or slot_offhand node of the weapon node.
	/// </summary>
	protected void ComputeWeaponTrail(AttackSequence forSequence)
	{
		Transform weaponNode = FindWeaponNode();

		if (weaponNode)
		{
			switch (forSequence)
			{
			case AttackSequence.Mainhand:
				Transform mainHand = weaponNode.Find("slot_mainhand");
				if (mainHand)
					PopulateWeaponTrailBoneConfig(forSequence, mainHand);
				break;
			case AttackSequence.Offhand:
				Transform offHand = weaponNode.Find("slot_offhand");
				if (offHand)
					PopulateWeaponTrailBoneConfig(forSequence, offHand);
				break;
			}


		}
	}

    /// <summary>
    /// Finds the item part named by the hand prefix ("m_" or "o_") plus the mesh name, or the item
    /// name when the mesh name is empty. Trail points come from children ending in "_starttrail"
    /// and "_endtrail", with "2" added for the offhand and "_N" for extra trails; the second
    /// offhand trail uses "_starttrail2_2". Trails with no matching child are marked invalid and
    /// never enabled.
    /// </summary>
    protected void PopulateWeaponTrailItemData(Item item, UnityEngine.Transform root, AttackSequence sequence)
    {
		if (!m_weaponTrailDatum.ContainsKey(sequence))
			return;

		string name = item.meshName;
        if (name.Equals(String.Empty))
        {
            name = item.name;
        }
		WeaponTrailData data = m_weaponTrailDatum[sequence];

		string prefix = string.Empty;
		switch (sequence)
		{
			case AttackSequence.Mainhand:
				prefix = "m_";
				break;
			case AttackSequence.Offhand:
				prefix = "o_";
				break;
		}

		UnityEngine.Transform weaponPart = root.Find(prefix + name);
		if (weaponPart)
		{
			for (int i = 0; i < data.trails.Count; ++i)
			{
				XWeaponTrail trail = data.trails[i];
				if (!trail) {
					continue;
				}

				string startName = "_starttrail";
				string endName = "_endtrail";

				if (sequence == AttackSequence.Offhand) {
					startName += "2";
					endName += "2";
				}

				if (i > 0) {
					startName += "_" + (i + 1);
					endName += "_" + (i + 1);
				}

				// Parents the trail to the part's root bone so the stored root-bone-space
				// positions apply as local positions.
				if (data.rootBone.ContainsKey(weaponPart)) {
					trail.transform.parent = data.rootBone [weaponPart];
					trail.transform.localPosition = Vector3.zero;
					trail.transform.localRotation = Quaternion.identity;
					trail.transform.localScale = Vector3.one;
				}

				bool validTrail = false;

				for (int j = 0; j < weaponPart.childCount; j++) {
					UnityEngine.Transform child = weaponPart.GetChild (j);
					Vector3 pos;
					if (data.boneConfig.TryGetValue (child, out pos)) {
						if (child.name.EndsWith (startName)) {
							validTrail = true;
							trail.PointStart.localPosition = pos;
						}
						if (child.name.EndsWith (endName)) {
							validTrail = true;
							trail.PointEnd.localPosition = pos;
						}
					}
				}

				if (validTrail)
				{
					trail.ResetInit();
					trail.MyMaterial = trail.defaultMaterial;
					trail.MyColor = trail.defaultColor;

					if (item.trailMaterial != null)
					{
						trail.MyMaterial = item.trailMaterial;
					}

					trail.Init();
				}

				trail.Valid = validTrail;
				trail.Deactivate();
				trail.gameObject.SetActive (false);
			}
        }
    }

	/// <summary>
	/// Lazily builds trail data if Start has not yet done so, then refits the trails of the slot
	/// the item was equipped in.
	/// </summary>
	protected void SetWeaponTrail(Item item, Item.Slot equippedAtSlot)
	{
		if (!m_weaponTrailInitialized)
		{
			InitWeaponTrail();
		}
		if (item == null)
        {
			return;
        }

		if (m_weaponTrailDatum.Count == 0) {
			return;
		}

		Transform weaponNode = FindWeaponNode();

		if (weaponNode)
		{
			switch (equippedAtSlot)
			{
			case Item.Slot.Mainhand:
				Transform mainHand = weaponNode.Find("slot_mainhand");
				if (mainHand)
					PopulateWeaponTrailItemData(item, mainHand, PawnController.AttackSequence.Mainhand);
				break;
			case Item.Slot.Offhand:
				Transform offHand = weaponNode.Find("slot_offhand");
				if (offHand)
					PopulateWeaponTrailItemData(item, offHand, PawnController.AttackSequence.Offhand);
				break;
			}
		}
	}

	/// <summary>
	/// Parses "key=value" pairs separated by commas, such as "hand=off,agent_prio=high". An empty
	/// or missing string returns true without resetting the hand; otherwise the hand resets to
	/// mainhand first unless told not to. Returns false if any argument handler fails.
	/// </summary>
	protected bool ProcessAnimationEvent(AnimationEvent evt, bool resetAttackSequence = true)
	{
		if ((evt == null) || evt.stringParameter.Length == 0)
		{
			return true;
		}

		if (resetAttackSequence)
		{
			m_currentAttackSequence = AttackSequence.Mainhand;
		}

		bool success = true;
		string[] parameters = evt.stringParameter.Split(',');
		foreach (string parameter in parameters)
		{
			string[] parts = parameter.Split(new char[] {'='} );
			string name = parts[0];
			string value = string.Empty;
			if (parts.Length >= 2)
			{
				value = parts[1];
			}

			if (!HandleAnimEventArgs(name, value))
			{
				success = false;
			}
		}

		return success;
	}

	/// <summary>
	/// Unknown keys are accepted. An attack_transform index outside the array exits the switch and
	/// returns false; a missing transform refreshes the array once before the weapon offset marker
	/// is set.
	/// </summary>
	protected virtual bool HandleAnimEventArgs(string key, string value)
	{
		switch (key)
		{
		case "hand":
			switch (value)
			{
			case "main":
				m_currentAttackSequence = AttackSequence.Mainhand;
				break;
			case "off":
				m_currentAttackSequence = AttackSequence.Offhand;
				break;
			}
			return true;
		case "agent_prio":
			switch (value) {
			case "high":
				m_attackMovePriority = AttackMovePriority.High;
				break;
			case "normal":
				m_attackMovePriority = AttackMovePriority.Normal;
				break;
			case "low":
				m_attackMovePriority = AttackMovePriority.Low;
				break;
			default:
				break;
			}
			return true;
		case "attack_transform":
			int index = 0;
			if(int.TryParse(value, out index))
			{
				if (m_attackTransforms == null || index >= m_attackTransforms.Length)
					break;

				weaponOffset = m_attackTransforms[index];
				if (weaponOffset == null)
				{
					RefreshAttackTransforms();

					weaponOffset = m_attackTransforms[index];
				}
				m_bodyMarkers[(int)BodyMarker.WeaponOffset] = weaponOffset;
			}
			return true;
		default:
			return true;
		}

		return false;
	}

	/// <summary>
	/// Uses the first effect of the type that has a material: swaps to it, resets the overlay
	/// (applying one if the effect asks), and spawns its FX, which never stays attached for Frozen.
	/// </summary>
	private void _SetFirstDefinedVisualEffectDeath(VisualEffectType effect)
	{
		foreach (VisualEffect vEff in actorEffects.list)
		{
			if (effect == vEff.type && vEff.visualMaterial != null)
			{

				SetMaterialRecursive(vEff.visualMaterial, vEff.changeTexture);
				m_overlayIntensity = 0;
				if (vEff.applyOverlay)
				{
					SetOverlay(vEff.overlay, 1f, false);
				}
				if (vEff.visualFx)
				{
					bool stayOverride = vEff.effect.stay;
					if (vEff.type == VisualEffectType.Frozen)
					{
						stayOverride = false;
					}
					FX.Spawn(vEff.visualFx, GetBodyMarker(vEff.effect.marker), stayOverride);
				}

				break;
			}
		}
	}

	private bool ShouldDetermineEnvironment()
	{
		return (Game.Instance.mapHasWalkableWater && hasWaterWading) || hasFootsteps;
	}

	/// <summary>
	/// Casts a ray down from above the body center (or ragdoll center). Example: SkinSize 2.5, no
	/// bonus and maxFootstepRayLength 2 start it 2.5 units up and make it 5 long. Water wading
	/// pawns cast a second ray from the hit point to the terrain below to measure water depth.
	/// </summary>
	private void DetermineEnvironment()
	{
		m_onGround = false;
		m_onWater = false;
		m_onTerrain = false;
		m_onWaterDepth = 0;
		m_environmentWalkingOn = null;

		if (ShouldDetermineEnvironment())
		{
			float height = 0;

			Vector3 sourcePoint = GetBodyMarker(BodyMarker.BodyCenter).position;

			if (m_ragDoll && m_ragDoll.isEnabled)
				sourcePoint = GetBodyMarker(BodyMarker.RagdollCenter).position;
		
			RaycastHit hitInfo, hitInfoTerrainCheck;
			if (Physics.Raycast(sourcePoint + Vector3.up * (SkinSize + skinSizeBonus),  Vector3.down, out hitInfo, (SkinSize + skinSizeBonus) * maxFootstepRayLength, Game.Instance.groundMask | Game.Instance.waterMask | Game.Instance.terrainMask))
			{
				if (UnityUtils.IsInLayer(hitInfo.collider.gameObject.layer, Game.Instance.groundMask))
				{
					m_onGround = true;
				}

				if (Game.Instance.mapHasWalkableWater && hasWaterWading)
				{
					if (Physics.Raycast(hitInfo.point, Vector3.down, out hitInfoTerrainCheck, (SkinSize + skinSizeBonus) * 5, Game.Instance.terrainMask))
					{
						height = hitInfoTerrainCheck.distance;
					}
					if (UnityUtils.IsInLayer(hitInfo.collider.gameObject.layer, Game.Instance.waterMask))
					{
						m_onWater = true;
						m_onWaterCollision = hitInfo.point;
						m_onWaterDepth = Mathf.Min(height / MaximumWaterDepth, 1);
					}
				}

				if (UnityUtils.IsInLayer(hitInfo.collider.gameObject.layer, Game.Instance.terrainMask) && hitInfo.collider is TerrainCollider)
				{
					m_onTerrain = true;
				}
				else if (m_onGround)
				{
					m_environmentWalkingOn = hitInfo.collider.gameObject;
				}
			}
		}
	}

	/// Update of sinking while walking in NavMesh sinking areas.
	protected virtual void UpdateSink(SinkArea sink)
	{
		bool wasSinking = m_sinking;
		m_sinkSlowdown = 0.0f;
		m_sinking = false;
		m_sinkTesselationFactor = 0.0f;
		
		if (sink != null && sink.navMeshObject != null && m_sinkableObject != null)
		{
			float distance = sink.navMeshObject.NearestDistance(transform.position);
			float factor = sink.distanceFactor > 0 ? Mathf.Min(distance / sink.distanceFactor, 1) : 1;

			m_sinkDepth = sink.maximumDepth * factor;
			m_sinkTesselationFactor = factor;

			if (m_agent)
			{
				if (TesselationManager.Instance != null && TesselationManager.Instance.enabled)
				{
					m_sinkDepth *= TesselationManager.Instance.sinkFactor;
				}

				if (Game.player != null)
				{
					m_sinkDepth *= m_agent.height / Game.player.agent.height;
				}
				
				m_agent.baseOffset = m_baseOffset + m_sinkDepth * m_sinkableObject.sinkFactor;
			}

			m_sinkSlowdown = (sink.depthSlow * factor + sink.baseSlow) * m_sinkableObject.slowdownFactor;
			m_sinkSlowdown *= sinkSlowMultiplier;
			m_sinking = true;
		}
		else if (wasSinking)
		{
			if (m_agent)
			{
				m_agent.baseOffset = m_baseOffset;
			}
		}
	}

	/// Restores all called animation states to base motion
	protected void ResetAnimationLayers()
	{
		if (!awakeWasCalled)
		{
			return;
		}

		// Starts at 1 so the base layer keeps its weight.
		for (int i = 1; i < bwu.layerCount; ++i)
		{
			bwu.SetLayerWeight(i, 0);
		}
	}

	/// <summary>
	/// Fires the cast and end events after a delay, for casts without an animation to drive them.
	/// </summary>
	private IEnumerator DelayCasting(float time)
	{
		yield return new WaitForSeconds(time);
		OnCastEvent(null);
		OnCastEndEvent();
	}

	/// <summary>
	/// Also restores trails overridden by the skill and clears cast_sequence so the animator leaves
	/// the cast state.
	/// </summary>
	protected override void _DoCastEnd()
	{
		base._DoCastEnd();
		ResetTrailSettingsSkill();
		SetAnimatorInteger("cast_sequence", 0);
	}

	protected void RefreshMaximumRange()
	{
		m_maximumRange = Mathf.Max(interactRange, rangedRange);
	}

	protected void OnRagdollFall()
	{
		if (onRagdollFallFX != null)
		{
			FX.Spawn<FX>(onRagdollFallFX, GetBodyMarker(BodyMarker.RagdollCenter));
		}
	}

	/// <summary>
	/// Ignored without an agent or when force or duration are 0.01 or less. Players also get a hit
	/// animation trigger.
	/// </summary>
	public void HitSlide(Vector3 direction, float force, float duration)
	{
		if ((m_agent == null) || force <= 0.01f || duration <= 0.01f)
			return;

		m_hitSlideEnabled = true;
		m_hitSlideTimer = duration;
		m_hitSlideVector = direction;
		m_hitSlideVector.y = 0;
		m_hitSlideVector = m_hitSlideVector.normalized * force;

		if (GetComponent<PlayerController>())
			SetAnimatorTrigger("hit");
	}

	protected void UpdateHitSlide()
	{
		if (m_agent == null)
			return;

		float turnedOffPowerFactor = 1f;
		// Repeated hits soften the slide: 3 consecutive hits give 0.7, 4 or more give the 0.6
		// floor.
		turnedOffPowerFactor *= Mathf.Clamp(1f - consecutiveHitCount / 10f, 0.6f, 1f);

		Vector3 newPos = m_agent.transform.position;
		newPos += m_hitSlideVector * Time.deltaTime * turnedOffPowerFactor;
		m_agent.Warp(newPos);

		m_hitSlideTimer -= Time.deltaTime;
		if (m_hitSlideTimer <= 0.0f)
		{
			m_hitSlideTimer = 0.0f;
			m_hitSlideEnabled = false;
			if (m_agent.isActiveAndEnabled)
				m_agent.Resume();
		}
	}

	private void SmoothVerticalTransform()
	{
		if ((Game.Instance != null) && Game.Instance.paused)
			return;
		// SmoothDamp over 0.1 seconds with a step of at least 1/120 second; a NaN or infinite
		// result snaps to the real height and resets the velocity instead of moving the transform.
		float smoothDeltaTime = Mathf.Max(Utils.deltaTimeCap, 1f / 120f);
		Vector3 pPos = transform.position;
		m_yPrevPos = Mathf.SmoothDamp(m_yPrevPos, pPos.y, ref m_ySmoothVel, .1f, float.PositiveInfinity, smoothDeltaTime);
		if(float.IsNaN(m_yPrevPos) || float.IsInfinity(m_yPrevPos))
		{
			m_yPrevPos = pPos.y;
			m_ySmoothVel = 0f;
		}
		else
		{
			pPos.y = m_yPrevPos;
			transform.position = pPos;
		}
	}

	/// <summary>
	/// Restores parts changed by a critical death: deactivated objects shown, activated ones
	/// hidden, and all random parts hidden.
	/// </summary>
	protected void ResetCriticalParts()
	{
		bool shouldProcessErrorLog = false;
		if (deactivateObjectsOnCriticalDeath != null)
		{
			foreach (UnityEngine.GameObject go in deactivateObjectsOnCriticalDeath)
			{
				if (go == null)
					shouldProcessErrorLog = true;
				else
					go.SetActive(true);
			}
		}
		if (activateObjectsOnCriticalDeath != null)
		{
			foreach (GameObject go in activateObjectsOnCriticalDeath)
			{
				if (go == null)
					shouldProcessErrorLog = true;
				else
					go.SetActive(false);
			}
		}
		if (deactivatePartsOnCriticalDeath != null && deactivatePartsOnCriticalDeath.Length > 0)
		{
			foreach (GameObject go in deactivatePartsOnCriticalDeath)
			{
				if (go == null)
					shouldProcessErrorLog = true;
				else
					go.SetActive(false);
			}
		}
	}

	private void _PrecomputeFirstForwardHalfAngle(Vector3 forward)
	{
		m_previousForwardHalfAngle = Mathf.Acos(forward.z) * -0.5f;
	}
												 
	/// <summary>
	/// Skips the work when the half angle, the target facing and the tilt are all within tolerance
	/// of their rest values; otherwise updates turn velocity and tilt and writes the rotation.
	/// </summary>
	private void RotateAndTiltForward2D(ref Vector3 forward, ref Vector3 destinationForward)
	{
		// instead of using Vector3.Angle(transform.forward, Vector3.forward) * 0.5 (which has increased computational complexity (which is slightly higher than twice in this case)
		// only difference is that angle is [0, 360]
		float cachedAng = Mathf.Acos(forward.z) * 0.5f;
		if (Utils.CompareFloat(cachedAng, m_previousForwardHalfAngle, 0.01f) && Utils.CompareVector3(forward, destinationForward, 0.01f)
			&& Mathf.Abs(m_tiltAngle) < 0.05f)
		{
			return;
		}
		m_previousForwardHalfAngle = cachedAng;

		Quaternion quat = Quaternion.LookRotation(forward, Vector3.up);

		// Turn tilt
		UpdateTurnVelocity(quat);
		if (maxTurnTiltAngle > 0.01f)
		{
			quat = UpdateTurnTilt(quat);
		}

		m_cachedTransform.rotation = quat;
	}

#endregion

	#region Pooling and serialization
	/// Serializes the object
	public override bool Serialize(ref SaveList data)
	{
		if (!base.Serialize(ref data))
		{
			return false;
		}

		SerializationStorage storage = new SerializationStorage();

		// save only if start has be called, otherwise VisualEffectList not need to be populated by default effect
		if (m_visualEffects.Count > 0)
		{
			
			HashSet<VisualEffectType> hashset = new HashSet<VisualEffectType>(m_visualEffects.Values);

			storage.set<VisualEffectType[]>("visualEffects", hashset.ToArray());
		}
		
		return Serialization.Serialize(storage, ref data);
	}

	/// Deserializes the object
	public override bool Deserialize(ref SaveList data)
	{
		if (!base.Deserialize(ref data))
		{
			return false;
		}

		SerializationStorage storage;
		if ((storage = Serialization.Deserialize<SerializationStorage>(ref data)) != null)
		{
			if (isDead)
				RemoveFromScene();
			else
				ResetCriticalParts();
				
			m_targetDirection = transform.forward;
			if (m_originalRendererMaterials != null)
			{
				_RestoreOriginalRendererMaterials();
			}
			if (deactivateObjectsOnDeath != null)
			{
				foreach (UnityEngine.GameObject go in deactivateObjectsOnDeath)
					go.SetActive(true);
			}
			if (m_agent != null)
			{
				m_agent.updatePosition = true;
			}

			return true;
		}
		return false;
	}
	#endregion
}
