/*
 * Defines the abstract base for skill objects. Preload warms the LeanPool for every FX list and
 * then calls Preload on the chained skills. StartCasting, BeginCasting and the FXOn methods spawn
 * effects at actor attach points found through GetAttachTransform. CanCast gates a cast on the
 * target's layer, the navmesh path, spell permission, mana and souls. Cast records the caster,
 * target and position, fires the on-cast chain, hides the caster if asked and spends resources.
 * Chained skills are fresh copies of a prefab, cast with this skill's caster, and RemoveFromScene
 * undoes the hiding before destroying this skill's object.
 */
using UnityEngine;
using System;
using Lean;
using System.Collections.Generic;

/// <summary>
/// Serializable so Unity can store it in inspector and scene data; it pairs a skill and an instance
/// with remaining and total cooldown.
/// </summary>
[Serializable]
public class RPGSkillStatus {
	public RPGSkill skill;
	public RPGSkill instance;
	public float cooldownLeft;
    public float cooldown;
}

/// <summary>
/// Each skill is a MonoBehaviour on its own GameObject; chained skills are spawned as copies of a
/// prefab, and RemoveFromScene ends an instance by destroying its GameObject.
/// </summary>
public abstract class RPGSkill : MonoBehaviour {
	/// <summary>
	/// GetAttachTransform maps most values to actor body markers, while Projectile, Target,
	/// SpellPosition and Ground are handled in FXOnCast and fall back to the actor's pivot inside
	/// GetAttachTransform.
	/// </summary>
	public enum AttachType {
		Pivot					= 0,
		BodyCenter				= 1,
		OverHead				= 2,
		AttackOffset			= 3,
		Projectile				= 4,
		SpellPosition			= 5,
		Target					= 6,
		Ground					= 7,
		ItemA1					= 8,
		ItemA2					= 9,
		ItemA3					= 10,
		ItemA4					= 11,
		ItemA5					= 12,
		BodyBase				= 13
	}

	/// <summary>
	/// Bit flags, so several attack animations can be combined; Any is 1|2|4 = 7 and None is 0.
	/// </summary>
	[Flags]
	public enum AttackAnimation {
		None					= 0,
		Attack_01				= 1,
		Attack_02				= 2,
		Attack_03				= 4,
		Any = Attack_01 | Attack_02 | Attack_03,
		
	}

	/// <summary>
	/// Selects the check IsCleanPath runs: a navmesh raycast, or a complete navmesh path whose
	/// length passes IsInRange; with None, CanCast skips the check.
	/// </summary>
	public enum CastPathRequirement {
		None					= 0,
		RequireCleanRay			= 1,
		RequireCleanPath		= 2
	}

	/// <summary>
	/// Explicit values keep the stored numbers stable if entries are reordered, since Unity
	/// serializes enums as integers.
	/// </summary>
	public enum SkillEvent {
		None = 0,
		TakenDamage = 1,
		DealtDamage = 2,
		Stunned = 3,
		RageStart = 4,
		RageEnd = 5,
		CriticalHit = 6,
		Heal = 7,
		Kill = 8,
		LandedCriticalHit = 9,
		BlockedMelee = 10,
		BlockedRanged = 11,
		Cast = 12
	}

    public enum Tier {
        Tier1,
        Tier2,
        Tier3,
        Tier4,
        Tier5
    }

    [Header("Texts")]
    public TranslatableText skillName = new TranslatableText();
    public TranslatableText skillDescription = new TranslatableText();
    public Tier skillTier;

    [Header("Graphics")]
    public Sprite icon;
    public Sprite iconCooldown;

    [Header("Settings")]
    [Tooltip("Specify any layer to override the hit mask of this spell. Normally spawner's mask is used.")]
    public LayerMask overrideAttack = new LayerMask();
    [Tooltip("Cooldown in seconds")]
    public float cooldown;
    [Tooltip("Number of repeats for this skill")]
    public int numRepeats = 0;

