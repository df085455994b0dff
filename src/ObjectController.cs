/*
 * Runs a world object that can be interacted with, damaged and destroyed, and that can act as a
 * shrine that casts a skill. The Unity lifecycle callbacks add the object to Game's object lists
 * and remove it again, and they capture the original mesh and materials so that Revive can restore
 * them. Update refreshes the shrine visuals, advances the interaction cooldown and drives a timed
 * rotation. Interaction goes through CheckInteract and then DoInteract, which marks the object as
 * used, starts the cooldown, casts the current shrine skill and counts its uses down toward the
 * secondary skill. Damage arrives through DealDamage and the OnDamage and OnDeath overrides, which
 * swap in damage-level meshes and then a destroyed mesh or wrecks. Serialize and Deserialize must
 * write and read the same sequence: an object-scripts block, the wreck spawner data, then one
 * storage record.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

public sealed class ObjectController : Actor
{
    #region Enums
    /// <summary>
    /// Attack kinds that may target a destroyable object, chosen through targetWith.
    /// </summary>
    public enum TargettableType {
        MeleeOnly,
        RangedOnly,
        MeleeAndRanged,
        Never
    }
    #endregion
    #region Variables
    // Private variables
    private bool m_hasInteracted = false;
    /// <summary>
    /// Seconds accumulated since the cooldown started, compared with interactCooldown in Update.
    /// </summary>
    private float m_interactionCooldown;
	/// <summary>
	/// Extra seconds counted after the ready animation has fired, compared with
	/// interactCooldownBonus before the cooldown really ends.
	/// </summary>
	private float m_interactionAnimationBonusTimer;
	/// <summary>
	/// True once the ready animation and FX have fired for the current cooldown, so that they play
	/// only once per cooldown.
	/// </summary>
	private bool m_cooldownBonusTimerTriggered;
    private bool m_isOnCooldown;
    private MeshFilter m_meshFilter;
    private LevelOfDestroy m_currentLevelOfDestroy;
    /// <summary>
    /// Instance copy returned by MeshFilter.mesh in InitializeLevelOfDestroy. It is destroyed in
    /// OnDestroy because Unity does not free instantiated meshes on its own.
    /// </summary>
    private Mesh m_originalMesh;
    private Material[] m_originalMaterials;
    /// <summary>
    /// The inspector disableParts plus the GameObject of every child ActorOccluder. SetDestroyed
    /// deactivates them all and SetAlive reactivates them.
    /// </summary>
    private List<GameObject> m_disableParts = new List<GameObject>();
    private WreckSpawner m_wreckSpawner;
    private int m_remainingShrineSkillUses = 0;
    private RPGSkill m_currentShrineSkill = null;
    private FX _currentShrineEffect = null;
    /// <summary>
    /// Last status applied by SwitchSkillObjectAndEffect, which lets the per-frame call from Update
    /// return early when nothing has changed.
    /// </summary>
    private ShrineSkillStatus m_currentShrineStatus = ShrineSkillStatus.None;
    private QuestMarker m_questMarker;
    private MiniMapMarker m_minimapMarker;
    private ObjectAnimator m_objectAnimator;
    /// <summary>
    /// Rotation state driven by RotateObject and consumed in Update. m_rotateTemp holds the degrees
    /// turned so far.
    /// </summary>
    private bool m_rotating = false;
    private float m_rotateTemp = 0f;
    private float m_rotateTime = 1.0f;
    private float m_rotateAngle = 90f;

    // Materialpropertyblock for shrine effects
    private MaterialPropertyBlock _shrineFxPropertyBlock;

    /// <summary>
    /// Found among the children in Awake and disabled when the object dies or loads as destroyed.
    /// </summary>
    private PlayRDQSounds _rdqSource = null;

    // Public variables
	[Header("Object")]
    public int bonusLevel;

    public bool canInteract = true;
    public WorldType interactType = WorldType.BOTH;

    /// <summary>
    /// Puts the object in Game's priority list on enable. The isInteractable setter rewrites this
    /// flag to value &amp;&amp; !destroyable.
    /// </summary>
    public bool prioritySearch;

    public bool onDamageShowHealthBar;


	/// <summary>
	/// FX that will spawn when object is attacked but not destroyed(stays alive).
	/// </summary>
    public FX onHitEffect;

	/// <summary>
	/// FX that will spawn when object is attacked with attacks that has 'NoDestroy' option checked in DamageConfig.
	/// </summary>
	public FX onDealDamageEffect;

	/// <summary>
	/// FX that will spawn when object is destroyed.
	/// </summary>
    public FX onDeathEffect;

    /// <summary>
    /// Awake forces this to false when isHoldToInteract is set.
    /// </summary>
    [ShowWhen("canInteract")]
    public bool resetInputOnInteract = true;
    [ShowWhen("canInteract")]
	public bool interactionUI = true;

    [Tooltip("Whether this object can be targetted using Gamepad targetting feature.")]
    public bool gamepadTargetable;

    [Header("Interaction")]
    public bool characterRestriction;
    [ShowWhen("characterRestriction")]
    [Tooltip("Characters that are allowed to interact with this object.")]
    public List<Utils.PlayableCharacters> allowedCharacters;

    public bool dropLootOnInteract;

    /// <summary>
    /// FX that will spawn when object is interacted with.
    /// </summary>
    [ShowWhen("canInteract")]
    public FX onInteractEffect;

    [ShowWhen("canInteract")]
	public bool onlyInteractOutOfCombat;

    /// <summary>
    /// Seconds before the object can be used again. Zero or less ends the cooldown on the next
    /// Update.
    /// </summary>
    [ShowWhen("canInteract")]
    public float interactCooldown;

    [ShowWhen("canInteract")]
    public bool interactOnlyOnce;

    /// <summary>
    /// If set, player must be with this radius where this object is located.
    /// </summary>
    [ShowWhen("canInteract")]
    public CullingSphere interactionArea;

    [ShowWhen("canInteract")]
    public bool attackMoveAgainst;

    [ShowWhen("canInteract")]
    public bool playObjectAnimatorAnimation;
    [ShowWhen("playObjectAnimatorAnimation")]
    public string onInteractAnimationName = string.Empty;

    [ShowWhen("canInteract")]
    public bool playAnimationOnCooldownReady;
    [ShowWhen("playAnimationOnCooldownReady")]
    public string onCooldownReadyAnimationName = string.Empty;
	/// <summary>
	/// Seconds added after the ready animation fires before interaction reopens.
	/// </summary>
	[ShowWhen("playAnimationOnCooldownReady")]
	public float interactCooldownBonus;
    [ShowWhen("playAnimationOnCooldownReady")]
    public bool playInteractReadyFx = true;
    /// <summary>
    /// FX that will spawn when cooldown is expired and play animation option is checked. It will spawn with animation.
    /// </summary>
    [ShowWhen("playInteractReadyFx")]
	public FX onInteractReadyEffect;

    [Header("Destruction")]
    public bool destroyable;
    /// <summary>
    /// Lets a non-destroyable object still die in OnDeath, but only when it is not immune to
    /// DestroyObject effects.
    /// </summary>
    [ShowWhen("destroyable", ShowWhenAttribute.Condition.Equals, false)]
	public bool destroyableOnDestroyObjectEffect;

    [ShowWhen("destroyable")]
    public TargettableType targetWith = TargettableType.MeleeAndRanged;

    [ShowWhen("destroyable")]
    public WorldType destroyType;

    [ShowWhen("destroyable")]
    public Mesh destroyedMesh;
    /// <summary>
    /// When no destroyedMesh is set, keeps the renderer visible after destruction instead of hiding
    /// it.
    /// </summary>
    [ShowWhen("destroyable")]
    public bool keepIfNull;
    [ShowWhen("destroyable")]
    public bool randomRotateDestroyed;
    /// <summary>
    /// When false, SetDestroyed disables every NavMeshObstacle so that agents can path through the
    /// wreck.
    /// </summary>
    [ShowWhen("destroyable")]
    public bool keepNavigation;
    [ShowWhen("destroyable")]
    [Tooltip("When checked this object will be Revived after player respawns.")]
    public bool respawns;

    [ShowWhen("destroyable")]
    public GameObject[] disableParts;

    /// <summary>
    /// Shrine skill, from Transmutation spell for example
    /// </summary>
    [Header("Shrine")]
    [ShowWhen("canInteract")]
    public RPGSkill shrineSkill;
    public GameObject shrineObject;
    /// <summary>
    /// FX that is spawned when shrine changes
    /// </summary>
    public FX shrineEffect;

    /// <summary>
    /// DoInteract decrements the remaining count, and SwitchToSecondaryShrineSkill swaps skills
    /// when it reaches zero.
    /// </summary>
    [Tooltip("How many times can the shrineSkill used before secondary skill is activated (zero for infinity)")]
    public int shrineSkillUses = 0;

    public RPGSkill secondaryShrineSkill;
    public GameObject secondaryShrineObject;
    /// <summary>
    /// FX that is spawned when shrine changes
    /// </summary>
    public FX secondaryShrineEffect;

    /// <summary>
    /// When set, CheckInteract refuses interaction while the current shrine skill is on cooldown.
    /// </summary>
    [ShowWhen("canInteract")]
    public bool noInteractionOnCooldown;
    
    [ShowWhen("canInteract")]
    public GameObject enableObjectOnSelect;

    [Header("Skills")]
    public AuraRPGSkill aura;
    public BodyMarker auraPoint = BodyMarker.Pivot;
    public bool auraFromStart = true;

    [Header("Level of Destroy")]
    public LevelOfDestroy[] levelsOfDestroy;

    public OnObjectInteractSource onInteractSourceDelegate;
    /// <summary>
    /// A false return from this checker blocks interaction in CheckInteract.
    /// </summary>
    public OnObjectInteractChecker onInteractChecker;

    /// <summary>
    /// Invoked from OnDamage only while the object is destroyable in the current world.
    /// </summary>
    [HideInInspector]
    public OnObjectDamageDelegate onObjectDamageDelegate;
    #endregion

    #region Delegates
    public delegate void OnObjectInteractSource(Actor source);
    public delegate void OnObjectDamageDelegate(float damage, GameObject damager, DamageConfig cfg);
    public delegate bool OnObjectInteractChecker(ObjectController source);
    #endregion

    #region Classes
    [Serializable]
    public class LevelOfDestroy
    {
        [Range(0f, 1f)]
        [Tooltip("If actor health percent is less than this value, this mesh will be used")]
        public float healthPercent;
        [Tooltip("Damaged mesh variant")]
        public GameObject damagedMesh;
        [Tooltip("FX that is activated when level of destroy became active. Must be child of this gameObject.")]
        public FX internFx;
    }
    #endregion

    #region ActorFunctions
    /// <summary>
    /// Collects the parts to disable, caches the shared materials, finds the companion components,
    /// seeds the shrine state and sets level and life from the game defaults.
    /// </summary>
    public override void Awake ()
	{
		base.Awake();
        foreach(GameObject part in disableParts)
        {
            m_disableParts.Add(part);
        }

        ActorOccluder[] occluders = GetComponentsInChildren<ActorOccluder>();
        foreach(ActorOccluder actor in occluders)
        {
            m_disableParts.Add(actor.gameObject);
        }

        // The original materials are kept for Revive and ResetLevelOfDestroy, because damage
        // levels overwrite sharedMaterials.
        if (m_renderer)
			m_originalMaterials = m_renderer.sharedMaterials;
		m_wreckSpawner = GetComponent<WreckSpawner>();

        RegisterQuestMarker();
        m_minimapMarker = GetComponent<MiniMapMarker>();
        m_objectAnimator = GetComponent<ObjectAnimator>();

        _rdqSource = GetComponentInChildren<PlayRDQSounds>();

        m_remainingShrineSkillUses = shrineSkillUses;
        m_currentShrineSkill = shrineSkill;

		// Level starts at the game's default monster level, and Game Plus adds
		// GamePlusLevelAddition. Life is then filled to maximumLife, which may depend on that
		// level.
		if (Game.Instance) {
			m_level = Game.Instance.defaultMonsterLevel;
			PoolItems ();
			if (GameStats.isGamePlus) {
				m_level += Game.GamePlusLevelAddition;
			}
			m_originalInitialHealth = maximumLife;
			m_life = maximumLife;
		}
		if (isHoldToInteract && resetInputOnInteract)		//forcibly disabling it, since hold to interact requires this to be false
			resetInputOnInteract = false;
		// Hides enableObjectOnSelect at startup.
		OnSelect (false);
		if (destroyable) {
			// A destroyable object with no outlines gets an Outline added, but only when it also
			// carries an ObjectScript.
			if(m_outlines == null || m_outlines.Length == 0)
			{
				if (GetComponent<ObjectScript> () != null) {
					this.gameObject.AddComponent<Outline>().color = Outline.OutlineColor.Objects;
					m_outlines = GetComponentsInChildren<Outline> ();
				}
			}
		}
		awakeWasCalled = true;
	}

	/// <summary>
	/// InitializeLevelOfDestroy runs here, after Awake, so the original mesh is captured before any
	/// damage stage replaces it.
	/// </summary>
	public override void Start()
	{
		base.Start();
		InitializeLevelOfDestroy();
        Game.SetXRayEnabled(gameObject, false, false);
        if (auraFromStart)
            EnableAura(aura, auraPoint);
	}

	/// <summary>
	/// Pooled reuse: revives the object and resets the shrine to the primary skill with the full
	/// number of uses.
	/// </summary>
	public override void OnSpawn()
	{
		base.OnSpawn();
        Revive(true);
        m_currentShrineSkill = shrineSkill;
        m_remainingShrineSkillUses = shrineSkillUses;
        if (shrineObject)
            shrineObject.SetActive(true);
        if (secondaryShrineObject)
            secondaryShrineObject.SetActive(false);
	}

	public override void OnDespawn()
	{
		base.OnDespawn();
        DisableAura();
	}

	/// <summary>
	/// Removes the object from Game's object and priority lists. OnEnable adds it back.
	/// </summary>
	public override void OnDisable()
	{
		base.OnDisable();
		if (Game.Instance)
        {
			Game.Instance._RemoveObject(this, true);
            if (prioritySearch)
                Game.Instance._RemovePriorityObject(this);
        }
	}

	public override void OnEnable()
	{
		base.OnEnable();
		if (Game.Instance)
		{
			Game.Instance._AddObject(this);
            if (prioritySearch)
            {
                // A one-shot object that has already been used is not put back in the priority
                // list.
                if (isInteractable && interactOnlyOnce && m_hasInteracted)
                {
                    return;
                }
                Game.Instance._AddPriorityObject(this);
            }
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
		// Frees the instanced mesh taken in InitializeLevelOfDestroy.
		if (m_originalMesh != null)
		{
			Destroy(m_originalMesh);
			m_originalMesh = null;
		}
		if(Game.Instance)
        {
			Game.Instance._RemoveObject(this, false);
            if (prioritySearch)
                Game.Instance._RemovePriorityObject(this);
        }
		if (InfobarController.Instance != null) {
			InfobarController.Instance.HideOwnerBar(gameObject);
		}
	}

	public override void Update(){
		base.Update ();

        // Shows no shrine visuals while the skill is on cooldown or its counted uses are
        // exhausted, and otherwise the primary or secondary visuals. The call returns early when
        // the status is unchanged.
        if(m_currentShrineSkill)
        {
            if (IsOnCooldown(m_currentShrineSkill) || (shrineSkillUses > 0 && m_remainingShrineSkillUses < 1))
                SwitchSkillObjectAndEffect(ShrineSkillStatus.None);
            else
                SwitchSkillObjectAndEffect(m_currentShrineSkill == shrineSkill ? ShrineSkillStatus.Primary : ShrineSkillStatus.Secondary);
        }

		// The cooldown ends in one of two ways. Example: with interactCooldown 5,
		// interactCooldownBonus 2 and playAnimationOnCooldownReady set, the ready animation and FX
		// fire at 5 s and interaction reopens about 2 s later. Without that option it reopens at 5
		// s.
		if (m_hasInteracted && m_isOnCooldown) {
			if (interactCooldown > 0) {
				m_interactionCooldown += Time.deltaTime;

				if (m_interactionCooldown >= interactCooldown) {
					if (playAnimationOnCooldownReady)
                    {
						if (!m_cooldownBonusTimerTriggered) {
							if (m_objectAnimator && !string.IsNullOrEmpty(onCooldownReadyAnimationName))
								m_objectAnimator.PlayAnimation (onCooldownReadyAnimationName, true);
							if(playInteractReadyFx && onInteractReadyEffect)
							{
								Transform bodyTransform = bodyCenter;
								if (!bodyTransform) {
									bodyTransform = transform;
								}
								FX.Spawn (onInteractReadyEffect, bodyTransform, false, true);
							}
							m_cooldownBonusTimerTriggered = true;
							m_interactionAnimationBonusTimer = 0.0f;
						} else {
							m_interactionAnimationBonusTimer += Time.deltaTime;
							if (m_interactionAnimationBonusTimer >= interactCooldownBonus) {
								m_interactionCooldown = 0.0f;
								m_isOnCooldown = false;
								m_cooldownBonusTimerTriggered = false;
							}
						}
					} else {
						m_interactionCooldown = 0.0f;
						m_isOnCooldown = false;
					}
				}
			} else {
				m_interactionCooldown = 0.0f;
				m_isOnCooldown = false;
			}
		}

        // Turns by deltaTime*angle/time each frame until the accumulated turn reaches the angle.
        // For example, 90 degrees over 1 s at 60 fps is 1.5 degrees per frame for about 60 frames.
        // Abs lets negative angles work.
        if (m_rotating == true)
        {
            gameObject.transform.Rotate(Vector3.up, Time.deltaTime*m_rotateAngle/m_rotateTime);
            m_rotateTemp += Time.deltaTime * m_rotateAngle / m_rotateTime;
            if (Math.Abs(m_rotateTemp) >= Math.Abs(m_rotateAngle))
            {
                m_rotating = false;
                m_rotateTemp = 0;
            }
        }
	}

    /// <summary>
    /// Preloads pooled copies of each FX: four for the frequent hit, death and damage effects and
    /// one for each of the others.
    /// </summary>
    public override void OnPreload() {
        base.OnPreload();
        Lean.LeanPool.Preload(onHitEffect, 4);
        Lean.LeanPool.Preload(onDeathEffect, 4);
        Lean.LeanPool.Preload(onInteractEffect, 1);
        Lean.LeanPool.Preload(onDealDamageEffect, 4);
        Lean.LeanPool.Preload(shrineEffect, 1);
        Lean.LeanPool.Preload(secondaryShrineEffect, 1);
    }

    /// <summary>
    /// Runs the base GUI update only when the object is the player's target or carries a quest or
    /// minimap marker.
    /// </summary>
    protected override void UpdateGUI()
    {
        if ((Game.player != null && Game.player.target == this) || (m_questMarker != null || m_minimapMarker != null))
            base.UpdateGUI();
    }
	#endregion

    /// <summary>
    /// Switch shrine skill to secondary and spawn countdown stae FX when 'uses' get zero
    /// </summary>
    /// <param name="uses">How many uses remain before activating secondary skill</param>
    public void SwitchToSecondaryShrineSkill(int uses)
    {
        m_remainingShrineSkillUses = uses;
        if (m_remainingShrineSkillUses == 0)
        {
            // Switch skill to secondary
            if (secondaryShrineSkill)
            {
                m_currentShrineSkill = secondaryShrineSkill;
                if (m_currentShrineSkill)
                    TriggerCooldown(m_currentShrineSkill);
            }
            else
            {
                // Shrine cant be used anymore
                if (_currentShrineEffect)
                {
                    _currentShrineEffect.FadeOut(FX.ComponentMask.All, 3.0f);
                    _currentShrineEffect = null;
                }
                SwitchSkillObjectAndEffect(ShrineSkillStatus.None, false);
            }
        }
    }

    /// <summary>
    /// Restores the primary skill with the given number of uses and clears the cooldowns through
    /// ResetCooldowns.
    /// </summary>
    public void SwitchToPrimaryShrineSkill(int uses)
    {
        m_remainingShrineSkillUses = uses;
        m_currentShrineSkill = shrineSkill;
        ResetCooldowns();
    }

	/// <summary>
	/// Starts a relative turn about the Y axis that Update spreads over time seconds. Calling it
	/// again replaces the angle and duration.
	/// </summary>
	public void RotateObject(float angle, float time = 1.0f)
    {
        m_rotating = true;
        m_rotateAngle = angle;
        m_rotateTime = time;
    }

    #region Interact
    /// <summary>
    /// Each check runs only while the result is still true. A PlayerController interactor adds its
    /// own canInteract, an interactionArea compares squared distances with radiusSq, and the world
    /// type must match the current world.
    /// </summary>
    public bool CheckInteract(Actor interactor)
    {
        // With interactOnlyOnce set, this passes only if the object has not been used yet.
        bool result = isInteractable && (!interactOnlyOnce || (interactOnlyOnce && !m_hasInteracted)) && !isOnCooldown;
        if (result && noInteractionOnCooldown && m_currentShrineSkill && IsOnCooldown(m_currentShrineSkill))
        {
            result = false;
        }
        if (result && onInteractChecker != null && !onInteractChecker(this))
        {
            result = false;
        }
        if(result && interactor is PlayerController)
        {
            result = (interactor as PlayerController).canInteract;
        }
        if (interactionArea != null && result && interactor != null)
        {
            if ((interactor.transform.position - interactionArea.transform.position).sqrMagnitude > interactionArea.radiusSq)
                result = false;
        }

        if (result)
        {
            if(interactType == WorldType.DREAMWORLD && !Game.isDreamworld)
            {
                result = false;
            }
            else if(interactType == WorldType.REALWORLD && Game.isDreamworld)
            {
                result = false;
            }
        }

        return result;
    }

    public bool CheckDestroyable()
    {
        if (destroyType == WorldType.REALWORLD && Game.isDreamworld)
        {
            return false;
        }
        if (destroyType == WorldType.DREAMWORLD && !Game.isDreamworld)
        {
            return false;
        }
        return destroyable; 
    }

    /// <summary>
    /// Performs the interaction after the interactable and cooldown guards. A failed character
    /// restriction instead runs PlayerManager's availability check.
    /// </summary>
    protected override void DoInteract(Actor source)
    {
        if (!isInteractable || m_isOnCooldown)
			return;

        bool characterRestrictionPassed = false;
        if (characterRestriction){
            // Passes when any allowed character, lowercased with "_meta" appended, matches a
            // usable actor whose player is not dead. The break leaves only the inner loop, and the
            // flag stays true.
            for (int i = 0; i < allowedCharacters.Count; i++) {
                for (int j = 0; j < Game.usableActors.Length; j++) {
                    if(allowedCharacters[i].ToString().ToLower()+"_meta" == Game.usableActors[j]) {
                        if(!Game.Instance.GetUsablePlayer(Game.usableActors[j]).isDead) {
                            characterRestrictionPassed = true;
                            break;
                        }
                    }
                }
            }
        }

        if (!characterRestriction || (characterRestriction && characterRestrictionPassed))
        {
            PlayerController player = source as PlayerController;
            if (player && onlyInteractOutOfCombat && player.inCombat)
            {
                GuiScreenCaption.Instance.DisplaySideMessage(2289);
                return;
            }

            // A one-shot object clears its outline, disables its top bar and leaves the priority
            // list. A second call returns here before anything else runs.
            if (interactOnlyOnce)
            {
                Outline outlines = GetComponent<Outline>();
                if (outlines)
                    outlines.color = Outline.OutlineColor.None;
                enableTopBar = false;
				if (m_hasInteracted)
					return;
				Game.Instance._RemovePriorityObject(this);
			}
            else if (interactCooldown > 0)
            {
                m_isOnCooldown = true;
            }

            m_hasInteracted = true;

            RPGSkill skill = null;
            if (m_currentShrineSkill && !IsOnCooldown(m_currentShrineSkill))
            {
                // Use special effect from transmutation but only one time
                skill = m_currentShrineSkill;
                // Counts down the limited uses. With shrineSkillUses 3, the third interaction
                // brings the count to 0 and switches to the secondary skill.
                if (shrineSkillUses > 0 && m_remainingShrineSkillUses > 0)
                    SwitchToSecondaryShrineSkill(m_remainingShrineSkillUses - 1);
            }

            if (skill)
            {
                // Casts a fresh instance of the skill from the object's position toward the
                // interactor, running StartCasting, Cast and CastEnd in sequence.
                GameObject newSkill = Instantiate(skill.gameObject, transform.position, transform.rotation) as GameObject;
                ActiveRPGSkill rpgSkill = newSkill.GetComponent<ActiveRPGSkill>();
                TriggerCooldown(skill, rpgSkill);
                rpgSkill.StartCasting(this);
                rpgSkill.Cast(this, source.transform);
                rpgSkill.CastEnd();
            }

            if (onInteractEffect)
			{
				Transform bodyTransform = bodyCenter;
				if (!bodyTransform) {
					bodyTransform = transform;
				}
                FX.Spawn(onInteractEffect, bodyTransform, false, true);
            }

            if (onInteractSourceDelegate != null)
            {
                onInteractSourceDelegate(source);
            }

            if (dropLootOnInteract)
            {
                DropLoot(transform.position, level, AIController.AIType.Roamer);
            }

            if (playObjectAnimatorAnimation && m_objectAnimator)
                m_objectAnimator.PlayAnimation(onInteractAnimationName, true);
            
            // The base interaction runs last, after the effects, delegate, loot and animation.
            base.DoInteract(source);
        }
        else
        {
            PlayerManager.CheckPlayerAvailability(string.Empty, true, allowedCharacters);
        }
    }
    #endregion

    #region Damage
    /// <summary>
    /// Spawns the FX at the hit point derived from the attacker's attackTransform when the damager
    /// has a PawnController, and at the body centre otherwise. Only configs with hitAnimation spawn
    /// it.
    /// </summary>
    public void _AttemptDamageFX(GameObject damager, DamageConfig cfg)
    {
        if (onDealDamageEffect && cfg.hitAnimation)
        {
			Transform bodyTransform = bodyCenter;
			if (!bodyTransform) {
				bodyTransform = transform;
			}
			PawnController owner = null;
            if (damager)
            {
                owner = damager.GetComponent<PawnController>();
            }
            if (owner)
            {
                FX.Spawn(onDealDamageEffect, GetHitPoint(owner.attackTransform), bodyTransform.rotation);
            }
            else
            {
                FX.Spawn(onDealDamageEffect, bodyTransform, false, true);
            }
        }
    }

    public override bool DealDamage(float damage, GameObject damager, DamageConfig cfg)
    {
        // The FX is spawned before the base call, so it shows even when the damage is rejected.
        _AttemptDamageFX(damager, cfg);

        if (!base.DealDamage(damage, damager, cfg))
        {
            return false;
        }
        return true;
    }

    public override void ShowDamageText(string damageText, bool isCritical, RPGActor.ElementType elementyType)
    {
        if(onDamageShowHealthBar)
            base.ShowDamageText(damageText, isCritical, elementyType);
    }

    /// <summary>
    /// The base damage applies only while the object is destroyable in the current world, and a
    /// false base result ends the call. The return value reports destroyability, not whether damage
    /// landed.
    /// </summary>
    protected override bool OnDamage(float damage, GameObject damager, DamageConfig cfg)
    {
        if (CheckDestroyable())
        {
			if (!base.OnDamage(damage, damager, cfg))
			{
				return false;
			}
        }
		if (onHitEffect && cfg.hitAnimation && cfg.hitEffect)
        {
            // Hit FX throttling: when Game's hit-FX timer has reached MaxHitObjectFXs *
            // HitObjectFXThrottle, the FX still spawns but with its particles off. Each hit raises
            // the timer.
            bool allowParticles = (Game.Instance.GetHitObjectFXTimer() <  PlatformSettings.MaxHitObjectFXs * PlatformSettings.HitObjectFXThrottle);

            Transform bodyTransform = bodyCenter;
			if (!bodyTransform) {
				bodyTransform = transform;
			}

			PawnController owner = null;
            if (damager)
            {
                owner = damager.GetComponent<PawnController>();
            }
			GameObject hitFX = null;
			if (owner) {
				Vector3 hitPoint = GetHitPoint(owner.attackTransform);
				hitFX = FX.Spawn(onHitEffect, hitPoint, bodyTransform.rotation);
            } else {
                Vector3 position = bodyTransform.position;
                Quaternion rotation = bodyTransform.rotation;

                // A zero ray origin is treated as having no ray, so the body centre is used.
                if (cfg.ray.origin != Vector3.zero)
                {
                    position = cfg.ray.origin;
                }

                hitFX = FX.Spawn(onHitEffect, position, rotation);
            }
      
            if(hitFX)
            {
                if(!allowParticles)
                {
                    hitFX.GetComponent<FX>().EnableParticles(false);
                }
                else
                {
                    hitFX.GetComponent<FX>().EnableParticles(true); // In case the pool has deactivated them.
                }
            }

            Game.Instance.IncreaseHitObjectFXTimer();
        }

        if (CheckDestroyable())
        {
            if (levelsOfDestroy != null && levelsOfDestroy.Length > 0 && m_meshFilter)
            {
                UpdateLevelOfDestroy();
            }

            if (onObjectDamageDelegate != null)
            {
                onObjectDamageDelegate(damage, damager, cfg);
            }
        }

        return CheckDestroyable();
    }

    /// <summary>
    /// A non-destroyable object dies only when destroyableOnDestroyObjectEffect is set and it is
    /// not immune. Otherwise both guards return before any state changes.
    /// </summary>
    public override void OnDeath(GameObject killer, DamageConfig cfg) 
    {
        if (!destroyable && IsImmuneAgainst(Actor.ImmunityType.DestroyObject)) {
			return;
        }
        if(!IsImmuneAgainst(Actor.ImmunityType.DestroyObject) && !destroyableOnDestroyObjectEffect && !destroyable) {
			return;
        }
        DisableAura();
        base.OnDeath(killer, cfg);
        
        if (onDeathEffect)
        {
			Transform bodyTransform = bodyCenter;
			if (!bodyTransform) {
				bodyTransform = transform;
			}
            FX.Spawn(onDeathEffect, bodyTransform, false, true);
        }

        if (_rdqSource)
            _rdqSource.enabled = false;

		SetDestroyed();

		if (m_wreckSpawner == null) {
            m_wreckSpawner = GetComponent<WreckSpawner>();
		}
		if (m_wreckSpawner != null) {
			m_wreckSpawner.SpawnWrecks(killer);
		}

        // With neither a destroyed mesh nor wrecks, the object leaves the scene. Its body FX are
        // unparented first so that they are not removed with it.
        if (destroyedMesh == null && m_wreckSpawner == null)
        {
            foreach (KeyValuePair<BodyMarker, HashSet<FX>> kv in m_bodyFX)
            {
                foreach (FX fx in kv.Value)
                {
                    fx.transform.SetParent(null);
                }
            }
            RemoveFromScene();
        }
        
        DropLoot(transform.position, level, AIController.AIType.Roamer);

        ShadowNetwork.SendEventThrottled(ShadowNetwork.EventType.UNSTOPPABLE);
    }

    /// <summary>
    /// After the base applies the effect, a DestroyObject attribute hits the object directly when
    /// it is destroyable in this world or not immune.
    /// </summary>
    public override RPGEffectStatus AddRPGEffect(RPGEffect effect, GameObject source, Vector3 point, Projectile proj = null)
    {
        if (effect == null)
            return null;
        RPGEffectStatus result = base.AddRPGEffect(effect, source, point, proj);

        if (CheckDestroyable() || !IsImmuneAgainst(Actor.ImmunityType.DestroyObject))
        {
            if (effect.ContainsAttributeOfType(RPGEffectAttribute.RPGAttributeType.DestroyObject))
            {
                effect.Hit(this, source, point, proj);
            }
        }
        return result;
    }

	/// <summary>
	/// Proceeds only if the base revives. It restores the mesh, materials and renderer, resets the
	/// aura, re-enables obstacles and parts through SetAlive, and revives the wrecks. It clears the
	/// interaction cooldown but keeps m_hasInteracted.
	/// </summary>
	public override bool Revive(bool onlyWhenDead = true)
	{
		if (!base.Revive(onlyWhenDead)) {
			return false;
		}
		m_currentLevelOfDestroy = null;
		if (m_originalMesh && m_meshFilter) m_meshFilter.mesh = m_originalMesh;
		if (m_renderer) {
			m_renderer.sharedMaterials = m_originalMaterials;
			m_renderer.enabled = true;
		}
        if(auraFromStart)
            EnableAura(aura, auraPoint);
        else
            DisableAura();

        SetAlive();

		if (m_wreckSpawner != null) {
			m_wreckSpawner.Revive();
		}
		if (m_hasInteracted) {
			m_interactionCooldown = 0;
			m_isOnCooldown = false;
		}
        return true;
	}
    #endregion

    public void RegisterQuestMarker()
    {
        if (m_questMarker == null)
            m_questMarker = GetComponent<QuestMarker>();
    }

    #region Properties
    public override ActorType type 	
	{ 
		get { return ActorType.Object; } 
	} 

    public bool destroyed
    {
        get { return isDead; }
    }

    public LevelOfDestroy currentLevelOfDestroy
    {
        get { return m_currentLevelOfDestroy; }
    }
    #endregion

    #region Public Functions

    /// <summary>
    /// Does nothing when the value is unchanged, so additions to and removals from
    /// gamepadTargetables stay paired. Removal also drops the player's manual target when it points
    /// here.
    /// </summary>
    public void SetGamepadTargetable(bool targetable) {
        if(targetable != gamepadTargetable) {
            gamepadTargetable = targetable;
            if(Game.Instance != null) {
                if(targetable) {
                    Game.Instance.gamepadTargetables.Add(this);
                } else {
                    if(Game.player != null && Game.player.target == this && Game.ManualGamepadTargeting) {
                        Game.player.SetTarget(null);
                    }
                    Game.Instance.gamepadTargetables.Remove(this);
                }
            }
        }
    }

    /// <summary>
    /// Takes the first sorted stage whose healthPercent is above life/maximumLife and applies its
    /// mesh, materials and FX. A stage stays applied when health rises again, until
    /// ResetLevelOfDestroy restores the originals.
    /// </summary>
    public void UpdateLevelOfDestroy()
    {
        if (levelsOfDestroy == null)
            return;

        float ratio = life / maximumLife;
        // InitializeLevelOfDestroy is called lazily here when damage arrives before Start has
        // captured the mesh filter.
        if (levelsOfDestroy.Length > 0 && m_meshFilter == null)
        {
            InitializeLevelOfDestroy();
        }
        foreach (LevelOfDestroy level in levelsOfDestroy)
        {
            if (level.damagedMesh != null && ratio < level.healthPercent)
            {
                MeshFilter filter = level.damagedMesh.GetComponent<MeshFilter>();
                MeshRenderer renderer = level.damagedMesh.GetComponent<MeshRenderer>();
                if (filter && renderer)
                {
                    m_meshFilter.mesh = filter.sharedMesh;
                    m_renderer.sharedMaterials = renderer.sharedMaterials;
                }
                if(level.internFx && level.internFx.gameObject)
                {
                    level.internFx.gameObject.SetActive(true);
                }

                m_currentLevelOfDestroy = level;
                Game.SetXRayEnabled(gameObject, false, false);
                break;
            }
        }
    }

    /// <summary>
    /// Restores the original mesh and materials and clears the current stage, but only when stages
    /// are configured.
    /// </summary>
    public void ResetLevelOfDestroy()
    {
        if (levelsOfDestroy.Length > 0)
        {
            if (m_meshFilter)
                m_meshFilter.mesh = m_originalMesh;
            if (m_renderer)
                m_renderer.sharedMaterials = m_originalMaterials;
            Game.SetXRayEnabled(gameObject, false, false);
            m_currentLevelOfDestroy = null;
        }
    }

    public void OnSelect(bool selected)
    {
        if (enableObjectOnSelect && isInteractable)
            enableObjectOnSelect.SetActive(selected);
    }

    /// <summary>
    /// With onlyChanged set, a repeated status is skipped. Otherwise the old effect fades over 3 s,
    /// the effect for the new status is spawned and the primary and secondary shrine objects are
    /// toggled to match.
    /// </summary>
    private void SwitchSkillObjectAndEffect(ShrineSkillStatus s, bool onlyChanged = true)
    {
        if (m_currentShrineStatus == s && onlyChanged)
            return;

        m_currentShrineStatus = s;
        if (_currentShrineEffect)
        {
            _currentShrineEffect.FadeOut(FX.ComponentMask.All, 3.0f);
            _currentShrineEffect = null;
        }
        switch (s)
        {
            case ShrineSkillStatus.Primary:
                if (shrineEffect)
                {
                    if (_currentShrineEffect != null)
                        _currentShrineEffect.RemoveFromScene();
                    _currentShrineEffect = FX.Spawn(shrineEffect, transform, true).GetComponent<FX>();
                    SetupShrineFX(_currentShrineEffect);
                }
                if (shrineObject)
                    shrineObject.SetActive(true);
                if (secondaryShrineObject)
                    secondaryShrineObject.SetActive(false);
                break;
            case ShrineSkillStatus.Secondary:
                if (secondaryShrineEffect)
                {
                    if (_currentShrineEffect != null)
                        _currentShrineEffect.RemoveFromScene();
                    _currentShrineEffect = FX.Spawn(secondaryShrineEffect, transform, true).GetComponent<FX>();
                    SetupShrineFX(_currentShrineEffect);
                }
                if (shrineObject)
                    shrineObject.SetActive(false);
                if (secondaryShrineObject)
                    secondaryShrineObject.SetActive(true);
                break;
            case ShrineSkillStatus.None:
                if(_currentShrineEffect)
                {
                    _currentShrineEffect.FadeOut(FX.ComponentMask.All, 3.0f);
                    _currentShrineEffect = null;
                }
                if (secondaryShrineObject)
                    secondaryShrineObject.SetActive(false);
                if (shrineObject)
                    shrineObject.SetActive(false);
                break;
        }
    }
    #endregion

    #region Private Functions
    /// <summary>
    /// Applies the destroyed state without FX or loot. It swaps in destroyedMesh on this
    /// GameObject's own MeshFilter or hides the renderer, randomises the yaw, disables obstacles
    /// and parts, and moves the object to the Default layer.
    /// </summary>
    private void SetDestroyed()
    {
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        if (meshFilter && destroyedMesh)
        {
            meshFilter.mesh = destroyedMesh;
        }
        else if (destroyedMesh == null && m_renderer && !keepIfNull)
        {
            m_renderer.enabled = false;
        }

        if (destroyedMesh != null && randomRotateDestroyed)
        {
            Vector3 angles = transform.eulerAngles;
            angles.y = UnityEngine.Random.Range(0.0f, 360.0f);
            transform.eulerAngles = angles;
        }

        if (keepNavigation == false && m_obstacles != null)
        {
            foreach (NavMeshObstacle obstacle in m_obstacles)
            {
                obstacle.enabled = false;
            }
        }

        foreach (GameObject go in m_disableParts)
        {
            go.SetActive(false); // Disable collider and everything that should not be
        }

        gameObject.layer = LayerMask.NameToLayer("Default");
        Game.SetXRayEnabled(gameObject, false, true);
    }

    /// <summary>
    /// Reverses SetDestroyed: original mesh, obstacles and parts back on, and the "object" layer.
    /// </summary>
    private void SetAlive()
    {
        MeshFilter meshFilter = GetComponent<MeshFilter>();
        if (meshFilter && m_originalMesh)
        {
            meshFilter.mesh = m_originalMesh;
        }
        if (m_obstacles != null)
        {
            foreach (NavMeshObstacle obstacle in m_obstacles)
            {
                obstacle.enabled = true;
            }
        }
        foreach (GameObject go in m_disableParts)
        {
            go.SetActive(true);
        }
        Game.SetXRayEnabled(this.gameObject, false, false);

        gameObject.layer = LayerMask.NameToLayer("object");
    }

    private void InitializeLevelOfDestroy()
    {
        m_meshFilter = GetComponentInChildren<MeshFilter>();
        // The original mesh is read only when a destroyed mesh or damage stages exist. Reading
        // .mesh creates the instance that OnDestroy later frees.
        if (destroyedMesh != null || (levelsOfDestroy != null && levelsOfDestroy.Length > 0))
        {
            if (m_meshFilter)
                m_originalMesh = m_meshFilter.mesh;
        }

        if (levelsOfDestroy != null && levelsOfDestroy.Length > 0)
        {
			SortExtensions.Sort (levelsOfDestroy, (p1, p2) => p1.healthPercent.CompareTo (p2.healthPercent));
        }
    }
    #endregion

	/// <summary>
	/// A dead object spawns no body FX.
	/// </summary>
	public override void SpawnBodyFXs()
	{
        if(isDead)
        {
            return;
        }
		base.SpawnBodyFXs();
	}
    /// <summary>
    /// Only for objects tied to one world. Every child renderer, inactive ones included, gets
    /// _DreamSwitchable = 1 and _DreamType = 0 for the dream world or 1 for the real world.
    /// </summary>
    private void SetupShrineFX(FX fx)
    {
        if (switcherType != WorldType.BOTH && fx != null)
        {
            if (_shrineFxPropertyBlock == null)
            {
                _shrineFxPropertyBlock = new MaterialPropertyBlock();
                _shrineFxPropertyBlock.SetFloat("_DreamSwitchable", 1f);
                _shrineFxPropertyBlock.SetFloat("_DreamType", switcherType == WorldType.DREAMWORLD ? 0f : 1f);
            }

            Renderer[] propertyBlockRenderers = fx.GetComponentsInChildren<Renderer>(true);
            if (propertyBlockRenderers != null)
            {
                foreach (var renderer in propertyBlockRenderers)
                {
                    renderer.SetPropertyBlock(_shrineFxPropertyBlock);
                }
            }
        }
    }

    #region Internal Properties

    /// <summary>
    /// Whether this object can be interacted with.
    /// </summary>
    public bool isInteractable {
        get {
            return canInteract;
        }
        // Turning interaction off removes the object from the priority list, and destroyable
        // objects never keep prioritySearch. Deserialize re-applies the earlier flag after calling
        // this setter.
        set {
            if(canInteract && !value) {
                Game.Instance._RemovePriorityObject(this);
            }
            this.prioritySearch = value && !destroyable;
            this.canInteract = value;
        }
    }

    /// <summary>
    /// Whether this object can be attacked by moving
    /// </summary>
    public override bool canAttackMoveAgainst {
        get {
            return attackMoveAgainst;
        }
    }

    /// <summary>
    /// Objects never have a target.
    /// </summary>
    public override Actor target {
        get {
            return null;
        }
    }

    public bool isOnCooldown {
        get {
            return m_isOnCooldown;
        }
    }

    #endregion
    #region ActorProperties
    /// <summary>
    /// Object's level.
    /// </summary>
    public override int level {
        set {
            m_level = value;
        }
        // Example: m_level 5 with bonusLevel -7 gives -2, which is clamped to 1.
        get {
            int value = m_level + bonusLevel;
            if(value < 1)
            {
                value = 1;
            }
            return value;
        }
    }

    public override float maximumLife {
        get {
            return base.maximumLife;
        }
    }

	public FX currentShrineEffect
	{
		get { return _currentShrineEffect; }
	}

	public WreckSpawner WreckSpawner {
		get {
			return m_wreckSpawner;
		} 
	}
    #endregion
    #region Serialization
    /// <summary>
    /// Writes in the order Deserialize reads: base data, an optional tagged block of object scripts
    /// each preceded by its type name, the wreck spawner data, then one storage record. The shrine
    /// keys are stored only when either skill is set.
    /// </summary>
    public override bool Serialize(ref SaveList data)
    {
        bool result = base.Serialize(ref data);
        if (!result)
            return false;
        
        SerializationStorage storage = new SerializationStorage();

        ObjectScript[] scripts = GetComponents<ObjectScript>();
        if(scripts != null && scripts.Length > 0)
        {
            data.Add("<object_scripts>");
            foreach(ObjectScript script in scripts)
            {
                data.Add(script.GetType().Name);
                script.Serialize(ref data);
            }
            data.Add("</object_scripts>");
        }

		WreckSpawner spawner = GetComponent<WreckSpawner> ();
        if(spawner != null)
        {
            spawner.Serialize(ref data);
        }

        storage.set("destroyed", destroyed);
        storage.set("hasInteracted", m_hasInteracted);
        storage.set("canInteract", isInteractable);
        storage.set("destroyable", destroyable);
        if(shrineSkill != null || secondaryShrineSkill != null)
        {
            storage.set("remainingShrineSkillUses", m_remainingShrineSkillUses);
            storage.set("shrineSkillStatus", m_currentShrineStatus);
            storage.set("shrineSkillSet", m_currentShrineSkill == shrineSkill);
        }
        HitCountLimiter hcl = GetComponent<HitCountLimiter>();
        if(hcl != null)
        {
            hcl.Store(ref storage);
        }

        var outline = GetComponent<Outline>();
        if(outline)
        {
            storage.set("outlineColor", outline.color);
        }

        if(m_collider != null)
        {
            storage.set("colliderEnabled", m_collider.enabled);
        }

        return Serialization.Serialize(storage, ref data);
    }

    public override bool Deserialize(ref SaveList data)
    {
        // Captured before the base load changes isDead, to decide later whether body FX need
        // respawning.
        bool wasDead = isDead;
        bool result = base.Deserialize(ref data);
        if (!result)
            return false;

        string front = data.front as string;
        if(front == "<object_scripts>")
        {
            string tag = data.Pull() as string;
            // Pulls a script name and lets the matching component consume its data, until the
            // closing tag is at the front. The closing tag is then pulled.
            do
            {
                object obj = data.Pull();
                string scriptName = obj as string;
                ObjectScript script = GetComponent(scriptName) as ObjectScript;
                if (script != null)
                {
                    script.Deserialize(ref data);
                }
            }
            while (data.front as string != "</object_scripts>");
            tag = data.Pull() as string;
        }

		WreckSpawner spawner = GetComponent<WreckSpawner> ();
        if(spawner != null)
        {
            spawner.Deserialize(ref data);
        }
		
        SerializationStorage storage = Serialization.Deserialize<SerializationStorage>(ref data);
        if (storage != null)
        {
            // The isInteractable setter rewrites prioritySearch, so the earlier value is kept and
            // re-applied.
            bool priority = prioritySearch;
            destroyable = storage.get<bool>("destroyable");
            isInteractable = storage.get<bool>("canInteract");
            if (priority)
                prioritySearch = true;
			m_hasInteracted = storage.get<bool>("hasInteracted");
			if (isInteractable && interactOnlyOnce && m_hasInteracted)
			{
				Game.Instance._RemovePriorityObject(this);
			}
			m_remainingShrineSkillUses = storage.get<int>("remainingShrineSkillUses", 0);
            m_currentShrineStatus = storage.get<ShrineSkillStatus>("shrineSkillStatus", ShrineSkillStatus.None);
            // Restores the shrine only while counted uses remain. A non-zero count makes
            // SwitchToSecondaryShrineSkill just store it, and the saved status is then forced onto
            // the visuals.
            if (shrineSkillUses > 0 && m_remainingShrineSkillUses > 0)
            {
                if(storage.get<bool>("shrineSkillSet"))
                    m_currentShrineSkill = shrineSkill;
                if(_currentShrineEffect)
                {
                    _currentShrineEffect.RemoveFromScene();
                    _currentShrineEffect = null;
                }
                SwitchToSecondaryShrineSkill(m_remainingShrineSkillUses);
                SwitchSkillObjectAndEffect(m_currentShrineStatus, false);
            }
            bool isDestroyed = storage.get<bool>("destroyed");
            // Applies the destroyed look without OnDeath, so no FX, loot or network event fires. A
            // wreck spawner is disabled, and an object with neither wrecks nor a destroyed mesh
            // leaves the scene.
            if (isDestroyed)
            {
                SetDestroyed();
                if (_rdqSource)
                    _rdqSource.enabled = false;

                if (m_wreckSpawner)
                {
                    m_wreckSpawner.enabled = false;
                }
                else if (destroyedMesh == null && m_wreckSpawner == null)
                {
                    RemoveFromScene();
                }
            } 
            else
            {
                // Resets to the original mesh, then re-applies the damage stage that matches the
                // loaded life.
                ResetLevelOfDestroy();
                UpdateLevelOfDestroy();
			}

            HitCountLimiter hcl = GetComponent<HitCountLimiter>();
            if(hcl != null)
            {
                hcl.Restore(ref storage);
            }

			ResetCooldowns ();

			// Body FX are rebuilt only when the object was alive before loading, and respawned
			// only if it is still alive.
			if (!wasDead) {
				WipeBodyFXs(true);
				if (!isDead)
					SpawnBodyFXs ();
			}

            Outline o = GetComponent<Outline>();
            if (storage.contains("outlineColor") && o != null)
            {
                o.color = storage.get<Outline.OutlineColor>("outlineColor");
            }

            if(m_collider != null && storage.contains("colliderEnabled"))
            {
                m_collider.enabled = storage.get<bool>("colliderEnabled");
            }

            //still alive interact impulses require to be deleted on load for thisd not to persist

            InteractImpulse impulse = GetComponent<InteractImpulse>();
            // Only applies when the impulse component opts in through
            // disableOnLoadWhenHasInteracted.
            if (m_hasInteracted && impulse != null && impulse.disableOnLoadWhenHasInteracted)
            {
                RemoveSwitchable();
                RemoveFromScene();
                if(Game.Instance) {
                    Game.Instance._RemoveActor(this, false);
                }
            }

            return true;
        }
        return false;
    }
    #endregion

    /// <summary>
    /// Last world applied. It starts as BOTH so that the first switch always runs, and repeated
    /// calls for the same world return early.
    /// </summary>
    private WorldType _switchedWorld = WorldType.BOTH;
    /// <summary>
    /// A real-world object is shown only when there is no culler or the culler reports it visible.
    /// A dream-world object is hidden.
    /// </summary>
    public override void SwitchToRealworld()
    {
        if (_switchedWorld == WorldType.REALWORLD)
            return;
        _switchedWorld = WorldType.REALWORLD;
        base.SwitchToRealworld();
        if (switcherType == WorldType.REALWORLD)
        {
            var visibility = Game.StaticObjectCuller;
            if (visibility == null || visibility.IsObjectVisible(gameObject))
                gameObject.SetActive(true);
        }
        else if (switcherType == WorldType.DREAMWORLD)
			gameObject.SetActive(false);
    }
    
    public override void SwitchToDreamworld()
    {
        if (_switchedWorld == WorldType.DREAMWORLD)
            return;
        _switchedWorld = WorldType.DREAMWORLD;
        base.SwitchToDreamworld();
        if (switcherType == WorldType.REALWORLD)
            gameObject.SetActive(false);
        else if (switcherType == WorldType.DREAMWORLD)
        {
            var visibility = Game.StaticObjectCuller;
            if (visibility == null || visibility.IsObjectVisible(gameObject))
                gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// After registering, hides the object when its switcher world differs from the current world.
    /// </summary>
    public override void RegisterSwitchable()
    {
        base.RegisterSwitchable();
        if (switcher == WorldType.REALWORLD && Game.isDreamworld)
            gameObject.SetActive(false);
        else if (switcher == WorldType.DREAMWORLD && !Game.isDreamworld)
            gameObject.SetActive(false);
    }

    #region Shrine Status Enum
    /// <summary>
    /// Which shrine visuals are active, with None meaning no effect or shrine object is shown.
    /// </summary>
    private enum ShrineSkillStatus
    {
        None,
        Primary,
        Secondary
    }
    #endregion
}