    [Tooltip("hide and disable caster during this skill (juggernaut ulti in dota as an example)")]
    public bool disableCaster;
    [Tooltip("On hit, will warp and face caster to hit target.")]
    public bool warpCasterToHit;
    [Tooltip("Can be cast only when have target.")]
    public bool requireTarget;
    [Tooltip("Cost of the skill in stamina")]
    public float staminaCost;
    [Tooltip("Cost of the skill in mana")]
    public float manaCost;
    [Tooltip("Cost of the skill in souls")]
    public float soulCost;
    [Tooltip("Can rotate during cast")]
    public bool canSkillRotate;
    [ShowWhen("canSkillRotate")]
    public bool faceTargetDuringCasting = true;
    public bool canMoveWhileCasting;
    [Tooltip("What path state between Caster and Target is required to cast this skill.")]
    public CastPathRequirement castPathRequirement = CastPathRequirement.None;

    [Header("Skill chaining")]
    [Tooltip("Skill to chain when this skill hits an target.")]
    public RPGSkill onHitSkill;
    [Tooltip("Skill to chain when this skill is successfully cast.")]
    public RPGSkill onCastSkill;

	[Header("FX")]
    public List<AttachFx> onStart = new List<AttachFx>();
	public List<AttachFx> onPrecast = new List<AttachFx>();
	public List<AttachFx> onCast = new List<AttachFx>();
	public List<AttachFx> onFirstHit = new List<AttachFx>();
	public List<AttachFx> onHit = new List<AttachFx>();
	public List<AttachFx> onPrepare = new List<AttachFx>();
	public List<AttachFx> onCasterAppear = new List<AttachFx>();

	[Header("Trail settings")]
	public bool applyTrailSettings;
	[ShowWhen("applyTrailSettings")]
	public int trailMaxFrame = 8;
	[ShowWhen("applyTrailSettings")]
	public int trailGranularity = 60;
	[ShowWhen("applyTrailSettings")]
	public float trailFps = 60;
	[ShowWhen("applyTrailSettings")]
    public Color trailMyColor = Color.white;
    [ShowWhen("applyTrailSettings")]
    public Material trailMyMaterial;

    [HideInInspector]
    public Material itemMaterialIsSkillActive;
    [HideInInspector]
    public List<ItemVisualIsSkillActive> visualSetting = new List<ItemVisualIsSkillActive>();

    /// <summary>
    /// In Cast this also skips soul spending, but CanCast still checks both costs.
    /// </summary>
    [HideInInspector]
    public bool dontUseMana = false;
    /// <summary>
    /// Passed to PawnController.ApplyVisualSettings on every Cast by a pawn.
    /// </summary>
    [HideInInspector]
    public string originalName = String.Empty;

    /// <summary>
    /// Set by Cast and read later by the hit, chaining and cleanup code; chained skills take
    /// m_caster as their caster.
    /// </summary>
    protected Actor m_caster;
    protected Transform m_target;
    protected Vector3 m_castPosition;
    /// <summary>
    /// Stays zero until DetectMousePosition finds a point; MouseCastPosition treats zero as not yet
    /// detected.
    /// </summary>
    protected Vector3 m_mouseCastPosition;
	/// <summary>
	/// Latches after the first hit, so onFirstHit FX play only once per skill instance.
	/// </summary>
	protected bool m_hitAny;

	protected RandomGenerator m_randomGenerator = new RandomGenerator();

    /// <summary>
    /// Decides whether a navmesh path length is acceptable under RequireCleanPath; subclasses
    /// define the range.
    /// </summary>
    protected abstract bool IsInRange(float range);

    public virtual void Start ()
	{
	}

	public virtual void Update ()
	{
	}

	/// <summary>
	/// Preloads one pooled instance of each FX prefab in all seven lists, then preloads both
	/// chained skill prefabs, which in turn handle their own lists and chains.
	/// </summary>
	public virtual void Preload()
	{
		foreach(var attachedFx in onStart) {
			LeanPool.Preload(attachedFx.fx, 1);
		}
		foreach(var attachedFx in onPrecast) {
			LeanPool.Preload(attachedFx.fx, 1);
		}
		foreach(var attachedFx in onCast) {
			LeanPool.Preload(attachedFx.fx, 1);
		}
		foreach(var attachedFx in onFirstHit) {
			LeanPool.Preload(attachedFx.fx, 1);
		}
		foreach(var attachedFx in onHit) {
			LeanPool.Preload(attachedFx.fx, 1);
		}
		foreach(var attachedFx in onPrepare) {
			LeanPool.Preload(attachedFx.fx, 1);
		}
		foreach(var attachedFx in onCasterAppear) {
			LeanPool.Preload(attachedFx.fx, 1);
		}

        // Unity's overloaded bool test treats destroyed objects as false as well as null
        // references.
        if(onCastSkill) {
            onCastSkill.Preload();
        }
        if(onHitSkill) {
            onHitSkill.Preload();
        }
	}

	/// <summary>
	/// Resolves an attach point on the actor. Values with no case, and AttackOffset on a
	/// non-RPGActor, fall through to the actor's root transform. For example, ItemA3 returns the
	/// ItemA3 body marker, while Target returns actor.transform.
	/// </summary>
	public static Transform GetAttachTransform(Actor actor, AttachType type)
	{
		switch(type)
		{
			case AttachType.BodyCenter:
                return actor.GetBodyMarker(Actor.BodyMarker.BodyCenter);
            case AttachType.OverHead:
                return actor.GetBodyMarker(Actor.BodyMarker.OverHead);
            case AttachType.AttackOffset:
				if(actor is RPGActor)
				{
					RPGActor rpg = actor as RPGActor;
					// Falls back to the actor's root when no attack transform is assigned.
					return rpg.attackTransform ? rpg.attackTransform : actor.transform;
				}
				break;
			case AttachType.Pivot:
				return actor.transform;
			case AttachType.ItemA1:
				return actor.GetBodyMarker(Actor.BodyMarker.ItemA1);
            case AttachType.ItemA2:
                return actor.GetBodyMarker(Actor.BodyMarker.ItemA2);
            case AttachType.ItemA3:
                return actor.GetBodyMarker(Actor.BodyMarker.ItemA3);
            case AttachType.ItemA4:
                return actor.GetBodyMarker(Actor.BodyMarker.ItemA4);
            case AttachType.ItemA5:
                return actor.GetBodyMarker(Actor.BodyMarker.ItemA5);
            case AttachType.BodyBase:
                return actor.GetBodyMarker(Actor.BodyMarker.BodyBase);
        }
        return actor.transform;
    }

    /// <summary>
    /// SpellPosition entries, and every entry when the caster is null, spawn on this skill's own
    /// transform.
    /// </summary>
    public void StartCasting(Actor caster)
	{
		foreach(var attachedFx in onStart)
    	{
			Transform t = gameObject.transform;
			if(caster && attachedFx.attach != AttachType.SpellPosition)
			{
                t = GetAttachTransform(caster, attachedFx.attach);
            }
            FX.Spawn(attachedFx.fx, t, attachedFx.stay, true);
        }
    }

    /// <summary>
    /// Unlike StartCasting, SpellPosition is not special-cased here, so when there is a caster it
    /// resolves to the caster's pivot through GetAttachTransform.
    /// </summary>
    public void BeginCasting(Actor caster)
	{
		foreach(var attachedFx in onPrecast)
    	{
			Transform t = gameObject.transform;
			if(caster)
			{
                t = GetAttachTransform(caster, attachedFx.attach);
            }
            FX.Spawn(attachedFx.fx, t, attachedFx.stay, true);
        }
    }

	/// <summary>
	/// Base bookkeeping that subclasses extend; it always returns true. The caster and target are
	/// stored before the on-cast chain runs, because CastChainedSkill casts the copy with m_caster.
	/// </summary>
	public virtual bool Cast(Actor caster, Transform target)
	{
		m_caster = caster;
		m_target = target;
		// Records this skill object's spawn point as the cast origin.
		m_castPosition = transform.position;

		// Mouse aim is sampled only for keyboard and mouse; otherwise m_mouseCastPosition is left
		// for MouseCastPosition to detect on first read.
		if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
		{
			DetectMousePosition();
		}

        if (onCastSkill) {
            // With no target, this skill's own transform serves as both the spawn point and the
            // target of the chained skill.
            CastChainedSkill(onCastSkill, target != null ? target : transform);
        }

		if(disableCaster && m_caster)
		{
			// Players are hidden through MakeVisible, while other actors have their whole
			// GameObject deactivated.
			if(m_caster is PlayerController)
			{
                PlayerController playerCasterController = m_caster as PlayerController;
                playerCasterController.MakeVisible(false);
			}
			else
			{
				m_caster.gameObject.SetActive(false);
			}
		}

        // For a caster that is not a PawnController this is null, which also blocks the mana and
        // soul spending below.
        PawnController pawnController = caster as PawnController;
        if (pawnController)
        {
            pawnController.ApplyVisualSettings(originalName);
        }

        if (manaCost > 0 && caster)
        {
            RPGActor rpgActor = caster.GetComponent<RPGActor>();
            // Repeat casts spend nothing, so a repeated skill pays its mana once.
            if (rpgActor && pawnController && !pawnController.isRepeatCasting && !dontUseMana && !GuiConsole.disableCooldown)
            {
                rpgActor.SpendMana(manaCost, false);
            }
        }
        if (soulCost > 0 && caster)
        {
            RPGActor rpgActor = caster.GetComponent<RPGActor>();
            if (rpgActor && rpgActor is PlayerController && pawnController && !pawnController.isRepeatCasting && !dontUseMana)
            {
                GameStats.SpendSouls(soulCost);
            }
        }

        return true;
	}

	public virtual bool CanCast(Actor caster, GameObject target)
	{
		// Cannot cast if no target or target is not on attack mask / npc layers
		AIController targetController = null;
		PlayerController playerCaster = caster as PlayerController;
        if(target) {
            targetController = target.GetComponentInParent<AIController>();
        }

		// A target that is present must be on the attack mask or on the npc or npc_ignore_camera
		// layers. For example, a target on the npc layer passes even when the caster's attack mask
		// excludes it.
		if ((requireTarget && target == null) || (target && (!UnityUtils.IsInLayer(target.layer, AttackMask(caster)) && 
			!UnityUtils.IsInLayer(target.layer, (1 << LayerMask.NameToLayer("npc"))) && 
			!UnityUtils.IsInLayer(target.layer, (1 << LayerMask.NameToLayer("npc_ignore_camera"))))) ||
            (playerCaster && requireTarget && targetController == null))
		{
			return false;
		}

        // Cannot cast if we can't reach target
        if (target && castPathRequirement != CastPathRequirement.None && 
			!IsCleanPath(caster.transform, target.transform))
		{
			return false;
		}

        // Casters with no RPGActor skip the permission and resource checks and can always cast
        // once the target and path checks pass.
        RPGActor rpgActor = caster.GetComponent<RPGActor>();
        if (rpgActor)
        {
            if (!rpgActor.canCastSpells)
            {
                return false;
            }
            if (manaCost > 0 && caster && rpgActor.mana < manaCost)
            {
                return false;
            }
            if (soulCost > 0 && caster && rpgActor is PlayerController && GameStats.souls < soulCost)
            {
                return false;
            }
        }

        return true;
	}

    /// <summary>
    /// Hook for subclasses to redirect the chosen target; the base returns it unchanged.
    /// </summary>
    public virtual GameObject OverrideTarget(Actor caster, GameObject target) {
        return target;
    }

    /// <summary>
    /// With overrideAttack at 0 and a caster, the caster's attackMask is used; with no caster, the
    /// result is an empty mask that matches no layer.
    /// </summary>
    public LayerMask AttackMask(Actor caster)
	{
        return overrideAttack.value != 0 ? overrideAttack : (caster != null ? caster.attackMask : (LayerMask)0);
    }

    /// <summary>
    /// The caster is restored and its isCasting flag cleared only when disableCaster is set; the
    /// skill object is destroyed in every case.
    /// </summary>
    protected virtual void RemoveFromScene()
	{
        if (disableCaster && m_caster)
		{
			if(m_caster is PlayerController)
			{
                PlayerController playerCasterController = m_caster as PlayerController;
                playerCasterController.MakeVisible(true);
			}
			else
			{
				m_caster.gameObject.SetActive(true);
			}

            FXOnCasterAppear(m_caster);

            RPGActor actor = (m_caster as RPGActor);
            if (actor) {
                actor.isCasting = false;
            }
            
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Plays the first-hit FX at the hit object (once per skill), then the hit FX and the on-hit
    /// chain at the projectile, and optionally warps the caster beside the hit actor.
    /// </summary>
    protected virtual void OnHit(Projectile proj, GameObject go)
    {
        FXOnFirstHit(go.transform.position);
        FXOnHit(go, proj.transform);

		if(onHitSkill) {
			CastChainedSkill(onHitSkill, proj.transform);
		}

        if(warpCasterToHit && m_caster)
        {
            Actor hitActor = go.GetComponent<Actor>();
            if(hitActor)
            {
                // The agent radii, each scaled by its x scale, are added so the caster lands
                // touching the target. For example, radii of 0.5 and 1.0 at scale 1 give a 1.5
                // unit offset.
                float radiusSourceTransform = m_caster.agent.radius * m_caster.transform.localScale.x;
                float radiusHitTransform = hitActor.agentOrObstacleRadius * go.transform.localScale.x;
                float radiusSum = radiusSourceTransform + radiusHitTransform;

                // This is the flattened direction from the target toward the projectile, so the
                // caster appears on the side the projectile came from.
                Vector3 directionToTarget = (proj.transform.position - go.transform.position);
                directionToTarget.y = 0;
                directionToTarget.Normalize();

                // NavMeshAgent.Warp needs an enabled agent, so a caster hidden by deactivation is
                // switched on for the warp and switched off again afterwards.
                bool hidden = m_caster.gameObject.activeSelf == false;
                if (hidden) {
                    m_caster.gameObject.SetActive(true);
                }
                // If the preferred spot is rejected, the code tries the spots rotated 90, 180 and
                // 270 degrees around the target and stops at the first that succeeds; if all four
                // fail, the caster stays where it was.
                if (!m_caster.agent.Warp(go.transform.position + directionToTarget * radiusSum)) {
                    for (int i = 1; i < 4; i++) {
                        if (m_caster.agent.Warp(go.transform.position + Quaternion.AngleAxis(90 * i, Vector3.up) * directionToTarget * radiusSum)) {
                            break;
                        }
                    }
                }
                PawnController playerCaster = m_caster as PawnController;
                if (playerCaster) {
                    playerCaster.Face2DInstantly(Utils.DirectionTo(m_caster.transform.position, go.transform.position));
                }
                if (hidden) {
                    m_caster.gameObject.SetActive(!hidden);
                }
            }
        }
    }

	/// <summary>
	/// Casts 10 units straight down on the ground mask. A miss returns Vector3.zero, so a start
	/// point more than 10 units above the ground gives the world origin.
	/// </summary>
	protected Vector3 RaycastGround(Vector3 position)
	{
		RaycastHit hit;
		if (Physics.Raycast(position, Vector3.down, out hit, 10.0f, (int)Game.Instance.groundMask))
		{
			return hit.point;
		}
		return Vector3.zero;
	}

    /// <summary>
    /// Spawns every onCast FX unparented at a world point with identity rotation, ignoring the
    /// attach types.
    /// </summary>
    protected virtual void FXOnCast(Vector3 pos)
	{
        foreach (AttachFx attachedFx in onCast)
        {
            FX.Spawn(attachedFx.fx, pos, Quaternion.identity);
        }
    }

	protected virtual void FXOnFirstHit(Vector3 pos)
	{
		if(!m_hitAny)
		{
			foreach(var attachedFx in onFirstHit)
			{
				FX.Spawn(attachedFx.fx, pos, Quaternion.identity);
			}
			m_hitAny = true;
		}
	}

    /// <summary>
    /// Chooses each entry's parent: RPGActor attach points first; then Projectile and Target switch
    /// to the given target, SpellPosition to this skill, and Ground spawns a non-staying FX on the
    /// ground below this skill.
    /// </summary>
    protected virtual void FXOnCast(Actor caster, Transform target)
    {
        foreach (AttachFx attachedFx in onCast)
        {
            Transform t = gameObject.transform;
            RPGActor rpgActor = caster.GetComponent<RPGActor>();
            if(caster && rpgActor)
            {
                t = GetAttachTransform(rpgActor, attachedFx.attach);
            }

            bool stay = attachedFx.stay;
            GameObject fxObject = null;

            switch(attachedFx.attach)
            {
                case AttachType.Projectile:
                case AttachType.Target:
                    t = target;
                    break;
				case AttachType.SpellPosition:
					t = gameObject.transform;
					break;
                case AttachType.Ground:
                    stay = false;
                    t = null;
                    var worldPos = RaycastGround(transform.position);
                    fxObject = FX.Spawn(attachedFx.fx, worldPos, transform.rotation);
                    break;
            }

            // A null target with Projectile or Target leaves t null, so no FX spawns for that
            // entry.
            if(fxObject == null && t != null)
            {
                fxObject = FX.Spawn(attachedFx.fx, t, stay, true);
            }

            // When a BoltRPGSkill is on this object, non-projectile FX are pushed along their own
            // forward axis by forwardOffset; for example, an offset of 0.5 moves an FX at the
            // origin that faces +Z to (0, 0, 0.5).
            if (attachedFx.attach != AttachType.Projectile && fxObject)
            {
                BoltRPGSkill skillBolt = GetComponent<BoltRPGSkill>();
                if (skillBolt)
                {
                    float forwardOffset = skillBolt.forwardOffset;
                    Vector3 pos = fxObject.transform.position;

                    Vector3 forward = fxObject.transform.forward.normalized;
                    pos = pos + forward * forwardOffset;
                    fxObject.transform.position = pos;
                }
            }

        }
    }

    /// <summary>
    /// Projectile entries attach to the actor's root and the others use GetAttachTransform;
    /// rotation is then reset to world identity.
    /// </summary>
    public void FXOnPrepare(Actor a)
	{
		foreach(var attachedFx in onPrepare)
		{
			Transform t = a.transform;
			if(attachedFx.attach != AttachType.Projectile)
			{
                t = GetAttachTransform(a, attachedFx.attach);
			}
            GameObject newFX = FX.Spawn(attachedFx.fx, t, attachedFx.stay, true);
            newFX.transform.rotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// Same placement as FXOnPrepare, applied to the onCasterAppear entries when RemoveFromScene
    /// shows the caster again.
    /// </summary>
    public void FXOnCasterAppear(Actor a)
	{
		foreach(var attachedFx in onCasterAppear)
		{
			Transform t = a.transform;
			if(attachedFx.attach != AttachType.Projectile)
			{
                t = GetAttachTransform(a, attachedFx.attach);
			}
            GameObject newFX = FX.Spawn(attachedFx.fx, t, attachedFx.stay, true);
            newFX.transform.rotation = Quaternion.identity;
        }
    }

    /// <summary>
    /// Entries with no fx are skipped. Projectile entries, and every entry when the hit object has
    /// no RPGActor, attach to the projectile transform.
    /// </summary>
    protected virtual void FXOnHit(GameObject go, Transform proj)
    {
        // This local hides Component.transform and is reassigned to proj for each entry before any
        // attach point is resolved.
        Transform transform = go.transform;
		RPGActor rpg = go.GetComponent<RPGActor>();

		foreach(var attachedFx in onHit)
		{
			if (attachedFx.fx == null)
			{
				continue;
			}

            transform = proj;
			if(attachedFx.attach != AttachType.Projectile && rpg)
			{
                transform = GetAttachTransform(rpg, attachedFx.attach);
			}

			var newFx = FX.Spawn(attachedFx.fx, transform, attachedFx.stay, true);
            if(newFx && newFx.transform)
            {
                newFx.transform.rotation = Quaternion.identity;
            }
        }
    }

    /// <summary>
    /// Public form of CastChainedSkill(skill, trans); a null trans spawns the copy at this skill's
    /// transform but casts it with a null target.
    /// </summary>
    public void CastChainedSkillP(RPGSkill skill, Transform trans) {
        var newSkill = PrepareChainedSkill(skill, trans == null ? transform : trans);
        newSkill.Cast(m_caster, trans);
    }

    protected virtual void CastChainedSkill(RPGSkill skill, Transform trans)
    {
        var newSkill = PrepareChainedSkill(skill, trans == null ? transform : trans);
        newSkill.Cast(m_caster, trans);
    }

    /// <summary>
    /// Spawns the copy at a world point with identity rotation and casts it at the given target.
    /// </summary>
    protected virtual void CastChainedSkill(RPGSkill skill, Vector3 pos, Transform target)
    {
        var newSkill = PrepareChainedSkill(skill, pos);
        newSkill.Cast(m_caster, target);
    }

    /// <summary>
    /// Spawns the copy facing the given forward direction, using world up as the up axis.
    /// </summary>
    protected virtual void CastChainedSkill(RPGSkill skill, Transform trans, Vector3 forward)
    {
        var newSkill = PrepareChainedSkill(skill, trans == null ? transform : trans, forward);
        newSkill.Cast(m_caster, trans);
    }

    /// <summary>
    /// Casts with an explicitly supplied caster instead of m_caster.
    /// </summary>
    protected virtual void CastChainedSkill(RPGSkill skill, Transform trans, Actor caster)
    {
        var newSkill = PrepareChainedSkill(skill, trans == null ? transform : trans);
        newSkill.Cast(caster, trans);
    }

    /// <summary>
    /// Instantiates the whole prefab, unparented, at the transform's position and rotation, and
    /// names it after the prefab, this skill and the target; the first RPGSkill on the copy's root
    /// is returned.
    /// </summary>
    protected virtual RPGSkill PrepareChainedSkill(RPGSkill skill, Transform trans) {
        if(trans == null) {
            trans = transform;
        }
        GameObject rpgSkillObject = (GameObject)Instantiate(skill.gameObject, trans.position, trans.rotation);
        rpgSkillObject.name = string.Format("Chained Skill ({0}) [by: {1}] [to: {2}]", skill.gameObject.name, this.name, trans.gameObject.name);

        RPGSkill rpgSkill = rpgSkillObject.GetComponent<RPGSkill>();
        return rpgSkill;
    }

    /// <summary>
    /// Without an m_target, the target part of the name is left empty.
    /// </summary>
    protected virtual RPGSkill PrepareChainedSkill(RPGSkill skill, Vector3 pos) {
        GameObject rpgSkillObject = (GameObject)Instantiate(skill.gameObject, pos, Quaternion.identity);
        rpgSkillObject.name = string.Format("Chained Skill ({0}) [by: {1}] [to: {2}]", skill.gameObject.name, this.name, m_target ? m_target.gameObject.name : string.Empty);

        RPGSkill rpgSkill = rpgSkillObject.GetComponent<RPGSkill>();
        return rpgSkill;
    }

    protected virtual RPGSkill PrepareChainedSkill(RPGSkill skill, Transform trans, Vector3 forward) {
        if (trans == null) {
            trans = transform;
        }
        GameObject rpgSkillObject = (GameObject)Instantiate(skill.gameObject, trans.position, Quaternion.LookRotation(forward, Vector3.up));
        rpgSkillObject.name = string.Format("Chained Skill ({0}) [by: {1}] [to: {2}]", skill.gameObject.name, this.name, trans.gameObject.name);

        RPGSkill rpgSkill = rpgSkillObject.GetComponent<RPGSkill>();
        return rpgSkill;
    }

	/**
	 *	\desc Checks if specified path from source to target follows the CastPathRequirement.
	 */
	protected bool IsCleanPath(Transform source, Transform target)
	{
		// NavMesh.Raycast returns true when it hits a navmesh edge before reaching the target, so
		// a hit means the line is blocked. Under RequireCleanPath, the summed corner-to-corner
		// length goes to IsInRange; for example, corners (0,0,0), (3,0,0) and (3,0,4) give 3 + 4 =
		// 7.
		UnityEngine.AI.NavMeshHit navMeshHit;

		switch(castPathRequirement)
		{
			case CastPathRequirement.RequireCleanRay:
			{
				if(UnityEngine.AI.NavMesh.Raycast(source.position, target.position, out navMeshHit, -1))
				{
					return false;
				}
				return true;
			}
			case CastPathRequirement.RequireCleanPath:
			{
				UnityEngine.AI.NavMeshPath path = new UnityEngine.AI.NavMeshPath();
				if(UnityEngine.AI.NavMesh.CalculatePath(source.position, target.position, -1, path) && 
					path.status == UnityEngine.AI.NavMeshPathStatus.PathComplete && path.corners != null)
				{
					// Compute total distance
					float totalDistance = 0;
					for(int i = 1; i < path.corners.Length; ++i)
					{
						totalDistance += Vector3.Distance(path.corners[i-1], path.corners[i]);
					}

					return IsInRange(totalDistance);
				}
				return false;
			}
			default:
				// None counts as not clean here, which is why CanCast only calls this when the
				// requirement is not None.
				return false;
		}
	}

    /// <summary>
    /// Runs the same checks as the protected overload, but takes the requirement as a parameter
    /// instead of reading castPathRequirement.
    /// </summary>
    public bool IsCleanPath(Transform source, Transform target, RPGSkill.CastPathRequirement _castPathRequirement) {
        UnityEngine.AI.NavMeshHit navMeshHit;
        
        switch (_castPathRequirement) {
            case CastPathRequirement.RequireCleanRay: {
                    if (UnityEngine.AI.NavMesh.Raycast(source.position, target.position, out navMeshHit, -1)) {
                        return false;
                    }
                    return true;
                }
            case CastPathRequirement.RequireCleanPath: {
                    UnityEngine.AI.NavMeshPath path = new UnityEngine.AI.NavMeshPath();
                    if (UnityEngine.AI.NavMesh.CalculatePath(source.position, target.position, -1, path) &&
                        path.status == UnityEngine.AI.NavMeshPathStatus.PathComplete && path.corners != null) {
                        // Compute total distance
                        float totalDistance = 0;
                        for (int i = 1; i < path.corners.Length; ++i) {
                            totalDistance += Vector3.Distance(path.corners[i - 1], path.corners[i]);
                        }

                        return IsInRange(totalDistance);
                    }
                    return false;
                }
            default:
                return false;
        }
    }

    /// <summary>
    /// Requires a complete navmesh path. When the lightweight obstacle system is on, each segment
    /// between corners is also raycast against it and any hit fails; with a single corner, the
    /// segment from the source to that corner is tested instead, and zero corners pass.
    /// </summary>
    public bool IsCleanPathLightweight(Transform source, Transform target) {
        UnityEngine.AI.NavMeshPath path = new UnityEngine.AI.NavMeshPath();
        if (UnityEngine.AI.NavMesh.CalculatePath(source.position, target.position, -1, path) &&
            path.status == UnityEngine.AI.NavMeshPathStatus.PathComplete && path.corners != null) {
            if(PlatformSettings.UseLightweightObstacleSystem) {
                Vector3[] corners = path.corners;
                UnityEngine.AI.NavMeshHit hit = new UnityEngine.AI.NavMeshHit();
                if (corners.Length > 1) {
                    for (int i = 0; i < corners.Length; i++) {
                        if (i < corners.Length - 1 && LightweightObstacleSystem.Raycast(corners[i], corners[i + 1], out hit)) {
                            return false;
                        }
                    }
                } else if (corners.Length > 0 && LightweightObstacleSystem.Raycast(source.position, corners[0], out hit)) {
                    return false;
                }
            }
            
            return true;
        }
        return false;
    }

    /// <summary>
    /// Intersects the mouse ray from the isometric camera with a horizontal plane at the player's
    /// height, then snaps the point to the nearest navmesh position within 10 units when one is
    /// found; if the plane is missed, the stored value is left unchanged.
    /// </summary>
    protected void DetectMousePosition() {
        Ray ray = Game.Instance.isometricCamera.ScreenPointToRay(Input.mousePosition);
        Plane plane = new Plane(Vector3.up, Game.player.transform.position);
        float rayDistance = 0f;
        UnityEngine.AI.NavMeshHit navMeshHit = new UnityEngine.AI.NavMeshHit(); 
        if (plane.Raycast(ray, out rayDistance)) {
            m_mouseCastPosition = ray.GetPoint(rayDistance);
            if(UnityEngine.AI.NavMesh.SamplePosition(m_mouseCastPosition, out navMeshHit, 10, 0)) {
                m_mouseCastPosition = navMeshHit.position;
            }
        }
    }

    public RandomGenerator randomGenerator {
        get { return m_randomGenerator; }
    }

    /// <summary>
    /// Returns Game.player.
    /// </summary>
    public PlayerController randomPlayer {
        get { return Game.player; }
    }

	/// <summary>
	/// Subclasses may override this; the base returns icon.
	/// </summary>
	public virtual Sprite DisplayIcon
	{
		get { return icon; }
	}

	public virtual float DisplayCooldown
	{
		get { return cooldown; }
    }

    /// <summary>
    /// Detects the mouse point lazily when none is stored; a real point at exactly the world origin
    /// looks unset and triggers detection again.
    /// </summary>
    public Vector3 MouseCastPosition {
        get {
            if(m_mouseCastPosition == Vector3.zero) {
                DetectMousePosition();
            }
            return m_mouseCastPosition;
        }
    }
}
